/*
 * Reads several file layouts into the shared table DevInfo.dt_file_all and writes that table back
 * out as CSV: a CSV with a variable-length info header, an older CSV that starts with a count or
 * unit line, and two binary layouts. Each loader sets DevInfo.file_patrol_chn and the unit,
 * decimal and per-channel flags before it calls DevInfo.Dt_FIle_all_Column_init, because the
 * columns depend on the channel count. Rows hold the index in column 0, the time in column 1 and
 * channel n in column n+1. CSV loading started by File_CSV_Open runs on csv_thread, and callers
 * learn that a load or save has ended by watching csv_file_done and csv_save_done.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TempPatrol
{
    /// <summary>
    /// Only static members, so every load and save shares the same file name, thread and completion
    /// flags.
    /// </summary>
    class FileCtrl
    {
        /// <summary>
        /// Background thread that File_CSV_Open creates for each CSV load; a new call replaces the
        /// reference without waiting for the previous thread.
        /// </summary>
        public static Thread csv_thread;
        /// <summary>
        /// Path handed from File_CSV_Open to CSVfile_reload_Func, which takes no parameter and
        /// reads the file through this field.
        /// </summary>
        public static string csv_file_name;
        /// <summary>
        /// Cleared by File_CSV_Open and set true by the loaders when they stop, whether the read
        /// finished or stopped on a bad cell.
        /// </summary>
        public static bool csv_file_done;
        /// <summary>
        /// Set only after File_CSV_Save writes the whole file; nothing in this class clears it.
        /// </summary>
        public static bool csv_save_done;

        /// <summary>
        /// Returns the number in the first field of the file's last line, for example 57 for a last
        /// line "57,2021-...,..."; a non-numeric first field gives 0.
        /// </summary>
        public static int GetRows(string FilePath)
        {
            // File.ReadLines streams the file, and Last() walks it to the end; on an empty file
            // Last() throws outside the try below, so the exception reaches the caller.
            string strLastLine = File.ReadLines(FilePath).Last();
            var i = strLastLine.Split(',');
            int rowcount = 0;
            try
            {
                rowcount = Convert.ToInt32(i[0]);
            }
            catch
            {

            }
            return rowcount;
        }

        /// <summary>
        /// Finds the first timestamp in the data: skips two lines, then checks up to ten more for a
        /// line with over two fields whose second field contains ':' and parses that field.
        /// </summary>
        public static DateTime GetDateTime(string FilePath)
        {
            FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs, System.Text.Encoding.Default);

            // Default result, returned when no line within the first twelve qualifies or any read
            // or parse fails.
            DateTime dttime = DateTime.Now;
            try
            {
                string strLine;
                strLine = sr.ReadLine(); //头
                strLine = sr.ReadLine(); //带日期    
                // A null line at end of file makes Split throw, and the catch below ends the
                // search with DateTime.Now kept.
                for (int j = 0; j < 10; j++)
                {
                    /* read line by line */
                    string line = sr.ReadLine();
                    var x = line.Split(',');
                    if (x.Length > 2)
                    {
                        if (x[1].Contains(':'))
                        {
                            dttime = Convert.ToDateTime(x[1]);
                            break;
                        }
                    }
                }
            }
            catch
            {

            }
            sr.Close();
            fs.Close();

            return dttime;
        }
        /// <summary>
        /// Reads the CSV layout that has a fixed six-line header: info, scan range, title, units,
        /// decimals and channel labels, followed by data rows.
        /// </summary>
        public static void WT210_OpenCSV_data_bk(string filename)
        {

            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs, System.Text.Encoding.Default);
            try
            {
                string strLine;
                strLine = sr.ReadLine(); //文件信息
                strLine = sr.ReadLine(); //扫描开始结束界面
                strLine = sr.ReadLine(); //标题头
                string unitLine = sr.ReadLine(); //单位
                string dotLine = sr.ReadLine(); //小数点
                strLine = sr.ReadLine(); //通道

                string[] splited = strLine.Split(',');
                int Array_Size = splited.Length;
                // Marks which of the possible channel slots have a column in the file; slots
                // absent from the labels become float.MaxValue columns.
                bool[] chn_ctrl = new bool[GlobalVar.Patrol_Max_Chn];
                // A '-' in the last label means labels like "U2-05": the count is the group number
                // of the last label times ten, e.g. "U3-10" gives 30 channels.
                if (splited[Array_Size - 1].IndexOf('-') > 0)
                {
                    DevInfo.file_patrol_chn = Convert.ToInt32(splited[Array_Size - 1].Substring(1, splited[Array_Size - 1].IndexOf('-') - 1)) * 10;
                    for (int i = 0; i < DevInfo.file_patrol_chn; i++) chn_ctrl[i] = false;
                    for (int i = 2; i < Array_Size; i++)
                    {
                        var chn_x = splited[i].IndexOf('-');
                        // Label "U2-05": chn_x is 2, Substring(1, 1) is "2" so chn_a starts at
                        // 2*10-10 = 10, then adds 5, marking slot 15 at index 14.
                        var chn_a = Convert.ToInt32(splited[i].Substring(1, chn_x - 1)) * 10 - 10;
                        chn_a += Convert.ToInt32(splited[i].Substring(chn_x + 1, splited[i].Length - chn_x - 1));
                        chn_ctrl[chn_a - 1] = true;
                    }
                }
                else
                {
                    // Labels without '-' such as "CH16" give the count from the text after two
                    // characters, 16, and every slot up to it is active.
                    DevInfo.file_patrol_chn = Convert.ToInt32(splited[Array_Size - 1].Substring(2));
                    for (int i = 0; i < DevInfo.file_patrol_chn; i++) chn_ctrl[i] = true;
                }

                string[] line_unit = unitLine.Split(',');
                string[] line_dot = dotLine.Split(',');

                DevInfo.file_universal_flag = false;

                // k walks the unit and decimal fields from index 2 past the index and time
                // columns, and advances only on active slots, since inactive slots have no field.
                int k = 2, j = 0;
                for (int i = 0; i < DevInfo.file_patrol_chn; i++)
                {
                    if (chn_ctrl[i])
                    {
                        DevInfo.file_universal_UINT[i] = DevInfo.UINT_Find(line_unit[k]);
                        if (DevInfo.file_universal_UINT[i] > 0) DevInfo.file_universal_flag = true;
                        DevInfo.file_universal_dot[i] = Convert.ToInt32(line_dot[k]);
                        k++;
                    }
                    else
                    {
                        DevInfo.file_universal_UINT[i] = 0;
                        // Inactive slots get unit 0 and two decimals so later per-channel
                        // formatting still has values.
                        DevInfo.file_universal_dot[i] = 2;
                    }
                }
                // The flag ends true here whatever units were found, so the per-channel unit and
                // decimal arrays are always the ones used for this layout.
                DevInfo.file_universal_flag = true;

                // Columns are built only now, after file_patrol_chn is final.
                DevInfo.Dt_FIle_all_Column_init();

                while ((strLine = sr.ReadLine()) != null)
                {
                    string[] val = strLine.Split(',');
                    DataRow dr = DevInfo.dt_file_all.NewRow();
                    //序号
                    dr[0] = val[0];
                    dr[1] = Convert.ToDateTime(val[1]);
                    //数值
                    k = 2;
                    for (j = 0; j < DevInfo.file_patrol_chn; j++)
                    {
                        try
                        {
                            // Inactive slots consume no field, so k is not advanced for them.
                            if (!chn_ctrl[j]) dr[2 + j] = float.MaxValue;
                            else
                            {

                                // Marker text for a missing or out-of-range reading is stored as
                                // float.MaxValue instead of being parsed.
                                if (val[k] == "断耦" || val[k] == "Disconnect" || val[k] == "OL" || val[k] == "--" || val[k] == "OVER")
                                {
                                    dr[2 + j] = float.MaxValue;
                                }
                                else
                                {
                                    dr[2 + j] = Convert.ToSingle(val[k]);
                                }
                                k++;
                            }
                        }
                        catch
                        {
                            // A value that fails to parse stops the whole load: rows added so far
                            // stay in the table and csv_file_done is raised.
                            sr.Close();
                            fs.Close();
                            csv_file_done = true;
                            return;
                        }
                    }
                    DevInfo.dt_file_all.Rows.Add(dr);
                }
            }
            catch
            {

            }
            sr.Close();
            fs.Close();
        }
        //新加(210,220,410)CSV文件读取
        public static void WT210_OpenCSV_data(string filename)
        {
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs, System.Text.Encoding.Default);
            try
            {
                string strLine;
                int k_line = 0;
                string[] lineinfo = new string[10];
                lineinfo[0] = sr.ReadLine(); //文件信息
                for (k_line = 1; k_line < 10; k_line++)
                {
                    lineinfo[k_line] = sr.ReadLine(); //扫描开始结束界面
                    string[] x = lineinfo[k_line].Split(',');
                    if (x[0] != "")
                    {
                        break;
                    }
                }

                string[] splited = lineinfo[k_line].Split(',');
                int Array_Size = splited.Length;
                bool[] chn_ctrl = new bool[GlobalVar.Patrol_Max_Chn];
                if (splited[Array_Size - 1].IndexOf('-') > 0)
                {
                    // Starts from the label count and is raised below to the highest slot number,
                    // so gaps get columns too: labels "U1-01,U1-03" give 2, then 3, and slot 2
                    // stays inactive.
                    DevInfo.file_patrol_chn = splited.Length - 2;
                    for (int i = 0; i < DevInfo.file_patrol_chn; i++) chn_ctrl[i] = false;
                    for (int i = 2; i < Array_Size; i++)
                    {
                        var chn_x = splited[i].IndexOf('-');
                        var chn_a = Convert.ToInt32(splited[i].Substring(1, chn_x - 1)) * 10 - 10;
                        chn_a += Convert.ToInt32(splited[i].Substring(chn_x + 1, splited[i].Length - chn_x - 1));
                        chn_ctrl[chn_a - 1] = true;
                        if (DevInfo.file_patrol_chn < chn_a) DevInfo.file_patrol_chn = chn_a;  //通道不连续时, 通道数取最大通道号
                    }
                }
                else
                {
                    DevInfo.file_patrol_chn = Convert.ToInt32(splited[Array_Size - 1].Substring(2));
                    for (int i = 0; i < DevInfo.file_patrol_chn; i++) chn_ctrl[i] = true;
                }


                string[] line_unit;
                string[] line_dot;

                if (k_line == 9)
                {
                    line_unit = lineinfo[8].Split(',');
                    line_dot = lineinfo[7].Split(',');
                }
                else
                {
                    line_unit = lineinfo[3].Split(',');
                    line_dot = lineinfo[4].Split(',');
                }

                DevInfo.file_universal_flag = false;

                int k = 2;
                for (int i = 0; i < DevInfo.file_patrol_chn; i++)
                {
                    if (chn_ctrl[i])
                    {
                        DevInfo.file_universal_UINT[i] = DevInfo.UINT_Find(line_unit[k]);
                        DevInfo.file_universal_dot[i] = Convert.ToInt32(line_dot[k]);
                        k++;

                        // Slot 0 is never compared with itself; any later active slot whose unit
                        // differs from slot 0's sets the flag, marking a file with mixed units.
                        if (i > 0 || DevInfo.file_universal_flag)
                        {
                            // An inactive slot 0 has unit 0 by this point, so comparisons are made
                            // against 0 in that case.
                            if (DevInfo.file_universal_UINT[i] != DevInfo.file_universal_UINT[0]) DevInfo.file_universal_flag = true;
                        }
                    }
                    else
                    {
                        DevInfo.file_universal_UINT[i] = 0;
                        DevInfo.file_universal_dot[i] = 2;
                    }

                }
                // With one unit throughout, slot 0's unit and decimals become the file-wide values
                // used when the file is saved.
                if (!DevInfo.file_universal_flag)
                {
                    DevInfo.file_patorl_UINT = DevInfo.file_universal_UINT[0];
                    DevInfo.file_patorl_Dot = DevInfo.file_universal_dot[0];
                }

                // Columns depend on file_patrol_chn, which is only final after the label scan
                // above.
                DevInfo.Dt_FIle_all_Column_init();

                while ((strLine = sr.ReadLine()) != null)
                {
                    string[] val = strLine.Split(',');
                    DataRow dr = DevInfo.dt_file_all.NewRow();
                    //序号
                    dr[0] = val[0];
                    dr[1] = Convert.ToDateTime(val[1]);
                    //数值
                    k = 2;
                    for (int i = 0; i < DevInfo.file_patrol_chn; i++)
                    {
                        try
                        {
                            if (!chn_ctrl[i]) dr[2 + i] = float.MaxValue;
                            else
                            {

                                // Marker cells become float.MaxValue; any other text must parse as
                                // a float.
                                if (val[k] == "断耦" || val[k] == "Disconnect" || val[k] == "OL" || val[k] == "--" || val[k] == "OVER")
                                {
                                    dr[2 + i] = float.MaxValue;
                                }
                                else
                                {
                                    dr[2 + i] = Convert.ToSingle(val[k]);
                                }
                                k++;
                            }
                        }
                        catch
                        {
                            // Stops at the first unparsable value, keeping earlier rows and
                            // raising csv_file_done.
                            sr.Close();
                            fs.Close();
                            csv_file_done = true;
                            return;
                        }
                    }
                    DevInfo.dt_file_all.Rows.Add(dr);
                }
            }
            catch
            {

            }
            sr.Close();
            fs.Close();
        }

        //旧版本csv文件读取
        public static void CSVfile_reload_Func()
        {
            // Runs on csv_thread and reads csv_file_name, so File_CSV_Open must set that field
            // first.
            int patrol_chn = 0;
            FileStream fs = new FileStream(csv_file_name, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fs, System.Text.Encoding.Default);

            string strLine = "";

            strLine = sr.ReadLine(); //文件信息
            var i = strLine.Split(',');
            // A first line with a single field is the info line of the newer layout, handed to
            // WT210_OpenCSV_data when it carries the info marker; other single-field files load
            // nothing.
            if (i.Length == 1)
            {
                // The stream is closed before the hand-off because WT210_OpenCSV_data opens the
                // file again.
                sr.Close();
                fs.Close();
                if (i[0].Contains("文件信息") || i[0].Contains("File info") || i[0].Contains("File Info"))
                {
                    WT210_OpenCSV_data(csv_file_name);
                }
            }
            else
            {
                patrol_chn = 0;
                try
                {
                    // The first field is the channel count; if it isn't numeric, the line is taken
                    // as a label line and its fields minus index and time give the count, e.g. 10
                    // fields give 8.
                    patrol_chn = Convert.ToInt32(i[0]);
                }
                catch
                {
                    patrol_chn = i.Length - 2;
                }

                strLine = sr.ReadLine();
                var line_unit = strLine.Split(',');
                var unit_str = line_unit[0];


                DevInfo.file_universal_flag = false;

                if (unit_str == "℉" || unit_str == "F") DevInfo.file_patorl_UINT = 1;
                else if (unit_str == "K") DevInfo.file_patorl_UINT = 2;
                else if (unit_str != "")
                {
                    DevInfo.file_patorl_UINT = DevInfo.UINT_Find(unit_str);
                }
                else if (unit_str == "")
                {
                    // An empty first field means per-channel units in fields 2 onward and a
                    // further decimals line, which File_CSV_Save writes for mixed-unit tables.
                    try
                    {
                        for (int j = 0; j < patrol_chn; j++)
                        {
                            DevInfo.file_universal_UINT[j] = DevInfo.UINT_Find(line_unit[j + 2]);
                        }
                        strLine = sr.ReadLine();
                        var line_dot = strLine.Split(',');
                        for (int j = 0; j < patrol_chn; j++)
                        {
                            DevInfo.file_universal_dot[j] = Convert.ToInt32(line_dot[j + 2]);
                        }
                        DevInfo.file_universal_flag = true;
                    }
                    catch
                    {
                        // A short unit or decimals line leaves the per-channel flag false and
                        // falls back to unit 0.
                        DevInfo.file_patorl_UINT = 0;
                    }
                }
                else DevInfo.file_patorl_UINT = 0;


                DevInfo.file_patrol_chn = patrol_chn;
                DevInfo.Dt_FIle_all_Column_init();

                // The next line is the column header, and its field count is used as the width of
                // every data row.
                strLine = sr.ReadLine();
                var splited = strLine.Split(',');
                int num = splited.Length;
                // The header must have exactly the index, the time and one field per channel;
                // otherwise loading stops with the table built but empty.
                if (num != (patrol_chn + 2))
                {
                    sr.Close();
                    fs.Close();
                    return;
                }

                bool first_flag = true;
                while ((strLine = sr.ReadLine()) != null)
                {
                    var val = strLine.Split(',');
                    DataRow dr = DevInfo.dt_file_all.NewRow();
                    int j = 0;
                    // The first data row sets the file-wide decimals to the longest fraction seen,
                    // e.g. "23.45" gives 2; fields without '.' throw at [1] and are skipped.
                    if (first_flag)
                    {
                        DevInfo.file_patorl_Dot = 0;
                        for (j = 2; j < num; j++)
                        {
                            try
                            {
                                var Count_str = val[j].Split('.')[1];
                                int dot_count = Count_str.Length;
                                if (DevInfo.file_patorl_Dot < dot_count) DevInfo.file_patorl_Dot = dot_count;
                            }
                            catch
                            {

                            }
                        }
                        first_flag = false;
                    }
                    for (j = 0; j < num; j++)
                    {
                        // A row shorter than the header ends the load; earlier rows stay in the
                        // table.
                        if (val.Count() <= j)
                        {
                            sr.Close();
                            fs.Close();
                            return;
                        }
                        if (val[j] == "断耦" || val[j] == "Disconnect" || val[j] == "OL")
                        {
                            // Disconnect markers are stored as 3276.7 in this layout, not
                            // float.MaxValue.
                            dr[j] = 3276.7;
                        }
                        else if (val[j] == "--")
                        {
                            // "--" becomes float.MaxValue for per-channel-unit files and -300
                            // otherwise.
                            if (DevInfo.file_universal_flag) dr[j] = float.MaxValue;
                            else dr[j] = -300;
                        }
                        else if (j != 1)
                        {
                            try
                            {
                                dr[j] = Convert.ToDouble(val[j]);
                            }
                            catch
                            {
                                // A value that doesn't parse stops the load with csv_file_done
                                // raised.
                                dr[j] = 3276.7;
                                sr.Close();
                                fs.Close();
                                csv_file_done = true;
                                return;
                            }

                        }
                        else dr[j] = val[j];
                    }
                    DevInfo.dt_file_all.Rows.Add(dr);
                }

                sr.Close();
                fs.Close();
            }
            // Also reached after the hand-off to WT210_OpenCSV_data returns, so the flag is raised
            // once that loader ends.
            csv_file_done = true;
        }
        /// <summary>
        /// Returns false only when the file can't be opened for reading; otherwise starts the
        /// background load and returns true at once, before any row is read.
        /// </summary>
        public static bool File_CSV_Open(string fileName)
        {
            try
            {
                try
                {
                    // Opening and closing the file is just a check that it exists and is readable
                    // before the thread starts.
                    FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    fs.Close();
                }
                catch
                {
                    return false;
                }
                csv_file_name = fileName;
                // Cleared before the thread starts so a caller polling it can't see the previous
                // load's result.
                csv_file_done = false;
                // The wrapper swallows any exception from the loader so a malformed file can't end
                // the process; some failures return before csv_file_done is set.
                csv_thread = new Thread(() => { try { CSVfile_reload_Func(); } catch { } });  //空文件、缺行等读取异常: 不结束程序, 不显示
                csv_thread.Start();
            }
            catch
            {

            }
            return true;
        }

        /// <summary>
        /// Writes dt_file_all in the older CSV layout: a name line, unit lines, a column header and
        /// data rows, as CSVfile_reload_Func reads them.
        /// </summary>
        public static async Task File_CSV_Save(string fileName)
        {
            FileStream fs = null;
            try
            {
                fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);
                // The line starts with an empty field, so on reload the non-numeric first field
                // makes CSVfile_reload_Func count channels as field count minus 2.
                string data = ",";
                if (GlobalVar.language) data += "通道名";
                else data += "ChnName";
                for (int i = 1; i <= DevInfo.file_patrol_chn; i++)
                {
                    // Channels without a curve name still get an empty field so the field count
                    // stays channel count plus 2.
                    if (GlobalVar.chart_para.curve_str[i - 1] != "") data = data + "," + GlobalVar.chart_para.curve_str[i - 1];
                    else data += ",";
                }
                sw.WriteLine(data);

                // Single-unit tables write one unit symbol in the first field followed by the type
                // repeated per channel; mixed-unit tables write per-channel unit and decimal lines
                // instead.
                if (!DevInfo.file_universal_flag)
                {
                    data = "";
                    // Only units 0, 1, 2 and 17 have symbols here; any other unit code is written
                    // as "℃".
                    switch (DevInfo.file_patorl_UINT)
                    {
                        case 0:
                            data += "℃";
                            break;
                        case 1:
                            data += "F";
                            break;
                        case 2:
                            data += "K";
                            break;

                        case 17:
                            data += "%RH";
                            break;
                        default:
                            data += "℃";
                            break;
                    }
                    if (GlobalVar.language) data += ",类型";
                    else data += ",Type";

                    string st = "";
                    // Maps the sensor code 0 to 7 to its letter and writes "K" for any other code.
                    switch (DevInfo.file_patorl_sensors)
                    {
                        case 0:
                            st = "K";
                            break;
                        case 1:
                            st = "J";
                            break;
                        case 2:
                            st = "E";
                            break;
                        case 3:
                            st = "T";
                            break;
                        case 4:
                            st = "N";
                            break;
                        case 5:
                            st = "S";
                            break;
                        case 6:
                            st = "R";
                            break;
                        case 7:
                            st = "B";
                            break;
                        default:
                            st = "K";
                            break;
                    }

                    for (int i = 1; i <= DevInfo.file_patrol_chn; i++)
                    {
                        data = data + "," + st;
                    }
                    sw.WriteLine(data);
                }
                else
                {
                    // The first field is left empty, which on reload selects the per-channel unit
                    // branch that reads units and then decimals from field 2 on.
                    data = ",单位";
                    for (int i = 0; i < DevInfo.file_patrol_chn; i++)
                    {
                        // Indexes DevInfo.unit_str with each channel's unit code, so every code
                        // must be within that array.
                        data += ',' + DevInfo.unit_str[DevInfo.file_universal_UINT[i]];
                    }
                    sw.WriteLine(data);

                    data = ",小数点";
                    for (int i = 0; i < DevInfo.file_patrol_chn; i++)
                    {
                        data += ',' + DevInfo.file_universal_dot[i].ToString();
                    }
                    sw.WriteLine(data);
                }

                if (GlobalVar.language) data = "序号,时间";
                else data = "Index,Acquisition Time";
                // Channel columns are labelled CH01, CH02 and so on; the count here must match the
                // header check in CSVfile_reload_Func.
                for (int i = 1; i <= DevInfo.file_patrol_chn; i++)
                {
                    data = data + ",CH" + i.ToString("00");
                }
                sw.WriteLine(data);

                for (int i = 0; i < DevInfo.dt_file_all.Rows.Count; i++)
                {
                    // Rows are renumbered from 1 instead of copying column 0.
                    data = (i + 1).ToString() + ",";
                    // The time is written to milliseconds and followed by a tab character inside
                    // the field.
                    data += Convert.ToDateTime(DevInfo.dt_file_all.Rows[i][1]).ToString("yyyy-MM-dd HH:mm:ss.fff") + '\t';
                    for (int j = 0; j < DevInfo.file_patrol_chn; j++)
                    {
                        // Values are written with ToString, so float.MaxValue cells are written
                        // out as that number's text.
                        data = data + "," + DevInfo.dt_file_all.Rows[i][j + 2].ToString();
                    }
                    sw.WriteLine(data);
                }
                sw.Close();
                fs.Close();

            }
            catch
            {
                // On failure the file is closed and the exception rethrown, and csv_save_done
                // stays unchanged.
                fs?.Close();
                throw;
            }
            csv_save_done = true;
        }

        /// <summary>
        /// Imports a binary file: a 4-byte signature, a version word that must be 256, a header
        /// with per-unit channel data, a slice count, then 4-byte float readings.
        /// </summary>
        public static async Task WT220_bin_import(string fileName)
        {
            FileStream fs = null;
            try
            {

                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                BinaryReader reader = new BinaryReader(fs);
                byte[] dataLine = reader.ReadBytes(4);
                // Accepts two signatures that differ only in byte 0; any other file falls through,
                // leaves the table alone and still raises csv_file_done.
                if ((((ushort)dataLine[3] == 87) && ((ushort)dataLine[2] == 84) && ((ushort)dataLine[1] == 2) && ((ushort)dataLine[0] == 0x20))
                    || (((ushort)dataLine[3] == 87) && ((ushort)dataLine[2] == 84) && ((ushort)dataLine[1] == 2) && ((ushort)dataLine[0] == 0x10)))
                {
                    ushort version = reader.ReadUInt16();
                    if (version == 256)
                    {
                        ushort header_bytes = reader.ReadUInt16();
                        uint timestamp = reader.ReadUInt32();
                        // The header time is Unix seconds, converted to local time as the time of
                        // the first row.
                        DateTimeOffset dateTimeOffset = DateTimeOffset.FromUnixTimeSeconds(timestamp);
                        DateTime dateTime = dateTimeOffset.LocalDateTime;
                        // Interval table in milliseconds, indexed by the header's period code,
                        // e.g. code 3 gives 100 ms.
                        int[] data_interval = { 10, 20, 50, 100, 200, 500, 1000, 2000, 10000, 20000, 60000 };
                        uint period_ctrl = reader.ReadUInt32();
                        uint unit_num = reader.ReadUInt32();
                        uint items_num = reader.ReadUInt32();
                        // The rest of the header is read as one block; channel data is taken from
                        // it at fixed offsets.
                        byte[] chn_unit_num = reader.ReadBytes(header_bytes - 16);

                        //读取数据采集间隔
                        int period = data_interval[period_ctrl];

                        //计算所有通道个数
                        DevInfo.file_patrol_chn = Convert.ToInt32(unit_num * 10);
                        DevInfo.file_universal_flag = true;
                        //读取通道信息
                        int i = 0, j = 0;

                        bool[] periodValid = new bool[DevInfo.file_patrol_chn];
                        char[] temp_char = new char[8];
                        for (i = 0; i < unit_num; i++)
                        {
                            for (j = 0; j < 10; j++)
                            {
                                // Each unit takes 324 bytes of the block: for unit 1 channel 2,
                                // the enable bit is at 626, the decimals at 637 and the 8-byte
                                // unit text at 560 to 567.
                                periodValid[i * 10 + j] = ((chn_unit_num[300 + 324 * i + j] & 0x01) > 0);
                                DevInfo.file_universal_dot[i * 10 + j] = chn_unit_num[311 + 324 * i + j];
                                for (int k = 0; k < 8; k++) temp_char[k] = (char)chn_unit_num[220 + 324 * i + j * 8 + k];
                                string temp_str = new string(temp_char);
                                // NUL padding is removed so the unit text can be matched by
                                // UINT_Find.
                                temp_str = temp_str.Replace("\0", "");
                                DevInfo.file_universal_UINT[i * 10 + j] = DevInfo.UINT_Find(temp_str);
                            }
                        }

                        // Read only to move past it; the slice count that follows sets the number
                        // of rows.
                        uint timestamp2 = reader.ReadUInt32();
                        uint TOTAL_SLICE_SUM = reader.ReadUInt32();

                        //写入Datatable列
                        DevInfo.Dt_FIle_all_Column_init();

                        //数据导入dt_file_all
                        for (i = 0; i < TOTAL_SLICE_SUM; i++)
                        {
                            DataRow dr = DevInfo.dt_file_all.NewRow();
                            //序号
                            dr[0] = (i + 1).ToString();
                            //时间
                            dr[1] = dateTime.AddMilliseconds((double)i * period);
                            //数值
                            for (j = 0; j < items_num; j++)
                            {
                                // Disabled channels have no stored value, so nothing is read from
                                // the stream for them.
                                if (!periodValid[j]) dr[2 + j] = float.MaxValue;
                                else
                                {
                                    float data = reader.ReadSingle();
                                    // A reading equal to 2147483648.0 or NaN is stored as
                                    // float.MaxValue, like the CSV markers.
                                    if (data == 2147483648.0 || float.IsNaN(data))
                                    {
                                        dr[2 + j] = float.MaxValue;
                                    }
                                    else
                                    {
                                        dr[2 + j] = data;
                                    }
                                }
                            }
                            DevInfo.dt_file_all.Rows.Add(dr);
                        }
                    }
                }
                reader.Close();
                fs.Close();
            }
            catch
            {
                // Any read error, including a file shorter than its slice count, keeps the rows
                // already added.
                fs?.Close();
            }
            csv_file_done = true;
        }

        /// <summary>
        /// Imports a binary file with a 10-byte header: channel count in byte 0, date parts in
        /// bytes 3 to 8 and a period code in byte 9, followed by 2-byte readings.
        /// </summary>
        public static async Task USBfile_import(string fileName)
        {
            FileInfo f = new FileInfo(fileName);
            // Files of 140 bytes or less return at once and leave csv_file_done unchanged.
            if (f.Length > 140)
            {
                FileStream fs = null;
                try
                {
                    fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    BinaryReader reader = new BinaryReader(fs);
                    byte[] dataLine = new byte[10];

                    float[] data = new float[GlobalVar.Patrol_Max_Chn];
                    for (int i = 0; i < GlobalVar.Patrol_Max_Chn; i++) data[i] = 0f;

                    dataLine = reader.ReadBytes(10);

                    DevInfo.file_patrol_chn = dataLine[0];      //采集通道数
                    DevInfo.file_patorl_UINT = 0;               //默认温度单位
                    DevInfo.file_patorl_sensors = 0;            //默认温度热电偶类型
                    DevInfo.file_universal_flag = false;        //非通用格式

                    DevInfo.Dt_FIle_all_Column_init();

                    int period;
                    int header_bytes;
                    // With up to 32 channels and a non-zero byte 9, that byte is the period in
                    // seconds and the header is 138 bytes; otherwise a 2-byte little-endian period
                    // follows and the header is 268 bytes.
                    if (dataLine[0] <= 32)
                    {
                        if (dataLine[9] == 0)
                        {
                            byte[] data_line = new byte[2];
                            data_line = reader.ReadBytes(2);
                            period = data_line[0] + data_line[1] * 256;        //采集间隔
                            header_bytes = 268;
                            reader.ReadBytes(256);
                        }
                        else
                        {
                            period = dataLine[9];        //采集间隔
                            header_bytes = 138;
                            reader.ReadBytes(128);
                        }
                    }
                    else
                    {
                        byte[] data_line = new byte[2];
                        data_line = reader.ReadBytes(2);
                        period = data_line[0] + data_line[1] * 256;        //采集间隔
                        header_bytes = 268;
                        reader.ReadBytes(256);
                    }

                    // Each slice holds one Int16 per channel: 4 channels and a 218-byte file with
                    // a 138-byte header give (218-138)/4/2 = 10 rows.
                    int slice_number = Convert.ToInt32((f.Length - header_bytes) / dataLine[0] / 2);

                    int count = 1;
                    DateTime timestamp;
                    try
                    {
                        // The year byte counts from 2000; invalid date parts make the constructor
                        // throw and the current time is used.
                        timestamp = new DateTime(2000 + dataLine[3], dataLine[4], dataLine[5], dataLine[6], dataLine[7], dataLine[8]);
                    }
                    catch
                    {
                        timestamp = DateTime.Now;
                    }

                    while (slice_number > 0)
                    {
                        slice_number--;
                        for (int i = 0; i < dataLine[0]; i++)
                        {
                            // Readings are tenths, e.g. 235 becomes 23.5.
                            data[i] = Convert.ToSingle(reader.ReadInt16()) / 10.0f;
                        }
                        DataRow dr = DevInfo.dt_file_all.NewRow();
                        //序号
                        dr[0] = count;
                        count++;
                        //时间
                        dr[1] = timestamp.ToString("yyyy-MM-dd HH:mm:ss.0");
                        //数值
                        for (int i = 0; i < dataLine[0]; i++)
                        {
                            // Values are stored as one-decimal text, not floats as in the other
                            // loaders.
                            dr[i + 2] = data[i].ToString("F1");
                        }
                        DevInfo.dt_file_all.Rows.Add(dr);
                        // Each row is one period, in seconds, after the previous one.
                        timestamp = timestamp.AddSeconds(period);
                    }
                    reader.Close();
                    fs.Close();
                }
                catch
                {
                    fs?.Close();
                }
                csv_file_done = true;
            }
        }

    }
}
