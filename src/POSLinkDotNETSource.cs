/*
 * Builds framed request messages for a payment terminal from request objects, alongside
 * COM-visible result and payload holders, a serial-port wrapper and a 100 ms tick counter. The
 * payment, report and multiple-command packers each check the request's type codes first. They
 * then turn its fields into groups joined by US, join those groups with FS, pass the text through
 * common.makeFrame and append the frame to the caller's list, returning 0 on success or a negative
 * code. The payment and report packers store the request in a field that their helpers read, so
 * pack must set it before any helper runs. The multiple-command packer calls the payment, manage,
 * batch and report packers for each sub-request and nests their frames, base64-encoded, inside one
 * M00 frame.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;
using System.IO;
using System.IO.Ports;

namespace POSLink
{
    class packPayment
    {

        /// <summary>
        /// The request being packed. pack sets it before calling any helper, and the helpers read
        /// it without a null check.
        /// </summary>
        private PaymentRequest m_request;
        /// <summary>
        /// Holds -996 after any failed extended-data read. pack clears it at the start and tests it
        /// only once every group is built, so a failed read still lets the remaining groups be
        /// computed, but no frame is added.
        /// </summary>
        private int m_errorFlag;
        private string m_errorMsg;
        public packPayment()
        {
            m_request = null;
        }

        /// <summary>
        /// Gives one entry per tax detail: seven comma-separated values, with entries joined by
        /// '|'. For example, TaxType "1" and TaxAmount "200" with the rest empty become "1,200". A
        /// missing CommercialCard or TaxDetails array gives "".
        /// </summary>
        private string makeTaxDetail()
        {
            if (m_request.CommercialCard == null)
            {
                return "";
            }
            if (m_request.CommercialCard.TaxDetails == null)
            {
                return "";
            }
            string ret = "";
            for (int i = 0; i < m_request.CommercialCard.TaxDetails.Length; i++)
            {
                if (i != 0)
                {
                    ret += '|';
                }
                ret += m_request.CommercialCard.TaxDetails[i].TaxType;
                ret += ",";
                ret += m_request.CommercialCard.TaxDetails[i].TaxAmount;
                ret += ",";
                ret += m_request.CommercialCard.TaxDetails[i].TaxRate;
                ret += ",";
                ret += m_request.CommercialCard.TaxDetails[i].MerchantTaxID;
                ret += ",";
                ret += m_request.CommercialCard.TaxDetails[i].CustomerTaxID;
                ret += ",";
                ret += m_request.CommercialCard.TaxDetails[i].VATInvoiceNumber;
                ret += ",";
                ret += m_request.CommercialCard.TaxDetails[i].AlternateTaxID;
                // The trim runs on the whole accumulated string after each entry. It only removes
                // the commas this entry left at the end, because an earlier entry is followed by
                // '|' or non-comma text.
                ret = removeUnuseCOMMA(ret);
            }
            return ret;
        }

        /// <summary>
        /// Same layout as makeTaxDetail, but for one line item's tax details. An index outside
        /// LineItemDetails, or a missing array, gives "".
        /// </summary>
        private string makeTaxDetailForLineItemDetails(int index)
        {
            if (m_request.CommercialCard == null)
            {
                return "";
            }
            if (m_request.CommercialCard.LineItemDetails == null)
            {
                return "";
            }
            if ((index < 0) || (index > m_request.CommercialCard.LineItemDetails.Length - 1))
            {
                return "";
            }
            if (m_request.CommercialCard.LineItemDetails[index].TaxDetails == null)
            {
                return "";
            }
            if ((index >= 0) && (index <= m_request.CommercialCard.LineItemDetails.Length - 1))
            {
                string ret = "";
                for (int i = 0; i < m_request.CommercialCard.LineItemDetails[index].TaxDetails.Length; i++)
                {
                    if (i != 0)
                    {
                        ret += '|';
                    }
                    ret += m_request.CommercialCard.LineItemDetails[index].TaxDetails[i].TaxType;
                    ret += ",";
                    ret += m_request.CommercialCard.LineItemDetails[index].TaxDetails[i].TaxAmount;
                    ret += ",";
                    ret += m_request.CommercialCard.LineItemDetails[index].TaxDetails[i].TaxRate;
                    ret += ",";
                    ret += m_request.CommercialCard.LineItemDetails[index].TaxDetails[i].MerchantTaxID;
                    ret += ",";
                    ret += m_request.CommercialCard.LineItemDetails[index].TaxDetails[i].CustomerTaxID;
                    ret += ",";
                    ret += m_request.CommercialCard.LineItemDetails[index].TaxDetails[i].VATInvoiceNumber;
                    ret += ",";
                    ret += m_request.CommercialCard.LineItemDetails[index].TaxDetails[i].AlternateTaxID;
                    ret = removeUnuseCOMMA(ret);
                }
                return ret;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Each room rate becomes StayDuration,Amount,Tax with trailing empty values trimmed, so
        /// StayDuration "2" and Amount "150" with an empty Tax give "2,150". Rates are joined by
        /// '|'. Lodging itself is not checked here; makeAdditional calls this only inside its
        /// Lodging check.
        /// </summary>
        private string makeRoomRates()
        {
            if ((m_request.Lodging.RoomRates != null) && (m_request.Lodging.RoomRates.Length != 0))
            {
                string ret = "";
                for (int i = 0; i < m_request.Lodging.RoomRates.Length; i++)
                {
                    if (i != 0)
                    {
                        ret += '|';
                    }
                    ret += m_request.Lodging.RoomRates[i].StayDuration;
                    ret += ",";
                    ret += m_request.Lodging.RoomRates[i].Amount;
                    ret += ",";
                    ret += m_request.Lodging.RoomRates[i].Tax;
                    ret = removeUnuseCOMMA(ret);
                }
                return ret;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Same layout as makeRoomRates, using Type,Amount,Code per lodging item. It relies on the
        /// same Lodging check in makeAdditional.
        /// </summary>
        private string makeLodgingItems()
        {
            if ((m_request.Lodging.LodgingItems != null) && (m_request.Lodging.LodgingItems.Length != 0))
            {
                string ret = "";
                for (int i = 0; i < m_request.Lodging.LodgingItems.Length; i++)
                {
                    if (i != 0)
                    {
                        ret += '|';
                    }
                    ret += m_request.Lodging.LodgingItems[i].Type;
                    ret += ",";
                    ret += m_request.Lodging.LodgingItems[i].Amount;
                    ret += ",";
                    ret += m_request.Lodging.LodgingItems[i].Code;
                    ret = removeUnuseCOMMA(ret);
                }
                return ret;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Counts US characters backwards from the end and cuts them off, so "12" US US becomes
        /// "12" while a US between values stays. An empty string is returned unchanged.
        /// </summary>
        private string removeUnuseUS(string src)
        {
            int tail_blanks = 0;
            if (0 < src.Length)
            {
                int i = -1;
                while (src[src.Length + i] == (char)0x1f)
                {
                    tail_blanks++;
                    i--;
                    // Stops once every character has been counted, so a string made only of US
                    // returns "" instead of indexing before position 0.
                    if (tail_blanks >= src.Length)
                    {
                        break;
                    }
                }
            }
            return src.Substring(0, src.Length - tail_blanks);
        }
        /// <summary>
        /// Same backward trim as removeUnuseUS, for trailing commas: "1,200,," becomes "1,200".
        /// </summary>
        private string removeUnuseCOMMA(string src)
        {
            int tail_blanks = 0;
            if (0 < src.Length)
            {
                int i = -1;
                while (src[src.Length + i] == ',')
                {
                    tail_blanks++;
                    i--;
                    if (tail_blanks >= src.Length)
                    {
                        break;
                    }
                }
            }
            return src.Substring(0, src.Length - tail_blanks);
        }
        /// <summary>
        /// Same backward trim, for trailing RS characters. makeLineItems uses it to drop the RS
        /// after its last record.
        /// </summary>
        private string removeUnuseRS(string src)
        {
            int tail_blanks = 0;
            if (0 < src.Length)
            {
                int i = -1;
                while (src[src.Length + i] == (char)0x1e)
                {
                    tail_blanks++;
                    i--;
                    if (tail_blanks >= src.Length)
                    {
                        break;
                    }
                }
            }
            return src.Substring(0, src.Length - tail_blanks);
        }

        /// <summary>
        /// Builds ItemType,ExtraChargeAmount per item with entries joined by '|'. A null or empty
        /// array gives "", which addItem then leaves out.
        /// </summary>
        private string makeExtraChargeItems(ExtraChargeItem[] extraChargeItems)
        {
            if (extraChargeItems != null)
            {
                int j = extraChargeItems.Length;
                if (j != 0)
                {
                    string ret = "";
                    for (int i = 0; i < extraChargeItems.Length; i++)
                    {
                        if (i != 0)
                        {
                            ret += '|';
                        }
                        ret += extraChargeItems[i].ItemType;
                        ret += ",";
                        ret += extraChargeItems[i].ExtraChargeAmount;
                        // Inline copy of removeUnuseCOMMA: an item with ItemType "1" and an empty
                        // amount ends as "1" rather than "1,".
                        int tail_blanks = 0;
                        if (0 < ret.Length)
                        {
                            int k = -1;
                            while (ret[ret.Length + k] == ',')
                            {
                                tail_blanks++;
                                k--;
                                if (tail_blanks >= ret.Length)
                                {
                                    break;
                                }
                            }
                        }
                        ret = ret.Substring(0, ret.Length - tail_blanks);
                    }
                    return ret;
                }
            }
            return "";
        }

        /// <summary>
        /// Picks the EBT sub-type letter from the tender. TenderType 5 gives "C". TenderType 4
        /// gives "V" when the EBTFoodStampVoucher extended value is "T", otherwise "F". Any other
        /// tender gives "".
        /// </summary>
        private string getEBTtype()
        {
            string ret, ext;
            ret = "";
            ext = "";
            if (m_request.TenderType == 5)
            {
                ret = "C";
            }
            else if (m_request.TenderType == 4)
            {
                if (common.readFromExt(m_request.ExtData, "EBTFoodStampVoucher", ref ext) < 0)
                {
                    m_errorFlag = -996;
                    return "";

                }
                if (ext == "T")
                {
                    ret = "V";
                }
                else
                {
                    ret = "F";
                }
            }
            else if (m_request.TenderType == 9)
            {
                // For TenderType 9, the EBTType extended value is used as given. Any failed read
                // sets -996 and returns "", which pack turns into its error result.
                if (common.readFromExt(m_request.ExtData, "EBTType", ref ret) < 0)
                {
                    m_errorFlag = -996;
                    return "";
                }
                // With no EBTType, a voucher flag of "T" still yields "V". Otherwise the result
                // stays "" rather than defaulting to "F" as TenderType 4 does.
                if (ret == "")
                {
                    if (common.readFromExt(m_request.ExtData, "EBTFoodStampVoucher", ref ext) < 0)
                    {
                        m_errorFlag = -996;
                        return "";
                    }
                    if (ext == "T")
                    {
                        ret = "V";
                    }
                }
            }
            return ret;
        }

        // Command of each TenderType (slTender): ALL is no tender; EBT_FOODSTAMP, EBT_CASHBENEFIT and EBT share T04; CHECKCARDTYPE goes as a check.
        private static string[] s_tenderCommands = { "", "T00", "T02", "T12", "T04", "T04", "T06", "T08", "T10", "T04", "T12" };

        // The wire code of a TransType: its slTrans name's index in common.slPayment, or REDEEM 01, CAPTURE 04, REVERSAL 99.
        public static string getTransCode(int transType)
        {
            if (transType < 0 || transType >= common.slTrans.Length)
            {
                return "";
            }
            string name = common.slTrans[transType];
            // IndexOf returns -1 for a name that is not listed, and the test code > 0 also passes
            // over index 0, so both fall through to the fixed names below. A name found at index 2
            // gives "02" through the two-digit format, and one at index 16 gives "16". A name
            // matching none of the cases gives "", which pack reports as -999.
            int code = Array.IndexOf(common.slPayment, name);
            if (code > 0)
            {
                return code.ToString("00");
            }
            return name == "REDEEM" ? "01" : name == "CAPTURE" ? "04" : name == "REVERSAL" ? "99" : "";
        }

        /// <summary>
        /// Reads one extended-data value from ExtData. A failed read sets -996 but still returns
        /// whatever value was filled in, so callers can keep building groups and leave the error
        /// for pack to catch.
        /// </summary>
        private string ext(string name)
        {
            string value = "";
            if (common.readFromExt(m_request.ExtData, name, ref value) < 0)
            {
                m_errorFlag = -996;
            }
            return value;
        }

        /// <summary>
        /// Joins the values with US. Empty or null values keep their position as empty slots, so
        /// later values keep their index; only trailing empties are removed afterwards by
        /// removeUnuseUS.
        /// </summary>
        private static string group(params string[] items)
        {
            return string.Join("" + (char)0x1f, items);
        }

        /// <summary>
        /// Adds KEY=VALUE only for a non-empty value: TableNumber "5" adds "TABLE=5", while null or
        /// "" adds nothing. The additional group therefore lists only the fields that are set.
        /// </summary>
        private static void addItem(List<string> items, string key, string value)
        {
            if (!String.IsNullOrEmpty(value))
            {
                items.Add(key + "=" + value);
            }
        }

        /// <summary>
        /// Each line item becomes eleven fields joined by '^' followed by RS. The tenth field is
        /// that item's own tax details, which use ',' and '|' inside it.
        /// </summary>
        private string makeLineItems()
        {
            if (m_request.CommercialCard == null || m_request.CommercialCard.LineItemDetails == null)
            {
                return "";
            }
            string ret = "";
            for (int i = 0; i < m_request.CommercialCard.LineItemDetails.Length; i++)
            {
                LineItemDetail item = m_request.CommercialCard.LineItemDetails[i];
                // Empty fields keep their '^' slots, and they are not trimmed, so the receiver can
                // rely on the position of LineItemTotal.
                ret += string.Join("^", new string[] { item.ItemSequenceNumber, item.ProductCode, item.ItemCommodityCode, item.ItemDescription, item.ItemQuantity, item.ItemMeasurementUnit, item.ItemUnitPrice, item.ItemDiscountAmount, item.ItemDiscountRate, makeTaxDetailForLineItemDetails(i), item.LineItemTotal }) + (char)0x1e;
            }
            return removeUnuseRS(ret);
        }

        // The additional information group: KEY=VALUE items of the nested objects, joined by US.
        private string makeAdditional()
        {
            // Items are added in the order of the blocks below. Any nested object that is null
            // contributes no items.
            List<string> items = new List<string>();
            PaymentRequest r = m_request;
            if (r.Restaurant != null)
            {
                addItem(items, "TABLE", r.Restaurant.TableNumber);
                addItem(items, "GUEST", r.Restaurant.GuestNumber);
                addItem(items, "TICKET", r.Restaurant.TicketNumber);
            }
            if (r.HostGateway != null)
            {
                HostGateway h = r.HostGateway;
                // names and values are parallel arrays. The loop runs over names.Length, so a key
                // added here needs its value at the same position in values.
                string[] names = { "HREF", "GATEWAYID", "TOKENREQUEST", "TOKEN", "CARDTYPE", "PASSTHRUDATA", "RETURNREASON", "STATIONID", "GLOBALUID", "CUSTOMIZEDATA1", "CUSTOMIZEDATA2", "CUSTOMIZEDATA3", "EWICDISCOUNTAMOUNT", "TOKENSN" };
                string[] values = { h.HRef, h.GatewayId, h.TokenRequestFlag, h.Token, h.CardType, h.PassThruData, h.ReturnReason, h.StationId, h.GlobalUid, h.CustomizeData1, h.CustomizeData2, h.CustomizeData3, h.EwicDiscountAmount, h.TokenSerialNum };
                for (int i = 0; i < names.Length; i++)
                {
                    addItem(items, names[i], values[i]);
                }
            }
            if (r.TransactionBehavior != null)
            {
                TransactionBehavior t = r.TransactionBehavior;
                string[] names = { "SIGN", "TIPREQ", "SIGNUPLOAD", "REPORTSTATUS", "CARDTYPEBITMAP", "DISPROGPROMPTS", "GETSIGN", "ENTRYMODEBITMAP", "RECEIPTPRINT", "CPMODE", "DEBITNETWORK", "USERLANGUAGE", "ADDLRSPDATAREQUEST", "FORCECC", "FORCEFSA", "ACCESSIBILITYPINPAD", "TRANSPROMPTBITMAP", "COFINDICATOR", "COFINITIATOR", "GIFTCARDINDICATOR" };
                string[] values = { t.SignatureCaptureFlag, t.TipRequestFlag, t.SignatureUploadFlag, t.StatusReportFlag, t.AcceptedCardType, t.ProgramPromptsFlag, t.SignatureAcquireFlag, t.EntryMode, t.ReceiptPrintFlag, t.CardPresentMode, t.DebitNetwork, t.UserLanguage, t.AddlRspDataFlag, t.ForceCC, t.ForceFsa, t.AccessibilityPinPad, t.TransactionPromptBitmap, t.CofIndicator, t.CofInitiator, t.GiftCardIndicator };
                for (int i = 0; i < names.Length; i++)
                {
                    addItem(items, names[i], values[i]);
                }
            }
            if (r.Original != null)
            {
                Original o = r.Original;
                string[] names = { "ORIGTRANSDATE", "ORIGPAN", "ORIGEXPIRYDATE", "ORIGTRANSTIME", "ORIGSETTLEMENTDATE", "ORIGTRANSTYPE", "ORIGAMOUNT", "ORIGBATCHNO", "ORIGTRANSID" };
                string[] values = { o.TransDate, o.Pan, o.ExpiryDate, o.TransTime, o.SettlementDate, o.TransType, o.Amount, o.BatchNumber, o.TransId };
                for (int i = 0; i < names.Length; i++)
                {
                    addItem(items, names[i], values[i]);
                }
            }
            if (r.FleetCard != null)
            {
                FleetCard f = r.FleetCard;
                string[] names = { "ODOMETER", "VEHICLENO", "JOBNO", "DRIVERID", "EMPLOYEENO", "LICENSENO", "JOBID", "DEPARTMENTNO", "CUSTOMERDATA", "USERID", "VEHICLEID", "FLEETPROMPTCODE" };
                string[] values = { f.Odometer, f.VehicleNumber, f.JobNumber, f.DriverId, f.EmployeeNumber, f.LicenseNumber, f.JobId, f.DepartmentNumber, f.CustomerData, f.UserId, f.VehicleId, f.FleetPromptCode };
                for (int i = 0; i < names.Length; i++)
                {
                    addItem(items, names[i], values[i]);
                }
            }
            if (r.MultiMerchant != null)
            {
                addItem(items, "MM_ID", r.MultiMerchant.Id);
                addItem(items, "MM_NAME", r.MultiMerchant.Name);
            }
            if (r.Lodging != null)
            {
                Lodging l = r.Lodging;
                string[] names = { "ROOMNUMBER", "FOLIONUMBER", "ROOMRATES", "CHARGETYPE", "NOSHOWFLAG", "CHECKINDATE", "CHECKOUTDATE", "SPECIALPROGRAMCODE", "DEPARTUREADJUSTEDAMOUNT", "LODGINGITEMS" };
                // Both helpers run only inside this Lodging check, which is what lets them read
                // m_request.Lodging without testing it.
                string[] values = { l.RoomNumber, l.FolioNumber, makeRoomRates(), l.ChargeType, l.NoShowFlag, l.CheckInDate, l.CheckOutDate, l.SpecialProgramCode, l.DepartureAdjustedAmount, makeLodgingItems() };
                for (int i = 0; i < names.Length; i++)
                {
                    addItem(items, names[i], values[i]);
                }
            }
            if (r.AutoRentalInfo != null)
            {
                addItem(items, "EXTRACHARGEITEMS", makeExtraChargeItems(r.AutoRentalInfo.ExtraChargeItems));
            }
            if (r.HostCredentialInfo != null)
            {
                addItem(items, "MID", r.HostCredentialInfo.MID);
                addItem(items, "SERVICEUSER", r.HostCredentialInfo.ServiceUser);
                addItem(items, "SERVICEPASSWORD", r.HostCredentialInfo.ServicePassword);
            }
            // Top-level request fields come last and follow the same rule of leaving out empty
            // values.
            addItem(items, "SERVICEFEE", r.ServiceFee);
            addItem(items, "CVVBYPASSREASON", r.CVVBypassReason);
            addItem(items, "GIFTCARDTYPE", r.GiftCardType);
            addItem(items, "GIFTTENDERTYPE", r.GiftTenderType);
            addItem(items, "CONTINUOUSSCREEN", r.ContinuousScreen);
            addItem(items, "POSECHODATA", r.POSEchoData);
            return group(items.ToArray());
        }

        // One T frame: command, version, trans code, then the groups of the tender.
        public int pack(PaymentRequest request, ref List<string> packs)
        {
            // Must be set before any helper runs, since every helper reads m_request.
            m_request = request;
            // Clears any -996 left over from an earlier call on this instance.
            m_errorFlag = 0;
            // Codes: -1002 when the tender is unset, -1001 when the transaction type is unset, and
            // -1000 when the tender has no command (including ALL at index 0 and values outside
            // the table).
            if (request.TenderType == -1)
            {
                return -1002;
            }
            if (request.TransType == -1)
            {
                return -1001;
            }
            if (request.TenderType < 0 || request.TenderType >= s_tenderCommands.Length || s_tenderCommands[request.TenderType] == "")
            {
                return -1000;
            }
            string command = s_tenderCommands[request.TenderType];
            string transCode = getTransCode(request.TransType);
            if (transCode == "")
            {
                return -999;
            }
            // Example: Amount "100" with the other amounts empty gives "100" once the trailing US
            // are trimmed. An empty Amount with TipAmt "5" keeps a leading empty slot, giving US
            // "5".
            string amount = removeUnuseUS(group(request.Amount, request.TipAmt, request.CashBackAmt, request.SurchargeAmt, request.TaxAmt, request.FuelAmt));
            // The first three account values are always sent empty; only the EBT type, voucher
            // number and ForceDuplicate carry data.
            string account = removeUnuseUS(group("", "", "", getEBTtype(), ext("VoucherNum"), request.TransactionBehavior == null ? "" : request.TransactionBehavior.ForceDuplicate));
            // A null Original is replaced by a new Original, so the trace group reads that
            // object's default field values instead of failing on null.
            Original original = request.Original ?? new Original();
            string trace = removeUnuseUS(group(request.ECRRefNum, request.InvNum, request.AuthCode, request.OrigRefNum, "", request.ECRTransID, request.OrigECRRefNum, original.PaymentService2000, original.AuthorizationResponse, request.OrigTraceNum, original.TransactionIdentifier));
            string avs = removeUnuseUS(group(request.Zip, request.Street, request.Street2));
            string cashier = removeUnuseUS(group(request.ClerkID, request.ServerID));
            CommercialCard c = request.CommercialCard ?? new CommercialCard();
            // A non-empty request-level PONum takes precedence over the commercial card's
            // PONumber.
            string commercial = removeUnuseUS(group(request.PONum != "" ? request.PONum : c.PONumber, c.CustomerCode, c.TaxExempt, c.TaxExemptID, c.MerchantTaxID, c.DestinationZipCode, c.ProductDescription, c.ShipFromZipCode, c.DestinationCountryCode, makeTaxDetail(), c.SummaryCommodityCode, c.DiscountAmount, c.FreightAmount, c.DutyAmount, c.OrderDate, makeLineItems(), c.ShippingCompany, c.ShippingTrackingNumber, c.AdditionalFees));
            // The MOTO and check groups, with their extended-data reads, are built for every
            // tender, so a failed read there returns -996 even when the chosen command never sends
            // that group.
            string moto = removeUnuseUS(group(ext("MOTOECommerceMode"), ext("MOTOECommerceTransType"), ext("ECommerceSecureType"), ext("MOTOECommerceOrderNum"), ext("Installments"), ext("CurrentInstallment")));
            string check = removeUnuseUS(group(ext("CheckSaleType"), ext("CheckRoutingNum"), ext("CheckAccountNum"), ext("CheckNum"), ext("CheckType"), ext("CheckIDType"), ext("CheckIDValue"), ext("Birth"), ext("PhoneNum"), ext("ZipCode")));
            string additional = makeAdditional();
            if (m_errorFlag < 0)
            {
                return m_errorFlag;
            }
            string[] fields;
            // The field layout depends on the command. T00 sends every group. T10 drops the
            // account group. T12 sends the check group in place of the account group. Every other
            // command sends amount, account, trace, cashier and additional.
            if (command == "T00")
            {
                fields = new string[] { command, common.PROTOCOLVERSION, transCode, amount, account, trace, avs, cashier, commercial, moto, additional };
            }
            else if (command == "T10")
            {
                fields = new string[] { command, common.PROTOCOLVERSION, transCode, amount, trace, cashier, additional };
            }
            else if (command == "T12")
            {
                fields = new string[] { command, common.PROTOCOLVERSION, transCode, amount, check, trace, cashier, additional };
            }
            else
            {
                fields = new string[] { command, common.PROTOCOLVERSION, transCode, amount, account, trace, cashier, additional };
            }
            // Fields are joined with FS, and exactly one frame is appended on success.
            packs.Add(common.makeFrame(string.Join("" + (char)common.FS, fields)));
            return 0;
        }
    }
}


namespace POSLink
{
    class packReport
    {
        /// <summary>
        /// The report request being packed. pack sets it before getEDCType and getCardType read it.
        /// </summary>
        private ReportRequest m_request;
        private int m_errorFlag;

        public packReport()
        {
            m_request = null;
        }

        /// <summary>
        /// EDCType is a zero-based index into the table. Negative or too-large values send an empty
        /// field.
        /// </summary>
        private string getEDCType()
        {
            if ((m_request.EDCType >= 0) && (m_request.EDCType < common.slEDCpax2tgate_X.Length))
            {
                return common.slEDCpax2tgate_X[m_request.EDCType];
            }
            return "";
        }

        /// <summary>
        /// CardType is one-based: 1 selects the first entry of the table, and 0 or negative values
        /// send an empty field.
        /// </summary>
        private string getCardType()
        {
            if ((m_request.CardType > 0) && (m_request.CardType - 1 < common.slCardpax2tgate.Length))
            {
                return common.slCardpax2tgate[m_request.CardType - 1];
            }
            return "";
        }

        /// <summary>
        /// Same trailing-US trim as in packPayment. Here it is applied to the joined filter items.
        /// </summary>
        private string removeUnuseUS(string src)
        {
            int tail_blanks = 0;
            if (0 < src.Length)
            {
                int i = -1;
                while (src[src.Length + i] == (char)0x1f)
                {
                    tail_blanks++;
                    i--;
                    if (tail_blanks >= src.Length)
                    {
                        break;
                    }
                }
            }
            return src.Substring(0, src.Length - tail_blanks);
        }

        /// <summary>
        /// Indexed by TransType - 1, so TransType 1 gives R00 and 7 gives R12.
        /// </summary>
        private static string[] s_reportCommands = { "R00", "R02", "R04", "R06", "R08", "R10", "R12" };

        // R00, R06, R08: EDC type; R10: SAF indicator; R02, R04, R12: EDC type, payment type, card type, record number,
        // reference number, auth code, ECR reference number, then KEY=VALUE items of the other filters.
        public int pack(ReportRequest request, ref List<string> packs)
        {
            m_request = request;
            // -1001 when the type is unset (-1 or 0), and -999 for any other value outside 1 to 7.
            if (request.TransType == -1 || request.TransType == 0)
            {
                return -1001;
            }
            if (request.TransType < 1 || request.TransType > s_reportCommands.Length)
            {
                return -999;
            }
            string command = s_reportCommands[request.TransType - 1];
            List<string> fields = new List<string> { command, common.PROTOCOLVERSION };
            if (command == "R10")
            {
                fields.Add(request.SAFIndicator);
            }
            else if (command == "R02" || command == "R04" || command == "R12")
            {
                List<string> items = new List<string>();
                string[] names = { "MM_ID", "MM_NAME", "ECRTRANSID", "HREF", "GLOBALUID", "LASTTRANSACTION", "TRANSRESULTTYPE" };
                // Parallel arrays, as in packPayment.makeAdditional. A null MultiMerchant gives
                // empty values, and empty values are left out.
                string[] values = { request.MultiMerchant == null ? "" : request.MultiMerchant.Id, request.MultiMerchant == null ? "" : request.MultiMerchant.Name, request.ECRTransID, request.HRefNum, request.GlobalUid, request.LastTransaction, request.TransactionResultType };
                for (int i = 0; i < names.Length; i++)
                {
                    if (!String.IsNullOrEmpty(values[i]))
                    {
                        items.Add(names[i] + "=" + values[i]);
                    }
                }
                // PaymentType is turned into the same two-digit code a payment request would send.
                // PaymentType 0 or below sends an empty field.
                fields.AddRange(new string[] { getEDCType(), request.PaymentType > 0 ? packPayment.getTransCode(request.PaymentType) : "", getCardType(), request.RecordNum, request.RefNum, request.AuthCode, request.ECRRefNum, removeUnuseUS(string.Join("" + (char)0x1f, items.ToArray())) });
            }
            else
            {
                fields.Add(getEDCType());
            }
            // Unlike the payment groups, empty trailing fields are not trimmed here, so each
            // layout always has the same number of FS separators.
            packs.Add(common.makeFrame(string.Join("" + (char)common.FS, fields.ToArray())));
            return 0;
        }
    }
}

namespace POSLink
{
    class packMultipleCommands
    {
        /// <summary>
        /// The same sub-frames as the main packet, without base64. It has no leading "000", and ET
        /// is appended at the end. It is only complete after pack returns 0; an early error return
        /// can leave it half built.
        /// </summary>
        public string NoBase64Package;

        /// <summary>
        /// One entry per sub-request, in list position. pack recreates it on each call. Entries
        /// stay null for requests whose path is not checked.
        /// </summary>
        private string[] m_SigSavePath;

        public packMultipleCommands()
        {
        }

        /// <summary>
        /// An empty path is accepted and stored as "". A non-empty path must name an existing
        /// directory in which a file can be created and deleted; any failure returns -997 and
        /// stores nothing.
        /// </summary>
        private int verifyPath(string path, int index)
        {
            DirectoryInfo directory = null;
            if (path == "")
            {
                this.m_SigSavePath[index] = "";
                return 0;
            }
            // A bare drive such as "C:" becomes "C:\" so it names the drive root instead of the
            // current directory on that drive.
            if (path.EndsWith(":"))
            {
                path = path + @"\";
            }
            try
            {
                directory = new DirectoryInfo(path);
            }
            catch (Exception)
            {
                return -997;
            }
            if (!directory.Exists)
            {
                return -997;
            }
            try
            {
                // Write probe: creates and then deletes a file with a new GUID name, so a
                // directory that exists but cannot be written to still fails with -997.
                FileInfo file = new FileInfo(Path.Combine(path, Guid.NewGuid().ToString("N")));
                file.Create().Close();
                file.Delete();
            }
            catch (Exception)
            {
                return -997;
            }
            this.m_SigSavePath[index] = path;
            return 0;
        }

        // One packet "000" FS M00 FS version FS, then each sub-request's frame (STX ... ETX, no LRC) in base64, in list order.
        public int pack(MultipleCommandsRequest request, ref List<string> packs)
        {
            // Each element must be a payment, manage, batch or report request. Any other type
            // leaves ret at -1003 and stops packing.
            List<object> list = request.MultipleCommandsRequestList;
            m_SigSavePath = new string[list.Count];
            string fs = "" + (char)common.FS;
            string body = "000" + fs + "M00" + fs + common.PROTOCOLVERSION;
            NoBase64Package = "M00" + fs + common.PROTOCOLVERSION;
            for (int i = 0; i < list.Count; i++)
            {
                List<string> frames = new List<string>();
                int ret = -1003;
                if (list[i] is PaymentRequest)
                {
                    ret = new packPayment().pack((PaymentRequest)list[i], ref frames);
                    // The signature path is checked only after the payment packs successfully, so
                    // a pack error is returned unchanged.
                    ret = ret < 0 ? ret : verifyPath(((PaymentRequest)list[i]).SigSavePath, i);
                }
                else if (list[i] is ManageRequest)
                {
                    ManageRequest manage = (ManageRequest)list[i];
                    ret = new packManage().pack(manage, ref frames);
                    // For manage requests, the path is checked only when TransType is 5 or 27;
                    // other manage types keep their pack result.
                    ret = ret < 0 || (manage.TransType != 5 && manage.TransType != 27) ? ret : verifyPath(manage.SigSavePath, i);
                }
                else if (list[i] is BatchRequest)
                {
                    ret = new packBatch().pack((BatchRequest)list[i], ref frames);
                }
                else if (list[i] is ReportRequest)
                {
                    ret = new packReport().pack((ReportRequest)list[i], ref frames);
                }
                // The first failing sub-request aborts the whole packet, and nothing is added to
                // packs.
                if (ret < 0)
                {
                    return ret;
                }
                // Each sub-packer adds one frame. Its final character is cut off before nesting.
                string frame = frames[0].Substring(0, frames[0].Length - 1);
                // ISO-8859-1 maps each character from 0 to 255 to one byte, so the control
                // characters survive the base64 round trip unchanged.
                body += fs + Convert.ToBase64String(System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(frame));
                NoBase64Package += fs + frame;
            }
            NoBase64Package += (char)common.ET;
            // The whole M00 packet becomes a single frame in packs.
            packs.Add(common.makeFrame(body));
            return 0;
        }
    }
}

namespace POSLink
{
    [Guid("7AEEE407-B51E-4A4F-AFF4-62651DF22054"), ClassInterface(ClassInterfaceType.AutoDual)]
    public class PayloadRequest
    {
        /// <summary>
        /// Starts as "" rather than null.
        /// </summary>
        private string m_Payload;
        public PayloadRequest()
        {
            m_Payload = "";
        }

        public string Payload
        {
            get
            {
                return this.m_Payload;
            }
            set
            {
                this.m_Payload = value;
            }
        }
    }
}

namespace POSLink
{
    partial class packPayload
    {
        private PayloadRequest m_request;
        public packPayload()
        {
            m_request = null;
        }

        /// <summary>
        /// Wraps the single result of packEachType in a new list that replaces the caller's list,
        /// and always returns 0.
        /// </summary>
        private int packEachTypeAsArray(string type, ref List<string> eachTypes)
        {
            List<string> types = new List<string>();
            string eachtype = packEachType(type);
            types.Add(eachtype);
            eachTypes = types;
            return 0;
        }
    }
}

namespace POSLink
{
    [Guid("F1B10DF7-C875-489A-B253-5B1DFACEC7F8"), ClassInterface(ClassInterfaceType.AutoDual)]
    public class PayloadResponse
    {
        private string m_ResultCode;
        private string m_ResultTxt;
        private string m_Payload;
        public PayloadResponse()
        {
            // All three strings start as "" rather than null.
            string empty = "";
            m_ResultCode = empty;
            m_ResultTxt = empty;
            m_Payload = empty;
        }

        public string ResultCode
        {
            get
            {
                return this.m_ResultCode;
            }
            set
            {
                this.m_ResultCode = value;
            }
        }

        public string ResultTxt
        {
            get
            {
                return this.m_ResultTxt;
            }
            set
            {
                this.m_ResultTxt = value;
            }
        }

        public string Payload
        {
            get
            {
                return this.m_Payload;
            }
            set
            {
                this.m_Payload = value;
            }
        }
    }
}

namespace POSLink
{
    partial class ComAccess : IDisposable
    {
        private unsafe void* m_hCom;
        private unsafe _OVERLAPPED* m_ov;
        private unsafe char* m_lpszErrorMessage;
        /// <summary>
        /// Opens the port at once with baud rate 9600, the two control arguments 0, and 8 as the
        /// last argument.
        /// </summary>
        public unsafe ComAccess(sbyte* lpszPortNum)
        {
            Open(lpszPortNum, 9600, 0  /* COM XOFF_CONTROL */, 0 /* COM XON_CONTROL */, 8);
        }
        private void Release()
        {
            Close();
        }
        /// <summary>
        /// Converts the managed port name to an unmanaged string for the native overload and frees
        /// it once that call returns.
        /// </summary>
        public unsafe int Open(String mport, uint baudRate)
        {
            sbyte* lpszPortNum=common.ManagedString2UnmanagedString(mport);
            int retValue = Open(lpszPortNum, baudRate, 0/* COM XOFF_CONTROL */, 0 /* COM XON_CONTROL */, 8);
            common.DeleteUnmanagedString(lpszPortNum);
            return retValue;
        }
        /// <summary>
        /// An unmanaged copy of pdata serves as the read buffer for up to len bytes. pdata is then
        /// replaced by the bytes actually read, or becomes "" when none arrive, and the buffer is
        /// freed.
        /// </summary>
        public unsafe int ReadData(ref string pdata, int len)
        {
            uint read_len=0;
            sbyte* lpData = common.ManagedString2UnmanagedString(pdata);
            read_len = ReadData(lpData, (uint)len);
            pdata = "";
            if (read_len > 0)
            {
                pdata = pdata + new string(lpData, 0, (int)read_len);
            }
            common.DeleteUnmanagedString(lpData);
            return (int)read_len;
        }
        public unsafe sbyte* GetErrorMessage()
        {
            return (sbyte*)m_lpszErrorMessage;
        }
        /// <summary>
        /// Only the disposing path closes the port; a call with false does nothing here.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.Close();
            }
        }
        /// <summary>
        /// Closes the port and suppresses finalization, as in the standard dispose pattern.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

namespace POSLink
{
    [Guid("84992b35-554d-4170-9faa-749b2196747b"), ClassInterface(ClassInterfaceType.AutoDual)]
    public class ProcessTransResult
    {
        private ProcessTransResultCode m_resultCode;
        private string m_Msg;

        public ProcessTransResult()
        {
        }

        public void clear()
        {
        }

        public ProcessTransResultCode Code
        {
            get
            {
                return this.m_resultCode;
            }
            set
            {
                this.m_resultCode = value;
            }
        }

        public string Msg
        {
            get
            {
                return this.m_Msg;
            }
            set
            {
                this.m_Msg = value;
            }
        }
    }
}

namespace POSLink
{
    class tick
    {
        private int invokeCount;
        private int maxCount;
        /// <summary>
        /// Incremented once per timer callback, about every 100 ms.
        /// </summary>
        private int m_tick;

        public int ticks
        {
            get
            {
                return m_tick;
            }
            set
            {
                m_tick=value;
            }
        }
        public tick()
        {
            m_tick = 0;
        }

        /// <summary>
        /// Runs on a thread-pool thread for each timer tick.
        /// </summary>
        public void CheckStatus(Object stateInfo)
        {
            m_tick++;
        }
    }

    class MTimer
    {
        private tick statusChecker;
        private System.Threading.Timer stateTimer;
        /// <summary>
        /// The timer starts counting as soon as an MTimer is created.
        /// </summary>
        public MTimer()
        {
            AutoResetEvent autoEvent = new AutoResetEvent(false);
            statusChecker = new tick();

            // Create a timer that calls the CheckStatus procedure every 100 milliseconds.
            TimerCallback timerDelegate = new TimerCallback(statusChecker.CheckStatus);
            // A due time of 0 fires the first callback right away, then every 100 ms. The field
            // keeps a reference to the timer for the life of the MTimer.
            stateTimer = new System.Threading.Timer(timerDelegate, autoEvent, 0, 100);
        }
        /// <summary>
        /// Counts elapsed time in 100 ms units. Setting it to 0 and later reading 30 means about 3
        /// seconds have passed.
        /// </summary>
        public int ticks
        {
            get
            {
                return statusChecker.ticks;
            }
            set
            {
                statusChecker.ticks=value;
            }
        }
    }
}


namespace POSLink
{
    [Guid("99DF354D-4297-4680-ADB5-94F8D62090AA"), ClassInterface(ClassInterfaceType.AutoDual)]
    public class UploadStatus
    {
        public UploadStatus() { }
        /// <summary>
        /// Both codes start null, unlike PayloadResponse, and stay null until set.
        /// </summary>
        private string m_TerminalUploadErrorCode;
        private string m_POSLinkUploadErrorCode;
        
        public string TerminalUploadErrorCode
        {
            get { return this.m_TerminalUploadErrorCode; }
            set { this.m_TerminalUploadErrorCode = value; }
        }

        public string POSLinkUploadErrorCode
        {
            get { return this.m_POSLinkUploadErrorCode; }
            set { this.m_POSLinkUploadErrorCode = value; }
        }
    }
}
