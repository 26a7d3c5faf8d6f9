/*
 * Tests the log upload of PosLink against a real FTP server started as a child process and a
 * terminal from TransportTests. Each test builds a temporary folder, an FtpServer and a terminal,
 * then calls Connect to point the terminal at the server and give the PosLink a LogManagement. The
 * tests then check the zip that lands in the FTP root, or the error codes in UploadStatus when the
 * upload fails.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PaxStandIn;
using Xunit;

namespace POSLink.Tests
{
    // Debian's pyftpdlib on loopback, with one user, writing into a folder of its own.
    public sealed class FtpServer : IDisposable
    {
        private readonly Process m_process;
        public readonly int Port;
        public readonly string Root;

        public FtpServer()
        {
            // Binding port 0 makes the system pick a free port. The listener is stopped so the
            // server can bind that same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Root = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            // The -u and -P values set the only login. Connect passes "secret" for a good login
            // and "wrong" for a failed one.
            m_process = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + Port + " -w -d " + Root + " -u poslink -P secret")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
            });
            // The empty handler together with BeginErrorReadLine keeps reading stderr, so the
            // child can go on writing to it.
            m_process.ErrorDataReceived += (s, e) => { };
            m_process.BeginErrorReadLine();
            // This waits for the server by trying a TCP connection up to 100 times, 100 ms apart,
            // so about 10 s in all. After the last failed try the constructor returns anyway.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", Port))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            // The process is killed first, so the server is no longer writing into Root when it is
            // deleted.
            m_process.Kill();
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// Tests in the "cwd" collection do not run in parallel with each other. They create log files
    /// by relative path in the working folder.
    /// </summary>
    [Collection("cwd")]
    public class UploadLogTests
    {
        /// <summary>
        /// The FTP settings are stored on the terminal before the connection opens. The log folder
        /// is set through a new LogManagement.
        /// </summary>
        private static PosLink Connect(Terminal terminal, FtpServer ftp, string logPath, string password)
        {
            terminal.FtpUrl = "127.0.0.1";
            terminal.FtpPort = "" + ftp.Port;
            terminal.FtpPath = "/";
            terminal.FtpUser = "poslink";
            terminal.FtpPassword = password;
            PosLink pos = TransportTests.Connect(terminal, "TCP", "10000");
            LogManagement log = new LogManagement();
            log.LogFilePath = logPath;
            pos.LogManageMent = log;
            return pos;
        }

        [Fact]
        public void TwoLogFilesAreZippedAndUploaded()
        {
            using (TempDir dir = new TempDir())
            using (FtpServer ftp = new FtpServer())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                File.WriteAllText("a.txt", "first log");
                File.WriteAllText("b log.txt", "second log");
                PosLink pos = Connect(terminal, ftp, dir.Path, "secret");
                string sn;
                UploadStatus status;
                Assert.True(pos.UploadLog(new[] { "a.txt", "b log.txt" }, out sn, out status));
                Assert.Equal(Terminal.SerialNumber, sn);
                Assert.Equal("0", status.TerminalUploadErrorCode);
                Assert.Equal("0", status.POSLinkUploadErrorCode);
                // "A80" is the last command the terminal received.
                Assert.Equal("A80", terminal.Requests.Last()[0]);
                string zip = Directory.GetFiles(ftp.Root, "*.zip").Single();
                using (Package package = Package.Open(zip, FileMode.Open, FileAccess.Read))
                {
                    Assert.Equal("first log", new StreamReader(package.GetPart(new Uri("/a.txt", UriKind.Relative)).GetStream()).ReadToEnd());
                    // The space in "b log.txt" becomes an underscore in the zip part name.
                    Assert.Equal("second log", new StreamReader(package.GetPart(new Uri("/b_log.txt", UriKind.Relative)).GetStream()).ReadToEnd());
                }
            }
        }

        [Fact]
        public void DefaultLogManagementPurgesAndUploadsTheLogOfTheWorkingFolder()
        {
            using (TempDir dir = new TempDir())
            using (FtpServer ftp = new FtpServer())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                File.WriteAllText("POSLog20200101.txt", "old log");
                string sn;
                UploadStatus status;
                // The file name follows the POSLog + yyyyMMdd + .txt pattern for the current date.
                // The call succeeds, and the file from the older date is then gone.
                Assert.True(Connect(terminal, ftp, new LogManagement().LogFilePath, "secret").UploadLog(new[] { "POSLog" + DateTime.Now.ToString("yyyyMMdd") + ".txt" }, out sn, out status));
                Assert.False(File.Exists("POSLog20200101.txt"));
            }
        }

        [Fact]
        public void MissingLogFileRefusedLoginAndTerminalStatus()
        {
            using (TempDir dir = new TempDir())
            using (FtpServer ftp = new FtpServer())
            using (Terminal terminal = TransportTests.StartTerminal())
            {
                File.WriteAllText("a.txt", "first log");
                string sn;
                UploadStatus status;
                Assert.False(Connect(terminal, ftp, dir.Path, "secret").UploadLog(new[] { "a.txt", "missing.txt" }, out sn, out status));
                // Code "2" is the result when a listed file is missing.
                Assert.Equal("2", status.POSLinkUploadErrorCode);

                Assert.False(Connect(terminal, ftp, dir.Path, "wrong").UploadLog(new[] { "a.txt" }, out sn, out status));
                // Code "3" comes from the refused login, while the terminal side still reports
                // "0".
                Assert.Equal("3", status.POSLinkUploadErrorCode);
                Assert.Equal("0", status.TerminalUploadErrorCode);

                // This value stays on the terminal, so the upload below gets "5" from the terminal
                // even with the right password.
                terminal.UploadStatus = "5";
                Assert.False(Connect(terminal, ftp, dir.Path, "secret").UploadLog(new[] { "a.txt" }, out sn, out status));
                Assert.Equal("5", status.TerminalUploadErrorCode);
                Assert.Equal("0", status.POSLinkUploadErrorCode);
                // None of the failed uploads leaves a zip in the log folder.
                Assert.Empty(Directory.GetFiles(dir.Path, "*.zip"));
            }
        }
    }
}
