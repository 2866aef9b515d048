// Stand-in for Xamarin.Android's Java.Lang and Java.IO bindings (Object, Exception, File), written from the callers in 002/003.
namespace Java.Lang
{
    /// <summary>A Java object. A Java string is an Object whose ToString() is its text.</summary>
    public class Object
    {
        public static explicit operator string(Object value)
        {
            return value?.ToString();
        }
    }

    /// <summary>java.lang.String, as Bundle.Get returns it for a string value.</summary>
    sealed class JavaString : Object
    {
        readonly string text;

        public JavaString(string text)
        {
            this.text = text;
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class Exception : System.Exception
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }
}

namespace Java.IO
{
    /// <summary>java.io.File: a path.</summary>
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }
    }
}
