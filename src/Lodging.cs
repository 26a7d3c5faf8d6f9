/*
 * Describes a lodging stay. RoomRate holds a stay duration, an amount and a tax, and LodgingItem
 * holds a type, an amount and a code. Lodging groups the room and folio numbers, charge type,
 * no-show flag, check-in and check-out dates, special program code and adjusted amount with an
 * array of room rates and an array of items. Every string starts empty and both arrays start with
 * zero length rather than null, so a new Lodging can be looped over without null checks until a
 * caller assigns null.
 */
using System;
using System.Runtime.InteropServices;

namespace POSLink
{
    /// <summary>
    /// One rate line whose three values are all strings; the amounts are not summed here or checked
    /// against the duration.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("E7187727-E9FE-48AA-B840-2F9D72134FDD")]
    public class RoomRate
    {
        private string m_StayDuration;
        private string m_Amount;
        private string m_Tax;

        public RoomRate()
        {
            string strIni = "";
            m_StayDuration = strIni;
            m_Amount = strIni;
            m_Tax = strIni;
        }

        public string StayDuration
        {
            get { return m_StayDuration; }
            set { m_StayDuration = value; }
        }

        public string Amount
        {
            get { return m_Amount; }
            set { m_Amount = value; }
        }
        public string Tax
        {
            get { return m_Tax; }
            set { m_Tax = value; }
        }
    }
    /// <summary>
    /// One extra charge line with its type, amount and code held as free text.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("05D95C2A-6892-4768-A736-C55ABFFA9EA9")]
    public class LodgingItem
    {
        private string m_Type;
        private string m_Amount;
        private string m_Code;

        public LodgingItem()
        {
            string strIni = "";
            m_Type = strIni;
            m_Amount = strIni;
            m_Code = strIni;
        }

        public string Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public string Amount
        {
            get { return m_Amount; }
            set { m_Amount = value; }
        }

        public string Code
        {
            get { return m_Code; }
            set { m_Code = value; }
        }
    }
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("BF1AC5F0-9A7F-479F-9EBC-5D8A9BE4B483")]
    public class Lodging
    {
        private string m_RoomNumber;
        private string m_FolioNumber;
        /// <summary>
        /// The setter stores the caller's array object itself, and the getter returns that same
        /// object.
        /// </summary>
        private RoomRate[] m_RoomRates;
        private string m_ChargeType;
        private string m_NoShowFlag;
        /// <summary>
        /// The dates are strings, so they are not parsed and no check is made that check-out comes
        /// after check-in.
        /// </summary>
        private string m_CheckInDate;
        private string m_CheckOutDate;
        private string m_SpecialProgramCode;
        private string m_DepartureAdjustedAmount;
        private LodgingItem[] m_LodgingItems;


        public Lodging()
        {
            string strIni = "";
            m_RoomNumber = strIni;
            m_FolioNumber = strIni;
            // The array has zero length rather than being null, so RoomRates.Length is 0 on a new
            // object.
            m_RoomRates = new RoomRate[0];
            m_ChargeType = strIni;
            m_NoShowFlag = strIni;
            m_CheckInDate = strIni;
            m_CheckOutDate = strIni;
            m_SpecialProgramCode = strIni;
            m_DepartureAdjustedAmount = strIni;
            // The items array also starts with zero length, for the same reason as the room rates.
            m_LodgingItems = new LodgingItem[0];
        }

        public string RoomNumber
        {
            get { return m_RoomNumber; }
            set { m_RoomNumber = value; }
        }

        public string FolioNumber
        {
            get { return m_FolioNumber; }
            set { m_FolioNumber = value; }
        }

        public RoomRate[] RoomRates
        {
            get { return m_RoomRates; }
            set { m_RoomRates = value; }
        }

        public string ChargeType
        {
            get { return m_ChargeType; }
            set { m_ChargeType = value; }
        }

        public string NoShowFlag
        {
            get { return m_NoShowFlag; }
            set { m_NoShowFlag = value; }
        }

        public string CheckInDate
        {
            get { return m_CheckInDate; }
            set { m_CheckInDate = value; }
        }

        public string CheckOutDate
        {
            get { return m_CheckOutDate; }
            set { m_CheckOutDate = value; }
        }

        public string SpecialProgramCode
        {
            get { return m_SpecialProgramCode; }
            set { m_SpecialProgramCode = value; }
        }

        public string DepartureAdjustedAmount
        {
            get { return m_DepartureAdjustedAmount; }
            set { m_DepartureAdjustedAmount = value; }
        }

        public LodgingItem[] LodgingItems
        {
            get { return m_LodgingItems; }
            set { m_LodgingItems = value; }
        }
    }
}
