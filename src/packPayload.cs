/*
 * Packs a PayloadRequest. pack stores the request and passes the type X00 to packEachTypeAsArray,
 * which fills packs. packEachType frames X00, the version, and the payload's ISO-8859-1 bytes in
 * Base64.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace POSLink
{
    partial class packPayload
    {
        public int pack(PayloadRequest request, ref List<string> packs)
        {
            m_request = request;
            return packEachTypeAsArray("X00", ref packs);
        }

        // X00 FS version FS base64 of the payload, framed.
        private string packEachType(string type)
        {
            return common.makeFrame(type + (char)common.FS + common.PROTOCOLVERSION + (char)common.FS + Convert.ToBase64String(Encoding.GetEncoding("iso-8859-1").GetBytes(m_request.Payload)));
        }
    }
}
