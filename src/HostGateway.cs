/*
 * Holds fourteen gateway-related strings: a reference, the gateway ID, a token request flag, a
 * token and its serial number, the card type, pass-through data, a return reason, a station ID, a
 * global UID, three customisable data slots and an eWIC discount amount. The constructor sets
 * every field to an empty string, and each property stores and returns its value unchanged.
 */
using System;
using System.Runtime.InteropServices;

namespace POSLink
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("A08E12D2-C397-4FB3-895B-C0654C87541D")]
    public class HostGateway
    {
        private string m_HRef;
        private string m_GatewayId;
        /// <summary>
        /// The token request flag is a string, not a bool, so any text the caller assigns is kept;
        /// nothing here interprets it or ties it to Token.
        /// </summary>
        private string m_TokenRequestFlag;
        private string m_Token;
        private string m_CardType;
        private string m_PassThruData;
        private string m_ReturnReason;
        private string m_StationId;
        private string m_GlobalUid;
        private string m_CustomizeData1;
        private string m_CustomizeData2;
        private string m_CustomizeData3;
        /// <summary>
        /// The discount amount is text as well; it is not parsed as a number or scaled, so "1.50"
        /// and "150" are stored as different values.
        /// </summary>
        private string m_EwicDiscountAmount;
        private string m_TokenSerialNum;

        /// <summary>
        /// With empty-string defaults, every getter returns "" for a field that was never set.
        /// </summary>
        public HostGateway()
        {
            string strIni = "";
            m_HRef = strIni;
            m_GatewayId = strIni;
            m_TokenRequestFlag = strIni;
            m_Token = strIni;
            m_CardType = strIni;
            m_PassThruData = strIni;
            m_ReturnReason = strIni;
            m_StationId = strIni;
            m_GlobalUid = strIni;
            m_CustomizeData1 = strIni;
            m_CustomizeData2 = strIni;
            m_CustomizeData3 = strIni;
            m_EwicDiscountAmount = strIni;
            m_TokenSerialNum = strIni;
        }

        public string HRef
        {
            get { return m_HRef; }
            set { m_HRef = value; }
        }

        public string GatewayId
        {
            get { return m_GatewayId; }
            set { m_GatewayId = value; }
        }
        public string TokenRequestFlag
        {
            get { return m_TokenRequestFlag; }
            set { m_TokenRequestFlag = value; }
        }

        public string Token
        {
            get { return m_Token; }
            set { m_Token = value; }
        }

        public string CardType
        {
            get { return m_CardType; }
            set { m_CardType = value; }
        }

        public string PassThruData
        {
            get { return m_PassThruData; }
            set { m_PassThruData = value; }
        }

        public string ReturnReason
        {
            get { return m_ReturnReason; }
            set { m_ReturnReason = value; }
        }

        public string StationId
        {
            get { return m_StationId; }
            set { m_StationId = value; }
        }

        public string GlobalUid
        {
            get { return m_GlobalUid; }
            set { m_GlobalUid = value; }
        }

        /// <summary>
        /// The three customisable slots are independent, and setting one leaves the other two as
        /// they were.
        /// </summary>
        public string CustomizeData1
        {
            get { return m_CustomizeData1; }
            set { m_CustomizeData1 = value; }
        }

        public string CustomizeData2
        {
            get { return m_CustomizeData2; }
            set { m_CustomizeData2 = value; }
        }

        public string CustomizeData3
        {
            get { return m_CustomizeData3; }
            set { m_CustomizeData3 = value; }
        }

        public string EwicDiscountAmount
        {
            get { return m_EwicDiscountAmount; }
            set { m_EwicDiscountAmount = value; }
        }

        public string TokenSerialNum
        {
            get { return m_TokenSerialNum; }
            set { m_TokenSerialNum = value; }
        }
    }
}
