/*
 * Carries transaction detail values as plain strings and extends TransInfo. The base class
 * declares protected fields, and this class exposes several of them through public properties. It
 * also adds private fields of its own for receipt print lines, eWIC data, reversal data, an
 * original tip and a token serial number. The constructor starts the fields it assigns as empty
 * strings, and nothing here parses or validates a value.
 */
using System;
using System.Runtime.InteropServices;
using POSLink;

namespace POSLink
{
    [Guid("CCEC216F-ABA4-466A-84DE-965ADC9836E7")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class PaymentTransInfo : TransInfo
    {
        /// <summary>
        /// Fields declared here are private to this class. This differs from the protected fields
        /// inherited from TransInfo, which several properties below wrap.
        /// </summary>
        private string m_OrigTip;
        private string m_EdcType;
        private string m_PrintLine1;
        private string m_PrintLine2;
        private string m_PrintLine3;
        private string m_PrintLine4;
        private string m_PrintLine5;
        private string m_EwicBenefitExpd;
        private string m_EwicBalance;
        private string m_EwicDetail;
        private string m_ReverseAmount;
        private string m_ReversalStatus;
        private string m_TokenSerialNum;

        /// <summary>
        /// Reads and writes the inherited m_DiscountAmount, so this property and the TransInfo
        /// field share one storage slot. The other properties that name an m_ field not declared in
        /// this class work the same way.
        /// </summary>
        public string DiscountAmount
        {
            get
            {
                return this.m_DiscountAmount;
            }
            set
            {
                this.m_DiscountAmount = value;
            }
        }

        public string ChargedAmount
        {
            get
            {
                return this.m_ChargedAmount;
            }
            set
            {
                this.m_ChargedAmount = value;
            }
        }

        public string SignatureStatus
        {
            get
            {
                return this.m_SignatureStatus;
            }
            set
            {
                this.m_SignatureStatus = value;
            }
        }

        /// <summary>
        /// Fps, FpsSignature and FpsReceipt are independent strings, and setting one does not
        /// change the others.
        /// </summary>
        public string Fps
        {
            get
            {
                return this.m_Fps;
            }
            set
            {
                this.m_Fps = value;
            }
        }

        public string FpsSignature
        {
            get
            {
                return this.m_FpsSignature;
            }
            set
            {
                this.m_FpsSignature = value;
            }
        }

        public string FpsReceipt
        {
            get
            {
                return this.m_FpsReceipt;
            }
            set
            {
                this.m_FpsReceipt = value;
            }
        }

        public string OrigTip
        {
            get
            {
                return this.m_OrigTip;
            }
            set
            {
                this.m_OrigTip = value;
            }
        }

        public string EdcType
        {
            get
            {
                return this.m_EdcType;
            }
            set
            {
                this.m_EdcType = value;
            }
        }

        /// <summary>
        /// Token and TokenSerialNum are stored in separate fields, one inherited and one declared
        /// here, and nothing links them.
        /// </summary>
        public string Token
        {
            get
            {
                return this.m_Token;
            }
            set
            {
                this.m_Token = value;
            }
        }

        public string HRef
        {
            get
            {
                return this.m_HRef;
            }
            set
            {
                this.m_HRef = value;
            }
        }

        public string SN
        {
            get
            {
                return this.m_SN;
            }
            set
            {
                this.m_SN = value;
            }
        }

        /// <summary>
        /// PrintLine1 to PrintLine5 are five separate fields, not an array. Code that handles these
        /// lines must read or write each property by name, and adding a sixth line means adding a
        /// field, a property and a constructor assignment.
        /// </summary>
        public string PrintLine1
        {
            get
            {
                return this.m_PrintLine1;
            }
            set
            {
                this.m_PrintLine1 = value;
            }
        }

        public string PrintLine2
        {
            get
            {
                return this.m_PrintLine2;
            }
            set
            {
                this.m_PrintLine2 = value;
            }
        }

        public string PrintLine3
        {
            get
            {
                return this.m_PrintLine3;
            }
            set
            {
                this.m_PrintLine3 = value;
            }
        }

        public string PrintLine4
        {
            get
            {
                return this.m_PrintLine4;
            }
            set
            {
                this.m_PrintLine4 = value;
            }
        }

        public string PrintLine5
        {
            get
            {
                return this.m_PrintLine5;
            }
            set
            {
                this.m_PrintLine5 = value;
            }
        }

        public string SettlementDate
        {
            get
            {
                return this.m_SettlementDate;
            }
            set
            {
                this.m_SettlementDate = value;
            }
        }

        public string HostEchoData
        {
            get
            {
                return this.m_HostEchoData;
            }
            set
            {
                this.m_HostEchoData = value;
            }
        }

        public string PinStatusNum
        {
            get
            {
                return this.m_PinStatusNum;
            }
            set
            {
                this.m_PinStatusNum = value;
            }
        }

        /// <summary>
        /// The three eWIC values are opaque strings here. No structure, such as a list of items, is
        /// imposed on EwicDetail.
        /// </summary>
        public string EwicBenefitExpd
        {
            get
            {
                return this.m_EwicBenefitExpd;
            }
            set
            {
                this.m_EwicBenefitExpd = value;
            }
        }

        public string EwicBalance
        {
            get
            {
                return this.m_EwicBalance;
            }
            set
            {
                this.m_EwicBalance = value;
            }
        }

        public string EwicDetail
        {
            get
            {
                return this.m_EwicDetail;
            }
            set
            {
                this.m_EwicDetail = value;
            }
        }

        public string ValidationCode
        {
            get
            {
                return this.m_ValidationCode;
            }
            set
            {
                this.m_ValidationCode = value;
            }
        }

        public string UserLanguageStatus
        {
            get
            {
                return this.m_UserLanguageStatus;
            }
            set
            {
                this.m_UserLanguageStatus = value;
            }
        }

        /// <summary>
        /// ReverseAmount and ReversalStatus are set independently, and neither is derived from the
        /// other or from ChargedAmount.
        /// </summary>
        public string ReverseAmount
        {
            get
            {
                return this.m_ReverseAmount;
            }
            set
            {
                this.m_ReverseAmount = value;
            }
        }

        public string ReversalStatus
        {
            get
            {
                return this.m_ReversalStatus;
            }
            set
            {
                this.m_ReversalStatus = value;
            }
        }

        public string TokenSerialNum
        {
            get
            {
                return this.m_TokenSerialNum;
            }
            set
            {
                this.m_TokenSerialNum = value;
            }
        }

        /// <summary>
        /// Wraps the inherited m_GlobalUid. ReportRequest keeps its own separate GlobalUid field,
        /// so copying a value between the two classes must be done explicitly.
        /// </summary>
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

        /// <summary>
        /// Assigns empty strings so that properties read before anything fills them return ""
        /// rather than null.
        /// </summary>
        public PaymentTransInfo()
        {
            // The inherited fields are assigned here because TransInfo declares no constructor
            // that sets them.
            this.m_DiscountAmount = "";
            this.m_ChargedAmount = "";
            this.m_SignatureStatus = "";
            this.m_Fps = "";
            this.m_FpsSignature = "";
            this.m_FpsReceipt = "";
            this.m_Token = "";
            this.m_HRef = "";
            this.m_SettlementDate = "";
            this.m_HostEchoData = "";
            this.m_PinStatusNum = "";
            this.m_ValidationCode = "";
            this.m_UserLanguageStatus = "";
            this.m_GlobalUid = "";
            this.m_OrigTip = "";
            this.m_EdcType = "";
            this.m_PrintLine1 = "";
            this.m_PrintLine2 = "";
            this.m_PrintLine3 = "";
            this.m_PrintLine4 = "";
            this.m_PrintLine5 = "";
            this.m_EwicBenefitExpd = "";
            this.m_EwicBalance = "";
            this.m_EwicDetail = "";
            this.m_ReverseAmount = "";
            this.m_ReversalStatus = "";
            this.m_TokenSerialNum = "";
        }
    }
}
