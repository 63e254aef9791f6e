using System;
using Android.Runtime;

namespace Utils
{
    /// <summary>
    /// Base of the application class (the multidex application of the build)
    /// </summary>
    public class MultiDexApplication : Android.App.Application
    {
        /// <summary>
        /// This signature lets the runtime create the managed object for an existing Java instance.
        /// </summary>
        public MultiDexApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
