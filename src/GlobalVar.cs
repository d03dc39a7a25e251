/*
 * Holds the program's shared static state and the settings it keeps between runs: chart curve
 * settings, per-channel alarm thresholds and the system configuration, each saved to and loaded
 * from a comma or line based text file resolved against the current directory. GlobalVar_init must
 * run before any of this state is used: it allocates the per-channel arrays, sets defaults, then
 * calls chart_para_init, sys_config_file_init and alarm_para_init, which overwrite those defaults
 * from the files when they exist. The *_update and sys_config_file_wr methods rewrite the files
 * from the in-memory values. alarm_status_update turns each channel's latest reading into an alarm
 * level, and the remaining helpers send window messages, compute a CRC-16 and swap byte order.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace TempPatrol
{
    class GlobalVar
    {
        public readonly static object _dtLock = new object();
        public static bool sys_run_flag = true;
        /// <summary>
        /// True selects Chinese and is stored as "Zh" in sysconfig.ini; false selects English and
        /// is stored as "En".
        /// </summary>
        public static bool language = true;
        /// <summary>
        /// Replaced by the eighth line of sysconfig.ini when that file is read.
        /// </summary>
        public static string WorkDirectory = "./DataFiles";
        /// <summary>
        /// Replaced by the ninth line of sysconfig.ini when that file is read.
        /// </summary>
        public static string RecFilePre = "";
        public static string scan_port_name = "";
        public static int main_ptr = 0;
        public static int listData_handler = 0;
        public static int Chart_handler = 0;
        public static int file_handler = 0;
        public static int multi_handler = 0;
        /// <summary>
        /// Sets the length of every per-channel array below and the number of lines or fields read
        /// and written in alarm_para.ini and chart_para.ini.
        /// </summary>
        public static readonly int Patrol_Max_Chn = 256;
        public static readonly int maxCurveCnt = 80;
        //  用于SendMessage传送的数据结构
        public struct CopyDataStruct
        {
            public IntPtr dwData; // 可用来传送一个整数
            public int cbData; // lpData中数据的长度
            /// <summary>
            /// LPStr marshals the text as a null-terminated ANSI string, so g_sendMessage sets
            /// cbData to the byte count in the default code page plus one for the terminator.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }
        /// <summary>
        /// The struct is passed by reference, so the receiving window gets a pointer to it in
        /// lParam, matching the Win32 COPYDATASTRUCT layout.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(int hWnd, int Msg, int wParam, ref CopyDataStruct lParam);
        
        public static SizeF[] sizeF = new SizeF[100];
        /// <summary>
        /// Set once by GlobalVar_init; the ini files are opened by relative name and so resolve
        /// against this directory.
        /// </summary>
        public static string CurrentDirectory;

        /// <summary>
        /// Each array except plot_color is indexed by channel and sized Patrol_Max_Chn; plot_color
        /// holds six colors.
        /// </summary>
        public struct chart_para_t
        {
            public Color[] curve_color;
            public string[] curve_str;
            public bool[] curve_en;
            public double[] Ymax;
            public double[] Ymin;
            public Color[] plot_color;
        }

        /// <summary>
        /// Arrays indexed by channel; status holds -2 (below llower), -1 (below lower), 0 (normal
        /// or off), 1 (above upper) or 2 (above uupper).
        /// </summary>
        public struct alarm_para_t
        {
            public bool[] enable;
            public float[] uupper;
            public float[] upper;
            public float[] lower;
            public float[] llower;
            public int[] status;
        }

        public static chart_para_t chart_para;
        public static alarm_para_t alarm_para;

        public static bool WorkDir_Check(string path)
        {
            bool res = false;
            return res;
        }

        public static void GlobalVar_init()
        {
            CurrentDirectory = Environment.CurrentDirectory;

            chart_para.curve_color = new Color[Patrol_Max_Chn];
            chart_para.curve_en = new bool[Patrol_Max_Chn];
            chart_para.curve_str = new string[Patrol_Max_Chn];
            // Only channel 0 gets a color, name and enabled flag here; the other channels stay at
            // Color.Empty, null and false unless chart_para.ini supplies them.
            chart_para.curve_color[0] = Color.Red;
            chart_para.curve_en[0] = true;
            chart_para.curve_str[0] = "CH1";
            chart_para.Ymax = new double[Patrol_Max_Chn];
            chart_para.Ymin = new double[Patrol_Max_Chn];
            chart_para.plot_color = new Color[6];
            for (int i = 0; i < Patrol_Max_Chn; i++)
            {
                // Every channel starts with a Y range of -30 to 30.
                chart_para.Ymax[i] = 30;
                chart_para.Ymin[i] = -30;
            }
            // The loaders write into the arrays, so they must run after allocation; the alarm
            // arrays are created just before alarm_para_init for the same reason.
            chart_para_init();
            sys_config_file_init();
            alarm_para.enable = new bool[Patrol_Max_Chn];
            alarm_para.uupper = new float[Patrol_Max_Chn];
            alarm_para.upper = new float[Patrol_Max_Chn];
            alarm_para.lower = new float[Patrol_Max_Chn];
            alarm_para.llower = new float[Patrol_Max_Chn];
            alarm_para.status = new int[Patrol_Max_Chn];
            alarm_para_init();

        }

        public static void alarm_status_update()
        {
            // Example: with llower 5, lower 10, upper 40 and uupper 50, a reading of 7 is not
            // below 5 but is below 10, giving -1, and a reading of 45 gives 1. The low checks come
            // first, so if thresholds overlap the low alarm wins.
            for(int i = 0; i < Patrol_Max_Chn; i++)
            {
                // With no device connected every channel is forced back to 0.
                if(DataComm.dev_conn_status == false)
                {
                    alarm_para.status[i] = 0;
                }
                else 
                {
                    // For a device reporting "WT220", statuses are left as they were.
                    if(serial_api.dev_conn_scb[serial_api.Dev_Conn_index].dev_ser == "WT220")
                    {
                        continue;
                    }
                    // A disabled channel always reports 0, whatever its reading.
                    if(DataComm.dev_conn_status == false || alarm_para.enable[i] == false)
                    {
                        alarm_para.status[i] = 0;
                    }
                    else if(DevInfo.dev_data[i] < alarm_para.llower[i])
                    {
                        alarm_para.status[i] = -2;
                    }
                    else if(DevInfo.dev_data[i] < alarm_para.lower[i])
                    {
                         alarm_para.status[i] = -1;
                    }
                    else if(DevInfo.dev_data[i] > alarm_para.uupper[i])
                    {
                        alarm_para.status[i] = 2;
                    }
                    else if(DevInfo.dev_data[i] > alarm_para.upper[i])
                    {
                        alarm_para.status[i] = 1;
                    }
                    else 
                    {
                        alarm_para.status[i] = 0; 
                    }
                }
            }
        }

        /// <summary>
        /// Each line must hold exactly five comma-separated fields in the order written by
        /// alarm_para_update. The first line that does not stops the loop, leaving later channels
        /// at their zero or false defaults.
        /// </summary>
        public static void alarm_para_init()
        {
            System.IO.FileStream fs = null;
            try
            {
                if (System.IO.File.Exists("alarm_para.ini"))
                {
                    fs = new System.IO.FileStream("alarm_para.ini", System.IO.FileMode.Open);
                    System.IO.StreamReader reader = new System.IO.StreamReader(fs, Encoding.Default);
                    string tmpstr;

                    for (int i = 0; i < Patrol_Max_Chn; i++)
                    {
                        tmpstr = reader.ReadLine();
                        // At end of file ReadLine gives null; it becomes an empty string, which
                        // splits into a single field and ends the loop.
                        string[] para = (tmpstr ?? "").Split(',');
                        if (para.Length == 5)
                        {
                            // ToBoolean accepts the "True"/"False" text that bool.ToString wrote;
                            // the float fields use the current culture for both writing and
                            // reading.
                            alarm_para.enable[i] = System.Convert.ToBoolean(para[0]);
                            alarm_para.uupper[i] = System.Convert.ToSingle(para[1]);
                            alarm_para.upper[i] = System.Convert.ToSingle(para[2]);
                            alarm_para.lower[i] = System.Convert.ToSingle(para[3]);
                            alarm_para.llower[i] = System.Convert.ToSingle(para[4]);
                        }
                        else
                        {
                            break;
                        }
                    }
                    reader.Close();
                    fs.Close();
                }
            }
            catch { fs?.Close(); }

        }

        /// <summary>
        /// Writes one line per channel in channel order: enable, uupper, upper, lower, llower. The
        /// status values are not saved, and any exception is ignored.
        /// </summary>
        public static void alarm_para_update()
        {
            try
            {
                if (System.IO.File.Exists("alarm_para.ini"))
                { 
                    System.IO.File.Delete("alarm_para.ini"); 
                }

                System.IO.FileStream fs = new System.IO.FileStream("alarm_para.ini", System.IO.FileMode.Create);
                System.IO.StreamWriter writer = new System.IO.StreamWriter(fs, Encoding.Default);
                string wstr;
                for (int i = 0; i < Patrol_Max_Chn; i++)
                {
                    wstr = "";
                    wstr += alarm_para.enable[i].ToString() + ',';
                    wstr += alarm_para.uupper[i].ToString() + ',';
                    wstr += alarm_para.upper[i].ToString() + ',';
                    wstr += alarm_para.lower[i].ToString() + ',';
                    wstr += alarm_para.llower[i].ToString();
                    writer.WriteLine(wstr);
                }
                writer.Close();
                fs.Close();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Example: message "abc" gives cbData 3 + 1 = 4. A zero hWnd sends nothing, and the text
        /// only travels on Windows NT; the other path passes just the command.
        /// </summary>
        public static void g_sendMessage(int hWnd, int cmd, string message)
        {
            CopyDataStruct cds = new CopyDataStruct();
            cds.dwData = (IntPtr)1;
            cds.lpData = message;
            cds.cbData = Encoding.Default.GetBytes(cds.lpData).Length + 1;
            if (hWnd != 0)
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    SendMessage(hWnd, cmd, 0, ref cds);
                else
                    mono_sendMessage(hWnd, cmd);
            }
        }

        //  Mono 下 User32 SendMessage 不投递消息: 在目标窗口线程上调用其 WndProc, 并像 SendMessage 一样等待处理完成
        private static void mono_sendMessage(int hWnd, int cmd)
        {
            // FromHandle yields null when the handle is not a control in this process, and then
            // nothing is delivered.
            Control ctl = Control.FromHandle((IntPtr)hWnd);
            if (ctl == null)
                return;
            // WndProc is protected on Control, so it is reached through reflection.
            MethodInfo wnd_proc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            try
            {
                // Control.Invoke runs the call on the control's own thread and blocks until it
                // returns, as SendMessage does. wParam and lParam are zero, and any exception is
                // ignored.
                ctl.Invoke(new Action(() => wnd_proc.Invoke(ctl, new object[] { Message.Create((IntPtr)hWnd, cmd, IntPtr.Zero, IntPtr.Zero) })));
            }
            catch { }
        }

        /// <summary>
        /// Processes the first len bytes of data, which must not exceed its length, least
        /// significant bit first with the reflected polynomial 0xA001 and start value 0xFFFF, the
        /// Modbus RTU CRC. The result stays within 16 bits, and len 0 returns 0xFFFF; the caller
        /// chooses the byte order when appending it.
        /// </summary>
        public static int crc16(byte[] data, int len)
        {
            int crc = 0xFFFF;
            int poly = 0xA001;
            byte LSB;
            for (int i = 0; i < len; ++i)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; ++j)
                {
                    LSB = (byte)(crc & 1);
                    crc >>= 1;
                    if (LSB == 1)
                        crc ^= poly;
                }
            }
            return crc;
        }

        /// <summary>
        /// Writes four lines: the channel enable flags as "1"/"0", the channel colors in HTML form,
        /// the channel names, and the six plot colors, each comma-separated. chart_para_init reads
        /// them back in that order.
        /// </summary>
        public static void chart_para_update()
        {
            try
            {
                int i = 0;
                if (System.IO.File.Exists("chart_para.ini"))
                    System.IO.File.Delete("chart_para.ini");
                System.IO.FileStream fs = new System.IO.FileStream("chart_para.ini", System.IO.FileMode.Create);
                System.IO.StreamWriter writer = new System.IO.StreamWriter(fs, Encoding.Default);
                string str;
                str = chart_para.curve_en[0]?"1":"0";
                for (i = 1; i < Patrol_Max_Chn; i++)
                {
                    str += chart_para.curve_en[i]?",1":",0";
                }
                writer.WriteLine(str);
                str = System.Drawing.ColorTranslator.ToHtml(chart_para.curve_color[0]);
                for (i = 1; i < Patrol_Max_Chn; i++)
                {
                    str += ("," + System.Drawing.ColorTranslator.ToHtml(chart_para.curve_color[i]));
                }
                writer.WriteLine(str);
                str = chart_para.curve_str[0];
                for (i = 1; i < Patrol_Max_Chn; i++)
                {
                    str += ("," + chart_para.curve_str[i]);
                }
                writer.WriteLine(str);
                str = System.Drawing.ColorTranslator.ToHtml(chart_para.plot_color[0]);
                for (i = 1; i < 6; i++)
                {
                    str += ("," + System.Drawing.ColorTranslator.ToHtml(chart_para.plot_color[i]));
                }
                writer.WriteLine(str);
                writer.Close();
                fs.Close();
            }
            catch { }
        }

        /// <summary>
        /// Reads the four lines written by chart_para_update. Lines two and three use the field
        /// count of the first line, capped at Patrol_Max_Chn, so any split or index error jumps to
        /// the catch.
        /// </summary>
        public static void chart_para_init()
        {
            System.IO.FileStream fs = null;
            try
            {
                if (System.IO.File.Exists("chart_para.ini"))
                {
                    fs = new System.IO.FileStream("chart_para.ini", System.IO.FileMode.Open);
                    System.IO.StreamReader reader = new System.IO.StreamReader(fs, Encoding.Default);
                    string tmpstr = reader.ReadLine();
                    // If the file is empty, ReadLine returns null and Split throws, which lands in
                    // the catch.
                    string[] Str_Arr = tmpstr.Split(',');
                    int len;
                    if (Str_Arr.Length < Patrol_Max_Chn)
                        len = Str_Arr.Length;
                    else
                        len = Patrol_Max_Chn;
                    for (int i = 0; i < len; i++)
                    {
                        chart_para.curve_en[i] = (Str_Arr[i] == "1");
                    }
                    tmpstr = reader.ReadLine();
                    string[] Color_Str_Arr = tmpstr.Split(',');
                    if (Str_Arr.Length < Patrol_Max_Chn)
                        len = Str_Arr.Length;
                    else
                        len = Patrol_Max_Chn;
                    for (int i = 0; i < len; i++)
                    {
                        chart_para.curve_color[i] = System.Drawing.ColorTranslator.FromHtml(Color_Str_Arr[i]);
                    }
                    tmpstr = reader.ReadLine();
                    string[] CurveStrArr = tmpstr.Split(',');
                    if (Str_Arr.Length < Patrol_Max_Chn)
                        len = Str_Arr.Length;
                    else
                        len = Patrol_Max_Chn;
                    for (int i = 0; i < len; i++)
                    {
                        chart_para.curve_str[i] = CurveStrArr[i];
                    }
                    tmpstr = reader.ReadLine();
                    // The fourth line is optional, and at most six plot colors are taken from it.
                    if (tmpstr != null)
                    {
                        Color_Str_Arr = tmpstr.Split(',');
                        if (Str_Arr.Length < 6)
                            len = Str_Arr.Length;
                        else
                            len = 6;
                        for (int i = 0; i < len; i++)
                        {
                            chart_para.plot_color[i] = System.Drawing.ColorTranslator.FromHtml(Color_Str_Arr[i]);
                        }
                    }
                    reader.Close();
                    fs.Close();
                }
                else
                {
                    // With no file, channel 0 is enabled so at least one curve is shown.
                    chart_para.curve_en[0] = true;
                }
            }
            catch
            {
                fs?.Close();
                // Values read before the failure stay in place; channel 0 is forced on as in the
                // no-file case.
                chart_para.curve_en[0] = true;
            }

        }

        /// <summary>
        /// Swaps two bytes in place, e.g. {0x12, 0x34} becomes {0x34, 0x12}; index + 1 must be
        /// inside the array.
        /// </summary>
        public static void Int16EndChange(byte[] dat, int index)
        {
            byte tmp;
            tmp = dat[index];
            dat[index] = dat[index + 1];
            dat[index + 1] = tmp;
        }

        /// <summary>
        /// Reverses four bytes in place, e.g. {1, 2, 3, 4} becomes {4, 3, 2, 1}; index + 3 must be
        /// inside the array.
        /// </summary>
        public static void Int32EndChange(byte[] dat, int index)
        {
            byte tmp;
            tmp = dat[index];
            dat[index] = dat[index + 3];
            dat[index + 3] = tmp;
            tmp = dat[index + 1];
            dat[index + 1] = dat[index + 2];
            dat[index + 2] = tmp;
        }

        /// <summary>
        /// Writes nine lines in the fixed order sys_config_file_init reads them: language,
        /// interval, hour, comm type, port name, IP, multi-device flag, work directory and file
        /// prefix. This file uses the StreamWriter default encoding, not Encoding.Default, and its
        /// reader matches.
        /// </summary>
        public static void sys_config_file_wr()
        {
            try
            {
                if (System.IO.File.Exists("sysconfig.ini"))
                {
                    System.IO.File.Delete("sysconfig.ini");
                }
                System.IO.FileStream fs = new System.IO.FileStream("sysconfig.ini", System.IO.FileMode.Create);
                System.IO.StreamWriter writer = new System.IO.StreamWriter(fs);
                if (language == false)
                    writer.WriteLine("En");
                else
                    writer.WriteLine("Zh");
                writer.WriteLine(Data_Acquisition.collect_interval.ToString());
                writer.WriteLine(Data_Acquisition.collect_hour.ToString());
                writer.WriteLine(DataComm.Comm_Type.ToString());
                writer.WriteLine(DataComm.com_name.ToString());
                writer.WriteLine(DataComm.dev_ip.ToString());
                writer.WriteLine(DataComm.mult_dev_mode?"1":"0");
                writer.WriteLine(WorkDirectory);
                writer.WriteLine(RecFilePre);
                writer.Close();
                fs.Close();
            }
            catch { }
        }

        /// <summary>
        /// Same layout, but the given Comm_type is written in place of DataComm.Comm_Type, and the
        /// static value is left unchanged.
        /// </summary>
        public static void sys_config_file_wr(int Comm_type)
        {
            try
            {
                if (System.IO.File.Exists("sysconfig.ini"))
                {
                    System.IO.File.Delete("sysconfig.ini");
                }
                System.IO.FileStream fs = new System.IO.FileStream("sysconfig.ini", System.IO.FileMode.Create);
                System.IO.StreamWriter writer = new System.IO.StreamWriter(fs);
                if (language == false)
                    writer.WriteLine("En");
                else
                    writer.WriteLine("Zh");
                writer.WriteLine(Data_Acquisition.collect_interval.ToString());
                writer.WriteLine(Data_Acquisition.collect_hour.ToString());
                writer.WriteLine(Comm_type.ToString());
                writer.WriteLine(DataComm.com_name.ToString());
                writer.WriteLine(DataComm.dev_ip.ToString());
                writer.WriteLine(DataComm.mult_dev_mode ? "1" : "0");
                writer.WriteLine(WorkDirectory);
                writer.WriteLine(RecFilePre);
                writer.Close();
                fs.Close();
            }
            catch { }
        }

        /// <summary>
        /// Rounds toward positive infinity at dot decimal places: 1.231 with dot 2 gives
        /// ceil(123.1) / 100 = 1.24, and -1.239 gives ceil(-123.9) / 100 = -1.23. Because the
        /// scaling is done in binary floating point, a value like 1.23 may be scaled to slightly
        /// above 123.
        /// </summary>
        public static double RoundUpToDecimalPlaces(double value, int dot)
        {
            if (dot < 0 || dot > 6)
            {

            }
            // 计算10的dot次方
            double power = Math.Pow(10, dot);

            // 将数字乘以10的dot次方并向上取整后将结果除以10的dot次方
            double roundedValue = Math.Ceiling(value * power) / power;

            return roundedValue;
        }

        /// <summary>
        /// Creates the DataFiles folder if needed. When sysconfig.ini is missing, it writes the
        /// current static values as the defaults; otherwise it reads the nine lines back into them.
        /// </summary>
        public static void sys_config_file_init()
        {
            if (!Directory.Exists("DataFiles"))
            {
                Directory.CreateDirectory("DataFiles");
            }
            if (!System.IO.File.Exists("sysconfig.ini"))
            {
                sys_config_file_wr();
            }
            else
            {
                try
                {
                    System.IO.FileStream fs = new System.IO.FileStream("sysconfig.ini", System.IO.FileMode.Open);
                    System.IO.StreamReader reader = new System.IO.StreamReader(fs);
                    string sys_conf = reader.ReadLine();
                    string interval = reader.ReadLine();
                    string hour = reader.ReadLine();
                    string comm_type = reader.ReadLine();
                    string com = reader.ReadLine();
                    string ip = reader.ReadLine();
                    string multi_mode = reader.ReadLine();
                    string dir = reader.ReadLine();
                    string pre = reader.ReadLine();
                    try
                    {
                        // Interval and hour are kept only in the range 1 to 32766. A missing line
                        // reads as null, which ToInt16 turns into 0 and the range check rejects. A
                        // conversion error skips every assignment after it.
                        Int16 val = Convert.ToInt16(interval);
                        if ((val > 0) && (val < 32767))
                            Data_Acquisition.collect_interval = val;
                        val = Convert.ToInt16(hour);
                        if ((val > 0) && (val < 32767))
                            Data_Acquisition.collect_hour = val;
                        DataComm.Comm_Type = Convert.ToInt32(comm_type);
                        DataComm.com_name = com;
                        DataComm.dev_ip = ip;
                        DataComm.mult_dev_mode = (multi_mode == "1") ? true : false;
                        WorkDirectory = dir;
                        RecFilePre = pre;
                    }
                    catch { }
                    reader.Close();
                    fs.Close();
                    // This runs after the inner try, so the language still applies when a numeric
                    // line fails; any value other than "Zh", including a missing line, selects
                    // English.
                    if (sys_conf == "Zh")
                        language = true;
                    else
                        language = false;
                }
                catch { }
            }
        }


    }
}
