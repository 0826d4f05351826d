using System.Runtime.InteropServices;

namespace Game
{
    /// <summary>
    /// Binding to the C library's setlocale. LC_ALL is 0 under glibc.
    /// </summary>
    public static class Libc
    {
        [DllImport("libc.so.6", SetLastError = true)]
        public static extern string setlocale(int category, string locale);

        public const int LC_ALL = 0;
    }
}
