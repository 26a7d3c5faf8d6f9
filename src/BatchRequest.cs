/*
 * Holds the settings of a batch request, with EDCType and TransType as integer indexes that stay
 * -1 until set. Two lookups turn a name into such an index by matching it against name tables in
 * common. ParseEDCType returns the zero-based position in common.slTender, while ParseTransType
 * returns the position in common.slBatchTrans plus one; both return -1 when nothing matches.
 */
using System;
using System.Runtime.InteropServices;

namespace POSLink
{
    [Guid("b7d0c2e4-5a3f-4e61-9c8d-2f1a6b4e9d07")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class BatchRequest
    {
        private int m_EDCType;
        private int m_transType;
        private string m_SAFIndicator;
        private string m_Timestamp;
        private string m_RefNum;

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

        public string Timestamp
        {
            get
            {
                return this.m_Timestamp;
            }
            set
            {
                this.m_Timestamp = value;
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

        public BatchRequest()
        {
            this.m_EDCType = -1;
            this.m_transType = -1;
            this.m_SAFIndicator = "";
            this.m_Timestamp = "";
            this.m_RefNum = "";
        }

        /// <summary>
        /// Compares after trimming both sides, case-sensitively, and returns the first match, so
        /// with duplicate entries the lower index wins; a null type throws on Trim instead of
        /// returning -1.
        /// </summary>
        public int ParseEDCType(string type)
        {
            for (int index = 0; index < common.slTender.Length; ++index)
            {
                if (type.Trim() == common.slTender[index].Trim())
                    return index;
            }
            return -1;
        }

        /// <summary>
        /// Adds one to the matched position, so the first table entry maps to 1 and this lookup
        /// never yields 0, while -1 still means no match.
        /// </summary>
        public int ParseTransType(string type)
        {
            for (int index = 0; index < common.slBatchTrans.Length; ++index)
            {
                if (type.Trim() == common.slBatchTrans[index].Trim())
                    return index + 1;
            }
            return -1;
        }
    }
}
