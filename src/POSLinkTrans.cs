/*
 * Runs one terminal transaction. ProcessTrans packs the request, sends its frames over UART or a
 * socket link chosen by commType, reads the reply, and unpacks it. If the reply is an A09
 * signature reply, it fetches the rest of the signature first. linkSend, linkRecv, recvByte and
 * linkWrite choose their channel from shared state: m_stream set means TCP or SSL, m_httpBody set
 * means an HTTP reply already held, and neither means UART. doSocket and httpGet set these fields
 * before any frame moves, and doSocket clears the stream fields when it ends. m_end bounds every
 * wait, and m_cancelFlag can stop any of them.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace POSLink
{
    public partial class PosLink
    {
        /// <summary>
        /// Stream of the current TCP or SSL link; while it is null and m_httpBody is null, reads
        /// and writes go to the UART.
        /// </summary>
        private Stream m_stream;
        /// <summary>
        /// Body of the HTTP reply, read whole. While it is non-null, recvByte serves bytes from it
        /// and linkWrite sends nothing.
        /// </summary>
        private string m_httpBody;
        /// <summary>
        /// Index of the next char recvByte returns from m_httpBody.
        /// </summary>
        private int m_httpPos;
        /// <summary>
        /// One-byte read kept across recvByte calls, so a read that outlives a 20 ms wait still
        /// delivers its byte on a later call.
        /// </summary>
        private Task<int> m_pendingRead;
        private byte[] m_readBuf = new byte[1];

        /// <summary>
        /// Process transaction: send the request that is set to the terminal and read its response.
        /// CommSetting.TimeOut is in milliseconds; -1 (or empty) waits for the terminal without a limit.
        /// The request is cleared once the transaction ends.
        /// </summary>
        public ProcessTransResult ProcessTrans()
        {
            initTrans();
            initResponse();
            initLog();
            // recvByte and httpGet stop when this is 1; clearing it here means a value left from
            // before does not end this transaction.
            m_cancelFlag = 0;
            m_ReportStatus = 0;
            m_stream = null;
            m_httpBody = null;
            // When packing fails, nothing is sent, but the request is still cleared below.
            if (packTrans() >= 0)
            {
                if (m_ProcessType == processType.MULTIPLECOMMANDS)
                {
                    ConvertMessage(m_packMultipleCommand.NoBase64Package, 2);
                }
                int timeout;
                // A timeout that is empty or not a number becomes -1, which means no limit.
                if (!int.TryParse(sttimeout.Trim(), out timeout))
                {
                    timeout = -1;
                }
                // Turns milliseconds into ticks and rounds up, so "250" ends 3 ticks from now and
                // "2500" ends 25 ticks from now. A negative value never expires.
                m_end = timeout < 0 ? int.MaxValue : m_t.ticks + (timeout + 99) / 100;

                string type = commType.Trim();
                // Kept as a function so readWholeSignature can repeat the same kind of exchange
                // for each A08 request. Any type other than the five listed fails without a
                // message being set here.
                Func<bool> exchange = () => type == "UART" ? doUART(Portnum, baudRate, timeout) : (type == "TCP" || type == "SSL" || type == "HTTP" || type == "HTTPS") && doSocket(type, timeout);
                bool isOk = exchange();
                if (isOk && m_sResponse.StartsWith("A09"))
                {
                    // A failed follow-up exchange makes the whole transaction fail, even though
                    // the first reply arrived.
                    isOk = readWholeSignature(exchange);
                }
                if (isOk)
                {
                    unpackTrans();
                    if (m_ProcessType == processType.MULTIPLECOMMANDS && m_unpackMultipleCommands != null && m_unpackMultipleCommands.Base64DecodeUnpack != null)
                    {
                        ConvertMessage(m_unpackMultipleCommands.Base64DecodeUnpack, 3);
                    }
                }
            }
            // Runs on every path, including a pack failure or a failed exchange.
            initRequest();
            return m_transResult;
        }

        // GETSIGNATURE: while the A09 reply holds less than its total length, ask again from the offset read so far.
        private bool readWholeSignature(Func<bool> exchange)
        {
            // reply[4] holds the total length and reply[6] the data received so far. When a reply
            // has fewer than 7 fields or a total that is not a number, it is left as it came.
            string[] reply = m_sResponse.Split((char)common.FS);
            int total;
            if (reply.Length < 7 || !int.TryParse(reply[4], out total))
            {
                return true;
            }
            // For example, with a total of 5000 and 2000 chars received, the next A08 asks from
            // offset 2000, and its data is appended.
            while (reply[6].Length < total)
            {
                // The request list is replaced with a single A08 frame, so exchange sends only
                // that frame.
                m_sRequest.Clear();
                m_sRequest.Add(common.makeFrame("A08" + (char)common.FS + common.PROTOCOLVERSION + (char)common.FS + reply[6].Length));
                if (!exchange())
                {
                    return false;
                }
                string[] next = m_sResponse.Split((char)common.FS);
                // A reply with no further data ends the loop with what was collected, instead of
                // asking again.
                if (next.Length < 7 || next[6] == "")
                {
                    break;
                }
                reply[6] += next[6];
            }
            // Field 5 becomes the length actually joined, and the fields are put back together
            // with FS, so unpackTrans sees one complete reply.
            reply[5] = reply[6].Length.ToString();
            m_sResponse = string.Join("" + (char)common.FS, reply);
            return true;
        }

        // TCP, SSL, HTTP and HTTPS: one connection for the whole request, or one GET for each frame.
        private bool doSocket(string type, int timeout)
        {
            // HTTP and HTTPS open no TcpClient; httpGet makes one GET for each frame.
            bool isHttp = type.StartsWith("HTTP");
            TcpClient client = null;
            try
            {
                if (!isHttp)
                {
                    client = new TcpClient();
                    client.Connect(Ip.Trim(), int.Parse(stport.Trim()));
                    m_Socket = client.Client;
                    m_netStream = client.GetStream();
                    m_stream = m_netStream;
                    if (type == "SSL")
                    {
                        // The handshake accepts only a certificate with no policy errors, and the
                        // certificate is checked against the Ip string as the host name.
                        SslStream ssl = new SslStream(m_netStream, false, (sender, certificate, chain, errors) => errors == SslPolicyErrors.None);
                        ssl.AuthenticateAsClient(Ip.Trim());
                        m_stream = ssl;
                    }
                }
                // When chars 1 to 3 of the first frame are numeric, the request counts as multiple
                // packages, and only the last frame waits for a reply.
                if (m_sRequest[0].Length > 4 && isStringCanChangeToInt(m_sRequest[0].Substring(1, 3)))
                {
                    m_multiplePackageFlag = true;
                }
                for (int i = 0; i < m_sRequest.Count; i++)
                {
                    m_reportStatusFlag = -1;
                    m_sResponse = "";
                    int ret;
                    if (isHttp)
                    {
                        ret = httpGet(type, m_sRequest[i]);
                    }
                    else if (type == "SSL")
                    {
                        ret = linkSend(m_sRequest[i]);
                    }
                    else
                    {
                        // Plain TCP goes through SocketSend with the raw millisecond timeout,
                        // while SSL uses linkSend and its ACK wait over m_stream.
                        ret = SocketSend(m_sRequest[i], timeout, null, null);
                    }
                    if (ret < 0)
                    {
                        return false;
                    }
                    // In a multi-package request, earlier frames get only the ACK of the send; the
                    // reply is read after the last frame.
                    if (!m_multiplePackageFlag || i == m_sRequest.Count - 1)
                    {
                        if (linkRecv() < 0)
                        {
                            return false;
                        }
                        // A reply under 15 chars counts as an unpack error, even though it arrived
                        // whole.
                        if (m_sResponse.Length < 15)
                        {
                            m_transResult.Msg = "POSLINK UNPACK ERROR";
                            m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 604, "POSLink::PosLink::doSocket", ("ProcessTransResult Msg: " + "POSLINK UNPACK ERROR"));
                            return false;
                        }
                    }
                }
                m_transResult.Msg = "SUCC";
                m_transResult.Code = ProcessTransResultCode.OK;
                return true;
            }
            catch (Exception e)
            {
                // Every exception is reported as a connect failure, including a bad port string, a
                // failed SSL handshake, or an I/O error after connecting.
                m_transResult.Msg = "POSLINK COMMUNICATION ERROR: CONNECT FAILED";
                m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 2180, "POSLink::PosLink::doSocket", ("ProcessTransResult Msg: " + m_transResult.Msg + " " + e.Message));
                return false;
            }
            finally
            {
                if (client != null)
                {
                    client.Close();
                }
                // Clearing these sends recvByte and linkWrite back to UART or HTTP mode. The
                // pending read is dropped because it belongs to the closed stream.
                m_stream = null;
                m_Socket = null;
                m_netStream = null;
                m_pendingRead = null;
            }
        }

        // HTTP(S): GET http(s)://ip:port/?<base64 of the frame>; the body is the reply frame that linkRecv reads.
        // The GET is abandoned when the transaction is canceled or its time is up.
        private int httpGet(string type, string buf)
        {
            logSend(buf);
            string url = type.ToLower() + "://" + Ip.Trim() + ":" + stport.Trim() + "/?" + Convert.ToBase64String(Encoding.GetEncoding("iso-8859-1").GetBytes(buf));
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == SslPolicyErrors.None;
                IAsyncResult pending = request.BeginGetResponse(null, null);
                // Polls every 20 ms. A cancel gives -3, and passing m_end gives -2 and sets the
                // TimeOut code; in both cases the request is aborted.
                while (!pending.AsyncWaitHandle.WaitOne(20))
                {
                    if (m_cancelFlag == 1 || m_t.ticks > m_end)
                    {
                        request.Abort();
                        if (m_cancelFlag != 1)
                        {
                            m_transResult.Code = ProcessTransResultCode.TimeOut;
                        }
                        return recvFailed(m_cancelFlag == 1 ? -3 : -2);
                    }
                }
                using (WebResponse response = request.EndGetResponse(pending))
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("iso-8859-1")))
                {
                    // From here on, linkRecv parses this body; the ACK and NAK it writes go
                    // nowhere.
                    m_httpBody = reader.ReadToEnd();
                    m_httpPos = 0;
                }
                return 0;
            }
            catch (WebException e)
            {
                m_transResult.Msg = "POSLINK COMMUNICATION ERROR: SEND DATA ERROR";
                m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 2200, "POSLink::PosLink::httpGet", ("ProcessTransResult Msg: " + m_transResult.Msg + " " + e.Message));
                return -1;
            }
        }

        private int UARTSend(string buf, int timeout)
        {
            // Limits come from m_end and linkSend's 90-tick ACK wait.
            return linkSend(buf);
        }

        private int UARTRecv(ref string recv, int timeout)
        {
            int ret = linkRecv();
            // recv takes m_sResponse even when linkRecv fails.
            recv = m_sResponse;
            return ret;
        }

        private unsafe void linkWrite(byte[] data)
        {
            if (m_stream != null)
            {
                m_stream.Write(data, 0, data.Length);
            }
            else if (m_httpBody == null)
            {
                // The array is pinned so its address stays valid for the native write.
                fixed (byte* p = data)
                {
                    m_uart.WriteData(p, (uint)data.Length);
                }
            }
        }

        // The next byte from the terminal before the deadline (in ticks): -1 link closed, -2 timeout, -3 canceled; an HTTP reply that has come is read whole.
        private unsafe int recvByte(int deadline)
        {
            while (true)
            {
                // An HTTP body that has arrived is read to its end before any cancel or deadline
                // check. At its end this returns -1.
                if (m_httpBody != null)
                {
                    return m_httpPos < m_httpBody.Length ? m_httpBody[m_httpPos++] : -1;
                }
                if (m_cancelFlag == 1)
                {
                    return -3;
                }
                if (m_t.ticks > m_end)
                {
                    m_transResult.Code = ProcessTransResultCode.TimeOut;
                    return -2;
                }
                if (m_t.ticks > deadline)
                {
                    return -2;
                }
                if (m_stream == null)
                {
                    byte b;
                    // Each UART read asks for one byte; when none is there, the loop checks cancel
                    // and deadlines again.
                    if (m_uart.ReadData(&b, 1) == 1)
                    {
                        return b;
                    }
                    continue;
                }
                if (m_pendingRead == null)
                {
                    // A new read starts only when no earlier one is pending, so a byte that comes
                    // after a timed-out wait is not lost.
                    m_pendingRead = m_stream.ReadAsync(m_readBuf, 0, 1);
                }
                try
                {
                    if (!m_pendingRead.Wait(20))
                    {
                        continue;
                    }
                    int n = m_pendingRead.Result;
                    m_pendingRead = null;
                    // A read of 0 bytes means the peer closed the link; it is reported as -1, the
                    // same as an exception.
                    return n == 1 ? m_readBuf[0] : -1;
                }
                catch (Exception)
                {
                    m_pendingRead = null;
                    return -1;
                }
            }
        }

        // Logs a frame that is sent; the sub-requests of a multiple-commands frame are masked.
        private void logSend(string buf)
        {
            // In multi-package mode, frames longer than one char are logged masked. The last
            // argument is true only before any frame has been ACKed.
            if (m_multiplePackageFlag && buf.Length > 1)
            {
                ConvertMessage(HideMultipleCommandsArea(buf, true, m_packageSendedAmount == 0), 0);
            }
            else
            {
                ConvertMessage(buf, 0);
            }
        }

        // Sends one frame over SSL or UART and waits up to 90 ticks for the ACK; a NAK sends it again, 3 tries.
        private int linkSend(string buf)
        {
            logSend(buf);
            byte[] data = Encoding.GetEncoding("iso-8859-1").GetBytes(buf);
            // Starts as NAK, so the frame is written at least once. It is written again only while
            // the answer is NAK, up to 3 writes.
            int b = 0x15;
            for (int times = 0; times < 3 && b == 0x15; times++)
            {
                try
                {
                    linkWrite(data);
                }
                catch (Exception e)
                {
                    m_transResult.Msg = "POSLINK COMMUNICATION ERROR: SEND DATA ERROR";
                    m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 2237, "POSLink::PosLink::linkSend", ("ProcessTransResult Msg: " + m_transResult.Msg + " " + e.Message));
                    return -1;
                }
                // Each attempt waits up to 90 ticks for ACK or NAK and skips any other byte. m_end
                // can end the wait earlier.
                int deadline = m_t.ticks + 90;
                do
                {
                    b = recvByte(deadline);
                }
                while (b >= 0 && b != 0x06 && b != 0x15);
            }
            if (b == 0x06)
            {
                // Counts ACKed frames; logSend uses the count to tell the first frame from the
                // rest.
                m_packageSendedAmount++;
                ConvertMessage("" + ((char)6), 1);
                return 0;
            }
            // A timeout gets its own message. Three NAKs, a closed link or a cancel give the ACK
            // error message.
            m_transResult.Msg = b == -2 ? "POSLINK TIMEOUT: SEND DATA RECV ACK TIMEOUT" : "POSLINK TRANSACTION ERROR: SEND DATA RECV ACK ERROR";
            m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 2342, "POSLink::PosLink::linkSend", ("ProcessTransResult Msg: " + m_transResult.Msg));
            return -1;
        }

        // Receives the reply into m_sResponse: each frame's LRC checked (ACK, or NAK and up to 3 tries),
        // packets with status '1' joined to the last one, status reports (A35) kept for GetReportedStatus.
        private int linkRecv()
        {
            // Bodies of packets flagged '1' are appended here until a final packet arrives.
            string data = "";
            int naks = 0;
            while (true)
            {
                int b;
                // Bytes before STX are skipped; a negative value ends the receive through
                // recvFailed.
                while ((b = recvByte(m_end)) != 0x02)
                {
                    if (b < 0)
                    {
                        return recvFailed(b);
                    }
                }
                string frame = "" + (char)0x02;
                // Reads up to and including ETX, and then one more byte, the LRC.
                while (b != common.ET)
                {
                    if ((b = recvByte(m_end)) < 0)
                    {
                        return recvFailed(b);
                    }
                    frame += (char)b;
                }
                if ((b = recvByte(m_end)) < 0)
                {
                    return recvFailed(b);
                }
                frame += (char)b;
                ConvertMessage(m_multiplePackageFlag ? HideMultipleCommandsArea(frame, false, data == "") : frame, 1);
                if (checkLrcForRecv(frame) != 0)
                {
                    // An HTTP body cannot be resent, so a bad LRC fails at once. Otherwise the
                    // first and second bad frames get a NAK, and the third gets EOT (0x04) and an
                    // error.
                    if (m_httpBody != null || ++naks >= 3)
                    {
                        linkWrite(new byte[] { 0x04 });
                        m_transResult.Msg = "POSLINK TRANSACTION ERROR: RECV DATA LRC ERROR";
                        m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 2400, "POSLink::PosLink::linkRecv", ("ProcessTransResult Msg: " + m_transResult.Msg));
                        return -1;
                    }
                    linkWrite(new byte[] { 0x15 });
                    continue;
                }
                linkWrite(new byte[] { 0x06 });
                // Drops STX at the front and ETX and LRC at the end before splitting; fields[1] is
                // the command.
                string[] fields = frame.Substring(1, frame.Length - 3).Split((char)common.FS);
                if (fields.Length > 5 && fields[1] == "A35")
                {
                    // An A35 report is ACKed and stored, and the wait goes on for the real reply.
                    // A non-numeric field 5 stores 0.
                    int.TryParse(fields[5], out m_reportStatusFlag);
                    m_ReportStatus = 1;
                    continue;
                }
                // Keeps the frame without its first three chars and its last two. A frame of 5
                // chars or fewer adds nothing.
                data += frame.Length > 5 ? frame.Substring(3, frame.Length - 5) : "";
                // A status char of '1' means more packets follow; any other char ends the reply.
                if (frame[1] != '1')
                {
                    m_sResponse = data;
                    return 0;
                }
            }
        }

        private int recvFailed(int reason)
        {
            // -2 means timeout and -3 means cancel; anything else, such as a closed link or the
            // end of an HTTP body, is a receive error. The TimeOut code itself is set by recvByte
            // or httpGet. This always returns -1.
            if (reason == -2)
            {
                m_transResult.Msg = "POSLINK TIMEOUT: RECV DATA TIMEOUT";
            }
            else if (reason == -3)
            {
                m_transResult.Msg = "POSLINK TRANSACTION ERROR: TRANSACTION CANCELED";
            }
            else
            {
                m_transResult.Msg = "POSLINK COMMUNICATION ERROR: RECV DATA ERROR";
            }
            m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 2420, "POSLink::PosLink::linkRecv", ("ProcessTransResult Msg: " + m_transResult.Msg));
            return -1;
        }
    }
}
