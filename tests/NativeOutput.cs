using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Tests
{
    /// <summary>
    /// Sends this process's standard output (where the native stand-ins print) to a file while it
    /// lives; Text reads what has been printed so far.
    /// </summary>
    public sealed class NativeOutput : IDisposable
    {
        private const int O_WRONLY_CREAT_TRUNC = 1 | 64 | 512;
        private readonly string file = Path.GetTempFileName();
        private readonly int saved;

        [DllImport("libc")] private static extern int dup(int fd);
        [DllImport("libc")] private static extern int dup2(int fd, int fd2);
        [DllImport("libc")] private static extern int open(string path, int flags, int mode);
        [DllImport("libc")] private static extern int close(int fd);

        public NativeOutput()
        {
            saved = dup(1);
            var fd = open(file, O_WRONLY_CREAT_TRUNC, Convert.ToInt32("644", 8));
            dup2(fd, 1);
            close(fd);
        }

        public string Text
        {
            get { return File.ReadAllText(file); }
        }

        public void Dispose()
        {
            dup2(saved, 1);
            close(saved);
            File.Delete(file);
        }
    }
}
