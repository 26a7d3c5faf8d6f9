/*
 * Turns a ManageRequest into one or more text frames. pack picks the command code from the
 * request's TransType and gathers that command's field values. The values come either from a fixed
 * table of member names read by reflection or, for the file upload command, from base64 chunks of
 * a file. The fields are joined with FS after the command and protocol version, trailing empty
 * fields are stripped, and each body is wrapped by common.makeFrame. The request is kept in
 * m_request for getEDCType, and the chunk size and offset must be set before readImageToArray
 * runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;


namespace POSLink
{
    class packManage
    {
        #region variable

        private ManageRequest m_request;
        private int m_errorFlag;
        private int m_packsize;
        private int m_offset;
        #endregion variable

        #region core
        #region constructor
        public packManage()
        {
            m_request = null;
        }
        #endregion constructor

        #region private function
        string getEDCType()
        {
            // Maps the numeric EDCType to its code by index; a negative or too-large value sends
            // an empty field instead of throwing.
            if ((m_request.EDCType < 0) || (m_request.EDCType >= common.slEDCpax2tgate_X.Length))
            {
                return "";
            }
            return common.slEDCpax2tgate_X[m_request.EDCType];
        }


        /// <summary>
        /// Returns 0 on success, -2 when the path is bad or the file or folder is missing, and -1
        /// on any other failure; packs is replaced by a new list in every case.
        /// </summary>
        int readImageToArray(string imagePath, ref List<string> packs)
        {
            FileStream aFile = null;

            packs = new List<string>();

            try
            {
                aFile = new FileStream(imagePath, FileMode.Open, FileAccess.Read);

                int packcnts;
                // The chunk count is the file length divided by m_packsize, rounded up. A
                // 9000-byte file with 4000-byte packs gives 3 chunks of 4000, 4000 and 1000 bytes,
                // and an empty file gives 0.
                if ((aFile.Length % m_packsize) == 0)
                {
                    packcnts = (int)aFile.Length / m_packsize;
                }
                else
                {
                    packcnts = (int)aFile.Length / m_packsize + 1;
                }

                for (int i = 0; i < packcnts; i++)
                {
                    int ireadsize = 0;
                    int isize = m_packsize;
                    byte[] readArray = new byte[isize];
                    byte[] trueArray;
                    string strpackval = "";

                    Array.Clear(readArray, 0, isize);

                    // Read from Offset into the array:
                    ireadsize = aFile.Read(readArray, 0, m_packsize);

                    // Read can return fewer bytes than asked, so only the bytes actually read are
                    // copied out; encoding the whole buffer would pad the last chunk with zeros.
                    trueArray = new byte[ireadsize];
                    Array.Clear(trueArray, 0, trueArray.Length);
                    Array.Copy(readArray, 0, trueArray, 0, ireadsize);

                    try
                    {
                        strpackval = Convert.ToBase64String(trueArray);
                    }
                    catch (System.ArgumentNullException)
                    {
                        aFile.Close();
                        return (-1);
                    }
                    packs.Add(strpackval);
                }

                aFile.Close();
            }
            catch (System.IO.PathTooLongException)
            {
                return (-2);
            }
            catch (System.ArgumentException)
            {
                return (-2);
            }
            catch (System.NotSupportedException)
            {
                return (-2);
            }
            catch (System.IO.FileNotFoundException)
            {
                return (-2);
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                return (-2);
            }
            catch (Exception)
            {
                return (-1);
            }


            return 0;
        }


        #region UStype
        /// <summary>
        /// Lets field values carry the unit separator (0x1f) by writing the literal text [US]; an
        /// empty string is returned unchanged.
        /// </summary>
        private string ReplaceUS(string temp)
        {
            if (temp == "")
            {
                return "";
            }
            return temp.Replace("[US]", char.ToString((char)0x1f));
        }

        private string removeUnuseUS(string src)
        {
            int cnt = 0;
            if (0 < src.Length)
            {
                int index = -1;
                // Walks back from the last character counting trailing unit separators. The cnt
                // check stops the walk when the whole string is separators, so such input comes
                // back empty instead of being indexed before its start.
                while (src[src.Length + index] == (char)0x1f)
                {
                    cnt += 1;
                    index += -1;
                    if (cnt >= src.Length)
                        break;
                }
            }
            return src.Substring(0, src.Length - cnt);
        }
        #endregion UStype

        /// <summary>
        /// Strips every trailing copy of separator. With FS as the separator, a body ending in a
        /// field followed by two FS comes back ending in that field, so empty trailing fields are
        /// not sent.
        /// </summary>
        private string removeUnuseString(string src, string separator)
        {
            string trueString;
            trueString = src;

            if (src.Length >= separator.Length)
            {
                while (true)
                {
                    int seplen;
                    seplen = trueString.Length - separator.Length;

                    if (trueString.LastIndexOf(separator) != seplen)
                    {
                        break;

                    }

                    trueString = trueString.Substring(0, trueString.Length - separator.Length);
                    if (trueString.Length < separator.Length)
                    {
                        break;
                    }
                }
            }

            return trueString;
        }
        #endregion private function
        #endregion core



        // The request fields of each command after the version, as ManageRequest members ("EDCType" sends the EDC code).
        private static Dictionary<string, string> s_requestFields = new Dictionary<string, string>
        {
            { "A02", "EDCType VarName VarName1 VarName2 VarName3 VarName4" },
            { "A04", "EDCType VarName VarValue VarName1 VarValue1 VarName2 VarValue2 VarName3 VarValue3 VarName4 VarValue4" },
            { "A06", "Title Button1 Button2 Button3 Button4 Timeout" },
            { "A10", "DisplayMessage1 Title DisplayMessage2 TopDown TaxLine TotalLine ImageName ImageDescription LineItemAction ItemIndex" },
            { "A20", "Upload HRefNum EDCType Timeout" },
            { "A22", "ImageName" },
            { "A24", "Title DisplayMessage1 DisplayMessage2" },
            { "A28", "AccountNumber EncryptionType KeySlot MinLength MaxLength NullPin PinAlgorithm Timeout EDCType" },
            { "A30", "MagneticSwipeEntryFlag ManualEntryFlag ContactlessEntryFlag ScannerEntryFlag ExpiryDatePrompt Timeout EncryptionFlag KeySlot MinAccountLength MaxAccountLength EDCType" },
            { "A36", "Title InputType MinLength MaxLength Timeout DefaultValue" },
            { "A38", "FileName" },
            { "A40", "Amount Timeout EDCType" },
            { "A46", "TagList EMVTLVType" },
            { "A48", "EMVTLVType EMVData" },
            { "A54", "SAFMode StartDateTime EndDateTime DurationInDays MaxNumber TotalCeilingAmount CeilingAmountPerCardType HALOPerCardType UploadMode AutoUploadIntervalTime DeleteSAFConfirmation" },
            { "A56", "Title Text Button1 Button1Color Button2 Button2Color Button3 Button3Color Timeout Button1Key Button2Key Button3Key EnableHardKey HardKeyList SignatureBox ContinuousScreen BarcodeType BarcodeData InputTextTitle ShowInputText InputType MinLength MaxLength" },
            { "A72", "GoogleSmartTap.GoogleSmartTapCAP GoogleSmartTap.CollectID GoogleSmartTap.StoreLocaleID GoogleSmartTap.TerminalID GoogleSmartTap.MerchantName GoogleSmartTap.MerchantCategory GoogleSmartTap.ServiceType GoogleSmartTap.Security GoogleSmartTap.EndTap GoogleSmartTap.OseToPpse" },
            { "A74", "GoogleSmartTapPushService.Security GoogleSmartTapPushService.GoogleSmartTapCAP GoogleSmartTapPushService.CollectID GoogleSmartTapPushService.ServiceUsageData GoogleSmartTapPushService.ServiceUpdateData GoogleSmartTapPushService.NewServiceData GoogleSmartTapPushService.EndTap" },
            { "A76", "MifareCommand BlockNo BlockValue" },
            { "A82", "SessionKeyType KeySlot MasterKeySlot KCV SessionKey" },
            { "A84", "CustomMACInfo.Data CustomMACInfo.KeyType CustomMACInfo.WorkMode CustomMACInfo.KeySlot" },
        };

        // The value of a member ("Object.Member" for one of a member object); an array of records goes as
        // the records joined by RS, the members of a record joined by US.
        private string getValue(object owner, string path)
        {
            // Each dotted part names a property of the object before it; once a step yields null
            // the later steps stay null, and the value goes out as an empty string.
            foreach (string name in path.Split('.'))
            {
                owner = owner == null ? null : owner.GetType().GetProperty(name).GetValue(owner, null);
            }
            Array records = owner as Array;
            if (records == null)
            {
                // A plain value has [US] replaced and its trailing unit separators dropped, so
                // every member reached here must be a string or an array.
                return removeUnuseUS(ReplaceUS((string)owner ?? ""));
            }
            List<string> values = new List<string>();
            foreach (object record in records)
            {
                List<string> members = new List<string>();
                // GetProperties returns properties in no guaranteed order, so they are sorted by
                // metadata token to give each record a stable member order. A record with members
                // "a", "b" and "" becomes "a", US, "b" once the trailing US is trimmed.
                foreach (PropertyInfo property in record.GetType().GetProperties().OrderBy(p => p.MetadataToken))
                {
                    members.Add(getValue(record, property.Name));
                }
                values.Add(removeUnuseUS(string.Join("" + (char)0x1f, members.ToArray())));
            }
            return string.Join("" + (char)0x1e, values.ToArray());
        }

        private string makeFrame(string command, List<string> fields)
        {
            // The body is the command, FS, the protocol version, FS, then the fields. Trailing
            // empty fields are removed before framing, so a command whose fields are all empty
            // goes out as just the command and the version.
            string body = command + (char)common.FS + common.PROTOCOLVERSION + (char)common.FS + string.Join("" + (char)common.FS, fields.ToArray());
            return common.makeFrame(removeUnuseString(body, "" + (char)common.FS));
        }

        /// <summary>
        /// Appends frames to the caller's list, which must already exist and is not cleared.
        /// Returns 0 on success or a negative code: -1001 for an unset TransType, -999 for one
        /// outside the command table, and -997 or -998 for upload failures.
        /// </summary>
        public int pack(ManageRequest request, ref List<string> packs)
        {
            m_request = request;
            if (request.TransType == -1 || request.TransType == 0)
            {
                return -1001;
            }
            // TransType is 1-based: 1 picks the first entry of common.slManageCommands.
            if (request.TransType < 1 || request.TransType > common.slManageCommands.Length)
            {
                return -999;
            }
            string command = common.slManageCommands[request.TransType - 1];
            List<string> fields = new List<string>();
            // A08 takes the single field "0". Any command that is neither handled here nor listed
            // in s_requestFields is sent with no fields after the version.
            if (command == "A08")
            {
                fields.Add("0");
            }
            else if (command == "A18")
            {
                // Each chunk: offset, base64 of the chunk, 1 more follow / 0 last, file type, 0, the file's name.
                List<string> chunks = new List<string>();
                // Both fields are set here because readImageToArray splits the file by m_packsize,
                // and each frame carries the running m_offset.
                m_packsize = 4000;
                m_offset = 0;
                int ret = readImageToArray(request.ImagePath, ref chunks);
                // A path or missing-file failure (-2) maps to -997; any other read failure, or an
                // empty file, maps to -998.
                if (ret < 0 || chunks.Count == 0)
                {
                    return ret == -2 ? -997 : -998;
                }
                for (int i = 0; i < chunks.Count; i++)
                {
                    // Builds one frame per chunk: for a 9000-byte file the offsets are 0, 4000 and
                    // 8000 and the more-follows flags are 1, 1 and 0.
                    packs.Add(makeFrame(command, new List<string> { m_offset.ToString(), chunks[i], i < chunks.Count - 1 ? "1" : "0", request.FileType, "0", Path.GetFileName(request.ImagePath) }));
                    m_offset += m_packsize;
                }
                return 0;
            }
            else if (s_requestFields.ContainsKey(command))
            {
                foreach (string name in s_requestFields[command].Split(' '))
                {
                    // Values are sent in the table's order, so the order of names in
                    // s_requestFields is the field order in the frame.
                    fields.Add(name == "EDCType" ? getEDCType() : getValue(request, name));
                }
            }
            packs.Add(makeFrame(command, fields));
            return 0;
        }
    }
}
