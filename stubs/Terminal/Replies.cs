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
            if (code == "000000" && !(transNumber >= 16 && transNumber <= 22))
            {
                (Offline ? Saf : Batch).Add(new Transaction { Command = cmd, TransCode = transCode, Amount = approved.ToString(), RefNum = refNum, AuthCode = authCode, EcrRefNum = Field(trace, 0), CardType = cardType, Account = masked, Timestamp = timestamp });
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
        public readonly Dictionary<string, string> Variables = new Dictionary<string, string>();
        public byte[] UploadedFile;
        private readonly List<byte> m_upload = new List<byte>();
        private string[] m_safParameters = new string[0];
        // The FTP server of the UPLOADFTP reply, and the terminal's own upload status.
        public string FtpUrl = "", FtpPort = "", FtpPath = "", FtpUser = "", FtpPassword = "", UploadStatus = "0";
        // The 3DES key and IV that POSLink's common.FTPPASSWORDKEY / FTPPASSWORDIV decrypt the FTP password with.
        private const string FtpPasswordKey = "0123456789ABCDEFFEDCBA9876543210";

        private static string EncryptPassword(string password)
        {
            using (System.Security.Cryptography.TripleDESCryptoServiceProvider des = new System.Security.Cryptography.TripleDESCryptoServiceProvider())
            {
                byte[] key = new byte[16];
                for (int i = 0; i < 16; i++)
                {
                    key[i] = Convert.ToByte(FtpPasswordKey.Substring(i * 2, 2), 16);
                }
                des.Mode = System.Security.Cryptography.CipherMode.CBC;
                des.Padding = System.Security.Cryptography.PaddingMode.Zeros;
                byte[] data = Latin1.GetBytes(password);
                byte[] encrypted = des.CreateEncryptor(key, new byte[8]).TransformFinalBlock(data, 0, data.Length);
                return BitConverter.ToString(encrypted).Replace("-", "");
            }
        }

        // A00-A90: answered from the request and what the stand-in keeps (variables, uploads, SAF parameters).
        private string[] Manage(string[] request, string reply)
        {
            List<string> fields = new List<string> { reply, Field(request, 1), "000000", "OK" };
            switch (request[0])
            {
                case "A00":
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
                    }
                    break;
                case "A20":
                    fields.AddRange(new[] { "1", Signature });
                    break;
                case "A28":
                    fields.AddRange(new[] { BitConverter.ToString(Latin1.GetBytes(Field(request, 2).PadRight(8, 'F').Substring(0, 8))).Replace("-", ""), "FFFF9876543210E00001", "0", "1" });
                    break;
                case "A30":
                    fields.AddRange(new[] { "1", "%B4111111111111111^TEST/CARD^2512101?", ";4111111111111111=2512101?", "", "4111111111111111", "1225", "", "", "", "411111******1111", "", "", "0" });
                    break;
                case "A36":
                    fields.Add(Field(request, 7) != "" ? Field(request, 7) : "TEXT");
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

        // Reports from the approved transactions; batch close reports the batch totals and starts a new batch.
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
                    List<Transaction> records = request[0] == "R02" ? live : new List<Transaction>();
                    if (Field(request, 2) != "" && Field(request, 2) != "00")
                    {
                        records = records.FindAll(t => t.Command == s_edcCommands[int.Parse(Field(request, 2)) - 1]);
                    }
                    if (Field(request, 6) != "")
                    {
                        records = records.FindAll(t => t.RefNum == Field(request, 6));
                    }
                    int record;
                    int.TryParse(Field(request, 5), out record);
                    if (record >= records.Count)
                    {
                        return new[] { reply, Field(request, 1), "100023", "NOT FOUND" };
                    }
                    Transaction r = records[record];
                    fields.AddRange(new[] { records.Count.ToString(), record.ToString(),
                        string.Join(US.ToString(), "00", "APPROVAL", r.AuthCode, "H" + r.RefNum, r.RefNum, "1"),
                        (Array.IndexOf(s_edcCommands, r.Command) + 1).ToString("00"), r.TransCode, "",
                        r.Amount, string.Join(US.ToString(), r.Account, "1", "", "", "", "", r.CardType),
                        string.Join(US.ToString(), r.RefNum, r.EcrRefNum, r.Timestamp), "",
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
                    Batch.Clear();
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
