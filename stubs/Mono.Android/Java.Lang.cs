// Stand-in for Xamarin's Java.Lang and Java.IO bindings (part of the Android host stand-in, see README):
// Java.Lang.Object wraps plain values as Xamarin does, Throwable is a System.Exception, and the
// default uncaught-exception handler is called by the host's UI thread; JavaSystem.Exit ends the app.
using System;

namespace Java.Lang
{
    /// <summary>
    /// Small Java.Lang and Java.IO types: Object wraps plain values, Throwable is a
    /// System.Exception, and exiting goes to the host.
    /// </summary>
    public interface ICharSequence
    {
    }

    public class Object : IDisposable
    {
        internal object value;

        public void Dispose()
        {
        }

        public override string ToString() => value == null ? GetType().FullName : value.ToString();

        static T Unwrap<T>(Object o) => o == null ? default(T) : (T)o.value;

        public static implicit operator Object(int value) => new Object { value = value };

        public static implicit operator Object(string value) => value == null ? null : new Object { value = value };

        public static implicit operator Object(int[] value) => value == null ? null : new Object { value = value };

        public static explicit operator int(Object o) => Unwrap<int>(o);

        public static explicit operator string(Object o) => o == null ? null : o.value as string ?? o.ToString();

        public static explicit operator int[](Object o) => Unwrap<int[]>(o);
    }

    public class Throwable : System.Exception
    {
        readonly System.Exception inner;

        public Throwable()
        {
        }

        internal Throwable(System.Exception e) : base(e.Message, e)
        {
            inner = e;
        }

        public override string StackTrace => inner == null ? base.StackTrace : inner.StackTrace;

        public override string ToString() => inner == null ? base.ToString() : inner.ToString();
    }

    public class Exception : Throwable
    {
    }

    public static class JavaSystem
    {
        /// <summary>
        /// Unlike Java's System.exit, this ends no process and ignores status; it only clears the
        /// host's activities and dialogs.
        /// </summary>
        public static void Exit(int status) => Android.Runtime.Host.Exit();
    }

    public class Thread : Object
    {
        public interface IUncaughtExceptionHandler
        {
            void UncaughtException(Thread t, Throwable e);
        }

        public static IUncaughtExceptionHandler DefaultUncaughtExceptionHandler { get; set; }

        internal Thread(string name) => value = name;
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) => AbsolutePath = System.IO.Path.GetFullPath(path);

        public string AbsolutePath { get; private set; }
    }
}
