/*
 * Defines COM-visible data classes that hold payment-terminal values as strings, arrays or nested
 * objects. Each public property forwards to a private auto-property. ManageResponse also owns an
 * unmanaged FTP parameter block and can upload logs with it. UploadLog first checks that block. It
 * then zips the named log files in the working directory, using GetRelativeUri, RemoveAccents and
 * CopyStream, and sends the zip through FtpWebRequestUpload. writeUploadLog records the outcome,
 * and DeleteZipFile removes the zip on every path once zipping has begun. Dispose frees the block
 * and clears the pointer, so any later UploadLog call returns -1.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;
using System.Text;
using System.Xml.Serialization;
using Microsoft.Win32;
using System.Runtime.CompilerServices;


namespace POSLink
{
    /// <summary>
    /// AutoDual builds a dual COM class interface from the public members in declaration order, and
    /// the fixed Guid gives the class a stable COM identity. Reordering, inserting or removing
    /// public members changes that interface for COM clients built against it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), Guid("8E0B4BCB-8E46-4D04-B772-1A754D464858")]
    public class VASResponseInfo
	{
		/// <summary>
		/// Starts both strings empty and VASData as a zero-length array, so readers see empty
		/// values rather than null before anything is assigned.
		/// </summary>
		public VASResponseInfo()
		{
			this.m_VASCode = "";
			this.m_VASData = new string[0];
			this.m_NDEFData = "";
		}

		public string VASCode
		{
			get { return this.m_VASCode; }
			set { this.m_VASCode = value; }
		}

		/// <summary>
		/// The getter returns the stored array itself and the setter keeps the caller's array, so
		/// element changes made through either reference are seen by both.
		/// </summary>
		public string[] VASData
		{
			get { return this.m_VASData; }
			set { this.m_VASData = value; }
		}

		public string NDEFData
		{
			get { return this.m_NDEFData; }
			set { this.m_NDEFData = value; }
		}

		/// <summary>
		/// These private auto-properties hold the values behind the public properties, with no
		/// checks or conversion on the way in or out.
		/// </summary>
		private string m_VASCode { get; set; }

		private string[] m_VASData { get; set; }

		private string m_NDEFData { get; set; }
	}
}

namespace POSLink
{
    /// <summary>
    /// Same COM exposure as VASResponseInfo, but there is no constructor, so KeySlot and KCV read
    /// null until assigned.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), Guid("60CA1B45-167C-4509-A6B5-9F69D96314D9")]
	public class MasterSessionKeyInfo
	{
		public string KeySlot
		{
			get { return this.m_KeySlot; }
			set { this.m_KeySlot = value; }
		}

		public string KCV
		{
			get { return this.m_KCV; }
			set { this.m_KCV = value; }
		}

		private string m_KeySlot { get; set; }

		private string m_KCV { get; set; }
	}
}

namespace POSLink
{
    /// <summary>
    /// Public members form the AutoDual COM interface in declaration order. Internal members such
    /// as UploadStatus, MLog and FtpServerParameterData are not part of it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), Guid("0959d3ab-cffd-4e0e-9427-44fa7fc39b41")]
	public class ManageResponse : IDisposable
	{
		/// <summary>
		/// Points to an unmanaged FtpServerParameter block that this object releases in Dispose.
		/// Null means no FTP target, which makes UploadLog return -1 before it touches any file.
		/// </summary>
		internal unsafe FtpServerParameter* FtpServerParameterData;

		/// <summary>
		/// Releases the unmanaged FTP parameter block through UnmanagedMemory.delete, but only when
		/// a pointer is held.
		/// </summary>
		private void DeleteFtpServerParameterData()
		{
			unsafe
			{
				FtpServerParameter* val = this.FtpServerParameterData;
				if (val != null)
				{
					UnmanagedMemory.delete(val);
				}
			}
		}

		/// <summary>
		/// The class has no constructor, so every string, array and object property here reads null
		/// until the code that fills a response assigns it.
		/// </summary>
		public string ResultCode
		{
			get { return this.m_ResultCode; }
			set { this.m_ResultCode = value; }
		}

		public string ResultTxt
		{
			get { return this.m_ResultTxt; }
			set { this.m_ResultTxt = value; }
		}

		public string SN
		{
			get { return this.m_SN; }
			set { this.m_SN = value; }
		}

		public string VarValue
		{
			get { return this.m_VarValue; }
			set { this.m_VarValue = value; }
		}

		public string VarValue1
		{
			get { return this.m_VarValue1; }
			set { this.m_VarValue1 = value; }
		}

		public string VarValue2
		{
			get { return this.m_VarValue2; }
			set { this.m_VarValue2 = value; }
		}

		public string VarValue3
		{
			get { return this.m_VarValue3; }
			set { this.m_VarValue3 = value; }
		}

		public string VarValue4
		{
			get { return this.m_VarValue4; }
			set { this.m_VarValue4 = value; }
		}

		public string ButtonNum
		{
			get { return this.m_ButtonNum; }
			set { this.m_ButtonNum = value; }
		}

		public string SigFileName
		{
			get { return this.m_SigFileName; }
			set { this.m_SigFileName = value; }
		}

		public string PinBlock
		{
			get { return this.m_PinBlock; }
			set { this.m_PinBlock = value; }
		}

		public string KSN
		{
			get { return this.m_KSN; }
			set { this.m_KSN = value; }
		}

		public string EntryMode
		{
			get { return this.m_EntryMode; }
			set { this.m_EntryMode = value; }
		}

		public string Track1Data
		{
			get { return this.m_Track1Data; }
			set { this.m_Track1Data = value; }
		}

		public string Track2Data
		{
			get { return this.m_Track2Data; }
			set { this.m_Track2Data = value; }
		}

		public string Track3Data
		{
			get { return this.m_Track3Data; }
			set { this.m_Track3Data = value; }
		}

		public string PAN
		{
			get { return this.m_PAN; }
			set { this.m_PAN = value; }
		}

		public string MaskedPAN
		{
			get { return this.m_MaskedPAN; }
			set { this.m_MaskedPAN = value; }
		}

		public string ETB
		{
			get { return this.m_ETB; }
			set { this.m_ETB = value; }
		}

		public string ContactlessTransactionPath
		{
			get { return this.m_ContactlessTransactionPath; }
			set { this.m_ContactlessTransactionPath = value; }
		}

		public string ExpiryDate
		{
			get { return this.m_ExpiryDate; }
			set { this.m_ExpiryDate = value; }
		}

		public string CardHolderName
		{
			get { return this.m_CardHolderName; }
			set { this.m_CardHolderName = value; }
		}

		public string ServiceCode
		{
			get { return this.m_ServiceCode; }
			set { this.m_ServiceCode = value; }
		}

		public string CVVCode
		{
			get { return this.m_CVVCode; }
			set { this.m_CVVCode = value; }
		}

		public string ZipCode
		{
			get { return this.m_ZipCode; }
			set { this.m_ZipCode = value; }
		}

		public string QRCode
		{
			get { return this.m_QRCode; }
			set { this.m_QRCode = value; }
		}

		public string Text
		{
			get { return this.m_Text; }
			set { this.m_Text = value; }
		}

		public string AuthorizationResult
		{
			get { return this.m_AuthorizationResult; }
			set { this.m_AuthorizationResult = value; }
		}

		public string SignatureFlag
		{
			get { return this.m_SignatureFlag; }
			set { this.m_SignatureFlag = value; }
		}

		public string EMVData
		{
			get { return this.m_EMVData; }
			set { this.m_EMVData = value; }
		}

		public string EncryptedEMVTLVData
		{
			get { return this.m_EncryptedEMVTLVData; }
			set { this.m_EncryptedEMVTLVData = value; }
		}

		public string EncryptedSensitiveTLVData
		{
			get { return this.m_EncryptedSensitiveTLVData; }
			set { this.m_EncryptedSensitiveTLVData = value; }
		}

		public string ModelName
		{
			get { return this.m_ModelName; }
			set { this.m_ModelName = value; }
		}

		public string OSVersion
		{
			get { return this.m_OSVersion; }
			set { this.m_OSVersion = value; }
		}

		public string MacAddress
		{
			get { return this.m_MacAddress; }
			set { this.m_MacAddress = value; }
		}

		public string WifiMac
		{
			get { return this.m_WifiMac; }
			set { this.m_WifiMac = value; }
		}

		public string LinesPerScreen
		{
			get { return this.m_LinesPerScreen; }
			set { this.m_LinesPerScreen = value; }
		}

		public string CharsPerLine
		{
			get { return this.m_CharsPerLine; }
			set { this.m_CharsPerLine = value; }
		}

		public string CardInsertStatus
		{
			get { return this.m_CardInsertStatus; }
			set { this.m_CardInsertStatus = value; }
		}

		public string SignStatus
		{
			get { return this.m_SignStatus; }
			set { this.m_SignStatus = value; }
		}

		public string LabelSelected
		{
			get { return this.m_LabelSelected; }
			set { this.m_LabelSelected = value; }
		}

		public string BarcodeData
		{
			get { return this.m_BarcodeData; }
			set { this.m_BarcodeData = value; }
		}

		public string BarcodeType
		{
			get { return this.m_BarcodeType; }
			set { this.m_BarcodeType = value; }
		}

		public string Checksum
		{
			get { return this.m_Checksum; }
			set { this.m_Checksum = value; }
		}

		public string Token
		{
			get { return this.m_Token; }
			set { this.m_Token = value; }
		}

		public string TokenSN
		{
			get { return this.m_TokenSN; }
			set { this.m_TokenSN = value; }
		}

		public string BlockValue
		{
			get { return this.m_BlockValue; }
			set { this.m_BlockValue = value; }
		}

		public string TagList
		{
			get { return this.m_TagList; }
			set { this.m_TagList = value; }
		}

		public string PINBypassStatus
		{
			get { return this.m_PINBypassStatus; }
			set { this.m_PINBypassStatus = value; }
		}

		public string OnlinePINFlag
		{
			get { return this.m_OnlinePINFlag; }
			set { this.m_OnlinePINFlag = value; }
		}

		public string SAFMode
		{
			get { return this.m_SAFMode; }
			set { this.m_SAFMode = value; }
		}

		public string StartDateTime
		{
			get { return this.m_StartDateTime; }
			set { this.m_StartDateTime = value; }
		}

		public string EndDateTime
		{
			get { return this.m_EndDateTime; }
			set { this.m_EndDateTime = value; }
		}

		public string DurationInDays
		{
			get { return this.m_DurationInDays; }
			set { this.m_DurationInDays = value; }
		}

		public string MaxNumber
		{
			get { return this.m_MaxNumber; }
			set { this.m_MaxNumber = value; }
		}

		public string TotalCeilingAmount
		{
			get { return this.m_TotalCeilingAmount; }
			set { this.m_TotalCeilingAmount = value; }
		}

		public string CeilingAmountPerCardType
		{
			get { return this.m_CeilingAmountPerCardType; }
			set { this.m_CeilingAmountPerCardType = value; }
		}

		public string HALOPerCardType
		{
			get { return this.m_HALOPerCardType; }
			set { this.m_HALOPerCardType = value; }
		}

		public string UploadMode
		{
			get { return this.m_UploadMode; }
			set { this.m_UploadMode = value; }
		}

		public string AutoUploadIntervalTime
		{
			get { return this.m_AutoUploadIntervalTime; }
			set { this.m_AutoUploadIntervalTime = value; }
		}

		public string DeleteSAFConfirmation
		{
			get { return this.m_DeleteSAFConfirmation; }
			set { this.m_DeleteSAFConfirmation = value; }
		}

		public string ResultData
		{
			get { return this.m_ResultData; }
			set { this.m_ResultData = value; }
		}

		public MultiMerchant MultiMerchant
		{
            get { return this.m_MultiMerchant; }
			set { this.m_MultiMerchant = value; }
		}

		public DeviceInfo DeviceInfo
		{
			get { return this.m_DeviceInfo; }
			set { this.m_DeviceInfo = value; }
		}

		public string Cvm
		{
			get { return this.m_Cvm; }
			set { this.m_Cvm = value; }
		}

		public string TxnResult
		{
			get { return this.m_TxnResult; }
			set { this.m_TxnResult = value; }
		}

		public string TxnPath
		{
			get { return this.m_TxnPath; }
			set { this.m_TxnPath = value; }
		}

		public string IssuerScriptResults
		{
			get { return this.m_IssuerScriptResults; }
			set { this.m_IssuerScriptResults = value; }
		}

		/// <summary>
		/// ExtData is stored in m_extened; the names differ, but this pair is the only path to that
		/// value.
		/// </summary>
		public string ExtData
		{
			get { return this.m_extened; }
			set { this.m_extened = value; }
		}

		public VASResponseInfo VASResponseInfo
		{
			get { return this.m_VASResponseInfo; }
			set { this.m_VASResponseInfo = value; }
		}

        /// <summary>
        /// Key-slot counts are kept as strings exactly as set; nothing in this class parses or
        /// checks them as numbers.
        /// </summary>
        public string DUKPTAvailableKeySlotCount
        {
            get { return this.m_DUKPTAvailableKeySlotCount; }
            set { this.m_DUKPTAvailableKeySlotCount = value; }
        }

        public string AESDUKPTAvailableKeySlotCount
        {
            get { return this.m_AESDUKPTAvailableKeySlotCount; }
            set { this.m_AESDUKPTAvailableKeySlotCount = value; }
        }

        public string MasterAvailableKeySlotCount
        {
            get { return this.m_MasterAvailableKeySlotCount; }
            set { this.m_MasterAvailableKeySlotCount = value; }
        }

        public string SessionAvailableKeySlotCount
        {
            get { return this.m_SessionAvailableKeySlotCount; }
            set { this.m_SessionAvailableKeySlotCount = value; }
        }

		/// <summary>
		/// Key lists are shared by reference. Replacing an element in the returned array changes
		/// what later readers of DUKPTKey see.
		/// </summary>
		public DUKPTKeyInfo[] DUKPTKey
		{
			get { return this.m_DUKPTKey; }
			set { this.m_DUKPTKey = value; }
		}

        public DUKPTKeyInfo[] AESDUKPTKey
        {
            get { return this.m_AESDUKPTKey; }
            set { this.m_AESDUKPTKey = value; }
        }

		public MasterSessionKeyInfo[] TMK
		{
			get { return this.m_TMK; }
			set { this.m_TMK = value; }
		}

		public MasterSessionKeyInfo[] TPK
		{
			get { return this.m_TPK; }
			set { this.m_TPK = value; }
		}

		public MasterSessionKeyInfo[] TAK
		{
			get { return this.m_TAK; }
			set { this.m_TAK = value; }
		}

		public MasterSessionKeyInfo[] TDK
		{
			get { return this.m_TDK; }
			set { this.m_TDK = value; }
		}

		public string Touchscreen
		{
			get { return this.m_Touchscreen; }
			set { this.m_Touchscreen = value; }
		}

		public string PinpadType
		{
			get { return this.m_PinpadType; }
			set { this.m_PinpadType = value; }
		}

        public string LuhnValidationResult
        {
            get { return this.m_LuhnValidationResult; }
            set { this.m_LuhnValidationResult = value; }
        }

        public string CustomEncryptedData
        {
            get { return this.m_CustomEncryptedData; }
            set { this.m_CustomEncryptedData = value; }
        }

		public string HardwareConfigurationBitmap
		{
			get { return this.m_HardwareConfigurationBitmap; }
			set { this.m_HardwareConfigurationBitmap = value; }
		}

		public string AppActivated
		{
			get { return this.m_AppActivated; }
			set { this.m_AppActivated = value; }
		}

		public string LicenseExpiry
		{
			get { return this.m_LicenseExpiry; }
			set { this.m_LicenseExpiry = value; }
		}

		public CustomMACData CustomMACData
		{
            get { return this.m_CustomMACData; }
            set { this.m_CustomMACData = value; }
		}

        /// <summary>
        /// MLog is the log that writeUploadLog writes to. Leaving it null turns off all upload
        /// logging without any error.
        /// </summary>
        internal string UploadStatus
        {
            get { return this.m_UploadStatus; }
            set { this.m_UploadStatus = value; }
        }

        internal Log MLog
        {
            get { return this.m_log; }
            set { this.m_log = value; }
        }

        /// <summary>
        /// Backing stores for the public properties above; each is read and written only through
        /// its matching accessor.
        /// </summary>
        private string m_ResultCode { get; set; }

        private string m_ResultTxt { get; set; }

        private string m_SN { get; set; }

        private string m_VarValue { get; set; }

        private string m_VarValue1 { get; set; }

        private string m_VarValue2 { get; set; }

        private string m_VarValue3 { get; set; }

        private string m_VarValue4 { get; set; }

        private string m_ButtonNum { get; set; }

        private string m_SigFileName { get; set; }

        private string m_PinBlock { get; set; }

        private string m_KSN { get; set; }

        private string m_EntryMode { get; set; }

        private string m_Track1Data { get; set; }

        private string m_Track2Data { get; set; }

        private string m_Track3Data { get; set; }

        private string m_PAN { get; set; }

        private string m_ExpiryDate { get; set; }

        private string m_QRCode { get; set; }

        private string m_Text { get; set; }

        private string m_EMVData { get; set; }

        private string m_extened { get; set; }

        private string m_AuthorizationResult { get; set; }

        private string m_SignatureFlag { get; set; }

        private string m_TagList { get; set; }

        private string m_CharsPerLine { get; set; }

        private string m_LinesPerScreen { get; set; }

        private string m_MacAddress { get; set; }

        private string m_ModelName { get; set; }

        private string m_OSVersion { get; set; }

        private string m_CardInsertStatus { get; set; }

        private string m_LabelSelected { get; set; }

        private string m_SignStatus { get; set; }

        private string m_WifiMac { get; set; }

        private string m_KSNData { get; set; }

        private string m_MaskedPAN { get; set; }

        private string m_BarcodeType { get; set; }

        private string m_BarcodeData { get; set; }

        private string m_ETB { get; set; }

        private string m_AdditionalAccountInfo { get; set; }

        private string m_CVVCode { get; set; }

        private string m_ZipCode { get; set; }

        private string m_PINBypassStatus { get; set; }

        private string m_CardHolderName { get; set; }

        private string m_ServiceCode { get; set; }

        private string m_ContactlessTransactionPath { get; set; }

        private string m_OnlinePINFlag { get; set; }

        private string m_EncryptedEMVTLVData { get; set; }

        private string m_EncryptedSensitiveTLVData { get; set; }

        private string m_Checksum { get; set; }

        private string m_Token { get; set; }

        private string m_TokenSN { get; set; }

        private string m_BlockValue { get; set; }

        private string m_SAFMode { get; set; }

        private string m_StartDateTime { get; set; }

        private string m_EndDateTime { get; set; }

        private string m_DurationInDays { get; set; }

        private string m_MaxNumber { get; set; }

        private string m_TotalCeilingAmount { get; set; }

        private string m_CeilingAmountPerCardType { get; set; }

        private string m_HALOPerCardType { get; set; }

        private string m_UploadMode { get; set; }

        private string m_AutoUploadIntervalTime { get; set; }

        private string m_DeleteSAFConfirmation { get; set; }

        private VASResponseInfo m_VASResponseInfo { get; set; }

        private string m_UploadStatus { get; set; }

        private string m_ResultData { get; set; }

        private MultiMerchant m_MultiMerchant { get; set; }

        private DeviceInfo m_DeviceInfo { get; set; }

        private string m_Cvm { get; set; }

        private string m_TxnResult { get; set; }

        private string m_TxnPath { get; set; }

        private string m_IssuerScriptResults { get; set; }

        private string m_DUKPTAvailableKeySlotCount { get; set; }

        private string m_AESDUKPTAvailableKeySlotCount { get; set; }

        private string m_MasterAvailableKeySlotCount { get; set; }

        private string m_SessionAvailableKeySlotCount { get; set; }

        private DUKPTKeyInfo[] m_DUKPTKey { get; set; }
        
        private DUKPTKeyInfo[] m_AESDUKPTKey { get; set; }

        private MasterSessionKeyInfo[] m_TMK { get; set; }

        private MasterSessionKeyInfo[] m_TPK { get; set; }

        private MasterSessionKeyInfo[] m_TAK { get; set; }

        private MasterSessionKeyInfo[] m_TDK { get; set; }

        private string m_Touchscreen { get; set; }

        private string m_PinpadType { get; set; }

        private string m_LuhnValidationResult { get; set; }

        private string m_CustomEncryptedData { get; set; }

        private string m_HardwareConfigurationBitmap { get; set; }

        private string m_AppActivated { get; set; }

        private string m_LicenseExpiry { get; set; }

        private CustomMACData m_CustomMACData { get; set; }

        private Log m_log { get; set; }

        /// <summary>
        /// Removes a zip that UploadLog created. A null or empty name is ignored.
        /// </summary>
        private void DeleteZipFile(string zipFileName)
		{
			if (!string.IsNullOrEmpty(zipFileName))
			{
				// The .\\ prefix targets the working directory, where UploadLog's Package.Open
				// created the zip, so the delete hits that same file.
				zipFileName = ".\\" + zipFileName;
				// Any delete failure is swallowed, so cleanup in UploadLog's finally block cannot
				// replace the return code already chosen.
				try
				{
					File.Delete(zipFileName);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Copies everything from source to target in chunks until Read returns 0. A 40000-byte
		/// file is written as 16384, 16384 and 7232 bytes.
		/// </summary>
		private void CopyStream(Stream source, Stream target)
		{
		    int num;
		    byte[] temp;
		    temp = new byte[16384];
		    num = source.Read(temp, 0, 16384);
		    if (num > 0)
		    {
		        do
		        {
		            target.Write(temp, 0, num);
		            num = source.Read(temp, 0, 16384);
		        } while (num > 0);
		    }
		}

		/// <summary>
		/// Turns a Windows path into a package part name holding only the file name. For
		/// C:\Logs\POS Log.txt, the substring from the first backslash is \Logs\POS Log.txt, which
		/// becomes /Logs/POS_Log.txt. The last slash is at index 5, so the result is /POS_Log.txt.
		/// Part names must start with a slash, which this keeps.
		/// </summary>
		private Uri GetRelativeUri(string currentFile)
		{
			string uri;
			// IndexOf returns -1 when the path has no backslash, and Substring(-1) then throws.
			// UploadLog always joins folder and name with one, so its calls avoid this.
			uri = currentFile.Substring(currentFile.IndexOf('\\')).Replace('\\', '/').Replace(' ', '_');
			int num;
			num = uri.LastIndexOf("/");
			// Only the text from the last slash onward survives, so the same file name taken from
			// different folders maps to the same part name.
			uri = uri.Substring(num, uri.Length - num);
			return new Uri(this.RemoveAccents(uri), UriKind.Relative);
		}

		/// <summary>
		/// Reduces text to plain ASCII so the part name is usable as a relative Uri.
		/// </summary>
		private string RemoveAccents(string input)
		{
			byte[] asciiBytes;
			string str;
			// Compatibility decomposition splits an accented letter into its base letter plus a
			// combining mark, for example é into e and an accent.
			str = input.Normalize(NormalizationForm.FormKD);
			// The ASCII encoder's empty replacement fallback drops every non-ASCII character, so
			// café becomes cafe. A character with no ASCII base letter disappears completely.
			asciiBytes = Encoding.GetEncoding(Encoding.ASCII.CodePage, new EncoderReplacementFallback(""), new DecoderReplacementFallback("")).GetBytes(str);
			return Encoding.ASCII.GetString(asciiBytes);
		}

		/// <summary>
		/// Frees the unmanaged block only on an explicit dispose. With no finalizer, a false
		/// argument leaves the pointer as it is.
		/// </summary>
		protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				FtpServerParameter* val;
				val = this.FtpServerParameterData;
				if (val != null)
				{
					UnmanagedMemory.delete(val);
					// Clearing the pointer makes a second Dispose skip the delete, and makes a
					// later UploadLog return -1 instead of reading freed memory.
					this.FtpServerParameterData = null;
				}
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			// SuppressFinalize tells the runtime that cleanup has already run for this object.
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Writes to MLog only when it is set. UploadLog passes level 0 for failures and 1 for
		/// success, together with a fixed location text.
		/// </summary>
		private void writeUploadLog(int level, int line, string msg)
		{
			if (this.m_log != null)
			{
				this.m_log.writeLog(level, "..\\..\\POSLinkSourceFiles\\ManageResponse.cpp", line, "POSLink::ManageResponse::UploadLog", msg);
			}
		}

		// Zips the named log files of logFilePath (the working directory when it is not a folder) and sends the zip to the
		// FTP server of the UPLOADFTP reply: 0, -1 no FTP server or no names, -2 a file missing or the zip failed, -3 the upload failed.
		internal unsafe int UploadLog(string[] logFileNames, string logFilePath)
		{
			// The pointer is read once, and this copy supplies the FTP fields later in the method.
			FtpServerParameter* ftp = this.FtpServerParameterData;
			// This exit comes before the try block, so no zip exists yet and the finally cleanup
			// does not run.
			if (ftp == null || logFileNames == null || logFileNames.Length == 0)
			{
				writeUploadLog(0, 901, "No FTP server parameter or no log file name");
				return -1;
			}
			// A logFilePath that is not an existing directory, including a null one, falls back to
			// the working directory; Directory.Exists returns false for null. Each name is then
			// looked up there.
			string folder = Directory.Exists(logFilePath) ? logFilePath : ".";
			// The zip is named from SN, an underscore and a 14-digit local timestamp, for example
			// A1_ followed by the digits. A null SN concatenates as empty, giving a name that
			// starts with the underscore.
			string zipFileName = this.SN + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".zip";
			try
			{
				try
				{
					// FileMode.Create overwrites any zip with the same name, which can only happen
					// when two uploads run within the same second for the same SN. Disposing the
					// package at the end of this block writes the finished archive.
					using (System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(".\\" + zipFileName, FileMode.Create))
					{
						foreach (string name in logFileNames)
						{
							// CreatePart throws when two entries reduce to the same part name,
							// such as a name listed twice. That failure falls into the -2 branch.
							System.IO.Packaging.PackagePart part = package.CreatePart(GetRelativeUri(folder + "\\" + name), "text/plain", System.IO.Packaging.CompressionOption.Normal);
							// FileShare.ReadWrite allows reading a log file that another writer
							// still holds open. A missing file throws here and also yields -2.
							using (FileStream file = new FileStream(Path.Combine(folder, name), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
							{
								CopyStream(file, part.GetStream());
							}
						}
					}
				}
				catch (Exception e)
				{
					// Every failure while zipping ends here. A partly written zip is still removed
					// by the finally block below.
					writeUploadLog(0, 920, "Zip log files failed: " + e.Message);
					return -2;
				}
				try
				{
					string host = new string(ftp->ftpUrl);
					if (host.Contains("://"))
					{
						host = host.Substring(host.IndexOf("://") + 3);
					}
					string port = new string(ftp->ftpPort);
					// Slashes at both ends of the path are trimmed, so the path can be joined with
					// exactly one slash on each side.
					string path = new string(ftp->ftpPath).Trim('/');
					FtpWebRequestUpload("ftp://" + host.TrimEnd('/') + (port == "" ? "" : ":" + port) + "/" + (path == "" ? "" : path + "/") + zipFileName, new string(ftp->ftpUserName), new string(ftp->ftpPassword), ".\\" + zipFileName);
				}
				catch (Exception e)
				{
					// Errors from building the request, reading the zip or the server reply all
					// map to -3.
					writeUploadLog(0, 940, "FTP upload failed: " + e.Message);
					return -3;
				}
				// Success is logged at level 1 before the finally block deletes the uploaded zip.
				writeUploadLog(1, 944, "Upload log " + zipFileName + " Success!");
				return 0;
			}
			finally
			{
				// Runs after every return inside the outer try, including success, so no zip stays
				// in the working directory after the call.
				DeleteZipFile(zipFileName);
			}
		}

		/// <summary>
		/// Uploads one local file to a full FTP URL with the given credentials. Any failure throws,
		/// and UploadLog turns that into -3.
		/// </summary>
		private static void FtpWebRequestUpload(string url, string user, string password, string file)
		{
			System.Net.FtpWebRequest request = (System.Net.FtpWebRequest)System.Net.WebRequest.Create(url);
			request.Method = System.Net.WebRequestMethods.Ftp.UploadFile;
			request.Credentials = new System.Net.NetworkCredential(user, password);
			// Binary mode sends the zip bytes unchanged, and passive mode makes the client open
			// the data connection.
			request.UseBinary = true;
			request.UsePassive = true;
			// The whole file is read into memory before the request stream opens, so a missing or
			// locked zip fails before any network transfer.
			byte[] data = File.ReadAllBytes(file);
			using (Stream stream = request.GetRequestStream())
			{
				stream.Write(data, 0, data.Length);
			}
			// Getting the response completes the transfer. An FTP error status throws here, and
			// Close then releases the connection.
			request.GetResponse().Close();
		}
	}
}

namespace POSLink
{
    /// <summary>
    /// Same COM exposure pattern as the classes above, with every value starting empty.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), Guid("EBA8EC06-225E-4297-B08F-62750FA8869B")]
	public class MOTOECommerce
	{
		/// <summary>
		/// Starts each of the six values as an empty string, so unset fields read as empty rather
		/// than null.
		/// </summary>
		public MOTOECommerce()
		{
			this.m_MOTOECommerceMode = "";
			this.m_TransactionType = "";
			this.m_SecureType = "";
			this.m_OrderNumber = "";
			this.m_Installments = "";
			this.m_CurrentInstallment = "";
		}

		public string MOTOECommerceMode
		{
			get { return this.m_MOTOECommerceMode; }
			set { this.m_MOTOECommerceMode = value; }
		}

		public string TransactionType
		{
			get { return this.m_TransactionType; }
			set { this.m_TransactionType = value; }
		}

		public string SecureType
		{
			get { return this.m_SecureType; }
			set { this.m_SecureType = value; }
		}

		public string OrderNumber
		{
			get { return this.m_OrderNumber; }
			set { this.m_OrderNumber = value; }
		}

		public string Installments
		{
			get { return this.m_Installments; }
			set { this.m_Installments = value; }
		}

		public string CurrentInstallment
		{
			get { return this.m_CurrentInstallment; }
			set { this.m_CurrentInstallment = value; }
		}

		private string m_MOTOECommerceMode { get; set; }

		private string m_TransactionType { get; set; }

		private string m_SecureType { get; set; }

		private string m_OrderNumber { get; set; }

		private string m_Installments { get; set; }

		private string m_CurrentInstallment { get; set; }
	}
}

namespace POSLink
{
    [ClassInterface(ClassInterfaceType.AutoDual), Guid("C326F91A-164F-4059-92DF-6903FF13F1DE")]
    public class Restaurant
	{
		/// <summary>
		/// Starts the table, guest and ticket values as empty strings.
		/// </summary>
		public Restaurant()
		{
			this.m_TableNumber = "";
			this.m_GuestNumber = "";
			this.m_TicketNumber = "";
		}

		public string TableNumber
		{
			get { return this.m_TableNumber; }
			set { this.m_TableNumber = value; }
		}

		public string GuestNumber
		{
			get { return this.m_GuestNumber; }
			set { this.m_GuestNumber = value; }
		}

		public string TicketNumber
		{
			get { return this.m_TicketNumber; }
			set { this.m_TicketNumber = value; }
		}

		private string m_TableNumber { get; set; }

		private string m_GuestNumber { get; set; }

		private string m_TicketNumber { get; set; }
	}
}

namespace POSLink
{
    [ClassInterface(ClassInterfaceType.AutoDual), Guid("82D9449B-C08B-489E-8A60-01A000A5FCCF")]
    public class TransactionBehavior
	{
		/// <summary>
		/// Starts the listed flags and modes as empty strings, so a value that is never set reads
		/// as empty.
		/// </summary>
		public TransactionBehavior()
		{
			this.m_SignatureCaptureFlag = "";
			this.m_TipRequestFlag = "";
			this.m_SignatureUploadFlag = "";
			this.m_StatusReportFlag = "";
			this.m_AcceptedCardType = "";
			this.m_ProgramPromptsFlag = "";
			this.m_SignatureAcquireFlag = "";
			this.m_EntryMode = "";
			this.m_ReceiptPrintFlag = "";
			this.m_CardPresentMode = "";
			this.m_DebitNetwork = "";
			this.m_UserLanguage = "";
			this.m_AddlRspDataFlag = "";
			this.m_ForceCC = "";
			this.m_ForceFsa = "";
			this.m_AccessibilityPinPad = "";
			this.m_TransactionPromptBitmap = "";
			this.m_CofIndicator = "";
			this.m_CofInitiator = "";
			this.m_GiftCardIndicator = "";
		}

		public string SignatureCaptureFlag
		{
			get { return this.m_SignatureCaptureFlag; }
			set { this.m_SignatureCaptureFlag = value; }
		}

		public string TipRequestFlag
		{
			get { return this.m_TipRequestFlag; }
			set { this.m_TipRequestFlag = value; }
		}

		public string SignatureUploadFlag
		{
			get { return this.m_SignatureUploadFlag; }
			set { this.m_SignatureUploadFlag = value; }
		}

		public string StatusReportFlag
		{
			get { return this.m_StatusReportFlag; }
			set { this.m_StatusReportFlag = value; }
		}

		public string AcceptedCardType
		{
			get { return this.m_AcceptedCardType; }
			set { this.m_AcceptedCardType = value; }
		}

		public string ProgramPromptsFlag
		{
			get { return this.m_ProgramPromptsFlag; }
			set { this.m_ProgramPromptsFlag = value; }
		}

		public string SignatureAcquireFlag
		{
			get { return this.m_SignatureAcquireFlag; }
			set { this.m_SignatureAcquireFlag = value; }
		}

		public string EntryMode
		{
			get { return this.m_EntryMode; }
			set { this.m_EntryMode = value; }
		}

		public string ReceiptPrintFlag
		{
			get { return this.m_ReceiptPrintFlag; }
			set { this.m_ReceiptPrintFlag = value; }
		}

		public string CardPresentMode
		{
			get { return this.m_CardPresentMode; }
			set { this.m_CardPresentMode = value; }
		}

		public string DebitNetwork
		{
			get { return this.m_DebitNetwork; }
			set { this.m_DebitNetwork = value; }
		}

		public string UserLanguage
		{
			get { return this.m_UserLanguage; }
			set { this.m_UserLanguage = value; }
		}

		public string AddlRspDataFlag
		{
			get { return this.m_AddlRspDataFlag; }
			set { this.m_AddlRspDataFlag = value; }
		}

		public string ForceCC
		{
			get { return this.m_ForceCC; }
			set { this.m_ForceCC = value; }
		}

		public string ForceFsa
		{
			get { return this.m_ForceFsa; }
			set { this.m_ForceFsa = value; }
		}

		public string ForceDuplicate
		{
			get { return this.m_ForceDuplicate; }
			set { this.m_ForceDuplicate = value; }
		}

		public string AccessibilityPinPad
		{
			get { return this.m_AccessibilityPinPad; }
			set { this.m_AccessibilityPinPad = value; }
		}

		public string TransactionPromptBitmap
		{
			get { return this.m_TransactionPromptBitmap; }
			set { this.m_TransactionPromptBitmap = value; }
		}

		public string CofIndicator
		{
			get { return this.m_CofIndicator; }
			set { this.m_CofIndicator = value; }
		}

		public string CofInitiator
		{
			get { return this.m_CofInitiator; }
			set { this.m_CofInitiator = value; }
		}

		public string GiftCardIndicator
		{
			get { return this.m_GiftCardIndicator; }
			set { this.m_GiftCardIndicator = value; }
		}

		private string m_SignatureCaptureFlag { get; set; }

		private string m_TipRequestFlag { get; set; }

		private string m_SignatureUploadFlag { get; set; }

		private string m_StatusReportFlag { get; set; }

		private string m_AcceptedCardType { get; set; }

		private string m_ProgramPromptsFlag { get; set; }

		private string m_SignatureAcquireFlag { get; set; }

		private string m_EntryMode { get; set; }

		private string m_ReceiptPrintFlag { get; set; }

		private string m_CardPresentMode { get; set; }

		private string m_DebitNetwork { get; set; }

		private string m_UserLanguage { get; set; }

		private string m_AddlRspDataFlag { get; set; }

		private string m_ForceCC { get; set; }

		private string m_ForceFsa { get; set; }

		private string m_ForceDuplicate { get; set; }

		private string m_AccessibilityPinPad { get; set; }

		private string m_TransactionPromptBitmap { get; set; }

		private string m_CofIndicator { get; set; }

		private string m_CofInitiator { get; set; }

		private string m_GiftCardIndicator { get; set; }
	}
}

namespace POSLink
{
    /// <summary>
    /// Holds reference details of an earlier transaction as plain strings for COM callers.
    /// </summary>
    [Guid("264BD5BD-1D3F-4A75-B0C0-3FF34F2BC6B2"), ClassInterface(ClassInterfaceType.AutoDual)]
    public class Original
	{
		public string TransDate
		{
			get { return this.m_TransDate; }
			set { this.m_TransDate = value; }
		}

		public string Pan
		{
			get { return this.m_Pan; }
			set { this.m_Pan = value; }
		}

		public string ExpiryDate
		{
			get { return this.m_ExpiryDate; }
			set { this.m_ExpiryDate = value; }
		}

		public string TransTime
		{
			get { return this.m_TransTime; }
			set { this.m_TransTime = value; }
		}

		public string SettlementDate
		{
			get { return this.m_SettlementDate; }
			set { this.m_SettlementDate = value; }
		}

		public string TransType
		{
			get { return this.m_TransType; }
			set { this.m_TransType = value; }
		}

		public string Amount
		{
			get { return this.m_Amount; }
			set { this.m_Amount = value; }
		}

		public string BatchNumber
		{
			get { return this.m_BatchNumber; }
			set { this.m_BatchNumber = value; }
		}

		/// <summary>
		/// Code that uses TransId gets an obsolete warning at compile time, but the value is still
		/// stored and still starts empty.
		/// </summary>
		[Obsolete]
		public string TransId
		{
			get { return this.m_TransId; }
			set { this.m_TransId = value; }
		}

		public string PaymentService2000
		{
			get { return this.m_PaymentService2000; }
			set { this.m_PaymentService2000 = value; }
		}

		public string AuthorizationResponse
		{
			get { return this.m_AuthorizationResponse; }
			set { this.m_AuthorizationResponse = value; }
		}

		public string TransactionIdentifier
		{
			get { return this.m_TransactionIdentifier; }
			set { this.m_TransactionIdentifier = value; }
		}

		/// <summary>
		/// Starts the date, card, amount, batch and TransId values as empty strings.
		/// </summary>
		public Original()
		{
			this.m_TransDate = "";
			this.m_Pan = "";
			this.m_ExpiryDate = "";
			this.m_TransTime = "";
			this.m_SettlementDate = "";
			this.m_TransType = "";
			this.m_Amount = "";
			this.m_BatchNumber = "";
			this.m_TransId = "";
		}

		private string m_TransDate { get; set; }

		private string m_Pan { get; set; }

		private string m_ExpiryDate { get; set; }

		private string m_TransTime { get; set; }

		private string m_SettlementDate { get; set; }

		private string m_TransType { get; set; }

		private string m_Amount { get; set; }

		private string m_BatchNumber { get; set; }

		private string m_TransId { get; set; }

		private string m_PaymentService2000 { get; set; }

		private string m_AuthorizationResponse { get; set; }

		private string m_TransactionIdentifier { get; set; }
	}
}
