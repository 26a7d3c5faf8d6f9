// STAND-IN for a PAX payment terminal (a device, not rebuilt): it speaks the POSLink framing
// (STX fields ETX LRC, ACK/NAK/EOT) over TCP, TLS, HTTP, HTTPS and a pseudo-terminal serial line,
// and answers each command with values computed from the requests it got (see Replies.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace PaxStandIn
{
    public partial class Terminal : IDisposable
    {
        public static readonly Encoding Latin1 = Encoding.GetEncoding("iso-8859-1");
        public const char STX = (char)0x02, ETX = (char)0x03, EOT = (char)0x04, ACK = (char)0x06, NAK = (char)0x15, FS = (char)0x1C, US = (char)0x1F, RS = (char)0x1E;

        public int TcpPort, SslPort, HttpPort, HttpsPort;
        public string SerialPath;

        // Behaviour a test can ask for.
        public bool NoAck;
        public bool CloseAfterRequest;
        public int BadLrcReplies;
        public int ReplyDelayMs;
        // The status that the A35 report gives when a transaction asks for one (REPORTSTATUS=1).
        public const string ReportedStatus = "1";

        private readonly List<TcpListener> m_listeners = new List<TcpListener>();
        private X509Certificate2 m_certificate;
        private volatile bool m_stopped;
        private int m_ptyMaster = -1, m_ptySlave = -1;

        public void Start(int tcp, int ssl, int http, int https, bool serial)
        {
            using (Stream pfx = typeof(Terminal).Assembly.GetManifestResourceStream("terminal.pfx"))
            {
                byte[] data = new byte[pfx.Length];
                pfx.Read(data, 0, data.Length);
                m_certificate = new X509Certificate2(data, "poslink");
            }
            TcpPort = Listen(tcp, false, false);
            SslPort = Listen(ssl, true, false);
            HttpPort = Listen(http, false, true);
            HttpsPort = Listen(https, true, true);
            if (serial)
            {
                OpenSerial();
            }
        }

        private int Listen(int port, bool tls, bool http)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            m_listeners.Add(listener);
            Thread thread = new Thread(() =>
            {
                while (!m_stopped)
                {
                    TcpClient client;
                    try { client = listener.AcceptTcpClient(); }
                    catch (Exception) { return; }
                    new Thread(() => Serve(client, tls, http)) { IsBackground = true }.Start();
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        private void Serve(TcpClient client, bool tls, bool http)
        {
            using (client)
            {
                try
                {
                    Stream stream = client.GetStream();
                    if (tls)
                    {
                        SslStream ssl = new SslStream(stream, false);
                        ssl.AuthenticateAsServer(m_certificate, false, System.Security.Authentication.SslProtocols.Tls12, false);
                        stream = ssl;
                    }
                    if (http)
                    {
                        ServeHttp(stream);
                    }
                    else
                    {
                        ServeFrames(stream);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        // GET /?<base64 of the frame>: the reply frame is the body.
        private void ServeHttp(Stream stream)
        {
            string line = ReadLine(stream), header;
            while ((header = ReadLine(stream)) != "")
            {
            }
            string query = line.Split(' ')[1];
            string frame = Latin1.GetString(Convert.FromBase64String(query.Substring(query.IndexOf('?') + 1)));
            string body = "";
            Thread.Sleep(ReplyDelayMs);
            if (Lrc(frame.Substring(1, frame.Length - 2)) == frame[frame.Length - 1])
            {
                body = MakeFrame(0, Answer(frame.Substring(1, frame.Length - 3).Split(FS)), BadLrcReplies-- > 0);
            }
            byte[] content = Latin1.GetBytes(body);
            byte[] head = Latin1.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/octet-stream\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(content, 0, content.Length);
            stream.Flush();
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r')
                {
                    line.Append((char)b);
                }
            }
            return line.ToString();
        }

        // Frames on a TCP, TLS or serial link: ACK a good request, NAK a bad one, reply, wait for the ACK, send EOT.
        // A request that comes instead of the ACK is served next.
        private void ServeFrames(Stream stream)
        {
            int answer = 0;
            while (!m_stopped)
            {
                string frame = ReadFrame(stream, answer == STX);
                answer = 0;
                if (frame == null)
                {
                    return;
                }
                if (Lrc(frame.Substring(1, frame.Length - 2)) != frame[frame.Length - 1])
                {
                    Write(stream, "" + NAK);
                    continue;
                }
                if (CloseAfterRequest)
                {
                    return;
                }
                if (NoAck)
                {
                    continue;
                }
                Write(stream, "" + ACK);
                Thread.Sleep(30);
                string[] reply = Answer(frame.Substring(1, frame.Length - 3).Split(FS));
                if (reply == null)
                {
                    continue;
                }
                if (frame.Contains("REPORTSTATUS=1"))
                {
                    Write(stream, MakeFrame(0, new[] { "A35", "1.28", "000000", "OK", ReportedStatus }, false));
                    ReadControl(stream);
                }
                if (ReplyDelayMs > 0)
                {
                    Thread.Sleep(ReplyDelayMs);
                }
                answer = NAK;
                while (answer == NAK)
                {
                    Write(stream, MakeFrame(0, reply, BadLrcReplies-- > 0));
                    answer = ReadControl(stream);
                }
                if (answer == ACK)
                {
                    Write(stream, "" + EOT);
                }
            }
        }

        // ACK, NAK, EOT or the STX of a new request; on the serial line -1 after a few seconds without any.
        private static int ReadControl(Stream stream)
        {
            PtyStream pty = stream as PtyStream;
            if (pty != null)
            {
                pty.TimeoutMs = 3000;
            }
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != ACK && b != NAK && b != EOT && b != STX)
            {
            }
            if (pty != null)
            {
                pty.TimeoutMs = -1;
            }
            return b;
        }

        // STX ... ETX LRC (the STX already read when started), skipping control bytes between frames; null when the link closes.
        private static string ReadFrame(Stream stream, bool started)
        {
            int b = started ? STX : 0;
            while (b != STX && (b = stream.ReadByte()) != STX)
            {
                if (b < 0)
                {
                    return null;
                }
            }
            StringBuilder frame = new StringBuilder().Append(STX);
            while (b != ETX)
            {
                if ((b = stream.ReadByte()) < 0)
                {
                    return null;
                }
                frame.Append((char)b);
            }
            if ((b = stream.ReadByte()) < 0)
            {
                return null;
            }
            return frame.Append((char)b).ToString();
        }

        private static void Write(Stream stream, string data)
        {
            byte[] bytes = Latin1.GetBytes(data);
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        public static char Lrc(string data)
        {
            int lrc = 0;
            foreach (char c in data)
            {
                lrc ^= c;
            }
            return (char)lrc;
        }

        // STX status FS fields ETX LRC; badLrc flips the LRC.
        public static string MakeFrame(int status, string[] fields, bool badLrc)
        {
            string body = status + FS.ToString() + string.Join(FS.ToString(), fields) + ETX;
            return STX + body + (char)(Lrc(body) ^ (badLrc ? 0x55 : 0));
        }

        [DllImport("libc")]
        private static extern int openpty(out int master, out int slave, IntPtr name, IntPtr termios, IntPtr winsize);
        [DllImport("libc")]
        private static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")]
        private static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")]
        private static extern int tcsetattr(int fd, int action, byte[] termios);
        [DllImport("libc")]
        private static extern IntPtr ttyname(int fd);
        [DllImport("libc")]
        private static extern int close(int fd);
        [DllImport("libc")]
        private static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")]
        private static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")]
        private static extern int poll(long[] fds, UIntPtr nfds, int timeout);

        // The master side of the pseudo-terminal as a stream; a read gives 0 bytes after TimeoutMs without data.
        private class PtyStream : Stream
        {
            private readonly int m_fd;
            public int TimeoutMs = -1;
            public PtyStream(int fd) { m_fd = fd; }
            public override int Read(byte[] buffer, int offset, int count)
            {
                // struct pollfd { int fd; short events = POLLIN; short revents; }
                if (TimeoutMs >= 0 && poll(new[] { m_fd | (1L << 32) }, (UIntPtr)1, TimeoutMs) <= 0)
                {
                    // A timeout returns 0 bytes, which the Stream contract reserves for the end of
                    // the stream. Stream.ReadByte therefore gives -1, so ReadControl and ReadFrame
                    // handle a silent line exactly as a closed one.
                    return 0;
                }
                byte[] data = new byte[count];
                int n = (int)read(m_fd, data, (IntPtr)count);
                if (n > 0)
                {
                    Array.Copy(data, 0, buffer, offset, n);
                }
                return Math.Max(n, 0);
            }
            public override void Write(byte[] buffer, int offset, int count)
            {
                byte[] data = new byte[count];
                Array.Copy(buffer, offset, data, 0, count);
                write(m_fd, data, (IntPtr)count);
            }
            public override bool CanRead { get { return true; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return true; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
            public override void Flush() { }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
        }

        // A pseudo-terminal pair in raw mode: the POS opens SerialPath, the stand-in serves the master side.
        private void OpenSerial()
        {
            if (openpty(out m_ptyMaster, out m_ptySlave, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero) != 0)
            {
                throw new IOException("openpty failed");
            }
            foreach (int fd in new[] { m_ptyMaster, m_ptySlave })
            {
                byte[] termios = new byte[256];
                tcgetattr(fd, termios);
                cfmakeraw(termios);
                tcsetattr(fd, 0, termios);
            }
            SerialPath = Marshal.PtrToStringAnsi(ttyname(m_ptySlave));
            Stream stream = new PtyStream(m_ptyMaster);
            new Thread(() => { try { ServeFrames(stream); } catch (Exception) { } }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            m_stopped = true;
            foreach (TcpListener listener in m_listeners)
            {
                listener.Stop();
            }
            if (m_ptyMaster >= 0)
            {
                close(m_ptyMaster);
                close(m_ptySlave);
            }
        }

        public static void Main(string[] args)
        {
            int[] ports = { 10009, 0, 0, 0 };
            string[] names = { "--tcp", "--ssl", "--http", "--https" };
            bool serial = false;
            for (int i = 0; i < args.Length; i++)
            {
                int k = Array.IndexOf(names, args[i]);
                if (k >= 0 && i + 1 < args.Length)
                {
                    ports[k] = int.Parse(args[++i]);
                }
                serial |= args[i] == "--serial";
            }
            Terminal terminal = new Terminal();
            terminal.Start(ports[0], ports[1], ports[2], ports[3], serial);
            Console.WriteLine("PAX stand-in terminal: TCP " + terminal.TcpPort + ", SSL " + terminal.SslPort + ", HTTP " + terminal.HttpPort + ", HTTPS " + terminal.HttpsPort + (serial ? ", serial " + terminal.SerialPath : ""));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
