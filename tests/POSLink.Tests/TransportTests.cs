/*
 * Exercises PosLink's transport against the Terminal over TCP, SSL, HTTP, HTTPS and UART, and
 * through each failure mode. Connect builds a CommSetting whose port is read from the Terminal for
 * that CommType. Payload sends free text, so framing, retries, timeouts and cancel are tested
 * without payment packing in the way. Terminal properties such as BadLrcReplies, NoAck,
 * CloseAfterRequest and ReplyDelayMs are set before a call to shape how it answers, and each
 * asserted message is the exact text ProcessTrans returns.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using PaxStandIn;
using Xunit;

namespace POSLink.Tests
{
    [Collection("cwd")]
    public class TransportTests
    {
        // A PosLink pointed at the stand-in over one CommType.
        public static PosLink Connect(Terminal terminal, string commType, string timeout, string host = "127.0.0.1")
        {
            PosLink pos = new PosLink();
            CommSetting setting = new CommSetting();
            setting.CommType = commType;
            setting.DestIP = host;
            setting.TimeOut = timeout;
            // SSL, HTTP and HTTPS have their own ports; TCP, UART and any other CommType fall back
            // to TcpPort.
            setting.DestPort = "" + (commType == "SSL" ? terminal.SslPort : commType == "HTTP" ? terminal.HttpPort : commType == "HTTPS" ? terminal.HttpsPort : terminal.TcpPort);
            // SerialPath is null unless the Terminal was started with serial, and ?? "" keeps the
            // setting a string.
            setting.SerialPort = terminal.SerialPath ?? "";
            setting.BaudRate = "9600";
            pos.CommSetting = setting;
            return pos;
        }

        public static Terminal StartTerminal(bool serial = false)
        {
            Terminal terminal = new Terminal();
            // All four port arguments are 0; the ports in use are read back from the Terminal's
            // properties in Connect.
            terminal.Start(0, 0, 0, 0, serial);
            return terminal;
        }

        private static ProcessTransResult Payload(PosLink pos, string text)
        {
            PayloadRequest request = new PayloadRequest();
            request.Payload = text;
            pos.PayloadRequest = request;
            return pos.ProcessTrans();
        }

        [Theory]
        [InlineData("TCP")]
        [InlineData("SSL")]
        [InlineData("HTTP")]
        [InlineData("HTTPS")]
        [InlineData("UART")]
        public void PayloadExchangeOverEachCommType(string commType)
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = StartTerminal(commType == "UART"))
            {
                PosLink pos = Connect(terminal, commType, "10000");
                ProcessTransResult result = Payload(pos, "hello " + commType);
                Assert.Equal("SUCC", result.Msg);
                Assert.Equal(ProcessTransResultCode.OK, result.Code);
                Assert.Equal("000000", pos.PayloadResponse.ResultCode);
                Assert.Equal("hello " + commType, pos.PayloadResponse.Payload);
                // The same Terminal is reused for a second PosLink connected by host name instead
                // of address.
                if (commType == "SSL" || commType == "HTTPS")
                {
                    // The terminal's certificate names 127.0.0.1: reached as localhost, it is refused.
                    result = Payload(Connect(terminal, commType, "10000", "localhost"), "hello");
                    Assert.Equal(ProcessTransResultCode.ERROR, result.Code);
                    Assert.StartsWith("POSLINK COMMUNICATION ERROR", result.Msg);
                }
            }
        }

        [Fact]
        public void BadReplyLrcIsRefusedThenResent()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = StartTerminal())
            {
                PosLink pos = Connect(terminal, "TCP", "10000");
                // One reply with a bad LRC is refused and resent, so the call still succeeds.
                // Three bad replies in a row are more than PosLink accepts.
                terminal.BadLrcReplies = 1;
                Assert.Equal("SUCC", Payload(pos, "once").Msg);
                terminal.BadLrcReplies = 3;
                ProcessTransResult result = Payload(pos, "always");
                Assert.Equal(ProcessTransResultCode.ERROR, result.Code);
                Assert.Equal("POSLINK TRANSACTION ERROR: RECV DATA LRC ERROR", result.Msg);
                // The earlier successful call had set a response, so null shows that a failed
                // exchange clears it.
                Assert.Null(pos.PayloadResponse);
            }
        }

        [Fact]
        public void TerminalThatNeverAcksTimesOut()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = StartTerminal())
            {
                // With the acknowledgement never sent and a timeout of "1000", the result is
                // TimeOut rather than ERROR.
                terminal.NoAck = true;
                ProcessTransResult result = Payload(Connect(terminal, "TCP", "1000"), "x");
                Assert.Equal(ProcessTransResultCode.TimeOut, result.Code);
                Assert.Equal("POSLINK TIMEOUT: SEND DATA RECV ACK TIMEOUT", result.Msg);
            }
        }

        [Fact]
        public void TerminalThatClosesGivesAnError()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = StartTerminal())
            {
                // A closed connection gives ERROR, unlike the NoAck case above, which times out.
                terminal.CloseAfterRequest = true;
                ProcessTransResult result = Payload(Connect(terminal, "TCP", "10000"), "x");
                Assert.Equal(ProcessTransResultCode.ERROR, result.Code);
                Assert.Equal("POSLINK TRANSACTION ERROR: SEND DATA RECV ACK ERROR", result.Msg);
            }
        }

        [Theory]
        [InlineData("TCP")]
        [InlineData("HTTP")]
        public void ReplyTimeoutAndCancelStopTheWait(string commType)
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = StartTerminal())
            {
                // An 8000 ms reply delay outlasts the "1000" timeout, so the wait for the reply
                // times out.
                terminal.ReplyDelayMs = 8000;
                ProcessTransResult result = Payload(Connect(terminal, commType, "1000"), "x");
                Assert.Equal(ProcessTransResultCode.TimeOut, result.Code);
                Assert.Equal("POSLINK TIMEOUT: RECV DATA TIMEOUT", result.Msg);

                // With timeout "-1" the call is ended by CancelTrans from another thread after 500
                // ms. The 4000 ms bound is well under the 8000 ms delay, so the result must come
                // from the cancel.
                PosLink pos = Connect(terminal, commType, "-1");
                new Thread(() => { Thread.Sleep(500); pos.CancelTrans(); }).Start();
                Stopwatch watch = Stopwatch.StartNew();
                result = Payload(pos, "x");
                Assert.True(watch.ElapsedMilliseconds < 4000);
                Assert.Equal(ProcessTransResultCode.ERROR, result.Code);
                Assert.Equal("POSLINK TRANSACTION ERROR: TRANSACTION CANCELED", result.Msg);
            }
        }

        [Fact]
        public void SerialLineServesTheNextRequestAfterACancel()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = StartTerminal(true))
            {
                // The cancel at 300 ms comes before the 1000 ms reply. The next request must then
                // get its own reply "next", not the late answer to the cancelled one.
                terminal.ReplyDelayMs = 1000;
                PosLink pos = Connect(terminal, "UART", "10000");
                new Thread(() => { Thread.Sleep(300); pos.CancelTrans(); }).Start();
                Assert.Equal("POSLINK TRANSACTION ERROR: TRANSACTION CANCELED", Payload(pos, "x").Msg);
                terminal.ReplyDelayMs = 0;
                Assert.Equal("SUCC", Payload(pos, "next").Msg);
                Assert.Equal("next", pos.PayloadResponse.Payload);
            }
        }

        [Fact]
        public void StatusReportIsKeptAndTheWaitGoesOn()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = StartTerminal())
            {
                PosLink pos = Connect(terminal, "TCP", "10000");
                PaymentRequest request = new PaymentRequest();
                request.TenderType = request.ParseTenderType("CREDIT");
                request.TransType = request.ParseTransType("SALE");
                request.Amount = "100";
                // The Terminal sends a status report during the wait, and ProcessTrans keeps
                // waiting and still ends in SUCC.
                request.TransactionBehavior.StatusReportFlag = "1";
                pos.PaymentRequest = request;
                Assert.Equal("SUCC", pos.ProcessTrans().Msg);
                Assert.Equal(int.Parse(Terminal.ReportedStatus), pos.GetReportedStatus());
                // The first GetReportedStatus returns the kept status; a second call returns -1,
                // so reading consumes it.
                Assert.Equal(-1, pos.GetReportedStatus());
            }
        }

        [Fact]
        public void DefaultLogManagementDoesNotHang()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = StartTerminal())
            {
                PosLink pos = Connect(terminal, "TCP", "10000");
                pos.LogManageMent = new LogManagement();
                // Running the call in a Task with Wait(10000) makes a hang fail the test instead
                // of blocking it. A default LogManagement writes its log into the working
                // directory.
                System.Threading.Tasks.Task<ProcessTransResult> run = System.Threading.Tasks.Task.Run(() => Payload(pos, "x"));
                Assert.True(run.Wait(10000));
                Assert.Equal("SUCC", run.Result.Msg);
                Assert.NotEmpty(Directory.GetFiles(dir.Path, "POSLog*.txt"));
                // A log file that cannot be opened is skipped: the transaction still ends.
                using (new FileStream(Directory.GetFiles(dir.Path, "POSLog*.txt")[0], FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    // FileShare.None keeps the log file locked while the second transaction runs.
                    run = System.Threading.Tasks.Task.Run(() => Payload(pos, "y"));
                    Assert.True(run.Wait(30000));
                    Assert.Equal("SUCC", run.Result.Msg);
                }
            }
        }

        [Fact]
        public void LogMasksThePayload()
        {
            using (TempDir dir = new TempDir())
            using (Terminal terminal = StartTerminal())
            {
                PosLink pos = Connect(terminal, "TCP", "10000");
                LogManagement log = new LogManagement();
                log.LogFilePath = dir.Path;
                // The ClientID is written into the log in braces, and control bytes are shown as
                // bracketed hex such as [02] and [1c].
                log.ClientID = "client7";
                pos.LogManageMent = log;
                Assert.Equal("SUCC", Payload(pos, "secret payload").Msg);
                string text = File.ReadAllText(Directory.GetFiles(dir.Path, "POSLog*.txt")[0]);
                Assert.Contains("{client7}", text);
                Assert.Contains("Send Message =[02]X00[1c]", text);
                Assert.Contains("Receive Message =[02]0[1c]X01", text);
                // The payload's Base64 form must not appear; the log carries the masked marker
                // checked on the next line instead.
                Assert.DoesNotContain(Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("secret payload")), text);
                Assert.Contains("***:20", text);
            }
        }
    }
}
