using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace POSLink
{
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
		private readonly MANAGEPAX_struct m_managepax = new MANAGEPAX_struct();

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
			int returnValue;
			
					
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
				returnValue = -997;
				return returnValue;
			}
			return 0;
		}

		private byte[] hexStrToBytes(string hexStr)
		{
			int i;
			byte[] retByte;
			int byteCount = hexStr.Length / 2;

			retByte = new byte[byteCount];

			for(i=0;i< byteCount; i++)
			{
				int aa = Convert.ToInt32(hexStr.Substring(i*2,2),16);
				retByte[i] = (byte)aa;
			}	
			return retByte;

		}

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

			ICryptoTransform crytpoTransform = cryptoProvider.CreateDecryptor(strKey,iv);
			// set the transformation type for the triple DES
			outputBytes = new byte[0];
			try
			{
				byte[] Inpbyte = hexStrToBytes(strString);
								
				outputBytes = crytpoTransform.TransformFinalBlock(Inpbyte,0, Inpbyte.Length) ;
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

        public int unpack(int iCommand, string[] items, ref ManageResponse response, string sigSavePath)
        {
            throw new NotImplementedException();
        }
	}
}
