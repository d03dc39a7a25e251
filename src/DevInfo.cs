/*
 * Holds the device description and the per-recording snapshot as static fields, and builds the two
 * DataTables that store and display the samples. The dev_ fields describe the connected device,
 * with dev_data holding its latest readings; dev_patrol_start copies them into the file_ fields at
 * each recording start and rebuilds dt_file_all. dt_file_all keeps numeric samples, while
 * dt_list_data holds text copies of a row range for display, with out-of-range values shown as OL
 * or --. Unit and decimal settings are indexes into unit_str and dot_str.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Security.Cryptography;
using TempPatrol;

namespace TempPatrol
{
    internal class DevInfo
    {
        /// <summary>
        /// Unit names indexed by the unit settings; UINT_Find maps a name back to its index.
        /// </summary>
        public static string[] unit_str = new string[] { "℃", "℉", "K", "mV", "V", "mA", "A", "Ω", "Pa", "KPa", "MPa", "Hz", "mm", "cm", "L/min", "m3/min", "r/min", "%RH", "W", "m/s", "%", "‰", "Kg", "KWH", "" };

        /// <summary>
        /// Numeric format strings indexed by decimal count, so index 2 gives F2, two decimals;
        /// callers take % 10 to stay within the ten entries.
        /// </summary>
        public static string[] dot_str = new string[] { "F0", "F1", "F2", "F3", "F4", "F5", "F6", "F7", "F8", "F9" };

        public static string dev_mode_serial;
        public static int dev_patrol_chn;
        public static int dev_patorl_ver;
        public static int dev_patrol_UINT;
        public static int dev_patrol_Dot;
        public static int dev_patrol_sensors;
        public static bool dev_patrol_rec;

        /// <summary>
        /// Latest reading per channel, read by each sampling pass in Data_Acquisition.
        /// </summary>
        public static float[] dev_data = new float[GlobalVar.Patrol_Max_Chn];


        public static bool dev_universal_flag = false;
        public static int[] dev_universal_UINT = new int[GlobalVar.Patrol_Max_Chn];
        public static int[] dev_universal_dot = new int[GlobalVar.Patrol_Max_Chn];

        public static double file_sample_interval = -1;

        /// <summary>
        /// Channel count of the current recording; it sets the column count of both tables and the
        /// loop bounds of every CSV writer.
        /// </summary>
        public static int file_patrol_chn = 8;   //检测的通道数
        public static int file_patorl_UINT;
        public static int file_patorl_Dot;
        public static int file_patorl_sensors;
        /// <summary>
        /// Snapshot of dev_universal_flag: true means each channel has its own unit and decimals in
        /// file_universal_UINT and file_universal_dot.
        /// </summary>
        public static bool file_universal_flag = false;
        public static int[] file_universal_UINT = new int[GlobalVar.Patrol_Max_Chn];
        public static int[] file_universal_dot = new int[GlobalVar.Patrol_Max_Chn];

        /// <summary>
        /// Clears rows and columns, then defines Index, SampleTime and CH1 to CHn as Single with n
        /// = file_patrol_chn, so file_patrol_chn must be set first.
        /// </summary>
        public static void Dt_FIle_all_Column_init()
        {
            dt_file_all.Rows.Clear();
            dt_file_all.Columns.Clear();
            dt_file_all.Columns.Add(new DataColumn("Index", typeof(System.Int32)));
            dt_file_all.Columns.Add(new DataColumn("SampleTime", typeof(System.DateTime)));

            for (int i = 0; i < file_patrol_chn; i++)
            {
                dt_file_all.Columns.Add(new DataColumn("CH" + (i + 1).ToString(), typeof(System.Single)));
            }
        }


        public static DataTable dt_file_all = new DataTable();
        public static DataTable dt_list_data = new DataTable();

        /// <summary>
        /// Same columns as dt_file_all, but channels are strings so markers such as OL and -- can
        /// be shown.
        /// </summary>
        public static void Dt_List_Data_init()
        {
            dt_list_data.Rows.Clear();
            dt_list_data.Columns.Clear();
            dt_list_data.Columns.Add(new DataColumn("Index", typeof(System.Int32)));
            dt_list_data.Columns.Add(new DataColumn("SampleTime", typeof(System.DateTime)));

            for (int i = 0; i < file_patrol_chn; i++)
            {
                dt_list_data.Columns.Add(new DataColumn("CH" + (i + 1).ToString(), typeof(System.String)));
            }
        }

        /// <summary>
        /// Returns the unit_str index for a name. Plain C and F map to 0 and 1, and a name not in
        /// the table also returns 0.
        /// </summary>
        public static int UINT_Find(string str_unit)
        {
            int ret = 0;
            if (str_unit == "C")
                return 0;
            else if (str_unit == "F")
                return 1;
            for(int i=0; i < DevInfo.unit_str.Length ; i++)
            {
                if(str_unit == DevInfo.unit_str[i])
                    return i;
            }       
            return ret;
        }



        /// <summary>
        /// Replaces dt_list_data with display copies of dt_file_all rows from start to end - 1,
        /// stopping at the last stored row; for example, start 100 and end 150 with 120 rows copies
        /// rows 100 to 119. It always returns 0, and an exception keeps the rows added so far.
        /// </summary>
        public static int Dt_List_Data_Insert(int start, int end)
        {
            int ret = 0;

            dt_list_data.Rows.Clear();
            try
            {
                for (int i = start; i < end; i++)
                {
                    if (i >= dt_file_all.Rows.Count)
                        break;
                    DataRow dr = dt_list_data.NewRow();
                    dr[0] = dt_file_all.Rows[i][0];
                    dr[1] = Convert.ToDateTime(dt_file_all.Rows[i][1]).ToString("yyyy-MM-dd HH:mm:ss.fff");
                    for (int j = 0; j < DevInfo.file_patrol_chn; j++)
                    {
                        if (!DevInfo.file_universal_flag)
                        {
                            // Fixed mode: values above 3000, such as the stored 32765, show OL;
                            // -300 or below shows --; anything else is copied as stored.
                            if (dt_file_all.Rows[i][2 + j].ToString() == "3276.7" || Convert.ToSingle(dt_file_all.Rows[i][2 + j]) > 3000)
                            {
                                dr[2 + j] = "OL";
                            }
                            else if (dt_file_all.Rows[i][2 + j].ToString() == "-300" || Convert.ToSingle(dt_file_all.Rows[i][2 + j]) < -300)
                            {
                                dr[2 + j] = "--";
                            }
                            else
                            {
                                dr[2 + j] = dt_file_all.Rows[i][2 + j];
                            }
                        }
                        else
                        {
                            // Universal mode: values at or above the threshold, or that fail to
                            // convert, show --; others are formatted with the channel's own
                            // decimals.
                            try
                            {
                                var d = Convert.ToSingle(dt_file_all.Rows[i][2 + j]);
                                if (3.0625411197467597e+38 <= d)
                                {
                                    dr[2 + j] = "--";
                                }
                                else
                                {
                                    dr[2 + j] = d.ToString(DevInfo.dot_str[DevInfo.file_universal_dot[j] % 10]);
                                }
                            }
                            catch
                            {
                                dr[2 + j] = "--";
                            }
                        }
                    }
                    dt_list_data.Rows.Add(dr);
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }


        /// <summary>
        /// Works like Dt_List_Data_Insert but appends to dt_list_data without clearing it first.
        /// </summary>
        public static int Dt_List_Data_increase(int start, int end)
        {
            int ret = 0;
            try
            {
                for (int i = start; i < end; i++)
                {
                    if (i >= dt_file_all.Rows.Count)
                        break;
                    DataRow dr = dt_list_data.NewRow();
                    dr[0] = dt_file_all.Rows[i][0];
                    dr[1] = Convert.ToDateTime(dt_file_all.Rows[i][1]).ToString("yyyy-MM-dd HH:mm:ss.fff");
                    for (int j = 0; j < DevInfo.file_patrol_chn; j++)
                    {
                        if (!DevInfo.file_universal_flag)
                        {
                            if (dt_file_all.Rows[i][2 + j].ToString() == "3276.7" || Convert.ToSingle(dt_file_all.Rows[i][2 + j]) > 3000)
                            {
                                dr[2 + j] = "OL";
                            }
                            else if (dt_file_all.Rows[i][2 + j].ToString() == "-300" || Convert.ToSingle(dt_file_all.Rows[i][2 + j]) < -300)
                            {
                                dr[2 + j] = "--";
                            }
                            else
                            {
                                dr[2 + j] = dt_file_all.Rows[i][2 + j];
                            }
                        }
                        else
                        {
                            try
                            {
                                var d = Convert.ToSingle(dt_file_all.Rows[i][2 + j]);
                                if (3.0625411197467597e+38 <= d)
                                {
                                    dr[2 + j] = "--";
                                }
                                else
                                {
                                    dr[2 + j] = d.ToString(DevInfo.dot_str[DevInfo.file_universal_dot[j] % 10]);
                                }
                            }
                            catch
                            {
                                dr[2 + j] = "--";
                            }
                        }
                    }
                    dt_list_data.Rows.Add(dr);
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }



        /// <summary>
        /// Called by Data_Acquisition.data_acquistion_start to freeze the device settings for the
        /// new recording. Per-channel arrays are copied only in universal mode. The column rebuild
        /// runs last because it needs the new file_patrol_chn, and it empties dt_file_all.
        /// </summary>
        public static void dev_patrol_start()
        {
            file_universal_flag = dev_universal_flag;
            file_patrol_chn = Multi_Dev_Info.mulit_dev_chn_calc();
            file_patorl_UINT = dev_patrol_UINT;
            file_patorl_Dot = dev_patrol_Dot;
            file_patorl_sensors = dev_patrol_sensors;
            if(file_universal_flag == true)
            {
                for (int i = 0; i < GlobalVar.Patrol_Max_Chn; i++)
                {
                    file_universal_UINT[i] = dev_universal_UINT[i];
                    file_universal_dot[i] = dev_universal_dot[i];
                }
            }



            Dt_FIle_all_Column_init();
        }
    }
}
