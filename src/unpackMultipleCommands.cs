/*
 * Rebuilds the reply to a batch of several terminal commands. The first four items are kept as
 * text. Each later item is Base64-decoded to a Latin-1 frame, and that frame's fields are passed
 * to the payment, manage, batch or report unpacker named by the matching entry of the request's
 * StringList. Item i+4 pairs with request entry i, and each parsed sub-response is added to the
 * response list in that order. Before a payment or manage entry is unpacked, verifyPath checks
 * that request's signature folder and stores it in m_SigSavePath, which is then passed to the
 * sub-unpacker.
 */
using System;
using System.Text;
using System.IO;

namespace POSLink
{
    class unpackMultipleCommands
    {
        private const string SourceFileName = "..\\..\\POSLinkSourceFiles\\unpackMultipleCommands.cpp";

        /// <summary>
        /// Signature folder last accepted by verifyPath; empty when the request gave no path.
        /// verifyPath and the payment and manage unpack calls share it, so it is set just before
        /// each of those calls.
        /// </summary>
        private string m_SigSavePath;

        /// <summary>
        /// Text form of the whole decoded reply, rebuilt on every unpack call: items 0-3 as
        /// received, then each decoded frame, separated by FS. It is closed with ET only when
        /// unpack returns 0.
        /// </summary>
        public string Base64DecodeUnpack;

        public unpackMultipleCommands()
        {
            m_SigSavePath = "";
        }

        /// <summary>
        /// Returns 0 when every frame is unpacked and -1 at the first failure; on failure the
        /// response list and Base64DecodeUnpack keep whatever was built so far. A malformed Base64
        /// item is not caught here, so the exception reaches the caller. StringList and
        /// MultipleCommandsRequestList must have at least items.Length - 4 entries.
        /// </summary>
        public int unpack(string[] items, ref MultipleCommandsResponse response, MultipleCommandsRequest request)
        {
            Log log =new Log();
            int command;
            int i;

            string[] pResponseField;
	        string strTransType = null;
	        string strTenderType = null;
	        string strEDCType = null;
	        string strCardType = null;
	        string strManageTransType = null;
	        string strBatchTransType = null;
	        string strReportTransType = null;

            string strSpace = "_";


            Base64DecodeUnpack = "";

            // Fewer than four items are rejected before anything is parsed. With exactly four, the
            // loop runs zero times and only the header text plus ET is produced.
            if (items.Length < 4)
            {
                return -1;
            }

            // The caller's response is replaced before parsing, so its earlier contents are
            // discarded even if a later step fails.
            response =new MultipleCommandsResponse();

            byte[][] pBase64DecodeResponse = new byte[items.Length][];

            // Each header item is followed by FS, so the first decoded frame is already separated
            // from item 3.
            Base64DecodeUnpack += items[0];

            Base64DecodeUnpack += (char)common.FS;

            Base64DecodeUnpack += items[1];

            Base64DecodeUnpack += (char)common.FS;

            Base64DecodeUnpack += items[2];

            Base64DecodeUnpack += (char)common.FS;

            Base64DecodeUnpack += items[3];

            Base64DecodeUnpack += (char)common.FS;

            // i indexes both request lists and item i + 4; for 7 items it runs i = 0..2 over items
            // 4..6.
            for (i = 0; i < (items.Length - 4); i++)
            {
                pBase64DecodeResponse[i] = Convert.FromBase64String(items[i + 4]);

                byte[] byteIn=pBase64DecodeResponse[i];

                // A frame needs at least four bytes because the Substring below drops three
                // leading characters and one trailing character; with 3 bytes its length argument
                // would be -1.
                if (byteIn.Length < 4)
                {
                    return -1;
                }
                // ISO-8859-1 maps each byte to exactly one char, so the string length equals the
                // byte count checked above.
                string stringOut = System.Text.Encoding.GetEncoding("iso-8859-1").GetString(byteIn);

                Base64DecodeUnpack += stringOut;

                // Adds FS after every frame except the last (i == items.Length - 5); after the
                // last frame, ET is appended once the loop ends.
                if (i != (items.Length - 5))
                {
                    Base64DecodeUnpack += (char)common.FS;
                }

                // Keeps the characters between the first three and the final one; a 10-character
                // frame yields indexes 3 to 8, six characters, which are then split on FS into
                // fields.
                stringOut = stringOut.Substring(3, (stringOut.Length - 4));
                pResponseField = stringOut.Split((char)common.FS);

                string tempResult = pResponseField[0];

                // The first field needs at least three characters because its second and third
                // characters carry the command number.
                if (tempResult.Length < 3)
                {
                    return -1;
                }

                // For a first field of "X12", command becomes 12; non-numeric digits reject the
                // whole message.
                if (!Int32.TryParse(tempResult.Substring(1, 2), System.Globalization.NumberStyles.Integer, System.Globalization.NumberFormatInfo.CurrentInfo, out command))
                {
                    return -1;
                }

                // An entry whose type matches none of the four checks adds nothing to the response
                // list, and the loop moves to the next frame.
                if (request.StringList[i] == MultipleCommandsRequest.PaymentRequestType)
                {
                    unpackPayment paymentUnpack = new unpackPayment();

                    if (request.MultipleCommandsRequestList[i] != null)
                    {
                        PaymentRequest payRequest = (PaymentRequest)request.MultipleCommandsRequestList[i];
                        PaymentResponse payResponse =null;

                        // verifyPath runs first because it sets m_SigSavePath, which is passed to
                        // the payment unpacker below; an invalid folder stops the whole message.
                        if (verifyPath(payRequest.SigSavePath) < 0)
                        {
                            log.writeLog(0, SourceFileName, 94, "POSLink::unpackMultipleCommands::unpack", "The signature save path invalid");
                            return -1;
                        }
                        if (paymentUnpack.unpack(command, pResponseField, ref payResponse, payRequest.TenderType, m_SigSavePath) < 0)
                        {
                            log.writeLog(0, SourceFileName, 100, "POSLink::unpackMultipleCommands::unpack", "MultipleCommands unpack error.");
                            return -1;
                        }

                        // This block only builds log text. An exception in the name lookups or in
                        // reading payResponse is logged, and the response is still added to the
                        // list.
                        try
                        {

                            // Payment TransType is a zero-based index into slTrans; values outside
                            // the table are logged as a placeholder.
                            if (payRequest.TransType >= 0 && payRequest.TransType < common.slTrans.Length)
                            {
                                strTransType = common.slTrans[payRequest.TransType];
                            }
                            else
                            {
                                strTransType = "TransType(NULL)";
                            }

                            if (payRequest.TenderType >= 0 && payRequest.TenderType < common.slTender.Length)
                            {
                                strTenderType = common.slTender[payRequest.TenderType];
                            }
                            else
                            {
                                strTenderType = "TenderType(NULL)";
                            }
                            // Only the result code "000000" is logged as success; the response is
                            // kept in the list either way.
                            if (payResponse.ResultCode == "000000")
                            {
                                log.writeLog(1, SourceFileName, 117, "POSLink::unpackMultipleCommands::unpack", "Payment" + strSpace + strTenderType + strSpace + strTransType + " Success!");
                            }
                            else
                            {
                                log.writeLog(0, SourceFileName, 119, "POSLink::unpackMultipleCommands::unpack", "Payment" + strSpace + strTenderType + strSpace + strTransType + " Fail!,ResultTxt =" + payResponse.ResultTxt);
                            }
                        }
                        catch (Exception e)
                        {
                            log.writeLog(0, SourceFileName, 123, "POSLink::unpackMultipleCommands::unpack", "Array Bounds Error");
                        };

                        response.MultipleCommandsResponseList.Add(payResponse);
                    }
                    else
                    {
                        log.writeLog(0, SourceFileName, 130, "POSLink::unpackMultipleCommands::unpack", "Invalid ptr of PAYMENT REQUEST");
                        return -1;
                    }
                    // Skips the remaining type checks for this frame.
                    continue;
                }

                if (request.StringList[i] == MultipleCommandsRequest.ManageRequestType)
                {
                    unpackManage manageUnpack = new unpackManage();
                    if (request.MultipleCommandsRequestList[i] != null)
                    {
                        ManageRequest manageRequest = (ManageRequest)request.MultipleCommandsRequestList[i];
                        ManageResponse manageResponse =null;

                        // The ordering matches the payment case: the manage unpacker reads the
                        // m_SigSavePath set here.
                        if (verifyPath(manageRequest.SigSavePath) < 0)
                        {
                            log.writeLog(0, SourceFileName, 144, "POSLink::unpackMultipleCommands::unpack", "The signature save path invalid");
                            return -1;
                        }

                        Int32 returnCode = manageUnpack.unpack(command, pResponseField, ref manageResponse, m_SigSavePath);
                        if (returnCode < 0)
                        {
                            log.writeLog(0, SourceFileName, 150, "POSLink::unpackMultipleCommands::unpack", "unpack ManageResponse Error =" + returnCode);
                            return -1;
                        }

                        try
                        {

                            // Manage TransType is one-based, so 1 maps to slManageTrans[0] and 0
                            // gets the placeholder.
                            if (manageRequest.TransType >= 1 &&
                                manageRequest.TransType <= common.slManageTrans.Length)
                            {
                                strManageTransType = common.slManageTrans[manageRequest.TransType - 1];
                            }
                            else
                            {
                                strManageTransType = "TransType(NULL)";
                            }
                            // Here EDCType indexes slTender_x, not the slTender table used for
                            // batch entries.
                            if (manageRequest.EDCType >= 0 && manageRequest.EDCType < common.slTender_x.Length)
                            {
                                strTenderType = common.slTender_x[manageRequest.EDCType];
                            }
                            else
                            {
                                strTenderType = "EDCType(NULL)";
                            }

                            if (manageResponse.ResultCode == "000000")
                            {
                                log.writeLog(1, SourceFileName, 168, "POSLink::unpackMultipleCommands::unpack", "Manage" + strSpace + strManageTransType + strSpace + strTenderType + " Success!");
                            }
                            else
                            {
                                log.writeLog(0, SourceFileName, 170, "POSLink::unpackMultipleCommands::unpack", "Manage" + strSpace + strManageTransType + strSpace + strTenderType + " Fail!,ResultTxt =" + manageResponse.ResultTxt);
                            }
                        }
                        catch (Exception e)
                        {
                            log.writeLog(0, SourceFileName, 174, "POSLink::unpackMultipleCommands::unpack", "Array Bounds Error");
                        };

                        response.MultipleCommandsResponseList.Add(manageResponse);
                    }
                    else
                    {
                        log.writeLog(0, SourceFileName, 181, "POSLink::unpackMultipleCommands::unpack", "Invalid ptr of MANAGE REQUEST");
                        return -1;
                    }
                    continue;
                }

                if (request.StringList[i] == MultipleCommandsRequest.BatchRequestType)
                {
                    unpackBatch batchUnpack = new unpackBatch();
                    if (request.MultipleCommandsRequestList[i] != null)
                    {
                        BatchRequest batchRequest = (BatchRequest)request.MultipleCommandsRequestList[i];
                        BatchResponse batchResponse =null;

                        // Batch and report entries take no signature folder, so verifyPath is not
                        // called and m_SigSavePath keeps its previous value.
                        Int32 returnCode = batchUnpack.unpack(command, pResponseField, ref batchResponse);
                        if (returnCode < 0)
                        {
                            log.writeLog(0, SourceFileName, 195, "POSLink::unpackMultipleCommands::unpack", "unpack BatchResponse Error =" + returnCode);
                            return -1;
                        }


                        try
                        {
                            // One-based like the manage TransType: 2 maps to slBatchTrans[1].
                            if (batchRequest.TransType >= 1 &&
                                batchRequest.TransType <= common.slBatchTrans.Length)
                            {
                                strBatchTransType = common.slBatchTrans[batchRequest.TransType - 1];
                            }
                            else
                            {
                                strBatchTransType = "TransType(NULL)";
                            }

                            if (batchRequest.EDCType >= 0 && batchRequest.EDCType < common.slTender.Length)
                            {
                                strTenderType = common.slTender[batchRequest.EDCType];
                            }
                            else
                            {
                                strTenderType = "EDCType(NULL)";
                            }

                            if (batchResponse.ResultCode == "000000")
                            {
                                log.writeLog(1, SourceFileName, 214, "POSLink::unpackMultipleCommands::unpack", "Batch" + strSpace + strBatchTransType + strSpace + strTenderType + " Success!");
                            }
                            else
                            {
                                log.writeLog(0, SourceFileName, 216, "POSLink::unpackMultipleCommands::unpack", "Batch" + strSpace + strBatchTransType + strSpace + strTenderType + " Fail!,ResultTxt =" + batchResponse.ResultTxt);
                            }
                        }
                        catch (Exception e)
                        {
                            log.writeLog(0, SourceFileName, 220, "POSLink::unpackMultipleCommands::unpack", "Array Bounds Error");
                        };

                        response.MultipleCommandsResponseList.Add(batchResponse);
                    }
                    else
                    {
                        log.writeLog(0, SourceFileName, 227, "POSLink::unpackMultipleCommands::unpack", "Invalid ptr of BATCH REQUEST");
                        return -1;
                    }
                    continue;
                }
                if (request.StringList[i] == MultipleCommandsRequest.ReportRequestType)
                {
                    unpackReport reportUnpack = new unpackReport();
                    if (request.MultipleCommandsRequestList[i] != null)
                    {
                        ReportRequest reportRequest = (ReportRequest)request.MultipleCommandsRequestList[i];
                        ReportResponse reportResponse =null;

                        // The report unpacker also receives the request's EDCType.
                        Int32 returnCode = reportUnpack.unpack(command, pResponseField, ref reportResponse, reportRequest.EDCType);
                        if (returnCode < 0)
                        {
                            log.writeLog(0, SourceFileName, 241, "POSLink::unpackMultipleCommands::unpack", "unpack ReportResponse Error =" + returnCode);
                            return -1;
                        }
                        try
                        {

                            if (reportRequest.TransType >= 1 &&
                                reportRequest.TransType <= common.slReportTrans.Length)
                            {
                                strReportTransType = common.slReportTrans[reportRequest.TransType - 1];
                            }
                            else
                            {
                                strReportTransType = "TransType(NULL)";
                            }

                            if (reportRequest.EDCType >= 0 && reportRequest.EDCType < common.slTender_x.Length)
                            {
                                strEDCType = common.slTender_x[reportRequest.EDCType];
                            }
                            else
                            {
                                strEDCType = "EDCType(NULL)";
                            }

                            // CardType is one-based: 1 maps to slCardType[0].
                            if (reportRequest.CardType >= 1 && reportRequest.CardType <= common.slCardType.Length)
                            {
                                strCardType = common.slCardType[reportRequest.CardType - 1];
                            }
                            else
                            {
                                strCardType = "CardType(NULL)";
                            }

                            // PaymentType indexes slTrans without subtracting one, so 1 maps to
                            // slTrans[1] and 0 gets the placeholder.
                            if (reportRequest.PaymentType >= 1 &&
                                reportRequest.PaymentType < common.slTrans.Length)
                            {
                                strTransType = common.slTrans[reportRequest.PaymentType];
                            }
                            else
                            {
                                strTransType = "PaymentType(NULL)";
                            }

                            if (reportResponse.ResultCode == "000000")
                            {
                                log.writeLog(1, SourceFileName, 273, "POSLink::unpackMultipleCommands::unpack", "Report" + strSpace + strReportTransType + strSpace + strEDCType + strSpace + strCardType + strSpace + strTransType + " Succecss!");
                            }
                            else
                            {
                                log.writeLog(0, SourceFileName, 275, "POSLink::unpackMultipleCommands::unpack", "Report" + strSpace + strReportTransType + strSpace + strEDCType + strSpace + strCardType + strSpace + strTransType + " Fail!ResultTxt =" + reportResponse.ResultTxt);
                            }
                        }
                        catch (Exception e)
                        {
                            log.writeLog(0, SourceFileName, 279, "POSLink::unpackMultipleCommands::unpack", "Array Bounds Error");
                        };

                        response.MultipleCommandsResponseList.Add(reportResponse);
                    }
                    else
                    {
                        log.writeLog(0, SourceFileName, 286, "POSLink::unpackMultipleCommands::unpack", "Invalid ptr of REPORT REQUEST");
                        return -1;
                    }


                }

            }

            // ET is appended only on full success, so after any early return the text has no ET.
            Base64DecodeUnpack += (char)common.ET;

            return 0;

        }

        /// <summary>
        /// Returns 0 and stores the path in m_SigSavePath when the path is empty or names an
        /// existing writable folder. Otherwise it logs, returns -997 and leaves m_SigSavePath
        /// unchanged.
        /// </summary>
        private int verifyPath(string path)
        {
            Log log =new Log();
            FileInfo f;
            DirectoryInfo dir =null;

            // An empty path is accepted without checks and clears any folder kept from an earlier
            // entry.
            if (path == "")
            {
                this.m_SigSavePath = "";
                return 0;
            }

            // A bare drive such as "C:" gets a trailing backslash so it refers to the drive root;
            // the stored path keeps the added backslash.
            if (path.EndsWith(":"))
            {
                path += "\\";
            }

            try
            {
                // The DirectoryInfo constructor throws on a malformed path, for example one with
                // invalid characters, and that is reported as -997.
                dir = new DirectoryInfo(path);
            }
            catch (Exception ex)
            {
                log.writeLog(0, SourceFileName, 317, "POSLink::unpackMultipleCommands::verifyPath", "Path invalid");
                return -997;
            }
            
            if (dir.Exists == false)
            {
                log.writeLog(0, SourceFileName, 322, "POSLink::unpackMultipleCommands::verifyPath", "Path not exists");
                return -997;
            }

            try
            {
                // Writability is tested by creating and deleting a file named with a fresh GUID
                // (32 hex digits, no hyphens), so the name cannot clash with an existing file. Any
                // failure to create, close or delete returns -997.
                f = new FileInfo(Path.Combine(path, Guid.NewGuid().ToString("N")));
                f.Create().Close();
                f.Delete();
            }
            catch (Exception ex)
            {
                log.writeLog(0, SourceFileName, 338, "POSLink::unpackMultipleCommands::verifyPath", "The desticated folder are proctected");
                return -997;
            }

            this.m_SigSavePath = path;
            return 0;
        }
    }
}
