// Stand-in for the NuGet package Plugin.Permissions (namespace Plugin.Permissions.Abstractions), written from the program's callers.
namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Camera,
        Storage
    }

    public enum PermissionStatus
    {
        Granted
    }
}
