// Stand-in for the NuGet package Xamarin.Essentials (the exceptions the callers catch), written from the program's callers.
using System;

namespace Xamarin.Essentials
{
    public class FeatureNotSupportedException : Exception
    {
    }

    public class FeatureNotEnabledException : Exception
    {
    }

    public class PermissionException : Exception
    {
    }
}
