using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;


namespace POSLink
{
    class packManage
    {
        #region variable

        private ManageRequest m_request;
        private int m_errorFlag;
        private int m_packsize;
        private int m_offset;
        #endregion variable

        #region core
        #region constructor
        public packManage()
        {
            m_request = null;
        }
        #endregion constructor

        #region private function
        string getEDCType()
        {
            if ((m_request.EDCType < 0) || (m_request.EDCType >= common.slEDCpax2tgate_X.Length))
            {
                return "";
            }
            return common.slEDCpax2tgate_X[m_request.EDCType];
        }


        int readImageToArray(string imagePath, ref List<string> packs)
        {
            FileStream aFile = null;

            packs = new List<string>();

            try
            {
                aFile = new FileStream(imagePath, FileMode.Open, FileAccess.Read);

                int packcnts;
                if ((aFile.Length % m_packsize) == 0)
                {
                    packcnts = (int)aFile.Length / m_packsize;
                }
                else
                {
                    packcnts = (int)aFile.Length / m_packsize + 1;
                }

                for (int i = 0; i < packcnts; i++)
                {
                    int ireadsize = 0;
                    int isize = m_packsize;
                    byte[] readArray = new byte[isize];
                    byte[] trueArray;
                    string strpackval = "";

                    Array.Clear(readArray, 0, isize);

                    // Read from Offset into the array:
                    ireadsize = aFile.Read(readArray, 0, m_packsize);

                    trueArray = new byte[ireadsize];
                    Array.Clear(trueArray, 0, trueArray.Length);
                    Array.Copy(readArray, 0, trueArray, 0, ireadsize);

                    try
                    {
                        strpackval = Convert.ToBase64String(trueArray);
                    }
                    catch (System.ArgumentNullException)
                    {
                        aFile.Close();
                        return (-1);
                    }
                    packs.Add(strpackval);
                }

                aFile.Close();
            }
            catch (System.IO.PathTooLongException)
            {
                return (-2);
            }
            catch (System.ArgumentException)
            {
                return (-2);
            }
            catch (System.NotSupportedException)
            {
                return (-2);
            }
            catch (System.IO.FileNotFoundException)
            {
                return (-2);
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                return (-2);
            }
            catch (Exception)
            {
                return (-1);
            }


            return 0;
        }


        #region UStype
        private string ReplaceUS(string temp)
        {
            if (temp == "")
            {
                return "";
            }
            return temp.Replace("[US]", char.ToString((char)(0x1f)));
        }

        private string removeUnuseUS(string src)
        {
            int cnt = 0;
            if (0 < src.Length)
            {
                int debri = -1;
                while (src[src.Length + debri] == (char)(0x1f))
                {
                    cnt += 1;
                    debri += -1;
                    if (cnt >= src.Length)
                        break;
                }
            }
            return src.Substring(0, src.Length - cnt);
        }
        #endregion UStype

        private string removeUnuseString(string src, string separator)
        {
            string trueString;
            trueString = src;

            if (src.Length >= separator.Length)
            {
                while (true)
                {
                    int seplen;
                    seplen = trueString.Length - separator.Length;

                    if (trueString.LastIndexOf(separator) != seplen)
                    {
                        break;

                    }

                    trueString = trueString.Substring(0, trueString.Length - separator.Length);
                    if (trueString.Length < separator.Length)
                    {
                        break;
                    }
                }
            }

            return trueString;
        }
        #endregion private function
        #endregion core



        public int pack(ManageRequest request, ref List<string> packs)
        {
            throw new NotImplementedException();
        }
    }
}
