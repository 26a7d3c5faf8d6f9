using System;
using System.IO.Ports;
using System.Runtime.InteropServices;

namespace POSLink
{
    // Serial port of the UART link, over System.IO.Ports.SerialPort.
    partial class ComAccess
    {
        private SerialPort m_port;

        public ComAccess()
        {
            m_port = null;
        }

        // Opens the port 8N1 with no flow control; 0 on failure.
        public unsafe int Open(sbyte* lpszPortNum, uint baudRate, int xoff, int xon, int dataBits)
        {
            // Close first, so a second Open releases the port already held instead of keeping it
            // open.
            Close();
            try
            {
                m_port = new SerialPort(new string(lpszPortNum), (int)baudRate, Parity.None, dataBits, StopBits.One);
                m_port.Handshake = Handshake.None;
                // Bounds each ReadData call to 20 ms; Read then throws TimeoutException, which
                // ReadData reports as 0 bytes.
                m_port.ReadTimeout = 20;
                m_port.Open();
                return 1;
            }
            catch (Exception)
            {
                // Any failure while creating or opening leaves m_port null, so a later Close does
                // nothing.
                m_port = null;
                return 0;
            }
        }

        public void Close()
        {
            if (m_port != null)
            {
                m_port.Close();
                m_port = null;
            }
        }

        // Reads what has come, up to len bytes, waiting at most 20 ms; the number of bytes read.
        public unsafe uint ReadData(void* lpData, uint len)
        {
            byte[] data = new byte[len];
            int n;
            try
            {
                n = m_port.Read(data, 0, (int)len);
            }
            catch (TimeoutException)
            {
                return 0;
            }
            // Copies only the n bytes read; bytes past n in lpData are left as they were.
            Marshal.Copy(data, 0, (IntPtr)lpData, n);
            return (uint)n;
        }

        public unsafe uint WriteData(void* lpData, uint len)
        {
            byte[] data = new byte[len];
            Marshal.Copy((IntPtr)lpData, data, 0, (int)len);
            m_port.Write(data, 0, (int)len);
            return len;
        }
    }
}
