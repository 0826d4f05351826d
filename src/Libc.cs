using System;
using System.Runtime.InteropServices;

namespace Game
{
    /// <summary>
    /// Binding to the C library's setlocale. LC_ALL is 0 under glibc. The returned name belongs to
    /// the C library, so it comes back as a pointer that is never freed here.
    /// </summary>
    public static class Libc
    {
        [DllImport("libc.so.6", SetLastError = true)]
        public static extern IntPtr setlocale(int category, string locale);

        public const int LC_ALL = 0;
    }
}
