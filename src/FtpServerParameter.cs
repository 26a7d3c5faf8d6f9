namespace POSLink
{
    // FTP server of the UPLOADFTP reply, in unmanaged memory (UnmanagedMemory.allocate / UnmanagedMemory.delete).
    unsafe struct FtpServerParameter
    {
        /// <summary>
        /// Fixed buffers keep the struct blittable at 912 bytes: 256+16+256+128+128+128, one byte
        /// per sbyte, with no padding.
        /// </summary>
        public fixed sbyte ftpUrl[256];
        public fixed sbyte ftpPort[16];
        public fixed sbyte ftpPath[256];
        public fixed sbyte ftpUserName[128];
        public fixed sbyte ftpPassword[128];
        public fixed sbyte sftpParam[128];
    }

    // Win32 overlapped I/O record, kept for ComAccess's field.
    struct _OVERLAPPED
    {
    }
}
