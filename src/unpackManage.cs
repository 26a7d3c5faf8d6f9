/*
 * Turns a management reply, given as string items whose command starts with 'A', into a
 * ManageResponse. unpack passes common.fillReply the shared MANAGEPAX_struct staging record, the
 * field-name list s_replyFields holds for that command, the items and the response. It then reads
 * the record back to fill the rest: KEY=VALUE additional information, VAS data, key-slot records
 * for A87, a signature saved to file and converted to PNG, and FTP settings copied into unmanaged
 * memory with the password decrypted. The other methods are helpers for these steps.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace POSLink
{
	/// <summary>
	/// Staging record for one management reply; the names listed in s_replyFields are these field
	/// names.
	/// </summary>
	internal class MANAGEPAX_struct
	{
		public string command;
		public string version;
		public string responseCode;
		public string responseMsg;
		public string sn;
		public string varvalue;
		public string buttonnum;
		public string totallen;
		public string resplen;
		public string signature;
		public string pinblock;
		public string ksn;
		public string entryMode;
		public string track1Data;
		public string track2Data;
		public string track3Data;
		public string QRCode;
		public string expiryDate;
		public string pan;
		public string text;
		public string emvData;
		public string extData;
		public string authorizeCard;
		public string signatureFlag;
		public string tagList;
		public string modelName;
		public string OSVersion;
		public string macAddress;
		public string linesPerScreen;
		public string charsPerLine;
		public string varValue1;
		public string varValue2;
		public string varValue3;
		public string varValue4;
		public string ksnData;
		public string cardInsertStatus;
		public string labelSelected;
		public string signstatus;
		public string maskedPAN;
		public string barcodeType;
		public string barcodeData;
		public string ETB;
		public string additionalAccountInfo;
		public string pinBypassStatus;
		public string contactlessTransactionPath;
		public string onlinePINFlag;
		public string encryptedEMVTLVData;
		public string encryptedSensitiveTLVData;
		public string checksum;
		public string token;
		public string tokenSN;
		public string blockValue;
		public string SAFMode;
		public string startDateTime;
		public string endDateTime;
		public string durationInDays;
		public string maxNumber;
		public string totalCeilingAmount;
		public string ceilingAmountPerCardType;
		public string HALOPerCardType;
		public string uploadMode;
		public string autoUploadIntervalTime;
		public string deleteSAFConfirmation;
		public string VAS;
		public string ftpUrl;
		public string ftpPort;
		public string ftpPath;
		public string ftpUserName;
		public string ftpPassword;
		public string sftpParam;
		public string resultData;
		public string uploadStatus;
		public string availableKeySlotCount;
		public string masterKeyInfo;
		public string sessionKeyInfo;
		public string desDukptKeyInfo;
		public string touchscreen;
		public string pinpadType;
		public string aesDukptKeyInfo;
		public string luhnValidationResult;
		public string customEncryptedData;
		public string hardwareConfigurationBitmap;
		public string appActivated;
		public string licenseExpiry;
		public string customMACData;
	} // end MANAGEPAX_struct

	internal class unpackManage
	{
		/// <summary>
		/// Owned by this instance and reused by every unpack call on it, so calls on one instance
		/// must not overlap.
		/// </summary>
		private readonly MANAGEPAX_struct m_managepax = new MANAGEPAX_struct();

		/// <summary>
		/// Writes the signature text as UTF-8 to a new file named by the local time to the second,
		/// and reports its name in tmpFileName. With an empty path the file goes under img\receipt,
		/// created as needed, and the reported name keeps that folder. Otherwise path must already
		/// exist and only the bare name is reported. Returns 0, or -997 when path is missing or the
		/// write fails.
		/// </summary>
		private int saveSig(string path, string signature,ref string tmpFileName)
		{
			
			int fileNameNo;
			FileInfo fi;
			string tmpFileName1 = null;
			
			byte[] contentBytes;
			FileStream sw = null;
			DirectoryInfo dirImg;
			DirectoryInfo dirReceipt;
			Log log = new Log();
			DateTime dt = DateTime.Now;
			string tempFileName = dt.ToString("yyyyMMddHHmmss");
			
					
			if(path == "")
			{
				dirImg = new DirectoryInfo("img");
				dirReceipt = new DirectoryInfo("img\\receipt");
				if(!dirImg.Exists)
				{
					dirImg.Create();	
				}
				if(!dirReceipt.Exists)
				{
					dirReceipt.Create();
				}
				tempFileName = "img\\receipt\\" + tempFileName;
			}
			else
			{
				if(!Directory.Exists(path))
				{
					log.writeLog(0,"..\\..\\POSLinkSourceFiles\\unpackManage.cpp",735,
						"POSLink::unpackManage::saveSig","The sig save path invalid");
					return -997;
				}
				tmpFileName1 = tempFileName;
				tempFileName = Path.Combine(path,tempFileName);
			}
			string tempFileNameFRs = tempFileName + "_";
			string tempFileNameFRs1 = tmpFileName1 + "_";
			fi = new System.IO.FileInfo(tempFileName);
			
			fileNameNo = 0;

			// A taken name makes the loop try name_0, name_1 and so on until one is free, so saves
			// within the same second do not overwrite each other; the bare name gets the same
			// suffix.
			if(fi.Exists)
			{
				
				do
				{
					tempFileName = tempFileNameFRs + fileNameNo;
					tmpFileName1 = tempFileNameFRs1 + fileNameNo;
					fi = new System.IO.FileInfo(tempFileName);
					fileNameNo ++;
				}while(fi.Exists);
			}
			try
			{
				sw = fi.Create();
				
				contentBytes = (new System.Text.UTF8Encoding(true)).GetBytes(signature);

                sw.Write(contentBytes, 0, contentBytes.Length);

                sw.Close();

                if(path == "")
					tmpFileName = tempFileName;
				else
					tmpFileName = tmpFileName1;
			}
			catch(Exception)
			{
				log.writeLog(0,"..\\..\\POSLinkSourceFiles\\unpackManage.cpp",774,
					"POSLink::unpackManage::saveSig","The sig save path invalid");
				return -997;
			}
			return 0;
		}

		/// <summary>
		/// Reads two hex characters per byte, so "0A1F" gives {0x0A, 0x1F}; an odd final character
		/// is dropped, and a non-hex pair makes Convert.ToInt32 throw FormatException.
		/// </summary>
		private byte[] hexStrToBytes(string hexStr)
		{
			int i;
			byte[] retByte;
			int byteCount = hexStr.Length / 2;

			retByte = new byte[byteCount];

			for(i=0;i< byteCount; i++)
			{
				int byteValue = Convert.ToInt32(hexStr.Substring(i*2,2),16);
				retByte[i] = (byte)byteValue;
			}	
			return retByte;

		}

		/// <summary>
		/// Decrypts hex Triple DES cipher text in CBC mode with zero padding, trims the padding and
		/// reads the bytes as ISO-8859-1. Bad hex, or input that is not a whole number of 8-byte
		/// blocks, is logged and yields an empty string.
		/// </summary>
		private string tdesDecrypt(string strString, byte[] strKey, byte[] iv)
		{
			
			TripleDESCryptoServiceProvider cryptoProvider = new TripleDESCryptoServiceProvider();
			// create the object for the triple DES cryptoprovider class
		
			byte[] outputBytes;
			
			Log log = new Log();
			
			cryptoProvider.Key = strKey;
			// set the key value for the crypto provider
			cryptoProvider.Mode = CipherMode.CBC;
			// provide the encryption mode required
			
			cryptoProvider.KeySize = 128;
			// set the keysize
			cryptoProvider.Padding = PaddingMode.Zeros;
			// setting the Padding option for the Encryption operation

			ICryptoTransform cryptoTransform = cryptoProvider.CreateDecryptor(strKey,iv);
			// set the transformation type for the triple DES
			outputBytes = new byte[0];
			try
			{
				byte[] inputBytes = hexStrToBytes(strString);
								
				outputBytes = cryptoTransform.TransformFinalBlock(inputBytes,0, inputBytes.Length) ;
				// call the transform with the final block operation
				
				outputBytes = removeUnuseZeros(outputBytes);
			}
			catch(Exception e) 
			{
				log.writeLog(0,"..\\..\\POSLinkSourceFiles\\unpackManage.cpp",800,
					"POSLink::unpackManage::tdesDecrypt",e.Message);
				return "";
			}
			return System.Text.Encoding.GetEncoding("iso-8859-1").GetString(outputBytes);

		}

		/// <summary>
		/// Trims the trailing zero bytes left by zero padding, so {0x41, 0x42, 0, 0} becomes {0x41,
		/// 0x42}. An empty input, or one whose first byte is zero, returns an empty array; this
		/// also covers an all-zero block.
		/// </summary>
		private byte[] removeUnuseZeros(byte[] msg)
		{
			int j, i,newLen,msgLen;
			byte[] newMsg;
			
			msgLen = msg.Length;
			if(msgLen == 0 || msg[0]== 0)
				return new byte[0];
			newLen = 0;
			
			for(i=msgLen-1;i>=0;i--)
			{
				if(msg[i]!= 0)
				{
					newLen = i + 1;
					break;
				} 
			}

			
			newMsg = new byte[newLen];
			for(j=0;j<newLen;j++)
				newMsg[j] = msg[j];
			return newMsg;
		}


		// Class constructor
		public unpackManage()
		{
		}

		// The MANAGEPAX_struct fields of each reply after the response message, in order.
		private static System.Collections.Generic.Dictionary<string, string> s_replyFields = new System.Collections.Generic.Dictionary<string, string>
		{
			{ "A01", "sn modelName OSVersion macAddress linesPerScreen charsPerLine extData touchscreen pinpadType hardwareConfigurationBitmap appActivated licenseExpiry" },
			{ "A03", "varvalue varValue1 varValue2 varValue3 varValue4" },
			{ "A07", "buttonnum labelSelected" },
			{ "A09", "totallen resplen signature" },
			{ "A21", "signstatus" },
			{ "A29", "pinblock ksn pinBypassStatus onlinePINFlag" },
			{ "A31", "entryMode track1Data track2Data track3Data pan expiryDate QRCode ksn additionalAccountInfo maskedPAN ETB contactlessTransactionPath luhnValidationResult" },
			{ "A37", "text" },
			{ "A39", "checksum" },
			{ "A41", "authorizeCard signatureFlag onlinePINFlag pinblock ksn ksnData emvData" },
			{ "A43", "authorizeCard emvData" },
			{ "A47", "emvData encryptedEMVTLVData encryptedSensitiveTLVData" },
			{ "A51", "entryMode emvData" },
			{ "A53", "authorizeCard emvData" },
			{ "A57", "buttonnum signstatus signature text" },
			{ "A65", "cardInsertStatus" },
			{ "A67", "token tokenSN" },
			{ "A69", "labelSelected" },
			{ "A71", "barcodeData barcodeType" },
			{ "A73", "VAS" },
			{ "A75", "VAS" },
			{ "A77", "blockValue" },
			{ "A79", "SAFMode startDateTime endDateTime durationInDays maxNumber totalCeilingAmount ceilingAmountPerCardType HALOPerCardType uploadMode autoUploadIntervalTime deleteSAFConfirmation" },
			{ "A81", "sn ftpUrl ftpPort ftpPath ftpUserName ftpPassword sftpParam uploadStatus" },
			{ "A85", "customMACData ksn" },
			{ "A87", "availableKeySlotCount masterKeyInfo sessionKeyInfo desDukptKeyInfo aesDukptKeyInfo" },
			{ "A89", "customEncryptedData" },
			{ "A91", "ksn" },
		};

		/// <summary>
		/// Copies value as ISO-8859-1 bytes into a buffer of size bytes, cutting it to size - 1
		/// bytes and ending with a zero byte; null counts as empty. With size 16 and a 20-character
		/// value, 15 bytes are copied and target[15] is set to 0.
		/// </summary>
		private static unsafe void copyString(sbyte* target, int size, string value)
		{
			byte[] bytes = Encoding.GetEncoding("iso-8859-1").GetBytes(value ?? "");
			int n = Math.Min(bytes.Length, size - 1);
			for (int i = 0; i < n; i++)
			{
				target[i] = (sbyte)bytes[i];
			}
			target[n] = 0;
		}

		// Key records are separated by RS, the slot, KSN (DUKPT only) and KCV of a record by US.
		private static DUKPTKeyInfo[] dukptKeys(string info)
		{
			if (String.IsNullOrEmpty(info))
			{
				return new DUKPTKeyInfo[0];
			}
			string[] records = info.Split((char)0x1E);
			DUKPTKeyInfo[] keys = new DUKPTKeyInfo[records.Length];
			for (int i = 0; i < records.Length; i++)
			{
				// Appending two US separators guarantees at least three parts, so a short record
				// such as "2" yields slot "2" with an empty KSN and KCV instead of an index error.
				string[] values = (records[i] + (char)0x1F + (char)0x1F).Split((char)0x1F);
				keys[i] = new DUKPTKeyInfo();
				keys[i].KeySlot = values[0];
				keys[i].KSN = values[1];
				keys[i].KCV = values[2];
			}
			return keys;
		}

		/// <summary>
		/// Reads RS-separated records of US-separated values. With type null a record is slot then
		/// KCV. Otherwise a record starts with its key type and only matching records are kept, so
		/// "TPK\x1F3\x1FAB" with type "TPK" gives slot "3" and KCV "AB". Empty records are skipped.
		/// </summary>
		private static MasterSessionKeyInfo[] sessionKeys(string info, string type)
		{
			System.Collections.Generic.List<MasterSessionKeyInfo> keys = new System.Collections.Generic.List<MasterSessionKeyInfo>();
			foreach (string record in (info ?? "").Split((char)0x1E))
			{
				string[] values = (record + (char)0x1F + (char)0x1F).Split((char)0x1F);
				if (record != "" && (type == null || values[0] == type))
				{
					MasterSessionKeyInfo key = new MasterSessionKeyInfo();
					key.KeySlot = values[type == null ? 0 : 1];
					key.KCV = values[type == null ? 1 : 2];
					keys.Add(key);
				}
			}
			return keys.ToArray();
		}

		// items: [0] command, [1] version, [2] response code, [3] response message, then the reply's fields.
		public unsafe int unpack(int iCommand, string[] items, ref ManageResponse response, string sigSavePath)
		{
			// The response and its nested objects are created before the input check, so even a -1
			// return leaves the caller a non-null response with these objects in place.
			response = new ManageResponse();
			response.MultiMerchant = new MultiMerchant();
			response.DeviceInfo = new DeviceInfo();
			response.VASResponseInfo = new VASResponseInfo();
			response.CustomMACData = new CustomMACData();
			// Command, version, code and message are all required, and the command must be three
			// or more characters starting with 'A'.
			if (items.Length < 4 || items[0].Length < 3 || items[0][0] != 'A')
			{
				return -1;
			}
			string names;
			// A command missing from s_replyFields passes an empty name list, so no field after
			// the message is named for it.
			common.fillReply(m_managepax, s_replyFields.TryGetValue(items[0], out names) ? names : "", items, response);
			m_managepax.command = items[0];
			m_managepax.version = items[1];
			m_managepax.responseCode = items[2];
			m_managepax.responseMsg = items[3];
			response.ResultCode = items[2];
			response.ResultTxt = items[3];
			// The additional information (A01, A31): KEY=VALUE items into the properties of that name, the others into ExtData.
			response.ExtData = "";
			// Both additional-information strings are joined with a US separator into one list. An
			// item with '=' after its first character gives a trimmed key, which common.setByName
			// is given to set on the response or its DeviceInfo. A key that is not set there is
			// appended as a tag, so "FOO=1" adds "<FOO>1</FOO>".
			foreach (string item in (m_managepax.extData + (char)0x1F + m_managepax.additionalAccountInfo).Split((char)0x1F))
			{
				int eq = item.IndexOf('=');
				string key = eq > 0 ? item.Substring(0, eq).Trim() : "";
				if (key != "" && !common.setByName(new object[] { response, response.DeviceInfo }, key, item.Substring(eq + 1)))
				{
					response.ExtData += "<" + key + ">" + item.Substring(eq + 1) + "</" + key + ">";
				}
			}
			response.AuthorizationResult = m_managepax.authorizeCard;
			response.UploadStatus = m_managepax.uploadStatus;
			response.CustomMACData.Data = m_managepax.customMACData;
			response.CustomMACData.KSN = m_managepax.ksn;
			// The first US-separated value is the code and the rest are the data, so
			// "01\x1Fa\x1Fb" gives code "01" and data {"a", "b"}.
			if (m_managepax.VAS != "")
			{
				string[] vas = m_managepax.VAS.Split((char)0x1F);
				response.VASResponseInfo.VASCode = vas[0];
				response.VASResponseInfo.VASData = new string[vas.Length - 1];
				Array.Copy(vas, 1, response.VASResponseInfo.VASData, 0, vas.Length - 1);
			}
			if (items[0] == "A87")
			{
				// Three extra separators guarantee four counts even when the field holds fewer;
				// the missing counts become empty strings.
				string[] counts = (m_managepax.availableKeySlotCount + "\x1f\x1f\x1f").Split((char)0x1F);
				response.MasterAvailableKeySlotCount = counts[0];
				response.SessionAvailableKeySlotCount = counts[1];
				response.DUKPTAvailableKeySlotCount = counts[2];
				response.AESDUKPTAvailableKeySlotCount = counts[3];
				response.TMK = sessionKeys(m_managepax.masterKeyInfo, null);
				// Session key records of all types share one list and carry their type first, so
				// each call keeps only one type.
				response.TPK = sessionKeys(m_managepax.sessionKeyInfo, "TPK");
				response.TAK = sessionKeys(m_managepax.sessionKeyInfo, "TAK");
				response.TDK = sessionKeys(m_managepax.sessionKeyInfo, "TDK");
				response.DUKPTKey = dukptKeys(m_managepax.desDukptKeyInfo);
				response.AESDUKPTKey = dukptKeys(m_managepax.aesDukptKeyInfo);
			}
			if (m_managepax.signature != "")
			{
				string fileName = "";
				// A save failure returns -997 with the response already partly filled. saveSig
				// reports a bare name when a save path was given, so that name is joined to the
				// path again before the PNG is written beside the saved file, using the same name
				// plus ".PNG".
				int ret = saveSig(sigSavePath, m_managepax.signature, ref fileName);
				if (ret < 0)
				{
					return ret;
				}
				response.SigFileName = fileName;
				string file = sigSavePath == "" ? fileName : Path.Combine(sigSavePath, fileName);
				new ManageRequest().ConvertSigToPic(file, "png", file + ".PNG");
			}
			if (items[0] == "A81" && m_managepax.ftpUrl != "")
			{
				// The FTP settings go into a block from UnmanagedMemory.allocate whose pointer is
				// stored on the response; this method does not free it.
				FtpServerParameter* ftp = (FtpServerParameter*)UnmanagedMemory.allocate(sizeof(FtpServerParameter));
				copyString(ftp->ftpUrl, 256, m_managepax.ftpUrl);
				copyString(ftp->ftpPort, 16, m_managepax.ftpPort);
				copyString(ftp->ftpPath, 256, m_managepax.ftpPath);
				copyString(ftp->ftpUserName, 128, m_managepax.ftpUserName);
				// The password arrives as hex Triple DES cipher text and is decrypted with the key
				// and IV held in common; a failed decryption copies an empty password.
				copyString(ftp->ftpPassword, 128, tdesDecrypt(m_managepax.ftpPassword, hexStrToBytes(common.FTPPASSWORDKEY), hexStrToBytes(common.FTPPASSWORDIV)));
				copyString(ftp->sftpParam, 128, m_managepax.sftpParam);
				response.FtpServerParameterData = ftp;
			}
			return 0;
		}
	}
}
