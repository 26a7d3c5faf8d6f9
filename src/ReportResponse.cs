/*
 * Carries the result of a report query as plain settable values: result and host reply text,
 * transaction identifiers and amounts, count and amount totals per payment type and per card
 * brand, and a set of nested detail objects. Every scalar is kept as a string, and each property
 * only stores and returns its field, with no parsing or validation, so a count or an amount stays
 * text. The constructor builds each nested object up front, so callers can read or fill their
 * members straight away. Every string starts null until it is assigned.
 */
using System;
using System.Runtime.InteropServices;
namespace POSLink
{
    /// <summary>
    /// The fixed GUID gives COM clients a stable class identity. With AutoDual the generated
    /// interface follows these public members, so adding, removing or reordering them changes what
    /// early-bound clients see.
    /// </summary>
    [GuidAttribute("4dd5e723-af41-47be-89f4-2c4498452138")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ReportResponse
    {
        #region constructors

        /// <summary>
        /// Creating the nested objects here lets a caller go straight to a member such as CardInfo
        /// on a fresh instance; assigning through a setter later replaces the instance made here.
        /// </summary>
        public ReportResponse()
        {
            m_AddlRspData = new AddlRspData();
            m_TORResponseInfo = new TORResponseInfo();
            m_Restaurant = new Restaurant();
            m_MultiMerchant = new MultiMerchant();
            m_CardInfo = new CardInfo();
            m_ReportTransInfo = new ReportTransInfo();
            m_ReportEmvTag = new ReportEmvTag();
            m_FleetCard = new FleetCard();
            m_AVSInformation = new AVSInformation();
            m_MOTOECommerce = new MOTOECommerce();
        }

        #endregion

        #region properties

        /// <summary>
        /// ResultCode and ResultTxt are independent strings, and setting one does not change the
        /// other.
        /// </summary>
        public string ResultCode
        {
            get { return m_ResultCode; }
            set { m_ResultCode = value; }
        }
        public string ResultTxt
        {
            get { return m_ResultTxt; }
            set { m_ResultTxt = value; }
        }
        public string EDCType
        {
            get { return m_EDCType; }
            set { m_EDCType = value; }
        }
        /// <summary>
        /// TotalRecord and RecordNumber are both text and no numeric link between them is enforced,
        /// so a record number larger than the total is stored without complaint.
        /// </summary>
        public string TotalRecord
        {
            get { return m_TotalRecord; }
            set { m_TotalRecord = value; }
        }
        public string RecordNumber
        {
            get { return m_RecordNumber; }
            set { m_RecordNumber = value; }
        }
        public string PaymentType
        {
            get { return m_PaymentType; }
            set { m_PaymentType = value; }
        }
        /// <summary>
        /// OrigPaymentType is a field of its own, and setting PaymentType leaves it untouched.
        /// </summary>
        public string OrigPaymentType
        {
            get { return m_OrigPaymentType; }
            set { m_OrigPaymentType = value; }
        }
        public string HostTraceNum
        {
            get { return m_HostTraceNum; }
            set { m_HostTraceNum = value; }
        }
        public string BatchNum
        {
            get { return m_BatchNum; }
            set { m_BatchNum = value; }
        }
        public string AuthCode
        {
            get { return m_AuthCode; }
            set { m_AuthCode = value; }
        }
        public string TransactionIdentifier
        {
            get { return m_TransactionIdentifier; }
            set { m_TransactionIdentifier = value; }
        }
        public string HostCode
        {
            get { return m_HostCode; }
            set { m_HostCode = value; }
        }
        public string HostResponse
        {
            get { return m_HostResponse; }
            set { m_HostResponse = value; }
        }
        public string Message
        {
            get { return m_Message; }
            set { m_Message = value; }
        }
        /// <summary>
        /// ApprovedAmount, RemainingBalance and ExtraBalance are strings, so any arithmetic needs
        /// parsing by the caller; null means the value was never set, not zero.
        /// </summary>
        public string ApprovedAmount
        {
            get { return m_ApprovedAmount; }
            set { m_ApprovedAmount = value; }
        }
        public string RemainingBalance
        {
            get { return m_RemainingBalance; }
            set { m_RemainingBalance = value; }
        }
        public string ExtraBalance
        {
            get { return m_ExtraBalance; }
            set { m_ExtraBalance = value; }
        }
        public string BogusAccountNum
        {
            get { return m_BogusAccountNum; }
            set { m_BogusAccountNum = value; }
        }
        public string CardType
        {
            get { return m_CardType; }
            set { m_CardType = value; }
        }
        public string CvResponse
        {
            get { return m_CvResponse; }
            set { m_CvResponse = value; }
        }
        public string RefNum
        {
            get { return m_RefNum; }
            set { m_RefNum = value; }
        }
        public string ECRRefNum
        {
            get { return m_ECRRefNum; }
            set { m_ECRRefNum = value; }
        }
        public string Timestamp
        {
            get { return m_Timestamp; }
            set { m_Timestamp = value; }
        }
        public string InvNum
        {
            get { return m_InvNum; }
            set { m_InvNum = value; }
        }
        public string ClerkID
        {
            get { return m_ClerkID; }
            set { m_ClerkID = value; }
        }
        public string ShiftID
        {
            get { return m_ShiftID; }
            set { m_ShiftID = value; }
        }
        public string ReportType
        {
            get { return m_ReportType; }
            set { m_ReportType = value; }
        }
        /// <summary>
        /// From here payment types come as Count and Amount pairs stored in separate fields;
        /// nothing ties a count to its amount or adds the pairs up.
        /// </summary>
        public string CreditCount
        {
            get { return m_CreditCount; }
            set { m_CreditCount = value; }
        }
        public string CreditAmount
        {
            get { return m_CreditAmount; }
            set { m_CreditAmount = value; }
        }
        public string DebitCount
        {
            get { return m_DebitCount; }
            set { m_DebitCount = value; }
        }
        public string DebitAmount
        {
            get { return m_DebitAmount; }
            set { m_DebitAmount = value; }
        }
        public string EBTCount
        {
            get { return m_EBTCount; }
            set { m_EBTCount = value; }
        }
        public string EBTAmount
        {
            get { return m_EBTAmount; }
            set { m_EBTAmount = value; }
        }
        public string GiftCount
        {
            get { return m_GiftCount; }
            set { m_GiftCount = value; }
        }
        public string GiftAmount
        {
            get { return m_GiftAmount; }
            set { m_GiftAmount = value; }
        }
        public string LoyaltyCount
        {
            get { return m_LoyaltyCount; }
            set { m_LoyaltyCount = value; }
        }
        public string LoyaltyAmount
        {
            get { return m_LoyaltyAmount; }
            set { m_LoyaltyAmount = value; }
        }
        public string CashCount
        {
            get { return m_CashCount; }
            set { m_CashCount = value; }
        }
        public string CashAmount
        {
            get { return m_CashAmount; }
            set { m_CashAmount = value; }
        }
        public string CHECKCount
        {
            get { return m_CHECKCount; }
            set { m_CHECKCount = value; }
        }
        public string CHECKAmount
        {
            get { return m_CHECKAmount; }
            set { m_CHECKAmount = value; }
        }
        /// <summary>
        /// The card-brand totals follow the same pair pattern, declared Amount before Count, with
        /// each half backed by its own field.
        /// </summary>
        public string VisaAmount
        {
            get { return m_VisaAmount; }
            set { m_VisaAmount = value; }
        }
        public string VisaCount
        {
            get { return m_VisaCount; }
            set { m_VisaCount = value; }
        }
        public string MasterCardAmount
        {
            get { return m_MasterCardAmount; }
            set { m_MasterCardAmount = value; }
        }
        public string MasterCardCount
        {
            get { return m_MasterCardCount; }
            set { m_MasterCardCount = value; }
        }
        public string AMEXAmount
        {
            get { return m_AMEXAmount; }
            set { m_AMEXAmount = value; }
        }
        public string AMEXCount
        {
            get { return m_AMEXCount; }
            set { m_AMEXCount = value; }
        }
        public string DinersAmount
        {
            get { return m_DinersAmount; }
            set { m_DinersAmount = value; }
        }
        public string DinersCount
        {
            get { return m_DinersCount; }
            set { m_DinersCount = value; }
        }
        public string DiscoverAmount
        {
            get { return m_DiscoverAmount; }
            set { m_DiscoverAmount = value; }
        }
        public string DiscoverCount
        {
            get { return m_DiscoverCount; }
            set { m_DiscoverCount = value; }
        }
        public string JCBAmount
        {
            get { return m_JCBAmount; }
            set { m_JCBAmount = value; }
        }
        public string JCBCount
        {
            get { return m_JCBCount; }
            set { m_JCBCount = value; }
        }
        public string enRouteAmount
        {
            get { return m_enRouteAmount; }
            set { m_enRouteAmount = value; }
        }
        public string enRouteCount
        {
            get { return m_enRouteCount; }
            set { m_enRouteCount = value; }
        }
        public string ExtendedAmount
        {
            get { return m_ExtendedAmount; }
            set { m_ExtendedAmount = value; }
        }
        public string ExtendedCount
        {
            get { return m_ExtendedCount; }
            set { m_ExtendedCount = value; }
        }
        /// <summary>
        /// The fleet totals are further pairs, separate from the FleetCard detail object, and
        /// nothing here keeps the two consistent.
        /// </summary>
        public string VisaFleetAmount
        {
            get { return m_VisaFleetAmount; }
            set { m_VisaFleetAmount = value; }
        }
        public string VisaFleetCount
        {
            get { return m_VisaFleetCount; }
            set { m_VisaFleetCount = value; }
        }
        public string MasterCardFleetAmount
        {
            get { return m_MasterCardFleetAmount; }
            set { m_MasterCardFleetAmount = value; }
        }
        public string MasterCardFleetCount
        {
            get { return m_MasterCardFleetCount; }
            set { m_MasterCardFleetCount = value; }
        }
        public string FleetOneAmount
        {
            get { return m_FleetOneAmount; }
            set { m_FleetOneAmount = value; }
        }
        public string FleetOneCount
        {
            get { return m_FleetOneCount; }
            set { m_FleetOneCount = value; }
        }
        public string FleetwideAmount
        {
            get { return m_FleetwideAmount; }
            set { m_FleetwideAmount = value; }
        }
        public string FleetwideCount
        {
            get { return m_FleetwideCount; }
            set { m_FleetwideCount = value; }
        }
        public string FuelmanAmount
        {
            get { return m_FuelmanAmount; }
            set { m_FuelmanAmount = value; }
        }
        public string FuelmanCount
        {
            get { return m_FuelmanCount; }
            set { m_FuelmanCount = value; }
        }
        public string GascardAmount
        {
            get { return m_GascardAmount; }
            set { m_GascardAmount = value; }
        }
        public string GascardCount
        {
            get { return m_GascardCount; }
            set { m_GascardCount = value; }
        }
        public string VoyagerAmount
        {
            get { return m_VoyagerAmount; }
            set { m_VoyagerAmount = value; }
        }
        public string VoyagerCount
        {
            get { return m_VoyagerCount; }
            set { m_VoyagerCount = value; }
        }
        public string WrightExpressAmount
        {
            get { return m_WrightExpressAmount; }
            set { m_WrightExpressAmount = value; }
        }
        public string WrightExpressCount
        {
            get { return m_WrightExpressCount; }
            set { m_WrightExpressCount = value; }
        }
        public string InteracAmount
        {
            get { return m_InteracAmount; }
            set { m_InteracAmount = value; }
        }
        public string InteracCount
        {
            get { return m_InteracCount; }
            set { m_InteracCount = value; }
        }
        public string CUPAmount
        {
            get { return m_CUPAmount; }
            set { m_CUPAmount = value; }
        }
        public string CUPCount
        {
            get { return m_CUPCount; }
            set { m_CUPCount = value; }
        }
        public string MaestroAmount
        {
            get { return m_MaestroAmount; }
            set { m_MaestroAmount = value; }
        }
        public string MaestroCount
        {
            get { return m_MaestroCount; }
            set { m_MaestroCount = value; }
        }
        public string SinclairAmount
        {
            get { return m_SinclairAmount; }
            set { m_SinclairAmount = value; }
        }
        public string SinclairCount
        {
            get { return m_SinclairCount; }
            set { m_SinclairCount = value; }
        }
        /// <summary>
        /// TransTotal is stored as given; it is not computed from the per-type or per-brand pairs
        /// above.
        /// </summary>
        public string TransTotal
        {
            get { return m_TransTotal; }
            set { m_TransTotal = value; }
        }
        /// <summary>
        /// ExtData is kept as one opaque string; this class neither splits nor parses it.
        /// </summary>
        public string ExtData
        {
            get { return m_ExtData; }
            set { m_ExtData = value; }
        }
        /// <summary>
        /// Each object-typed property returns the instance the constructor built until a setter
        /// stores a different one.
        /// </summary>
        public AddlRspData AddlRspData
        {
            get { return m_AddlRspData; }
            set { m_AddlRspData = value; }
        }
        public TORResponseInfo TORResponseInfo
        {
            get { return m_TORResponseInfo; }
            set { m_TORResponseInfo = value; }
        }
        public Restaurant Restaurant
        {
            get { return m_Restaurant; }
            set { m_Restaurant = value; }
        }
        public MultiMerchant MultiMerchant
        {
            get { return m_MultiMerchant; }
            set { m_MultiMerchant = value; }
        }
        public CardInfo CardInfo
        {
            get { return m_CardInfo; }
            set { m_CardInfo = value; }
        }
        public ReportTransInfo ReportTransInfo
        {
            get { return m_ReportTransInfo; }
            set { m_ReportTransInfo = value; }
        }
        public ReportEmvTag ReportEmvTag
        {
            get { return m_ReportEmvTag; }
            set { m_ReportEmvTag = value; }
        }
        public FleetCard FleetCard
        {
            get { return m_FleetCard; }
            set { m_FleetCard = value; }
        }
        /// <summary>
        /// TransactionIntegrityClass and the strings after it sit among the object properties but
        /// behave like every other string here: stored as given and null until set.
        /// </summary>
        public string TransactionIntegrityClass
        {
            get { return m_TransactionIntegrityClass; }
            set { m_TransactionIntegrityClass = value; }
        }
        public string TransactionRemainingAmount
        {
            get { return m_TransactionRemainingAmount; }
            set { m_TransactionRemainingAmount = value; }
        }
        public string GiftCardType
        {
            get { return m_GiftCardType; }
            set { m_GiftCardType = value; }
        }
        public string DebitAccountType
        {
            get { return m_DebitAccountType; }
            set { m_DebitAccountType = value; }
        }
        /// <summary>
        /// AVSInformation and MOTOECommerce are also created in the constructor, so a new instance
        /// already holds both.
        /// </summary>
        public AVSInformation AVSInformation
        {
            get { return m_AVSInformation; }
            set { m_AVSInformation = value; }
        }
        public MOTOECommerce MOTOECommerce
        {
            get { return m_MOTOECommerce; }
            set { m_MOTOECommerce = value; }
        }
        public string GatewayTransactionID
        {
            get { return m_GatewayTransactionID; }
            set { m_GatewayTransactionID = value; }
        }
        public string HostDetailedMessage
        {
            get { return m_HostDetailedMessage; }
            set { m_HostDetailedMessage = value; }
        }
        public string RetrievalReferenceNumber
        {
            get { return m_RetrievalReferenceNumber; }
            set { m_RetrievalReferenceNumber = value; }
        }
        public string PaymentService2000
        {
            get { return m_PaymentService2000; }
            set { m_PaymentService2000 = value; }
        }
        public string AuthorizationResponse
        {
            get { return m_AuthorizationResponse; }
            set { m_AuthorizationResponse = value; }
        }
        public string IssuerResponseCode
        {
            get { return m_IssuerResponseCode; }
            set { m_IssuerResponseCode = value; }
        }
        /// <summary>
        /// The approved tip, cash back, fee and tax amounts are separate strings; ApprovedAmount is
        /// neither derived from them nor checked against them.
        /// </summary>
        public string ApprovedTipAmount
        {
            get { return m_ApprovedTipAmount; }
            set { m_ApprovedTipAmount = value; }
        }
        public string ApprovedCashBackAmount
        {
            get { return m_ApprovedCashBackAmount; }
            set { m_ApprovedCashBackAmount = value; }
        }
        public string ApprovedMerchantFee
        {
            get { return m_ApprovedMerchantFee; }
            set { m_ApprovedMerchantFee = value; }
        }
        public string ApprovedTaxAmount
        {
            get { return m_ApprovedTaxAmount; }
            set { m_ApprovedTaxAmount = value; }
        }
        public string ECRTransID
        {
            get { return m_ECRTransID; }
            set { m_ECRTransID = value; }
        }
        public string PaymentAccountRefID
        {
            get { return m_PaymentAccountRefID; }
            set { m_PaymentAccountRefID = value; }
        }
        public string HostTimeStamp
        {
            get { return m_HostTimeStamp; }
            set { m_HostTimeStamp = value; }
        }
        public string HostAccount
        {
            get { return m_HostAccount; }
            set { m_HostAccount = value; }
        }
        public string HostCardType
        {
            get { return m_HostCardType; }
            set { m_HostCardType = value; }
        }
        /// <summary>
        /// The three track values are held as plain strings like the rest, with no parsing into
        /// parts.
        /// </summary>
        public string Track1Data
        {
            get { return m_Track1Data; }
            set { m_Track1Data = value; }
        }
        public string Track2Data
        {
            get { return m_Track2Data; }
            set { m_Track2Data = value; }
        }
        public string Track3Data
        {
            get { return m_Track3Data; }
            set { m_Track3Data = value; }
        }
        #endregion

        #region private fields

        /// <summary>
        /// The fields back the properties one to one, and String and string name the same type.
        /// Field order differs from property order, and nothing in this class depends on it.
        /// </summary>
        private String m_ResultCode;
        private String m_ResultTxt;
        private String m_TotalRecord;
        private String m_RecordNumber;
        private String m_EDCType;
        private String m_PaymentType;
        private String m_OrigPaymentType;
        private String m_HostTraceNum;
        private String m_BatchNum;
        private String m_AuthCode;
        private String m_HostCode;
        private String m_HostResponse;
        private String m_Message;
        private String m_ApprovedAmount;
        private String m_RemainingBalance;
        private String m_ExtraBalance;
        private String m_BogusAccountNum;
        private String m_CardType;
        private String m_CvResponse;
        private String m_RefNum;
        private String m_ECRRefNum;
        private String m_Timestamp;
        private String m_InvNum;
        private String m_ClerkID;
        private String m_ShiftID;
        private String m_ReportType;
        private String m_CreditCount;
        private string m_CreditAmount;
        private string m_DebitCount;
        private string m_DebitAmount;
        private string m_EBTCount;
        private string m_EBTAmount;
        private string m_GiftCount;
        private string m_GiftAmount;
        private string m_LoyaltyCount;
        private string m_LoyaltyAmount;
        private string m_CashCount;
        private string m_CashAmount;
        private string m_CHECKCount;
        private string m_CHECKAmount;
        private string m_ExtData;
        private string m_TransTotal;
        private string m_ExtendedCount;
        private string m_ExtendedAmount;
        private string m_enRouteCount;
        private string m_enRouteAmount;
        private string m_JCBCount;
        private string m_JCBAmount;
        private string m_DiscoverCount;
        private string m_DiscoverAmount;
        private string m_DinersCount;
        private string m_DinersAmount;
        private string m_AMEXCount;
        private string m_AMEXAmount;
        private string m_MasterCardCount;
        private string m_MasterCardAmount;
        private string m_VisaCount;
        private string m_VisaAmount;
        private string m_VisaFleetAmount;
        private string m_VisaFleetCount;
        private string m_MasterCardFleetAmount;
        private string m_MasterCardFleetCount;
        private string m_FleetOneAmount;
        private string m_FleetOneCount;
        private string m_FleetwideAmount;
        private string m_FleetwideCount;
        private string m_FuelmanAmount;
        private string m_FuelmanCount;
        private string m_GascardAmount;
        private string m_GascardCount;
        private string m_VoyagerAmount;
        private string m_VoyagerCount;
        private string m_WrightExpressAmount;
        private string m_WrightExpressCount;
        private string m_InteracAmount;
        private string m_InteracCount;
        private string m_CUPAmount;
        private string m_CUPCount;
        private string m_MaestroAmount;
        private string m_MaestroCount;
        private string m_SinclairAmount;
        private string m_SinclairCount;
        private string m_TransactionIdentifier;
        /// <summary>
        /// The nested-object fields get their instances in the constructor; the string fields have
        /// no initializer and so default to null.
        /// </summary>
        private AddlRspData m_AddlRspData;
        private TORResponseInfo m_TORResponseInfo;
        private string m_TransactionIntegrityClass;
        private Restaurant m_Restaurant;
        private MultiMerchant m_MultiMerchant;
        private CardInfo m_CardInfo;
        private ReportTransInfo m_ReportTransInfo;
        private ReportEmvTag m_ReportEmvTag;
        private FleetCard m_FleetCard;
        private string m_TransactionRemainingAmount;
        private string m_GiftCardType;
        private string m_DebitAccountType;
        private AVSInformation m_AVSInformation;
        private MOTOECommerce m_MOTOECommerce;
        private string m_GatewayTransactionID;
        private string m_HostDetailedMessage;
        private string m_RetrievalReferenceNumber;
        private string m_PaymentService2000;

        private string m_AuthorizationResponse;
        private string m_IssuerResponseCode;

        private string m_ApprovedTipAmount;
        private string m_ApprovedCashBackAmount;
        private string m_ApprovedMerchantFee;
        private string m_ApprovedTaxAmount;
        private string m_ECRTransID;

        private string m_PaymentAccountRefID;

        private string m_HostTimeStamp;
        private string m_HostAccount;
        private string m_HostCardType;

        /// <summary>
        /// These back Track1Data to Track3Data and, like the other string fields, stay null until
        /// their setters run.
        /// </summary>
        private string m_Track1Data;
        private string m_Track2Data;
        private string m_Track3Data;

        #endregion

    }
}
