using System;
using System.IO;
using Xunit;

namespace POSLink.Tests
{
    // A fresh working directory for a test: the ini and log files of POSLink are relative to it.
    public sealed class TempDir : IDisposable
    {
        private readonly string m_old;
        public string Path { get; private set; }

        public TempDir()
        {
            m_old = Directory.GetCurrentDirectory();
            // The GUID in the name keeps runs from sharing a folder.
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "poslink-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            Directory.SetCurrentDirectory(Path);
        }

        public void Dispose()
        {
            // The old directory is restored before the delete, so the folder is no longer current
            // when it is removed.
            Directory.SetCurrentDirectory(m_old);
            // A file still held open must not fail the test.
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("cwd", DisableParallelization = true)]
    public class CwdCollection { }
}
