using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace POSLink
{
    [Guid("3e8a5d21-7c4b-4f90-8e16-b2d9a0c7f358")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class ManageRequest
    {
        private int m_EDCType;
        private int m_transType;
        private string m_SigSavePath;

        public int TransType
        {
            get
            {
                return this.m_transType;
            }
            set
            {
                this.m_transType = value;
            }
        }

        public int EDCType
        {
            get
            {
                return this.m_EDCType;
            }
            set
            {
                this.m_EDCType = value;
            }
        }

        public string SigSavePath
        {
            get
            {
                return this.m_SigSavePath;
            }
            set
            {
                this.m_SigSavePath = value;
            }
        }

        public ManageRequest()
        {
            this.m_EDCType = -1;
            this.m_transType = -1;
            this.m_SigSavePath = "";
        }

        public int ParseEDCType(string type)
        {
            for (int index = 0; index < common.slTrend_x.Length; ++index)
            {
                if (type.Trim() == common.slTrend_x[index].Trim())
                    return index;
            }
            return -1;
        }

        public int ParseTransType(string type)
        {
            for (int index = 0; index < common.slManageTrans.Length; ++index)
            {
                if (type.Trim() == common.slManageTrans[index].Trim())
                    return index + 1;
            }
            return -1;
        }

        /// <summary>
        /// Draw the signature points of sigFile ("x,y^x,y^...^~", "0,65535" lifts the pen) into outFile, as an image of format (png, bmp, jpg, gif).
        /// </summary>
        public int ConvertSigToPic(string sigFile, string format, string outFile)
        {
            try
            {
                string[] points = File.ReadAllText(sigFile).Split('^');
                int width = 1, height = 1;
                Point[] xy = new Point[points.Length];
                bool[] penUp = new bool[points.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    string[] p = points[i].Trim().Split(',');
                    if (p.Length != 2 || p[1] == "65535")
                    {
                        penUp[i] = true;
                        continue;
                    }
                    xy[i] = new Point(int.Parse(p[0]), int.Parse(p[1]));
                    width = Math.Max(width, xy[i].X + 1);
                    height = Math.Max(height, xy[i].Y + 1);
                }
                ImageFormat imageFormat = ImageFormat.Png;
                switch (format.Trim().ToLower())
                {
                    case "bmp": imageFormat = ImageFormat.Bmp; break;
                    case "jpg":
                    case "jpeg": imageFormat = ImageFormat.Jpeg; break;
                    case "gif": imageFormat = ImageFormat.Gif; break;
                }
                using (Bitmap bitmap = new Bitmap(width, height))
                using (Graphics graphics = Graphics.FromImage(bitmap))
                using (Pen pen = new Pen(Color.Black, 2))
                {
                    graphics.Clear(Color.White);
                    for (int i = 1; i < points.Length; i++)
                    {
                        if (!penUp[i] && !penUp[i - 1])
                        {
                            graphics.DrawLine(pen, xy[i - 1], xy[i]);
                        }
                    }
                    bitmap.Save(outFile, imageFormat);
                }
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
