/*
 * Holds twelve fleet-card prompt values as strings, covering odometer, vehicle, job, driver,
 * employee, licence, department, customer, user and prompt code. Every field starts as an empty
 * string, and each property simply stores and returns its value with no validation. Values that
 * look numeric, such as the odometer, are therefore kept exactly as text, and no format check
 * happens here.
 */
using System;
using System.Runtime.InteropServices;

namespace POSLink
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("2EE4CE22-B21A-44CE-8D7F-2BE73E80C8C5")]
    public class FleetCard
    {
        /// <summary>
        /// Jobs have both a number and an id, and so do vehicles; these are separate fields, and
        /// setting one never changes the other.
        /// </summary>
        private string m_Odometer;
        private string m_VehicleNumber;
        private string m_JobNumber;
        private string m_DriverId;
        private string m_EmployeeNumber;
        private string m_LicenseNumber;
        private string m_JobId;
        private string m_DepartmentNumber;
        private string m_CustomerData;
        private string m_UserId;
        private string m_VehicleId;
        private string m_FleetPromptCode;

        /// <summary>
        /// Because every field starts as "", a getter returns an empty string rather than null for
        /// any prompt that was never filled in.
        /// </summary>
        public FleetCard()
        {
            string strIni = "";
            m_Odometer = strIni;
            m_VehicleNumber = strIni;
            m_JobNumber = strIni;
            m_DriverId = strIni;
            m_EmployeeNumber = strIni;
            m_LicenseNumber = strIni;
            m_JobId = strIni;
            m_DepartmentNumber = strIni;
            m_CustomerData = strIni;
            m_UserId = strIni;
            m_VehicleId = strIni;
            m_FleetPromptCode = strIni;
        }

        /// <summary>
        /// The odometer is a string, so a reading such as "012345" keeps its leading zero.
        /// </summary>
        public string Odometer
        {
            get { return m_Odometer; }
            set { m_Odometer = value; }
        }

        public string VehicleNumber
        {
            get { return m_VehicleNumber; }
            set { m_VehicleNumber = value; }
        }

        public string JobNumber
        {
            get { return m_JobNumber; }
            set { m_JobNumber = value; }
        }

        public string DriverId
        {
            get { return m_DriverId; }
            set { m_DriverId = value; }
        }

        public string EmployeeNumber
        {
            get { return m_EmployeeNumber; }
            set { m_EmployeeNumber = value; }
        }

        public string LicenseNumber
        {
            get { return m_LicenseNumber; }
            set { m_LicenseNumber = value; }
        }

        public string JobId
        {
            get { return m_JobId; }
            set { m_JobId = value; }
        }

        public string DepartmentNumber
        {
            get { return m_DepartmentNumber; }
            set { m_DepartmentNumber = value; }
        }

        public string CustomerData
        {
            get { return m_CustomerData; }
            set { m_CustomerData = value; }
        }

        public string UserId
        {
            get { return m_UserId; }
            set { m_UserId = value; }
        }

        public string VehicleId
        {
            get { return m_VehicleId; }
            set { m_VehicleId = value; }
        }

        /// <summary>
        /// The prompt code is stored like the other fields; nothing here derives it from the others
        /// or checks it against them.
        /// </summary>
        public string FleetPromptCode
        {
            get { return m_FleetPromptCode; }
            set { m_FleetPromptCode = value; }
        }
    }
}
