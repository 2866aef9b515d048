// Stand-in for the FreshMvvm package (FreshIOC and its container), written from the program's callers.
using System;
using System.Linq;
using System.Reflection;

namespace FreshMvvm
{
    public static class FreshIOC
    {
        public static FreshIOCContainer Container { get; } = new FreshIOCContainer();
    }

    /// <summary>
    /// Builds a new instance of a concrete type on each Resolve: through its parameterless
    /// constructor if it has one, else through its widest public constructor, whose
    /// parameters are resolved the same way.
    /// </summary>
    public class FreshIOCContainer
    {
        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        internal object Resolve(Type type)
        {
            ConstructorInfo[] ctors = type.GetTypeInfo().DeclaredConstructors
                .Where(c => c.IsPublic && !c.IsStatic).ToArray();
            if (ctors.Any(c => c.GetParameters().Length == 0))
                return Activator.CreateInstance(type);
            ConstructorInfo widest = ctors.OrderByDescending(c => c.GetParameters().Length).First();
            object[] args = widest.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
            return widest.Invoke(args);
        }
    }
}
