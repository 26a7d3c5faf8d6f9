/*
 * Splits a payload reply into command, version, response code, response message and a Base64
 * payload. The code and message go into a new PayloadResponse, and the payload is decoded to
 * Latin-1 text.
 */
using System;
using System.Text;


namespace POSLink
{
    class PAYLOADPAX_struct
    {
        public string command;
        public string version;
        public string responseCode;
        public string responseMsg;
        public string payload;
    }

    class unpackPayload
    {
        private const string SourceFileName = "..\\..\\POSLinkSourceFiles\\unpackPayload.cpp";

        /// <summary>
        /// Reused by every call on this instance; its fields are overwritten each time.
        /// </summary>
        private readonly PAYLOADPAX_struct m_payloadpax =new PAYLOADPAX_struct();

        public unpackPayload()
        {

        }

        public int unpack(int iCommand, string[] items, ref PayloadResponse response)
        {
            string[] pResponseField = new string[5];
	        int	n,length,i;

            response =new PayloadResponse();

            for(i=0;i<pResponseField.Length;i++)
	        {
                pResponseField[i] = "";
	        }

            length = items.Length;


            // Only the first five items are used; missing items stay empty, so a short reply never
            // indexes past items.
            if (length > 5)
	        {
		       n = 5;
	        }
            else
	        {
		       n = length;
	        }

	        for(i = 0; i < n; i++)
	        {
                pResponseField[i] = items[i];
	        }

            m_payloadpax.command = pResponseField[0];
            m_payloadpax.version = pResponseField[1];
            m_payloadpax.responseCode = pResponseField[2];
            m_payloadpax.responseMsg = pResponseField[3];
            m_payloadpax.payload = pResponseField[4];

            // Set before decoding, so these are present even when the method returns -1.
            response.ResultCode = m_payloadpax.responseCode;
            response.ResultTxt = m_payloadpax.responseMsg;

            try
            {
                // A malformed Base64 payload throws, which is logged and returned as -1.
                byte[] byteIn = Convert.FromBase64String(m_payloadpax.payload);
                response.Payload = System.Text.Encoding.GetEncoding("iso-8859-1").GetString(byteIn);
            }
            catch (System.Exception)
            {
                Log err=new Log();
                err.writeLog(1, SourceFileName, 64, "POSLink::unpackPayload::unpack", "Base64 string parsing failed!");

                return -1;
            }

            return 0;
        }
    }
}
