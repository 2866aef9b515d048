// Stand-in for the NuGet package Com.OneSignal (OneSignal 3.x, namespace Com.OneSignal.Abstractions), written from the program's callers.
// The callers pass a method (string userID, string pushToken) to OneSignal.Current.IdsAvailable.
namespace Com.OneSignal.Abstractions
{
    public delegate void IdsAvailableCallback(string playerID, string pushToken);
}
