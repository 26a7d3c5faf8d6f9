/*
 * Holds the replies to a batch of commands as one ordered list of untyped objects and hands each
 * reply back by its position. A caller reads GetResponseType for an entry, compares the result
 * with one of the four constants, then calls the matching GetAs method. The GetAs methods return
 * null instead of throwing when the index is out of range or the entry is of another type. Only
 * code in the same assembly can fill or replace the list, through the internal property.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace POSLink
{
    /// <summary>
    /// A fixed GUID keeps the class identity stable for COM clients. AutoDual exposes the public
    /// members as a dual interface whose layout follows these members, so reordering or changing
    /// them affects early-bound clients.
    /// </summary>
    [GuidAttribute("E7AD1B2C-64BC-4F73-AE48-8FCE0D48FB21")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class MultipleCommandsResponse
    {
        #region constructors

        public MultipleCommandsResponse()
        {
            m_MultipleCommandsResponseList = new List<Object>();
        }

        public PaymentResponse GetAsPaymentResponse(int index) {
            // The match rests on ToString: with the default Object.ToString an element's text is
            // its namespace-qualified type name, so a PaymentResponse element matches
            // PaymentResponseType and the cast below holds; index 3 in a list of 3 fails the Count
            // test and gives null.
            if (m_MultipleCommandsResponseList != null &&
                index >= 0 &&
                m_MultipleCommandsResponseList.Count > index &&
                m_MultipleCommandsResponseList[index].ToString() == PaymentResponseType) {
                return (PaymentResponse)m_MultipleCommandsResponseList[index];
            } else {
                return null;
            }
        }
        public ManageResponse GetAsManageResponse(int index) {
            if (m_MultipleCommandsResponseList != null &&
                index >= 0 &&
                m_MultipleCommandsResponseList.Count > index &&
                m_MultipleCommandsResponseList[index].ToString() == ManageResponseType) {
                return (ManageResponse)m_MultipleCommandsResponseList[index];
            } else {
                return null;
            }
        }
        public BatchResponse GetAsBatchResponse(int index) {
            if (m_MultipleCommandsResponseList != null &&
                index >= 0 &&
                m_MultipleCommandsResponseList.Count > index &&
                m_MultipleCommandsResponseList[index].ToString() == BatchResponseType) {
                return (BatchResponse)m_MultipleCommandsResponseList[index];
            } else {
                return null;
            }
        }
        public ReportResponse GetAsReportResponse(int index) {
            if (m_MultipleCommandsResponseList != null &&
                index >= 0 &&
                m_MultipleCommandsResponseList.Count > index &&
                m_MultipleCommandsResponseList[index].ToString() == ReportResponseType) {
                return (ReportResponse)m_MultipleCommandsResponseList[index];
            } else {
                return null;
            }
        }
        /// <summary>
        /// Returns the same text the GetAs methods compare against, or null for a bad index, so
        /// null here means no entry rather than an unknown type.
        /// </summary>
        public string GetResponseType(int index) {
            if (m_MultipleCommandsResponseList != null && index >= 0 && m_MultipleCommandsResponseList.Count > index) {
                return m_MultipleCommandsResponseList[index].ToString();
            } else {
                return null;
            }
        }

        /// <summary>
        /// -1 marks a list set to null through the internal setter, which is distinct from 0 for an
        /// empty list; a new instance starts with an empty list and so reports 0.
        /// </summary>
        public int Count {
            get {
                if (m_MultipleCommandsResponseList != null) {
                    return m_MultipleCommandsResponseList.Count;
                }
                return -1;
            }
        }

        #endregion

        #region property
        /// <summary>
        /// Each constant must equal the ToString text of its response object; renaming a class or
        /// the namespace breaks the GetAs lookups with no compile error.
        /// </summary>
        public const string PaymentResponseType = "POSLink.PaymentResponse";
        public const string ManageResponseType = "POSLink.ManageResponse";
        public const string BatchResponseType = "POSLink.BatchResponse";
        public const string ReportResponseType = "POSLink.ReportResponse";
        internal List<Object> MultipleCommandsResponseList {
            get { return m_MultipleCommandsResponseList; }
            set { m_MultipleCommandsResponseList = value; }
        }
        #endregion

        #region private fields

        private List<Object> m_MultipleCommandsResponseList;

        #endregion

    }//MultipleCommandsResponse
}
