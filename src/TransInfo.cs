/*
 * Declares transaction-detail string fields as protected storage with no public accessors.
 * PaymentTransInfo derives from this class and exposes them through its own properties.
 */
using System;
using System.Runtime.InteropServices;
using POSLink;

namespace POSLink
{
    [Guid("6611820D-2332-4594-89F2-85A47062B967")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class TransInfo
    {
        /// <summary>
        /// No constructor here assigns these fields, so each starts null until a derived class sets
        /// it.
        /// </summary>
        protected string m_DiscountAmount;
        protected string m_ChargedAmount;
        protected string m_SignatureStatus;
        protected string m_Fps;
        protected string m_FpsSignature;
        protected string m_FpsReceipt;
        protected string m_Token;
        protected string m_HRef;
        protected string m_SN;
        protected string m_SettlementDate;
        protected string m_HostEchoData;
        protected string m_PinStatusNum;
        protected string m_ValidationCode;
        protected string m_UserLanguageStatus;
        protected string m_GlobalUid;
    }
}
