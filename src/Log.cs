/*
 * Writes timestamped ERROR and DEBUG lines to a dated text log, masks selected fields of logged
 * send and receive messages before they reach disk, and ages out or deletes old log files. Each
 * setting (on/off switch, level, retention days, file name, folder) comes from an attached
 * LogManagement object when one is set, and otherwise from the LOGSETTING section of
 * LogSetting.ini, which is read again on every call. writeLog finds a three-character command in
 * the message and tracks multi-packet receives in the g_command, g_seq and g_status fields. It
 * then passes the text to hideSensitiveData, which picks fields by their position between [1c]
 * tags. setLogPath and setClientID change where and how lines are written, and they take effect
 * only for lines written after them.
 */
using System;
using System.IO;
using System.Security;
using System.Threading;
using System.Text.RegularExpressions;
using POSLink;
using System.Collections.Generic;

/// <summary>
/// Holds one log file name plus per-instance state that carries the command, packet order and
/// separator counts from one receive packet to the next. Because that state is shared, messages of
/// two exchanges logged through one instance combine their counters.
/// </summary>
public class Log
{
    private bool logMode;
    /// <summary>
    /// Retention in days, read only by isOutDays. The constructor sets it to 30 and no method here
    /// changes it; getLogDays computes its own value separately.
    /// </summary>
    private int logDays;
    /// <summary>
    /// Address text passed to setCurrentCom as com. Every log line prints it inside braces after
    /// the thread id.
    /// </summary>
    private string commType;
    private string currentCommType;
    /// <summary>
    /// Printed inside the leading braces of each line. Before setClientID runs it is null, which
    /// string concatenation turns into empty braces.
    /// </summary>
    private string g_clientID;
    /// <summary>
    /// Folder used by removeLogAsDays; an empty value means the process's current directory.
    /// setLogPath clears it when the given folder does not exist.
    /// </summary>
    private string logPath;
    /// <summary>
    /// Command code of the multi-packet receive in progress. It is set by the first packet whose
    /// flag is "1" and cleared by the next packet with any other flag; empty means no reply is
    /// open.
    /// </summary>
    private String g_command;
    /// <summary>
    /// 1 after a receive packet with flag "1", 0 after one with any other flag. The A31 masking
    /// resets its per-reply counters when it reads 0.
    /// </summary>
    private int g_status;
    /// <summary>
    /// Running count of [1c] tags carried across the packets of an A31 reply, so a field position
    /// counted from the start of the reply can be found inside a later packet.
    /// </summary>
    private int g_fs_count;
    private int g_us_count;
    /// <summary>
    /// Packet index within the open receive: 0 for the packet that set g_command, then incremented
    /// for each later one. A31 masking uses 0 to tell the first packet from continuation packets.
    /// </summary>
    private int g_seq;
    /// <summary>
    /// Set to 1 once the A31 field it covers has been masked, so continuation packets do not look
    /// for that field again. g_track2Flag and g_track3Flag do the same for the next two fields.
    /// </summary>
    private int g_track1Flag;
    private int g_track2Flag;
    private int g_track3Flag;
    private int g_panFlag;
    /// <summary>
    /// Public, so callers can read or replace it. After setLogPath it may hold a folder as well as
    /// the dated name, and writeLog, getStartDays and isOutDays all open exactly this path.
    /// </summary>
    public string logFile;
    /// <summary>
    /// Optional settings source. When it is non-null, every get* method takes its value from it and
    /// LogSetting.ini is not read.
    /// </summary>
    private LogManagement logManage;
    private String g_currentCommType;

    public LogManagement LogManage
    {
        get { return logManage; }
        set { logManage = value; }
    }

    /**
     * Constructor init all data
     */
    public Log()
    {
        logManage = null;
        // The yyyyMMdd stamp is taken once here, so the name stays the same for the life of the
        // object unless setLogPath builds a new one.
        logFile = "POSLog" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
        logMode = true;
        logDays = 30;
        String default_value = "";
        logPath = default_value;
        g_command = default_value;
        g_track1Flag = 0;
        g_track2Flag = 0;
        g_track3Flag = 0;
        g_panFlag = 0;
    }

    /**
     * Log写入文件
     *
     * @param logType 日志类型
     * @param file 源文件名
     * @param line 当前代码行数
     * @param function 方法名
     * @param msg 日志信息
     */
    public void writeLog(int logType, String file, int line, String function, String msg)
    {
        // Both gates below are checked on every call, and with no LogManagement attached each one
        // opens LogSetting.ini. Type 0 is ERROR and type 1 is DEBUG, so a level of 0 lets only
        // ERROR lines through and a level of 1 lets both through.
        int tid = Thread.CurrentThread.ManagedThreadId;

        if (getLogMode() && logType <= getLogLevel())
        {
            FileStream fs = null;
            int tries = 0;
            while (true)
            {
                try
                {
                    // The sleep runs before every attempt, the first one included, so each written
                    // line costs at least 10 ms.
                    Thread.Sleep(10);
                    fs = new FileStream(logFile, FileMode.Append, FileAccess.Write);
                    break;
                }
                catch (IOException ex)
                {
                    // The file may be held by another writer: try for half a second, then leave this line out.
                    if (++tries >= 50)
                    {
                        return;
                    }
                }
            }

            try
            {
                // 30 * 1024 * 1024 is 31,457,280 bytes. Once the file is larger than that, it is
                // reopened and cut to zero length, so the earlier lines are dropped rather than
                // moved to another file.
                long flsz = fs.Length;
                int int_value = Convert.ToInt32(flsz);
                if (int_value > 30 * 1024 * 1024)
                {
                    fs.Close();
                    fs = new FileStream(logFile, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                    fs.Seek(0, SeekOrigin.Begin);
                    fs.SetLength(0);
                }

                // msg_logc will hold the text up to and including the first '=', and msg_type the
                // text after it. Both must end up non-empty for the masked text to replace msg.
                String msg_type = "";
                String msg_logc = "";
                String packetFlag = "";
                String Tag1c = "[1c]";
                String command = "";
                // Only raw send messages land here. The decoded form begins with the same words,
                // so it is excluded here and handled by the last branch.
                if (msg.StartsWith("Send Message") && !(msg.StartsWith("Send Message After Decode")))
                {
                    if (msg.IndexOf("=") > 0)
                    {
                        msg_logc = msg.Substring(0, msg.IndexOf("=") + 1);
                        // strLen makes the length equal to what follows '='. For "Send
                        // Message=ABC" (length 16, '=' at 12), strLen is -13 and the length is 16
                        // - 13 = 3, so msg_type is "ABC".
                        var strLen = -1 - msg.IndexOf("=");
                        msg_type = msg.Substring(msg.IndexOf("=") + 1, msg.Length + strLen);
                    }

                    // The command is the three characters right before the first [1c]. When those
                    // are "000", the three characters after the four-character tag are used
                    // instead.
                    int fs_index = msg.IndexOf(Tag1c);
                    if (fs_index >= 0)
                    {
                        command = msg.Substring(fs_index - 3, 3);
                        if (command == "000")
                        {
                            command = msg.Substring(fs_index + 4, 3);
                        }
                    }
                }
                else if (msg.StartsWith("Receive Message") && !(msg.StartsWith("Receive Message After Decode")))
                {
                    msg_logc = msg.Substring(0, msg.IndexOf("=") + 1);
                    var strLen = -1 - msg.IndexOf("=");
                    msg_type = msg.Substring(msg.IndexOf("=") + 1, msg.Length + strLen);

                    // The first 17 characters are skipped before the packet flag is looked for.
                    // The flag field is the text before the first [1c] of what remains.
                    String msgTmp = msg.Substring(17, msg.Length - 17);

                    packetFlag = elementAt(msgTmp, Tag1c, 0, 1);
                    try
                    {
                        // A flag field shorter than four characters makes Substring throw, and the
                        // empty catch then leaves command empty, so no command-specific masking is
                        // applied. For a field starting with [02], the next character is taken as
                        // the flag.
                        if (packetFlag.Substring(0, 4) == "[02]")
                        {
                            packetFlag = packetFlag.Substring(4, 1);
                            if ("1" == packetFlag)
                            {
                                g_status = 1;
                                // A flag of "1" with no open reply starts one: the command is
                                // field 1 of the whole message and the packet counter restarts at
                                // 0. An already open reply keeps its command and counts one more
                                // packet.
                                if ("" == g_command)
                                {
                                    command = elementAt(msg, Tag1c, 1, 1);
                                    g_command = command;
                                    g_seq = 0;
                                }
                                else
                                {
                                    command = g_command;
                                    g_seq++;
                                }
                            }
                            else
                            {
                                // Any flag other than "1" closes the reply. An open reply supplies
                                // its stored command; otherwise field 1 is used, or field 2 when
                                // field 1 is "000". g_command is emptied in both cases, so the
                                // next flag of "1" opens a new reply.
                                g_status = 0;
                                if ("" != g_command)
                                {
                                    command = g_command;
                                    g_seq++;
                                }
                                else
                                {
                                    command = elementAt(msg, Tag1c, 1, 1);
                                    if (command == "000")
                                    {
                                        command = elementAt(msg, Tag1c, 2, 1);
                                    }
                                }
                                g_command = "";
                            }
                        }
                    }
                    catch (Exception e)
                    {
                    
                    }
                }
                else if (msg.StartsWith("Send Message After Decode") || msg.StartsWith("Receive Message After Decode"))
                {
                    // Decoded messages carry the command as the first three characters after '='.
                    // It is used only when that text is longer than four characters.
                    msg_logc = msg.Substring(0, msg.IndexOf("=") + 1);
                    var strLen = -1 - msg.IndexOf("=");
                    msg_type = msg.Substring(msg.IndexOf("=") + 1, msg.Length + strLen);
                    if (msg_type.Length > 4)
                    {
                        command = msg_type.Substring(0, 3);
                    }
                }

                // With an empty or unmatched command, hideSensitiveData returns the text
                // unchanged. Messages that fit none of the branches above keep msg exactly as it
                // was passed in.
                msg_type = hideSensitiveData(command, msg_type);
                if (!string.IsNullOrEmpty(msg_logc) && !string.IsNullOrEmpty(msg_type))
                {
                    msg = msg_logc + msg_type;
                }
                // Keeps only the part after the last backslash. "C:\src\Log.cs" gives "Log.cs",
                // and a name with no backslash (LastIndexOf returns -1) is kept whole.
                int num = file.LastIndexOf("\\");
                file = file.Substring(num + 1, file.Length - num - 1);

                String time_now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                String logLine = "";
                // Only types 0 and 1 build a line. Any other type that passes the level check,
                // such as 2 with a configured level of 2, writes an empty line.
                if (logType == 0)
                {
                    logLine = "{" + g_clientID + "}" + "[" + time_now
                            + "]ERROR:[" + file + "-" + Convert.ToString(line) + " ] " + function
                            + " [ " + tid + " ]" + " {" + commType + "} : " + msg;
                }
                else if (logType == 1)
                {
                    logLine = "{" + g_clientID + "}" + "[" + time_now
                            + "]DEBUG:[" + file + "-" + Convert.ToString(line) + " ] " + function
                            + " [ " + tid + " ] " + " {" + commType + "} : " + msg;
                }

                // Closing the writer also closes fs, so the later Close calls on the same stream
                // have nothing left to release.
                StreamWriter logFileWriter = new StreamWriter(fs);
                logFileWriter.WriteLine(logLine);
                logFileWriter.Close();
                fs.Close();
            }
            finally
            {
                fs.Close();
            }
        }
    }

    public DateTime getStartDays()
    {
        // Returns the timestamp from the file's first line, taken between its first '[' and the
        // next ']'. That is where writeLog puts the yyyy-MM-dd HH:mm:ss.fff time when the client
        // ID has no brackets. A missing file, an empty first line, an unparsable stamp, or an
        // empty file (ReadLine gives null and IndexOf throws) all lead to DateTime.Now.
        StreamReader fs = null;
        // removeLogAsDays takes the monitor on the same instance, so within one Log object,
        // reading the first line and deleting files do not overlap.
        Monitor.Enter(this);
        try
        {
            try
            {
                fs = new StreamReader(logFile);
                string start_time = fs.ReadLine();
                if (start_time != "")
                {
                    int begin = start_time.IndexOf("[");
                    int index = start_time.IndexOf("]", begin + 1);
                    DateTime time = DateTime.Parse(start_time.Substring(begin + 1, index - begin - 1));
                    fs.Close();
                    return time;
                }
            }
            catch (Exception e3)
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }

            if (fs != null)
            {
                fs.Close();
            }
        }
        finally
        {
            Monitor.Exit(this);
        }

        return DateTime.Now;
    }

    public DateTime getEndDays()
    {
        // The end of the retention window is always the current moment.
        return DateTime.Now;
    }

    /**
     * 判断时间是否过期
     */
    public Boolean isOutDays()
    {
        // Returns true when the date of the file's first line plus logDays - 1 days falls before
        // today. With the default of 30 and a first line on day D, date3 is D + 29, so the result
        // is false through D + 29 and true from D + 30. A missing file gives false, and so does a
        // fallback to the current time in getStartDays.
        if (!(File.Exists(logFile)))
        {
            return false;
        }
        getStartDays();
        try
        {
            DateTime time = getEndDays();
            var date1 = time.Date;
            var date2= getStartDays();
            var date3 = date2.AddDays(logDays - 1);
            if (date3.Date < date1)
            {
                return true;
            }
            return false;
        }
        catch (Exception ex)
        {
            return false;
        }
    }

    /**
     * 删除N天前的日志文件
     *
     * @param days
     */
    public void removeLogAsDays(int days)
    {
        // A days value of 0 turns deletion off. Otherwise, files matching the configured name with
        // anything between base name and extension are listed. Each file whose eight characters
        // after the base name read as a yyyyMMdd date more than days whole days before today is
        // deleted.
        Monitor.Enter(this);
        try
        {
            if (days != 0)
            {
                string tempFile = getLogFileName();
                int tempFileBaseLength;
                // The pattern and the base length must agree. A configured "Trans.log" gives the
                // pattern "Trans*.log" and base length 5, so the date is read from index 5; the
                // default "POSLog*.txt" uses 6, the length of "POSLog".
                if ("" == tempFile)
                {
                    tempFile = "POSLog*.txt";
                    tempFileBaseLength = 6;
                }
                else
                {
                    try
                    {
                        // A name that the Path methods reject falls back to the default pattern
                        // and base length.
                        string tempFileBaseName = Path.GetFileNameWithoutExtension(tempFile);
                        string tempFileBaseExtension = Path.GetExtension(tempFile);
                        tempFile = tempFileBaseName + "*" + tempFileBaseExtension;
                        tempFileBaseLength = tempFileBaseName.Length;
                    }
                    catch (Exception ex)
                    {
                        tempFile = "POSLog*.txt";
                        tempFileBaseLength = 6;
                    }
                }

                String[] fileArray;
                if ("" != logPath)
                {
                    // If the configured folder no longer exists, the call ends with nothing
                    // deleted; the finally block still releases the monitor.
                    if (!Directory.Exists(logPath))
                    {
                        return;
                    }
                    fileArray = Directory.GetFiles(logPath, tempFile);
                }
                else
                {
                    fileArray = Directory.GetFiles(".", tempFile);
                }

                String fileDate;
                // Both dates are midnights, so Days is a whole count. With days set to 30, a file
                // dated 31 days ago is deleted and one dated 30 days ago is kept.
                var lastDateBySys = DateTime.Today;
                foreach (var filePath in fileArray)
                {
                    string shortName = Path.GetFileName(filePath);
                    try
                    {
                        // A name that is too short, has non-digits, or holds an impossible date
                        // throws here, and the empty catch skips that file and leaves it on disk.
                        fileDate = shortName.Substring(tempFileBaseLength, 8);
                        var fileDay = new DateTime(Convert.ToInt32(fileDate.Substring(0, 4)),
                        Convert.ToInt32(fileDate.Substring(4, 2)), Convert.ToInt32(fileDate.Substring(6, 2)));
                        var dayGap = lastDateBySys.Subtract(fileDay);

                        if (dayGap.Days > days)
                        {
                            var fileInfo = new FileInfo(filePath);
                            fileInfo.Delete();
                        }
                    }
                    catch (Exception exg)
                    {
                    }
                }
            }
        }
        finally
        {
            Monitor.Exit(this);
        }
    }

    /**
     * 获取日志开关
     *
     * @return false 关闭， true 打开
     */
    public bool getLogMode()
    {
        // With LogManagement attached, the result equals its LogSwitchMode. Without it, a missing
        // LogSetting.ini means logging is on; otherwise LOGSWITCH, read with "1" as the fallback
        // argument, must parse to 1 for logging to stay on.
        var flag = true;
        if (logManage != null)
        {
            if (logManage.LogSwitchMode != flag)
            {
                return logManage.LogSwitchMode;
            }
            return true;
        }
        else
        {
            String iniPath = "LogSetting.ini";
            String item = "LOGSWITCH";
            if (!(File.Exists(iniPath)))
            {
                return true;
            }
            NIniFile file = new NIniFile(iniPath);
            file.Section = "LOGSETTING";
            return Convert.ToInt32(file.Read(item, "1")) == 1;
        }
    }

    /**
     * 获取日志级别
     *
     * @return 从上到下异常级别：0 ~ 1
     */
    public int getLogLevel()
    {
        // A LogLevel of 0 on LogManagement is treated as unset and becomes 1, so with that object
        // attached the level is 1 or higher. A LOGLEVEL of 0 from LogSetting.ini is passed through
        // as 0, while a missing file or an empty entry gives 1.
        if (logManage != null)
        {
            if (logManage.LogLevel != 0)
            {
                return logManage.LogLevel;
            }
            return 1;
        }
        else
        {
            String iniPath = "LogSetting.ini";
            String item = "LOGLEVEL";
            if (!(File.Exists(iniPath)))
            {
                return 1;
            }
            NIniFile file = new NIniFile(iniPath);
            file.Section = "LOGSETTING";
            String level = file.Read(item, "1");
            if (level == "")
            {
                return 1;
            }
            return Convert.ToInt32(level);
        }
    }

    /**
     * 设置当前通讯方式 + 通信地址信息
     *
     * @param comType 通讯方式
     * @param com
     */
    public void setCurrentCom(String comType, String com)
    {
        // comType is stored in two fields and getCurrentCom returns the second. Only com appears
        // in log lines.
        this.currentCommType = comType;
        g_currentCommType = comType;
        this.commType = com;
    }

    /**
     * 获取当前通信方式
     *
     * @return
     */
    public String getCurrentCom()
    {
        return g_currentCommType;
    }

    /**
     * Set the storage location of the log file，It support the absolute path that
     * you should use "/"。
     *
     * @param path 路径
     * @param fileName 文件名
     */
    public void setLogPath(String path, String fileName)
    {
        // Rebuilds logFile from a folder and an optional name. With an existing folder,
        // "Trans.log" becomes folder/Trans + yyyyMMdd + .log, and an empty name puts the current
        // logFile inside the folder. With a folder that does not exist, logPath is cleared and the
        // dated name is used in the current directory; if no name is given, logFile is left as it
        // was.
        logPath = path;
        if (Directory.Exists(path))
        {
            if (fileName != "")
            {
                string temp = Path.GetFileNameWithoutExtension(fileName);
                string tempExtension = Path.GetExtension(fileName);
                temp = temp + DateTime.Now.ToString("yyyyMMdd") + tempExtension;
                logFile = Path.Combine(path, temp);
            }
            else
            {
                logFile = Path.Combine(path, logFile);
            }
        }
        else
        {
            logPath = "";
            if (fileName != "")
            {
                string temp = Path.GetFileNameWithoutExtension(fileName);
                string tempExtension = Path.GetExtension(fileName);
                temp = temp + DateTime.Now.ToString("yyyyMMdd") + tempExtension;
                logFile = temp;
            }
        }
        // A result over 255 characters falls back to the default dated name in the current
        // directory. Empty LOGFILENAME and LOGFILEPATH entries are then written to LogSetting.ini,
        // so later reads of those settings give "".
        if (logFile.Length > 255)
        {
            logFile = "POSLog" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            logPath = "";

            String iniPath = "LogSetting.ini";
            String item = "LOGFILENAME";
            String itempath = "LOGFILEPATH";
            var file = new NIniFile(iniPath);
            file.Section = "LOGSETTING";
            file.Write(item, "");
            file.Write(itempath, "");
        }
    }

    public void setClientID(String id)
    {
        g_clientID = id;
    }

    /**
     * 获取保存日志文件天数
     *
     * @return 保存天数
     */
    public int getLogDays()
    {
        // Both sources fall back to 30 for a LogDays of 0 on LogManagement, a missing file, an
        // empty LOGDAYS entry, or one that Convert.ToInt32 cannot parse. Negative numbers are
        // returned as they are.
        if (logManage != null)
        {
            if (logManage.LogDays != 0)
            {
                return logManage.LogDays;
            }
            return 30;
        }
        else
        {
            String iniPath = "LogSetting.ini";
            String item = "LOGDAYS";
            if (!(File.Exists(iniPath)))
            {
                return 30;
            }
            NIniFile file = new NIniFile(iniPath);
            file.Section = "LOGSETTING";
            String days = file.Read(item, "30");
            if (days == "")
            {
                return 30;
            }
            int logdays;
            try
            {
                logdays = Convert.ToInt32(days);
            }
            catch (Exception e)
            {
                logdays = 30;
            }
            return logdays;
        }
    }

    public string getLogFileName()
    {
        // Returns the configured base name, not logFile. removeLogAsDays builds its search pattern
        // from it, and "" makes that method use the default "POSLog" pattern.
        String iniPath = "LogSetting.ini";
        String item = "LOGFILENAME";
        var time = DateTime.Now;
        String tempTime = time.ToString("yyyyMMdd");
        if (logManage != null)
        {
            if (logManage.LogFileName != "")
            {
                return logManage.LogFileName;
            }
            return "";
        }
        else
        {
            if (!(File.Exists(iniPath)))
            {
                return "";
            }
            NIniFile file = new NIniFile(iniPath);
            file.Section = "LOGSETTING";
            String tempName = file.Read(item, "");
            if (tempName == "")
            {
                return "";
            }
            // The pattern accepts one or more characters, none of them / : * ? " < > |. An INI
            // name containing any of these is ignored and "" is returned, while a name from
            // LogManagement is returned without this check.
            Regex reg = new Regex("^[^\\/:*?\"<>|]+$");
            if (reg.Match(tempName).Success == false)
            {
                return "";
            }
            return tempName;
        }
    }

    public string getLogFilePath()
    {
        // A path from LogManagement is returned unchecked. A path from LogSetting.ini is used only
        // if verifyPath confirms that the folder exists and that a file can be created in it;
        // otherwise "" is returned.
        String iniPath = "LogSetting.ini";
        String item = "LOGFILEPATH";
        if (logManage != null)
        {
            if (logManage.LogFilePath != "")
            {
                return logManage.LogFilePath;
            }
            return "";
        }
        else
        {
            if (!(File.Exists(iniPath)))
            {
                return "";
            }
            NIniFile file = new NIniFile(iniPath);
            file.Section = "LOGSETTING";
            String tempPath = file.Read(item, "");
            if (tempPath == "")
            {
                return "";
            }
            int temVerify = verifyPath(tempPath);
            if (temVerify != 0)
            {
                return "";
            }
            return tempPath;
        }
    }

    /**
     * Intercept message by mark.
     *
     * @param msg strings of intercept
     * @param tagValue strings of interception start  mark
     * @param index index of string
     * @param emptyValue return value of empty
     * @return
     */
    private String elementAt(String msg, String tagValue, int index, int emptyValue)
    {
        // Returns the piece at position index, counting from 0, when msg is cut at every tagValue.
        // Pieces before the last tag come back as they are. The piece after the last tag is
        // returned only when emptyValue is 1, cut at its first [03]. For "A[1c]B[1c]C[03]" with
        // tag [1c], index 0 gives "A", 1 gives "B", 2 gives "C" (or "" when emptyValue is 0), and
        // 5 gives "".
        String str = msg;
        int indx = msg.IndexOf(tagValue);
        int count = 0;
        int value_len = tagValue.Length;
        if (indx != -1)
        {
            do
            {
                if (count == index)
                {
                    return str.Substring(0, indx);
                }
                // Drops everything up to and including the tag just found; count then names the
                // position of the piece that str now starts with.
                str = str.Substring(indx + value_len, str.Length - indx - value_len);
                count++;
                indx = str.IndexOf(tagValue);
            }
            while (indx != -1);
        }
        if (emptyValue == 1)
        {
            // After the loop, str is the last piece and count is its position, so any other index
            // except 0 has no piece. Index 0 reaches here only when msg holds no tag, and then the
            // whole text is returned.
            if (index != count && index != 0)
            {
                return "";
            }

            int etx_index = str.IndexOf("[03]");
            // The cut happens only when [03] is past the first character, so a piece that begins
            // with [03] is returned unchanged.
            if (etx_index > 0)
            {
                str = str.Substring(0, etx_index);
            }
            return str;
        }
        else
        {
            return "";
        }
    }

    /**
     * 验证路径是否存在
     *
     * @param path 路径
     * @return 0:存在，-1:不存在
     */
    private int verifyPath(String path)
    {
        // Returns 0 when the folder exists and accepts a new file, and -1 otherwise. An empty path
        // returns 0 without any check.
        DirectoryInfo dir;
        if (path == "")
        {
            return 0;
        }
        else
        {
            // A bare drive such as "D:" gets a backslash so that it names the drive's root rather
            // than its current directory.
            if (path.EndsWith(":"))
            {
                path += "\\";
            }
            try
            {
                dir = new DirectoryInfo(path);
            }
            catch (Exception e)
            {
                return -1;
            }
            if (!(dir.Exists))
            {
                return -1;
            }
        }
        try
        {
            // Tests writability by creating and then deleting an empty file named with a
            // 32-hex-digit GUID ("N" format). Any failure, such as missing write permission, gives
            // -1.
            var file = new FileInfo(Path.Combine(path, Guid.NewGuid().ToString("N")));
            file.Create().Close();
            file.Delete();
            return 0;
        }
        catch (Exception e)
        {
            return -1;
        }
    }

    /**
     * Obscured sensitive data
     *
     * @param msg log
     * @return string of log
     */
    private String hideSensitiveData(String command, String msg)
    {
        // Chooses a masking rule by command. Most branches cut off the tail from the first [03]
        // onward, split the rest on [1c] into fields numbered from 0 (field 0 is the text before
        // the first tag), overwrite chosen fields, then rejoin and reattach the tail. "***:" plus
        // the length drops a field's content and keeps only its size, so "ABCDEFG" becomes
        // "***:7". Fields that are absent or empty are left alone.
        String Tag1c = "[1c]";
        String[] msgArray_T;
        int end_index_T;
        String msg_ex_T;
        // Keeps the last four characters of the first [1f] subfield of field 4 and stars the rest,
        // so a 9-character value becomes five stars followed by its last 4. Values of 4 characters
        // or fewer stay as they are.
        if (command == "T00" || command == "T02" || command == "T04" || command == "T06" || command == "T08")
        {
            // Without [03] the cut point is the end of the text, so msg_ex_T is empty and the
            // whole text is split.
            end_index_T = msg.Contains("[03]") ? msg.IndexOf("[03]") : msg.Length;
            msg_ex_T = msg.Substring(end_index_T, msg.Length - end_index_T);
            msg = msg.Substring(0, end_index_T);
            msgArray_T = msg.Split(new[] { "[1c]" }, StringSplitOptions.None);
            if (msgArray_T.Length > 4 && !String.IsNullOrEmpty(msgArray_T[4]))
            {
                var tempArray = msgArray_T[4].Split(new[] { "[1f]" }, StringSplitOptions.None);
                if (tempArray.Length > 0 && !String.IsNullOrEmpty(tempArray[0]) && tempArray[0].Length > 4)
                {
                    tempArray[0] = new string('*', tempArray[0].Length - 4) + tempArray[0].Substring(tempArray[0].Length - 4, 4);
                }
                msgArray_T[4] = String.Join("[1f]", tempArray);
            }
            msg = String.Join("[1c]", msgArray_T);
            msg = msg + msg_ex_T;
        }
        else if (command == "T12")
        {
            // Applies the same last-four rule to subfields 1, 2 and 3 of field 4.
            end_index_T = msg.Contains("[03]") ? msg.IndexOf("[03]") : msg.Length;
            msg_ex_T = msg.Substring(end_index_T, msg.Length - end_index_T);
            msg = msg.Substring(0, end_index_T);
            msgArray_T = msg.Split(new[] { "[1c]" }, StringSplitOptions.None);
            if (msgArray_T.Length > 4 && !String.IsNullOrEmpty(msgArray_T[4]))
            {
                var tempArray = msgArray_T[4].Split(new[] { "[1f]" }, StringSplitOptions.None);
                if (tempArray.Length > 1 && !String.IsNullOrEmpty(tempArray[1]) && tempArray[1].Length > 4)
                {
                    tempArray[1] = new string('*', tempArray[1].Length - 4) + tempArray[1].Substring(tempArray[1].Length - 4, 4);
                }
                if (tempArray.Length > 2 && !String.IsNullOrEmpty(tempArray[2]) && tempArray[2].Length > 4)
                {
                    tempArray[2] = new string('*', tempArray[2].Length - 4) + tempArray[2].Substring(tempArray[2].Length - 4, 4);
                }
                if (tempArray.Length > 3 && !String.IsNullOrEmpty(tempArray[3]) && tempArray[3].Length > 4)
                {
                    tempArray[3] = new string('*', tempArray[3].Length - 4) + tempArray[3].Substring(tempArray[3].Length - 4, 4);
                }
                msgArray_T[4] = String.Join("[1f]", tempArray);
            }
            msg = String.Join("[1c]", msgArray_T);
            msg = msg + msg_ex_T;
        }
        else if (command == "T15")
        {
            // A field 6 longer than 10 characters keeps its first 6 and last 4 characters with
            // stars between, so a 16-character value gets 6 stars. Shorter values become "***:"
            // plus their length.
            end_index_T = msg.Contains("[03]") ? msg.IndexOf("[03]") : msg.Length;
            msg_ex_T = msg.Substring(end_index_T, msg.Length - end_index_T);
            msg = msg.Substring(0, end_index_T);
            msgArray_T = msg.Split(new[] { "[1c]" }, StringSplitOptions.None);
            if (msgArray_T.Length > 6 && !String.IsNullOrEmpty(msgArray_T[6]))
            {
                if (msgArray_T[6].Length > 10)
                {
                    msgArray_T[6] = msgArray_T[6].Substring(0, 6) + new string('*', msgArray_T[6].Length - 10) + msgArray_T[6].Substring(msgArray_T[6].Length - 4, 4);
                }
                else
                {
                    msgArray_T[6] = "***:" + msgArray_T[6].Length;
                }
            }
            msg = String.Join("[1c]", msgArray_T);
            msg = msg + msg_ex_T;
        }
        else if (command == "A18")
        {
            // Replaces only field 3 by its length.
            end_index_T = msg.Contains("[03]") ? msg.IndexOf("[03]") : msg.Length;
            msg_ex_T = msg.Substring(end_index_T, msg.Length - end_index_T);
            msg = msg.Substring(0, end_index_T);
            msgArray_T = msg.Split(new[] { "[1c]" }, StringSplitOptions.None);
            if (msgArray_T.Length > 3 && !String.IsNullOrEmpty(msgArray_T[3]))
            {
                msgArray_T[3] = "***:" + msgArray_T[3].Length;
            }
            msg = String.Join("[1c]", msgArray_T);
            msg = msg + msg_ex_T;
        }
        else if (command == "A28")
        {
            // Applies the first-6/last-4 rule to field 2, with the length form for values of 10
            // characters or fewer.
            end_index_T = msg.Contains("[03]") ? msg.IndexOf("[03]") : msg.Length;
            msg_ex_T = msg.Substring(end_index_T, msg.Length - end_index_T);
            msg = msg.Substring(0, end_index_T);
            msgArray_T = msg.Split(new[] { "[1c]" }, StringSplitOptions.None);
            if (msgArray_T.Length > 2 && !String.IsNullOrEmpty(msgArray_T[2]))
            {
                if (msgArray_T[2].Length > 10)
                {
                    msgArray_T[2] = msgArray_T[2].Substring(0, 6) + new string('*', msgArray_T[2].Length - 10) + msgArray_T[2].Substring(msgArray_T[2].Length - 4, 4);
                }
                else
                {
                    msgArray_T[2] = "***:" + msgArray_T[2].Length;
                }
            }
            msg = String.Join("[1c]", msgArray_T);
            msg = msg + msg_ex_T;
        }
        else if (command == "A29")
        {
            // Replaces fields 5 and 6 by their lengths.
            end_index_T = msg.Contains("[03]") ? msg.IndexOf("[03]") : msg.Length;
            msg_ex_T = msg.Substring(end_index_T, msg.Length - end_index_T);
            msg = msg.Substring(0, end_index_T);
            msgArray_T = msg.Split(new[] { "[1c]" }, StringSplitOptions.None);
            if (msgArray_T.Length > 5 && !String.IsNullOrEmpty(msgArray_T[5]))
            {
                msgArray_T[5] = "***:" + msgArray_T[5].Length;
            }
            if (msgArray_T.Length > 6 && !String.IsNullOrEmpty(msgArray_T[6]))
            {
                msgArray_T[6] = "***:" + msgArray_T[6].Length;
            }
            msg = String.Join("[1c]", msgArray_T);
            msg = msg + msg_ex_T;
        }
        else if (command == "A31")
        {
            // Counts [1c] tags from the length lost when they are removed, divided by the tag's 4
            // characters: a 40-character text with 3 tags shrinks to 28, and (40 - 28) / 4 = 3.
            // Unlike the other branches, this one finds fields with elementAt and masks them with
            // Replace, so every copy of the same text in the message changes too.
            var c_fs_count = (msg.Length - msg.Replace(Tag1c, "").Length) / 4;
            if (g_track1Flag == 0)
            {
                // In the first packet, when it has more than 6 tags, field 6 up to its first '^'
                // keeps only its last 4 characters. The flag is set even when that field is empty
                // or short.
                if (c_fs_count > 6 && g_seq == 0)
                {
                    var fs_track1 = elementAt(msg, Tag1c, 6, 0);
                    if (fs_track1 != "")
                    {
                        if (fs_track1.Length > 4)
                        {
                            var fs_track1_sub = elementAt(fs_track1, "^", 0, 1);
                            var fs_track1_subx = new string('*', fs_track1_sub.Length - 4);
                            fs_track1_subx = fs_track1_subx + fs_track1_sub.Substring(fs_track1_sub.Length - 4, 4);
                            msg = msg.Replace(fs_track1_sub, fs_track1_subx);
                        }
                    }
                    g_track1Flag = 1;
                }
                else
                {
                    // In a continuation packet, the reply-wide field 6 sits at position 6 -
                    // g_fs_count: with g_fs_count at 4 it is this packet's field 2, trimmed at
                    // [03]. If that piece holds no '^', the whole piece is starred and the flag
                    // stays 0, so later packets are searched too. The search is skipped when
                    // g_fs_count is exactly 6.
                    var fsc = g_fs_count;
                    if ((fsc + c_fs_count >= 6) && (fsc != 6))
                    {
                        var fs_track1 = elementAt(msg, Tag1c, 6 - fsc, 1);
                        if (fs_track1 != "")
                        {
                            fs_track1 = elementAt(fs_track1, "[03]", 0, 1);
                            if (fs_track1 != "")
                            {
                                var fs_track1_sub = elementAt(fs_track1, "^", 0, 0);
                                if (fs_track1_sub == "")
                                {
                                    string fs_track1x = new string('*', fs_track1.Length);
                                    msg = msg.Replace(fs_track1, fs_track1x);
                                }
                                else
                                {
                                    if (fs_track1_sub.Length > 4)
                                    {
                                        var fs_track1_subx = new string('*', fs_track1_sub.Length - 4);
                                        fs_track1_subx = fs_track1_subx + fs_track1_sub.Substring(fs_track1_sub.Length - 4, 4);
                                        msg = msg.Replace(fs_track1_sub, fs_track1_subx);
                                    }
                                    g_track1Flag = 1;
                                }
                            }
                        }
                    }
                }
            }
            if (g_track2Flag == 0)
            {
                // Follows the same steps for field 7, cut at its first '=' instead of '^'.
                if (c_fs_count > 7 && g_seq == 0)
                {
                    var fs_track2 = elementAt(msg, Tag1c, 7, 0);
                    if (fs_track2 != "")
                    {
                        if (fs_track2.Length > 4)
                        {
                            var fs_track2_sub = elementAt(fs_track2, "=", 0, 1);
                            var fs_track2_subx = new string('*', fs_track2_sub.Length - 4);
                            fs_track2_subx = fs_track2_subx + fs_track2_sub.Substring(fs_track2_sub.Length - 4, 4);
                            msg = msg.Replace(fs_track2_sub, fs_track2_subx);
                        }
                    }
                    g_track2Flag = 1;
                }
                else
                {
                    var fsc = g_fs_count;
                    if ((fsc + c_fs_count >= 7) && (fsc != 7))
                    {
                        var fs_track2 = elementAt(msg, Tag1c, 7 - fsc, 1);
                        if (fs_track2 != "")
                        {
                            fs_track2 = elementAt(fs_track2, "[03]", 0, 1);
                            if (fs_track2 != "")
                            {
                                var fs_track2_sub = elementAt(fs_track2, "=", 0, 0);
                                if (fs_track2_sub == "")
                                {
                                    string fs_track2x = new string('*', fs_track2.Length);
                                    msg = msg.Replace(fs_track2, fs_track2x);
                                }
                                else
                                {
                                    if (fs_track2_sub.Length > 4)
                                    {
                                        var fs_track2x = new string('*', fs_track2_sub.Length - 4);
                                        fs_track2x = fs_track2x + fs_track2_sub.Substring(fs_track2_sub.Length - 4, 4);
                                        msg = msg.Replace(fs_track2_sub, fs_track2x);
                                    }
                                    g_track2Flag = 1;
                                }
                            }
                        }
                    }
                }
            }
            if (g_track3Flag == 0)
            {
                // Follows the same steps for field 8, also cut at its first '='.
                if (c_fs_count > 8 && g_seq == 0)
                {
                    var fs_track3 = elementAt(msg, Tag1c, 8, 0);
                    if (fs_track3 != "")
                    {
                        if (fs_track3.Length > 4)
                        {
                            var fs_track3_sub = elementAt(fs_track3, "=", 0, 1);
                            var fs_track3_subx = new string('*', fs_track3_sub.Length - 4);
                            fs_track3_subx = fs_track3_subx + fs_track3_sub.Substring(fs_track3_sub.Length - 4, 4);
                            msg = msg.Replace(fs_track3_sub, fs_track3_subx);
                        }
                    }
                    g_track3Flag = 1;
                }
                else
                {
                    var fsc = g_fs_count;
                    if ((fsc + c_fs_count >= 8) && (fsc != 8))
                    {
                        var fs_track3 = elementAt(msg, Tag1c, 8 - fsc, 1);
                        if (fs_track3 != "")
                        {
                            fs_track3 = elementAt(fs_track3, "[03]", 0, 1);
                            if (fs_track3 != "")
                            {
                                var fs_track3_sub = elementAt(fs_track3, "=", 0, 0);
                                if (fs_track3_sub == "")
                                {
                                    string fs_track3x = new string('*', fs_track3.Length);
                                    msg = msg.Replace(fs_track3, fs_track3x);
                                }
                                else
                                {
                                    if (fs_track3_sub.Length > 4)
                                    {
                                        var fs_track3x = new string('*', fs_track3_sub.Length - 4);
                                        fs_track3x = fs_track3x + fs_track3_sub.Substring(fs_track3_sub.Length - 4, 4);
                                        msg = msg.Replace(fs_track3_sub, fs_track3x);
                                    }
                                    g_track3Flag = 1;
                                }
                            }
                        }
                    }
                }
            }
            // Field 9 keeps its last 4 characters in every packet where it falls. No flag is set,
            // so a later packet can mask it again.
            if (c_fs_count > 9 && g_seq == 0)
            {
                var fs_pan = elementAt(msg, Tag1c, 9, 1);
                if (fs_pan != "")
                {
                    if (fs_pan.Length > 4)
                    {
                        var fs_panx = new string('*', fs_pan.Length - 4);
                        fs_panx = fs_panx + fs_pan.Substring(fs_pan.Length - 4, 4);
                        msg = msg.Replace(fs_pan, fs_panx);
                    }
                }
            }
            else
            {
                var fsc = g_fs_count;
                if (fsc + c_fs_count >= 9)
                {
                    var fs_pan = elementAt(msg, Tag1c, 9 - fsc, 1);
                    if (fs_pan != "")
                    {
                        fs_pan = elementAt(fs_pan, "[03]", 0, 1);
                        if (fs_pan != "")
                        {
                            if (fs_pan.Length > 4)
                            {
                                var fs_panx = new string('*', fs_pan.Length - 4);
                                fs_panx = fs_panx + fs_pan.Substring(fs_pan.Length - 4, 4);
                                msg = msg.Replace(fs_pan, fs_panx);
                            }
                        }
                    }
                }
            }
            // Carries forward this packet's tag count less one. Starting from 0 with 5 tags here
            // leaves 4, so the next packet looks for reply field 6 at its own field 2.
            g_fs_count = g_fs_count + c_fs_count - 1;
            if (g_status == 0)
            {
                // The reply is complete: the next card read is masked anew.
                g_track1Flag = 0;
                g_track2Flag = 0;
                g_track3Flag = 0;
                g_fs_count = 0;
            }
        }
        else if (command == "A37")
        {
            // Replaces field 5 by its length.
            end_index_T = msg.Contains("[03]") ? msg.IndexOf("[03]") : msg.Length;
            msg_ex_T = msg.Substring(end_index_T, msg.Length - end_index_T);
            msg = msg.Substring(0, end_index_T);
            msgArray_T = msg.Split(new[] { "[1c]" }, StringSplitOptions.None);
            if (msgArray_T.Length > 5 && !String.IsNullOrEmpty(msgArray_T[5]))
            {
                msgArray_T[5] = "***:" + msgArray_T[5].Length;
            }
            msg = String.Join("[1c]", msgArray_T);
            msg = msg + msg_ex_T;
        }
        else if (command == "A41")
        {
            // Replaces fields 8, 9 and 10 by their lengths.
            end_index_T = msg.Contains("[03]") ? msg.IndexOf("[03]") : msg.Length;
            msg_ex_T = msg.Substring(end_index_T, msg.Length - end_index_T);
            msg = msg.Substring(0, end_index_T);
            msgArray_T = msg.Split(new[] { "[1c]" }, StringSplitOptions.None);
            if (msgArray_T.Length > 8 && !String.IsNullOrEmpty(msgArray_T[8]))
            {
                msgArray_T[8] = "***:" + msgArray_T[8].Length;
            }
            if (msgArray_T.Length > 9 && !String.IsNullOrEmpty(msgArray_T[9]))
            {
                msgArray_T[9] = "***:" + msgArray_T[9].Length;
            }
            if (msgArray_T.Length > 10 && !String.IsNullOrEmpty(msgArray_T[10]))
            {
                msgArray_T[10] = "***:" + msgArray_T[10].Length;
            }
            msg = String.Join("[1c]", msgArray_T);
            msg = msg + msg_ex_T;
        }
        else if (command == "A47")
        {
            // Replaces field 5 by its length.
            end_index_T = msg.Contains("[03]") ? msg.IndexOf("[03]") : msg.Length;
            msg_ex_T = msg.Substring(end_index_T, msg.Length - end_index_T);
            msg = msg.Substring(0, end_index_T);
            msgArray_T = msg.Split(new[] { "[1c]" }, StringSplitOptions.None);
            if (msgArray_T.Length > 5 && !String.IsNullOrEmpty(msgArray_T[5]))
            {
                msgArray_T[5] = "***:" + msgArray_T[5].Length;
            }
            msg = String.Join("[1c]", msgArray_T);
            msg = msg + msg_ex_T;
        }
        else if (command == "A50")
        {
            // Replaces only field 28, so shorter messages pass through unchanged.
            end_index_T = msg.Contains("[03]") ? msg.IndexOf("[03]") : msg.Length;
            msg_ex_T = msg.Substring(end_index_T, msg.Length - end_index_T);
            msg = msg.Substring(0, end_index_T);
            msgArray_T = msg.Split(new[] { "[1c]" }, StringSplitOptions.None);
            if (msgArray_T.Length > 28 && !String.IsNullOrEmpty(msgArray_T[28]))
            {
                msgArray_T[28] = "***:" + msgArray_T[28].Length;
            }
            msg = String.Join("[1c]", msgArray_T);
            msg = msg + msg_ex_T;
        }
        else if (command == "A51")
        {
            // Covers the most fields of any branch. Fields 6, 7, 8, 12, 13, 14, 19 and 21 become
            // lengths, fields 9 and 10 use the first-6/last-4 rule, and fields 22 and 28 are
            // masked per [1f] subfield below. Fields not listed keep their text.
            end_index_T = msg.Contains("[03]") ? msg.IndexOf("[03]") : msg.Length;
            msg_ex_T = msg.Substring(end_index_T, msg.Length - end_index_T);
            msg = msg.Substring(0, end_index_T);
            msgArray_T = msg.Split(new[] { "[1c]" }, StringSplitOptions.None);
            if (msgArray_T.Length > 6 && !String.IsNullOrEmpty(msgArray_T[6]))
            {
                msgArray_T[6] = "***:" + msgArray_T[6].Length;
            }
            if (msgArray_T.Length > 7 && !String.IsNullOrEmpty(msgArray_T[7]))
            {
                msgArray_T[7] = "***:" + msgArray_T[7].Length;
            }
            if (msgArray_T.Length > 8 && !String.IsNullOrEmpty(msgArray_T[8]))
            {
                msgArray_T[8] = "***:" + msgArray_T[8].Length;
            }
            if (msgArray_T.Length > 9 && !String.IsNullOrEmpty(msgArray_T[9]))
            {
                if (msgArray_T[9].Length > 10)
                {
                    msgArray_T[9] = msgArray_T[9].Substring(0, 6) + new string('*', msgArray_T[9].Length - 10) + msgArray_T[9].Substring(msgArray_T[9].Length - 4, 4);
                }
                else
                {
                    msgArray_T[9] = "***:" + msgArray_T[9].Length;
                }
            }
            if (msgArray_T.Length > 10 && !String.IsNullOrEmpty(msgArray_T[10]))
            {
                if (msgArray_T[10].Length > 10)
                {
                    msgArray_T[10] = msgArray_T[10].Substring(0, 6) + new string('*', msgArray_T[10].Length - 10) + msgArray_T[10].Substring(msgArray_T[10].Length - 4, 4);
                }
                else
                {
                    msgArray_T[10] = "***:" + msgArray_T[10].Length;
                }
            }
            if (msgArray_T.Length > 12 && !String.IsNullOrEmpty(msgArray_T[12]))
            {
                msgArray_T[12] = "***:" + msgArray_T[12].Length;
            }
            if (msgArray_T.Length > 13 && !String.IsNullOrEmpty(msgArray_T[13]))
            {
                msgArray_T[13] = "***:" + msgArray_T[13].Length;
            }
            if (msgArray_T.Length > 14 && !String.IsNullOrEmpty(msgArray_T[14]))
            {
                msgArray_T[14] = "***:" + msgArray_T[14].Length;
            }
            if (msgArray_T.Length > 19 && !String.IsNullOrEmpty(msgArray_T[19]))
            {
                msgArray_T[19] = "***:" + msgArray_T[19].Length;
            }
            if (msgArray_T.Length > 21 && !String.IsNullOrEmpty(msgArray_T[21]))
            {
                msgArray_T[21] = "***:" + msgArray_T[21].Length;
            }
            // Only subfields 1 to 3 of field 22 and subfields 0 and 1 of field 28 are replaced;
            // other subfields of those fields keep their text.
            if (msgArray_T.Length > 22 && !String.IsNullOrEmpty(msgArray_T[22]))
            {
                var tempArray = msgArray_T[22].Split(new[] { "[1f]" }, StringSplitOptions.None);
                if (tempArray.Length > 1 && !String.IsNullOrEmpty(tempArray[1]))
                {
                    tempArray[1] = "***:" + tempArray[1].Length;
                }
                if (tempArray.Length > 2 && !String.IsNullOrEmpty(tempArray[2]))
                {
                    tempArray[2] = "***:" + tempArray[2].Length;
                }
                if (tempArray.Length > 3 && !String.IsNullOrEmpty(tempArray[3]))
                {
                    tempArray[3] = "***:" + tempArray[3].Length;
                }
                msgArray_T[22] = String.Join("[1f]", tempArray);
            }
            if (msgArray_T.Length > 28 && !String.IsNullOrEmpty(msgArray_T[28]))
            {
                var tempArray = msgArray_T[28].Split(new[] { "[1f]" }, StringSplitOptions.None);
                if (tempArray.Length > 0 && !String.IsNullOrEmpty(tempArray[0]))
                {
                    tempArray[0] = "***:" + tempArray[0].Length;
                }
                if (tempArray.Length > 1 && !String.IsNullOrEmpty(tempArray[1]))
                {
                    tempArray[1] = "***:" + tempArray[1].Length;
                }
                msgArray_T[28] = String.Join("[1f]", tempArray);
            }
            msg = String.Join("[1c]", msgArray_T);
            msg = msg + msg_ex_T;
        }
        else if (command == "A76")
        {
            // Replaces field 4 by its length.
            end_index_T = msg.Contains("[03]") ? msg.IndexOf("[03]") : msg.Length;
            msg_ex_T = msg.Substring(end_index_T, msg.Length - end_index_T);
            msg = msg.Substring(0, end_index_T);
            msgArray_T = msg.Split(new[] { "[1c]" }, StringSplitOptions.None);
            if (msgArray_T.Length > 4 && !String.IsNullOrEmpty(msgArray_T[4]))
            {
                msgArray_T[4] = "***:" + msgArray_T[4].Length;
            }
            msg = String.Join("[1c]", msgArray_T);
            msg = msg + msg_ex_T;
        }
        else if (command == "A82")
        {
            // Replaces field 6 by its length.
            end_index_T = msg.Contains("[03]") ? msg.IndexOf("[03]") : msg.Length;
            msg_ex_T = msg.Substring(end_index_T, msg.Length - end_index_T);
            msg = msg.Substring(0, end_index_T);
            msgArray_T = msg.Split(new[] { "[1c]" }, StringSplitOptions.None);
            if (msgArray_T.Length > 6 && !String.IsNullOrEmpty(msgArray_T[6]))
            {
                msgArray_T[6] = "***:" + msgArray_T[6].Length;
            }
            msg = String.Join("[1c]", msgArray_T);
            msg = msg + msg_ex_T;
        }
        else if (command == "A84")
        {
            // Replaces field 2 by its length.
            end_index_T = msg.Contains("[03]") ? msg.IndexOf("[03]") : msg.Length;
            msg_ex_T = msg.Substring(end_index_T, msg.Length - end_index_T);
            msg = msg.Substring(0, end_index_T);
            msgArray_T = msg.Split(new[] { "[1c]" }, StringSplitOptions.None);
            if (msgArray_T.Length > 2 && !String.IsNullOrEmpty(msgArray_T[2]))
            {
                msgArray_T[2] = "***:" + msgArray_T[2].Length;
            }
            msg = String.Join("[1c]", msgArray_T);
            msg = msg + msg_ex_T;
        }
        else if (command == "A85")
        {
            // Replaces fields 5 and 6 by their lengths.
            end_index_T = msg.Contains("[03]") ? msg.IndexOf("[03]") : msg.Length;
            msg_ex_T = msg.Substring(end_index_T, msg.Length - end_index_T);
            msg = msg.Substring(0, end_index_T);
            msgArray_T = msg.Split(new[] { "[1c]" }, StringSplitOptions.None);
            if (msgArray_T.Length > 5 && !String.IsNullOrEmpty(msgArray_T[5]))
            {
                msgArray_T[5] = "***:" + msgArray_T[5].Length;
            }
            if (msgArray_T.Length > 6 && !String.IsNullOrEmpty(msgArray_T[6]))
            {
                msgArray_T[6] = "***:" + msgArray_T[6].Length;
            }
            msg = String.Join("[1c]", msgArray_T);
            msg = msg + msg_ex_T;
        }
        else if (command == "A89")
        {
            // Replaces field 5 by its length.
            end_index_T = msg.Contains("[03]") ? msg.IndexOf("[03]") : msg.Length;
            msg_ex_T = msg.Substring(end_index_T, msg.Length - end_index_T);
            msg = msg.Substring(0, end_index_T);
            msgArray_T = msg.Split(new[] { "[1c]" }, StringSplitOptions.None);
            if (msgArray_T.Length > 5 && !String.IsNullOrEmpty(msgArray_T[5]))
            {
                msgArray_T[5] = "***:" + msgArray_T[5].Length;
            }
            msg = String.Join("[1c]", msgArray_T);
            msg = msg + msg_ex_T;
        }
        else if (command == "X00")
        {
            // Replaces field 2 by its length.
            end_index_T = msg.Contains("[03]") ? msg.IndexOf("[03]") : msg.Length;
            msg_ex_T = msg.Substring(end_index_T, msg.Length - end_index_T);
            msg = msg.Substring(0, end_index_T);
            msgArray_T = msg.Split(new[] { "[1c]" }, StringSplitOptions.None);
            if (msgArray_T.Length > 2 && !String.IsNullOrEmpty(msgArray_T[2]))
            {
                msgArray_T[2] = "***:" + msgArray_T[2].Length;
            }
            msg = String.Join("[1c]", msgArray_T);
            msg = msg + msg_ex_T;
        }
        else if (command == "X01")
        {
            // Replaces field 5 by its length.
            end_index_T = msg.Contains("[03]") ? msg.IndexOf("[03]") : msg.Length;
            msg_ex_T = msg.Substring(end_index_T, msg.Length - end_index_T);
            msg = msg.Substring(0, end_index_T);
            msgArray_T = msg.Split(new[] { "[1c]" }, StringSplitOptions.None);
            if (msgArray_T.Length > 5 && !String.IsNullOrEmpty(msgArray_T[5]))
            {
                msgArray_T[5] = "***:" + msgArray_T[5].Length;
            }
            msg = String.Join("[1c]", msgArray_T);
            msg = msg + msg_ex_T;
        }
        else if (command == "M00" || command == "M01")
        {
            // These messages wrap whole packets, each running from [02] to its [03]; the search
            // starts at index 4 to pass an opening [02] at the very start. Each packet's command
            // is the three characters after the tag. When the next character is a "0" or "1" flag,
            // the command is the three characters nine in instead: past the 4-character tag, the
            // flag and four more characters.
            int spx = msg.IndexOf("[02]", 4);
            int epx = msg.IndexOf("[03]");
            var AllSource = new List<String>();
            var AllTarget = new List<String>();
            if (spx > 0)
            {
                while (epx > spx)
                {
                    var subMsg = msg.Substring(spx, epx - spx + 4);
                    String subCommand;
                    if (subMsg.Substring(4, 1) != "0" && subMsg.Substring(4, 1) != "1")
                    {
                        subCommand = subMsg.Substring(4, 3);
                    }
                    else
                    {
                        subCommand = subMsg.Substring(9, 3);
                    }
                    // Each packet is masked by a recursive call with its own command, so A31
                    // packets here also move the shared A31 counters.
                    var hiddenSubMsg = hideSensitiveData(subCommand, subMsg);
                    AllSource.Add(subMsg);
                    AllTarget.Add(hiddenSubMsg);
                    // Scanning continues from the current [03] and stops when no later [02]
                    // exists. The while test ends it when the next [03] does not lie after that
                    // [02].
                    spx = msg.IndexOf("[02]", epx);
                    if (spx <= 0)
                    {
                        break;
                    }
                    epx = msg.IndexOf("[03]", spx);
                }
            }
            // Replacements wait until the scan ends so that positions found in msg stay valid
            // while it is read. Each Replace changes every copy of that packet's text.
            int index = 0;
            if (index < AllTarget.Count)
            {
                do
                {
                    msg = msg.Replace(AllSource[index], AllTarget[index]);
                    index++;
                }
                while (index < AllTarget.Count);
            }
        }

        // Commands without a branch, the empty command included, come back unchanged.
        return msg;
    }
}
