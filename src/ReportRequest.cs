/*
 * Holds the parameters of a report query: four int selectors, a set of strings and a MultiMerchant
 * group. The ints start at -1 and can be filled through the Parse methods. Each Parse method looks
 * a trimmed, case-sensitive name up in its own table in common and returns the index without
 * storing it. Two of them return zero-based positions and two return one-based positions, so each
 * field's numbering has to be read from its own Parse method.
 */
using System;
using System.Runtime.InteropServices;

namespace POSLink
{
    [Guid("96403dc6-cc0f-464f-8eca-70722b12b84e")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class ReportRequest
    {
        /// <summary>
        /// -1 is the unset value set by the constructor and also the no-match result of each Parse
        /// method. A failed parse therefore leaves a field looking untouched.
        /// </summary>
        private int m_EDCType;
        private int m_CardType;
        private int m_PaymentType;
        private int m_transType;
        private string m_RecordNum;
        private string m_RefNum;
        private string m_AuthCode;
        private string m_ECRRefNum;
        private string m_SAFIndicator;
        private string m_LastTransaction;
        private string m_GlobalUid;
        private string m_ExtData;
        private MultiMerchant m_MultiMerchant;
        private string m_ECRTransID;
        private string m_HRefNum;
        private string m_TransactionResultType;

        public int TransType
        {
            get
            {
                return this.m_transType;
            }
            set
            {
                this.m_transType = value;
            }
        }

        public int EDCType
        {
            get
            {
                return this.m_EDCType;
            }
            set
            {
                this.m_EDCType = value;
            }
        }

        public int CardType
        {
            get
            {
                return this.m_CardType;
            }
            set
            {
                this.m_CardType = value;
            }
        }

        public int PaymentType
        {
            get
            {
                return this.m_PaymentType;
            }
            set
            {
                this.m_PaymentType = value;
            }
        }

        public string RecordNum
        {
            get
            {
                return this.m_RecordNum;
            }
            set
            {
                this.m_RecordNum = value;
            }
        }

        public string RefNum
        {
            get
            {
                return this.m_RefNum;
            }
            set
            {
                this.m_RefNum = value;
            }
        }

        public string AuthCode
        {
            get
            {
                return this.m_AuthCode;
            }
            set
            {
                this.m_AuthCode = value;
            }
        }

        public string ECRRefNum
        {
            get
            {
                return this.m_ECRRefNum;
            }
            set
            {
                this.m_ECRRefNum = value;
            }
        }

        public string SAFIndicator
        {
            get
            {
                return this.m_SAFIndicator;
            }
            set
            {
                this.m_SAFIndicator = value;
            }
        }

        public string LastTransaction
        {
            get
            {
                return this.m_LastTransaction;
            }
            set
            {
                this.m_LastTransaction = value;
            }
        }

        public string GlobalUid
        {
            get
            {
                return this.m_GlobalUid;
            }
            set
            {
                this.m_GlobalUid = value;
            }
        }

        public string ExtData
        {
            get
            {
                return this.m_ExtData;
            }
            set
            {
                this.m_ExtData = value;
            }
        }

        public MultiMerchant MultiMerchant
        {
            get
            {
                return this.m_MultiMerchant;
            }
            set
            {
                this.m_MultiMerchant = value;
            }
        }

        public string ECRTransID
        {
            get
            {
                return this.m_ECRTransID;
            }
            set
            {
                this.m_ECRTransID = value;
            }
        }

        public string HRefNum
        {
            get
            {
                return this.m_HRefNum;
            }
            set
            {
                this.m_HRefNum = value;
            }
        }

        public string TransactionResultType
        {
            get
            {
                return this.m_TransactionResultType;
            }
            set
            {
                this.m_TransactionResultType = value;
            }
        }

        /// <summary>
        /// Sets the ints to -1 and the strings it lists to empty. It also creates a MultiMerchant
        /// instance, so that group's members can be set without creating it first.
        /// </summary>
        public ReportRequest()
        {
            this.m_EDCType = -1;
            this.m_CardType = -1;
            this.m_PaymentType = -1;
            this.m_transType = -1;
            this.m_RecordNum = "";
            this.m_RefNum = "";
            this.m_AuthCode = "";
            this.m_ECRRefNum = "";
            this.m_SAFIndicator = "";
            this.m_ExtData = "";
            this.m_LastTransaction = "";
            this.m_MultiMerchant = new MultiMerchant();
            this.m_TransactionResultType = "";
        }

        /// <summary>
        /// A zero-based lookup in common.slTender_x, which is a different table from the
        /// common.slTender used by PaymentRequest.ParseTenderType. type must be non-null, because
        /// Trim is called on it.
        /// </summary>
        public int ParseEDCType(string type)
        {
            for (int index = 0; index < common.slTender_x.Length; ++index)
            {
                if (type.Trim() == common.slTender_x[index].Trim())
                    return index;
            }
            return -1;
        }

        /// <summary>
        /// Returns index + 1, so a match on the first entry of common.slCardType gives 1 and 0 is
        /// never produced. An unmatched name gives -1.
        /// </summary>
        public int ParseCardType(string type)
        {
            for (int index = 0; index < common.slCardType.Length; ++index)
            {
                if (type.Trim() == common.slCardType[index].Trim())
                    return index + 1;
            }
            return -1;
        }

        /// <summary>
        /// Searches common.slTrans, the same table PaymentRequest.ParseTransType uses, and returns
        /// the same zero-based index.
        /// </summary>
        public int ParsePaymentType(string type)
        {
            for (int index = 0; index < common.slTrans.Length; ++index)
            {
                if (type.Trim() == common.slTrans[index].Trim())
                    return index;
            }
            return -1;
        }

        /// <summary>
        /// One-based like ParseCardType. A match at index 2 of common.slReportTrans returns 3.
        /// </summary>
        public int ParseTransType(string type)
        {
            for (int index = 0; index < common.slReportTrans.Length; ++index)
            {
                if (type.Trim() == common.slReportTrans[index].Trim())
                    return index + 1;
            }
            return -1;
        }
    }
}
