/*
 * Every test drives one shared running program through its own menu items, handlers and window
 * messages, reached by reflection through the App helpers. It then waits on the static state the
 * program's threads share (DevInfo, DataComm, GlobalVar) or reads back the files written in the
 * temp working folder. Most tests first call app.Link to put the program on the link they need.
 * Tests that need a different instrument start their own Stand with app, which moves the program
 * to PortF and back to PortA on Dispose. Because settings are global and outlive a test, several
 * tests restore what they changed in finally blocks.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using TempPatrol.winform;
using Xunit;

namespace TempPatrol.Tests
{
    /// <summary>One test for each job the program does, run the way the program joins its parts.</summary>
    [Collection("app")]
    public class Jobs
    {
        /// <summary>
        /// xUnit injects the single App fixture of the "app" collection, so every test here talks
        /// to the same program, and what one test leaves behind is what the next one starts from.
        /// </summary>
        readonly App app;
        public Jobs(App app) { this.app = app; }

        /// <summary>
        /// The tolerance is 0.5 either way: a reading of 21.3 counts as 21, and 21.6 does not.
        /// </summary>
        static bool Near(double v, double want) => Math.Abs(v - want) <= 0.5;

        [Fact]
        public void start_opens_the_main_window_with_the_live_chart_docked()
        {
            var chart = app.Chart;
            Assert.Equal("dockPanel1", app.Ui(() => chart.Parent.Name));
            // The fixture waited for Chart_handler before looking up Main, and g_sendMessage calls
            // in later tests target this handle, so the docked chart must be the control that owns
            // it.
            Assert.Equal(GlobalVar.Chart_handler, app.Ui(() => (int)chart.Handle));
            Assert.Equal("TempPatrol 多路温度巡检", app.Ui(() => app.Main.Text));   // sysconfig.ini: Zh
            Assert.Equal(ColorTranslator.FromHtml("#0000FF"), GlobalVar.chart_para.curve_color[1]);   // chart_para.ini
            Assert.True(DataComm.DataComm_Thread.IsAlive && DataUdp.DataUdp_Thread.IsAlive);
            // The path is relative to the temp working folder that App.Start made current, and
            // sysconfig.ini names ./DataFiles as the record folder.
            Assert.True(Directory.Exists("DataFiles"));
        }

        [Theory]
        [InlineData(0, App.PortA)]       // serial
        [InlineData(1, "127.0.0.1")]     // Ethernet, TCP 502
        [InlineData(2, null)]            // USB-HID
        public void connect_identifies_the_model_and_reads_every_channel(int type, string address)
        {
            // If the program is already on this link with a fresh reading, Link changes nothing;
            // otherwise it goes through the Comm menu handlers and waits for the identify.
            app.Link(type, address);
            Assert.Equal("PZ1000", DevInfo.dev_mode_serial);
            Assert.Equal(8, DevInfo.dev_patrol_chn);
            Assert.True(App.Wait(() => Near(DevInfo.dev_data[0], 21) && Near(DevInfo.dev_data[7], 28), 5));
            Assert.True(App.Wait(() => app.Ui(() => ((StatusStrip)App.F(app.Main, "statusStrip1")).Items[0].Text).StartsWith("已连接 PZ1000  8通道"), 3));
            // The loop body runs only for Ethernet. Each pass sets the reset bit with OR so other
            // pending bits survive, and waits for the comm thread to clear the event word and then
            // for a new reading.
            for (int i = 0; type == 1 && i < 3; i++)   // Ethernet: a reconnect closes the link it replaces
            {
                DataComm.DataComm_Event |= DataComm.EVENT_RESET_NET;
                Assert.True(App.Wait(() => DataComm.DataComm_Event == 0, 5) && App.Fresh(10));
            }
            if (type == 1) Assert.Single(File.ReadAllLines("/proc/net/tcp"), l => l.Contains(" 0100007F:01F6 01 "));   // open links to 127.0.0.1:502
        }

        [Fact]
        public void recording_writes_the_csv_and_feeds_the_live_chart()
        {
            app.Link(0, App.PortA);
            app.Click("开始ToolStripMenuItem");
            try
            {
                // Waiting for three rows gives the record file a head and data before it is
                // locked.
                Assert.True(App.Wait(() => DevInfo.dt_file_all.Rows.Count >= 3, 10));
                using (File.Open(Data_Acquisition.FileRecordName, FileMode.Open, FileAccess.Read, FileShare.None))   // a row that can't be written stops and tells
                    Assert.Equal("记录文件写入失败, 记录已停止!", app.Answer("MessageBoxForm", DialogResult.OK));
                // The write failure must also clear the recording flag, not only show the message.
                Assert.False(Data_Acquisition.data_collect_start);
            }
            finally { app.Click("停止ToolStripMenuItem"); }
            Assert.Equal(Path.GetFullPath("DataFiles"), Path.GetDirectoryName(Data_Acquisition.FileRecordName));
            var lines = File.ReadAllLines(Data_Acquisition.FileRecordName);
            Assert.Equal("File Info", lines[0]);
            Assert.Equal(",Uint,C,C,C,C,C,C,C,C", lines[3]);
            Assert.Equal("NO.,Time,CH01,CH02,CH03,CH04,CH05,CH06,CH07,CH08", lines[5]);
            // Data begins after the six head lines. Columns are number, time, then CH01 at index 2
            // through CH08 at index 9.
            string[] row = lines[6].Split(',');
            Assert.Equal("1", row[0]);
            Assert.True(Near(double.Parse(row[2]), 21) && Near(double.Parse(row[9]), 28));
            // Six head lines plus the three or more rows waited for above.
            Assert.True(lines.Length >= 9);
            Assert.True((bool)app.Curve("rt_curve_para", "status"));
            Assert.True((int)app.Curve("rt_curve_para", "cache_qty") >= 1);
            Assert.True(Near(((chartCurve[])App.F(app.Chart, "ChartCurve"))[0].Values[0], 21));

            // 100 s marks at 0.5 s a row: the live chart draws every 2nd row (CH1 = row number)
            Action<int> add = i => DevInfo.dt_file_all.Rows.Add(new object[] { i + 1, Files.T0.AddSeconds(i / 2.0) }.Concat(Enumerable.Repeat((object)(float)i, 8)).ToArray());
            Func<int, double> drawn = i => ((chartCurve[])App.F(app.Chart, "ChartCurve"))[0].Values[i];
            // The table is rebuilt and the axis edit is confirmed on the UI thread, so the chart
            // recomputes from 2500 rows (0 to 1249.5 s) at the 100 s mark.
            app.Ui(() =>
            {
                DevInfo.dt_file_all.Rows.Clear();
                for (int i = 0; i < 2500; i++) add(i);
                App.Call(app.Chart, "btn_axis_set_Click", null, EventArgs.Empty);   // 编辑
                ((NumericUpDown)App.F(app.Chart, "numericUpDown_axis_mux")).Value = 100;
                App.Call(app.Chart, "btn_axis_set_Click", null, EventArgs.Empty);   // 确定
            });
            // The first drawn value is row 500 (250 s in) and the next is row 502, a step of two
            // rows.
            Assert.Equal(new double[] { 500, 502 }, new[] { drawn(0), drawn(1) });
            add(2500);
            GlobalVar.g_sendMessage(GlobalVar.Chart_handler, message.MEM_REC_UPDATE_CMD, "update");
            // After the update command, index 1000 holds 500 + 2 × 1000 = row 2500, the row just
            // added.
            Assert.Equal(2500, drawn(1000));
            GlobalVar.g_sendMessage(GlobalVar.Chart_handler, message.MEM_CHAR_UPDATE_EN, "en");
            // After MEM_CHAR_UPDATE_EN the curve still begins at row 500, with the same step of
            // two.
            Assert.Equal(502, drawn(1));
        }

        [Theory]
        [InlineData("rec.csv", 2, 3.4028235E+38)]   // the program's own recording ("File Info")
        [InlineData("saved.csv", 2, 3276.7)]         // the File_CSV_Save layout
        [InlineData("wt220.bin", 10, 3.4028235E+38)]
        [InlineData("usb.dat", 2, 23.5)]
        [InlineData("sparse.csv", 3, 3.4028235E+38)]   // channels 1 and 3 only: CH2 has no value
        public void open_csv_and_import_fill_the_table_and_show_the_history_chart(string name, int chn, double ch2_row2)
        {
            // Only saved.csv is built without the "File Info" head, so it follows the
            // File_CSV_Save layout.
            string file = name == "wt220.bin" ? Files.Bin(name) : name == "usb.dat" ? Files.Usb(name) : Files.Csv(name, 3, name != "saved.csv");
            // Renaming the heads to U1-01 and U1-03 makes the file's second column channel 3, so
            // the table gets three channels and CH2 stays empty.
            if (name == "sparse.csv") File.WriteAllText(file, File.ReadAllText(file).Replace("CH01,CH02", "U1-01,U1-03"));
            app.Open(file);
            var dt = DevInfo.dt_file_all;
            Assert.Equal(3, dt.Rows.Count);
            Assert.Equal(chn, DevInfo.file_patrol_chn);
            Assert.Equal(Files.T0, Convert.ToDateTime(dt.Rows[0][1]));
            Assert.Equal(new[] { 21.5f, 22.5f, 23.5f }, dt.Rows.Cast<DataRow>().Select(r => Convert.ToSingle(r[2])));
            // Table columns are number, time, then channels from index 2, so index 3 is CH2 of the
            // second row.
            Assert.Equal((float)ch2_row2, Convert.ToSingle(dt.Rows[1][3]));
            // Index 4 is CH3, which takes the file's second column: 22.5 + 2 = 24.5 on row 3.
            if (name == "sparse.csv") Assert.Equal(24.5f, Convert.ToSingle(dt.Rows[2][4]));
            Assert.True((bool)app.Curve("his_chart_para", "status"));
            // The history chart counts all three imported rows.
            Assert.Equal(3, (int)app.Curve("his_chart_para", "his_data_total"));
        }

        [Fact]
        public async Task save_csv_round_trips()
        {
            app.Link(0, App.PortA);   // a PZ1000 (not universal) is connected while universal data (WT220, V) is saved
            app.Open(Files.Bin("src.bin"));
            // Row 2 is moved to T0 + 0.5 s, so the round trip also has to keep milliseconds.
            DevInfo.dt_file_all.Rows[1][1] = Files.T0.AddMilliseconds(500);   // a 0.5 s interval keeps its milliseconds
            // Every row is snapshotted as text, including the NaN marker row, so the reopen must
            // rebuild the table exactly.
            var before = DevInfo.dt_file_all.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)).ToArray();
            await FileCtrl.File_CSV_Save(Path.GetFullPath("out.csv"));
            // The saved file uses the channel-name head, not the "File Info" head of the
            // recordings.
            Assert.StartsWith(",通道名,CH1,CH2,", File.ReadLines("out.csv").First());
            app.Open(Path.GetFullPath("out.csv"));
            Assert.Equal(before, DevInfo.dt_file_all.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)));
            Assert.Equal(Files.T0.AddMilliseconds(500), DevInfo.dt_file_all.Rows[1][1]);
            // The universal flag and the V units from the .bin head must survive the CSV, even
            // with a PZ1000 linked.
            Assert.True(DevInfo.file_universal_flag);
            Assert.Equal(new[] { "V", "V" }, DevInfo.file_universal_UINT.Take(2).Select(u => DevInfo.unit_str[u]));
            // The done flag is cleared first, so the final check shows that the failed save did
            // not set it.
            FileCtrl.csv_save_done = false;
            using (File.Open("out.csv", FileMode.Open, FileAccess.Read, FileShare.None))   // a locked file: the save fails, not done
                await Assert.ThrowsAsync<IOException>(() => FileCtrl.File_CSV_Save(Path.GetFullPath("out.csv")));
            Assert.False(FileCtrl.csv_save_done);
        }

        [Fact]
        public void chart_zooms_the_time_axis_takes_channel_names_and_saves_the_picture()
        {
            // Both settings live in the global chart_para shared by every test, so the finally
            // block puts them back.
            GlobalVar.chart_para.curve_en[0] = false;
            GlobalVar.chart_para.curve_str[1] = "Room";
            try
            {
                // Thirty rows at 10 s, in the File_CSV_Save layout.
                app.Open(Files.Csv("long.csv", 30, false));
                var plot = (ScottPlot.FormsPlot)App.F(app.Chart, "formsPlot1");
                int mark = (int)app.Curve("his_chart_para", "mark_interval");
                app.Ui(() =>
                {
                    // The pointer sits at mid-width, 3 px above the plot's bottom edge, with a
                    // wheel delta of 120. The move comes first so that the wheel handler sees that
                    // position.
                    var below_data = new MouseEventArgs(MouseButtons.None, 0, plot.Width / 2, plot.Height - 3, 120);
                    App.Call(plot, "OnMouseMove", below_data);
                    App.Call(plot, "OnMouseWheel", below_data);
                });
                // A wheel step over the time axis zooms in, which shortens the mark interval.
                Assert.True((int)app.Curve("his_chart_para", "mark_interval") < mark);
                // channel 1 is off, so the first curve is channel 2 and its legend carries channel 2's name
                Assert.StartsWith("Room:", ((chartCurve[])App.F(app.Chart, "ChartCurve"))[0].SignalPlot.Label);
                // A new lowest reading is planted in CH2 before the best-Y-axis command recomputes
                // the limits.
                app.Ui(() => { DevInfo.dt_file_all.Rows[0]["CH2"] = 17f; ((ToolStripItem)App.F(app.Chart, "最佳纵坐标ToolStripMenuItem")).PerformClick(); });
                Assert.True(app.Ui(() => plot.Plot.GetAxisLimits().YMin) <= 17);   // the lowest reading stays in view
            }
            finally
            {
                GlobalVar.chart_para.curve_en[0] = true;
                GlobalVar.chart_para.curve_str[1] = "CH2";
            }

            // 8000 rows 10 s apart: at 2000 s marks (rows 3000-5000 in view) every 2nd row is drawn, from row 1000 on
            app.Open(Files.Csv("8000.csv", 8000, false));
            // A 2000 s mark is set before region analysis runs, so the span covers rows 3000 to
            // 5000, whose CH1 values are 3021.5 to 5021.5.
            app.Ui(() => { App.Call(app.Chart, "Chart_change_mark", 2000, 0.0); ((ToolStripItem)App.F(app.Chart, "区域分析ToolStripMenuItem")).PerformClick(); });
            string span = app.Ui(() => ((ScottPlot.Plottable.Annotation)App.F(app.Chart, "Ann")).Label);
            // The second label line is split at ':' and ','; element 1 is CH1's value at the
            // span's left edge.
            Assert.InRange(float.Parse(span.Split('\n')[1].Split(':', ',')[1]), 3021.5f, 5021.5f);   // CH1 at the span's left edge: a row in view
            var bar = (HScrollBar)App.F(app.Chart, "hScrollBar1");
            // The thumb is moved to 400 and the scroll handler is called directly, as a user drag
            // would.
            app.Ui(() => App.Call(app.Chart, "hScrollBar1_Scroll", bar, new ScrollEventArgs(ScrollEventType.ThumbPosition, bar.Value = 400)));   // to row 800
            Assert.InRange((int)app.Curve("his_chart_para", "cache_index_in_dt"), 0, 800);

            // Modal clicks through BeginInvoke, so the UI thread can run the dialog while this
            // thread waits for it to appear.
            var names = app.Modal<ChnName>("通道自定义名称ToolStripMenuItem");
            try
            {
                app.Ui(() =>
                {
                    ((DataGridView)App.F(names, "dataGridView_name")).Rows[0].Cells[1].Value = "Oven";
                    ((Button)App.F(names, "button_name_ok")).PerformClick();
                });
                var list = (ListView)App.F(app.Chart, "listView1");
                // The list refresh may lag the OK click, so it is awaited for up to 5 s.
                Assert.True(App.Wait(() => app.Ui(() => list.Items[0].SubItems[1].Text) == "01 Oven", 5));
                Assert.StartsWith("Oven,CH2,", File.ReadAllLines("chart_para.ini")[2]);
            }
            finally
            {
                GlobalVar.chart_para.curve_str[0] = "CH1";
                // chart_para_update writes the restored name back to chart_para.ini, so the next
                // start does not read "Oven".
                GlobalVar.chart_para_update();
            }

            // The old picture is deleted first, so a non-empty 1.png proves that this message
            // wrote it.
            File.Delete("1.png");
            GlobalVar.g_sendMessage(GlobalVar.Chart_handler, message.MES_SAVE_PICTURE, "print");
            Assert.True(new FileInfo("1.png").Length > 0);
        }

        [Fact]
        public void peak_analysis_gives_max_min_peak_and_average()
        {
            app.Open(Files.Csv("peak.csv", 3, false));
            // Values just off 21.5 and 23.5 check that the dialog rounds for display.
            app.Ui(() => { DevInfo.dt_file_all.Rows[0]["CH1"] = 21.499998f; DevInfo.dt_file_all.Rows[2]["CH1"] = 23.500002f; });   // shown as 21.5, 23.5
            var dlg = app.Modal<peak_analyse>("最值分析ToolStripMenuItem");
            try
            {
                var t = (DataTable)App.F(dlg, "table");
                // Columns are channel index, name, max, time of max, min, time of min, peak (23.5
                // − 21.5 = 2.00) and average ((21.5 + 22.5 + 23.5) / 3 = 22.50).
                Assert.Equal(new[] { "1", "CH1", "23.5", "2024-05-01 08:00:20.0", "21.5", "2024-05-01 08:00:00.0", "2.00", "22.50" },
                    t.Rows[0].ItemArray.Select(o => o.ToString()));
                // CH2 has an OL on row 2, so its max shows OL and its peak and average show "--".
                Assert.Equal(new[] { "OL", "--", "--" }, new[] { t.Rows[1]["MaxValue"], t.Rows[1]["PeakValue"], t.Rows[1]["AvgValue"] });
                // The menu item opens a modal message box, so it runs through BeginInvoke; this
                // thread then answers the box.
                app.Later(() =>
                {
                    var grid = (DataGridView)App.F(dlg, "dataGridView1");
                    grid.ClearSelection();
                    // The two selected cells are the max 23.5 and the min 21.5, whose average is
                    // 22.5.
                    grid.Rows[0].Cells[2].Selected = grid.Rows[0].Cells[4].Selected = true;
                    ((ToolStripItem)App.F(dlg, "计算平均值ToolStripMenuItem")).PerformClick();
                });
                Assert.Equal("平均值是：22.5", app.Answer("MessageBoxForm", DialogResult.OK));
                app.Later(() => ((ToolStripItem)App.F(dlg, "保存成CSV文件ToolStripMenuItem")).PerformClick());
                var save = app.Top("DialogForm");
                // The save dialog's active control takes the path, and its accept button confirms
                // it.
                app.Later(() => { save.ActiveControl.Text = "/proc/peak.csv"; ((Button)save.AcceptButton).PerformClick(); });   // a folder that takes no files
                Assert.Equal("保存失败！", app.Answer("MessageBoxForm", DialogResult.OK));
            }
            finally { app.Ui(dlg.Close); }
        }

        [Theory]
        [InlineData("PZ1000", 8, "21", 12)]
        [InlineData("PZ1000", 3, "21", 400)]   // 2400 bytes waiting: more than one read takes
        [InlineData("WT310S", 10, "21.00", 12)]
        [InlineData("WT320S", 10, "21.00", 12)]
        public void instrument_files_list_download_and_format(string model, int chn, string ch1, int recs)
        {
            using (new Stand("--model " + model + " --chn " + chn + " --recs " + recs, app))
            {
                var dlg = app.Modal<FromDev>("文件From设备ToolStripMenuItem");
                try
                {
                    var list = (ListView)App.F(dlg, "listView1");
                    Action<string> press = b => app.Later(() => ((Button)App.F(dlg, b)).PerformClick());
                    app.Ui(() => { ((Button)App.F(dlg, "btn_list_read")).PerformClick(); ((Button)App.F(dlg, "btn_select")).PerformClick(); });
                    // Sub-items 2 and 3 are skipped. The rest are number, start time, channel
                    // count, 10, record count and a progress of 0.0%.
                    Assert.Equal(new[] { "1", "2024-05-01  08:00:00", chn.ToString(), "10", recs.ToString(), "0.0%" },
                        app.Ui(() => list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).Where((s, i) => i < 2 || i > 3).ToArray()));
                    // Select checks two files, so both are downloaded below.
                    Assert.Equal(2, app.Ui(() => list.Items.Cast<ListViewItem>().Count(i => i.Checked)));

                    press("btn_info_read");
                    app.Answer("DialogForm", DialogResult.OK);   // the folder: DataFiles
                    // The download can take a while for 400 records, so the completion box gets 30
                    // s.
                    Assert.Equal("文件读取完成！", app.Answer("MessageBoxForm", DialogResult.OK, 30));
                    Assert.Equal("100.0%", app.Ui(() => list.Items[1].SubItems[7].Text));
                    var lines = File.ReadAllLines("DataFiles/20240501080000.CSV");
                    // Six head lines, then one line per record.
                    Assert.Equal(6 + recs, lines.Length);
                    Assert.Equal("File Info", lines[0].Trim('\uFEFF'));   // written with two byte-order marks
                    Assert.StartsWith("1,2024-05-01  08:00:00," + ch1 + ",", lines[6]);
                    // The second file is named from its own start time, and record 3 has no CH1
                    // value, written as OL.
                    Assert.StartsWith("3,2024-05-02  09:32:00,OL,", File.ReadAllLines("DataFiles/20240502093000.CSV")[8]);

                    press("btn_record_clear");
                    app.Answer("MessageBoxForm", DialogResult.Yes);
                    // The pause lets the clear finish while its result box is still unanswered.
                    System.Threading.Thread.Sleep(500);
                    Assert.True(App.Fresh(5), "the line is free while the result box waits");
                    Assert.Equal("清除成功！", app.Answer("MessageBoxForm", DialogResult.OK));
                    app.Ui(() => ((Button)App.F(dlg, "btn_list_read")).PerformClick());
                    // After the clear, re-reading the list finds no files.
                    Assert.Equal(0, app.Ui(() => list.Items.Count));
                }
                finally { app.Ui(dlg.Close); }
            }
        }

        [Theory]
        [InlineData(0, App.PortA)]
        [InlineData(1, "127.0.0.1")]
        [InlineData(2, null)]
        public void time_sync_and_the_recording_coil_reach_the_instrument(int type, string address)
        {
            app.Link(type, address);
            app.Click("时间同步ToolStripMenuItem");
            // The event word is cleared once the comm thread has handled the sync, and a fresh
            // reading follows.
            Assert.True(App.Wait(() => DataComm.DataComm_Event == 0, 10) && App.Fresh(10));
            ushort[] t = App.Read(type, false, 0, 6);   // PZ1000: time at holding 0
            Assert.InRange(new DateTime(t[0], t[1], t[2], t[3], t[4], t[5]), DateTime.Now.AddSeconds(-10), DateTime.Now.AddSeconds(10));

            // The result is cleared first, so the wait sees the result of this click rather than
            // an older one.
            DataComm.DataComm_Event_result = 0;
            app.Click("开启停止设备记录ToolStripMenuItem");
            Assert.True(App.Wait(() => DataComm.DataComm_Event_result != 0, 10));
            Assert.Equal(1, DataComm.DataComm_Event_result);
            // Coil 0 must now be set on the instrument.
            Assert.Equal(1, App.Read(type, true, 0, 1)[0]);
        }

        [Theory]
        [InlineData(0, App.PortA)]
        [InlineData(1, "127.0.0.1")]
        [InlineData(2, null)]
        public void event_interface_writes_and_reads_alarm_and_channel_setup(int type, string address)
        {
            app.Link(type, address);
            // The 160 values are offset by 1000 × type (type 2 gives 2000 to 2159), so a read
            // cannot pass on values left by a run on another link.
            ushort[] setup = Enumerable.Range(0, 160).Select(i => (ushort)(1000 * type + i)).ToArray();
            // Each event clears the result, names board 1, ORs in its bit and waits up to 15 s; a
            // result of 1 means success.
            Action<int> run = e =>
            {
                DataComm.DataComm_Event_result = 0;
                DataComm.DataComm_Event_param = 1;   // board 1
                DataComm.DataComm_Event |= e;
                Assert.True(App.Wait(() => DataComm.DataComm_Event_result != 0, 15));
                Assert.Equal(1, DataComm.DataComm_Event_result);
            };
            setup.CopyTo(DataComm.DataComm_Event_data, 0);
            run(DataComm.EVENT_ALARM_WR);
            run(DataComm.EVENT_CHN_WR);
            // 320 entries are cleared, so the read has to refill the buffer itself.
            Array.Clear(DataComm.DataComm_Event_data, 0, 320);
            run(DataComm.EVENT_ALARM_RD);
            // The alarm setup covers the first 80 values, and the channel setup covers all 160.
            Assert.Equal(setup.Take(80), DataComm.DataComm_Event_data.Take(80));
            Array.Clear(DataComm.DataComm_Event_data, 0, 320);
            run(DataComm.EVENT_CHN_RD);
            Assert.Equal(setup, DataComm.DataComm_Event_data.Take(160));
            if (type != 1) return;
            // Port 0 lets the system pick a free loopback port for the hang-up listener.
            var l = new TcpListener(IPAddress.Loopback, 0);   // an instrument that hangs up: the setup is not written
            l.Start();
            using (var c = new TcpClient("127.0.0.1", ((IPEndPoint)l.LocalEndpoint).Port))
            {
                // The server side is accepted and closed at once, so the write meets a closed
                // peer.
                l.AcceptTcpClient().Close();
                Assert.False(comm_net.net_write_chn_setup(c, 1));
            }
            l.Stop();
        }

        [Fact]
        public void multi_device_channels_follow_the_main_devices()
        {
            // slave 2 on the main port (device 1: 50 + n), slaves 1 and 2 on another port (devices 2, 3: 80 + n, 110 + n)
            File.WriteAllText("multiDev.ini", "1,B,8," + App.PortA + ",2\n1,C,8," + App.PortA + "2,1\n1,D,8," + App.PortA + "2,2\n");
            app.Link(0, App.PortA);
            // Entries 8 to 31 are the slots of devices 1 to 3 after the eight main channels;
            // clearing them makes the wait below prove new reads.
            Array.Clear(DevInfo.dev_data, 8, 24);
            app.Click("多机连接ToolStripMenuItem");
            try
            {
                Assert.True(DataComm.mult_dev_mode);
                // 8 main channels + 3 devices × 8 = 32.
                Assert.Equal(32, Multi_Dev_Info.mulit_dev_chn_calc());
                // Index 8 is device 1 channel 1 (50 + 1), index 23 is device 2 channel 8 (80 + 8)
                // and index 31 is device 3 channel 8 (110 + 8).
                Func<bool> all = () => Near(DevInfo.dev_data[8], 51) && Near(DevInfo.dev_data[23], 88) && Near(DevInfo.dev_data[31], 118);
                Assert.True(App.Wait(all, 15));
                app.Quiet(() =>   // shared lines: the comm thread's pass reads each device in turn, before it lets go of the line
                {
                    Array.Clear(DevInfo.dev_data, 8, 24);
                    Multi_Dev_Info.dev_conn_handler();
                    // The values are checked at once, with no wait, so the single dev_conn_handler
                    // call must have read every device.
                    Assert.True(all());
                });

                app.Click("多机连接ToolStripMenuItem");
                // The first click turns multi mode off, so the new file is read when it is turned
                // on again; the empty port field leaves device 1 on Ethernet.
                File.WriteAllText("multiDev.ini", "1,B,8,,2\n");   // Ethernet: 127.0.0.2:502 (device 1)
                app.Link(1, "127.0.0.1");
                Array.Clear(DevInfo.dev_data, 8, 16);
                app.Click("多机连接ToolStripMenuItem");
                // Index 15 is device 1 channel 8: 50 + 8 = 58.
                Assert.True(App.Wait(() => Near(DevInfo.dev_data[8], 51) && Near(DevInfo.dev_data[15], 58), 15));
            }
            finally
            {
                // Multi mode is toggled off only if it is still on, so the click cannot turn it
                // back on.
                if (DataComm.mult_dev_mode) app.Click("多机连接ToolStripMenuItem");
            }
        }

        [Fact]
        public void wt220_udp_datagrams_land_in_upd_data()
        {
            using (new Stand("--model WT220 --chn 40 --udp", app))
            {
                Assert.Equal("WT220", DevInfo.dev_mode_serial);
                // Channel 40 sits at index 39 and must read near 60, and two consecutive entries
                // of channel 1 must differ by 0.5.
                Assert.True(App.Wait(() => Near(DataUdp.upd_data[39, 0], 60) && Math.Abs(DataUdp.upd_data[0, 1] - DataUdp.upd_data[0, 0] - 0.5) < 1e-3, 10));
            }
        }

        [Fact]
        public void settings_are_kept_in_sysconfig_ini()
        {
            app.Link(0, App.PortA);
            try
            {
                app.Ui(() =>
                {
                    // Each entry is "field:value"; the Enter key-up handler stores it as a user
                    // would.
                    foreach (var box in new[] { "toolStripTextBox_FilePre:tp", "toolStripTextBox_Hour:3" })
                    {
                        var item = (ToolStripItem)App.F(app.Main, box.Split(':')[0]);
                        item.Text = box.Split(':')[1];
                        App.Call(app.Main, item.Name + "_KeyUp", item, new KeyEventArgs(Keys.Enter));
                    }
                });
                app.Click("interval2ToolStripMenuItem");
                app.Click("语言ToolStripMenuItem");
                Assert.Equal(new[] { "Real-time Curve", "Axis Setup", "Acquisition" }, app.Ui(() => new[] { app.Chart.Text,
                    ((Control)App.F(app.Chart, "groupBox1")).Text, ((ToolStripItem)App.F(app.Main, "实时采集ToolStripMenuItem")).Text }));
                // Against the file App.Start wrote, the language becomes En, the second and third
                // lines become 2 and 3, and the empty last line becomes the prefix tp.
                Assert.Equal(new[] { "En", "2", "3", "0", App.PortA, "127.0.0.1", "0", "./DataFiles", "tp" }, File.ReadAllLines("sysconfig.ini"));
                // The loaded values are scrambled before sys_config_file_init, so the check shows
                // that they come back from the file.
                GlobalVar.RecFilePre = DataComm.com_name = "";
                GlobalVar.language = true;
                Data_Acquisition.collect_interval = Data_Acquisition.collect_hour = 1;
                GlobalVar.sys_config_file_init();
                Assert.Equal(new object[] { "tp", App.PortA, false, 2, 3 }, new object[] { GlobalVar.RecFilePre, DataComm.com_name,
                    GlobalVar.language, Data_Acquisition.collect_interval, Data_Acquisition.collect_hour });
            }
            finally
            {
                GlobalVar.RecFilePre = "";
                DataComm.com_name = App.PortA;
                Data_Acquisition.collect_interval = 0;
                Data_Acquisition.collect_hour = 1;
                GlobalVar.language = false;
                // language is set to false (En) first, so this click toggles to Zh and writes
                // sysconfig.ini again.
                app.Click("语言ToolStripMenuItem");   // back to Zh, written with the rest
            }
        }

        [Theory]
        [InlineData(8)]
        [InlineData(16)]
        public void channel_content_dialog_takes_the_8_or_16_channel_layout(int chn)
        {
            // Quiet holds the comm mutex, so the comm thread cannot reset dev_patrol_chn while the
            // dialog reads it; afterwards the device is identified anew.
            app.Quiet(() =>
            {
                DevInfo.dev_patrol_chn = chn;
                var dlg = app.Modal<FromChnInfo>("通道信息ToolStripMenuItem");
                try
                {
                    // groupBox1 holds the 8-channel layout and groupBox3 holds the 16-channel
                    // layout.
                    Assert.Equal(chn == 8, app.Ui(() => ((Control)App.F(dlg, "groupBox1")).Visible));
                    Assert.Equal(chn == 16, app.Ui(() => ((Control)App.F(dlg, "groupBox3")).Visible));
                }
                finally { app.Ui(dlg.Close); }
            });
        }

        [Fact]
        public async Task alarm_csv_helpers_and_alarm_settings_file()
        {
            var a = GlobalVar.alarm_para;
            try
            {
                a.enable[0] = true;
                a.upper[0] = 23;
                a.lower[0] = 21;
                // The alarm values are written to the file, changed in memory, then reloaded by
                // alarm_para_init, which must bring back the written ones.
                GlobalVar.alarm_para_update();
                a.enable[0] = false;
                a.upper[0] = 0;
                GlobalVar.alarm_para_init();
                Assert.True(a.enable[0] && a.upper[0] == 23 && a.lower[0] == 21);

                DevInfo.file_patrol_chn = 2;
                DevInfo.file_universal_flag = false;
                DevInfo.file_patorl_UINT = 0;
                // The table's columns are rebuilt for two plain channels with unit index 0 before
                // the rows are added.
                DevInfo.Dt_FIle_all_Column_init();
                DevInfo.dt_file_all.Rows.Add(1, Files.T0, 22f, 24f);
                DevInfo.dt_file_all.Rows.Add(2, Files.T0.AddSeconds(1), 20f, 22.5f);
                string file = Data_Acquisition.FileRecordName = Path.GetFullPath("alarm.csv");
                Data_Acquisition.SaveCSV_Alarm_Header(file, false);
                // Rows go through write_CSV_pre, then write_CSV_sub for each row, then the awaited
                // write_CSV_post, which the file read below depends on.
                Data_Acquisition.write_CSV_pre();
                foreach (DataRow r in DevInfo.dt_file_all.Rows) Data_Acquisition.write_CSV_sub(r);
                await Data_Acquisition.write_CSV_post();
                var lines = File.ReadAllLines(file);
                // CH1's column carries its upper (23.00) and lower (21.00) limits, and CH2's
                // carries "--" because its alarm is off.
                Assert.Equal(new[] { ",Comment,CH1,alarm_en,CH2,alarm_off", ",Uint,C,23.00,C,--", ",decimal point,2,21.00,2,--",
                    "NO.,Time,CH01,Alarm_Status,CH02,Alarm_Status" }, lines.Skip(2).Take(4));
                // Six head lines plus the two rows.
                Assert.Equal(8, lines.Length);
                // 22 lies within 21 to 23, so it is marked P; CH2 gets "--".
                Assert.Equal("1,2024-05-01 08:00:00.000\t,22,P,24,--", lines[6]);   // a value and its alarm state
                // 20 is below the lower limit of 21, so it is marked L.
                Assert.Equal("2,2024-05-01 08:00:01.000\t,20,L,22.5,--", lines[7]);
                Assert.Equal(2, FileCtrl.GetRows(file));
                // GetDateTime returns the first row's time, T0.
                Assert.Equal(Files.T0, FileCtrl.GetDateTime(file));
            }
            finally
            {
                a.enable[0] = false;
                // Deleting alarm_para.ini keeps the enabled alarm from being loaded by later runs.
                File.Delete("alarm_para.ini");
            }
        }
    }
}
