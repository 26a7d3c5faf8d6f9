using System;
namespace POSLink {
    /// <summary>
    /// Turns a report reply, already split into items, into a ReportResponse.
    /// </summary>
    class unpackReport {
        private static string[] slItemNames;
        /// <summary>
        /// Indexed by REPORTPAXTGATE value, so the length must stay above every member that is
        /// looked up. Slots that are not assigned stay null.
        /// </summary>
        static unpackReport() {
            slItemNames = new string[244];
   slItemNames[(int)REPORTPAXTGATE.ResultCode	] = "ResultCode";
   slItemNames[(int)REPORTPAXTGATE.ResultTxt	] = "ResultTxt";
   slItemNames[(int)REPORTPAXTGATE.EDCType	] = "EDCType";
   slItemNames[(int)REPORTPAXTGATE.CreditSaleCount	] = "CreditSaleCount";
   slItemNames[(int)REPORTPAXTGATE.CreditSaleAmount	] = "CreditSaleAmount";
   slItemNames[(int)REPORTPAXTGATE.CreditForcedCount	] = "CreditForcedCount";
   slItemNames[(int)REPORTPAXTGATE.CreditForcedAmount	] = "CreditForcedAmount";
   slItemNames[(int)REPORTPAXTGATE.CreditReturnCount	] = "CreditReturnCount";
   slItemNames[(int)REPORTPAXTGATE.CreditReturnAmount	] = "CreditReturnAmount";
   slItemNames[(int)REPORTPAXTGATE.CreditAuthCount	] = "CreditAuthCount";
   slItemNames[(int)REPORTPAXTGATE.CreditAuthAmount	] = "CreditAuthAmount";
   slItemNames[(int)REPORTPAXTGATE.CreditPostAuthCount	] = "CreditPostAuthCount";
   slItemNames[(int)REPORTPAXTGATE.CreditPostAuthAmount	] = "CreditPostAuthAmount";
   slItemNames[(int)REPORTPAXTGATE.CreditVoidCount	] = "CreditVoidCount";
   slItemNames[(int)REPORTPAXTGATE.CreditVoidAmount	] = "CreditVoidAmount";
   slItemNames[(int)REPORTPAXTGATE.DebitSaleCount	] = "DebitSaleCount";
   slItemNames[(int)REPORTPAXTGATE.DebitSaleAmount	] = "DebitSaleAmount";
   slItemNames[(int)REPORTPAXTGATE.DebitReturnCount	] = "DebitReturnCount";
   slItemNames[(int)REPORTPAXTGATE.DebitReturnAmount	] = "DebitReturnAmount";
   slItemNames[(int)REPORTPAXTGATE.DebitAuthCount	] = "DebitAuthCount";
   slItemNames[(int)REPORTPAXTGATE.DebitAuthAmount	] = "DebitAuthAmount";
   slItemNames[(int)REPORTPAXTGATE.DebitPostAuthCount	] = "DebitPostAuthCount";
   slItemNames[(int)REPORTPAXTGATE.DebitPostAuthAmount	] = "DebitPostAuthAmount";
   slItemNames[(int)REPORTPAXTGATE.EBTSaleCount	] = "EBTSaleCount";
   slItemNames[(int)REPORTPAXTGATE.EBTSaleAmount	] = "EBTSaleAmount";
   slItemNames[(int)REPORTPAXTGATE.EBTReturnCount	] = "EBTReturnCount";
   slItemNames[(int)REPORTPAXTGATE.EBTReturnAmount	] = "EBTReturnAmount";
   slItemNames[(int)REPORTPAXTGATE.EBTWithdrawalCount	] = "EBTWithdrawalCount";
   slItemNames[(int)REPORTPAXTGATE.EBTWithdrawalAmount	] = "EBTWithdrawalAmount";
   slItemNames[(int)REPORTPAXTGATE.EBTAuthCount	] = "EBTAuthCount";
   slItemNames[(int)REPORTPAXTGATE.EBTAuthAmount	] = "EBTAuthAmount";
   slItemNames[(int)REPORTPAXTGATE.EBTPostAuthCount	] = "EBTPostAuthCount";
   slItemNames[(int)REPORTPAXTGATE.EBTPostAuthAmount	] = "EBTPostAuthAmount";
   slItemNames[(int)REPORTPAXTGATE.GiftSaleCount	] = "GiftSaleCount";
   slItemNames[(int)REPORTPAXTGATE.GiftSaleAmount	] = "GiftSaleAmount";
   slItemNames[(int)REPORTPAXTGATE.GiftAuthCount	] = "GiftAuthCount";
   slItemNames[(int)REPORTPAXTGATE.GiftAuthAmount	] = "GiftAuthAmount";
   slItemNames[(int)REPORTPAXTGATE.GiftPostAuthCount	] = "GiftPostAuthCount";
   slItemNames[(int)REPORTPAXTGATE.GiftPostAuthAmount	] = "GiftPostAuthAmount";
   slItemNames[(int)REPORTPAXTGATE.GiftActivateCount	] = "GiftActivateCount";
   slItemNames[(int)REPORTPAXTGATE.GiftActivateAmount	] = "GiftActivateAmount";
   slItemNames[(int)REPORTPAXTGATE.GiftIssueCount	] = "GiftIssueCount";
   slItemNames[(int)REPORTPAXTGATE.GiftIssueAmount	] = "GiftIssueAmount";
   slItemNames[(int)REPORTPAXTGATE.GiftReloadCount	] = "GiftReloadCount";
   slItemNames[(int)REPORTPAXTGATE.GiftReloadAmount	] = "GiftReloadAmount";
   slItemNames[(int)REPORTPAXTGATE.GiftReturnCount	] = "GiftReturnCount";
   slItemNames[(int)REPORTPAXTGATE.GiftReturnAmount	] = "GiftReturnAmount";
   slItemNames[(int)REPORTPAXTGATE.GiftForcedCount	] = "GiftForcedCount";
   slItemNames[(int)REPORTPAXTGATE.GiftForcedAmount	] = "GiftForcedAmount";
   slItemNames[(int)REPORTPAXTGATE.GiftCashoutCount] = "GiftCashoutCount";
   slItemNames[(int)REPORTPAXTGATE.GiftCashoutAmount] = "GiftCashoutAmount";
   slItemNames[(int)REPORTPAXTGATE.GiftDeactivateCount] = "GiftDeactivateCount";
   slItemNames[(int)REPORTPAXTGATE.GiftDeactivateAmount] = "GiftDeactivateAmount";
   slItemNames[(int)REPORTPAXTGATE.GiftAdjustCount] = "GiftAdjustCount";
   slItemNames[(int)REPORTPAXTGATE.GiftAdjustAmount] = "GiftAdjustAmount";
   slItemNames[(int)REPORTPAXTGATE.LoyaltyRedeemCount] = "LoyaltyRedeemCount";
   slItemNames[(int)REPORTPAXTGATE.LoyaltyRedeemAmount] = "LoyaltyRedeemAmount";
   slItemNames[(int)REPORTPAXTGATE.LoyaltyIssueCount] = "LoyaltyIssueCount";
   slItemNames[(int)REPORTPAXTGATE.LoyaltyIssueAmount] = "LoyaltyIssueAmount";
   slItemNames[(int)REPORTPAXTGATE.LoyaltyReloadCount] = "LoyaltyReloadCount";
   slItemNames[(int)REPORTPAXTGATE.LoyaltyReloadAmount] = "LoyaltyReloadAmount";
   slItemNames[(int)REPORTPAXTGATE.LoyaltyReturnCount] = "LoyaltyReturnCount";
   slItemNames[(int)REPORTPAXTGATE.LoyaltyReturnAmount] = "LoyaltyReturnAmount";
   slItemNames[(int)REPORTPAXTGATE.LoyaltyForcedCount] = "LoyaltyForcedCount";
   slItemNames[(int)REPORTPAXTGATE.LoyaltyForcedAmount] = "LoyaltyForcedAmount";
   slItemNames[(int)REPORTPAXTGATE.LoyaltyActivateCount] = "LoyaltyActivateCount";
   slItemNames[(int)REPORTPAXTGATE.LoyaltyActivateAmount] = "LoyaltyActivateAmount";
   slItemNames[(int)REPORTPAXTGATE.LoyaltyDectivateCount] = "LoyaltyDectivateCount";
   slItemNames[(int)REPORTPAXTGATE.LoyaltyDeactivateAmount] = "LoyaltyDeactivateAmount";
   slItemNames[(int)REPORTPAXTGATE.LoyaltyVoidCount] = "LoyaltyVoidCount";
   slItemNames[(int)REPORTPAXTGATE.LoyaltyVoidAmount] = "LoyaltyVoidAmount";
   slItemNames[(int)REPORTPAXTGATE.CashSaleCount	] = "CashSaleCount";
   slItemNames[(int)REPORTPAXTGATE.CashSaleAmount	] = "CashSaleAmount";
   slItemNames[(int)REPORTPAXTGATE.CashReturnCount	] = "CashReturnCount";
   slItemNames[(int)REPORTPAXTGATE.CashReturnAmount	] = "CashReturnAmount";
   slItemNames[(int)REPORTPAXTGATE.CashVoidCount	] = "CashVoidCount";
   slItemNames[(int)REPORTPAXTGATE.CashVoidAmount	] = "CashVoidAmount";
   slItemNames[(int)REPORTPAXTGATE.CheckSaleCount	] = "CheckSaleCount";
   slItemNames[(int)REPORTPAXTGATE.CheckSaleAmount	] = "CheckSaleAmount";
   slItemNames[(int)REPORTPAXTGATE.CheckAdjustCount	] = "CheckAdjustCount";
   slItemNames[(int)REPORTPAXTGATE.CheckAdjustAmount	] = "CheckAdjustAmount";
   slItemNames[(int)REPORTPAXTGATE.CheckVoidCount	] = "CheckVoidCount";
   slItemNames[(int)REPORTPAXTGATE.CheckVoidAmount	] = "CheckVoidAmount";
   slItemNames[(int)REPORTPAXTGATE.TotalRecord	] = "TotalRecord";
   slItemNames[(int)REPORTPAXTGATE.RecordNumber	] = "RecordNumber";
   slItemNames[(int)REPORTPAXTGATE.PaymentType	] = "PaymentType";
   slItemNames[(int)REPORTPAXTGATE.OrigPaymentType	] = "OrigPaymentType";
   slItemNames[(int)REPORTPAXTGATE.HostTraceNum	] = "HostTraceNum";
   slItemNames[(int)REPORTPAXTGATE.BatchNum	] = "BatchNum";
   slItemNames[(int)REPORTPAXTGATE.AuthCode	] = "AuthCode";
   slItemNames[(int)REPORTPAXTGATE.HostCode	] = "HostCode";
   slItemNames[(int)REPORTPAXTGATE.HostResponse	] = "HostResponse";
   slItemNames[(int)REPORTPAXTGATE.Message	] = "Message";
   slItemNames[(int)REPORTPAXTGATE.ApprovedAmount	] = "ApprovedAmount";
   slItemNames[(int)REPORTPAXTGATE.RemainingBalance	] = "RemainingBalance";
   slItemNames[(int)REPORTPAXTGATE.ExtraBalance	] = "ExtraBalance";
   slItemNames[(int)REPORTPAXTGATE.BogusAccountNum	] = "BogusAccountNum";
   slItemNames[(int)REPORTPAXTGATE.CardType	] = "CardType";
   slItemNames[(int)REPORTPAXTGATE.CvResponse	] = "CvResponse";
   slItemNames[(int)REPORTPAXTGATE.RefNum	] = "RefNum";
   slItemNames[(int)REPORTPAXTGATE.ECRRefNum	] = "ECRRefNum";
   slItemNames[(int)REPORTPAXTGATE.Timestamp	] = "Timestamp";
   slItemNames[(int)REPORTPAXTGATE.ClerkID	] = "ClerkID";
   slItemNames[(int)REPORTPAXTGATE.ShiftID	] = "ShiftID";
   slItemNames[(int)REPORTPAXTGATE.ReportType	] = "ReportType";
   slItemNames[(int)REPORTPAXTGATE.CreditCount	] = "CreditCount";
   slItemNames[(int)REPORTPAXTGATE.CreditAmount	] = "CreditAmount";
   slItemNames[(int)REPORTPAXTGATE.DebitCount	] = "DebitCount";
   slItemNames[(int)REPORTPAXTGATE.DebitAmount	] = "DebitAmount";
   slItemNames[(int)REPORTPAXTGATE.EBTCount	] = "EBTCount";
   slItemNames[(int)REPORTPAXTGATE.EBTAmount	] = "EBTAmount";
   slItemNames[(int)REPORTPAXTGATE.GiftCount	] = "GiftCount";
   slItemNames[(int)REPORTPAXTGATE.GiftAmount	] = "GiftAmount";
   slItemNames[(int)REPORTPAXTGATE.LoyaltyCount	] = "LoyaltyCount";
   slItemNames[(int)REPORTPAXTGATE.LoyaltyAmount	] = "LoyaltyAmount";
   slItemNames[(int)REPORTPAXTGATE.CashCount	] = "CashCount";
   slItemNames[(int)REPORTPAXTGATE.CashAmount	] = "CashAmount";
   slItemNames[(int)REPORTPAXTGATE.CHECKCount	] = "CHECKCount";
   slItemNames[(int)REPORTPAXTGATE.CHECKAmount	] = "CHECKAmount";
   slItemNames[(int)REPORTPAXTGATE.PLEntryMode	] = "PLEntryMode";
   slItemNames[(int)REPORTPAXTGATE.PLNameOnCard	] = "PLNameOnCard";
   slItemNames[(int)REPORTPAXTGATE.PLCardPresent	] = "PLCardPresent";
   slItemNames[(int)REPORTPAXTGATE.PLZip	] = "PLZip";
   slItemNames[(int)REPORTPAXTGATE.PLPONumber	] = "PLPONumber";
   slItemNames[(int)REPORTPAXTGATE.PLCustCode	] = "PLCustCode";
   slItemNames[(int)REPORTPAXTGATE.AmountDue	] = "AmountDue";
   slItemNames[(int)REPORTPAXTGATE.TipAmount	] = "TipAmount";
   slItemNames[(int)REPORTPAXTGATE.CashBackAmout	] = "CashBackAmout";
   slItemNames[(int)REPORTPAXTGATE.MerchantFee	] = "MerchantFee";
   slItemNames[(int)REPORTPAXTGATE.TaxAmount	] = "TaxAmount";
   slItemNames[(int)REPORTPAXTGATE.ExpDate	] = "ExpDate";
   slItemNames[(int)REPORTPAXTGATE.EBTFoodStampVoucher	] = "EBTFoodStampVoucher";
   slItemNames[(int)REPORTPAXTGATE.EBTType	] = "EBTType";
   slItemNames[(int)REPORTPAXTGATE.VoucherNum	] = "VoucherNum";
   slItemNames[(int)REPORTPAXTGATE.NewAccountNo	] = "NewAccountNo";
   slItemNames[(int)REPORTPAXTGATE.CVVMessage	] = "CVVMessage";
   slItemNames[(int)REPORTPAXTGATE.CheckSaleType	] = "CheckSaleType";
   slItemNames[(int)REPORTPAXTGATE.CheckRoutingNum	] = "CheckRoutingNum";
   slItemNames[(int)REPORTPAXTGATE.CheckNum	] = "CheckNum";
   slItemNames[(int)REPORTPAXTGATE.CheckType	] = "CheckType";
   slItemNames[(int)REPORTPAXTGATE.CheckIDType	] = "CheckIDType";
   slItemNames[(int)REPORTPAXTGATE.CheckIDValue	] = "CheckIDValue";
   slItemNames[(int)REPORTPAXTGATE.Birth	] = "Birth";
   slItemNames[(int)REPORTPAXTGATE.PhoneNum	] = "PhoneNum";
   slItemNames[(int)REPORTPAXTGATE.TaxExempt	] = "TaxExempt";
   slItemNames[(int)REPORTPAXTGATE.TaxExemptID	] = "TaxExemptID";
   slItemNames[(int)REPORTPAXTGATE.MerchantTaxID	] = "MerchantTaxID";
   slItemNames[(int)REPORTPAXTGATE.DestinationZipCode	] = "DestinationZipCode";
   slItemNames[(int)REPORTPAXTGATE.ProductDescription	] = "ProductDescription";
   slItemNames[(int)REPORTPAXTGATE.TableNum	] = "TableNum";
   slItemNames[(int)REPORTPAXTGATE.GuestNum	] = "GuestNum";
   slItemNames[(int)REPORTPAXTGATE.TicketNum	] = "TicketNum";
   slItemNames[(int)REPORTPAXTGATE.Line	] = "Line";
   slItemNames[(int)REPORTPAXTGATE.SbatchNum] = "SbatchNum";
   slItemNames[(int)REPORTPAXTGATE.VisaAmount] = "VisaAmount";
   slItemNames[(int)REPORTPAXTGATE.VisaCount] = "VisaCount";
   slItemNames[(int)REPORTPAXTGATE.MasterCardAmount] = "MasterCardAmount";
   slItemNames[(int)REPORTPAXTGATE.MasterCardCount] = "MasterCardCount";
   slItemNames[(int)REPORTPAXTGATE.AMEXAmount] = "AMEXAmount";
   slItemNames[(int)REPORTPAXTGATE.AMEXCount] = "AMEXCount";
   slItemNames[(int)REPORTPAXTGATE.DinersAmount] = "DinersAmount";
   slItemNames[(int)REPORTPAXTGATE.DinersCount] = "DinersCount";
   slItemNames[(int)REPORTPAXTGATE.DiscoverAmount] = "DiscoverAmount";
   slItemNames[(int)REPORTPAXTGATE.DiscoverCount] = "DiscoverCount";
   slItemNames[(int)REPORTPAXTGATE.JCBAmount] = "JCBAmount";
   slItemNames[(int)REPORTPAXTGATE.JCBCount] = "JCBCount";
   slItemNames[(int)REPORTPAXTGATE.enRouteAmount] = "enRouteAmount";
   slItemNames[(int)REPORTPAXTGATE.enRouteCount] = "enRouteCount";
   slItemNames[(int)REPORTPAXTGATE.ExtendedAmount] = "ExtendedAmount";
   slItemNames[(int)REPORTPAXTGATE.ExtendedCount] = "ExtendedCount";
   slItemNames[(int)REPORTPAXTGATE.VisaFleetAmount] = "VisaFleetAmount";
   slItemNames[(int)REPORTPAXTGATE.VisaFleetCount] = "VisaFleetCount";
   slItemNames[(int)REPORTPAXTGATE.MasterCardFleetAmount] = "MasterCardFleetAmount";
   slItemNames[(int)REPORTPAXTGATE.MasterCardFleetCount] = "MasterCardFleetCount";
   slItemNames[(int)REPORTPAXTGATE.FleetOneAmount] = "FleetOneAmount";
   slItemNames[(int)REPORTPAXTGATE.FleetOneCount] = "FleetOneCount";
   slItemNames[(int)REPORTPAXTGATE.FleetwideAmount] = "FleetwideAmount";
   slItemNames[(int)REPORTPAXTGATE.FleetwideCount] = "FleetwideCount";
   slItemNames[(int)REPORTPAXTGATE.FuelmanAmount] = "FuelmanAmount";
   slItemNames[(int)REPORTPAXTGATE.FuelmanCount] = "FuelmanCount";
   slItemNames[(int)REPORTPAXTGATE.GascardAmount] = "GascardAmount";
   slItemNames[(int)REPORTPAXTGATE.GascardCount] = "GascardCount";
   slItemNames[(int)REPORTPAXTGATE.VoyagerAmount] = "VoyagerAmount";
   slItemNames[(int)REPORTPAXTGATE.VoyagerCount] = "VoyagerCount";
   slItemNames[(int)REPORTPAXTGATE.WrightExpressAmount] = "WrightExpressAmount";
   slItemNames[(int)REPORTPAXTGATE.WrightExpressCount] = "WrightExpressCount";
   slItemNames[(int)REPORTPAXTGATE.InteracAmount] = "InteracAmount";
   slItemNames[(int)REPORTPAXTGATE.InteracCount] = "InteracCount";
   slItemNames[(int)REPORTPAXTGATE.CUPAmount] = "CUPAmount";
   slItemNames[(int)REPORTPAXTGATE.CUPCount] = "CUPCount";
   slItemNames[(int)REPORTPAXTGATE.MaestroAmount] = "MaestroAmount";
   slItemNames[(int)REPORTPAXTGATE.MaestroCount] = "MaestroCount";
   slItemNames[(int)REPORTPAXTGATE.SinclairAmount] = "SinclairAmount";
   slItemNames[(int)REPORTPAXTGATE.SinclairCount] = "SinclairCount";
   slItemNames[(int)REPORTPAXTGATE.InvNum] = "InvNum";
   slItemNames[(int)REPORTPAXTGATE.TransactionIdentifier] = "TransactionIdentifier";
   slItemNames[(int)REPORTPAXTGATE.TORRecordType] = "TORRecordType";
   slItemNames[(int)REPORTPAXTGATE.TORReversalTimeStamp] = "TORReversalTimeStamp";
   slItemNames[(int)REPORTPAXTGATE.TORHostResponseCode] = "TORHostResponseCode";	
   slItemNames[(int)REPORTPAXTGATE.TORHostResponseMessage] = "TORHostResponseMessage";
   slItemNames[(int)REPORTPAXTGATE.TORHostReferenceNumber] = "TORHostReferenceNumber";	
   slItemNames[(int)REPORTPAXTGATE.TORGatewayTransId] = "TORGatewayTransId";	
   slItemNames[(int)REPORTPAXTGATE.TOROrigAmount] = "TOROrigAmount";
   slItemNames[(int)REPORTPAXTGATE.TORMaskedPAN] = "TORMaskedPAN";
   slItemNames[(int)REPORTPAXTGATE.TORBatchNo] = "TORBatchNo";
   slItemNames[(int)REPORTPAXTGATE.TORReversalAuthCode] = "TORReversalAuthCode";
   slItemNames[(int)REPORTPAXTGATE.TOROrigTransType] = "TOROrigTransType";
   slItemNames[(int)REPORTPAXTGATE.TOROrigTransDateTime] = "TOROrigTransDateTime";
   slItemNames[(int)REPORTPAXTGATE.TOROrigTransAuthCode] = "TOROrigTransAuthCode";
   slItemNames[(int)REPORTPAXTGATE.TransactionIntegrityClass] = "TransactionIntegrityClass";
   slItemNames[(int)REPORTPAXTGATE.ServiceFee] = "ServiceFee";
   slItemNames[(int)REPORTPAXTGATE.TransactionRemainingAmount] = "TransactionRemainingAmount";
   slItemNames[(int)REPORTPAXTGATE.GiftCardType] = "GiftCardType";
   slItemNames[(int)REPORTPAXTGATE.DebitAccountType] = "DebitAccountType";
   slItemNames[(int)REPORTPAXTGATE.AVSApprovalCode] = "AVSApprovalCode";
   slItemNames[(int)REPORTPAXTGATE.AVSMessage] = "AVSMessage";
   slItemNames[(int)REPORTPAXTGATE.ZipCode] = "ZipCode";
   slItemNames[(int)REPORTPAXTGATE.Address] = "Address";
   slItemNames[(int)REPORTPAXTGATE.Address2] = "Address2";
   slItemNames[(int)REPORTPAXTGATE.MOTOECommerceMode] = "MOTOECommerceMode";
   slItemNames[(int)REPORTPAXTGATE.TransactionType] = "TransactionType";
   slItemNames[(int)REPORTPAXTGATE.SecureType] = "SecureType";
   slItemNames[(int)REPORTPAXTGATE.OrderNumber] = "OrderNumber";
   slItemNames[(int)REPORTPAXTGATE.Installments] = "Installments";
   slItemNames[(int)REPORTPAXTGATE.CurrentInstallment] = "CurrentInstallment";
   slItemNames[(int)REPORTPAXTGATE.GatewayTransactionID] = "GatewayTransactionID";
   slItemNames[(int)REPORTPAXTGATE.HostDetailedMessage] = "HostDetailedMessage";
   slItemNames[(int)REPORTPAXTGATE.RetrievalReferenceNumber] = "RetrievalReferenceNumber";
   slItemNames[(int)REPORTPAXTGATE.PaymentService2000] = "PaymentService2000";
   slItemNames[(int)REPORTPAXTGATE.AuthorizationResponse] = "AuthorizationResponse";
   slItemNames[(int)REPORTPAXTGATE.IssuerResponseCode] = "IssuerResponseCode";
   slItemNames[(int)REPORTPAXTGATE.ApprovedTipAmount] = "ApprovedTipAmount";
   slItemNames[(int)REPORTPAXTGATE.ApprovedCashBackAmount] = "ApprovedCashBackAmount";
   slItemNames[(int)REPORTPAXTGATE.ApprovedMerchantFee] = "ApprovedMerchantFee";
   slItemNames[(int)REPORTPAXTGATE.ApprovedTaxAmount] = "ApprovedTaxAmount";
   slItemNames[(int)REPORTPAXTGATE.ECRTransID] = "ECRTransID";
   slItemNames[(int)REPORTPAXTGATE.PaymentAccountRefID] = "PaymentAccountRefID";
   slItemNames[(int)REPORTPAXTGATE.HostTimeStamp] = "HostTimeStamp";
   slItemNames[(int)REPORTPAXTGATE.HostAccount] = "HostAccount";
   slItemNames[(int)REPORTPAXTGATE.HostCardType] = "HostCardType";
   slItemNames[(int)REPORTPAXTGATE.Track1Data] = "Track1Data";
   slItemNames[(int)REPORTPAXTGATE.Track2Data] = "Track2Data";
   slItemNames[(int)REPORTPAXTGATE.Track3Data] = "Track3Data";
   slItemNames[(int)REPORTPAXTGATE.CashBackAmount] = "CashBackAmount";
       
        }
        
        public unpackReport()
        {
        }
        /// <summary>
        /// Returns "" for a value past the end of the table.
        /// </summary>
        private string getItemName(REPORTPAXTGATE itemName)
        {
            string strName = "";
            if ((int)itemName >= slItemNames.Length)
            {
                
                return strName;
            }

            strName = slItemNames[(int)itemName];
            strName = strName.Trim();

            return strName;
        }
        /// <summary>
        /// Cases with an empty body have no ReportResponse property, so their items are dropped.
        /// Unlike the payment reply, nothing is collected into ExtData here. A value with no case
        /// is ignored.
        /// </summary>
        private void setResponseValue(REPORTPAXTGATE itemName,string itemValue, ReportResponse resp)
        {
            switch(itemName)
            {
                case REPORTPAXTGATE.ResultCode:
		            resp.ResultCode = itemValue;
		            break;
	            case REPORTPAXTGATE.ResultTxt:
		            resp.ResultTxt = itemValue;
		            break;
	            case REPORTPAXTGATE.EDCType:
		            resp.EDCType = itemValue;
		            break;
	            // Totals per transaction type are accepted but not stored.
	            case REPORTPAXTGATE.CreditSaleCount:
		            break;
	            case REPORTPAXTGATE.CreditSaleAmount:
		            break;
	            case REPORTPAXTGATE.CreditForcedCount:
		            break;
	            case REPORTPAXTGATE.CreditForcedAmount:
		            break;
	            case REPORTPAXTGATE.CreditReturnCount:
		            break;
	            case REPORTPAXTGATE.CreditReturnAmount:
		            break;
	            case REPORTPAXTGATE.CreditAuthCount:
		            break;
	            case REPORTPAXTGATE.CreditAuthAmount:
		            break;
	            case REPORTPAXTGATE.CreditPostAuthCount:
		            break;
	            case REPORTPAXTGATE.CreditPostAuthAmount:
		            break;
	            case REPORTPAXTGATE.CreditVoidCount:
		            break;
	            case REPORTPAXTGATE.CreditVoidAmount:
		            break;
	            case REPORTPAXTGATE.DebitSaleCount:
		            break;
	            case REPORTPAXTGATE.DebitSaleAmount:
		            break;
	            case REPORTPAXTGATE.DebitReturnCount:
		            break;
	            case REPORTPAXTGATE.DebitReturnAmount:
		            break;
	            case REPORTPAXTGATE.DebitAuthCount:
		            break;
	            case REPORTPAXTGATE.DebitAuthAmount:
		            break;
	            case REPORTPAXTGATE.DebitPostAuthCount:
		            break;
	            case REPORTPAXTGATE.DebitPostAuthAmount:
		            break;
	            case REPORTPAXTGATE.EBTSaleCount:
		            break;
	            case REPORTPAXTGATE.EBTSaleAmount:
		            break;
	            case REPORTPAXTGATE.EBTReturnCount:
		            break;
	            case REPORTPAXTGATE.EBTReturnAmount:
		            break;
	            case REPORTPAXTGATE.EBTWithdrawalCount:
		            break;
	            case REPORTPAXTGATE.EBTWithdrawalAmount:
		            break;
	            case REPORTPAXTGATE.EBTAuthCount:
		            break;
	            case REPORTPAXTGATE.EBTAuthAmount:
		            break;
	            case REPORTPAXTGATE.EBTPostAuthCount:
		            break;
	            case REPORTPAXTGATE.EBTPostAuthAmount:
		            break;
	            case REPORTPAXTGATE.GiftSaleCount:
		            break;
	            case REPORTPAXTGATE.GiftSaleAmount:
		            break;
	            case REPORTPAXTGATE.GiftAuthCount:
		            break;
	            case REPORTPAXTGATE.GiftAuthAmount:
		            break;
	            case REPORTPAXTGATE.GiftPostAuthCount:
		            break;
	            case REPORTPAXTGATE.GiftPostAuthAmount:
		            break;
	            case REPORTPAXTGATE.GiftActivateCount:
		            break;
	            case REPORTPAXTGATE.GiftActivateAmount:
		            break;
	            case REPORTPAXTGATE.GiftIssueCount:
		            break;
	            case REPORTPAXTGATE.GiftIssueAmount:
		            break;
	            case REPORTPAXTGATE.GiftReloadCount:
		            break;
	            case REPORTPAXTGATE.GiftReloadAmount:
		            break;
	            case REPORTPAXTGATE.GiftReturnCount:
		            break;
	            case REPORTPAXTGATE.GiftReturnAmount:
		            break;
	            case REPORTPAXTGATE.GiftForcedCount:
		            break;
	            case REPORTPAXTGATE.GiftForcedAmount:
		            break;
	            case REPORTPAXTGATE.GiftCashoutCount:
		            break;
	            case REPORTPAXTGATE.GiftCashoutAmount:
		            break;
	            case REPORTPAXTGATE.GiftDeactivateCount:
		            break;
	            case REPORTPAXTGATE.GiftDeactivateAmount:
		            break;
	            case REPORTPAXTGATE.GiftAdjustCount:
		            break;
	            case REPORTPAXTGATE.GiftAdjustAmount:
		            break;
	            case REPORTPAXTGATE.LoyaltyRedeemCount:
		            break;
	            case REPORTPAXTGATE.LoyaltyRedeemAmount:
		            break;
	            case REPORTPAXTGATE.LoyaltyIssueCount:
		            break;
	            case REPORTPAXTGATE.LoyaltyIssueAmount:
		            break;
	            case REPORTPAXTGATE.LoyaltyReloadCount:
		            break;
	            case REPORTPAXTGATE.LoyaltyReloadAmount:
		            break;
	            case REPORTPAXTGATE.LoyaltyReturnCount:
		            break;
	            case REPORTPAXTGATE.LoyaltyReturnAmount:
		            break;
	            case REPORTPAXTGATE.LoyaltyForcedCount:
		            break;
	            case REPORTPAXTGATE.LoyaltyForcedAmount:
		            break;
	            case REPORTPAXTGATE.LoyaltyActivateCount:
		            break;
	            case REPORTPAXTGATE.LoyaltyActivateAmount:
		            break;
	            case REPORTPAXTGATE.LoyaltyDectivateCount:
		            break;
	            case REPORTPAXTGATE.LoyaltyDeactivateAmount:
		            break;
	            case REPORTPAXTGATE.LoyaltyVoidCount:
		            break;
	            case REPORTPAXTGATE.LoyaltyVoidAmount:
		            break;
	            case REPORTPAXTGATE.CashSaleCount:
		            break;
	            case REPORTPAXTGATE.CashSaleAmount:
		            break;
	            case REPORTPAXTGATE.CashReturnCount:
		            break;
	            case REPORTPAXTGATE.CashReturnAmount:
		            break;
	            case REPORTPAXTGATE.CashVoidCount:
		            break;
	            case REPORTPAXTGATE.CashVoidAmount:
		            break;
	            case REPORTPAXTGATE.CheckSaleCount:
		            break;
	            case REPORTPAXTGATE.CheckSaleAmount:
		            break;
	            case REPORTPAXTGATE.CheckAdjustCount:
		            break;
	            case REPORTPAXTGATE.CheckAdjustAmount:
		            break;
	            case REPORTPAXTGATE.CheckVoidCount:
		            break;
	            case REPORTPAXTGATE.CheckVoidAmount:
		            break;
	            case REPORTPAXTGATE.TotalRecord:
		            resp.TotalRecord = itemValue;
		            break;
	            case REPORTPAXTGATE.RecordNumber:
		            resp.RecordNumber = itemValue;
		            break;
	            case REPORTPAXTGATE.PaymentType:
		            resp.PaymentType = itemValue;
		            break;
	            case REPORTPAXTGATE.OrigPaymentType:
		            resp.OrigPaymentType = itemValue;
		            break;
	            case REPORTPAXTGATE.HostTraceNum:
		            resp.HostTraceNum = itemValue;
		            break;
	            // This case stores nothing. resp.BatchNum is filled only through SbatchNum.
	            case REPORTPAXTGATE.BatchNum:
		            break;
	            case REPORTPAXTGATE.AuthCode:
		            resp.AuthCode = itemValue;
		            break;
	            case REPORTPAXTGATE.HostCode:
		            resp.HostCode = itemValue;
		            break;
	            case REPORTPAXTGATE.HostResponse:
		            resp.HostResponse = itemValue;
		            break;
	            case REPORTPAXTGATE.Message:
		            resp.Message = itemValue;
		            break;
	            case REPORTPAXTGATE.ApprovedAmount:
		            resp.ApprovedAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.RemainingBalance:
		            resp.RemainingBalance = itemValue;
		            break;
	            case REPORTPAXTGATE.ExtraBalance:
		            resp.ExtraBalance = itemValue;
		            break;
	            case REPORTPAXTGATE.BogusAccountNum:
		            resp.BogusAccountNum = itemValue;
		            break;
	            case REPORTPAXTGATE.CardType:
		            resp.CardType = itemValue;
		            break;
	            case REPORTPAXTGATE.CvResponse:
		            resp.CvResponse = itemValue;
		            break;
	            case REPORTPAXTGATE.RefNum:
		            resp.RefNum = itemValue;
		            break;
	            case REPORTPAXTGATE.ECRRefNum:
		            resp.ECRRefNum = itemValue;
		            break;
	            case REPORTPAXTGATE.Timestamp:
		            resp.Timestamp = itemValue;
		            break;
	            case REPORTPAXTGATE.ClerkID:
		            resp.ClerkID = itemValue;
		            break;
	            case REPORTPAXTGATE.ShiftID:
		            resp.ShiftID = itemValue;
		            break;
	            case REPORTPAXTGATE.ReportType:
		            resp.ReportType = itemValue;
		            break;
	            case REPORTPAXTGATE.CreditCount:
		            resp.CreditCount = itemValue;
		            break;
	            case REPORTPAXTGATE.CreditAmount:
		            resp.CreditAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.DebitCount:
		            resp.DebitCount = itemValue;
		            break;
	            case REPORTPAXTGATE.DebitAmount:
		            resp.DebitAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.EBTCount:
		            resp.EBTCount = itemValue;
		            break;
	            case REPORTPAXTGATE.EBTAmount:
		            resp.EBTAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.GiftCount:
		            resp.GiftCount = itemValue;
		            break;
	            case REPORTPAXTGATE.GiftAmount:
		            resp.GiftAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.LoyaltyCount:
		            resp.LoyaltyCount = itemValue;
		            break;
	            case REPORTPAXTGATE.LoyaltyAmount:
		            resp.LoyaltyAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.CashCount:
		            resp.CashCount = itemValue;
		            break;
	            case REPORTPAXTGATE.CashAmount:
		            resp.CashAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.CHECKCount:
		            resp.CHECKCount = itemValue;
		            break;
	            case REPORTPAXTGATE.CHECKAmount:
	                resp.CHECKAmount = itemValue; 
		            break;
	            // The entry-mode, name, amount-breakdown and expiry items read by the record
	            // groups are dropped here.
	            case REPORTPAXTGATE.PLEntryMode:
		            break;
	            case REPORTPAXTGATE.PLNameOnCard:
		            break;
	            case REPORTPAXTGATE.PLCardPresent:
		            break;
	            case REPORTPAXTGATE.PLZip:
		            break;
	            case REPORTPAXTGATE.PLPONumber:
		            break;
	            case REPORTPAXTGATE.PLCustCode:
		            break;
	            case REPORTPAXTGATE.AmountDue:
		            break;
	            case REPORTPAXTGATE.TipAmount:
		            break;
	            case REPORTPAXTGATE.CashBackAmout:
		            break;
	            case REPORTPAXTGATE.MerchantFee:
		            break;
	            case REPORTPAXTGATE.TaxAmount:
		            break;
	            case REPORTPAXTGATE.ExpDate:
		            break;
	            case REPORTPAXTGATE.EBTFoodStampVoucher:
		            break;
	            case REPORTPAXTGATE.EBTType:
		            break;
	            case REPORTPAXTGATE.VoucherNum:
		            break;
	            case REPORTPAXTGATE.NewAccountNo:
		            break;
	            case REPORTPAXTGATE.CVVMessage:
		            break;	
	            case REPORTPAXTGATE.CheckSaleType:
		            break;	
	            case REPORTPAXTGATE.CheckRoutingNum:
		            break;	
	            case REPORTPAXTGATE.CheckNum:
		            break;
	            case REPORTPAXTGATE.CheckType:
		            break;
	            case REPORTPAXTGATE.CheckIDType:
		            break;
	            case REPORTPAXTGATE.CheckIDValue:
		            break;
	            case REPORTPAXTGATE.Birth:
		            break;
	            case REPORTPAXTGATE.PhoneNum:
		            break;
	            case REPORTPAXTGATE.TaxExempt:
		            break;
	            case REPORTPAXTGATE.TaxExemptID:
		            break;
	            case REPORTPAXTGATE.MerchantTaxID:
		            break;
	            case REPORTPAXTGATE.DestinationZipCode:
		            break;
	            case REPORTPAXTGATE.ProductDescription:
		            break;
                case REPORTPAXTGATE.TableNum:
		            break;
	            case REPORTPAXTGATE.GuestNum:
		            break;
	            case REPORTPAXTGATE.TicketNum:
		            break;
	            // The fourth host sub-field of a record lands here and is dropped.
	            case REPORTPAXTGATE.Line:
		            break;
	            // Fills resp.BatchNum, both for the R07 batch number and for the record host
	            // group.
	            case REPORTPAXTGATE.SbatchNum:
		            resp.BatchNum = itemValue;
		            break;
	            case REPORTPAXTGATE.VisaAmount:
		            resp.VisaAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.VisaCount:
		            resp.VisaCount = itemValue;
		            break;
	            case REPORTPAXTGATE.MasterCardAmount:
		            resp.MasterCardAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.MasterCardCount:
		            resp.MasterCardCount = itemValue;
		            break;
	            case REPORTPAXTGATE.AMEXAmount:
		            resp.AMEXAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.AMEXCount:
		            resp.AMEXCount = itemValue;
		            break;
	            case REPORTPAXTGATE.DinersAmount:
		            resp.DinersAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.DinersCount:
		            resp.DinersCount = itemValue;
		            break;
	            case REPORTPAXTGATE.DiscoverAmount:
		            resp.DiscoverAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.DiscoverCount:
		            resp.DiscoverCount = itemValue;
		            break;
	            case REPORTPAXTGATE.JCBAmount:
		            resp.JCBAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.JCBCount:
		            resp.JCBCount = itemValue;
		             break;
	            case REPORTPAXTGATE.enRouteAmount:
		            resp.enRouteAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.enRouteCount:
		            resp.enRouteCount = itemValue;
		            break;
	            case REPORTPAXTGATE.ExtendedAmount:
		            resp.ExtendedAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.ExtendedCount:
		            resp.ExtendedCount = itemValue;
		            break;
	            case REPORTPAXTGATE.VisaFleetAmount:
		            resp.VisaFleetAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.VisaFleetCount:
		            resp.VisaFleetCount = itemValue;
		            break;
	            case REPORTPAXTGATE.MasterCardFleetAmount:
		            resp.MasterCardFleetAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.MasterCardFleetCount:
		            resp.MasterCardFleetCount = itemValue;
		            break;
	            case REPORTPAXTGATE.FleetOneAmount:
		            resp.FleetOneAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.FleetOneCount:
		            resp.FleetOneCount = itemValue;
		            break;
	            case REPORTPAXTGATE.FleetwideAmount:
		            resp.FleetwideAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.FleetwideCount:
		            resp.FleetwideCount = itemValue;
		            break;
	            case REPORTPAXTGATE.FuelmanAmount:
		            resp.FuelmanAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.FuelmanCount:
		            resp.FuelmanCount = itemValue;
		            break;
	            case REPORTPAXTGATE.GascardAmount:
		            resp.GascardAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.GascardCount:
		            resp.GascardCount = itemValue;
		            break;
	            case REPORTPAXTGATE.VoyagerAmount:
		            resp.VoyagerAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.VoyagerCount:
		            resp.VoyagerCount = itemValue;
		            break;
	            case REPORTPAXTGATE.WrightExpressAmount:
		            resp.WrightExpressAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.WrightExpressCount:
		            resp.WrightExpressCount = itemValue;
		            break;
	            case REPORTPAXTGATE.InteracAmount:
		            resp.InteracAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.InteracCount:
		            resp.InteracCount = itemValue;
		            break;
	            case REPORTPAXTGATE.CUPAmount:
		            resp.CUPAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.CUPCount:
		            resp.CUPCount = itemValue;
		            break;
	            case REPORTPAXTGATE.MaestroAmount:
		            resp.MaestroAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.MaestroCount:
		            resp.MaestroCount = itemValue;
		            break;
	            case REPORTPAXTGATE.SinclairAmount:
		            resp.SinclairAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.SinclairCount:
		            resp.SinclairCount = itemValue;
		            break;
	            case REPORTPAXTGATE.InvNum:
		            resp.InvNum = itemValue;
		            break;
	            case REPORTPAXTGATE.TransactionIdentifier:
		            resp.TransactionIdentifier = itemValue;
		            break;
	            case REPORTPAXTGATE.TORRecordType:
		            resp.TORResponseInfo.RecordType = itemValue;
		            break;
	            case REPORTPAXTGATE.TORReversalTimeStamp:
		            resp.TORResponseInfo.ReversalTimeStamp = itemValue;
		            break;
	            case REPORTPAXTGATE.TORHostResponseCode:
		            resp.TORResponseInfo.HostResponseCode = itemValue;
		            break;
	            case REPORTPAXTGATE.TORHostResponseMessage:
		            resp.TORResponseInfo.HostResponseMessage = itemValue;
		            break;
	            case REPORTPAXTGATE.TORHostReferenceNumber:
		            resp.TORResponseInfo.HostReferenceNumber = itemValue;
		            break;
	            case REPORTPAXTGATE.TORGatewayTransId:
		            resp.TORResponseInfo.GatewayTransId = itemValue;
		            break;
	            case REPORTPAXTGATE.TOROrigAmount:
		            resp.TORResponseInfo.OrigAmount = itemValue;
		            break;
	            case REPORTPAXTGATE.TORMaskedPAN:
		            resp.TORResponseInfo.MaskedPAN = itemValue;
		            break;
	            case REPORTPAXTGATE.TORBatchNo:
		            resp.TORResponseInfo.BatchNo = itemValue;
		            break;
	            case REPORTPAXTGATE.TORReversalAuthCode:
		            resp.TORResponseInfo.ReversalAuthCode = itemValue;
		            break;
	            case REPORTPAXTGATE.TOROrigTransType:
		            resp.TORResponseInfo.OrigTransType = itemValue;
		            break;
	            case REPORTPAXTGATE.TOROrigTransDateTime:
		            resp.TORResponseInfo.OrigTransDateTime = itemValue;
		            break;
	            case REPORTPAXTGATE.TOROrigTransAuthCode:
		            resp.TORResponseInfo.OrigTransAuthCode = itemValue;
		            break;
	            case REPORTPAXTGATE.TransactionIntegrityClass:
		            resp.TransactionIntegrityClass = itemValue;
		            break;
	            // No property exists for this item, so it is dropped.
	            case REPORTPAXTGATE.ServiceFee:
		            break;
	            case REPORTPAXTGATE.TransactionRemainingAmount:
		            resp.TransactionRemainingAmount = itemValue;
		            break;	
	            case REPORTPAXTGATE.GiftCardType:
		            resp.GiftCardType = itemValue;
                    break;
	            case REPORTPAXTGATE.DebitAccountType:
		            resp.DebitAccountType = itemValue;
		            break;
                case REPORTPAXTGATE.AVSApprovalCode:
                    resp.AVSInformation.AVSApprovalCode = itemValue;
                    break;
                case REPORTPAXTGATE.AVSMessage:
                    resp.AVSInformation.AVSMessage = itemValue;
                    break;
                case REPORTPAXTGATE.ZipCode:
                    resp.AVSInformation.ZipCode = itemValue;
                    break;
                case REPORTPAXTGATE.Address:
                    resp.AVSInformation.Address = itemValue;
                    break;
                case REPORTPAXTGATE.Address2:
                    resp.AVSInformation.Address2 = itemValue;
                    break;
                case REPORTPAXTGATE.MOTOECommerceMode:
                    resp.MOTOECommerce.MOTOECommerceMode = itemValue;
                    break;
                case REPORTPAXTGATE.TransactionType:
                    resp.MOTOECommerce.TransactionType = itemValue;
                    break;
                case REPORTPAXTGATE.SecureType:
                    resp.MOTOECommerce.SecureType = itemValue;
                    break;
                case REPORTPAXTGATE.OrderNumber:
                    resp.MOTOECommerce.OrderNumber = itemValue;
                    break;
                case REPORTPAXTGATE.Installments:
                    resp.MOTOECommerce.Installments = itemValue;
                    break;
                case REPORTPAXTGATE.CurrentInstallment:
                    resp.MOTOECommerce.CurrentInstallment = itemValue;
                    break;
                case REPORTPAXTGATE.GatewayTransactionID:
                    resp.GatewayTransactionID = itemValue;
                    break;
                case REPORTPAXTGATE.HostDetailedMessage:
                    resp.HostDetailedMessage = itemValue;
                    break;
                case REPORTPAXTGATE.RetrievalReferenceNumber:
                    resp.RetrievalReferenceNumber = itemValue;
                    break;
                case REPORTPAXTGATE.PaymentService2000:
                    resp.PaymentService2000 = itemValue;
                    break;
                case REPORTPAXTGATE.AuthorizationResponse:
                    resp.AuthorizationResponse = itemValue;
                    break;
                case REPORTPAXTGATE.IssuerResponseCode:
                    resp.IssuerResponseCode = itemValue;                     
                    break;
                case REPORTPAXTGATE.ApprovedTipAmount:
                    resp.ApprovedTipAmount = itemValue;
                    break;
                case REPORTPAXTGATE.ApprovedCashBackAmount:
                    resp.ApprovedCashBackAmount = itemValue;
                    break;
                case REPORTPAXTGATE.ApprovedMerchantFee:
                    resp.ApprovedMerchantFee = itemValue;
                    break;
                case REPORTPAXTGATE.ApprovedTaxAmount:
                    resp.ApprovedTaxAmount = itemValue;
                    break;
                case REPORTPAXTGATE.ECRTransID:
                    resp.ECRTransID = itemValue;
                    break;
                case REPORTPAXTGATE.PaymentAccountRefID:
                    resp.PaymentAccountRefID = itemValue;
                    break;
                case REPORTPAXTGATE.HostTimeStamp:
                    resp.HostTimeStamp = itemValue;
                    break;
                case REPORTPAXTGATE.HostAccount:
                    resp.HostAccount = itemValue;
                    break;
                case REPORTPAXTGATE.HostCardType:
                    resp.HostCardType = itemValue;
                    break;
                // Unlike the payment reply, a later track value replaces an earlier one.
                case REPORTPAXTGATE.Track1Data:
                    resp.Track1Data = itemValue;
                    break;
                case REPORTPAXTGATE.Track2Data:
                    resp.Track2Data = itemValue;
                    break;
                case REPORTPAXTGATE.Track3Data:        
                    resp.Track3Data = itemValue;
                    break;
            }
        }
        /// <summary>
        /// Returns the count (iCount 0) or amount (iCount 1) of the EDC at position serial. For
        /// type 0 (ALL), both come from items: seven '&amp;'-separated "count=amount" groups in
        /// wire order 01 to 07. With items "3=1500&amp;...", serial 0 and iCount 1 give "1500". For
        /// a single EDC, only the serial whose iEDC equals type gets value, and every other EDC
        /// gets "".
        /// </summary>
        private string getItemValue(int iEDC, int type,int serial, string value, string items,int iCount) 
        {
	        int i;
	        string result = "";

	        if (type == 0) 
	        {	
		        string [][] itemsarray = new string[7][];
		        string[] profile = new string[]{"","","","","","",""};
				string[] itemArray;

		        // A group holding more than one '=' still yields only parts 0 and 1.
		        itemArray = items.Split('&');

		        // At least seven groups are needed or indexing fails, which is why unpack checks
		        // this first. Groups past the seventh are ignored.
		        for (i=0;i<itemsarray.Length;i++)
		        {
			        itemsarray[i] = itemArray[i].Split('=');
		        }

		        profile = itemsarray[serial];
		        // A group without '=' has no amount part, so "5" gives count "5" and amount "".
		        if (iCount<profile.Length)
		        {
			        result = profile[iCount];
		        }
                
		        return result;
		        
	        }
	        else if(type== iEDC)
	        {
		        return value;
	        }

	        return result;
        }
        /// <summary>
        /// Maps a numeric payment type to its name in common.slPayment, and 99 to "REVERSAL". Any
        /// other number gives "". Non-numeric input is logged and also gives "". Int32.Parse
        /// accepts surrounding whitespace, so " 2" is read as 2.
        /// </summary>
        private string paymenttypepax2tgate(string payment)
        {
	        int iResult;
	        string strResult="";
            try
            {
                iResult = Int32.Parse(payment);
            }
            catch (System.FormatException ex)
            {
                new Log().writeLog(0, "..\\..\\POSLinkSourceFiles\\unpackReport.cpp", 1818, "POSLink::unpackReport::paymenttypepax2tgate", "unpack report,format error " + ex.Message);
                return strResult;
            }
	        
	        if ((iResult >= 0) && (iResult < common.slPayment.Length))
	        {
		        strResult = common.slPayment[iResult];
		        strResult = strResult.Trim();
	        }
	        else if (iResult == 99)
	        {
		        strResult = "REVERSAL";
	        }

	        return strResult;
        }
        /// <summary>
        /// Only the exact two-digit codes 00 to 07 are mapped. "1", or anything else, gives "".
        /// </summary>
        private string edcpax2tgate(string edc)
        {
	        string strResult = "";

            if (edc == "00")
	        {
		        strResult = "ALL";
	        }
	        else if (edc == "01")
	        {
		        strResult = "CREDIT";
	        }
	        else if (edc == "02")
	        {
		        strResult = "DEBIT";
	        }
	        else if (edc == "03")
	        {
		        strResult = "EBT";
	        }
	        else if (edc == "04")
	        {
		        strResult = "GIFT";
	        }
	        else if (edc == "05")
	        {
		        strResult = "LOYALTY";
	        }
	        else if (edc == "06")
	        {
		        strResult = "CASH";
	        }
	        else if (edc == "07")
	        {
		        strResult = "CHECK";
	        }

	        return strResult;
        }
        /// <summary>
        /// This numbering differs from the wire codes: CHECK is 3 here although "03" is EBT, and
        /// EBT is 4. getItemValue compares against this numbering, so the two must not be mixed. ""
        /// and unknown names give -1.
        /// </summary>
        private int getEdcInt(string edc)
	    {
            if (edc == "ALL")
		    {
			    return 0;
		    }

            if (edc == "CREDIT")
		    {
			    return 1;
		    }

            if (edc == "DEBIT")
		    {
			    return 2;
		    }  

            if (edc == "CHECK")
		    {
			    return 3;
		    }

            if (edc == "EBT")
		    {
			    return 4;
		    }

            if (edc == "GIFT")
		    {
			    return 5;
		    }

            if (edc == "LOYALTY")
		    {
			    return 6;
		    }

            if (edc == "CASH")
		    {
			    return 7;
		    }

		    return -1;
	    }

        /// <summary>
        /// Same layout as in the payment reply: splits on 0x1E into up to 25 positions. Absent
        /// positions are "", extra ones are dropped, and a null or empty input gives all "".
        /// </summary>
        private AddlRspData AssignValuesToAddlRspData(string sAddlRspData)
        {
            AddlRspData oAddlRspData = new AddlRspData();
            string[] sAddlRspDataKey = new string[0];
            string[] sAddlRspDataValue = new string[25];
            
            for(int i=0;i<sAddlRspDataValue.Length;i++)
            {
                sAddlRspDataValue[i]="";
            }

            char[] rsSeparator = new char[] { (char)30 };
            if (!string.IsNullOrEmpty(sAddlRspData))
            {
                sAddlRspDataKey = sAddlRspData.Split(rsSeparator);

                for (int i = 0; i < sAddlRspDataKey.Length && i < sAddlRspDataValue.Length; i++)
                {
                    sAddlRspDataValue[i] = sAddlRspDataKey[i];
                }
            }
            oAddlRspData.ACI = sAddlRspDataValue[0];
            oAddlRspData.TransID = sAddlRspDataValue[1];
            oAddlRspData.CardLevelResult = sAddlRspDataValue[2];
            oAddlRspData.SourceReasonCode = sAddlRspDataValue[3];
            oAddlRspData.BankNetData = sAddlRspDataValue[4];
            oAddlRspData.POSEntryModeChg = sAddlRspDataValue[5];
            oAddlRspData.TranEditErrCode = sAddlRspDataValue[6];
            oAddlRspData.DiscProcCode = sAddlRspDataValue[7];
            oAddlRspData.DiscPOSEntry = sAddlRspDataValue[8];
            oAddlRspData.DiscRespCode = sAddlRspDataValue[9];
            oAddlRspData.POSData = sAddlRspDataValue[10];
            oAddlRspData.DiscTransQualifier = sAddlRspDataValue[11];
            oAddlRspData.DiscNRID = sAddlRspDataValue[12];
            oAddlRspData.TrnmsnDateTime = sAddlRspDataValue[13];
            oAddlRspData.OrigSTAN = sAddlRspDataValue[14];
            oAddlRspData.CVVErrorCode = sAddlRspDataValue[15];
            oAddlRspData.XCodeResp = sAddlRspDataValue[16];
            oAddlRspData.AthNtwkID = sAddlRspDataValue[17];
            oAddlRspData.TermEntryCapablt = sAddlRspDataValue[18];
            oAddlRspData.POSEntryMode = sAddlRspDataValue[19];
            oAddlRspData.ServCode = sAddlRspDataValue[20];
            oAddlRspData.SpendQInd = sAddlRspDataValue[21];
            oAddlRspData.WltID = sAddlRspDataValue[22];
            oAddlRspData.LocalDateTime = sAddlRspDataValue[23];
            oAddlRspData.EMVTags = sAddlRspDataValue[24];
                
            return oAddlRspData;
        }

        /// <summary>
        /// An index past the end gives "", so a short reply reads as empty fields.
        /// </summary>
        private static string field(string[] items, int index)
        {
            return index < items.Length ? items[index] : "";
        }

        /// <summary>
        /// Empty sub-fields are skipped, so they never overwrite a value. Positions past either
        /// array are ignored.
        /// </summary>
        private void setGroup(REPORTPAXTGATE[] groupItems, string value, ReportResponse resp)
        {
            string[] values = value.Split((char)0x1F);
            for (int i = 0; i < groupItems.Length && i < values.Length; i++)
            {
                if (values[i] != "")
                {
                    setResponseValue(groupItems[i], values[i], resp);
                }
            }
        }

        // items: [0] command, [1] version, [2] response code, [3] response message, then the reply's fields:
        // R01, R09, R11 totals: [4] EDC code, [5] count, [6] amount (for ALL, 7 "count=amount" groups joined by '&' in [5]);
        // R03, R05, R13 a record: [4] total records, [5] record number, [6] host, [7] EDC code, [8] payment type,
        // [9] original payment type, [10] amount, [11] account, [12] trace, [13] cashier, [14] commercial, [15] check, [16] additional;
        // R07: [4] report type, [5] batch number, then the amount and count of each card brand.
        public int unpack(int iCommand, string[] items, ref ReportResponse response, int edcType)
        {
            // A fresh response is returned on every path, including the -1 rejections.
            response = new ReportResponse();
            response.ExtData = "";
            // Only replies that carry a result code and message, and whose command starts with
            // 'R', are accepted.
            if (items.Length < 4 || items[0].Length < 3 || items[0][0] != 'R')
            {
                return -1;
            }
            setResponseValue(REPORTPAXTGATE.ResultCode, items[2], response);
            setResponseValue(REPORTPAXTGATE.ResultTxt, items[3], response);
            if (iCommand == 1 || iCommand == 9 || iCommand == 11)
            {
                // An unknown EDC code gives "" and type -1. The loop below then sets no counts,
                // and the reply still returns 0.
                string edc = edcpax2tgate(field(items, 4));
                int type = getEdcInt(edc);
                setResponseValue(REPORTPAXTGATE.EDCType, edc, response);
                // The seven EDCs in wire order. Through both lookups, serials 0 to 6 give iEDC 1,
                // 2, 4, 5, 6, 7, 3.
                string[] wire = { "01", "02", "03", "04", "05", "06", "07" };
                for (int serial = 0; serial < wire.Length && type >= 0; serial++)
                {
                    // Checked before any count is written, so a short ALL reply returns -1 with
                    // only the result code, text and EDC type set.
                    if (type == 0 && field(items, 5).Split('&').Length < 7)
                    {
                        return -1;
                    }
                    int iEDC = getEdcInt(edcpax2tgate(wire[serial]));
                    // Relies on REPORTPAXTGATE listing each EDC's count and amount as adjacent
                    // pairs in wire order, starting at CreditCount. A single-EDC reply "07" gives
                    // type 3. Only serial 6 matches, so it writes CreditCount + 12 and
                    // CreditAmount + 12, which under that order is the CHECK pair. The other pairs
                    // receive "", since setResponseValue is called directly.
                    setResponseValue(REPORTPAXTGATE.CreditCount + 2 * serial, getItemValue(iEDC, type, serial, field(items, 5), field(items, 5), 0), response);
                    setResponseValue(REPORTPAXTGATE.CreditAmount + 2 * serial, getItemValue(iEDC, type, serial, field(items, 6), field(items, 5), 1), response);
                }
            }
            else if (iCommand == 7)
            {
                // R07 carries the report type at [4] and the batch number at [5].
                setResponseValue(REPORTPAXTGATE.ReportType, field(items, 4), response);
                setResponseValue(REPORTPAXTGATE.SbatchNum, field(items, 5), response);
                // Twenty brands, each with an amount then a count. Items 6 to 45 go to the 40
                // consecutive members from VisaAmount to SinclairCount, so that run must stay
                // contiguous in the enum. Unlike setGroup, absent fields are assigned "".
                for (int i = 0; i < 40; i++)
                {
                    setResponseValue(REPORTPAXTGATE.VisaAmount + i, field(items, 6 + i), response);
                }
            }
            else if (iCommand == 3 || iCommand == 5 || iCommand == 13)
            {
                setResponseValue(REPORTPAXTGATE.TotalRecord, field(items, 4), response);
                setResponseValue(REPORTPAXTGATE.RecordNumber, field(items, 5), response);
                // Sub-field 3 goes to Line, which stores nothing. Sub-field 5 goes through
                // SbatchNum to resp.BatchNum.
                setGroup(new REPORTPAXTGATE[] { REPORTPAXTGATE.HostCode, REPORTPAXTGATE.HostResponse, REPORTPAXTGATE.AuthCode, REPORTPAXTGATE.Line, REPORTPAXTGATE.HostTraceNum, REPORTPAXTGATE.SbatchNum }, field(items, 6), response);
                // Copied right after the host group. A later MESSAGE key in the additional
                // information can still replace it.
                response.Message = response.HostResponse;
                // An unknown EDC code is stored as "".
                setResponseValue(REPORTPAXTGATE.EDCType, edcpax2tgate(field(items, 7)), response);
                // An empty payment type is skipped so it is not parsed, since parsing it would log
                // a format error.
                if (field(items, 8) != "")
                {
                    setResponseValue(REPORTPAXTGATE.PaymentType, paymenttypepax2tgate(field(items, 8)), response);
                }
                if (field(items, 9) != "")
                {
                    setResponseValue(REPORTPAXTGATE.OrigPaymentType, paymenttypepax2tgate(field(items, 9)), response);
                }
                // AmountDue, TipAmount, CashBackAmout, MerchantFee and TaxAmount are matched by
                // position but stored nowhere.
                setGroup(new REPORTPAXTGATE[] { REPORTPAXTGATE.ApprovedAmount, REPORTPAXTGATE.AmountDue, REPORTPAXTGATE.TipAmount, REPORTPAXTGATE.CashBackAmout, REPORTPAXTGATE.MerchantFee, REPORTPAXTGATE.TaxAmount, REPORTPAXTGATE.RemainingBalance, REPORTPAXTGATE.ExtraBalance }, field(items, 10), response);
                // PLEntryMode, ExpDate, EBTType, VoucherNum, NewAccountNo and PLNameOnCard are not
                // stored. Their positions keep the later sub-fields aligned.
                setGroup(new REPORTPAXTGATE[] { REPORTPAXTGATE.BogusAccountNum, REPORTPAXTGATE.PLEntryMode, REPORTPAXTGATE.ExpDate, REPORTPAXTGATE.EBTType, REPORTPAXTGATE.VoucherNum, REPORTPAXTGATE.NewAccountNo, REPORTPAXTGATE.CardType, REPORTPAXTGATE.PLNameOnCard, REPORTPAXTGATE.CvResponse }, field(items, 11), response);
                setGroup(new REPORTPAXTGATE[] { REPORTPAXTGATE.RefNum, REPORTPAXTGATE.ECRRefNum, REPORTPAXTGATE.Timestamp, REPORTPAXTGATE.InvNum }, field(items, 12), response);
                setGroup(new REPORTPAXTGATE[] { REPORTPAXTGATE.ClerkID, REPORTPAXTGATE.ShiftID }, field(items, 13), response);
                // Fields 14 and 15 are not read. Items are KEY=VALUE, separated by 0x1F. Unlike
                // the payment reply, keys are not upper-cased or aliased, and no signature is
                // saved.
                foreach (string item in field(items, 16).Split((char)0x1F))
                {
                    int eq = item.IndexOf('=');
                    // Skips items with no '=', or with nothing before it.
                    if (eq <= 0)
                    {
                        continue;
                    }
                    // The key is trimmed. The value is kept as sent, including any further '='.
                    string key = item.Substring(0, eq).Trim(), value = item.Substring(eq + 1);
                    REPORTPAXTGATE reportItem;
                    // Compared upper-cased, so any casing of ADDLRSPDATA matches.
                    if (key.ToUpper() == "ADDLRSPDATA")
                    {
                        response.AddlRspData = AssignValuesToAddlRspData(value);
                    }
                    else if (Enum.TryParse(key, true, out reportItem) && !char.IsDigit(key[0]))
                    {
                        // Enum.TryParse accepts numeric strings, hence the digit check before it.
                        // A key that trims to "" fails TryParse, so key[0] is never read.
                        setResponseValue(reportItem, value, response);
                    }
                    else if (!common.setByName(new object[] { response.ReportTransInfo, response.ReportEmvTag, response.Restaurant, response.MultiMerchant, response.FleetCard }, key, value))
                    {
                        // The tag uses the trimmed key in its original case.
                        response.ExtData += "<" + key + ">" + value + "</" + key + ">";
                    }
                }
            }
            return 0;
        }
      }
}
