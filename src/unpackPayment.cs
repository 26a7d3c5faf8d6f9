/*
 * Turns a payment reply, given as string items whose command starts with 'T', into a
 * PaymentResponse. unpack fills the result code and text, then reads US-separated group fields. In
 * each group the int tables map sub-fields by position to PAYPAXTGATE items. Which groups follow
 * the amount group depends on iCommand, and the field after the last group holds KEY=VALUE
 * additional information handled by setAdditional. setItem is the common sink: it stores a value
 * on its property through setResponseValue, and copies items without a property into ExtData as
 * <Name>value</Name> tags, taking the names from slItemNames. A SIGNDATA item is written to a file
 * by saveSig and converted to PNG.
 */
using System;
using System.IO;

namespace POSLink
{
	internal class unpackPayment
	{
		/// <summary>
		/// Each value is an index into slItemNames and is the number the group tables hold. The
		/// member names also match the slItemNames entries and are what setAdditional parses keys
		/// against, so a new member needs a matching name at the same index and a larger
		/// slItemNames.
		/// </summary>
		private enum PAYPAXTGATE
		{
			AuthCode = 0,
			ApprovedAmount = 1,
			AvsResponse = 2,
			BogusAccountNum = 3,
			CardType = 4,
			CvResponse = 5,
			HostCode = 6,
			HostResponse = 7,
			Message = 8,
			RefNum = 9,
			RawResponse = 10,
			RemainingBalance = 11,
			ExtraBalance = 12,
			RequestedAmount = 13,
			ResultCode = 14,
			ResultTxt = 15,
			Timestamp = 16,
			SignatureResponse = 17,
			PLCardPresent = 18,
			PLStreet = 19,
			PLEntryMode = 20,
			PLNameOnCard = 21,
			PLZip = 22,
			PLPONumber = 23,
			PLCustCode = 24,
			AmountDue = 25,
			TipAmount = 26,
			CashBackAmout = 27,
			MerchantFee = 28,
			TaxAmount = 29,
			ExpDate = 30,
			EBTFoodStampVoucher = 31,
			EBTType = 32,
			VoucherNum = 33,
			NewAccountNo = 34,
			CVVMessage = 35,
			CheckSaleType = 36,
			CheckRoutingNum = 37,
			CheckNum = 38,
			CheckType = 39,
			CheckIDType = 40,
			CheckIDValue = 41,
			Birth = 42,
			PhoneNum = 43,
			ECRRefNum = 44,
			AVSMessgae = 45,
			TaxExempt = 46,
			TaxExemptID = 47,
			MerchantTaxID = 48,
			DestinationZipCode = 49,
			ProductDescription = 50,
			MOTOECommerceMode = 51,
			MOTOECommerceTransType = 52,
			ECommerceSecureType = 53,
			MOTOECommerceOrderNum = 54,
			Installments = 55,
			CurrentInstallment = 56,
			HostTraceNum = 57,
			BatchNum = 58,
			TableNum = 59,
			GuestNum = 60,
			TicketNum = 61,
			InvNum = 62,
			TransactionIdentifier = 63,
			ZipCode = 64,
			Address1 = 65,
			Address2 = 66,
			ServiceFee = 67,
			VASCode = 68,
			VASData = 69,
			NDEFData = 70,
			TORRecordType = 71,
			TORReversalTimeStamp = 72,
			TORHostResponseCode = 73,
			TORHostResponseMessage = 74,
			TORHostReferenceNumber = 75,
			TORGatewayTransId = 76,
			TOROrigAmount = 77,
			TORMaskedPAN = 78,
			TORBatchNo = 79,
			TORReversalAuthCode = 80,
			TOROrigTransType = 81,
			TOROrigTransDateTime = 82,
			TOROrigTransAuthCode = 83,
			TransactionIntegrityClass = 84,
			TransactionRemainingAmount = 85,
			GiftCardType = 86,
			DebitAccountType = 87,
			GatewayTransactionID = 88,
			HostDetailedMessage = 89,
			RetrievalReferenceNumber = 90,
			EDCType = 91,
			MaskedPAN = 92,
			Track1Data = 93,
			Track2Data = 94,
			Track3Data = 95,
			PaymentService2000 = 96,
			AuthorizationResponse = 97,
			IssuerResponseCode = 98,
			ApprovedTipAmount = 99,
			ApprovedCashBackAmount = 100,
			ApprovedMerchantFee = 101,
			ApprovedTaxAmount = 102,
			ECRTransID = 103,
			PaymentAccountRefID = 104,
			HostTID = 105,
			HostTimeStamp = 106,
			HostAccount = 107,
			HostCardType = 108,
			CashBackAmount = 109
		};
		
		/// <summary>
		/// Item names indexed by PAYPAXTGATE value; the static constructor fills them once, and
		/// they serve as tag names in ExtData.
		/// </summary>
		private static string[] slItemNames;

		/// <summary>
		/// Stores one item on its PaymentResponse property or nested-object property. Cases that
		/// only break keep nothing here, and CashBackAmount has no case at all; setItem copies
		/// those listed in s_extItems into ExtData instead.
		/// </summary>
		private void setResponseValue(PAYPAXTGATE itemName, string itemValue, PaymentResponse resp)
		{
			int iCounter;
			string[] arrItemValue;
			
			switch(itemName)
			{
				case PAYPAXTGATE.AuthCode:
					resp.AuthCode = itemValue;
					break;
				case PAYPAXTGATE.ApprovedAmount:
					resp.ApprovedAmount = itemValue;
					break;
				case PAYPAXTGATE.AvsResponse:
					resp.AvsResponse = itemValue;
					break;
				case PAYPAXTGATE.BogusAccountNum:
					resp.BogusAccountNum = itemValue;
					break;
				case PAYPAXTGATE.CardType:
					resp.CardType = itemValue;
					break;
				case PAYPAXTGATE.CvResponse:
					resp.CvResponse = itemValue;
					break;
				case PAYPAXTGATE.HostCode:
					resp.HostCode = itemValue;
					break;
				case PAYPAXTGATE.HostResponse:
					resp.HostResponse = itemValue;
					break;
				case PAYPAXTGATE.Message:
					resp.Message = itemValue;
					break;
				case PAYPAXTGATE.RefNum:
					resp.RefNum = itemValue;
					break;
				case PAYPAXTGATE.RawResponse:
					resp.RawResponse = itemValue;
					break;
				case PAYPAXTGATE.RemainingBalance:
					resp.RemainingBalance = itemValue;
					break;
				case PAYPAXTGATE.ExtraBalance:
					resp.ExtraBalance = itemValue;
					break;
				case PAYPAXTGATE.RequestedAmount:
					resp.RequestedAmount = itemValue;
					break;
				case PAYPAXTGATE.ResultCode:
					resp.ResultCode = itemValue;
					break;
				case PAYPAXTGATE.ResultTxt:
					resp.ResultTxt = itemValue;
					break;
				case PAYPAXTGATE.Timestamp:
					resp.Timestamp = itemValue;
					break;
				case PAYPAXTGATE.SignatureResponse:
					break;
				case PAYPAXTGATE.PLCardPresent:
					break;
				case PAYPAXTGATE.PLStreet:
					break;
				case PAYPAXTGATE.PLEntryMode:
					break;
				case PAYPAXTGATE.PLNameOnCard:
					break;
				case PAYPAXTGATE.PLZip:
					break;
				case PAYPAXTGATE.PLPONumber:
					break;
				case PAYPAXTGATE.PLCustCode:
					break;
				case PAYPAXTGATE.AmountDue:
					break;
				case PAYPAXTGATE.TipAmount:
					break;
				case PAYPAXTGATE.CashBackAmout:
					break;
				case PAYPAXTGATE.MerchantFee:
					break;
				case PAYPAXTGATE.TaxAmount:
					break;
				case PAYPAXTGATE.ExpDate:
					break;
				case PAYPAXTGATE.EBTFoodStampVoucher:
					break;
				case PAYPAXTGATE.EBTType:
					break;
				case PAYPAXTGATE.VoucherNum:
					break;
				case PAYPAXTGATE.NewAccountNo:
					break;
				case PAYPAXTGATE.CVVMessage:
					break;
				case PAYPAXTGATE.CheckSaleType:
					break;
				case PAYPAXTGATE.CheckRoutingNum:
					break;
				case PAYPAXTGATE.CheckNum:
					break;
				case PAYPAXTGATE.CheckType:
					break;
				case PAYPAXTGATE.CheckIDType:
					break;
				case PAYPAXTGATE.CheckIDValue:
					break;
				case PAYPAXTGATE.Birth:
					break;
				case PAYPAXTGATE.PhoneNum:
					break;
				case PAYPAXTGATE.ECRRefNum:
					break;
				case PAYPAXTGATE.AVSMessgae:
					break;
				case PAYPAXTGATE.TaxExempt:
					break;
				case PAYPAXTGATE.TaxExemptID:
					break;
				case PAYPAXTGATE.MerchantTaxID:
					break;
				case PAYPAXTGATE.DestinationZipCode:
					break;
				case PAYPAXTGATE.ProductDescription:
					break;
				case PAYPAXTGATE.MOTOECommerceMode:
					break;
				case PAYPAXTGATE.MOTOECommerceTransType:
					break;
				case PAYPAXTGATE.ECommerceSecureType:
					break;
				case PAYPAXTGATE.MOTOECommerceOrderNum:
					break;
				case PAYPAXTGATE.Installments:
					break;
				case PAYPAXTGATE.CurrentInstallment:
					break;
				case PAYPAXTGATE.HostTraceNum:
					break;
				case PAYPAXTGATE.BatchNum:
					break;
				case PAYPAXTGATE.TableNum:
					break;
				case PAYPAXTGATE.GuestNum:
					break;
				case PAYPAXTGATE.TicketNum:
					break;
				case PAYPAXTGATE.InvNum:
					resp.InvNum = itemValue;
					break;
				case PAYPAXTGATE.TransactionIdentifier:
					break;
				case PAYPAXTGATE.ZipCode:
					break;
				case PAYPAXTGATE.Address1:
					break;
				case PAYPAXTGATE.Address2:
					break;
				case PAYPAXTGATE.ServiceFee:
					break;
				case PAYPAXTGATE.VASCode:
					resp.VASResponseInfo.VASCode = itemValue;
					break;
				case PAYPAXTGATE.VASData:
					// VAS data arrives as one US-separated field and is stored as an array, so
					// "a\x1Fb" gives {"a", "b"}.
					arrItemValue = itemValue.Split((char)0x1F);
					resp.VASResponseInfo.VASData = arrItemValue;
					break;
				case PAYPAXTGATE.NDEFData:
					resp.VASResponseInfo.NDEFData= itemValue;
					break;
				case PAYPAXTGATE.TORRecordType:
					resp.TORResponseInfo.RecordType = itemValue;
					break;
				case PAYPAXTGATE.TORReversalTimeStamp:
					resp.TORResponseInfo.ReversalTimeStamp = itemValue;
					break;
				case PAYPAXTGATE.TORHostResponseCode:
					resp.TORResponseInfo.HostResponseCode = itemValue;
					break;
				case PAYPAXTGATE.TORHostResponseMessage:
					resp.TORResponseInfo.HostResponseMessage = itemValue;
					break;
				case PAYPAXTGATE.TORHostReferenceNumber:
					resp.TORResponseInfo.HostReferenceNumber = itemValue;
					break;
				case PAYPAXTGATE.TORGatewayTransId:
					resp.TORResponseInfo.GatewayTransId = itemValue;
					break;
				case PAYPAXTGATE.TOROrigAmount:
					resp.TORResponseInfo.OrigAmount = itemValue;
					break;
				case PAYPAXTGATE.TORMaskedPAN:
					resp.TORResponseInfo.MaskedPAN = itemValue;
					break;
				case PAYPAXTGATE.TORBatchNo:
					resp.TORResponseInfo.BatchNo = itemValue;
					break;
				case PAYPAXTGATE.TORReversalAuthCode:
					resp.TORResponseInfo.ReversalAuthCode= itemValue;
					break;
				case PAYPAXTGATE.TOROrigTransType:
					resp.TORResponseInfo.OrigTransType = itemValue;
					break;
				case PAYPAXTGATE.TOROrigTransDateTime:
					resp.TORResponseInfo.OrigTransDateTime = itemValue;
					break;
				case PAYPAXTGATE.TOROrigTransAuthCode:
					resp.TORResponseInfo.OrigTransAuthCode = itemValue;
					break;
				case PAYPAXTGATE.TransactionIntegrityClass:
					resp.TransactionIntegrityClass = itemValue;
					break;
				case PAYPAXTGATE.TransactionRemainingAmount:
					resp.TransactionRemainingAmount = itemValue;
					break;
				case PAYPAXTGATE.GiftCardType:
					resp.GiftCardType = itemValue;
					break;
				case PAYPAXTGATE.DebitAccountType:
					resp.DebitAccountType = itemValue;
					break;
				case PAYPAXTGATE.GatewayTransactionID:
					resp.GatewayTransactionID = itemValue;
					break;
				case PAYPAXTGATE.HostDetailedMessage:
					resp.HostDetailedMessage= itemValue;
					break;
				case PAYPAXTGATE.RetrievalReferenceNumber:
					resp.RetrievalReferenceNumber= itemValue;
					break;
				case PAYPAXTGATE.EDCType:
					// Translates the code through the pairs in common.EDCTypeMap, replacing it
					// with a pair's second entry when it equals that pair's first. The loop does
					// not stop at a match, so a later pair whose first entry equals the new value
					// also applies. An unmatched code is kept as sent.
					for( iCounter=0; iCounter < common.EDCTypeMap.Length; iCounter++)
					{
						if(itemValue == common.EDCTypeMap[iCounter][0])
						{
							itemValue = common.EDCTypeMap[iCounter][1];
						}
					}
					resp.EDCType = itemValue;
					break;
				case PAYPAXTGATE.MaskedPAN:
					resp.MaskedPAN= itemValue;
					break;
				case PAYPAXTGATE.Track1Data:
					// Track data is set only while it is still empty, so the first non-empty value
					// received wins over later ones.
					if(String.IsNullOrEmpty(resp.Track1Data))
						resp.Track1Data = itemValue;
					break;
				case PAYPAXTGATE.Track2Data:
					if(String.IsNullOrEmpty(resp.Track2Data))
						resp.Track2Data = itemValue;
					break;
				case PAYPAXTGATE.Track3Data:
					if(String.IsNullOrEmpty(resp.Track3Data))
						resp.Track3Data = itemValue;
					break;	
				case PAYPAXTGATE.PaymentService2000:
					resp.PaymentService2000 = itemValue;
					break;
				case PAYPAXTGATE.AuthorizationResponse:
					resp.AuthorizationResponse = itemValue;
					break;
				case PAYPAXTGATE.IssuerResponseCode:
					resp.IssuerResponseCode = itemValue;
					break;
				case PAYPAXTGATE.ApprovedTipAmount:
					resp.ApprovedTipAmount = itemValue;
					break;
				case PAYPAXTGATE.ApprovedCashBackAmount:
					resp.ApprovedCashBackAmount = itemValue;
					break;
				case PAYPAXTGATE.ApprovedMerchantFee:
					resp.ApprovedMerchantFee = itemValue;
					break;
				case PAYPAXTGATE.ApprovedTaxAmount:
					resp.ApprovedTaxAmount = itemValue;
					break;
				case PAYPAXTGATE.ECRTransID:
					resp.ECRTransID = itemValue;
					break;
				case PAYPAXTGATE.PaymentAccountRefID:
					resp.PaymentAccountRefID = itemValue;
					break;
				case PAYPAXTGATE.HostTID:
					resp.HostCredentialRspInfo.HostTID = itemValue;
					break;
				case PAYPAXTGATE.HostTimeStamp:
					resp.HostTimeStamp = itemValue;
					break;
				case PAYPAXTGATE.HostAccount:
					resp.HostAccount = itemValue;
					break;
				case PAYPAXTGATE.HostCardType:
					resp.HostCardType = itemValue;
					break;
			}
		}

		/// <summary>
		/// Returns the trimmed name for an item, or an empty string for a value past the end of
		/// slItemNames.
		/// </summary>
		private string getItemName(PAYPAXTGATE itemName)
		{
			string strItemName = "";
			if ((int) itemName >= slItemNames.Length)
			{
				return strItemName;
			}
			strItemName = slItemNames[(int) itemName];
			return strItemName.Trim();
		}

		/// <summary>
		/// Writes the signature text as UTF-8 to a file named from the base name the caller passes
		/// in fileName, then converts it to a PNG with the same name plus ".PNG". An empty path
		/// puts the file under img\receipt, created as needed, and that relative path is reported.
		/// Otherwise path must already exist and the bare name is reported. Returns 0, or -997 when
		/// path is missing or the file cannot be created or written.
		/// </summary>
		private int saveSig(string path, string signature, ref string fileName)
		{
			
			Log log = new Log();
			int fileNameNo;
			FileStream sw = null;
			
			ManageRequest manageRequest = new ManageRequest();
			
			DirectoryInfo dirImg;
			DirectoryInfo dirReceipt;
			string baseFileName = null;
			string sigFileName;
			string pngFileName;
			
			if(path == "")
			{
				dirImg = new DirectoryInfo("img");
				dirReceipt = new DirectoryInfo("img\\receipt");
				if(!dirImg.Exists)
				{
					dirImg.Create();	
				}
				if(!dirReceipt.Exists)
				{
					dirReceipt.Create();
				}
				
				string tempFilename = "img\\receipt\\" + fileName;
                fileName = tempFilename;
                sigFileName = tempFilename;
                pngFileName = tempFilename + ".PNG";											
			}
			else
			{
				if(!Directory.Exists(path))
				{
					log.writeLog(0,"..\\..\\POSLinkSourceFiles\\unpackPayment.cpp",1074,
						"POSLink::unpackPayment::saveSig","The sig save path invalid");
					return -997;
				}
				string tempFileNameString = fileName;
				baseFileName = tempFileNameString;
				string convertFileName = Path.Combine(path,tempFileNameString);
				fileName = convertFileName;
				sigFileName = convertFileName;
				pngFileName = convertFileName + ".PNG";
			}
			// If the name is taken, name_0, name_1 and so on are tried until one is free, and the
			// bare name keeps the same suffix. For an empty path baseFileName is null, so its
			// suffixed copy is never reported.
			string tempFileNameFRs = fileName + "_";
			string convertFileNameFRs = baseFileName + "_";
			FileInfo fi = new System.IO.FileInfo(fileName);
			fileNameNo = 0;

			if(fi.Exists)
			{
				do
				{
					fileName = tempFileNameFRs + fileNameNo;
					baseFileName = convertFileNameFRs + fileNameNo;
					fi = new System.IO.FileInfo(fileName);
					fileNameNo ++;
				}while(fi.Exists);
				// The file and PNG names move to the suffixed name only after a collision;
				// otherwise they keep the names set above.
				sigFileName = fileName;
				pngFileName = fileName + ".PNG";
			}
			try
			{
				sw = fi.Create();
				
				byte[] contentBytes = (new System.Text.UTF8Encoding(true)).GetBytes(signature);

                sw.Write(contentBytes, 0, contentBytes.Length);

                sw.Close();

                if(path != "")
					fileName = baseFileName;
			}
			catch(Exception)
			{
				log.writeLog(0,"..\\..\\POSLinkSourceFiles\\unpackPayment.cpp",1115,
					"POSLink::unpackPayment::saveSig","The sig save path invalid");
				return -997;
			}

			manageRequest.ConvertSigToPic(sigFileName,"png",pngFileName);
			return 0;
		}

		/// <summary>
		/// Splits the additional response data on RS into up to 25 positional values; missing
		/// positions stay empty and extra ones are dropped. For example, "A\x1EB" sets ACI to "A"
		/// and TransID to "B" and leaves the other 23 properties empty.
		/// </summary>
		private AddlRspData AssignValuesToAddlRspData (string sAddlRspData)
		{
			string[] sDataArray;
			string[] ItemArray;
			AddlRspData sData = new AddlRspData();
			int i;

			sDataArray = new string[0];
			ItemArray = new string[25];

			for( i = 0; i < ItemArray.Length; i++)
				ItemArray[i] = "";
			// default the data

			if(!String.IsNullOrEmpty(sAddlRspData))
			{
				sDataArray = sAddlRspData.Split((char)0x1E);
				for(i = 0;i< sDataArray.Length && i < ItemArray.Length;i++)
				{
					ItemArray[i] = sDataArray[i];
				}
			}
			// Get the Data and Parse the same

			sData.ACI = ItemArray[0];
			sData.TransID = ItemArray[1];
			sData.CardLevelResult = ItemArray[2];
			sData.SourceReasonCode = ItemArray[3];
			sData.BankNetData = ItemArray[4];
			sData.POSEntryModeChg = ItemArray[5];
			sData.TranEditErrCode = ItemArray[6];
			sData.DiscProcCode = ItemArray[7];
			sData.DiscPOSEntry = ItemArray[8];
			sData.DiscRespCode = ItemArray[9];
			sData.POSData = ItemArray[10];
			sData.DiscTransQualifier = ItemArray[11];
			sData.DiscNRID = ItemArray[12];
			sData.TrnmsnDateTime = ItemArray[13];
			sData.OrigSTAN = ItemArray[14];
			sData.CVVErrorCode = ItemArray[15];
			sData.XCodeResp = ItemArray[16];
			sData.AthNtwkID = ItemArray[17];
			sData.TermEntryCapablt = ItemArray[18];
			sData.POSEntryMode = ItemArray[19];
			sData.ServCode = ItemArray[20];
			sData.SpendQInd = ItemArray[21];
			sData.WltID = ItemArray[22];
			sData.LocalDateTime = ItemArray[23];
			sData.EMVTags = ItemArray[24];
			return sData;
		}

		
		// Class constructor
		public unpackPayment()
		{
		}
		/// <summary>
		/// Fills the item names in PAYPAXTGATE order. Each index must hold the name of the enum
		/// member with that value, because getItemName looks names up by value.
		/// </summary>
		static unpackPayment()
		{
			slItemNames = new string[110];
			slItemNames[0] = "AuthCode";
			slItemNames[1] = "ApprovedAmount";
			slItemNames[2] = "AvsResponse";
			slItemNames[3] = "BogusAccountNum";
			slItemNames[4] = "CardType";
			slItemNames[5] = "CvResponse";
			slItemNames[6] = "HostCode";
			slItemNames[7] = "HostResponse";
			slItemNames[8] = "Message";
			slItemNames[9] = "RefNum";
			slItemNames[10] = "RawResponse";
			slItemNames[11] = "RemainingBalance";
			slItemNames[12] = "ExtraBalance";
			slItemNames[13] = "RequestedAmount";
			slItemNames[14] = "ResultCode";
			slItemNames[15] = "ResultTxt";
			slItemNames[16] = "Timestamp";
			slItemNames[17] = "SignatureResponse";
			slItemNames[18] = "PLCardPresent";
			slItemNames[19] = "PLStreet";
			slItemNames[20] = "PLEntryMode";
			slItemNames[21] = "PLNameOnCard";
			slItemNames[22] = "PLZip";
			slItemNames[23] = "PLPONumber";
			slItemNames[24] = "PLCustCode";
			slItemNames[25] = "AmountDue";
			slItemNames[26] = "TipAmount";
			slItemNames[27] = "CashBackAmout";
			slItemNames[28] = "MerchantFee";
			slItemNames[29] = "TaxAmount";
			slItemNames[30] = "ExpDate";
			slItemNames[31] = "EBTFoodStampVoucher";
			slItemNames[32] = "EBTType";
			slItemNames[33] = "VoucherNum";
			slItemNames[34] = "NewAccountNo";
			slItemNames[35] = "CVVMessage";
			slItemNames[36] = "CheckSaleType";
			slItemNames[37] = "CheckRoutingNum";
			slItemNames[38] = "CheckNum";
			slItemNames[39] = "CheckType";
			slItemNames[40] = "CheckIDType";
			slItemNames[41] = "CheckIDValue";
			slItemNames[42] = "Birth";
			slItemNames[43] = "PhoneNum";
			slItemNames[44] = "ECRRefNum";
			slItemNames[45] = "AVSMessgae";
			slItemNames[46] = "TaxExempt";
			slItemNames[47] = "TaxExemptID";
			slItemNames[48] = "MerchantTaxID";
			slItemNames[49] = "DestinationZipCode";
			slItemNames[50] = "ProductDescription";
			slItemNames[51] = "MOTOECommerceMode";
			slItemNames[52] = "MOTOECommerceTransType";
			slItemNames[53] = "ECommerceSecureType";
			slItemNames[54] = "MOTOECommerceOrderNum";
			slItemNames[55] = "Installments";
			slItemNames[56] = "CurrentInstallment";
			slItemNames[57] = "HostTraceNum";
			slItemNames[58] = "BatchNum";
			slItemNames[59] = "TableNum";
			slItemNames[60] = "GuestNum";
			slItemNames[61] = "TicketNum";
			slItemNames[62] = "InvNum";
			slItemNames[63] = "TransactionIdentifier";
			slItemNames[64] = "ZipCode";
			slItemNames[65] = "Address1";
			slItemNames[66] = "Address2";
			slItemNames[67] = "ServiceFee";
			slItemNames[68] = "VASCode";
			slItemNames[69] = "VASData";
			slItemNames[70] = "NDEFData";

			
			slItemNames[71] = "TORRecordType";
			slItemNames[72] = "TORReversalTimeStamp";
			slItemNames[73] = "TORHostResponseCode";
			slItemNames[74] = "TORHostResponseMessage";
			slItemNames[75] = "TORHostReferenceNumber";
			slItemNames[76] = "TORGatewayTransId";
			slItemNames[77] = "TOROrigAmount";
			slItemNames[78] = "TORMaskedPAN";
			slItemNames[79] = "TORBatchNo";
			slItemNames[80] = "TORReversalAuthCode";
			slItemNames[81] = "TOROrigTransType";
			slItemNames[82] = "TOROrigTransDateTime";
			slItemNames[83] = "TOROrigTransAuthCode";
			slItemNames[84] = "TransactionIntegrityClass";
			slItemNames[85] = "TransactionRemainingAmount";
			slItemNames[86] = "GiftCardType";
			slItemNames[87] = "DebitAccountType";
			slItemNames[88] = "GatewayTransactionID";
			slItemNames[89] = "HostDetailedMessage";
			slItemNames[90] = "RetrievalReferenceNumber";
			slItemNames[91] = "EDCType";
			slItemNames[92] = "MaskedPAN";
			slItemNames[93] = "Track1Data";
			slItemNames[94] = "Track2Data";
			slItemNames[95] = "Track3Data";
			slItemNames[96] = "PaymentService2000";
			slItemNames[97] = "AuthorizationResponse";
			slItemNames[98] = "IssuerResponseCode";
			slItemNames[99] = "ApprovedTipAmount";
			slItemNames[100] = "ApprovedCashBackAmount";
			slItemNames[101] = "ApprovedMerchantFee";
			slItemNames[102] = "ApprovedTaxAmount";
			slItemNames[103] = "ECRTransID";
			slItemNames[104] = "PaymentAccountRefID";
			slItemNames[105] = "HostTID";
			slItemNames[106] = "HostTimeStamp";
			slItemNames[107] = "HostAccount";
			slItemNames[108] = "HostCardType";
			slItemNames[109] = "CashBackAmount";
		}

		// The items of each reply group, in sub-field order; -1 skips a sub-field.
		private static int[] s_host = { 6, 7, 0, -1, 57, 58, 63, 88, 89, -1, -1, 98 };
		/// <summary>
		/// Each entry names the item for the sub-field at that position. For the amount group,
		/// "10\x1F\x1F2" sets ApprovedAmount to "10", skips the empty AmountDue in setItem, and
		/// adds a TipAmount tag to ExtData.
		/// </summary>
		private static int[] s_amount = { 1, 25, 26, 27, 28, 29, 11, 12 };
		/// <summary>
		/// The account group skips its sub-fields 1, 7, 10 and 11.
		/// </summary>
		private static int[] s_account = { 3, -1, 30, 32, 33, 34, 4, -1, 5, 35, -1, -1, 87 };
		private static int[] s_trace = { 9, 44, 16, 62, 96, 97, 103 };
		private static int[] s_avs = { 2, 45 };
		private static int[] s_commercial = { 23, 24, 46, 47, 48, 49, 50 };
		private static int[] s_moto = { 51, 52, 53, 54, 55, 56 };
		private static int[] s_check = { 36, 37, -1, 38, 39, 40, 41, 42, 43, 64 };
		// Items that PaymentResponse has no property for: they reach the caller in ExtData.
		private static int[] s_extItems = { 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 63, 64, 65, 66, 67, 109 };
		// Additional information keys whose property has another name.
		private static string[,] s_keyAlias = { { "SIGNSTATUS", "SignatureStatus" }, { "APPLAB", "AppLabel" }, { "APPPN", "AppPreferName" }, { "VALCODE", "ValidationCode" }, { "MM_ID", "Id" }, { "MM_NAME", "Name" }, { "TABLE", "TableNumber" }, { "GUEST", "GuestNumber" }, { "TICKET", "TicketNumber" } };

		/// <summary>
		/// Ignores empty values, so an empty sub-field never overwrites a value set earlier.
		/// Otherwise the value goes to its property, and an item listed in s_extItems is also
		/// appended to ExtData, so TipAmount "2" adds "&lt;TipAmount&gt;2&lt;/TipAmount&gt;". An
		/// item received twice is appended twice.
		/// </summary>
		private void setItem(PAYPAXTGATE item, string value, PaymentResponse resp)
		{
			if (value == "")
			{
				return;
			}
			setResponseValue(item, value, resp);
			if (Array.IndexOf(s_extItems, (int)item) >= 0)
			{
				resp.ExtData += "<" + getItemName(item) + ">" + value + "</" + getItemName(item) + ">";
			}
		}

		/// <summary>
		/// Splits a group field on US and hands each value to setItem by position. Values beyond
		/// the table are ignored, and a short field leaves the remaining items untouched.
		/// </summary>
		private void setGroup(int[] groupItems, string field, PaymentResponse resp)
		{
			string[] values = field.Split((char)0x1F);
			for (int i = 0; i < groupItems.Length && i < values.Length; i++)
			{
				if (groupItems[i] >= 0)
				{
					setItem((PAYPAXTGATE)groupItems[i], values[i], resp);
				}
			}
		}

		// A KEY=VALUE item of the additional information: a reply item, a property of a nested object, or ExtData.
		private int setAdditional(string key, string value, PaymentResponse resp, string sigSavePath)
		{
			PAYPAXTGATE item;
			// Keys arrive trimmed and upper-cased from unpack, so these comparisons and the alias
			// table use upper case.
			if (key == "ADDLRSPDATA")
			{
				resp.AddlRspData = AssignValuesToAddlRspData(value);
				return 0;
			}
			// The raw signature is kept, then saved under a name taken from the local time to the
			// second. saveSig's result is returned, so a failure makes unpack stop with -997.
			if (key == "SIGNDATA")
			{
				resp.SignData = value;
				string fileName = DateTime.Now.ToString("yyyyMMddHHmmss");
				int ret = saveSig(sigSavePath, value, ref fileName);
				resp.SigFileName = fileName;
				return ret;
			}
			// A key naming a reply item, in any case, goes through setItem. The digit check is
			// needed because Enum.TryParse also accepts numbers, so "5" would otherwise be taken
			// as CvResponse.
			if (Enum.TryParse(key, true, out item) && !char.IsDigit(key[0]))
			{
				setItem(item, value, resp);
				return 0;
			}
			string name = key;
			// Keys listed in s_keyAlias are renamed to the property name, for example TABLE to
			// TableNumber; other keys are looked up as sent.
			for (int i = 0; i < s_keyAlias.GetLength(0); i++)
			{
				if (s_keyAlias[i, 0] == key)
				{
					name = s_keyAlias[i, 1];
				}
			}
			// common.setByName is given the nested response objects. A key that none of them takes
			// is kept in ExtData under its original key rather than its alias.
			if (!common.setByName(new object[] { resp.PaymentTransInfo, resp.PaymentEmvTag, resp.Restaurant, resp.MultiMerchant, resp.FleetCard, resp.HostCredentialRspInfo }, name, value))
			{
				resp.ExtData += "<" + key + ">" + value + "</" + key + ">";
			}
			return 0;
		}

		// items: [0] command, [1] version, [2] response code, [3] response message, then the groups of the reply.
		public int unpack(int iCommand, string[] items, ref PaymentResponse response, int tenderType, string sigSavePath)
		{
			// A new response is built on every call, and ExtData starts empty so the tag appends
			// below have a string to extend; a -1 return still leaves this response to the caller.
			response = new PaymentResponse();
			response.ExtData = "";
			// Command, version, code and message are all required, and the command must be three
			// or more characters starting with 'T'.
			if (items.Length < 4 || items[0].Length < 3 || items[0][0] != 'T')
			{
				return -1;
			}
			setResponseValue(PAYPAXTGATE.ResultCode, items[2], response);
			setResponseValue(PAYPAXTGATE.ResultTxt, items[3], response);
			// Copies the first 14 items and pads with empty strings, so a reply that ends early
			// reads its missing groups as empty instead of indexing past the array; items past
			// index 13 are ignored.
			string[] fields = new string[14];
			for (int i = 0; i < fields.Length; i++)
			{
				fields[i] = i < items.Length ? items[i] : "";
			}
			setGroup(s_host, fields[4], response);
			// Message mirrors the host response. Host sub-field 3 is skipped by s_host and is read
			// here into PaymentTransInfo.HRef directly.
			response.Message = response.HostResponse;
			string[] host = fields[4].Split((char)0x1F);
			if (host.Length > 3)
			{
				response.PaymentTransInfo.HRef = host[3];
			}
			// The amount group is always field 6.
			setGroup(s_amount, fields[6], response);
			int[][] groups;
			int next;
			// The command picks which groups follow, in order, from field 7 onward. For 1, the
			// account, trace, AVS, commercial and MOTO groups fill fields 7 to 11 and the
			// additional information is field 12. For 13, the check and trace groups take fields 7
			// and 8 and the additional information is field 9.
			if (iCommand == 1)
			{
				groups = new int[][] { s_account, s_trace, s_avs, s_commercial, s_moto };
			}
			else if (iCommand == 11)
			{
				groups = new int[][] { s_trace };
			}
			else if (iCommand == 13)
			{
				groups = new int[][] { s_check, s_trace };
			}
			else
			{
				groups = new int[][] { s_account, s_trace };
			}
			for (next = 0; next < groups.Length; next++)
			{
				setGroup(groups[next], fields[7 + next], response);
			}
			// After the loop, next equals the number of groups, so this is the field right after
			// the last group: at most field 12, which lies within the padded array.
			foreach (string item in fields[7 + next].Split((char)0x1F))
			{
				int eq = item.IndexOf('=');
				// Items without '=' after their first character are skipped. Only a SIGNDATA save
				// failure returns a negative value, and it stops the loop at once, leaving later
				// items unread and the response partly filled.
				if (eq > 0 && setAdditional(item.Substring(0, eq).Trim().ToUpper(), item.Substring(eq + 1), response, sigSavePath) < 0)
				{
					return -997;
				}
			}
			return 0;
		}
	}
}
