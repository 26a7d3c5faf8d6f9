/*
 * Holds the input fields of one payment transaction as a flat property bag, plus nested groups for
 * card, restaurant, lodging, rental, fleet, host and merchant details. The constructor gives every
 * field a defined starting value: -1 for the two int kinds, an empty string for each text field
 * and a fresh instance for each group. The two int kinds can be filled from names through
 * ParseTenderType and ParseTransType, which look the name up in tables in common. This class
 * stores values and does no validation or formatting. MultipleCommandsRequest can batch instances
 * of it.
 */
using System;
using System.Runtime.InteropServices;
using POSLink;

namespace POSLink
{
    /// <summary>
    /// The Guid and AutoDual give COM callers a stable identity and a dual class interface.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("6bcdec2a-5ff3-4b0a-b6c0-216e8c5e6d94")]
    public class PaymentRequest
    {
        /// <summary>
        /// Tender and transaction kinds are ints. The constructor sets them to -1, which is also
        /// what ParseTenderType and ParseTransType return for an unknown name, so an unmatched
        /// parse leaves the same value as an untouched request.
        /// </summary>
        private int m_tenderType;
        private int m_transType;
        /// <summary>
        /// Amounts and identifiers are kept as strings exactly as given. Nothing in this class
        /// parses them, pads them or checks their range, so an amount such as "12.5" is stored
        /// unchanged.
        /// </summary>
        private string m_Amount;
        private string m_CashBackAmt;
        private string m_ClerkID;
        private string m_CssPath;
        private string m_CustomFields;
        private string m_UserID;
        private string m_PassWord;
        private string m_CustomerName;
        private string m_Zip;
        private string m_TipAmt;
        private string m_TaxAmt;
        private string m_Street;
        private string m_SurchargeAmt;
        private string m_ServerID;
        private string m_AutoSubmit;
        private string m_PONum;
        private string m_OrigRefNum;
        private string m_Misc3Amt;
        private string m_Misc2Amt;
        private string m_Misc1Amt;
        private string m_MerchantKey;
        private string m_InvNum;
        private string m_ECRRefNum;
        private string m_AuthCode;
        private string m_ExtData;
        private string m_fuelAmt;
        private string m_POSEchoData;
        private string m_Street2;
        private string m_ECRTransID;
        private string m_SigSavePath;
        private string m_MerchantTaxID;
        private string m_DestinationZipCode;
        private string m_ProductDescription;
        private string m_OrigECRRefNum;
        /// <summary>
        /// The nested detail groups are reference-typed. The constructor creates one of each, so
        /// callers can set their members without first creating the object.
        /// </summary>
        private CommercialCard m_CommercialCard;
        private string m_ContinuousScreen;
        private string m_ServiceFee;
        private Restaurant m_Restaurant;
        private TransactionBehavior m_TransactionBehavior;
        private HostGateway m_HostGateway;
        private Original m_Original;
        private FleetCard m_FleetCard;
        private MultiMerchant m_MultiMerchant;
        private string m_GiftCardType;
        private Lodging m_Lodging;
        private AutoRentalInfo m_AutoRentalInfo;
        private string m_CVVBypassReason;
        private string m_OrigTraceNum;
        private HostCredentialInfo m_HostCredentialInfo;
        private string m_GiftTenderType;

        /// <summary>
        /// When filled through ParseTenderType, this is a zero-based position in common.slTender.
        /// The setter accepts any int, including values outside that table.
        /// </summary>
        public int TenderType
        {
            get
            {
                return this.m_tenderType;
            }
            set
            {
                this.m_tenderType = value;
            }
        }

        /// <summary>
        /// When filled through ParseTransType, this is a zero-based position in common.slTrans. No
        /// range check is done here.
        /// </summary>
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

        /// <summary>
        /// An empty string, set by the constructor, is the unset state.
        /// </summary>
        public string Amount
        {
            get
            {
                return this.m_Amount;
            }
            set
            {
                this.m_Amount = value;
            }
        }

        public string CashBackAmt
        {
            get
            {
                return this.m_CashBackAmt;
            }
            set
            {
                this.m_CashBackAmt = value;
            }
        }

        public string FuelAmt
        {
            get
            {
                return this.m_fuelAmt;
            }
            set
            {
                this.m_fuelAmt = value;
            }
        }

        public string ClerkID
        {
            get
            {
                return this.m_ClerkID;
            }
            set
            {
                this.m_ClerkID = value;
            }
        }

        /// <summary>
        /// Obsolete only makes the compiler warn code that uses the property. The value is still
        /// stored, still readable and still initialized by the constructor, and the same applies to
        /// the other Obsolete properties in this class.
        /// </summary>
        [Obsolete]
        public string CssPath
        {
            get
            {
                return this.m_CssPath;
            }
            set
            {
                this.m_CssPath = value;
            }
        }

        [Obsolete]
        public string CustomFields
        {
            get
            {
                return this.m_CustomFields;
            }
            set
            {
                this.m_CustomFields = value;
            }
        }

        [Obsolete]
        public string UserID
        {
            get
            {
                return this.m_UserID;
            }
            set
            {
                this.m_UserID = value;
            }
        }

        [Obsolete]
        public string PassWord
        {
            get
            {
                return this.m_PassWord;
            }
            set
            {
                this.m_PassWord = value;
            }
        }

        [Obsolete]
        public string CustomerName
        {
            get
            {
                return this.m_CustomerName;
            }
            set
            {
                this.m_CustomerName = value;
            }
        }

        public string Zip
        {
            get
            {
                return this.m_Zip;
            }
            set
            {
                this.m_Zip = value;
            }
        }

        public string TipAmt
        {
            get
            {
                return this.m_TipAmt;
            }
            set
            {
                this.m_TipAmt = value;
            }
        }

        public string TaxAmt
        {
            get
            {
                return this.m_TaxAmt;
            }
            set
            {
                this.m_TaxAmt = value;
            }
        }

        public string Street
        {
            get
            {
                return this.m_Street;
            }
            set
            {
                this.m_Street = value;
            }
        }

        public string Street2
        {
            get
            {
                return this.m_Street2;
            }
            set
            {
                this.m_Street2 = value;
            }
        }

        public string SurchargeAmt
        {
            get
            {
                return this.m_SurchargeAmt;
            }
            set
            {
                this.m_SurchargeAmt = value;
            }
        }

        [Obsolete]
        public string ServerID
        {
            get
            {
                return this.m_ServerID;
            }
            set
            {
                this.m_ServerID = value;
            }
        }

        [Obsolete]
        public string AutoSubmit
        {
            get
            {
                return this.m_AutoSubmit;
            }
            set
            {
                this.m_AutoSubmit = value;
            }
        }

        public string PONum
        {
            get
            {
                return this.m_PONum;
            }
            set
            {
                this.m_PONum = value;
            }
        }

        /// <summary>
        /// This flat string is independent of the Original group object. Both can be set, and
        /// nothing here keeps them consistent.
        /// </summary>
        public string OrigRefNum
        {
            get
            {
                return this.m_OrigRefNum;
            }
            set
            {
                this.m_OrigRefNum = value;
            }
        }

        [Obsolete]
        public string Misc3Amt
        {
            get
            {
                return this.m_Misc3Amt;
            }
            set
            {
                this.m_Misc3Amt = value;
            }
        }

        [Obsolete]
        public string Misc2Amt
        {
            get
            {
                return this.m_Misc2Amt;
            }
            set
            {
                this.m_Misc2Amt = value;
            }
        }

        [Obsolete]
        public string Misc1Amt
        {
            get
            {
                return this.m_Misc1Amt;
            }
            set
            {
                this.m_Misc1Amt = value;
            }
        }

        public string InvNum
        {
            get
            {
                return this.m_InvNum;
            }
            set
            {
                this.m_InvNum = value;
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

        public string SigSavePath
        {
            get
            {
                return this.m_SigSavePath;
            }
            set
            {
                this.m_SigSavePath = value;
            }
        }

        /// <summary>
        /// The setter accepts null and replaces the constructor's instance. After that, code that
        /// reads members through this property gets a NullReferenceException, and the other group
        /// properties behave the same way.
        /// </summary>
        public CommercialCard CommercialCard
        {
            get
            {
                return this.m_CommercialCard;
            }
            set
            {
                this.m_CommercialCard = value;
            }
        }

        public string ContinuousScreen
        {
            get
            {
                return this.m_ContinuousScreen;
            }
            set
            {
                this.m_ContinuousScreen = value;
            }
        }

        public string ServiceFee
        {
            get
            {
                return this.m_ServiceFee;
            }
            set
            {
                this.m_ServiceFee = value;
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

        [Obsolete]
        public string POSEchoData
        {
            get
            {
                return this.m_POSEchoData;
            }
            set
            {
                this.m_POSEchoData = value;
            }
        }

        [Obsolete]
        public string MerchantTaxID
        {
            get
            {
                return this.m_MerchantTaxID;
            }
            set
            {
                this.m_MerchantTaxID = value;
            }
        }

        [Obsolete]
        public string DestinationZipCode
        {
            get
            {
                return this.m_DestinationZipCode;
            }
            set
            {
                this.m_DestinationZipCode = value;
            }
        }

        [Obsolete]
        public string ProductDescription
        {
            get
            {
                return this.m_ProductDescription;
            }
            set
            {
                this.m_ProductDescription = value;
            }
        }

        public Restaurant Restaurant
        {
            get
            {
                return this.m_Restaurant;
            }
            set
            {
                this.m_Restaurant = value;
            }
        }

        public HostGateway HostGateway
        {
            get
            {
                return this.m_HostGateway;
            }
            set
            {
                this.m_HostGateway = value;
            }
        }

        public TransactionBehavior TransactionBehavior
        {
            get
            {
                return this.m_TransactionBehavior;
            }
            set
            {
                this.m_TransactionBehavior = value;
            }
        }

        /// <summary>
        /// A separate object from the flat OrigRefNum, OrigECRRefNum and OrigTraceNum strings.
        /// Assigning one does not update the others.
        /// </summary>
        public Original Original
        {
            get
            {
                return this.m_Original;
            }
            set
            {
                this.m_Original = value;
            }
        }

        public FleetCard FleetCard
        {
            get
            {
                return this.m_FleetCard;
            }
            set
            {
                this.m_FleetCard = value;
            }
        }

        /// <summary>
        /// ReportRequest keeps its own MultiMerchant field. The two requests hold separate
        /// instances, each created by its own constructor.
        /// </summary>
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

        public string OrigECRRefNum
        {
            get
            {
                return this.m_OrigECRRefNum;
            }
            set
            {
                this.m_OrigECRRefNum = value;
            }
        }

        public string GiftCardType
        {
            get
            {
                return this.m_GiftCardType;
            }
            set
            {
                this.m_GiftCardType = value;
            }
        }

        public Lodging Lodging
        {
            get
            {
                return this.m_Lodging;
            }
            set
            {
                this.m_Lodging = value;
            }
        }

        public AutoRentalInfo AutoRentalInfo
        {
            get
            {
                return this.m_AutoRentalInfo;
            }
            set
            {
                this.m_AutoRentalInfo = value;
            }
        }

        public string CVVBypassReason
        {
            get
            {
                return this.m_CVVBypassReason;
            }
            set
            {
                this.m_CVVBypassReason = value;
            }
        }

        public string OrigTraceNum
        {
            get
            {
                return this.m_OrigTraceNum;
            }
            set
            {
                this.m_OrigTraceNum = value;
            }
        }

        public HostCredentialInfo HostCredentialInfo
        {
            get
            {
                return this.m_HostCredentialInfo;
            }
            set
            {
                this.m_HostCredentialInfo = value;
            }
        }

        /// <summary>
        /// A string, unlike the int TenderType, and it is not checked against it.
        /// </summary>
        public string GiftTenderType
        {
            get
            {
                return this.m_GiftTenderType;
            }
            set
            {
                this.m_GiftTenderType = value;
            }
        }

        /// <summary>
        /// Puts each field in a defined empty state, so a freshly built request reads back no nulls
        /// through its properties.
        /// </summary>
        public PaymentRequest()
        {
            // -1 matches the no-match result of the Parse methods below.
            this.m_tenderType = -1;
            this.m_transType = -1;
            this.m_Amount = "";
            this.m_CashBackAmt = "";
            this.m_ClerkID = "";
            this.m_CssPath = "";
            this.m_CustomFields = "";
            this.m_UserID = "";
            this.m_PassWord = "";
            this.m_CustomerName = "";
            this.m_Zip = "";
            this.m_TipAmt = "";
            this.m_TaxAmt = "";
            this.m_Street = "";
            this.m_SurchargeAmt = "";
            this.m_ServerID = "";
            this.m_AutoSubmit = "";
            this.m_PONum = "";
            this.m_OrigRefNum = "";
            this.m_Misc3Amt = "";
            this.m_Misc2Amt = "";
            this.m_Misc1Amt = "";
            this.m_MerchantKey = "";
            this.m_InvNum = "";
            this.m_ECRRefNum = "";
            this.m_AuthCode = "";
            this.m_ExtData = "";
            this.m_fuelAmt = "";
            this.m_POSEchoData = "";
            this.m_Street2 = "";
            this.m_ECRTransID = "";
            this.m_SigSavePath = "";
            this.m_MerchantTaxID = "";
            this.m_DestinationZipCode = "";
            this.m_ProductDescription = "";
            this.m_OrigECRRefNum = "";
            // Group objects are created per request, so two PaymentRequest instances share one
            // only if a caller assigns the same object to both.
            this.m_CommercialCard = new CommercialCard();
            this.m_ContinuousScreen = "";
            this.m_ServiceFee = "";
            this.m_Restaurant = new Restaurant();
            this.m_TransactionBehavior = new TransactionBehavior();
            this.m_HostGateway = new HostGateway();
            this.m_Original = new Original();
            this.m_FleetCard = new FleetCard();
            this.m_MultiMerchant = new MultiMerchant();
            this.m_GiftCardType = "";
            this.m_Lodging = new Lodging();
            this.m_AutoRentalInfo = new AutoRentalInfo();
            this.m_CVVBypassReason = "";
            this.m_OrigTraceNum = "";
            this.m_HostCredentialInfo = new HostCredentialInfo();
            this.m_GiftTenderType = "";
        }

        /// <summary>
        /// A linear search over common.slTender that compares trimmed strings with ordinal,
        /// case-sensitive equality. It returns the first matching zero-based index or -1, and it
        /// does not store the result, so the caller must assign it to TenderType. Example: if the
        /// third entry matches after trimming, the result is 2. type must be non-null, because Trim
        /// is called on it.
        /// </summary>
        public int ParseTenderType(string type)
        {
            for (int index = 0; index < common.slTender.Length; ++index)
            {
                // Both sides are trimmed, so leading or trailing spaces in the input or in a table
                // entry do not block a match. Inner spaces and letter case must still match
                // exactly.
                if (type.Trim() == common.slTender[index].Trim())
                    return index;
            }
            // -1 equals the constructor's default, so the result can be assigned to TenderType
            // directly without a separate failure branch.
            return -1;
        }

        /// <summary>
        /// Runs the same search as ParseTenderType, zero-based, over common.slTrans.
        /// ReportRequest.ParsePaymentType searches the same table and returns the same index for
        /// the same input.
        /// </summary>
        public int ParseTransType(string type)
        {
            for (int index = 0; index < common.slTrans.Length; ++index)
            {
                // The first match wins, so if two entries are equal after trimming, the lower
                // index is returned.
                if (type.Trim() == common.slTrans[index].Trim())
                    return index;
            }
            return -1;
        }
    }
}
