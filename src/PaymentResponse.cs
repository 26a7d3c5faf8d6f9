using System;
using System.Runtime.InteropServices;

namespace POSLink
{
	/// <summary>
	/// COM-visible with a fixed Guid and an AutoDual interface. Member changes alter the interface
	/// seen by early-bound COM clients, and changing the Guid breaks registered clients.
	/// </summary>
	[GuidAttribute("fddc0749-50cd-4614-9ac1-e84137f17327")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class PaymentResponse
	{
        /// <summary>
        /// Every nested info object is created up front, so callers can chain reads such as
        /// PaymentEmvTag.Tc or CardInfo members without a null check. String fields get no value
        /// here and read null until populated.
        /// </summary>
        public PaymentResponse()
        {
            m_VASResponseInfo = new VASResponseInfo();
            m_AddlRspData = new AddlRspData();
            m_TORResponseInfo = new TORResponseInfo();
            m_Restaurant = new Restaurant();
            m_MultiMerchant = new MultiMerchant();
            m_CardInfo  = new CardInfo();
            m_PaymentTransInfo = new PaymentTransInfo();
            m_PaymentEmvTag = new PaymentEmvTag();
            m_FleetCard = new FleetCard();
            m_HostCredentialRspInfo = new HostCredentialRspInfo();
        }

            /// <summary>
            /// ResultCode is part of the STD interface mandatory
            /// </summary>
            public string ResultCode
        {
		    // Kept as the string received; this class does not interpret result codes.
		    get { return m_ResultCode; }
		    set { m_ResultCode = value; }
        }

        /// <summary>
        /// ResultTxt part of the STD interface 
        /// </summary>
        public string ResultTxt
        {
            get { return m_ResultTxt; }
            set { m_ResultTxt = value; }
        }
        /// <summary>
        /// Host authorization code (6 numeric digits returned by host).
        /// </summary>
        public string AuthCode
        {
            get { return m_AuthCode; }
            set { m_AuthCode = value; }
        }
       
        /// <summary>
        /// Approved amount for the authorized transaction. This field will be blank if the transaction is not approved
        /// The Transaction amount may have been modified by the host. 
        /// The approved amount returned may be equal to, or may be less than, the originally requested amount.
        /// </summary>
        public string ApprovedAmount
        {
            // Amounts stay strings and are never parsed here. To compare ApprovedAmount with
            // RequestedAmount (e.g. "10.00" against "12.50" for a partial approval), the caller
            // must convert both. An unapproved transaction leaves this blank or null.
            get { return m_ApprovedAmount; }
            set { m_ApprovedAmount = value; }
        }
        /// <summary>
        /// Results of AVS  verification on the customer's address (if AVS is supported for this transaction type and merchant account). 
        /// </summary>
        public string AvsResponse
        {
            get { return m_AvsResponse; }
            set { m_AvsResponse = value; }
        }

        /// <summary>
        /// Indicates what the Response received from host STD specifications 
        /// </summary>
        public string BogusAccountNum
        {
            get { return m_BogusAccountNum; }
            set { m_BogusAccountNum = value; }
        }
        /// <summary>
        /// Card Type
        /// </summary>
        public string CardType
        {
            get { return m_CardType; }
            set { m_CardType = value; }
        }
        /// <summary>
        /// Results of CVV2CVC2 or CID check (if supported for this transaction type and merchant account. 
        /// </summary>
        public string CvResponse
        {
            get { return m_CvResponse; }
            set { m_CvResponse = value; }
        }
        /// <summary>
        /// Returned to help determine the reason for a transaction failure. 
        /// This case-sensitive field can contain any combination of letters and numbers.
        /// HostResponse can also identify errors that occurred on the CardCapture from the standard host error response format. 
        /// </summary>
        public string HostCode
        {
            get { return m_HostCode; }
            set { m_HostCode = value; }
        }
        /// <summary>
        /// The text message returned from host and the subsequnet acknowledgment from the CardCapture to the host and the message returned to POS is are the same.
        /// to the possible responses from the host (if support exists for this transaction type and merchant account)
        /// </summary>
        public string HostResponse
        {
            get { return m_HostResponse; }
            set { m_HostResponse = value; }
        }
        /// <summary>
        /// Message
        /// </summary>
        public string Message
        {
            get { return m_Message; }
            set { m_Message = value; }
        }
        /// <summary>
        /// TransactionID of the completed transaction. Use this Reference Number
        /// for voice authorization or for subsequent offline transactions for the order
        /// </summary>
        public string RefNum
        {
            get { return m_RefNum; }
            set { m_RefNum = value; }
        }

        public string SigFileName
        {
            get { return m_SigFileName; }
            set { m_SigFileName = value; }
        }
        /// <summary>
        /// The raw response message from the host.   The complete STX-ETX framed response
        /// </summary>
        [Obsolete]
        public string RawResponse
		{
            // Marked Obsolete, so callers get a compiler warning. The value is still stored and
            // returned as before.
            get { return m_RawResponse; }
            set { m_RawResponse = value; }
		}
        /// <summary>
        /// Remaining Balanced on transaction
        /// Populated by the Gift and/or EBT hosts
        /// </summary>
        public string RemainingBalance
        {
            get { return m_RemainingBalance; }
            set { m_RemainingBalance = value; }
        }
        /// <summary>
        /// Extra amounts
        /// Populated by the Gift and EBT hosts.
        /// </summary>
        public string ExtraBalance
        {
            get { return m_ExtraBalance; }
            set { m_ExtraBalance = value; }
        }
        /// <summary>
        /// Amount requested in transaction
        /// Populated by the Gift and/or EBT hosts.
        /// </summary>
        public string RequestedAmount
        {
            get { return m_RequestedAmount; }
            set { m_RequestedAmount = value; }
        }
        /// <summary>
        /// The Timestamp returned by the host
        /// </summary>
        public string Timestamp
        {
            get { return m_Timestamp; }
            set { m_Timestamp = value; }
        }
        /// <summary>
        /// The Ext Data name value pair that was handled by the host
        /// </summary>
        public string ExtData
        {
            // The backing field is m_extened; search for that name, not ExtData, when tracing
            // assignments.
            get { return m_extened; }
            set { m_extened = value; }
        }
        /// <summary>
        /// Invoice Number
        /// </summary>
        public string InvNum
        {
            get { return m_InvNum; }
            set { m_InvNum = value; }
        }
        /// <summary>
        /// VAS Response Info 
        /// </summary>
        public VASResponseInfo VASResponseInfo
        {
            get { return m_VASResponseInfo; }
            // These setters accept null and replace the instance built in the constructor. Chained
            // reads through that property then throw NullReferenceException. The same applies to
            // every object-typed property below.
            set { m_VASResponseInfo = value; }
        }
        /// <summary>
        /// Additional Response Data 
        /// </summary>
        public AddlRspData AddlRspData
        {
            get { return m_AddlRspData; }
            set { m_AddlRspData = value; }
        }
        /// <summary>
        /// Custom SignData
        /// </summary>
        public string SignData
        {
            get { return m_SignData; }
            set { m_SignData = value; }
        }
        /// <summary>
        /// TORResponseInfo
        /// </summary>
        public TORResponseInfo TORResponseInfo
        {
            get { return m_TORResponseInfo; }
            set { m_TORResponseInfo = value; }
        }
        /// <summary>
        /// Transaction Integrity Class
        /// Indicate this Transaction goes through EMV / Non-EMV
        /// </summary>
        public string TransactionIntegrityClass
        {
            get { return m_TransactionIntegrityClass; }
            set { m_TransactionIntegrityClass = value; }
        }
        /// <summary>
        /// Restaurant Info
        /// </summary>
        public Restaurant Restaurant
        {
            get { return m_Restaurant; }
            set { m_Restaurant = value; }
        }
        /// <summary>
        /// MultiMerchant Info
        /// </summary>
        public MultiMerchant MultiMerchant
        {
            get { return m_MultiMerchant; }
            set { m_MultiMerchant = value; }
        }
        /// <summary>
        /// CardInfo
        /// </summary>
        public CardInfo CardInfo
        {
            get { return m_CardInfo; }
            set { m_CardInfo = value; }
        }
        /// <summary>
        /// PaymentTransInfo
        /// </summary>
        public PaymentTransInfo PaymentTransInfo
        {
            get { return m_PaymentTransInfo; }
            set { m_PaymentTransInfo = value; }
        }
        /// <summary>
        /// Response part of the structure Emvtag
        /// </summary>
        public PaymentEmvTag PaymentEmvTag
        {
            // The default instance holds "" for most tags, but a few read null; see
            // PaymentEmvTag's constructor.
            get { return m_PaymentEmvTag; }
            set { m_PaymentEmvTag = value; }
        }
        /// <summary>
        /// FleetCard
        /// </summary>
        public FleetCard FleetCard
        {
            get { return m_FleetCard; }
            set { m_FleetCard = value; }
        }
        /// <summary>
        /// TransactionRemainingAmount
        /// Optional when Gift card partial redemption is enabled 
        /// This field returns the remaining amount to be paid.
        /// </summary>
        public string TransactionRemainingAmount
        {
            get { return m_TransactionRemainingAmount; }
            set { m_TransactionRemainingAmount = value; }
        }
        /// <summary>
        /// GiftCardType
        /// Optional when Gift card is used for this transaction 
        /// </summary>
        public string GiftCardType
        {
            get { return m_GiftCardType; }
            set { m_GiftCardType = value; }
        }
        /// <summary>
        /// DebitAccountType
        /// Optional when DebitAccountType is used for this transaction 
        /// </summary>
        public string DebitAccountType
        {
            get { return m_DebitAccountType; }
            set { m_DebitAccountType = value; }
        }
        /// <summary>
        /// GatewayTransID
        /// Some Payment HostTypes are MCT Gateway like FDIsbill
        /// Uniquely identifies a MCT gateway request 
        /// </summary>
        public string GatewayTransactionID
        {
            get { return m_GatewayTransactionID; }
            set { m_GatewayTransactionID = value; }
        }
        /// <summary>
        /// Host Details response
        /// </summary>
        public string HostDetailedMessage
        {
            get { return m_HostDetailedMessage; }
            set { m_HostDetailedMessage = value; }
        }
        /// <summary>
        /// RetrievalReferenceNumber
        /// </summary>
        public string RetrievalReferenceNumber
        {
            get { return m_RetrievalReferenceNumber; }
            set { m_RetrievalReferenceNumber = value; }
        }
        /// <summary>
        /// EDCType
        /// </summary>
        public string EDCType
        {
            get { return m_EDCType; }
            set { m_EDCType = value; }
        }
        /// <summary>
        /// Masked PAN
        /// </summary>
        public string MaskedPAN
        {
            get { return m_MaskedPAN; }
            set { m_MaskedPAN = value; }
        }
        /// <summary>
        /// Track1 Data
        /// </summary>
        public string Track1Data
        {
            get { return m_Track1Data; }
            set { m_Track1Data = value; }
        }
        /// <summary>
        /// Track2 Data
        /// </summary>
        public string Track2Data
        {
            get { return m_Track2Data; }
            set { m_Track2Data = value; }
        }
        /// <summary>
        /// Track3 Data
        /// </summary>
        public string Track3Data
        {
            get { return m_Track3Data; }
            set { m_Track3Data = value; }
        }
        /// <summary>
        /// PaymentService2000
        /// </summary>
        public string PaymentService2000
        {
            get { return m_PaymentService2000; }
            set { m_PaymentService2000 = value; }
        }
        /// <summary>
        /// Host Authorization code (6 Alpha numeric digits returned by host)
        /// </summary>
        public string AuthorizationResponse
        {
            // Separate from AuthCode, with its own backing field. Nothing in this class copies one
            // into the other, so each is null unless set.
            get { return m_AuthorizationResponse; }
            set { m_AuthorizationResponse = value; }
        }
        /// <summary>
        /// Card issuer’s response to an Authorization transaction.
        /// This field is provided as an aid for post-analysis in case of declined transactions.
        /// </summary>
        public string IssuerResponseCode
        {
            get { return m_IssuerResponseCode; }
            set { m_IssuerResponseCode = value; }
        }
        /// <summary>
        /// Amount of tip included in approved amount.
        /// </summary>
        public string ApprovedTipAmount
        {
            // Stored independently of ApprovedAmount. This class does not enforce that tip,
            // cashback, merchant fee and tax fit within the approved amount.
            get { return m_ApprovedTipAmount; }
            set { m_ApprovedTipAmount = value; }
        }
        /// <summary>
        /// Amount of Cashback included in approved amount.
        /// </summary>
        public string ApprovedCashBackAmount
        {
            get { return m_ApprovedCashBackAmount; }
            set { m_ApprovedCashBackAmount = value; }
        }
        /// <summary>
        /// Amount of Merchant Convenience fee included in approved amount.
        /// </summary>
        public string ApprovedMerchantFee
        {
            get { return m_ApprovedMerchantFee; }
            set { m_ApprovedMerchantFee = value; }
        }
        /// <summary>
        /// Amount of Tax included in approved amount.
        /// </summary>
        public string ApprovedTaxAmount
        {
            get { return m_ApprovedTaxAmount; }
            set { m_ApprovedTaxAmount = value; }
        }
        /// <summary>
        /// ECR TransID
        /// </summary>
        public string ECRTransID
        {
            get { return m_ECRTransID; }
            set { m_ECRTransID = value; }
        }
        /// <summary>
        /// Unique Account Identifier (e.g. network token) Ref ID
        /// </summary>
        public string PaymentAccountRefID
        {
            get { return m_PaymentAccountRefID; }
            set { m_PaymentAccountRefID = value; }
        }
        /// <summary>
        /// HostCredentialRspInfo
        /// </summary>
        public HostCredentialRspInfo HostCredentialRspInfo
        {
            get { return m_HostCredentialRspInfo; }
            set { m_HostCredentialRspInfo = value; }
        }
        /// <summary>
        /// HostTimeStamp
        /// </summary>
        public string HostTimeStamp
        {
            get { return m_HostTimeStamp; }
            set { m_HostTimeStamp = value; }
        }
        /// <summary>
        /// HostAccount.
        /// </summary>
        public string HostAccount
        {
            get { return m_HostAccount; }
            set { m_HostAccount = value; }
        }
        /// <summary>
        /// Host CardType.
        /// </summary>
        public string HostCardType
        {
            get { return m_HostCardType; }
            set { m_HostCardType = value; }
        }



        /// <summary>
        /// None of these fields has an initializer. Only the object-typed ones are filled by the
        /// constructor; every string property reads null until set.
        /// </summary>
        private string m_AuthCode;
        private string m_ApprovedAmount;
        private string m_AvsResponse;
        private string m_BogusAccountNum;
        private string m_CardType;
        private string m_CvResponse;
        private string m_HostCode;
        private string m_HostResponse;
        private string m_Message;
        private string m_RefNum;
        private string m_RawResponse;
        private string m_RemainingBalance;
        private string m_ExtraBalance;
        private string m_RequestedAmount;
        private string m_ResultCode;
        private string m_ResultTxt;
        private string m_Timestamp;
        private string m_extened;
        private string m_SigFileName;
        private string m_InvNum;
        private VASResponseInfo m_VASResponseInfo;
        private AddlRspData m_AddlRspData;
        private string m_SignData;
        private TORResponseInfo m_TORResponseInfo;
        private string m_TransactionIntegrityClass;
        private Restaurant m_Restaurant;
        private MultiMerchant m_MultiMerchant;
        private CardInfo m_CardInfo;
        private PaymentTransInfo m_PaymentTransInfo;
        private PaymentEmvTag m_PaymentEmvTag;
        private FleetCard m_FleetCard;
        private string m_TransactionRemainingAmount;
        private string m_GiftCardType;
        private string m_DebitAccountType;
        private string m_GatewayTransactionID;
        private string m_HostDetailedMessage;
        private string m_RetrievalReferenceNumber;
        private string m_EDCType;
        private string m_MaskedPAN;
        private string m_Track1Data;
        private string m_Track2Data;
        private string m_Track3Data;
        private string m_PaymentService2000;
        private string m_AuthorizationResponse;
        private string m_IssuerResponseCode;
        private string m_ApprovedTipAmount;
        private string m_ApprovedCashBackAmount;
        private string m_ApprovedMerchantFee;
        private string m_ApprovedTaxAmount;
        private string m_ECRTransID;
        private string m_PaymentAccountRefID;
        private HostCredentialRspInfo m_HostCredentialRspInfo;
        private string m_HostTimeStamp;
        private string m_HostAccount;
        private string m_HostCardType;

    }
}
