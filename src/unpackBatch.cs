/*
 * packBatch turns a BatchRequest into one framed B command whose fields depend on the command.
 * unpackBatch fills BATCHPAX_struct from a split reply, using the field list for that reply
 * command. It then spreads the packed host, total and TOR fields into BatchResponse properties by
 * name.
 */
using System;
using System.Collections.Generic;

namespace POSLink
{
    class packBatch
    {
        /// <summary>
        /// TransType 1 to 7 selects B00 to B12 in slBatchTrans order. 0 and -1 return -1001, and
        /// any other value outside 1 to 7 returns -999.
        /// </summary>
        private static string[] s_commands = { "B00", "B02", "B04", "B06", "B08", "B10", "B12" };
        // The wire EDC code of each BatchRequest.EDCType (an slTender index).
        private static string[] s_edcCodes = { "00", "01", "02", "07", "03", "03", "04", "05", "06", "03", "07" };

        // B00, B02: timestamp, EDC type; B04, B06: EDC type; B08, B10: SAF indicator; B12: EDC type, reference number.
        public int pack(BatchRequest request, ref List<string> packs)
        {
            if (request.TransType == -1 || request.TransType == 0)
            {
                return -1001;
            }
            if (request.TransType < 1 || request.TransType > s_commands.Length)
            {
                return -999;
            }
            string command = s_commands[request.TransType - 1];
            string edc = request.EDCType >= 0 && request.EDCType < s_edcCodes.Length ? s_edcCodes[request.EDCType] : "";
            List<string> fields = new List<string> { command, common.PROTOCOLVERSION };
            if (command == "B00" || command == "B02")
            {
                // An empty Timestamp is replaced with the local time, for example 20240131235959.
                fields.Add(request.Timestamp != "" ? request.Timestamp : DateTime.Now.ToString("yyyyMMddHHmmss"));
                fields.Add(edc);
            }
            else if (command == "B08" || command == "B10")
            {
                fields.Add(request.SAFIndicator);
            }
            else
            {
                fields.Add(edc);
                if (command == "B12")
                {
                    fields.Add(request.RefNum);
                }
            }
            packs.Add(common.makeFrame(string.Join("" + (char)common.FS, fields.ToArray())));
            return 0;
        }
    }

    class unpackBatch
    {
        /// <summary>
        /// Reused on each call; fillReply resets all of its fields to "" first.
        /// </summary>
        private readonly BATCHPAX_struct m_batchpax = new BATCHPAX_struct();

        // The BATCHPAX_struct fields of each reply after the response message, in order.
        private static Dictionary<string, string> s_replyFields = new Dictionary<string, string>
        {
            { "B01", "hosts TotalCount TotalAmount TimeStamp TID MID additional TORResponseInfo" },
            { "B03", "hosts TotalCount TotalAmount TimeStamp TID MID additional TORResponseInfo" },
            { "B09", "SAFTotalCount SAFTotalAmount TimeStamp SAFUploadedCount SAFUploadedAmount SAFFailedCount SAFFailedTotal TORResponseInfo" },
            { "B11", "SAFDeletedCount TORResponseInfo" },
        };

        // items: [0] command, [1] version, [2] response code, [3] response message, then the reply's fields.
        // hosts: host code, host message, auth code, host reference, host trace number, batch number (US);
        // TotalCount, TotalAmount: credit=debit=EBT=gift=loyalty=cash=check; TORResponseInfo: its 13 values (US).
        public int unpack(int iCommand, string[] items, ref BatchResponse response)
        {
            response = new BatchResponse();
            // Even on this failure, the caller's response has already been replaced with an empty
            // one.
            if (items.Length < 4 || items[0].Length < 3 || items[0][0] != 'B')
            {
                return -1;
            }
            string names;
            // Replies without an entry in the table, such as B05, B07 and B13, fill no fields, so
            // only the result code and text are set.
            common.fillReply(m_batchpax, s_replyFields.TryGetValue(items[0], out names) ? names : "", items, response);
            response.ResultCode = items[2];
            response.ResultTxt = items[3];
            // Padding with six US chars makes indices 0 to 5 always exist. For "000000<US>OK",
            // HostCode is "000000" and HostResponse is "OK". The empty name at index 3 skips the
            // host reference.
            string[] hosts = (m_batchpax.hosts + new string((char)0x1F, 6)).Split((char)0x1F);
            string[] hostNames = { "HostCode", "HostResponse", "AuthCode", "", "HostTraceNum", "BatchNum" };
            for (int i = 0; i < hostNames.Length; i++)
            {
                if (hosts[i] != "" && hostNames[i] != "")
                {
                    common.setByName(new object[] { response }, hostNames[i], hosts[i]);
                }
            }
            response.Message = response.HostResponse;
            string[] edcNames = { "Credit", "Debit", "EBT", "Gift", "Loyalty", "Cash", "CHECK" };
            // Seven '='-separated values are mapped in order: "3=1" gives CreditCount "3",
            // DebitCount "1", and "" for the rest. Nothing is set when TotalCount is empty.
            string[] counts = (m_batchpax.TotalCount + new string('=', 7)).Split('=');
            string[] amounts = (m_batchpax.TotalAmount + new string('=', 7)).Split('=');
            for (int i = 0; i < edcNames.Length && m_batchpax.TotalCount != ""; i++)
            {
                common.setByName(new object[] { response }, edcNames[i] + "Count", counts[i]);
                common.setByName(new object[] { response }, edcNames[i] + "Amount", amounts[i]);
            }
            response.ExtData = m_batchpax.additional;
            // Padded to 13 values and written by name onto the TORResponseInfo object, only when
            // that field is non-empty.
            string[] tor = (m_batchpax.TORResponseInfo + new string((char)0x1F, 13)).Split((char)0x1F);
            string[] torNames = { "RecordType", "ReversalTimeStamp", "HostResponseCode", "HostResponseMessage", "HostReferenceNumber", "GatewayTransId", "OrigAmount", "MaskedPAN", "BatchNo", "ReversalAuthCode", "OrigTransType", "OrigTransDateTime", "OrigTransAuthCode" };
            for (int i = 0; i < torNames.Length && m_batchpax.TORResponseInfo != ""; i++)
            {
                common.setByName(new object[] { response.TORResponseInfo }, torNames[i], tor[i]);
            }
            return 0;
        }
    }
}
