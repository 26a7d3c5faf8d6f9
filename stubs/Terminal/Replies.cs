// STAND-IN for a PAX payment terminal: the answer to each command, computed from the request.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaxStandIn
{
    public partial class Terminal
    {
        // Every request the stand-in answered, as its fields ([0] command, [1] version, ...).
        public readonly List<string[]> Requests = new List<string[]>();

        // The reply fields (command, version, code, message, payload...) to a request, or null for none.
        protected virtual string[] Answer(string[] request)
        {
            lock (Requests)
            {
                if (request[0].Length == 3 && char.IsDigit(request[0][0]))
                {
                    request = request.Skip(1).ToArray();
                }
                if (request[0] == "M00")
                {
                    return Multiple(request);
                }
                Requests.Add(request);
                string reply = request[0][0] + (int.Parse(request[0].Substring(1)) + 1).ToString("00");
                if (request[0][0] == 'T')
                {
                    return Payment(request, reply);
                }
                if (request[0][0] == 'A')
                {
                    return Manage(request, reply);
                }
                if (request[0][0] == 'R' || request[0][0] == 'B')
                {
                    return ReportOrBatch(request, reply);
                }
                switch (request[0])
                {
                    case "X00":
                        string payload = Latin1.GetString(Convert.FromBase64String(Field(request, 2)));
                        return new[] { reply, Field(request, 1), "000000", "OK", Convert.ToBase64String(Latin1.GetBytes(payload)) };
                }
                return new[] { reply, Field(request, 1), "100004", "UNSUPPORTED TRANSACTION" };
            }
        }

        // An approved payment, kept for reports and batch close.
        public class Transaction
        {
            public string Command, TransCode, Amount, RefNum, AuthCode, EcrRefNum, CardType, Account, Timestamp;
            public bool Voided;
        }

        public readonly List<Transaction> Batch = new List<Transaction>();
        // Declined payments, for the local failed report.
        public readonly List<Transaction> Failed = new List<Transaction>();
        public const string DeclinedAmount = "9999";
        private int m_counter;

        private static string[] Sub(string field)
        {
            return field.Split(US);
        }

        // T00-T12: approved from the request's amount, declined for 99.99; a void finds the original by its reference number.
        private string[] Payment(string[] request, string reply)
        {
            string cmd = request[0];
            string transCode = Field(request, 2);
            string[] amounts = Sub(Field(request, 3));
            int checkOrAccount = cmd == "T10" ? -1 : 4;
            int traceIndex = cmd == "T10" ? 4 : 5;
            string[] trace = Sub(Field(request, traceIndex));
            string[] account = checkOrAccount < 0 ? new string[0] : Sub(Field(request, checkOrAccount));
            string additional = Field(request, request.Length - 1);
            Func<string[], int, long> number = (values, i) => { long v; return i < values.Length && long.TryParse(values[i], out v) ? v : 0; };
            long amount = number(amounts, 0), tip = number(amounts, 1), cashBack = number(amounts, 2);
            string code = "000000", message = "OK", hostCode = "00", hostMessage = "APPROVAL";
            int n = ++m_counter;
            // The reference number is the next value of a per-instance counter and the auth code
            // is derived from it (for n = 1: 100000 + 7919 = 107919). On a real terminal the auth
            // code comes from the payment host.
            string refNum = n.ToString(), authCode = (100000 + n * 7919 % 900000).ToString();
            int transNumber = int.Parse(transCode);
            if (transNumber >= 16 && transNumber <= 22)
            {
                Transaction original = Batch.Find(t => t.RefNum == Field(trace, 3) && !t.Voided);
                if (original == null)
                {
                    code = "100023"; message = "ORIGINAL TRANS NOT FOUND"; hostCode = ""; hostMessage = "";
                }
                else
                {
                    original.Voided = true;
                    amount = long.Parse(original.Amount);
                }
            }
            else if (Field(amounts, 0) == DeclinedAmount)
            {
                // Only the amount text decides a decline in this stub. An amount field of exactly
                // 9999 (99.99) is declined with host code 51, and any other amount is approved,
                // while a real terminal gets the outcome from the payment host.
                code = "000100"; message = "DECLINE"; hostCode = "51"; hostMessage = "DECLINED"; authCode = "";
            }
            string cardType = cmd == "T00" ? "01" : "";
            string masked = cmd == "T10" || cmd == "T12" ? "" : "************" + (cmd == "T00" ? "1111" : cmd == "T02" ? "2222" : cmd == "T04" ? "3333" : "4444");
            string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            long approved = code == "000000" ? amount + tip + cashBack : 0;
            long balance = cmd == "T04" || cmd == "T06" || cmd == "T08" ? 100000 - approved : 0;
            List<string> extra = new List<string> { "HREF=H" + refNum, "CARDBIN=" + (masked == "" ? "" : "411111"), "TC=AC" + refNum, "AID=A0000000031010", "APPLAB=TEST CARD", "SN=" + refNum };
            if (additional.Contains("SIGN=1") && code == "000000")
            {
                extra.Add("SIGNSTATUS=1");
                extra.Add("SIGNDATA=10,10^20,15^30,10^0,65535^10,30^30,30^~");
            }
            if (additional.Contains("ADDLRSPDATAREQUEST=1"))
            {
                string[] addl = new string[25];
                for (int i = 0; i < addl.Length; i++)
                {
                    addl[i] = "V" + i;
                }
                extra.Add("ADDLRSPDATA=" + string.Join(((char)0x1E).ToString(), addl));
            }
            foreach (string item in Sub(additional))
            {
                if (item.StartsWith("TABLE=") || item.StartsWith("MM_ID=") || item.StartsWith("ODOMETER="))
                {
                    extra.Add(item);
                }
            }
            Transaction kept = new Transaction { Command = cmd, TransCode = transCode, Amount = (code == "000000" ? approved : amount).ToString(), RefNum = refNum, AuthCode = authCode, EcrRefNum = Field(trace, 0), CardType = cardType, Account = masked, Timestamp = timestamp };
            if (code == "000000" && !(transNumber >= 16 && transNumber <= 22))
            {
                (Offline ? Saf : Batch).Add(kept);
            }
            else if (code == "000100")
            {
                Failed.Add(kept);
            }
            string host = string.Join(US.ToString(), hostCode, hostMessage, authCode, "H" + refNum, refNum, "1");
            string amountGroup = string.Join(US.ToString(), approved.ToString(), code == "000000" ? "0" : amount.ToString(), tip.ToString(), cashBack.ToString(), "0", "0", balance > 0 ? balance.ToString() : "", balance > 0 ? "500" : "");
            string accountGroup = string.Join(US.ToString(), masked, masked == "" ? "" : "1", masked == "" ? "" : "1230", Field(account, 3), Field(account, 4), "", cardType);
            string traceGroup = string.Join(US.ToString(), refNum, Field(trace, 0), timestamp, Field(trace, 1));
            string additionalGroup = string.Join(US.ToString(), extra);
            List<string> fields = new List<string> { reply, Field(request, 1), code, message, host, transCode, amountGroup };
            if (cmd == "T12")
            {
                fields.Add(Field(request, 4));
            }
            else if (cmd != "T10")
            {
                fields.Add(accountGroup);
            }
            fields.Add(traceGroup);
            if (cmd == "T00")
            {
                fields.AddRange(new[] { Field(request, 6).Length > 0 ? "Y" + US + "ADDRESS MATCH" : "", Field(request, 8), Field(request, 9) });
            }
            fields.Add(additionalGroup);
            return fields.ToArray();
        }

        public const string SerialNumber = "53100000001";
        public const string Signature = "10,10^20,15^30,12^40,18^50,10^60,22^70,14^0,65535^15,40^25,45^35,40^45,48^55,40^65,42^75,45^85,40^~";
        // The card that is read, swiped or inserted.
        public const string Track1 = "%B4111111111111111^TEST/CARD^2512101?", Track2 = ";4111111111111111=2512101?", Pan = "4111111111111111";
        public readonly Dictionary<string, string> Variables = new Dictionary<string, string>();
        // The last file received by UPDATEIMAGE, and each file by its name.
        public byte[] UploadedFile;
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        private readonly List<byte> m_upload = new List<byte>();
        private string[] m_safParameters = new string[0];
        // The FTP server of the UPLOADFTP reply, and the terminal's own upload status.
        public string FtpUrl = "", FtpPort = "", FtpPath = "", FtpUser = "", FtpPassword = "", UploadStatus = "0";
        // The 3DES key and IV that POSLink's common.FTPPASSWORDKEY / FTPPASSWORDIV decrypt the FTP password with.
        private const string FtpPasswordKey = "0123456789ABCDEFFEDCBA9876543210";

        // 3DES-CBC with a zero IV and zero padding.
        private static byte[] Des(byte[] key, byte[] data, bool encrypt)
        {
            using (System.Security.Cryptography.TripleDESCryptoServiceProvider des = new System.Security.Cryptography.TripleDESCryptoServiceProvider())
            {
                des.Mode = System.Security.Cryptography.CipherMode.CBC;
                des.Padding = System.Security.Cryptography.PaddingMode.Zeros;
                return (encrypt ? des.CreateEncryptor(key, new byte[8]) : des.CreateDecryptor(key, new byte[8])).TransformFinalBlock(data, 0, data.Length);
            }
        }

        public static string Hex(byte[] data)
        {
            return BitConverter.ToString(data).Replace("-", "");
        }

        public static byte[] Bytes(string hex)
        {
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return data;
        }

        // Key check value: the first three bytes of a zero block encrypted with the key.
        public static string Kcv(byte[] key)
        {
            return Hex(Des(key, new byte[8], true)).Substring(0, 6);
        }

        private static string EncryptPassword(string password)
        {
            return Hex(Des(Bytes(FtpPasswordKey), Latin1.GetBytes(password), true));
        }

        // The PED's 3DES keys by type and slot (TMK, TPK, TAK, TDK or DUKPT, then the slot): loaded at the factory; SESSIONKEYINJECTION adds session keys.
        public readonly Dictionary<string, byte[]> Keys = new Dictionary<string, byte[]>
        {
            { "TMK1", Bytes("00112233445566778899AABBCCDDEEFF") },
            { "TAK1", Bytes("FEDCBA98765432100123456789ABCDEF") },
            { "TDK1", Bytes("0F1E2D3C4B5A69788796A5B4C3D2E1F0") },
            { "DUKPT1", Bytes("6AC292FAA1315B4D858AB3A3D7D5933A") },
        };
        private int m_ksnCounter = 1;
        private string Ksn
        {
            get { return "FFFF9876543210E" + m_ksnCounter.ToString("X5"); }
        }

        // EMV data of the card in the reader by tag (hex), with what SETEMVTLVDATA set; the amount and cryptogram type of the last authorization.
        private readonly Dictionary<string, string> m_emv = new Dictionary<string, string>();
        // Card data that only the replies whose EMV data POSLink masks in its log carry (A47, A51).
        private static readonly string[] s_sensitiveTags = { "5A", "57", "5F20" };
        private const long FloorLimit = 5000, SignatureLimit = 2500;
        private bool m_cardInserted;
        private int m_tokens;
        private readonly Dictionary<string, string> m_blocks = new Dictionary<string, string>();
        private string[] m_merchant;

        private void InsertCard()
        {
            // No card is read here: the EMV data is filled from the fixed test card constants,
            // while a real terminal takes it from the card presented.
            m_emv["5A"] = Pan;
            m_emv["5F24"] = "251231";
            m_emv["5F20"] = Hex(Latin1.GetBytes(Track1.Split('^')[1]));
            m_emv["4F"] = "A0000000031010";
            m_cardInserted = true;
        }

        // The BER tags of hex, each with its value when withValues (a tag has two bytes when the low five bits of its first are set).
        private static List<string[]> ParseTlv(string hex, bool withValues)
        {
            List<string[]> tags = new List<string[]>();
            for (int i = 0; i + 2 <= hex.Length;)
            {
                int tagLength = (Convert.ToByte(hex.Substring(i, 2), 16) & 0x1F) == 0x1F ? 4 : 2;
                string tag = hex.Substring(i, tagLength), value = "";
                i += tagLength;
                if (withValues)
                {
                    int length = Convert.ToByte(hex.Substring(i, 2), 16);
                    i += 2;
                    if (length == 0x81)
                    {
                        length = Convert.ToByte(hex.Substring(i, 2), 16);
                        i += 2;
                    }
                    value = hex.Substring(i, length * 2);
                    i += length * 2;
                }
                tags.Add(new[] { tag, value });
            }
            return tags;
        }

        private string Tlv(IEnumerable<string> tags)
        {
            return string.Concat(tags.Where(m_emv.ContainsKey).Select(t => t + (m_emv[t].Length < 0x100 ? "" : "81") + (m_emv[t].Length / 2).ToString("X2") + m_emv[t]));
        }

        private string EncryptData(string hex)
        {
            return hex == "" ? "" : Hex(Des(Keys["TDK1"], Bytes(hex), true));
        }

        // An ISO format 0 PIN block of the PIN the cardholder enters, under the DUKPT key.
        private string PinBlock(string pan)
        {
            byte[] block = Bytes("041234FFFFFFFFFF"), account = Bytes("0000" + pan.Substring(pan.Length - 13, 12));
            for (int i = 0; i < 8; i++)
            {
                block[i] ^= account[i];
            }
            return Hex(Des(Keys["DUKPT1"], block, true));
        }

        // A00-A90: answered from the request and what the stand-in keeps (variables, uploads, SAF parameters, keys, the card in the reader, merchant parameters, Mifare blocks).
        private string[] Manage(string[] request, string reply)
        {
            List<string> fields = new List<string> { reply, Field(request, 1), "000000", "OK" };
            switch (request[0])
            {
                case "A00":
                    // These identity values are fixed whatever device is asked, unlike a real
                    // terminal, which reports its own.
                    fields.AddRange(new[] { SerialNumber, "S300", "7.0", "00:11:22:33:44:55", "4", "20", "", "1", "1", "FF", "1", "20301231" });
                    break;
                case "A02":
                    for (int i = 3; i < 8; i++)
                    {
                        string value;
                        fields.Add(Variables.TryGetValue(Field(request, i), out value) ? value : "");
                    }
                    break;
                case "A04":
                    for (int i = 3; i + 1 < request.Length; i += 2)
                    {
                        if (request[i] != "")
                        {
                            Variables[request[i]] = request[i + 1];
                        }
                    }
                    break;
                case "A06":
                    int button = 1;
                    while (button <= 4 && Field(request, button + 2) == "")
                    {
                        button++;
                    }
                    if (button > 4)
                    {
                        return new[] { reply, Field(request, 1), "100003", "PARAMETER ERROR" };
                    }
                    fields.AddRange(new[] { button.ToString(), Field(request, button + 2) });
                    break;
                case "A08":
                    int offset = int.Parse(Field(request, 2));
                    string chunk = Signature.Substring(offset, Math.Min(40, Signature.Length - offset));
                    fields.AddRange(new[] { Signature.Length.ToString(), chunk.Length.ToString(), chunk });
                    break;
                case "A18":
                    if (Field(request, 2) == "0")
                    {
                        m_upload.Clear();
                    }
                    m_upload.AddRange(Convert.FromBase64String(Field(request, 3)));
                    if (Field(request, 4) == "0")
                    {
                        UploadedFile = m_upload.ToArray();
                        Files[Field(request, 7)] = UploadedFile;
                    }
                    break;
                case "A20":
                    fields.Add("1");
                    break;
                case "A28":
                    fields.AddRange(new[] { BitConverter.ToString(Latin1.GetBytes(Field(request, 2).PadRight(8, 'F').Substring(0, 8))).Replace("-", ""), "FFFF9876543210E00001", "0", "1" });
                    break;
                case "A30":
                    fields.AddRange(new[] { "1", Track1, Track2, "", Pan, "1225", "", "", "CARDHOLDERNAME=" + Track1.Split('^')[1], "411111******1111", "", "", "0" });
                    break;
                case "A36":
                    fields.Add(Field(request, 7) != "" ? Field(request, 7) : "TEXT");
                    break;
                case "A38":
                    byte[] file;
                    if (!Files.TryGetValue(Field(request, 2), out file))
                    {
                        return new[] { reply, Field(request, 1), "100023", "NOT FOUND" };
                    }
                    fields.Add(Hex(System.Security.Cryptography.MD5.Create().ComputeHash(file)));
                    break;
                case "A40":
                    InsertCard();
                    long amount;
                    long.TryParse(Field(request, 2), out amount);
                    bool online = amount > FloorLimit;
                    m_emv["9F02"] = amount.ToString("D12");
                    m_emv["9F27"] = online ? "80" : "40";
                    fields.AddRange(new[] { online ? "2" : "0", amount > SignatureLimit ? "1" : "0", online ? "1" : "0", online ? PinBlock(Pan) : "", online ? Ksn : "", "", Tlv(m_emv.Keys.Except(s_sensitiveTags)) });
                    break;
                case "A42":
                case "A52":
                    if (m_emv.Count == 0)
                    {
                        return new[] { reply, Field(request, 1), "100023", "NOT FOUND" };
                    }
                    m_emv["9F27"] = "40";
                    fields.AddRange(new[] { "0", Tlv(m_emv.Keys.Except(s_sensitiveTags)) });
                    break;
                case "A44":
                    m_cardInserted = false;
                    break;
                case "A46":
                    List<string> tags = ParseTlv(Field(request, 2), false).Select(t => t[0]).ToList();
                    fields.AddRange(new[] { Tlv(tags), EncryptData(Tlv(tags)), EncryptData(Tlv(tags.Intersect(s_sensitiveTags))) });
                    break;
                case "A48":
                    foreach (string[] tag in ParseTlv(Field(request, 3), true))
                    {
                        m_emv[tag[0]] = tag[1];
                    }
                    break;
                case "A50":
                    InsertCard();
                    fields.AddRange(new[] { "4", Tlv(m_emv.Keys) });
                    break;
                case "A56":
                    int pressed = Array.Find(new[] { 4, 6, 8 }, i => Field(request, i) != "");
                    bool signed = Field(request, 16) != "";
                    // Nothing is entered on the device here. The reply carries the fixed Signature
                    // and the text 1234 or TEXT, chosen by request fields, where a real terminal
                    // returns what the customer actually entered.
                    fields.AddRange(new[] { pressed == 0 ? "" : ((pressed - 2) / 2).ToString(), signed ? "1" : "0", signed ? Signature : "", Field(request, 21) != "1" ? "" : Field(request, 22) == "1" ? "1234" : "TEXT" });
                    break;
                case "A64":
                    fields.Add(m_cardInserted ? "1" : "0");
                    break;
                case "A66":
                    fields.AddRange(new[] { Hex(Des(Keys["TDK1"], Bytes(Pan), true)), (++m_tokens).ToString() });
                    break;
                case "A68":
                    fields.Add("1");
                    break;
                case "A70":
                    fields.AddRange(new[] { "012345678905", "UPC-A" });
                    break;
                case "A72":
                    m_merchant = request;
                    fields.Add(string.Join(US.ToString(), "0", Field(request, 3), Field(request, 6)));
                    break;
                case "A74":
                    if (m_merchant == null || Field(m_merchant, 3) != Field(request, 4))
                    {
                        fields.Add("1");
                        break;
                    }
                    List<string> vas = new List<string> { "0", Field(m_merchant, 6) };
                    for (int i = 5; i <= 7; i++)
                    {
                        vas.AddRange(Field(request, i).Split(RS).Where(r => r != "").Select(r => r.Split(US)[0]));
                    }
                    fields.Add(string.Join(US.ToString(), vas));
                    break;
                case "A76":
                    if (Field(request, 2) == "1")
                    {
                        m_blocks[Field(request, 3)] = Field(request, 4);
                    }
                    string block;
                    fields.Add(m_blocks.TryGetValue(Field(request, 3), out block) ? block : "");
                    break;
                case "A54":
                    m_safParameters = new string[request.Length - 2];
                    Array.Copy(request, 2, m_safParameters, 0, m_safParameters.Length);
                    break;
                case "A78":
                    fields.AddRange(m_safParameters);
                    break;
                case "A80":
                    fields.AddRange(new[] { SerialNumber, FtpUrl, FtpPort, FtpPath, FtpUser, FtpPassword == "" ? "" : EncryptPassword(FtpPassword), "", UploadStatus });
                    break;
                case "A82":
                    byte[] master;
                    if (!Keys.TryGetValue("TMK" + Field(request, 4), out master))
                    {
                        return new[] { reply, Field(request, 1), "100003", "PARAMETER ERROR" };
                    }
                    byte[] key = Des(master, Bytes(Field(request, 6)), false);
                    if (Field(request, 5) != "" && Field(request, 5) != Kcv(key))
                    {
                        return new[] { reply, Field(request, 1), "100003", "PARAMETER ERROR" };
                    }
                    Keys[Field(request, 2) + Field(request, 3)] = key;
                    break;
                case "A84":
                    byte[] macKey;
                    if (!Keys.TryGetValue(Field(request, 3) + Field(request, 5), out macKey))
                    {
                        return new[] { reply, Field(request, 1), "100003", "PARAMETER ERROR" };
                    }
                    byte[] cbc = Des(macKey, Latin1.GetBytes(Field(request, 2)), true);
                    fields.AddRange(new[] { Hex(cbc.Skip(Math.Max(0, cbc.Length - 8)).ToArray()), Field(request, 3) == "DUKPT" ? Ksn : "" });
                    break;
                case "A86":
                    Func<string, string[]> slots = type => Keys.Keys.Where(k => k.StartsWith(type)).Select(k => k.Substring(type.Length) + US + (type == "DUKPT" ? Ksn + US : "") + Kcv(Keys[k])).ToArray();
                    string[] session = new[] { "TPK", "TAK", "TDK" }.SelectMany(type => slots(type).Select(k => type + US + k)).ToArray();
                    fields.AddRange(new[] { string.Join(US.ToString(), 100 - slots("TMK").Length, 100 - session.Length, 10 - slots("DUKPT").Length, 10),
                        string.Join(RS.ToString(), slots("TMK")), string.Join(RS.ToString(), session), string.Join(RS.ToString(), slots("DUKPT")), "" });
                    break;
                case "A88":
                    fields.Add(EncryptData(Hex(UploadedFile ?? new byte[0])));
                    break;
                case "A90":
                    m_ksnCounter++;
                    fields.Add(Ksn);
                    break;
            }
            return fields.ToArray();
        }

        // Offline: approved payments are stored for SAF upload instead of the batch.
        public bool Offline;
        public readonly List<Transaction> Saf = new List<Transaction>();
        private List<Transaction> m_lastBatch = new List<Transaction>();
        private static readonly string[] s_edcCommands = { "T00", "T02", "T04", "T06", "T08", "T10", "T12" };
        private const string TerminalId = "TID0001", MerchantId = "MID0001";

        // Count and net amount (returns subtracted) of the live transactions of one EDC code ("01".."07").
        private static long[] Totals(List<Transaction> transactions, int edc)
        {
            long count = 0, amount = 0;
            foreach (Transaction t in transactions)
            {
                if (!t.Voided && t.Command == s_edcCommands[edc - 1])
                {
                    count++;
                    amount += t.TransCode == "02" ? -long.Parse(t.Amount) : long.Parse(t.Amount);
                }
            }
            return new[] { count, amount };
        }

        // Reports from the approved transactions (the failed report from the declined ones); batch close reports the batch totals and starts a new batch.
        private string[] ReportOrBatch(string[] request, string reply)
        {
            List<string> fields = new List<string> { reply, Field(request, 1), "000000", "OK" };
            List<Transaction> live = Batch.FindAll(t => !t.Voided);
            string[] counts = new string[7], amounts = new string[7], groups = new string[7];
            Func<List<Transaction>, bool> totals = transactions =>
            {
                for (int e = 1; e <= 7; e++)
                {
                    long[] total = Totals(transactions, e);
                    counts[e - 1] = total[0].ToString();
                    amounts[e - 1] = total[1].ToString();
                    groups[e - 1] = counts[e - 1] + "=" + amounts[e - 1];
                }
                return true;
            };
            switch (request[0])
            {
                case "R00":
                case "R08":
                case "R10":
                    totals(request[0] == "R00" ? live : request[0] == "R08" ? m_lastBatch : Saf);
                    string edc = request[0] == "R10" ? "00" : Field(request, 2) == "" ? "00" : Field(request, 2);
                    if (edc == "00")
                    {
                        fields.AddRange(new[] { "00", string.Join("&", groups), "" });
                    }
                    else
                    {
                        int e = int.Parse(edc);
                        fields.AddRange(new[] { edc, counts[e - 1], amounts[e - 1] });
                    }
                    break;
                case "R02":
                case "R04":
                case "R12":
                    List<Transaction> records = request[0] == "R04" ? Failed : live;
                    if (Field(request, 2) != "" && Field(request, 2) != "00")
                    {
                        records = records.FindAll(t => t.Command == s_edcCommands[int.Parse(Field(request, 2)) - 1]);
                    }
                    // Payment type, card type, reference number, auth code and ECR reference number: the records that have those asked.
                    string[] filters = { Field(request, 3), Field(request, 4), Field(request, 6), Field(request, 7), Field(request, 8) };
                    records = records.FindAll(t =>
                    {
                        string[] values = { t.TransCode, t.CardType, t.RefNum, t.AuthCode, t.EcrRefNum };
                        return Enumerable.Range(0, filters.Length).All(i => filters[i] == "" || filters[i] == values[i]);
                    });
                    int record;
                    int.TryParse(Field(request, 5), out record);
                    if (record >= records.Count)
                    {
                        return new[] { reply, Field(request, 1), "100023", "NOT FOUND" };
                    }
                    Transaction r = records[record];
                    fields.AddRange(new[] { records.Count.ToString(), record.ToString(),
                        string.Join(US.ToString(), request[0] == "R04" ? "51" : "00", request[0] == "R04" ? "DECLINED" : "APPROVAL", r.AuthCode, "H" + r.RefNum, r.RefNum, "1"),
                        (Array.IndexOf(s_edcCommands, r.Command) + 1).ToString("00"), r.TransCode, "",
                        r.Amount, string.Join(US.ToString(), r.Account, "1", "", "", "", "", r.CardType),
                        string.Join(US.ToString(), r.RefNum, r.EcrRefNum, r.Timestamp), "", "", "",
                        string.Join(US.ToString(), "HREF=H" + r.RefNum, "TC=AC" + r.RefNum, "AVSApprovalCode=Y", "AVSMessage=ADDRESS MATCH", "ORIGTIP=0") });
                    break;
                case "R06":
                    fields.AddRange(new[] { "1", "1" });
                    long[] visa = Totals(live.FindAll(t => t.CardType == "01"), 1);
                    fields.AddRange(new[] { visa[1].ToString(), visa[0].ToString() });
                    break;
                case "B00":
                case "B02":
                    totals(live);
                    fields.AddRange(new[] { string.Join(US.ToString(), "00", "BATCH CLOSED", "", "", "", "1"), string.Join("=", counts), string.Join("=", amounts), DateTime.Now.ToString("yyyyMMddHHmmss"), TerminalId, MerchantId, "" });
                    m_lastBatch = new List<Transaction>(live);
                    Batch.Clear();
                    break;
                case "B04":
                case "B06":
                    string edcCleared = Field(request, 2);
                    fields.Add(Batch.RemoveAll(t => edcCleared == "" || edcCleared == "00" || t.Command == s_edcCommands[int.Parse(edcCleared) - 1]).ToString());
                    break;
                case "B08":
                    totals(Saf);
                    long safCount = Saf.Count, safAmount = 0;
                    Saf.ForEach(t => safAmount += long.Parse(t.Amount));
                    fields.AddRange(new[] { safCount.ToString(), safAmount.ToString(), DateTime.Now.ToString("yyyyMMddHHmmss"), safCount.ToString(), safAmount.ToString(), "0", "0" });
                    Batch.AddRange(Saf);
                    Saf.Clear();
                    break;
                case "B10":
                    fields.Add(Saf.Count.ToString());
                    Saf.Clear();
                    break;
                case "B12":
                    Transaction deleted = Batch.Find(t => t.RefNum == Field(request, 3));
                    if (deleted == null)
                    {
                        return new[] { reply, Field(request, 1), "100023", "NOT FOUND" };
                    }
                    Batch.Remove(deleted);
                    break;
            }
            return fields.ToArray();
        }

        // Index of a sub-reply of M01 that is sent as a frame too short to unpack, or -1.
        public int CorruptSubReply = -1;

        // M00: each base64 sub-request answered as it would be alone, its reply frame (STX 0 FS ... ETX) in base64 in M01.
        private string[] Multiple(string[] request)
        {
            List<string> fields = new List<string> { "M01", Field(request, 1), "000000", "OK" };
            for (int i = 2; i < request.Length; i++)
            {
                string frame = Latin1.GetString(Convert.FromBase64String(request[i]));
                string[] reply = Answer(frame.Substring(1, frame.Length - 2).Split(FS));
                string sub = i - 2 == CorruptSubReply ? "x" : STX + "0" + FS + string.Join(FS.ToString(), reply) + ETX;
                fields.Add(Convert.ToBase64String(Latin1.GetBytes(sub)));
            }
            return fields.ToArray();
        }

        public static string Field(string[] fields, int index)
        {
            return index < fields.Length ? fields[index] : "";
        }
    }
}
