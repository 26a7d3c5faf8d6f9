using System;
using System.Runtime.InteropServices;
using POSLink;

namespace POSLink
{
    [Guid("D9CEE16E-84D1-4D2F-8673-5B490A7D8F93")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class MultipleCommandsRequest
    { 
        public const string PaymentRequestType = "POSLink.PaymentRequest";
        public const string ManageRequestType = "POSLink.ManageRequest";
        public const string BatchRequestType = "POSLink.BatchRequest";
        public const string ReportRequestType = "POSLink.ReportRequest";
        public const int MaxCount = 10;
        private System.Collections.Generic.List<object> m_MultipleCommandsRequestList;
        private System.Collections.Generic.List<string> m_StringList;

        internal System.Collections.Generic.List<object> MultipleCommandsRequestList
        {
            get
            {
                return this.m_MultipleCommandsRequestList;
            }
            set
            {
                this.m_MultipleCommandsRequestList = value;
            }
        }

        internal System.Collections.Generic.List<string> StringList
        {
            get
            {
                return this.m_StringList;
            }
            set
            {
                this.m_StringList = value;
            }
        }

        public MultipleCommandsRequest()
        {
            this.m_MultipleCommandsRequestList = new System.Collections.Generic.List<object>();
            this.m_StringList = new System.Collections.Generic.List<string>();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Add(ReportRequest item)
        {
            System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
            if (multipleCommandsRequestList != null && multipleCommandsRequestList.Count < 10)
            {
                this.m_MultipleCommandsRequestList.Add((object)item);
                this.m_StringList.Add("POSLink.ReportRequest");
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Add(BatchRequest item)
        {
            System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
            if (multipleCommandsRequestList != null && multipleCommandsRequestList.Count < 10)
            {
                this.m_MultipleCommandsRequestList.Add((object)item);
                this.m_StringList.Add("POSLink.BatchRequest");
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Add(ManageRequest item)
        {
            System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
            if (multipleCommandsRequestList != null && multipleCommandsRequestList.Count < 10 && item.TransType != 9)
            {
                this.m_MultipleCommandsRequestList.Add((object)item);
                this.m_StringList.Add("POSLink.ManageRequest");
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Add(PaymentRequest item)
        {
            System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
            if (multipleCommandsRequestList != null && multipleCommandsRequestList.Count < 10)
            {
                this.m_MultipleCommandsRequestList.Add((object)item);
                this.m_StringList.Add("POSLink.PaymentRequest");
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Insert(int index, ReportRequest item)
        {
            System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
            if (multipleCommandsRequestList != null && index >= 0 && multipleCommandsRequestList.Count > index && this.m_MultipleCommandsRequestList.Count < 10)
            {
                this.m_MultipleCommandsRequestList.Insert(index, (object)item);
                this.m_StringList.Insert(index, "POSLink.ReportRequest");
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Insert(int index, BatchRequest item)
        {
            System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
            if (multipleCommandsRequestList != null && index >= 0 && multipleCommandsRequestList.Count > index && this.m_MultipleCommandsRequestList.Count < 10)
            {
                this.m_MultipleCommandsRequestList.Insert(index, (object)item);
                this.m_StringList.Insert(index, "POSLink.BatchRequest");
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Insert(int index, ManageRequest item)
        {
            System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
            if (multipleCommandsRequestList != null && index >= 0 && multipleCommandsRequestList.Count > index && this.m_MultipleCommandsRequestList.Count < 10 && item.TransType != 9)
            {
                this.m_MultipleCommandsRequestList.Insert(index, (object)item);
                this.m_StringList.Insert(index, "POSLink.ManageRequest");
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Insert(int index, PaymentRequest item)
        {
            System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
            if (multipleCommandsRequestList != null && index >= 0 && multipleCommandsRequestList.Count > index && this.m_MultipleCommandsRequestList.Count < 10)
            {
                this.m_MultipleCommandsRequestList.Insert(index, (object)item);
                this.m_StringList.Insert(index, "POSLink.PaymentRequest");
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Update(int index, ReportRequest item)
        {
            System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
            if (multipleCommandsRequestList != null && index >= 0 && multipleCommandsRequestList.Count > index)
            {
                this.m_MultipleCommandsRequestList[index] = (object)item;
                this.m_StringList[index] = "POSLink.ReportRequest";
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Update(int index, BatchRequest item)
        {
            System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
            if (multipleCommandsRequestList != null && index >= 0 && multipleCommandsRequestList.Count > index)
            {
                this.m_MultipleCommandsRequestList[index] = (object)item;
                this.m_StringList[index] = "POSLink.BatchRequest";
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Update(int index, ManageRequest item)
        {
            System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
            if (multipleCommandsRequestList != null && index >= 0 && multipleCommandsRequestList.Count > index && item.TransType != 9)
            {
                this.m_MultipleCommandsRequestList[index] = (object)item;
                this.m_StringList[index] = "POSLink.ManageRequest";
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Update(int index, PaymentRequest item)
        {
            System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
            if (multipleCommandsRequestList != null && index >= 0 && multipleCommandsRequestList.Count > index)
            {
                this.m_MultipleCommandsRequestList[index] = (object)item;
                this.m_StringList[index] = "POSLink.PaymentRequest";
                return true;
            }
            else
                return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool RemoveAt(int index)
        {
            System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
            if (multipleCommandsRequestList != null && index >= 0 && multipleCommandsRequestList.Count > index)
            {
                this.m_MultipleCommandsRequestList.RemoveAt(index);
                this.m_StringList.RemoveAt(index);
                return true;
            }
            else
                return false;
        }

        public void Clear()
        {
            this.m_MultipleCommandsRequestList = new System.Collections.Generic.List<object>();
            this.m_StringList = new System.Collections.Generic.List<string>();
        }

        public string GetRequestType(int index)
        {
            System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
            if (multipleCommandsRequestList != null && index >= 0 && multipleCommandsRequestList.Count > index)
                return this.m_StringList[index];
            else
                return "";
        }

        public PaymentRequest GetAsPaymentRequest(int index)
        {
            System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
            if (multipleCommandsRequestList != null && index >= 0 && (multipleCommandsRequestList.Count > index && this.m_StringList[index] == "POSLink.PaymentRequest"))
                return (PaymentRequest)this.m_MultipleCommandsRequestList[index];
            else
                return (PaymentRequest)null;
        }

        public ManageRequest GetAsManageRequest(int index)
        {
            System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
            if (multipleCommandsRequestList != null && index >= 0 && (multipleCommandsRequestList.Count > index && this.m_StringList[index] == "POSLink.ManageRequest"))
                return (ManageRequest)this.m_MultipleCommandsRequestList[index];
            else
                return (ManageRequest)null;
        }

        public BatchRequest GetAsBatchRequest(int index)
        {
            System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
            if (multipleCommandsRequestList != null && index >= 0 && (multipleCommandsRequestList.Count > index && this.m_StringList[index] == "POSLink.BatchRequest"))
                return (BatchRequest)this.m_MultipleCommandsRequestList[index];
            else
                return (BatchRequest)null;
        }

        public ReportRequest GetAsReportRequest(int index)
        {
            System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
            if (multipleCommandsRequestList != null && index >= 0 && (multipleCommandsRequestList.Count > index && this.m_StringList[index] == "POSLink.ReportRequest"))
                return (ReportRequest)this.m_MultipleCommandsRequestList[index];
            else
                return (ReportRequest)null;
        }

        public int Count
        {
            get
            {
                System.Collections.Generic.List<object> multipleCommandsRequestList = this.m_MultipleCommandsRequestList;
                if (multipleCommandsRequestList != null)
                    return multipleCommandsRequestList.Count;
                else
                    return -1;
            }
        }
    }
}
