/*
 * Runs the recording loop. A dedicated thread started by data_acquistion_init keeps checking the
 * connection, and while recording is on it samples DevInfo.dev_data on a fixed schedule, adds each
 * sample as a row to DevInfo.dt_file_all and appends it as a line to the current CSV file.
 * data_acquistion_start must run first: it freezes the device settings through
 * DevInfo.dev_patrol_start, names and creates the file with its header, and sets the row limit
 * that later starts a new file. Other header writers and a five-line buffer produce CSV layouts
 * with alarm limits and per-sample alarm states. All state is held in static fields shared by the
 * thread and its callers.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using System.Text;

namespace TempPatrol
{
    internal class Data_Acquisition
    {
        /// <summary>
        /// Set by data_acquistion_start and cleared by data_acquistion_stop; the collection thread
        /// samples only while it is true.
        /// </summary>
        public static bool data_collect_start = false;
        /// <summary>
        /// Compared with FileMaxRecord before each row is added; once it is at or above the limit,
        /// the sample is skipped.
        /// </summary>
        public static int data_acqui_cnt = 0;

        /// <summary>
        /// Last moment the device was seen connected, refreshed by device_connect_check; the 15
        /// second disconnect timeout counts from here.
        /// </summary>
        public static DateTime dt_disconnect;


        /// <summary>
        /// Next sampling deadline in milliseconds since a fixed epoch. Zero means no deadline yet,
        /// so the next pass samples at once and schedules from the current time.
        /// </summary>
        public static double collect_next_second = 0;
        /// <summary>
        /// Interval index: 0, 1, 2 and 3 give 500, 1000, 2000 and 5000 ms in
        /// data_acquistion_func_normal, and any other value gives 10000 ms. It also selects the
        /// rows-per-hour factor for FileMaxRecord.
        /// </summary>
        public static int collect_interval = 0;
        /// <summary>
        /// Hours of data per file, multiplied into FileMaxRecord.
        /// </summary>
        public static int collect_hour = 1;
        /// <summary>
        /// Row limit of one file; when dt_file_all reaches it, the loop calls data_acquistion_start
        /// again and recording continues in a new file.
        /// </summary>
        public static int FileMaxRecord = 200000;
        /// <summary>
        /// Full path of the CSV file that write_CSV and write_CSV_post append to.
        /// </summary>
        public static string FileRecordName = "";

        /// <summary>
        /// Count of consecutive sampling passes that found the device disconnected; it is reset by
        /// any connected pass and on start.
        /// </summary>
        public static int disconnect_repeat = 0;

        //  保存CSV文件头,保存CSV文件头
        // 因为是同一个数据文件，所以在其他地方都可以使用
        public static void SaveCSV_Alarm_Header(string fileName, bool choose_en)
        {
            // FileMode.Create overwrites any existing file, so the header always begins a fresh
            // file that later writes append to.
            FileStream fs = new FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);
            // The file info lines with the trigger time are written only when GlobalVar.language
            // is true.
            if (GlobalVar.language)
            {
                sw.WriteLine("File Info");
                sw.WriteLine(",Trigger Time," + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff\t"));
            }
            string st = ",";
            if (GlobalVar.language) st += "Comment";
            else st += "Comment";
            for (int i = 1; i <= DevInfo.file_patrol_chn; i++)
            {
                // A channel is included when its curve is enabled or when choose_en is false, so
                // false includes every channel. For example, choose_en true with curve_en
                // {true,false,true} gives columns for CH01 and CH03 only.
                if (!(GlobalVar.chart_para.curve_en[i - 1] || choose_en == false)) continue;

                if (GlobalVar.chart_para.curve_str[i - 1] != "") st += "," + GlobalVar.chart_para.curve_str[i - 1];
                else st += ",";

                // Each included channel gets two columns here, matching the value and Alarm_Status
                // columns of the data rows.
                if (GlobalVar.alarm_para.enable[i - 1]) st += ",alarm_en";
                else st += ",alarm_off";
            }
            sw.WriteLine(st);



            // In fixed mode all channels share file_patorl_UINT, and limits are formatted with
            // dot_str[2], two decimals; in universal mode each channel uses its own unit and
            // decimal index.
            if (!DevInfo.file_universal_flag)
            {
                st = ",Uint";
                for (int j = 0; j < DevInfo.file_patrol_chn; j++)
                {
                    // Unit index 0 is written as plain C rather than the degree symbol held in
                    // unit_str[0].
                    if (DevInfo.file_patorl_UINT == 0) st += "," + "C";
                    else st += "," + DevInfo.unit_str[DevInfo.file_patorl_UINT];
                    // The unit row carries the upper limit in the second column of each channel
                    // pair, and the decimal point row carries the lower limit; disabled alarms
                    // show --.
                    if (GlobalVar.alarm_para.enable[j])
                        st += "," + GlobalVar.alarm_para.upper[j].ToString(DevInfo.dot_str[2]);
                    else st += ",--";
                }
                sw.WriteLine(st);
                st = ",decimal point";
                for (int j = 0; j < DevInfo.file_patrol_chn; j++)
                {
                    st += ",2";
                    if (GlobalVar.alarm_para.enable[j])
                        st += "," + GlobalVar.alarm_para.lower[j].ToString(DevInfo.dot_str[2]);
                    else st += ",--";
                }
                sw.WriteLine(st);
            }
            else
            {
                st = ",Uint";
                for (int j = 0; j < DevInfo.file_patrol_chn; j++)
                {
                    if (DevInfo.file_universal_UINT[j] == 0) st += "," + "C";
                    else st += "," + DevInfo.unit_str[DevInfo.file_universal_UINT[j]];
                    if (GlobalVar.alarm_para.enable[j])
                        st += "," + GlobalVar.alarm_para.upper[j].ToString(DevInfo.dot_str[DevInfo.file_universal_dot[j]]);
                    else st += ",--";
                }
                sw.WriteLine(st);

                st = ",decimal point";
                for (int j = 0; j < DevInfo.file_patrol_chn; j++)
                {
                    // The decimal count written here is the index into dot_str; for example, 1
                    // selects F1, one decimal.
                    st += "," + DevInfo.file_universal_dot[j].ToString();
                    if (GlobalVar.alarm_para.enable[j])
                        st += "," + GlobalVar.alarm_para.lower[j].ToString(DevInfo.dot_str[DevInfo.file_universal_dot[j]]);
                    else st += ",--";
                }
                sw.WriteLine(st);
            }

            if (GlobalVar.language) st = "NO.,Time";
            else st = "NO.,Time";
            for (int i = 1; i <= DevInfo.file_patrol_chn; i++)
            {
                if (!(GlobalVar.chart_para.curve_en[i - 1] || choose_en == false)) continue;
                // i.ToString("00") pads to two digits, so channel 3 becomes CH03.
                st += ",CH" + i.ToString("00");
                st += ",Alarm_Status";

            }

            sw.WriteLine(st);
            sw.Close();
            fs.Close();
        }


        //  保存CSV文件头,保存CSV文件头
        // 因为是同一个数据文件，所以在其他地方都可以使用
        public static void SaveCSV_Header(string fileName, bool choose_en)
        {
            // Same layout as SaveCSV_Alarm_Header but with one column per channel and no alarm
            // limits. This is the layout write_CSV appends to, and data_acquistion_start calls it
            // with choose_en false so every channel gets a column.
            FileStream fs = new FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);
            if (GlobalVar.language)
            {
                sw.WriteLine("File Info");
                sw.WriteLine(",Trigger Time," + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff\t"));
            }
            string st = ",";
            if (GlobalVar.language) st += "Comment";
            else st += "Comment";
            for (int i = 1; i <= DevInfo.file_patrol_chn; i++)
            {
                if (!(GlobalVar.chart_para.curve_en[i - 1] || choose_en == false)) continue;

                if (GlobalVar.chart_para.curve_str[i - 1] != "") st += "," + GlobalVar.chart_para.curve_str[i - 1];
                else st += ",";
            }
            sw.WriteLine(st);



            // Fixed mode writes a decimal count of 2 for every channel; universal mode writes each
            // channel's file_universal_dot.
            if (!DevInfo.file_universal_flag)
            {
                st = ",Uint";
                for (int j = 0; j < DevInfo.file_patrol_chn; j++)
                {
                    if (DevInfo.file_patorl_UINT == 0)
                    {
                        st += "," + "C";
                    }
                    else st += "," + DevInfo.unit_str[DevInfo.file_patorl_UINT];
                }
                sw.WriteLine(st);

                st = ",Decimal point";
                for (int j = 0; j < DevInfo.file_patrol_chn; j++)
                    st += ",2";
                sw.WriteLine(st);
            }
            else
            {
                st = ",Uint";
                for (int j = 0; j < DevInfo.file_patrol_chn; j++)
                {

                    if (DevInfo.file_universal_UINT[j] == 0)
                    {
                        st += "," + "C";
                    }
                    else st += "," + DevInfo.unit_str[DevInfo.file_universal_UINT[j]];
                }
                sw.WriteLine(st);

                st = ",decimal point";
                for (int j = 0; j < DevInfo.file_patrol_chn; j++)
                    st += "," + DevInfo.file_universal_dot[j].ToString();
                sw.WriteLine(st);
            }

            if (GlobalVar.language) st = "NO.,Time";
            else st = "NO.,Time";
            for (int i = 1; i <= DevInfo.file_patrol_chn; i++)
            {
                if (!(GlobalVar.chart_para.curve_en[i - 1] || choose_en == false)) continue;
                st += ",CH" + i.ToString("00");

            }

            sw.WriteLine(st);
            sw.Close();
            fs.Close();
        }


        /// <summary>
        /// Buffers for up to five pending lines, both indexed by csv_line_cnt: csv_line_sub holds
        /// the plain layout and csv_line_sub_ex the layout with alarm states.
        /// </summary>
        static String[] csv_line_sub = new string[5];
        static String[] csv_line_sub_ex = new string[5];
        static int csv_line_cnt = 0;

        /// <summary>
        /// Starts a batch by resetting the buffer index; at most five write_CSV_sub calls may
        /// follow before write_CSV_post, since the buffers hold five lines.
        /// </summary>
        public static void write_CSV_pre()
        {
            csv_line_cnt = 0;
        }
        /// <summary>
        /// Formats one DataTable row twice, once as write_CSV does and once with an alarm state
        /// after each value, and stores both at the current buffer index.
        /// </summary>
        public static void write_CSV_sub(DataRow dr)
        {
            string st = "";
            //编号
            st += dr[0].ToString() + ",";
            //生成日期
            st += Convert.ToDateTime(dr[1]).ToString("yyyy-MM-dd HH:mm:ss.fff") + '\t';

            if (!DevInfo.file_universal_flag)
            {
                for (int i = 0; i < DevInfo.file_patrol_chn; i++)
                {
                    // Fixed-mode readings at or above 3000 are stored as 32765 by
                    // data_acquistion_func_normal, so any value over 30000 is written as OL.
                    if (Convert.ToSingle(dr[2 + i]) > 30000)
                        st += ",OL";
                    else
                        st += "," + dr[2 + i].ToString();
                }
            }
            else
            {
                for (int i = 0; i < DevInfo.file_patrol_chn; i++)
                {
                    // In universal mode, values above this threshold are written as -- instead of
                    // a number.
                    if (Convert.ToSingle(dr[2 + i]) > 3.0625411197467597e+38)
                        st += ",--";
                    else
                        st += "," + dr[2 + i].ToString();
                }
            }
            csv_line_sub[csv_line_cnt] = st;

            st = "";
            //编号
            st += dr[0].ToString() + ",";
            //生成日期
            st += Convert.ToDateTime(dr[1]).ToString("yyyy-MM-dd HH:mm:ss.fff") + '\t';
            float val = 0;
            if (!DevInfo.file_universal_flag)
            {
                for (int i = 0; i < DevInfo.file_patrol_chn; i++)
                {
                    if (Convert.ToSingle(dr[2 + i]) > 30000)
                    {
                        st += ",OL";
                        st += ",--"; //报警状态
                    }
                    else
                    {
                        st += "," + dr[2 + i].ToString();
                        // Alarm state per channel: L below the lower limit, H above the upper, and
                        // P otherwise, so a value equal to a limit is P. It is -- when the alarm
                        // is off or the value is out of range.
                        if (GlobalVar.alarm_para.enable[i])
                        {
                            val = Convert.ToSingle(dr[2 + i]);
                            if (val < GlobalVar.alarm_para.lower[i])
                                st += ",L";//报警状态
                            else if (val > GlobalVar.alarm_para.upper[i])
                                st += ",H";//报警状态
                            else
                                st += ",P";//报警状态
                        }
                        else
                            st += ",--";//报警状态
                    }
                }
            }
            else
            {
                for (int i = 0; i < DevInfo.file_patrol_chn; i++)
                {
                    if (Convert.ToSingle(dr[2 + i]) > 3.0625411197467597e+38)
                    {
                        st += ",--";
                        st += ",--"; //报警状态
                    }
                    else
                    {
                        st += "," + dr[2 + i].ToString();
                        if (GlobalVar.alarm_para.enable[i])
                        {
                            val = Convert.ToSingle(dr[2 + i]);
                            if (val < GlobalVar.alarm_para.lower[i])
                                st += ",L";//报警状态
                            else if (val > GlobalVar.alarm_para.upper[i])
                                st += ",H";//报警状态
                            else
                                st += ",P";//报警状态
                        }
                        else
                            st += ",--";//报警状态
                    }
                }
            }
            csv_line_sub_ex[csv_line_cnt] = st;
            // Advances the buffer index; write_CSV_post writes this many entries.
            csv_line_cnt++;
        }
        /// <summary>
        /// Copies the buffered alarm-state lines and appends them in order to FileRecordName; only
        /// csv_line_sub_ex is written. The body has no await, so the returned task is already
        /// complete.
        /// </summary>
        public static async Task write_CSV_post()
        {
            String[] sub = new String[5];
            int i = 0;
            int cnt = csv_line_cnt;
            for (i = 0; i < cnt; i++)
                sub[i] = csv_line_sub_ex[i];
            // FileMode.Append creates the file if it is absent; otherwise it writes after the
            // existing header and rows.
            using (FileStream fs = new FileStream(FileRecordName, System.IO.FileMode.Append, System.IO.FileAccess.Write))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    for (i = 0; i < cnt; i++)
                    {
                        sw.WriteLine(sub[i]);
                    }
                    sw.Close();
                }
                fs.Close();
            }
        }

        //保存CSV数据内容
        public static async Task write_CSV(DataRow dr)
        {
            // Opens, appends one line and closes the file on every call, so each sample is on disk
            // before the method returns. The layout matches SaveCSV_Header: index, timestamp, then
            // one value per channel.
            using (FileStream fs = new FileStream(FileRecordName, System.IO.FileMode.Append, System.IO.FileAccess.Write))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    string st = "";
                    //编号
                    st += dr[0].ToString() + ",";
                    //生成日期
                    st += Convert.ToDateTime(dr[1]).ToString("yyyy-MM-dd HH:mm:ss.fff") + '\t';

                    if (!DevInfo.file_universal_flag)
                    {
                        for (int i = 0; i < DevInfo.file_patrol_chn; i++)
                        {
                            if (Convert.ToSingle(dr[2 + i]) > 30000)
                                st += ",OL";
                            else
                                st += "," + dr[2 + i].ToString();
                        }
                    }
                    else
                    {
                        for (int i = 0; i < DevInfo.file_patrol_chn; i++)
                        {
                            if (Convert.ToSingle(dr[2 + i]) > 3.0625411197467597e+38)
                                st += ",--";
                            else
                                st += "," + dr[2 + i].ToString();
                        }
                    }
                    sw.WriteLine(st);
                    sw.Close();
                }
                fs.Close();
            }
        }

        /// <summary>
        /// Starts the background collection thread, which runs data_acquistion_func_new until
        /// GlobalVar.sys_run_flag turns false and only sleeps until recording starts.
        /// </summary>
        public static void data_acquistion_init()
        {
            Thread thr_Collect = new Thread(data_acquistion_func_new);
            thr_Collect.Name = "Thread_Collect";
            thr_Collect.Priority = ThreadPriority.Highest;
            thr_Collect.Start();
        }

        public static bool data_acquistion_start()
        {
            // Recording can start only while DataComm reports a connection; otherwise nothing
            // changes and false is returned.
            if (DataComm.dev_conn_status == true)
            {
                disconnect_repeat = 0;

                // Must run before the header is written: it fixes file_patrol_chn and the unit
                // settings the header uses, and it rebuilds dt_file_all, which empties it and
                // restarts the row index for the new file.
                DevInfo.dev_patrol_start();

                // Clearing the deadline makes the first sample of the new file happen on the next
                // pass.
                collect_next_second = 0;

                DirectoryInfo TheFolder = new DirectoryInfo(GlobalVar.WorkDirectory);
                if (GlobalVar.RecFilePre == "")
                {
                    // The file name is twelve digits from year to second, preceded by RecFilePre
                    // and a hyphen when a prefix is set.
                    FileRecordName = Path.Combine(TheFolder.FullName, DateTime.Now.ToString("yyMMddHHmmss") + ".csv");
                }
                else
                {
                    FileRecordName = Path.Combine(TheFolder.FullName, GlobalVar.RecFilePre + "-" + DateTime.Now.ToString("yyMMddHHmmss") + ".csv");
                }
                SaveCSV_Header(FileRecordName, false);

                // Tells the list and chart views that a new recording started.
                GlobalVar.g_sendMessage(GlobalVar.listData_handler, message.MEM_START_REC_CMD, "start");
                GlobalVar.g_sendMessage(GlobalVar.Chart_handler, message.MEM_START_REC_CMD, "start");

                data_collect_start = true;


                FileMaxRecord = 20000;

                // Rows per hour times collect_hour; for example, collect_interval 2 with
                // collect_hour 3 gives 3 * 3600 = 10800 rows. Interval values above 8 keep the
                // 20000 default.
                if(collect_interval == 0) FileMaxRecord = collect_hour * 3600 * 10 ;
                else if (collect_interval == 1) FileMaxRecord = collect_hour * 3600 * 2 ;
                else if (collect_interval == 2) FileMaxRecord = collect_hour * 3600 ;
                else if (collect_interval == 3) FileMaxRecord = collect_hour * 1800;
                else if (collect_interval == 4) FileMaxRecord = collect_hour * 720;
                else if (collect_interval == 5) FileMaxRecord = collect_hour * 360;
                else if (collect_interval == 6) FileMaxRecord = collect_hour * 120;
                else if (collect_interval == 7) FileMaxRecord = collect_hour * 60;
                else if (collect_interval == 8) FileMaxRecord = collect_hour * 12;

                // The limit is capped at one million rows.
                if (FileMaxRecord > 1000000) FileMaxRecord = 1000000;

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Clears the flag so the loop stops sampling; returns false when recording was already
        /// off.
        /// </summary>
        public static bool data_acquistion_stop()
        {
            if (data_collect_start == true)
            {
                data_collect_start = false;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Main loop of the collection thread. While recording, a disconnect of more than 15
        /// seconds stops recording and notifies the main window; otherwise one sampling pass runs,
        /// and a new file is started once dt_file_all holds FileMaxRecord rows. When idle it sleeps
        /// 200 ms; while recording, the 100 ms sleep in data_acquistion_func_normal paces it.
        /// </summary>
        public static void data_acquistion_func_new()
        {
            while (GlobalVar.sys_run_flag)
            {
                if (data_collect_start)
                {
                    if(device_connect_check())
                    {
                        data_acquistion_stop();
                        GlobalVar.g_sendMessage(GlobalVar.main_ptr, message.MES_STOP_REC_CMD, "stop");
                    }
                    else
                    {
                        data_acquistion_func_normal();

                        if (DevInfo.dt_file_all.Rows.Count >= FileMaxRecord)
                        {
                            data_acquistion_start();
                        }
                    }
                }
                else
                {
                    Thread.Sleep(200);
                }

            }
        }

        /// <summary>
        /// Returns true only after the device has been disconnected for more than 15 seconds. Each
        /// call while connected moves dt_disconnect to now, so short dropouts do not stop
        /// recording.
        /// </summary>
        public static bool device_connect_check()
        {
            bool b = false;
            if (!DataComm.dev_conn_status)
            {
                if ((DateTime.Now - dt_disconnect).TotalSeconds > 15)
                {
                    b = true;
                }
            }
            else
            {
                dt_disconnect = DateTime.Now;
            }
            return b;
        }

    /// <summary>
    /// One sampling pass. When the deadline has passed, it advances the deadline, reads
    /// DevInfo.dev_data into a new row, adds the row to dt_file_all, appends it to the CSV and
    /// broadcasts updates; then it sleeps 100 ms.
    /// </summary>
    public static void data_acquistion_func_normal()
    {
            try
        {
            //  先更新设备工作状态信息
            if (DataComm.dev_conn_status == false)
                    disconnect_repeat++;
                else
                    disconnect_repeat = 0;




                //  采样定时
                DateTime curr = DateTime.Now;
                // Time is taken as milliseconds since a fixed epoch so it can be compared with
                // collect_next_second.
                TimeSpan span = curr - new DateTime(2000, 1, 1);
                double ms = span.TotalMilliseconds;

                //采集且保存数据
                if (ms >= collect_next_second)
                {
                    {
                        int diff_second = 500;
                        if (collect_interval == 0)
                            diff_second = 500;
                        else if (collect_interval == 1)
                            diff_second = 1000;
                        else if (collect_interval == 2)
                            diff_second = 2000;
                        else if (collect_interval == 3)
                            diff_second = 5000;
                        else
                            diff_second = 10000;

                        // The deadline grows from the previous deadline, not from now, so the
                        // schedule does not drift, and after a delay passes sample back to back
                        // until caught up. For example, with interval 1 and deadline 10000, a pass
                        // at 10050 sets the next deadline to 11000.
                        if (collect_next_second == 0)
                            collect_next_second = ms + diff_second;
                        else
                            collect_next_second = collect_next_second + diff_second;

                        //  数据先插入
                        string systime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");

                        bool fail = false;
                        // At or over the limit no row is added, though the update messages below
                        // are still sent.
                        if (data_acqui_cnt >= FileMaxRecord)
                        {
                            fail = true;
                        }

                        if (fail == true)
                        {
                            fail = false;
                        }
                        else
                        {
                            DataRow dr = DevInfo.dt_file_all.NewRow();
                            // The index continues from the table's row count, e.g. 41 when 40 rows
                            // exist, and restarts at 1 after dt_file_all is rebuilt for a new
                            // file.
                            dr["Index"] = (DevInfo.dt_file_all.Rows.Count + 1).ToString();
                            dr["SampleTime"] = Convert.ToDateTime(systime);
                            for (int i = 0; i < DevInfo.file_patrol_chn; i++)
                            {
                                if (DevInfo.file_universal_flag)
                                {
                                    // The % 10 keeps the decimal index within the ten entries of
                                    // dot_str.
                                    dr[2 + i] = DevInfo.dev_data[i].ToString(DevInfo.dot_str[DevInfo.file_universal_dot[i] % 10]);
                                }
                                else
                                {
                                    // Fixed mode clamps readings: at or below -300 they are stored
                                    // as -300, and at or above 3000 as 32765, which the CSV and
                                    // list show as OL. The list shows -300 as --.
                                    if (DevInfo.dev_data[i] <= -300)
                                        dr[2 + i] = "-300";
                                    else if (DevInfo.dev_data[i] >= 3000)
                                        dr[2 + i] = "32765";
                                    else
                                    {
                                        if (!DevInfo.file_universal_flag)
                                            dr[2 + i] = DevInfo.dev_data[i].ToString(DevInfo.dot_str[DevInfo.file_patorl_Dot % 10]);
                                        else
                                            dr[2 + i] = DevInfo.dev_data[i].ToString(DevInfo.dot_str[DevInfo.file_universal_dot[i] % 10]);
                                    }
                                }
                            }
                            // Rows are added under GlobalVar._dtLock, so other code taking the
                            // same lock does not see the table mid-change.
                            lock (GlobalVar._dtLock)
                            {
                                DevInfo.dt_file_all.Rows.Add(dr);
                            }

                            // Waits for the file write; any exception stops recording and shows a
                            // message chosen by GlobalVar.language.
                            try { write_CSV(dr).Wait(); }
                            catch
                            {
                                data_acquistion_stop();
                                MessageBox.Show(GlobalVar.language ? "记录文件写入失败, 记录已停止!" : "Record file write failed, recording stopped!");
                            }
                        }

                        //广播消息，用来更新显示列表
                        GlobalVar.g_sendMessage(GlobalVar.listData_handler, message.MEM_REC_UPDATE_CMD, "update");
                        GlobalVar.g_sendMessage(GlobalVar.Chart_handler, message.MEM_REC_UPDATE_CMD, "update");
                        GlobalVar.g_sendMessage(GlobalVar.file_handler, message.MEM_REC_UPDATE_CMD, "update");
                    }
                }
                // Paces the loop; an exception caught below skips this sleep.
                Thread.Sleep(100);
            }
        catch
        {
        }

    }
    }
}
