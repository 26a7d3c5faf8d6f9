/*
 * Runs one exchange with a payment terminal. The caller sets a single request through a property,
 * and each setter clears the other five. packTrans turns that request into string packets in
 * m_sRequest and records its kind in m_ProcessType. doUART or SocketSend sends the packets, and
 * unpackTrans splits the reply in m_sResponse on common.FS to fill the matching response object.
 * Every step shares m_transResult, which initTrans resets to ERROR, and m_log, which exists only
 * after initLog runs. Connection strings come from commsetting.ini at construction or from the
 * CommSetting setter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace POSLink
{
    /// <summary>
    /// The class of PosLink COM component
    /// </summary>
    [Guid("fc16c8d9-bfcb-4d3c-953b-70294b5f1417")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public partial class PosLink:IDisposable
    {
        /// <summary>
        /// Last CommSetting assigned. Its values are copied into commType, Ip, stport, Portnum,
        /// sttimeout and baudRate, and those string fields are what the rest of the class reads.
        /// </summary>
        private CommSetting m_commsetting;
        /// <summary>
        /// Request slots. After any request setter runs, at most one of these six is non-null, and
        /// packTrans packs the first non-null one in the order payment, manage, batch, report,
        /// multiple commands, payload.
        /// </summary>
        private PaymentRequest m_paymentrequest;
        private ManageRequest m_managerequest;
        private BatchRequest m_batchrequest;
        private ReportRequest m_reportrequest;
        private MultipleCommandsRequest m_multiplecommandsrequest;
        private PayloadRequest m_payloadrequest;
        /// <summary>
        /// Response slots. unpackTrans passes them by ref to the unpack classes to be filled, and
        /// initResponse resets all of them to null.
        /// </summary>
        private PaymentResponse m_paymentresponse;
        private ManageResponse m_manageresponse;
        private BatchResponse m_batchresponse;
        private ReportResponse m_reportresponse;
        private MultipleCommandsResponse m_multiplecommandsresponse;
        private PayloadResponse m_payloadresponse;
        /// <summary>
        /// Shared outcome of the current transaction. initTrans sets it to ERROR with a generic
        /// message, failing steps replace the message, and doUART and unpackTrans set it to OK on
        /// success.
        /// </summary>
        private ProcessTransResult m_transResult;
        private LogManagement m_logmanage;
        /// <summary>
        /// Created only by initLog and null until then, so packTrans, unpackTrans, ConvertMessage,
        /// doUART and SocketSend all require initLog to have run first.
        /// </summary>
        private Log m_log;
        /// <summary>
        /// Set to 1 by CancelTrans. doUART resets it to 0 before sending each packet.
        /// </summary>
        private int m_cancelFlag;
        /// <summary>
        /// One-shot marker checked by GetReportedStatus, which clears it back to 0 when it finds it
        /// set to 1.
        /// </summary>
        private int m_ReportStatus;
        /// <summary>
        /// Value handed out by GetReportedStatus. doUART resets it to -1 before each packet, so a
        /// stale value does not carry into the next send.
        /// </summary>
        private int m_reportStatusFlag;
        /// <summary>
        /// Channel name compared after Trim in initLog. The recognised values are TCP, HTTP, UART,
        /// SSL and HTTPS.
        /// </summary>
        private string commType;
        private string Ip;
        private string stport;
        private string Portnum;
        /// <summary>
        /// Timeout kept as text. When commsetting.ini has no TIMEOUT key it defaults to "-1".
        /// </summary>
        private string sttimeout;
        private string baudRate;
        /// <summary>
        /// Signature folder accepted by verifyPath, with "" when none was requested. It is passed
        /// to the payment and manage unpackers.
        /// </summary>
        private string m_SigSavePath;
        /// <summary>
        /// Packets produced by the pack classes. They are sent in list order, and doUART reads
        /// element 0 to detect multi-package mode, so the list must hold at least one packet before
        /// sending.
        /// </summary>
        private List<string> m_sRequest;
        /// <summary>
        /// Raw reply text. doUART clears it before each packet and unpackTrans splits it on
        /// common.FS.
        /// </summary>
        private string m_sResponse;
        /// <summary>
        /// Tick source compared against m_end by isTimeout and SocketSend. The ACK window in
        /// SocketSend is also measured in its ticks.
        /// </summary>
        private MTimer m_t;
        private ComAccess m_uart;
        /// <summary>
        /// Kind of request that packTrans packed. unpackTrans switches on it to choose the parser.
        /// </summary>
        private processType m_ProcessType;
        private Socket m_Socket;
        private NetworkStream m_netStream;
        /// <summary>
        /// Transaction deadline expressed in m_t ticks. initTrans sets it to 0, and sending is
        /// refused once m_t.ticks passes it.
        /// </summary>
        private int m_end;
        private int m_uart_bufferLen;
        private int m_ackFlag;
        /// <summary>
        /// True when the first packet carries a three-digit number at positions 1 to 3. In that
        /// mode doUART waits for a reply only after the last packet, and SocketSend masks logged
        /// fields.
        /// </summary>
        private bool m_multiplePackageFlag;
        private bool m_multipleUnpackFlag;
        /// <summary>
        /// Number of packets SocketSend has written so far. Zero marks the first package, which
        /// HideMultipleCommandsArea masks differently from the later ones.
        /// </summary>
        private int m_packageSendedAmount;
        /// <summary>
        /// Log folder recorded by initLog. UploadLog passes it to ManageResponse.UploadLog.
        /// </summary>
        private string m_logFilePathForUploadLog;
        /// <summary>
        /// 10240-byte unmanaged block allocated in the constructor. Dispose frees it and sets the
        /// pointer to null.
        /// </summary>
        private unsafe sbyte* m_uart_buffer;
        /// <summary>
        /// Packer and unpacker of the latest multiple-commands exchange, kept in fields after
        /// packTrans and unpackTrans return.
        /// </summary>
        private packMultipleCommands m_packMultipleCommand;
        private unpackMultipleCommands m_unpackMultipleCommands;

        /// <summary>
        /// Builds an idle instance: all request, response and log slots are null, and an empty
        /// packet list, result object, timer and serial accessor are created. The communication
        /// strings start empty and are filled from commsetting.ini only when that file exists.
        /// </summary>
        public unsafe PosLink()
        {
            m_batchrequest = null;
            m_batchresponse = null;
            m_commsetting = null;
            m_managerequest = null;
            m_manageresponse = null;
            m_paymentrequest = null;
            m_paymentresponse = null;
            m_reportrequest = null;
            m_reportresponse = null;
            m_multiplecommandsrequest = null;
            m_multiplecommandsresponse = null;
            m_payloadrequest = null;
            m_payloadresponse = null;
            m_logmanage = null;
            m_log = null;

            m_packMultipleCommand = null;
            m_unpackMultipleCommands = null;

            m_sRequest = new List<string>();
            m_sResponse = "";

            m_transResult = new ProcessTransResult();

            m_t = new MTimer();

            m_uart = new ComAccess();

            m_ProcessType = processType.UNKNOWN;
            m_uart_bufferLen = 0;

            m_multiplePackageFlag = false;
            m_multipleUnpackFlag = false;
            m_packageSendedAmount = 0;

            // Unmanaged memory is not collected by the GC. It is released only by Dispose, so
            // callers must dispose the object.
            m_uart_buffer = (sbyte*)UnmanagedMemory.allocate(10240);
            NIniFile tempFile;
            sttimeout = "";
            commType = "";
            Portnum = "";
            Ip = "";
            stport = "";
            baudRate = "";
            // The relative name resolves against the process's current directory. If the file is
            // absent, every communication string stays "" until the CommSetting property is set.
            if (File.Exists("commsetting.ini"))
            {
                tempFile = new NIniFile("commsetting.ini");
                tempFile.Section = "COMMUNICATE";
                // Defaults used for missing keys: TIMEOUT "-1", CommType "UART", SERIALPORT
                // "COM1", and empty IP and PORT.
                sttimeout = tempFile.Read("TIMEOUT", "-1");
                commType = tempFile.Read("CommType", "UART");
                Portnum = tempFile.Read("SERIALPORT", "COM1");
                Ip = tempFile.Read("IP", "");
                stport = tempFile.Read("PORT", "");
                string br = tempFile.Read("BAUDRATE", "9600");
                baudRate = br;
                // A BAUDRATE key that is present but empty would otherwise leave an empty rate,
                // which doUART rejects, so it falls back to "9600" like a missing key.
                if (String.IsNullOrEmpty(br))
                {
                    baudRate = "9600";
                }
            }
        }

        /// <summary>
        /// Returns immediately and has no effect on any state.
        /// </summary>
        private void alz()
        {
            return;
        }
        /// <summary>
        /// Tags which pack path produced m_sRequest. UNKNOWN means no request was set.
        /// </summary>
        private enum processType
        {
            UNKNOWN,
            PAYMENT,
            MANAGE,
            REPORT,
            BATCH,
            MULTIPLECOMMANDS,
            PAYLOAD
        }

        /// <summary>
        /// Set communication information
        /// </summary>
        public CommSetting CommSetting
        {
            // Copies the settings into the strings used by initLog and the transports. value must
            // not be null, since reading value.CommType would throw. A non-empty BaudRate is
            // copied unchecked and later validated by doUART as digits only.
            set
            {
                m_commsetting = value;
                commType = value.CommType;
                Ip = value.DestIP;
                stport = value.DestPort;
                Portnum = value.SerialPort;
                sttimeout = value.TimeOut;

                if (value.BaudRate != "")
                    baudRate = m_commsetting.BaudRate;
                else
                    baudRate = "9600";
            }
        }
        /// <summary>
        /// Set log configuration
        /// </summary>
        public LogManagement LogManageMent
        {
            // Only stored here. initLog reads it on its next run and gives it priority over
            // LogSetting.ini.
            set
            {
                m_logmanage = value;
            }
        }
        /// <summary>
        /// Set payment request, and clear other requests.
        /// </summary>
        public PaymentRequest PaymentRequest
        {
            // Clearing the other five slots keeps requests mutually exclusive. Without that,
            // packTrans's fixed order could pack an older payment request instead of the newly set
            // one. The five setters below follow the same rule.
            set
            {
                m_managerequest = null;
                m_batchrequest = null;
                m_reportrequest = null;
                m_multiplecommandsrequest = null;
                m_payloadrequest = null;

                m_paymentrequest = value;
            }
        }
        /// <summary>
        /// Set manage requesst, and clear other requests
        /// </summary>
        public ManageRequest ManageRequest
        {
            set
            {
                m_paymentrequest = null;
                m_batchrequest = null;
                m_reportrequest = null;
                m_multiplecommandsrequest = null;
                m_payloadrequest = null;

                m_managerequest = value;
            }
        }
        /// <summary>
        /// Set batch request, and clear other requests
        /// </summary>
        public BatchRequest BatchRequest
        {
            set
            {
                m_paymentrequest = null;
                m_managerequest = null;
                m_reportrequest = null;
                m_multiplecommandsrequest = null;
                m_payloadrequest = null;

                m_batchrequest = value;
            }
        }
        /// <summary>
        /// Set report request, and clear other requssts
        /// </summary>
        public ReportRequest ReportRequest
        {
            set
            {
                m_paymentrequest = null;
                m_managerequest = null;
                m_batchrequest = null;
                m_multiplecommandsrequest = null;
                m_payloadrequest = null;

                m_reportrequest = value;
            }
        }
        /// <summary>
        /// Set multiple commands request, and clear other requests
        /// </summary>
        public MultipleCommandsRequest MultipleCommandsRequest
        {
            set
            {
                m_paymentrequest = null;
                m_managerequest = null;
                m_batchrequest = null;
                m_reportrequest = null;
                m_payloadrequest = null;

                m_multiplecommandsrequest = value;
            }
        }
        /// <summary>
        /// Set payload request, and clear other request
        /// </summary>
        public PayloadRequest PayloadRequest
        {
            set
            {
                m_paymentrequest = null;
                m_managerequest = null;
                m_batchrequest = null;
                m_reportrequest = null;
                m_multiplecommandsrequest = null;

                m_payloadrequest = value;
            }
        }
        /// <summary>
        /// Get PaymentResponse
        /// </summary>
        public PaymentResponse PaymentResponse
        {
            // Returns null until unpackTrans fills it, and again after initResponse.
            get
            {
                return m_paymentresponse;
            }
        }
        /// <summary>
        /// Get ManageResponse
        /// </summary>
        public ManageResponse ManageResponse
        {
            get
            {
                return m_manageresponse;
            }
        }
        /// <summary>
        /// Get BatchResponse
        /// </summary>
        public BatchResponse BatchResponse
        {
            get
            {
                return m_batchresponse;
            }
        }
        /// <summary>
        /// Get ReportResponse
        /// </summary>
        public ReportResponse ReportResponse
        {
            get
            {
                return m_reportresponse;
            }
        }
        /// <summary>
        /// Get multiple commands response
        /// </summary>
        public MultipleCommandsResponse MultipleCommandsResponse
        {
            get
            {
                return m_multiplecommandsresponse;
            }
        }
        /// <summary>
        /// Get payload response
        /// </summary>
        public PayloadResponse PayloadResponse
        {
            get
            {
                return m_payloadresponse;
            }
        }
        /// <summary>
        /// Cancel transaction
        /// </summary>
        public void CancelTrans()
        {
            // Only raises the flag. doUART resets it to 0 before each packet it sends.
            m_cancelFlag = 1;
        }
        /// <summary>
        /// Get reported status
        /// </summary>
        public int GetReportedStatus()
        {
            // Returns m_reportStatusFlag once for each time m_ReportStatus is set to 1, clearing
            // the marker. Otherwise it returns -1. For example, two calls after the marker is set
            // return the flag and then -1.
            if (m_ReportStatus == 1)
            {
                m_ReportStatus = 0;
                return m_reportStatusFlag;
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// upload log and get sn
        /// </summary>
        public bool UploadLog(string[] logFileNames,out string sn,out UploadStatus uploadStatus)
        {
            // Asks the terminal for its SN and upload status with a manage request of TransType
            // 39, then uploads the given log files. sn is null only when ProcessTrans does not
            // return OK. Otherwise the result is false if the terminal status is empty or not "0",
            // or if the file upload returns a negative value.
            int value;
            bool isSuccess = true;
            uploadStatus = new UploadStatus();
            uploadStatus.POSLinkUploadErrorCode = "0";
            uploadStatus.TerminalUploadErrorCode = "";
            // Assigned to the field directly rather than through the ManageRequest setter, so the
            // other request slots are left as they are.
            m_managerequest = new ManageRequest();
            m_managerequest.TransType = 39;
            if (ProcessTrans().Code != ProcessTransResultCode.OK)
            {
                sn = null;
                return false;
            }
            sn = m_manageresponse.SN;
            // An empty terminal status counts as failure but leaves TerminalUploadErrorCode at "".
            // Any other value is copied, and anything other than "0" fails.
            if (!String.IsNullOrEmpty(m_manageresponse.UploadStatus))
            {
                uploadStatus.TerminalUploadErrorCode = m_manageresponse.UploadStatus;
                if (uploadStatus.TerminalUploadErrorCode != "0")
                {
                    isSuccess = false;
                }
            }
            else
            {
                isSuccess = false;
            }
            // The response writes through the same Log instance, and the upload still runs even
            // when the terminal status already marked failure.
            m_manageresponse.MLog = m_log;
            value = m_manageresponse.UploadLog(logFileNames, m_logFilePathForUploadLog);
            if (value < 0)
            {
                // Maps the upload result to a positive text code, for example -2 gives "2". Other
                // negative values keep "0" but still make the method return false.
                switch (value)
                {
                    case -3:
                        uploadStatus.POSLinkUploadErrorCode = "3";
                        break;
                    case -2:
                        uploadStatus.POSLinkUploadErrorCode = "2";
                        break;
                    case -1:
                        uploadStatus.POSLinkUploadErrorCode = "1";
                        break;
                }
                isSuccess = false;
            }
            return isSuccess;
        }
        /// <summary>
        /// Get version
        /// </summary>
        public String GetVersion()
        {
            return common.SDLLVERSION;
        }
        /// <summary>
        /// Resets per-transaction state. The result starts as ERROR with a generic message, so any
        /// path that never sets OK reports failure. It also clears packets and reply, sets the
        /// deadline to 0, and drops the signature path and multi-package state.
        /// </summary>
        private void initTrans()
        {
            m_transResult.Code = ProcessTransResultCode.ERROR;
            m_transResult.Msg = "POSLINK UNKNOWN ERROR";
            if (m_sRequest != null)
                m_sRequest.Clear();
            m_sResponse = "";
            // A zero deadline makes isTimeout fail until a later deadline is stored.
            m_end = 0;
            m_SigSavePath = "";

            m_multiplePackageFlag = false;
            m_multipleUnpackFlag = false;
            m_packageSendedAmount = 0;
        }
        private void initRequest()
        {
            m_paymentrequest = null;
            m_managerequest = null;
            m_batchrequest = null;
            m_reportrequest = null;
            m_multiplecommandsrequest = null;
            m_payloadrequest = null;
        }
        private void initResponse()
        {
            m_paymentresponse = null;
            m_manageresponse = null;
            m_batchresponse = null;
            m_reportresponse = null;
            m_multiplecommandsresponse = null;
            m_payloadresponse = null;
        }
        /// <summary>
        /// Creates a fresh Log for each call. The LogManagement settings win over LogSetting.ini,
        /// and if neither exists the Log keeps its own defaults. Logs older than the configured
        /// number of days are removed, and the channel name with its address is recorded.
        /// </summary>
        private void initLog()
        {
            m_log = new Log();
            if (m_logmanage != null)
            {
                m_log.LogManage = m_logmanage;

                // Remembered for UploadLog, which uploads from this folder.
                m_logFilePathForUploadLog = m_logmanage.LogFilePath;
                m_log.setLogPath(m_logmanage.LogFilePath, m_logmanage.LogFileName);
                m_log.setClientID(m_logmanage.ClientID);
            }
            else if (File.Exists("LogSetting.ini"))
            {
                m_logFilePathForUploadLog = m_log.getLogFilePath();
                m_log.setLogPath(m_log.getLogFilePath(), m_log.getLogFileName());
            }
            m_log.removeLogAsDays(m_log.getLogDays());

            // Network channels record the IP and UART records the trimmed port name. Any other
            // commType records no channel. Trimming lets a value such as " TCP " match.
            if (commType.Trim() == "TCP")
            {
                m_log.setCurrentCom(commType.Trim(), Ip);
            }
            else if (commType.Trim() == "HTTP")
            {
                m_log.setCurrentCom(commType.Trim(), Ip);
            }
            else if (commType.Trim() == "UART")
            {
                m_log.setCurrentCom(commType.Trim(), Portnum.Trim());
            }
            else if (commType.Trim() == "SSL")
            {
                m_log.setCurrentCom(commType.Trim(), Ip);
            }
            else if (commType.Trim() == "HTTPS")
            {
                m_log.setCurrentCom(commType.Trim(), Ip);
            }
        }

        /// <summary>
        /// Packs the first non-null request into m_sRequest and sets m_ProcessType to match. A
        /// negative return means failure and sets m_transResult.Msg, except on the
        /// multiple-commands path. It returns -1003 when no request is set.
        /// </summary>
        private int packTrans()
        {
            int oper;
            string err;
            packPayment packpayment;
            packManage packmanage;
            packBatch packbatch;
            packReport packreport;

            if (m_paymentrequest != null)
            {
                packpayment = new packPayment();
                oper = packpayment.pack(m_paymentrequest, ref m_sRequest);
                // Maps the packer's code to a message, for example -1002 becomes "TENDER TYPE NOT
                // SET" and -997 becomes "PATH ERROR". A negative code outside the list leaves the
                // message empty but still aborts.
                if (oper < 0)
                {
                    err = "";
                    if (oper == -1002)
                    {
                        err = "POSLINK PACK ERROR: TENDER TYPE NOT SET";
                    }
                    else if (oper == -1001)
                    {
                        err = "POSLINK PACK ERROR: TRANS TYPE NOT SET";
                    }
                    else if (oper == -1000)
                    {
                        err = "POSLINK PACK ERROR: TENDER TYPE INVALID";
                    }
                    else if (oper == -999)
                    {
                        err = "POSLINK PACK ERROR: TRANS TYPE INVALID";
                    }
                    else if (oper == -998)
                    {
                        err = "POSLINK PACK ERROR: READ ERROR";
                    }
                    else if (oper == -997)
                    {
                        err = "POSLINK PACK ERROR: PATH ERROR";
                    }
                    else if (oper == -996)
                    {
                        err = "POSLINK PACK ERROR: XML FORMAT ERROR";
                    }
                    m_transResult.Msg = err;
                    m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 807, "POSLink::PosLink::packTrans", ("ProcessTransResult Msg: " + err));
                    return oper;
                }
                // Runs only after a successful pack. Its 0 or -997 replaces the pack result, so a
                // successful payment returns 0.
                oper = verifyPath(m_paymentrequest.SigSavePath);
                if (oper < 0)
                {
                    m_transResult.Msg = "POSLINK PACK ERROR: PATH ERROR";
                    m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 814, "POSLink::PosLink::packTrans", ("ProcessTransResult Msg: " + "POSLINK PACK ERROR: PATH ERROR"));
                    return oper;
                }
                m_ProcessType = processType.PAYMENT;
                return oper;
            }
            else if (m_managerequest != null)
            {
                packmanage = new packManage();
                oper = packmanage.pack(m_managerequest, ref m_sRequest);
                if (oper < 0)
                {
                    err = "";
                    if (oper == -1001)
                    {
                        err = "POSLINK PACK ERROR: TRANS TYPE NOT SET";
                    }
                    else if (oper == -999)
                    {
                        err = "POSLINK PACK ERROR: TRANS TYPE INVALID";
                    }
                    else if (oper == -998)
                    {
                        err = "POSLINK PACK ERROR: READ ERROR";
                    }
                    else if (oper == -997)
                    {
                        err = "POSLINK PACK ERROR: PATH ERROR";
                    }
                    else if (oper == -996)
                    {
                        err = "POSLINK PACK ERROR: XML FORMAT ERROR";
                    }
                    m_transResult.Msg = err;
                    m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 848, "POSLink::PosLink::packTrans", ("ProcessTransResult Msg: " + err));
                    return oper;
                }
                // Only TransType 5 and 27 check the signature folder. Other manage types return
                // the packer's own result unchanged.
                if ((this.m_managerequest.TransType == 5) ||
                    (this.m_managerequest.TransType == 27))
                {
                    oper = verifyPath(this.m_managerequest.SigSavePath);
                    if (oper < 0)
                    {
                        this.m_transResult.Msg = "POSLINK PACK ERROR: PATH ERROR";
                        this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 859, "POSLink::PosLink::packTrans", "ProcessTransResult Msg: POSLINK PACK ERROR: PATH ERROR");
                        this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 860, "POSLink::PosLink::packTrans", "The signature save path invalid");
                        return oper;
                    }
                }
                this.m_ProcessType = processType.MANAGE;
                return oper;
            }
            else if (m_batchrequest != null)
            {
                packbatch = new packBatch();
                oper = packbatch.pack(m_batchrequest, ref m_sRequest);
                if (oper < 0)
                {
                    err = "";
                    if (oper == -1001)
                    {
                        err = "POSLINK PACK ERROR: TRANS TYPE NOT SET";
                    }
                    else if (oper == -999)
                    {
                        err = "POSLINK PACK ERROR: TRANS TYPE INVALID";
                    }
                    else if (oper == -998)
                    {
                        err = "POSLINK PACK ERROR: READ ERROR";
                    }
                    else if (oper == -997)
                    {
                        err = "POSLINK PACK ERROR: PATH ERROR";
                    }
                    else if (oper == -996)
                    {
                        err = "POSLINK PACK ERROR: XML FORMAT ERROR";
                    }
                    m_transResult.Msg = err;
                    m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 895, "POSLink::PosLink::packTrans", ("ProcessTransResult Msg: " + err));
                    return oper;
                }
                m_ProcessType = processType.BATCH;
                return oper;
            }
            else if (m_reportrequest != null)
            {
                packreport = new packReport();
                oper = packreport.pack(m_reportrequest, ref m_sRequest);
                if (oper < 0)
                {
                    err = "";
                    if (oper == -1001)
                    {
                        err = "POSLINK PACK ERROR: TRANS TYPE NOT SET";
                    }
                    else if (oper == -999)
                    {
                        err = "POSLINK PACK ERROR: TRANS TYPE INVALID";
                    }
                    else if (oper == -998)
                    {
                        err = "POSLINK PACK ERROR: READ ERROR";
                    }
                    else if (oper == -997)
                    {
                        err = "POSLINK PACK ERROR: PATH ERROR";
                    }
                    else if (oper == -996)
                    {
                        err = "POSLINK PACK ERROR: XML FORMAT ERROR";
                    }
                    m_transResult.Msg = err;
                    m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 929, "POSLink::PosLink::packTrans", ("ProcessTransResult Msg: " + err));
                    return oper;
                }
                m_ProcessType = processType.REPORT;
                return oper;
            }
            else if (m_multiplecommandsrequest != null)
            {
                // Kept in a field so the packer used for this exchange outlives the call. A
                // failure here returns without setting a message.
                packMultipleCommands packmultiplecommand = new packMultipleCommands();
                this.m_packMultipleCommand = packmultiplecommand;
                oper = packmultiplecommand.pack(m_multiplecommandsrequest, ref m_sRequest);
                if (oper < 0)
                {
                    return oper;
                }
                m_ProcessType = processType.MULTIPLECOMMANDS;
                return oper;
            }
            else if (m_payloadrequest != null)
            {
                // Returns packPayload's result as it is, with no message mapping.
                packPayload packpayload = new packPayload();
                oper = packpayload.pack(m_payloadrequest, ref m_sRequest);
                m_ProcessType = processType.PAYLOAD;
                return oper;
            }

            this.m_ProcessType = processType.UNKNOWN;
            this.m_transResult.Msg = "POSLINK PACK ERROR: REQUEST NOT SET";
            this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 959, "POSLink::PosLink::packTrans", "ProcessTransResult Msg: POSLINK PACK ERROR: REQUEST NOT SET");
            return -1003;
        }
        /// <summary>
        /// Parses m_sResponse according to m_ProcessType and logs a readable success or failure
        /// line. Each failure sets ERROR with "POSLINK UNPACK ERROR" and returns early. Control
        /// that reaches the end of the switch sets OK and "SUCC".
        /// </summary>
        private void unpackTrans()
        {
            int oper;
            int ret1;
            string remsg,currtrans;
            string EDCMsg=null;
            string reportPaymentTypeMsg=null;
            string reportCardTypeMsg=null;
            string reportTransMsg=null;
            string tenderTypeMsg=null;
            string managerStransType=null;

            unpackPayment unpackpayment;
            unpackReport unpackreport;
            unpackPayload unpackpayload;
            string[] rsBuf;
            string start;

            // The first FS-separated field carries the command code and the rest are handed
            // unchanged to the type-specific unpacker.
            rsBuf = m_sResponse.Split((char)common.FS);
            start = rsBuf[0];
            // At least 3 characters are needed because characters 1 and 2 are read as the code.
            if (start.Length < 3)
            {
                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 1921, "POSLink::PosLink::unpackTrans", start + " is not a right command!");
                this.m_transResult.Code = ProcessTransResultCode.ERROR;
                this.m_transResult.Msg = "POSLINK UNPACK ERROR";
                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 1924, "POSLink::PosLink::unpackTrans", "ProcessTransResult Msg: POSLINK UNPACK ERROR");
            }
            else
            {
                // Characters at index 1 and 2 form the code, for example a first field whose
                // positions 1 and 2 hold "12" gives oper = 12.
                remsg = start.Substring(1, 2);
                try
                {
                    // int.Parse with NumberStyles.Integer also accepts a sign or surrounding
                    // spaces, so "-1" gives -1 and " 5" gives 5. Non-numeric text throws, which is
                    // reported as an unpack error.
                    oper = int.Parse(remsg, System.Globalization.NumberStyles.Integer);
                }
                catch (Exception)
                {
                    this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 1941, "POSLink::PosLink::unpackTrans", start + " is not a right command!");
                    this.m_transResult.Code = ProcessTransResultCode.ERROR;
                    this.m_transResult.Msg = "POSLINK UNPACK ERROR";
                    this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 1944, "POSLink::PosLink::unpackTrans", "ProcessTransResult Msg: POSLINK UNPACK ERROR");
                    return;
                }
                switch (this.m_ProcessType)
                {
                    case processType.PAYMENT:
                        {
                            unpackpayment = new unpackPayment();
                            // The payment parser needs the request's TenderType, so it cannot run
                            // without the request.
                            if (this.m_paymentrequest == null)
                            {
                                this.m_transResult.Code = ProcessTransResultCode.ERROR;
                                this.m_transResult.Msg = "POSLINK UNPACK ERROR";
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 1991, "POSLink::PosLink::unpackTrans", "ProcessTransResult Msg: POSLINK UNPACK ERROR");
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 1992, "POSLink::PosLink::unpackTrans", "Invalid ptr of PAYMENT REQUEST");
                                return;
                            }
                            // m_SigSavePath comes from verifyPath in packTrans, so the response
                            // parser sees the validated folder or "".
                            ret1 = unpackpayment.unpack(oper, rsBuf, ref m_paymentresponse, this.m_paymentrequest.TenderType, m_SigSavePath);
                            if (ret1 < 0)
                            {
                                this.m_transResult.Code = ProcessTransResultCode.ERROR;
                                this.m_transResult.Msg = "POSLINK UNPACK ERROR";
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 1959, "POSLink::PosLink::unpackTrans", "ProcessTransResult Msg: POSLINK UNPACK ERROR");
                                return;
                            }
                            // The rest of this case only builds a log line. An exception here is
                            // logged and does not change the result.
                            try
                            {
                                // Payment TransType is used as a 0-based index into
                                // common.slTrans. Out-of-range values log as "TransType(NULL)".
                                if ((this.m_paymentrequest.TransType >= 0) && (this.m_paymentrequest.TransType < common.slTrans.Length))
                                {
                                    currtrans = common.slTrans[this.m_paymentrequest.TransType];
                                }
                                else
                                {
                                    currtrans = "TransType(NULL)";
                                }
                                if ((this.m_paymentrequest.TenderType >= 0) && (this.m_paymentrequest.TenderType < common.slTender.Length))
                                {
                                    tenderTypeMsg = common.slTender[this.m_paymentrequest.TenderType];
                                }
                                else
                                {
                                    tenderTypeMsg = "TenderType(NULL)";
                                }
                                // Only the exact text "000000" logs as success. Any other
                                // ResultCode logs the terminal's ResultTxt as a failure.
                                if (this.m_paymentresponse.ResultCode == "000000")
                                {
                                    this.m_log.writeLog(1, @"..\..\POSLinkSourceFiles\POSLink.cpp", 1977, "POSLink::PosLink::unpackTrans", "Payment" + "_" + tenderTypeMsg + "_" + currtrans + " Success!");
                                }
                                else
                                {
                                    this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 1979, "POSLink::PosLink::unpackTrans", "Payment" + "_" + tenderTypeMsg + "_" + currtrans + " Fail!,ResultTxt =" + this.m_paymentresponse.ResultTxt);
                                }
                            }
                            catch (Exception)
                            {
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 1983, "POSLink::PosLink::unpackTrans", "Array Bounds Error");
                            }
                            break;
                        }
                    case processType.MANAGE:
                        {
                            // The manage parser takes the code, the fields and the signature
                            // folder, and fills m_manageresponse by ref.
                            oper = new unpackManage().unpack(oper, rsBuf, ref m_manageresponse, m_SigSavePath);
                            if (oper < 0)
                            {
                                this.m_transResult.Code = ProcessTransResultCode.ERROR;
                                this.m_transResult.Msg = "POSLINK UNPACK ERROR";
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2006, "POSLink::PosLink::unpackTrans", "ProcessTransResult Msg: POSLINK UNPACK ERROR");
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2007, "POSLink::PosLink::unpackTrans", "unpack ManageResponse Error =" + oper);
                                return;
                            }
                            try
                            {
                                // Manage TransType is 1-based, so TransType 1 reads
                                // slManageTrans[0], and 0 or any value past the table end logs as
                                // "TransType(NULL)".
                                if ((this.m_managerequest.TransType >= 1) && (this.m_managerequest.TransType <= common.slManageTrans.Length))
                                {
                                    managerStransType = common.slManageTrans[this.m_managerequest.TransType - 1];
                                }
                                else
                                {
                                    managerStransType = "TransType(NULL)";
                                }
                                // EDCType is 0-based into common.slTender_x.
                                if ((this.m_managerequest.EDCType >= 0) && (this.m_managerequest.EDCType < common.slTender_x.Length))
                                {
                                    EDCMsg = common.slTender_x[this.m_managerequest.EDCType];
                                }
                                else
                                {
                                    EDCMsg = "EDCType(NULL)";
                                }
                                if (this.m_manageresponse.ResultCode == "000000")
                                {
                                    this.m_log.writeLog(1, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2024, "POSLink::PosLink::unpackTrans", "Manage" + "_" + managerStransType + "_" + EDCMsg + " Success!");
                                }
                                else
                                {
                                    this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2026, "POSLink::PosLink::unpackTrans", "Manage" + "_" + managerStransType + "_" + EDCMsg + " Fail!,ResultTxt =" + this.m_manageresponse.ResultTxt);
                                }
                            }
                            catch (Exception)
                            {
                                this.m_transResult.Msg = "POSLINK UNPACK ERROR";
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2031, "POSLink::PosLink::unpackTrans", "ProcessTransResult Msg: POSLINK UNPACK ERROR");
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2032, "POSLink::PosLink::unpackTrans", "Array Bounds Error");
                            }
                            break;
                        }
                    case processType.BATCH:
                        {
                            oper = new unpackBatch().unpack(oper, rsBuf, ref m_batchresponse);
                            if (oper < 0)
                            {
                                this.m_transResult.Code = ProcessTransResultCode.ERROR;
                                this.m_transResult.Msg = "POSLINK UNPACK ERROR";
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2045, "POSLink::PosLink::unpackTrans", "ProcessTransResult Msg: POSLINK UNPACK ERROR");
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2046, "POSLink::PosLink::unpackTrans", "unpack BatchResponse Error =" + oper);
                                return;
                            }
                            try
                            {
                                // Batch TransType is 1-based into slBatchTrans, so 3 reads index
                                // 2.
                                if ((this.m_batchrequest.TransType >= 1) && (this.m_batchrequest.TransType <= common.slBatchTrans.Length))
                                {
                                    currtrans = common.slBatchTrans[this.m_batchrequest.TransType - 1];
                                }
                                else
                                {
                                    currtrans = "TransType(NULL)";
                                }
                                // Batch EDCType is looked up in common.slTender, not in slTender_x
                                // as in the manage and report cases.
                                if ((this.m_batchrequest.EDCType >= 0) && (this.m_batchrequest.EDCType < common.slTender.Length))
                                {
                                    tenderTypeMsg = common.slTender[this.m_batchrequest.EDCType];
                                }
                                else
                                {
                                    tenderTypeMsg = "EDCType(NULL)";
                                }
                                if (this.m_batchresponse.ResultCode == "000000")
                                {
                                    this.m_log.writeLog(1, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2064, "POSLink::PosLink::unpackTrans", "Batch" + "_" + currtrans + "_" + tenderTypeMsg + " Success!");
                                }
                                else
                                {
                                    this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2066, "POSLink::PosLink::unpackTrans", "Batch" + "_" + currtrans + "_" + tenderTypeMsg + " Fail!,ResultTxt =" + this.m_batchresponse.ResultTxt);
                                }
                            }
                            catch (Exception)
                            {
                                this.m_transResult.Msg = "POSLINK UNPACK ERROR";
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2071, "POSLink::PosLink::unpackTrans", "ProcessTransResult Msg: POSLINK UNPACK ERROR");
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2072, "POSLink::PosLink::unpackTrans", "Array Bounds Error");
                            }
                            break;
                        }
                    case processType.REPORT:
                        {
                            unpackreport = new unpackReport();
                            if (this.m_reportrequest == null)
                            {
                                this.m_transResult.Code = ProcessTransResultCode.ERROR;
                                this.m_transResult.Msg = "POSLINK UNPACK ERROR";
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2134, "POSLink::PosLink::unpackTrans", "ProcessTransResult Msg: POSLINK UNPACK ERROR");
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2135, "POSLink::PosLink::unpackTrans", "Invalid ptr of REPORT REQUEST");
                                return;
                            }
                            // The report parser needs the request's EDCType, which is why the null
                            // check above comes first.
                            ret1 = unpackreport.unpack(oper, rsBuf, ref m_reportresponse, this.m_reportrequest.EDCType);
                            if (ret1 < 0)
                            {
                                this.m_transResult.Code = ProcessTransResultCode.ERROR;
                                this.m_transResult.Msg = "POSLINK UNPACK ERROR";
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2086, "POSLink::PosLink::unpackTrans", "ProcessTransResult Msg: POSLINK UNPACK ERROR");
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2087, "POSLink::PosLink::unpackTrans", "unpack ReportResponse Error =" + ret1);
                                return;
                            }
                            try
                            {
                                if ((this.m_reportrequest.TransType >= 1) && (this.m_reportrequest.TransType <= common.slReportTrans.Length))
                                {
                                    reportTransMsg = common.slReportTrans[this.m_reportrequest.TransType - 1];
                                }
                                else
                                {
                                    reportTransMsg = "TransType(NULL)";
                                }
                                if ((this.m_reportrequest.EDCType >= 0) && (this.m_reportrequest.EDCType < common.slTender_x.Length))
                                {
                                    EDCMsg = common.slTender_x[this.m_reportrequest.EDCType];
                                }
                                else
                                {
                                    EDCMsg = "EDCType(NULL)";
                                }
                                // CardType is 1-based into slCardType, so 1 reads index 0.
                                if ((this.m_reportrequest.CardType >= 1) && (this.m_reportrequest.CardType <= common.slCardType.Length))
                                {
                                    reportCardTypeMsg = common.slCardType[this.m_reportrequest.CardType - 1];
                                }
                                else
                                {
                                    reportCardTypeMsg = "CardType(NULL)";
                                }
                                // PaymentType must be at least 1 but indexes slTrans directly, so
                                // 1 reads slTrans[1] and 0 logs as "PaymentType(NULL)".
                                if ((this.m_reportrequest.PaymentType >= 1) && (this.m_reportrequest.PaymentType < common.slTrans.Length))
                                {
                                    reportPaymentTypeMsg = common.slTrans[this.m_reportrequest.PaymentType];
                                }
                                else
                                {
                                    reportPaymentTypeMsg = "PaymentType(NULL)";
                                }
                                if (this.m_reportresponse.ResultCode == "000000")
                                {
                                    this.m_log.writeLog(1, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2118, "POSLink::PosLink::unpackTrans", "Report" + "_" + reportTransMsg + "_" + EDCMsg + "_" + reportCardTypeMsg + "_" + reportPaymentTypeMsg + " Success!");
                                }
                                else
                                {
                                    this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2120, "POSLink::PosLink::unpackTrans", "Report" + "_" + reportTransMsg + "_" + EDCMsg + "_" + reportCardTypeMsg + "_" + reportPaymentTypeMsg + " Fail!ResultTxt =" + this.m_reportresponse.ResultTxt);
                                }
                            }
                            catch (Exception)
                            {
                                this.m_transResult.Msg = "POSLINK UNPACK ERROR";
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2125, "POSLink::PosLink::unpackTrans", "ProcessTransResult Msg: POSLINK UNPACK ERROR");
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2126, "POSLink::PosLink::unpackTrans", "Array Bounds Error");
                            }
                            break;
                        }
                    case processType.PAYLOAD:
                        {
                            unpackpayload = new unpackPayload();
                            if (m_payloadrequest == null)
                            {
                                m_transResult.Code = ProcessTransResultCode.ERROR;
                                m_transResult.Msg = "POSLINK UNPACK ERROR";
                                m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2163, "POSLink::PosLink::unpackTrans", "ProcessTransResult Msg: POSLINK UNPACK ERROR");
                                m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2164, "POSLink::PosLink::unpackTrans", "Invalid ptr of REPORT REQUEST");
                                return;
                            }
                            // Payload responses need no request field. Only a negative parser
                            // result fails.
                            ret1 = unpackpayload.unpack(oper, rsBuf, ref m_payloadresponse);
                            if (ret1 < 0)
                            {
                                m_transResult.Code = ProcessTransResultCode.ERROR;
                                m_transResult.Msg = "POSLINK UNPACK ERROR";
                                m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2149, "POSLink::PosLink::unpackTrans", "ProcessTransResult Msg: POSLINK UNPACK ERROR");
                                m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2150, "POSLink::PosLink::unpackTrans", "unpack PayloadResponse Error =" + ret1);
                                return;
                            }
                            else
                            {
                                if (this.m_payloadresponse.ResultCode == "000000")
                                {
                                    m_log.writeLog(1, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2154, "POSLink::PosLink::unpackTrans", "Payload Success!");
                                }
                                else
                                {
                                    m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2156, "POSLink::PosLink::unpackTrans", ("Payload Fail!ResultTxt =" + m_payloadresponse.ResultTxt));
                                }
                            }
                            break;
                        }
                    case processType.MULTIPLECOMMANDS:
                        {
                            // The unpacker gets the original request so it can split the reply
                            // into per-command responses. It is stored in a field like the packer.
                            unpackMultipleCommands multicommands = new unpackMultipleCommands();
                            this.m_unpackMultipleCommands = multicommands;
                            if (this.m_multiplecommandsrequest != null && multicommands.unpack(rsBuf, ref m_multiplecommandsresponse, this.m_multiplecommandsrequest) < 0)
                            {
                                this.m_transResult.Code = ProcessTransResultCode.ERROR;
                                this.m_transResult.Msg = "POSLINK UNPACK ERROR";
                                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2178, "POSLink::PosLink::unpackTrans", "ProcessTransResult Msg: POSLINK UNPACK ERROR");
                                return;
                            }
                            break;
                        }
                }
                this.m_transResult.Code = ProcessTransResultCode.OK;
                this.m_transResult.Msg = "SUCC";
            }
        }
        /// <summary>
        /// Writes a printable copy of a message to the log when log mode is on. type 0 is logged as
        /// sent, 1 as received, 2 as sent after decode and 3 as received after decode. Any other
        /// type logs nothing.
        /// </summary>
        private void ConvertMessage(string sBuf, int type)
        {
            // The UTF-8 round trip normalises the text before logging. A lone surrogate, for
            // instance, comes back as the replacement character.
            byte[] codeBufToTransformUTF8 = System.Text.Encoding.GetEncoding("utf-8").GetBytes(sBuf);
            sBuf = System.Text.Encoding.GetEncoding("utf-8").GetString(codeBufToTransformUTF8);

            if (m_log.getLogMode())
            {
                string outBuf = "";
                int buflen = sBuf.Length;

                int i = 0;
                if (i < sBuf.Length)
                {
                    do
                    {
                        // Characters below 32 become two lowercase hex digits in brackets, for
                        // example code 10 becomes "[0a]". Other characters are copied as they are.
                        if (sBuf[i] < 32)
                        {
                            outBuf = outBuf + "[";

                            int value = (sBuf[i] >> 4) & 15;
                            outBuf = outBuf + value.ToString("x");

                            int value1 = sBuf[i] & 15;
                            outBuf = outBuf + value1.ToString("x");
                            outBuf = outBuf + "]";
                        }
                        else
                        {
                            outBuf = outBuf + sBuf[i];
                        }

                        i++;
                    }
                    while (i < buflen);
                }
                if (type == 0)
                {
                    m_log.writeLog(1, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2848, "POSLink::PosLink::ConvertMessage", ("Send Message =" + outBuf));
                }
                else if (type == 1)
                {
                    m_log.writeLog(1, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2852, "POSLink::PosLink::ConvertMessage", ("Receive Message =" + outBuf));
                }
                else if (type == 2)
                {
                    m_log.writeLog(1, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2856, "POSLink::PosLink::ConvertMessage", ("Send Message After Decode =" + outBuf));
                }
                else if (type == 3)
                {
                    m_log.writeLog(1, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2860, "POSLink::PosLink::ConvertMessage", ("Receive Message After Decode =" + outBuf));
                }
            }
        }
        /// <summary>
        /// Opens the serial port, sends every packet in m_sRequest through UARTSend, and receives
        /// replies through UARTRecv. The port is closed on every exit after opening. It returns
        /// true with OK and "SUCC" only when all packets are sent and the final reply is at least
        /// 15 characters long.
        /// </summary>
        private unsafe Boolean doUART(string Portnum, string baudRate, int timeout)
        {
            Boolean isOk = true;
            uint tempBaudRate;
            int tempFlag;
            string sendData;
            int sendAtResult;
            string recvData = null;

            // The rate must be all ASCII digits, for example "9600", before Convert.ToUInt32 runs.
            // "" or "96k" are rejected as an invalid baud rate.
            if (isStringCanChangeToInt(baudRate))
            {
                tempBaudRate = Convert.ToUInt32(baudRate);

                // The port name is converted to an unmanaged string only for the Open call and
                // freed right after it.
                sbyte* portName = common.ManagedString2UnmanagedString(Portnum);
                int Result = m_uart.Open(portName,tempBaudRate,0,0,8);
                UnmanagedMemory.delete(portName);

                // Open returns 0 on failure. Nothing else has been allocated at this point, so the
                // method returns without closing the port.
                if (Result == 0)
                {
                    m_transResult.Msg = "POSLINK COMMUNICATION ERROR: OPEN SERIAL PORT FAILED";
                    m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 563, "POSLink::PosLink::doUART", ("ProcessTransResult Msg: " + "POSLINK COMMUNICATION ERROR: OPEN SERIAL PORT FAILED"));
                    return false;
                }
                // Example: a first packet with "123" at positions 1 to 3 and more than 4
                // characters switches on multi-package mode. Any non-digit there leaves it off.
                if (m_sRequest[0].Length > 4)
                {
                    if (isStringCanChangeToInt(m_sRequest[0].Substring(1, 3)))
                    {
                        m_multiplePackageFlag = true;
                    }
                }
                for (int i = 0; i < m_sRequest.Count; i++)
                {
                    // Per-packet reset: the report status, the cancel flag and the reply buffer
                    // start fresh before each send.
                    m_reportStatusFlag = -1;
                    m_cancelFlag = 0;
                    m_sResponse = "";

                    sendData = m_sRequest[i];

                    sendAtResult = UARTSend(sendData, timeout);
                    if (sendAtResult < 0)
                    {
                        m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 584, "POSLink::PosLink::doUART", ("UARTSend error = " + sendAtResult));
                        m_uart.Close();
                        return false;
                    }

                    // isOk is true here. So a reply is read after every packet in single-package
                    // mode, but only after the last packet in multi-package mode.
                    if ((m_multiplePackageFlag != isOk) || (i == (m_sRequest.Count - 1)))
                    {
                        tempFlag = UARTRecv(ref recvData, timeout);
                        if (tempFlag < 0)
                        {
                            m_uart.Close();
                            m_sResponse = "";
                            return false;
                        }

                        // The check reads m_sResponse, which was cleared for this packet, so the
                        // receive step must have filled it with at least 15 characters.
                        if (m_sResponse.Length < 15)
                        {
                            m_transResult.Msg = "POSLINK UNPACK ERROR";
                            m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 604, "POSLink::PosLink::doUART", ("ProcessTransResult Msg: " + "POSLINK UNPACK ERROR"));
                            m_uart.Close();
                            return false;
                        }
                    }
                }
                m_uart.Close();
                m_transResult.Msg = "SUCC";
                m_transResult.Code = ProcessTransResultCode.OK;
                return true;
            }
            else
            {
                m_transResult.Msg = "POSLINK COMMSETTING ERROR: BAUD RATE INVALID";
                m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 555, "POSLink::PosLink::doUART", ("ProcessTransResult Msg: " + "POSLINK COMMSETTING ERROR: BAUD RATE INVALID"));
                return false;
            }
        }
        /// <summary>
        /// Writes one packet to the network stream and waits for the terminal's ACK byte (6). It
        /// returns 0 when the ACK arrives and -1 on timeout, disconnect, a non-ACK reply or three
        /// failed writes. Any non-ACK bytes read are logged.
        /// </summary>
        private int SocketSend(string buf, int timeout, BinaryReader reader, BinaryWriter writer)
        {
            string _resultBuf = "";

            // In multi-package mode the logged copy hides most fields. The first package (count 0)
            // keeps more leading fields visible than later ones.
            if (m_multiplePackageFlag && buf.Length > 1)
            {
                if (m_packageSendedAmount == 0)
                {
                    string _tempMsg = HideMultipleCommandsArea(buf, true, true);
                    ConvertMessage(_tempMsg, 0);
                }
                else
                {
                    string _tempMsg = HideMultipleCommandsArea(buf, true, false);
                    ConvertMessage(_tempMsg, 0);
                }
            }
            else
            {
                ConvertMessage(buf, 0);
            }

            byte[] reqAckBufSend = new byte[2];
            reqAckBufSend[0] = 0;
            int times = 0;
            int aflag = 0;
            int timeBegin;

            byte[] sndBuf;
            byte[] bodyBytes;

            // Up to three write attempts. An IOException counts as a failed attempt, while a
            // passed deadline returns at once with TimeOut.
            while (times < 3)
            {
                try
                {
                    if (isTimeout() >= 0)
                    {
                        // The last character is the LRC. It is written as a single byte made from
                        // the character code, after the UTF-8 body. For a 5-character buf, the
                        // first 4 characters are encoded and the fifth becomes one byte.
                        string body = buf.Substring(0, buf.Length-1);
                        byte lrc = (byte)buf[buf.Length-1];
                        bodyBytes = System.Text.Encoding.GetEncoding("utf-8").GetBytes(body);
                        sndBuf = new byte[bodyBytes.Length+1];
 
                        for (int i = 0;i<bodyBytes.Length;i++)
                        {
                            sndBuf[i] = bodyBytes[i];
                        }
                        sndBuf[bodyBytes.Length] = lrc;

                        m_netStream.Write(sndBuf, 0, sndBuf.Length);
                        aflag = 0;
                    }
                    else
                    {
                        m_transResult.Msg = "POSLINK TIMEOUT: SEND DATA RECV ACK TIMEOUT";
                        m_transResult.Code = ProcessTransResultCode.TimeOut;
                        m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 2215, "POSLink::PosLink::SocketSend", ("ProcessTransResult Msg: " + "POSLINK TIMEOUT: SEND DATA RECV ACK TIMEOUT"));
                        return -1;
                    }
                }
                catch (IOException p_err)
                {
                    m_transResult.Msg = "POSLINK COMMUNICATION ERROR: SEND DATA ERROR";
                    m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 2237, "POSLink::PosLink::SocketSend", ("ProcessTransResult Msg: " + "POSLINK COMMUNICATION ERROR: SEND DATA ERROR"));
                    m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 2238, "POSLink::PosLink::SocketSend", ("Socket Send,exception occur " + p_err.Message));
                    aflag = -1;
                }
                if (aflag == 0)
                {
                    break;
                }
                times++;
            }
            // Reaching 3 means every attempt threw, because a successful write breaks out with
            // times below 3.
            if (times == 3)
            {
                m_transResult.Msg = "POSLINK COMMUNICATION ERROR: SEND DATA ERROR";
                m_log.writeLog(0, "..\\..\\POSLinkSourceFiles\\POSLink.cpp", 2252, "POSLink::PosLink::SocketSend", ("ProcessTransResult Msg: " + "POSLINK COMMUNICATION ERROR: SEND DATA ERROR"));
                return -1;
            }
            // Counted once the write succeeds and before the ACK arrives, so the next packet is
            // logged with the later-package mask.
            m_packageSendedAmount++;
            timeBegin = this.m_t.ticks;
            _resultBuf = "";
            // The ACK window is 90 ticks of m_t from this point. The overall deadline m_end is
            // also checked inside the window.
            while ((this.m_t.ticks - timeBegin) < 90)
            {
                if (this.m_end < this.m_t.ticks)
                {
                    this.m_transResult.Code = ProcessTransResultCode.TimeOut;
                    this.ConvertMessage(_resultBuf, 1);
                    this.m_transResult.Msg = "POSLINK TIMEOUT: SEND DATA RECV ACK TIMEOUT";
                    this.m_transResult.Code = ProcessTransResultCode.TimeOut;
                    this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2268, "POSLink::PosLink::SocketSend", "ProcessTransResult Msg: POSLINK TIMEOUT: SEND DATA RECV ACK TIMEOUT");
                    return -1;
                }
                try
                {
                    // A readable socket that peeks 0 bytes means the peer closed the connection.
                    // The zero poll timeout keeps this loop from blocking.
                    if (this.m_Socket.Poll(0, SelectMode.SelectRead))
                    {
                        int i = 0;
                        byte[] buffer = new byte[1];
                        i = this.m_Socket.Receive(buffer, SocketFlags.Peek);
                        if (i == 0)
                        {
                            this.m_transResult.Msg = "POSLINK TRANSACTION ERROR: SEND DATA RECV ACK ERROR";
                            this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2281, "POSLink::PosLink::SocketSend", "ProcessTransResult Msg: POSLINK TRANSACTION ERROR: SEND DATA RECV ACK ERROR");
                            this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2282, "POSLink::PosLink::SocketSend", "Socket disconnected.");
                            return -1;
                        }
                    }
                }
                catch (Exception exception)
                {
                    this.m_transResult.Msg = "POSLINK TRANSACTION ERROR: SEND DATA RECV ACK ERROR";
                    this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2290, "POSLink::PosLink::SocketSend", "ProcessTransResult Msg: POSLINK TRANSACTION ERROR: SEND DATA RECV ACK ERROR");
                    this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2291, "POSLink::PosLink::SocketSend", "Socket Recv Data,exception occur " + exception.Message);
                    return -1;
                }
                if (this.m_netStream.DataAvailable)
                {
                    try
                    { 
                        // Reads one byte at a time. A 6 (ACK) ends the wait successfully, and a
                        // read of 0 or fewer bytes also ends the loop.
                        if (this.m_netStream.Read(reqAckBufSend, 0, 1) <= 0 || reqAckBufSend[0] == 6)
                        {
                            break;
                        }
                        // Bytes other than ACK are collected with Encoding.Default so they can be
                        // logged if no ACK follows.
                        _resultBuf = _resultBuf + System.Text.Encoding.Default.GetString(reqAckBufSend, 0, 1);
                    }
                    catch (IOException exception2)
                    {
                        this.ConvertMessage(_resultBuf, 1);
                        this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2312, "POSLink::PosLink::SocketSend", "Socket recv ack,exception occur " + exception2.Message);
                        this.m_transResult.Msg = "POSLINK TRANSACTION ERROR: SEND DATA RECV ACK ERROR";
                        this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2314, "POSLink::PosLink::SocketSend", "ProcessTransResult Msg: POSLINK TRANSACTION ERROR: SEND DATA RECV ACK ERROR");
                        return -1;
                    }
                }
                else
                {
                    // Sleeping 20 ms while nothing is available keeps the wait from spinning at
                    // full CPU.
                    Thread.Sleep(20);
                }
            }
            // The buffer starts at 0 and the loop stops as soon as it reads 6, so a 6 here means
            // an ACK was read.
            if (reqAckBufSend[0] == 6)
            {
                if (_resultBuf != "")
                {
                    this.ConvertMessage(_resultBuf, 1);
                }
                this.ConvertMessage("" + ((char)6), 1);
                return 0;
            }
            this.ConvertMessage(_resultBuf, 1);
            // An empty buffer means nothing arrived, which is reported as a timeout. Any other
            // bytes are reported as an ACK error.
            if (_resultBuf == "")
            {
                this.m_transResult.Msg = "POSLINK TIMEOUT: SEND DATA RECV ACK TIMEOUT";
                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2342, "POSLink::PosLink::SocketSend", "ProcessTransResult Msg: POSLINK TIMEOUT: SEND DATA RECV ACK TIMEOUT");
            }
            else
            {
                this.m_transResult.Msg = "POSLINK TRANSACTION ERROR: SEND DATA RECV ACK ERROR";
                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2347, "POSLink::PosLink::SocketSend", "ProcessTransResult Msg: POSLINK TRANSACTION ERROR: SEND DATA RECV ACK ERROR");
            }
            return -1;
        }
        /// <summary>
        /// Returns 0 when the last byte of sBuf equals the LRC that common.lrcForRecv computes over
        /// every character except the first and the last. Otherwise it returns -1.
        /// </summary>
        private int checkLrcForRecv(string sBuf)
        {
            if (sBuf.Length < 3)
            {
                return -1;
            }
            // Example: for "sABCl" the LRC is computed over "ABC" and compared with the byte of
            // 'l'.
            string check_str = sBuf.Substring(1, sBuf.Length - 2);

            // ISO-8859-1 maps each character up to 255 to one byte, so the final byte lines up
            // with the final character.
            byte[] codeToBuf = System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(sBuf);
            byte lrcAscii = common.lrcForRecv(check_str);
            int ret = -1;

            if (lrcAscii == codeToBuf[codeToBuf.Length - 1])
            {
                ret = 0;
            }

            return ret;
        }
        /// <summary>
        /// Accepts an empty path or an existing folder that a file can be created in, and stores it
        /// in m_SigSavePath. Any failure returns -997, which packTrans reports as a path error.
        /// </summary>
        private int verifyPath(string path)
        {
            DirectoryInfo directory = null;

            if (path == "")
            {
                this.m_SigSavePath = "";
                return 0;
            }
            // A bare drive such as "D:" becomes "D:\" so that it names the drive's root folder.
            if (path.EndsWith(":"))
            {
                path = path + @"\";
            }
            try
            {
                directory = new DirectoryInfo(path);
            }
            catch (Exception)
            {
                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2883, "POSLink::PosLink::verifyPath", "Path invalid");
                return -997;
            }
            if (!directory.Exists)
            {
                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2888, "POSLink::PosLink::verifyPath", "Path not exists");
                return -997;
            }
            // Writes and deletes a file with a fresh GUID name to prove the folder accepts new
            // files. Checking only that the folder exists would not show this.
            try
            {
                FileInfo info = new FileInfo(Path.Combine(path, Guid.NewGuid().ToString("N")));
                info.Create().Close();
                info.Delete();
            }
            catch (Exception)
            {
                this.m_log.writeLog(0, @"..\..\POSLinkSourceFiles\POSLink.cpp", 2904, "POSLink::PosLink::verifyPath", "The desticated folder are proctected");
                return -997;
            }
            this.m_SigSavePath = path;
            return 0;
        }
        /// <summary>
        /// Returns 0 while the current tick is at or before m_end. Otherwise it returns -1 and
        /// marks the result as TimeOut.
        /// </summary>
        private int isTimeout()
        {
            if (m_end >= m_t.ticks)
            {
                return 0;
            }
            else
            {
                m_transResult.Code = ProcessTransResultCode.TimeOut;
                return -1;
            }
        }
        
        /// <summary>
        /// Rebuilds a raw message from the bracketed form that ConvertMessage logs, then appends an
        /// LRC computed over everything after the first character.
        /// </summary>
        private string test(string msg)
        {
            int val = 0;
            string ret = "";
            val = 0;
            if (0 < msg.Length)
            {
                do
                {
                    if (msg.Substring(val, 1) == "[")
                    {
                        // Each "[hh]" is read as two hex digits and the parse skips 4 characters.
                        // For example "[02]AB" gives the characters 0x02, 'A' and 'B', and then
                        // the LRC of "AB".
                        uint value = Convert.ToUInt32(msg.Substring(val + 1, 2), 0x10);
                        ret = ret + char.ConvertFromUtf32((int)value);
                        val += 4;
                    }
                    else
                    {
                        ret = ret + msg.Substring(val, 1);
                        val++;
                    }
                }
                while (val < msg.Length);
            }
            char lrc = (char)common.lrcForRecv(ret.Substring(1, ret.Length - 1));

            return ret + lrc;
        }
        
        /// <summary>
        /// True only for a non-empty string made entirely of '0' to '9'. So "9600" passes, while
        /// "", "-5" and "96 " fail.
        /// </summary>
        private Boolean isStringCanChangeToInt(string str)
        {
            int val;
            Boolean bln = true;
            if (str.Length <= 0)
            {
                return false;
            }
            val = 0;
            if (0 < str.Length)
            {
                do
                {
                    if ((str[val] < 0x30) || (str[val] > 0x39))
                    {
                        bln = false;
                        break;
                    }
                    val++;
                }
                while (val < str.Length);
            }
            return bln;
        }
        /// <summary>
        /// Returns a copy of a message for logging with field contents replaced by "***:" and their
        /// length. The first request package keeps fields 0 to 2, the first response package keeps
        /// fields 0 to 4, and later packages keep only field 0. Messages under 10 characters are
        /// returned unchanged.
        /// </summary>
        private string HideMultipleCommandsArea(string msg, Boolean isRequest, Boolean isFirstPackage)
        {
            if (String.IsNullOrEmpty(msg) || msg.Length < 10)
            {
                return msg;
            }
            // The last two characters are set aside and appended back unmasked. Example: a first
            // request package with fields F0, F1, F2 and "ABCDE" becomes F0, F1, F2 and "***:5",
            // followed by the same two characters.
            string newMsg = msg.Substring(0, msg.Length - 2);
            string[] msgArray = newMsg.Split((char)common.FS);
            string lrc = msg.Substring(msg.Length - 2, 2);

            if (isRequest)
            {
                if (isFirstPackage)
                {
                    for (int i = 0; i < msgArray.Length; i++)
                    {
                        if (i > 2)
                        {
                            msgArray[i] = "***" + ":" + msgArray[i].Length;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < msgArray.Length; i++)
                    {
                        if (i > 0)
                        {
                            msgArray[i] = "***" + ":" + msgArray[i].Length;
                        }
                    }
                }
            }
            else
            {
                if (isFirstPackage)
                {
                    for (int i = 0; i < msgArray.Length; i++)
                    {
                        if (i > 4)
                        {
                            msgArray[i] = "***" + ":" + msgArray[i].Length;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < msgArray.Length; i++)
                    {
                        if (i > 0)
                        {
                            msgArray[i] = "***" + ":" + msgArray[i].Length;
                        }
                    }
                }
            }

            return String.Join("" + (char)common.FS,msgArray) + lrc;
        }
       #region IDisposable Members

        /// <summary>
        /// Frees the unmanaged UART buffer and sets the pointer to null, so a second call does
        /// nothing. The disposing argument is not consulted.
        /// </summary>
        protected virtual unsafe void Dispose(Boolean disposing)
        {
            if (m_uart_buffer != null)
            {
                UnmanagedMemory.delete(m_uart_buffer);
                m_uart_buffer = null;
            }
        }

        /// <summary>
        /// Standard dispose pattern: release the buffer, then tell the GC not to run finalization
        /// for this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
