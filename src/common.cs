using System;
using System.Runtime.InteropServices;

namespace POSLink
{
    // Shared constants, name tables and helpers of the POSLink library.
    static class common
    {
        /// <summary>
        /// FS separates the fields of a frame body; ET closes the body and is covered by the LRC.
        /// </summary>
        public const int FS = 0x1C;
        public const int ET = 0x03;
        public const string SDLLVERSION = "1.00.00";
        /// <summary>
        /// Sent as the second field of every request frame, right after the command.
        /// </summary>
        public const string PROTOCOLVERSION = "1.28";
        // Key and IV of the 3DES-CBC encryption of the FTP password in the UPLOADFTP (A81) reply.
        public const string FTPPASSWORDKEY = "0123456789ABCDEFFEDCBA9876543210";
        public const string FTPPASSWORDIV = "0000000000000000";

        // TenderType (PaymentRequest, BatchRequest), index 0-based.
        public static string[] slTender = { "ALL", "CREDIT", "DEBIT", "CHECK", "EBT_FOODSTAMP", "EBT_CASHBENEFIT", "GIFT", "LOYALTY", "CASH", "EBT", "CHECKCARDTYPE" };
        // EDCType of manage, report and batch requests, index 0-based; slEDCpax2tgate_X holds the wire code of the same index.
        public static string[] slTender_x = { "ALL", "CREDIT", "DEBIT", "CHECK", "EBT", "GIFT", "LOYALTY", "CASH", "" };
        /// <summary>
        /// Index 8 and any index past the table give an empty EDC code.
        /// </summary>
        public static string[] slEDCpax2tgate_X = { "00", "01", "02", "07", "03", "04", "05", "06", "" };
        // Payment TransType and report PaymentType, index 0-based.
        public static string[] slTrans = { "UNKNOWN", "AUTH", "SALE", "RETURN", "VOID", "POSTAUTH", "FORCEAUTH", "CAPTURE", "REPEATSALE", "CAPTUREALL", "ADJUST", "INQUIRY", "ACTIVATE", "DEACTIVATE", "RELOAD", "VOID SALE", "VOID RETURN", "VOID AUTH", "VOID POSTAUTH", "VOID FORCEAUTH", "VOID WITHDRAWAL", "REVERSAL", "WITHDRAWAL", "ISSUE", "CASHOUT", "REPLACE", "MERGE", "REPORTLOST", "REDEEM", "STATUS_CHECK", "SETUP", "INIT", "VERIFY", "REACTIVATE", "FORCED ISSUE", "FORCED ADD", "UNLOAD", "RENEW", "TOKENIZE", "GETCONVERTDETAIL", "CONVERT", "INCREMENTALAUTH", "BALANCEWITHLOCK", "REDEMPTIONWITHUNLOCK", "REWARDS", "REENTER", "TRANSACTION ADJUSTMENT", "TRANSFER" };
        // Indexed by the wire transaction code (00-32): the slTrans name of that code. 99 is REVERSAL.
        // Names of slTrans without a code of their own are sent as: REDEEM 01, CAPTURE 04, REVERSAL 99; the others are refused.
        public static string[] slPayment = { "UNKNOWN", "SALE", "RETURN", "AUTH", "POSTAUTH", "FORCEAUTH", "ADJUST", "WITHDRAWAL", "ACTIVATE", "ISSUE", "RELOAD", "CASHOUT", "DEACTIVATE", "REPLACE", "MERGE", "REPORTLOST", "VOID", "VOID SALE", "VOID RETURN", "VOID AUTH", "VOID POSTAUTH", "VOID FORCEAUTH", "VOID WITHDRAWAL", "INQUIRY", "VERIFY", "REACTIVATE", "FORCED ISSUE", "FORCED ADD", "UNLOAD", "RENEW", "GETCONVERTDETAIL", "CONVERT", "TOKENIZE" };
        // TransType of ManageRequest, index+1; the command of each name is in packManage.
        public static string[] slManageTrans = { "INIT", "GETVAR", "SETVAR", "SHOWDIALOG", "GETSIGNATURE", "SHOWMESSAGE", "CLEARMESSAGE", "RESET", "UPDATEIMAGE", "DOSIGNATURE", "DELETEIMAGE", "SHOWTHANKYOU", "REBOOT", "GETPINBLOCK", "INPUTACCOUNT", "RESETMSR", "INPUTTEXT", "CHECKFILE", "AUTHORIZECARD", "COMPLETEONLINEEMV", "REMOVECARD", "GETEMVTLVDATA", "SETEMVTLVDATA", "INPUTACCOUNTWITHEMV", "COMPLETECONTACTLESSEMV", "SETSAFPARAMETERS", "SHOWTEXTBOX", "REPRINT", "PRINTER", "SHOWITEM", "CARDINSERTDETECTION", "TOKENADMINISTRATIVE", "SHOWDIALOGFORM", "CAMERASCAN", "VASSETMERCHANTPARAMETERS", "VASPUSHDATA", "MIFARECARD", "GETSAFPARAMETERS", "UPLOADFTP", "SESSIONKEYINJECTION", "MACCALCULATION", "GETPEDINFORMATION", "UPDATERESOURCE", "INCREASEKSN" };
        // The A command of each slManageTrans name (past A78 in the order of the names).
        public static string[] slManageCommands = { "A00", "A02", "A04", "A06", "A08", "A10", "A12", "A16", "A18", "A20", "A22", "A24", "A26", "A28", "A30", "A32", "A36", "A38", "A40", "A42", "A44", "A46", "A48", "A50", "A52", "A54", "A56", "A58", "A60", "A62", "A64", "A66", "A68", "A70", "A72", "A74", "A76", "A78", "A80", "A82", "A84", "A86", "A88", "A90" };
        /// <summary>
        /// TransType of BatchRequest, index+1, in the order of packBatch's commands B00 to B12.
        /// </summary>
        public static string[] slBatchTrans = { "BATCHCLOSE", "FORCEBATCHCLOSE", "BATCHCLEAR", "PURGEBATCH", "SAFUPLOAD", "DELETESAFFILE", "DELETETRANSACTION" };
        public static string[] slReportTrans = { "LOCALTOTALREPORT", "LOCALDETAILREPORT", "LOCALFAILEDREPORT", "HOSTREPORT", "HISTORYREPORT", "SAFSUMMARYREPORT", "HOSTDETAILREPORT" };
        // CardType of ReportRequest, index+1; slCardpax2tgate holds the wire code of the same index.
        public static string[] slCardType = { "VISA", "MASTERCARD", "AMEX", "DISCOVER", "DINERCLUB", "ENROUTE", "JCB", "REVOLUTIONCARD", "VISAFLEET", "MASTERCARDFLEET", "FLEETONE", "FLEETWIDE", "FUELMAN", "GASCARD", "VOYAGER", "WRIGHTEXPRESS", "INTERAC", "CUP", "OTHER" };
        /// <summary>
        /// OTHER has the code 99, not 19.
        /// </summary>
        public static string[] slCardpax2tgate = { "01", "02", "03", "04", "05", "06", "07", "08", "09", "10", "11", "12", "13", "14", "15", "16", "17", "18", "99" };
        // Wire EDC code and its name, as the payment reply's EDCType is given to the caller.
        public static string[][] EDCTypeMap = {
            new string[] { "00", "ALL" }, new string[] { "01", "CREDIT" }, new string[] { "02", "DEBIT" },
            new string[] { "03", "EBT" }, new string[] { "04", "GIFT" }, new string[] { "05", "LOYALTY" },
            new string[] { "06", "CASH" }, new string[] { "07", "CHECK" }, new string[] { "99", "OTHER" } };

        // LRC: XOR of the bytes after STX up to and including ETX.
        public static byte lrcForRecv(string buf)
        {
            // The cast to byte keeps the low 8 bits of each char, so chars above 0xFF fold into
            // the same LRC as their low byte.
            byte lrc = 0;
            for (int i = 0; i < buf.Length; i++)
            {
                lrc ^= (byte)buf[i];
            }
            return lrc;
        }

        // STX + body + ETX + LRC.
        public static string makeFrame(string body)
        {
            // ETX goes on before the LRC is taken so the LRC covers it; STX is never part of it.
            // makeFrame("A") gives STX, 'A', ETX, 0x41^0x03 = 0x42.
            body += (char)ET;
            return (char)0x02 + body + (char)lrcForRecv(body);
        }

        // Reads <name>value</name> from ext data: 1 found, 0 absent (value ""), -1 malformed.
        public static int readFromExt(string extData, string name, ref string value)
        {
            // Cleared first so a failed or absent lookup never leaves an earlier value behind.
            value = "";
            if (String.IsNullOrEmpty(extData))
            {
                return 0;
            }
            int start = extData.IndexOf("<" + name + ">");
            if (start < 0)
            {
                // A closing tag with no opening tag counts as malformed rather than absent.
                return extData.IndexOf("</" + name + ">") < 0 ? 0 : -1;
            }
            // Skips "<name>", which is the name plus 2 chars: for "ID" the value starts 4 chars
            // after the tag's index.
            start += name.Length + 2;
            // Searched from the value's start so a stray closing tag earlier in the text isn't
            // taken; only the first occurrence is read.
            int end = extData.IndexOf("</" + name + ">", start);
            if (end < 0)
            {
                return -1;
            }
            value = extData.Substring(start, end - start);
            return 1;
        }

        // Sets the first string property named name (any case) of the targets; false when none has it.
        public static bool setByName(object[] targets, string name, string value)
        {
            // Target order decides the winner: only the first one with a writable string property
            // of that name gets the value.
            foreach (object target in targets)
            {
                System.Reflection.PropertyInfo property = target.GetType().GetProperty(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
                if (property != null && property.PropertyType == typeof(string) && property.CanWrite)
                {
                    property.SetValue(target, value, null);
                    return true;
                }
            }
            return false;
        }

        // Puts items[4...] into the fields of the reply record named by names (the others ""), and into the same-named properties of response.
        public static void fillReply(object record, string names, string[] items, object response)
        {
            // The record is cleared so no value of an earlier reply survives; every public field
            // must be a string.
            foreach (System.Reflection.FieldInfo field in record.GetType().GetFields())
            {
                field.SetValue(record, "");
            }
            string[] fields = names.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Items 0 to 3 are command, version, code and message. Names past the end of items
            // stay "", and items past the end of names are ignored.
            for (int i = 0; i < fields.Length && i + 4 < items.Length; i++)
            {
                // Each name must be the exact, case-sensitive name of a public field of the
                // record, or GetField returns null and this throws.
                record.GetType().GetField(fields[i]).SetValue(record, items[i + 4]);
                setByName(new object[] { response }, fields[i], items[i + 4]);
            }
        }

        /// <summary>
        /// Converted to the ANSI code page; the memory must go back through DeleteUnmanagedString.
        /// </summary>
        public static unsafe sbyte* ManagedString2UnmanagedString(string str)
        {
            return (sbyte*)Marshal.StringToHGlobalAnsi(str);
        }

        public static unsafe void DeleteUnmanagedString(sbyte* str)
        {
            Marshal.FreeHGlobal((IntPtr)str);
        }
    }

    // Unmanaged memory of the library, on the same allocator as common's unmanaged strings.
    static class UnmanagedMemory
    {
        /// <summary>
        /// AllocHGlobal memory is not zeroed, and it must be released through delete.
        /// </summary>
        public static unsafe void* allocate(int size)
        {
            return (void*)Marshal.AllocHGlobal(size);
        }

        public static unsafe void delete(void* p)
        {
            Marshal.FreeHGlobal((IntPtr)p);
        }
    }
}
