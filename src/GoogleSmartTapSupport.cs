/*
 * Defines the record types a Google Smart Tap push-service request is built from. ServiceUsage,
 * ServiceUpdate and NewService each hold a few string fields. GoogleSmartTapPushService groups the
 * security, CAP and collector ID strings with one array of each record type and an end-tap string.
 * None of the constructors allocate anything, so every string and array stays null until it is
 * set. The arrays are stored by reference, so changing an element after assignment also changes
 * what the holder returns.
 */
using System;
using System.Runtime.InteropServices;

namespace POSLink
{
    /// <summary>
    /// One usage entry made of an identifier, a state, a title and a description, all held as free
    /// text.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("19266605-504C-41B3-B105-B54EFAD203BE")]
    public class ServiceUsage
    {
        private string m_UsageID;
        private string m_State;
        private string m_Title;
        private string m_Describe;

        public ServiceUsage()
        {
        }

        public string UsageID
        {
            get { return m_UsageID; }
            set { m_UsageID = value; }
        }

        public string State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        public string Describe
        {
            get { return m_Describe; }
            set { m_Describe = value; }
        }

    }
    /// <summary>
    /// One update entry made of an identifier, the operation to apply and its payload, kept as
    /// strings without any check on the operation name.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("79609486-912C-4DF7-82E2-EAFAEBDCA380")]
    public class ServiceUpdate
    {
        private string m_UpdateID;
        private string m_UpdateOperation;
        private string m_UpdatePayload;

        public ServiceUpdate()
        {
        }

        public string UpdateID
        {
            get { return m_UpdateID; }
            set { m_UpdateID = value; }
        }

        public string UpdateOperation
        {
            get { return m_UpdateOperation; }
            set { m_UpdateOperation = value; }
        }

        public string UpdatePayload
        {
            get { return m_UpdatePayload; }
            set { m_UpdatePayload = value; }
        }

    }

    /// <summary>
    /// A service to add, given by type, title and URI; the URI is neither parsed nor validated.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("666BEB60-61EB-459D-9C41-F67A1533B287")]
    public class NewService
    {
        private string m_Type;
        private string m_Title;
        private string m_URI;

        public NewService()
        {
        }

        public string Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        public string URI
        {
            get { return m_URI; }
            set { m_URI = value; }
        }

    }

    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("45592F50-BEB4-4F93-ABF1-F1BF2A534C01")]
    public class GoogleSmartTapPushService
    {
        private string m_Security;
        private string m_GoogleSmartTapCAP;
        private string m_CollectID;
        /// <summary>
        /// The three arrays may be null, empty or of different lengths, and nothing here links an
        /// entry in one array to the entry at the same index in another.
        /// </summary>
        private ServiceUsage[] m_ServiceUsageData;
        private ServiceUpdate[] m_ServiceUpdateData;
        private NewService[] m_NewServiceData;
        private string m_EndTap;

        public GoogleSmartTapPushService()
        {
        }

        public string Security
        {
            get { return m_Security; }
            set { m_Security = value; }
        }

        public string GoogleSmartTapCAP
        {
            get { return m_GoogleSmartTapCAP; }
            set { m_GoogleSmartTapCAP = value; }
        }

        public string CollectID
        {
            get { return m_CollectID; }
            set { m_CollectID = value; }
        }

        /// <summary>
        /// The getter returns the same array object the holder keeps, so callers edit the stored
        /// entries directly.
        /// </summary>
        public ServiceUsage[] ServiceUsageData
        {
            get { return m_ServiceUsageData; }
            set { m_ServiceUsageData = value; }
        }

        public ServiceUpdate[] ServiceUpdateData
        {
            get { return m_ServiceUpdateData; }
            set { m_ServiceUpdateData = value; }
        }

        public NewService[] NewServiceData
        {
            get { return m_NewServiceData; }
            set { m_NewServiceData = value; }
        }

        public string EndTap
        {
            get { return m_EndTap; }
            set { m_EndTap = value; }
        }

    }
}
