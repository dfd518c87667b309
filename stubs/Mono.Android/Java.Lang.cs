// Stand-in for Xamarin's Java.Lang binding (part of the Android host stand-in, see README):
// Java.Lang.Object is the base of the host's objects.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
