using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;
using System.IO;
using System.IO.Ports;

namespace POSLink
{
    class packPayment
    {

        private PaymentRequest m_request;
        private int m_errorFlag;
        private string m_errorMsg;
        public packPayment()
        {
            m_request = null;
        }

        private string makeTaxDetail()
        {
            if (m_request.CommercialCard == null)
            {
                return "";
            }
            if (m_request.CommercialCard.TaxDetails == null)
            {
                return "";
            }
            string ret = "";
            for (int i = 0; i < m_request.CommercialCard.TaxDetails.Length; i++)
            {
                if (i != 0)
                {
                    ret += '|';
                }
                ret += m_request.CommercialCard.TaxDetails[i].TaxType;
                ret += ",";
                ret += m_request.CommercialCard.TaxDetails[i].TaxAmount;
                ret += ",";
                ret += m_request.CommercialCard.TaxDetails[i].TaxRate;
                ret += ",";
                ret += m_request.CommercialCard.TaxDetails[i].MerchantTaxID;
                ret += ",";
                ret += m_request.CommercialCard.TaxDetails[i].CustomerTaxID;
                ret += ",";
                ret += m_request.CommercialCard.TaxDetails[i].VATInvoiceNumber;
                ret += ",";
                ret += m_request.CommercialCard.TaxDetails[i].AlternateTaxID;
                ret = removeUnuseCOMMA(ret);
            }
            return ret;
        }

        private string makeTaxDetailForLineItemDetails(int index)
        {
            if (m_request.CommercialCard == null)
            {
                return "";
            }
            if (m_request.CommercialCard.LineItemDetails == null)
            {
                return "";
            }
            if ((index < 0) || (index > m_request.CommercialCard.LineItemDetails.Length - 1))
            {
                return "";
            }
            if (m_request.CommercialCard.LineItemDetails[index].TaxDetails == null)
            {
                return "";
            }
            if ((index >= 0) && (index <= m_request.CommercialCard.LineItemDetails.Length - 1))
            {
                string ret = "";
                for (int i = 0; i < m_request.CommercialCard.LineItemDetails[index].TaxDetails.Length; i++)
                {
                    if (i != 0)
                    {
                        ret += '|';
                    }
                    ret += m_request.CommercialCard.LineItemDetails[index].TaxDetails[i].TaxType;
                    ret += ",";
                    ret += m_request.CommercialCard.LineItemDetails[index].TaxDetails[i].TaxAmount;
                    ret += ",";
                    ret += m_request.CommercialCard.LineItemDetails[index].TaxDetails[i].TaxRate;
                    ret += ",";
                    ret += m_request.CommercialCard.LineItemDetails[index].TaxDetails[i].MerchantTaxID;
                    ret += ",";
                    ret += m_request.CommercialCard.LineItemDetails[index].TaxDetails[i].CustomerTaxID;
                    ret += ",";
                    ret += m_request.CommercialCard.LineItemDetails[index].TaxDetails[i].VATInvoiceNumber;
                    ret += ",";
                    ret += m_request.CommercialCard.LineItemDetails[index].TaxDetails[i].AlternateTaxID;
                    ret = removeUnuseCOMMA(ret);
                }
                return ret;
            }
            else
            {
                return "";
            }
        }

        private string makeRoomRates()
        {
            if ((m_request.Lodging.RoomRates != null) && (m_request.Lodging.RoomRates.Length != 0))
            {
                string ret = "";
                for (int i = 0; i < m_request.Lodging.RoomRates.Length; i++)
                {
                    if (i != 0)
                    {
                        ret += '|';
                    }
                    ret += m_request.Lodging.RoomRates[i].StayDuration;
                    ret += ",";
                    ret += m_request.Lodging.RoomRates[i].Amount;
                    ret += ",";
                    ret += m_request.Lodging.RoomRates[i].Tax;
                    ret = removeUnuseCOMMA(ret);
                }
                return ret;
            }
            else
            {
                return "";
            }
        }

        private string makeLodgingItems()
        {
            if ((m_request.Lodging.LodgingItems != null) && (m_request.Lodging.LodgingItems.Length != 0))
            {
                string ret = "";
                for (int i = 0; i < m_request.Lodging.LodgingItems.Length; i++)
                {
                    if (i != 0)
                    {
                        ret += '|';
                    }
                    ret += m_request.Lodging.LodgingItems[i].Type;
                    ret += ",";
                    ret += m_request.Lodging.LodgingItems[i].Amount;
                    ret += ",";
                    ret += m_request.Lodging.LodgingItems[i].Code;
                    ret = removeUnuseCOMMA(ret);
                }
                return ret;
            }
            else
            {
                return "";
            }
        }

        private string removeUnuseUS(string src)
        {
            int tail_blanks = 0;
            if (0 < src.Length)
            {
                int i = -1;
                while (src[src.Length + i] == (char)0x1f)
                {
                    tail_blanks++;
                    i--;
                    if (tail_blanks >= src.Length)
                    {
                        break;
                    }
                }
            }
            return src.Substring(0, src.Length - tail_blanks);
        }
        private string removeUnuseCOMMA(string src)
        {
            int tail_blanks = 0;
            if (0 < src.Length)
            {
                int i = -1;
                while (src[src.Length + i] == ',')
                {
                    tail_blanks++;
                    i--;
                    if (tail_blanks >= src.Length)
                    {
                        break;
                    }
                }
            }
            return src.Substring(0, src.Length - tail_blanks);
        }
        private string removeUnuseRS(string src)
        {
            int tail_blanks = 0;
            if (0 < src.Length)
            {
                int i = -1;
                while (src[src.Length + i] == (char)0x1e)
                {
                    tail_blanks++;
                    i--;
                    if (tail_blanks >= src.Length)
                    {
                        break;
                    }
                }
            }
            return src.Substring(0, src.Length - tail_blanks);
        }

        private string makeExtraChargeItems(ExtraChargeItem[] extraChargeItems)
        {
            if (extraChargeItems != null)
            {
                int j = extraChargeItems.Length;
                if (j != 0)
                {
                    string ret = "";
                    for (int i = 0; i < extraChargeItems.Length; i++)
                    {
                        if (i != 0)
                        {
                            ret += '|';
                        }
                        ret += extraChargeItems[i].ItemType;
                        ret += ",";
                        ret += extraChargeItems[i].ExtraChargeAmount;
                        int tail_blanks = 0;
                        if (0 < ret.Length)
                        {
                            int k = -1;
                            while (ret[ret.Length + k] == ',')
                            {
                                tail_blanks++;
                                k--;
                                if (tail_blanks >= ret.Length)
                                {
                                    break;
                                }
                            }
                        }
                        ret = ret.Substring(0, ret.Length - tail_blanks);
                    }
                    return ret;
                }
            }
            return "";
        }

        private string getEBTtype()
        {
            string ret, ext;
            PaymentRequest request;
            string empty = "";
            ret = empty;
            ext = empty;
            request = m_request;
            if (request.TenderType == 5)
            {
                ret = "C";
            }
            else if (request.TenderType == 4)
            {
                if (common.readFromExt(request.ExtData, "EBTFoodStampVoucher", ref ext) < 0)
                {
                    m_errorFlag = -996;
                    return "";

                }
                if (ext == "T")
                {
                    ret = "V";
                }
                else
                {
                    ret = "F";
                }
            }
            else if (request.TenderType == 9)
            {
                if (common.readFromExt(request.ExtData, "EBTType", ref ret) < 0)
                {
                    m_errorFlag = -996;
                    return "";
                }
                if (ret == "")
                {
                    if (common.readFromExt(m_request.ExtData, "EBTFoodStampVoucher", ref ret) < 0)
                    {
                        m_errorFlag = -996;
                        return "";
                    }
                    if (ext == "T")
                    {
                        ret = "V";
                    }
                }
            }
            return ret;
        }

        public int pack(PaymentRequest request, ref List<string> packs)
        {
            throw new NotImplementedException();
        }
    }
}


namespace POSLink
{
    class packReport
    {
        private ReportRequest m_request;
        private int m_errorFlag;

        public packReport()
        {
            m_request = null;
        }

        private string getEDCType()
        {
            ReportRequest request = m_request;
            if ((request.EDCType >= 0) && (request.EDCType < common.slEDCpax2tgate_X.Length))
            {
                return common.slEDCpax2tgate_X[m_request.EDCType];
            }
            return "";
        }

        private string getCardType()
        {
            ReportRequest request = m_request;
            if ((request.CardType > 0) && (request.CardType - 1 < common.slCardpax2tgate.Length))
            {
                return common.slCardpax2tgate[m_request.CardType - 1];
            }
            return "";
        }

        private string removeUnuseUS(string src)
        {
            int tail_blanks = 0;
            if (0 < src.Length)
            {
                int i = -1;
                while (src[src.Length + i] == (char)0x1f)
                {
                    tail_blanks++;
                    i--;
                    if (tail_blanks >= src.Length)
                    {
                        break;
                    }
                }
            }
            return src.Substring(0, src.Length - tail_blanks);
        }

        public int pack(ReportRequest request, ref List<string> packs)
        {
            throw new NotImplementedException();
        }
    }
}

namespace POSLink
{
    class packMultipleCommands
    {
        public string NoBase64Package;

        private string[] m_SigSavePath;

        public packMultipleCommands()
        {
        }

        private int verifyPath(string path, int index)
        {
            DirectoryInfo directory = null;
            if (path == "")
            {
                this.m_SigSavePath[index] = "";
                return 0;
            }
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
                return -997;
            }
            if (!directory.Exists)
            {
                return -997;
            }
            try
            {
                FileInfo file = new FileInfo(Path.Combine(path, "1"));
                file.Create().Close();
                file.Delete();
            }
            catch (Exception)
            {
                return -997;
            }
            this.m_SigSavePath[index] = path;
            return 0;
        }

        public int pack(MultipleCommandsRequest request, ref List<string> packs)
        {
            throw new NotImplementedException();
        }
    }
}

namespace POSLink
{
    [Guid("7AEEE407-B51E-4A4F-AFF4-62651DF22054"), ClassInterface(ClassInterfaceType.AutoDual)]
    public class PayloadRequest
    {
        private string m_Payload;
        public PayloadRequest()
        {
            m_Payload = "";
        }

        public string Payload
        {
            get
            {
                return this.m_Payload;
            }
            set
            {
                this.m_Payload = value;
            }
        }
    }
}

namespace POSLink
{
    partial class packPayload
    {
        private PayloadRequest m_request;
        public packPayload()
        {
            m_request = null;
        }

        private int packEachTypeAsArray(string type, ref List<string> eachTypes)
        {
            List<string> types = new List<string>();
            string eachtype = pacEachType(type);
            types.Add(eachtype);
            eachTypes = types;
            return 0;
        }
    }
}

namespace POSLink
{
    [Guid("F1B10DF7-C875-489A-B253-5B1DFACEC7F8"), ClassInterface(ClassInterfaceType.AutoDual)]
    public class PayloadResponse
    {
        private string m_ResultCode;
        private string m_ResultTxt;
        private string m_Payload;
        public PayloadResponse()
        {
            string empty = "";
            m_ResultCode = empty;
            m_ResultTxt = empty;
            m_Payload = empty;
        }

        public string ResultCode
        {
            get
            {
                return this.m_ResultCode;
            }
            set
            {
                this.m_ResultCode = value;
            }
        }

        public string ResultTxt
        {
            get
            {
                return this.m_ResultTxt;
            }
            set
            {
                this.m_ResultTxt = value;
            }
        }

        public string Payload
        {
            get
            {
                return this.m_Payload;
            }
            set
            {
                this.m_Payload = value;
            }
        }
    }
}

namespace POSLink
{
    partial class ComAccess : IDisposable
    {
        private unsafe void* m_hCom;
        private unsafe _OVERLAPPED* m_ov;
        private unsafe char* m_lpszErrorMessage;
        public unsafe ComAccess(sbyte* lpszPortNum)
        {
            using (ComAccess temp = new ComAccess())
            {
            }
            Open(lpszPortNum, 9600, 0  /* COM XOFF_CONTROL */, 0 /* COM XON_CONTROL */, 8);
        }
        private void Release()
        {
            Close();
        }
        public unsafe int Open(String mport, uint baudRate)
        {
            sbyte* lpszPortNum=common.ManagedString2UnmanagedString(mport);
            int retValue = Open(lpszPortNum, baudRate, 0/* COM XOFF_CONTROL */, 0 /* COM XON_CONTROL */, 8);
            common.DeleteUnmanagedString(lpszPortNum);
            return retValue;
        }
        public unsafe int ReadData(ref string pdata, int len)
        {
            uint read_len=0;
            sbyte* lpData = common.ManagedString2UnmanagedString(pdata);
            read_len = ReadData((void*)lpData, (uint)len);
            pdata = "";
            if (read_len > 0)
            {
                pdata = pdata + new string(lpData, 0, (int)read_len);
            }
            common.DeleteUnmanagedString(lpData);
            return (int)read_len;
        }
        public unsafe sbyte* GetErrorMessage()
        {
            return (sbyte*)m_lpszErrorMessage;
        }
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.Close();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

namespace POSLink
{
    [Guid("84992b35-554d-4170-9faa-749b2196747b"), ClassInterface(ClassInterfaceType.AutoDual)]
    public class ProcessTransResult
    {
        private ProcessTransResultCode m_resultCode;
        private string m_Msg;

        public ProcessTransResult()
        {
        }

        public void clear()
        {
        }

        public ProcessTransResultCode Code
        {
            get
            {
                return this.m_resultCode;
            }
            set
            {
                this.m_resultCode = value;
            }
        }

        public string Msg
        {
            get
            {
                return this.m_Msg;
            }
            set
            {
                this.m_Msg = value;
            }
        }
    }
}

namespace POSLink
{
    class tick
    {
        private int invokeCount;
        private int maxCount;
        private int m_tick;

        public int ticks
        {
            get
            {
                return m_tick;
            }
            set
            {
                m_tick=value;
            }
        }
        public tick()
        {
            m_tick = 0;
        }

        public void CheckStatus(Object stateInfo)
        {
            m_tick++;
        }
    }

    class MTimer
    {
        private tick statusChecker;
        private System.Threading.Timer stateTimer;
        public MTimer()
        {
            AutoResetEvent autoEvent = new AutoResetEvent(false);
            statusChecker = new tick();

            // Create a timer that calls the CheckStatus procedure every 100 milliseconds.
            TimerCallback timerDelegate = new TimerCallback(statusChecker.CheckStatus);
            stateTimer = new System.Threading.Timer(timerDelegate, autoEvent, 0, 100);
        }
        public int ticks
        {
            get
            {
                return statusChecker.ticks;
            }
            set
            {
                statusChecker.ticks=value;
            }
        }
    }
}


namespace POSLink
{
    [Guid("99DF354D-4297-4680-ADB5-94F8D62090AA"), ClassInterface(ClassInterfaceType.AutoDual)]
    public class UploadStatus
    {
        public UploadStatus() { }
        private string m_TerminalUploadErrorCode;
        private string m_POSLinkUploadErrorCode;
        
        public string TerminalUploadErrorCode
        {
            get { return this.m_TerminalUploadErrorCode; }
            set { this.m_TerminalUploadErrorCode = value; }
        }

        public string POSLinkUploadErrorCode
        {
            get { return this.m_POSLinkUploadErrorCode; }
            set { this.m_POSLinkUploadErrorCode = value; }
        }
    }
}
