/*
 * Builds a per-channel summary of the recorded sample table (maximum, minimum, when each occurred,
 * peak-to-peak spread and mean) and shows it in the grid. The summary is filled once from the Load
 * handler into the form's DataTable and copied row by row into the unbound grid, with headers
 * switched to English when the language flag is false. The context menu then works from these
 * results: one item writes the DataTable to CSV and the other averages whatever numeric cells are
 * selected. A custom sort comparer keeps the numeric columns ordered by value rather than as text.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;


namespace TempPatrol.winform
{
    public partial class peak_analyse : Form
    {
        /// <summary>
        /// Holds the same rows as the grid, with typed columns; the CSV export reads from here
        /// rather than from the grid cells.
        /// </summary>
        DataTable table = new DataTable();
        public peak_analyse()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Adds the columns on every call, so it is only run once, from Load; calling it again
        /// would throw on the duplicate column names.
        /// </summary>
        private void peakValue_init()
        {
            table.Columns.Add("Index", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("MaxValue", typeof(string));
            table.Columns.Add("MaxTime", typeof(string));
            table.Columns.Add("MinValue", typeof(string));
            table.Columns.Add("MinTime", typeof(string));
            table.Columns.Add("PeakValue", typeof(string));
            table.Columns.Add("AvgValue", typeof(string));

            // DevInfo.file_patrol_chn gives the number of channels, and each channel's samples are
            // read from the column named "CH" plus its 1-based number, e.g. i = 0 reads "CH1".
            for (int i = 0; i < DevInfo.file_patrol_chn; i++)
            {
                bool valid = true;

                DataRow row = table.NewRow();
                // DataTable column lookup ignores case, so "index" sets the Index column, and the
                // string "1" is converted to the column's int type.
                row["index"] = (i + 1).ToString();
                row["Name"] = GlobalVar.chart_para.curve_str[i];

                // Load already requires more than one sample row; when this check fails no row is
                // added for the channel.
                if (DevInfo.dt_file_all.Rows.Count > 1)
                {
                    float maxVal;
                    float minVal;
                    DataRow maxRow = null;
                    DataRow minRow = null;
                    string ch = "CH" + (i + 1).ToString();
                    // The shared sample table is only read while GlobalVar._dtLock is held, so the
                    // Max and First calls see the same rows.
                    lock (GlobalVar._dtLock) // 确保线程安全
                    {
                        maxVal = DevInfo.dt_file_all.AsEnumerable().Max(dr => dr.Field<float>(ch));
                        // When the maximum reaches this threshold, the first row above the
                        // threshold supplies the time; otherwise the first row equal to the
                        // maximum supplies it, so ties report the earliest such row in table
                        // order.
                        if (maxVal >= 3.0625411197467597e+38)
                            maxRow = DevInfo.dt_file_all.AsEnumerable().First(dr => dr.Field<float>(ch) > 3.0625411197467597e+38);
                        else
                            maxRow = DevInfo.dt_file_all.AsEnumerable().First(dr => dr.Field<float>(ch) == maxVal);
                    }
                    string timeStr = Convert.ToDateTime(maxRow["SampleTime"]).ToString("yyyy-MM-dd HH:mm:ss.f");

                    string valueStr = "OL";
                    // Readings of 3000 or more are shown as "OL" and mark the channel invalid, but
                    // the time of that reading is still reported.
                    if (maxVal < 3000)
                        valueStr = maxVal.ToString();
                    else
                        valid = false;
                    row["MaxValue"] = valueStr;
                    row["MaxTime"] = timeStr;

                    lock (GlobalVar._dtLock) // 确保线程安全
                    {
                        minVal = DevInfo.dt_file_all.AsEnumerable().Min(dr => dr.Field<float>(ch));
                        if (minVal >= 3.0625411197467597e+38)
                            minRow = DevInfo.dt_file_all.AsEnumerable().First(dr => dr.Field<float>(ch) > 3.0625411197467597e+38);
                        else
                            minRow = DevInfo.dt_file_all.AsEnumerable().First(dr => dr.Field<float>(ch) == minVal);
                    }
                    timeStr = Convert.ToDateTime(minRow["SampleTime"]).ToString("yyyy-MM-dd HH:mm:ss.f");

                    valueStr = "OL";
                    if (minVal < 3000)
                        valueStr = minVal.ToString();
                    else
                        valid = false;
                    row["MinValue"] = valueStr;
                    row["MinTime"] = timeStr;
                    // If either extreme was "OL", the spread and mean are replaced with "--". For
                    // example, max 25.5 and min 20.1 give a peak value of "5.40".
                    if (!valid)
                    {
                        row["PeakValue"] = "--";
                        row["AvgValue"] = "--";
                    }
                    else
                    {
                        row["PeakValue"] = (maxVal - minVal).ToString("0.00");
                        float avg = DevInfo.dt_file_all.AsEnumerable().Average(dr => dr.Field<float>(ch));
                        row["AvgValue"] = avg.ToString("0.00");
                    }

                    table.Rows.Add(row);

                    // The grid is not data-bound, so the row is copied as strings; this relies on
                    // the table columns and the grid's Column1 to Column8 being in the same order.
                    string[] param = row.ItemArray.Select(item => item.ToString()).ToArray();
                    dataGridView1.Rows.Add(param);
                }
            }
        }

        private void peak_analyse_Load(object sender, EventArgs e)
        {
            //多语言转换
            if (GlobalVar.language == false)
            {
                this.Text = "Peak Analyse";
                Column1.HeaderText = "ChnNo";
                Column2.HeaderText = "ChnName";
                Column3.HeaderText = "MaxValue";
                Column4.HeaderText = "MaxTime";
                Column5.HeaderText = "MinValue";
                Column6.HeaderText = "MinTime";
                Column7.HeaderText = "PeakValue";
                Column8.HeaderText = "AvgValue";
                this.保存成CSV文件ToolStripMenuItem.Text = "Save as CSV File";
                this.计算平均值ToolStripMenuItem.Text = "Calc The AVG";
            }

            // At least two sample rows are needed before any statistics are computed; with fewer,
            // the grid stays empty.
            if (DevInfo.dt_file_all.Rows.Count > 1)
                peakValue_init();
        }

        private void 保存成CSV文件ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dialog = new SaveFileDialog();

                DirectoryInfo directoryInfo = new DirectoryInfo(GlobalVar.WorkDirectory);
                dialog.InitialDirectory = directoryInfo.FullName;
                dialog.Filter = "CSV File|*.CSV";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    using (FileStream fs = new FileStream(dialog.FileName, FileMode.Create, FileAccess.Write))
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        // The header row uses the current HeaderText values, so the CSV headers
                        // match the language chosen in Load.
                        string data = Column1.HeaderText + "," + Column2.HeaderText + "," + Column3.HeaderText + "," + Column4.HeaderText + "," +
                            Column5.HeaderText + "," + Column6.HeaderText + "," + Column7.HeaderText + "," + Column8.HeaderText;
                        sw.WriteLine(data);

                        for (int k = 0; k < table.Rows.Count; k++)
                        {
                            data = "";
                            // Writes the eight table columns joined by commas, with no comma after
                            // the last one (j = 7).
                            for (int j = 0; j < 8; j++)
                            {
                                data += Convert.ToString(table.Rows[k][j]);
                                if (j < 7)
                                {
                                    data += ",";
                                }
                            }
                            sw.WriteLine(data);
                        }
                        sw.Close();
                        fs.Close();
                    }
                }
            }
            catch
            {
                // Any exception while opening or writing the file ends up here, and the user sees
                // only a generic failure message.
                if (GlobalVar.language == false)
                    MessageBox.Show("Save failed!");
                else
                    MessageBox.Show("保存失败！");
            }

            // The file dialog can change the process working directory, so it is reset after every
            // save attempt, whether or not it succeeded.
            Environment.CurrentDirectory = GlobalVar.CurrentDirectory;
        }

        private void dataGridView1_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            // Only the channel number and the value columns get the numeric comparison; name and
            // time columns keep the grid's default text sort.
            if ((e.Column.Name == "Column1") || (e.Column.Name == "Column3") || (e.Column.Name == "Column5") ||
                (e.Column.Name == "Column7") || (e.Column.Name == "Column8"))
            {
                // 将单元格的值转换为字符串
                string value1 = e.CellValue1.ToString() ?? string.Empty;
                string value2 = e.CellValue2.ToString() ?? string.Empty;

                // 尝试将字符串值转换为数值进行比较
                bool isNumber1 = double.TryParse(value1, out double num1);
                bool isNumber2 = double.TryParse(value2, out double num2);

                if (isNumber1 && isNumber2)
                {
                    // 如果两个值都是数值，则按数值大小进行排序
                    e.SortResult = num1.CompareTo(num2);
                }
                else if (isNumber1)
                {
                    // Numbers sort before text such as "OL" or "--", so in ascending order "12.5"
                    // comes ahead of "OL".
                    e.SortResult = -1;
                }
                else if (isNumber2)
                {
                    e.SortResult = 1;
                }
                else
                {
                    // 如果两个值都不是数值，则按字符串进行排序
                    e.SortResult = string.Compare(value1, value2);
                }

                // 取代默认的排序行为
                e.Handled = true;
            }
        }

        /// <summary>
        /// Averages the numeric cells currently selected in the grid, from any column, including
        /// channel numbers.
        /// </summary>
        private void 计算平均值ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int cnt = 0;
            double sum = 0;
            foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
            {
                // 检查值是否为空引用或非数值
                if ((cell.Value) == null || !double.TryParse(cell.Value.ToString(), out double num))
                {
                    // Empty cells and text such as "OL" or "--" are skipped, so they are not
                    // counted in the average.
                    ;
                }
                else
                {
                    sum += num;
                    cnt++;
                }
            }
            // A result is shown only when at least two numeric cells are selected; selecting a
            // single number shows nothing.
            if (cnt > 1)
            {
                if (GlobalVar.language == false)
                    MessageBox.Show("The AVG is " + (sum / cnt).ToString());
                else
                    MessageBox.Show("平均值是：" + (sum / cnt).ToString());
            }
        }
    }
}
