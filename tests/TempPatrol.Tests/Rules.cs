/*
 * Tests TempPatrol's own rules by driving the running program through the shared App fixture:
 * identify-answer checks, register decoding over the serial port and Modbus TCP, list formatting,
 * alarm levels, CRC and byte-order helpers, record-file sizing, and refused input. Most state
 * under test is static (DevInfo, serial_api, GlobalVar, Data_Acquisition, DataComm), so tests that
 * change it put it back in finally blocks. Actions that open a modal box are scheduled with
 * app.Later, so that app.Answer can close the box and return its text while the click is still
 * waiting.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Modbus.Device;
using TempPatrol.winform;
using Xunit;

namespace TempPatrol.Tests
{
    /// <summary>Rules, branches and error paths of the program's own code.</summary>
    [Collection("app")]
    public class Rules
    {
        readonly App app;
        /// <summary>
        /// xUnit passes in the single App fixture of the "app" collection, so every test here
        /// shares one running program and one device link.
        /// </summary>
        public Rules(App app) { this.app = app; }

        [Theory]
        [InlineData("WT300S", 0, "", "WT300S")]
        [InlineData("WT220", 512, "", "WT220E")]      // version >= 512: the E row
        [InlineData("WT210", 519, "", "WT210EX")]     // WT210 >= 519: the EX row
        [InlineData("WT300S", 0, "bad crc", null)]
        [InlineData("WT300S", 0, "wrong code", null)]
        [InlineData("WT300S", 0, "12 bytes", null)]   // no model name: dev_mode_serial stays null
        public void check_device_info_accepts_only_a_good_identify_answer(string model, int ver, string fault, string row)
        {
            app.Quiet(() =>
            {
                ushort code = (ushort)serial_api.crc16_tst(new byte[] { 0x12, 0x34 }, 2);
                // Identify answer: address 1, function 0x5A, the code high byte first, 0 and 10
                // (the channel count checked below), four zero bytes, the version high byte first,
                // 0, the model length, then the model in ASCII.
                var b = new byte[] { 1, 0x5A, (byte)(code >> 8), (byte)code, 0, 10, 0, 0, 0, 0, (byte)(ver >> 8), (byte)ver, 0, (byte)model.Length }
                    .Concat(Encoding.ASCII.GetBytes(model)).ToArray();
                // Keeps bytes 0 to 9, so version, length and model are gone; with the CRC added
                // the answer is 12 bytes.
                if (fault == "12 bytes") b = b.Take(10).ToArray();
                int crc = GlobalVar.crc16(b, b.Length);
                // The CRC goes low byte first, the same order as C5 CD in the frame of the CRC
                // test below.
                b = b.Concat(new[] { (byte)crc, (byte)(crc >> 8) }).ToArray();
                // Flipping the lowest bit of the last byte spoils the CRC without changing the
                // length.
                if (fault == "bad crc") b[b.Length - 1] ^= 1;
                // Cleared first, so the null check for the 12-byte answer cannot pass on a value
                // left by an earlier case.
                DevInfo.dev_mode_serial = null;
                bool ok;
                try { ok = serial_api.check_device_info(b, b.Length, (ushort)(fault == "wrong code" ? code + 1 : code)); }
                catch (NullReferenceException) { ok = false; }   // as the serial, TCP and HID callers take it
                Assert.Equal(row != null, ok);
                // A good answer sets the connection row's manu_ser to the expected table row and
                // the channel count to the 10 sent in byte 5.
                if (ok) Assert.Equal(new object[] { row, 10 }, new object[] { serial_api.dev_conn_scb[serial_api.Dev_Conn_index].manu_ser, DevInfo.dev_patrol_chn });
                if (fault == "12 bytes") Assert.Null(DevInfo.dev_mode_serial);
            });
        }

        /// <summary>serial_read_data decodes the registers the instrument holds at the model's data_addr
        /// (here holding 0x3000, written there first) by the model's data_len and data_type.</summary>
        [Theory]
        [InlineData(1, 0, new ushort[] { 215, 0xFF9C }, new[] { 21.5f, -10f })]   // x 10, signed
        [InlineData(2, 0, new ushort[] { 1, 0, 0xFFFF, 0xFC18, 0x7FFF, 0xFFFF }, new[] { 655.36f, -10f, float.MaxValue })]   // int32 / 100, 0x7fffffff: none
        [InlineData(2, 1, new ushort[] { 0, 0x41AC, 0, 0x7FC0 }, new[] { 21.5f, float.MaxValue })]   // float, low word first; NaN: none
        public void serial_readings_are_decoded_by_data_len_and_type(int len, int type, ushort[] regs, float[] want)
        {
            // Each case writes its registers to the instrument, swaps in a row for the model under
            // test, reads once, and puts the original row back even if an assertion fails.
            app.Quiet(() =>
            {
                int i = serial_api.Dev_Conn_index;
                var row = serial_api.dev_conn_scb[i];
                // Unit 1, starting at 0x3000, the same address the swapped-in row reads from.
                ModbusSerialMaster.CreateRtu(DataComm.serialPort_dev).WriteMultipleRegisters(1, 0x3000, regs);
                serial_api.dev_conn_scb[i] = new serial_api.Dev_Conn_Scb { dev_ser = "X", read_code = 3, data_addr = 0x3000, data_len = (byte)len, data_type = (byte)type };
                // Only as many channels as the case expects are read. For example, data_len 2
                // turns six registers into three values.
                DevInfo.dev_patrol_chn = want.Length;
                try
                {
                    Assert.True(serial_api.serial_read_data(DataComm.serialPort_dev));
                    Assert.Equal(want, DevInfo.dev_data.Take(want.Length));
                }
                finally { serial_api.dev_conn_scb[i] = row; }
            });
        }

        [Fact]
        public void tcp_readings_past_96_registers_keep_their_channel_and_sign()
        {
            // 100 registers with values 200 to 299; at a scale of ten these read 20.0 to 29.9.
            var regs = Enumerable.Range(0, 100).Select(i => (ushort)(200 + i)).ToArray();
            regs[96] = 0xFF9C;   // -10.0
            app.Quiet(() =>
            {
                int i = serial_api.Dev_Conn_index;
                var row = serial_api.dev_conn_scb[i];
                using (var client = new System.Net.Sockets.TcpClient("127.0.0.1", 502))
                    try
                    {
                        ModbusIpMaster.CreateIp(client).WriteMultipleRegisters(1, 0x3000, regs);
                        serial_api.dev_conn_scb[i] = new serial_api.Dev_Conn_Scb { dev_ser = "X", read_code = 3, data_addr = 0x3000, data_len = 1 };
                        DevInfo.dev_patrol_chn = 100;
                        // The first read fills channels 0 to 95 and the second fills 96 to 99, so
                        // each packet must put its values at the right channel offset.
                        Assert.True(comm_net.serial_read_data_from_net(client) && comm_net.serial_read_data_from_net(client));   // two packets: 96 + 4
                        // Register 95 holds 295, giving 29.5; register 99 holds 299, giving 29.9.
                        // Channel 96 must keep its sign as -10.
                        Assert.Equal(new[] { 20f, 29.5f, -10f, 29.9f }, new[] { DevInfo.dev_data[0], DevInfo.dev_data[95], DevInfo.dev_data[96], DevInfo.dev_data[99] });
                    }
                    finally { serial_api.dev_conn_scb[i] = row; }
            });
        }

        [Fact]
        public void list_rows_show_OL_and_no_value_or_the_channels_decimals()
        {
            // Three channels and fresh tables, so each file row makes three list cells after the
            // index and time columns that cells skips.
            DevInfo.file_patrol_chn = 3;
            DevInfo.Dt_FIle_all_Column_init();
            DevInfo.Dt_List_Data_init();
            DevInfo.dt_file_all.Rows.Add(1, Files.T0, 3276.7f, -300f, 21.5f);
            DevInfo.dt_file_all.Rows.Add(2, Files.T0, 3500f, -400f, float.MaxValue);
            Func<string[]> cells = () => DevInfo.dt_list_data.Rows.Cast<System.Data.DataRow>().SelectMany(r => r.ItemArray.Skip(2)).Select(o => o.ToString()).ToArray();
            DevInfo.file_universal_flag = false;
            // Without the universal flag, 3276.7 and above show as OL, -300 and below as --, and
            // float.MaxValue as OL.
            DevInfo.Dt_List_Data_Insert(0, 10);
            Assert.Equal(new[] { "OL", "--", "21.5", "OL", "--", "OL" }, cells());
            DevInfo.file_universal_flag = true;
            // Gives channels one, two and three decimals, so 21.5 becomes 21.500 and -300 becomes
            // -300.00.
            new[] { 1, 2, 3 }.CopyTo(DevInfo.file_universal_dot, 0);
            DevInfo.Dt_List_Data_Insert(0, 10);
            // With the flag, the same limits no longer apply and float.MaxValue shows as --.
            Assert.Equal(new[] { "3276.7", "-300.00", "21.500", "3500.0", "-400.00", "--" }, cells());
            // Reset without a finally block, so a failed assertion above leaves the flag set for
            // later tests.
            DevInfo.file_universal_flag = false;
        }

        [Fact]
        public void alarm_status_follows_the_four_limits_while_connected()
        {
            var a = GlobalVar.alarm_para;
            app.Quiet(() =>
            {
                try
                {
                    for (int i = 0; i < 6; i++)
                    {
                        // Channels 0 to 4 are enabled and channel 5 is not, so its 45 gives 0
                        // instead of 2.
                        a.enable[i] = i < 5;
                        a.llower[i] = 10; a.lower[i] = 20; a.upper[i] = 30; a.uupper[i] = 40;
                    }
                    new[] { 5f, 15f, 25f, 35f, 45f, 45f }.CopyTo(DevInfo.dev_data, 0);
                    GlobalVar.alarm_status_update();
                    // 5 is under llower (-2), 15 under lower (-1), 25 is inside (0), 35 over upper
                    // (1), and 45 over uupper (2).
                    Assert.Equal(new[] { -2, -1, 0, 1, 2, 0 }, a.status.Take(6));
                    DataComm.dev_conn_status = false;
                    // While disconnected, every status falls back to 0 whatever the readings are.
                    GlobalVar.alarm_status_update();
                    Assert.All(a.status.Take(6), s => Assert.Equal(0, s));
                }
                finally { Array.Clear(a.enable, 0, 6); }
            });
        }

        [Theory]
        [InlineData("C", 0)]
        [InlineData("F", 1)]
        [InlineData("℃", 0)]
        [InlineData("KPa", 9)]
        [InlineData("%RH", 17)]
        [InlineData("", 24)]
        [InlineData("bar", 0)]   // unknown: index 0
        public void UINT_Find_maps_unit_text_to_unit_index(string unit, int index)
        {
            // C and ℃ share index 0, which is also where unknown text like bar ends up.
            Assert.Equal(index, DevInfo.UINT_Find(unit));
        }

        [Fact]
        public void crc16_byte_order_and_round_up_helpers()
        {
            byte[] frame = { 1, 3, 0, 0, 0, 0x0A, 0xC5, 0xCD };
            // 01 03 00 00 00 0A is a read of ten registers from address 0; its CRC 0xCDC5 is sent
            // as C5 CD.
            Assert.Equal(0xCDC5, GlobalVar.crc16(frame, 6));
            // Running the CRC over the frame including its own CRC gives 0, the usual Modbus check
            // of a received frame.
            Assert.Equal(0, GlobalVar.crc16(frame, 8));   // a good frame, CRC included
            Assert.Equal(8, serial_api.serial_modbus_buf_ins(0x5A, 0, 0, new byte[8]));   // the identify frame: 6 bytes + its code
            byte[] b = { 1, 2, 3, 4 };
            // Swaps the two bytes at offset 2; the next call reverses the four bytes at offset 0.
            GlobalVar.Int16EndChange(b, 2);
            Assert.Equal(new byte[] { 1, 2, 4, 3 }, b);
            GlobalVar.Int32EndChange(b, 0);
            Assert.Equal(new byte[] { 3, 4, 2, 1 }, b);
            // Rounding goes toward positive infinity: 1.231 becomes 1.24, and -1.239 becomes
            // -1.23, not -1.24.
            Assert.Equal(new[] { 1.24, -1.23 }, new[] { GlobalVar.RoundUpToDecimalPlaces(1.231, 2), GlobalVar.RoundUpToDecimalPlaces(-1.239, 2) });
        }

        [Theory]
        [InlineData(0, 1, 36000)]
        [InlineData(4, 10, 7200)]
        [InlineData(8, 5, 60)]
        [InlineData(0, 40, 1000000)]   // at most a million records a file
        [InlineData(9, 1, 20000)]      // no rule for it: the default
        public void record_file_size_follows_interval_and_hours(int interval, int hours, int records)
        {
            // The device is linked first because recording will not start without a connected
            // device.
            app.Link(0, App.PortA);
            Data_Acquisition.collect_interval = interval;
            Data_Acquisition.collect_hour = hours;
            try
            {
                Assert.True(Data_Acquisition.data_acquistion_start());
                Assert.Equal(records, Data_Acquisition.FileMaxRecord);
            }
            finally
            {
                Data_Acquisition.data_acquistion_stop();
                // Sets back the values that the first case uses.
                Data_Acquisition.collect_interval = 0;
                Data_Acquisition.collect_hour = 1;
            }
        }

        [Fact]
        public void recording_stops_itself_after_a_disconnect_and_will_not_start_without_a_device()
        {
            app.Link(0, App.PortA);
            // The start menu item begins recording through the form's own handler, not through
            // data_acquistion_start.
            app.Click("开始ToolStripMenuItem");
            try
            {
                Assert.True(Data_Acquisition.data_collect_start);
                app.Ui(() =>
                {
                    var box = (ToolStripItem)App.F(app.Main, "toolStripTextBox_Com");
                    box.Text = "/tmp/tpt_none";
                    // Pointing the port box at a path with no device and pressing Enter makes the
                    // program drop the link.
                    App.Call(app.Main, "toolStripTextBox_Com_KeyUp", box, new KeyEventArgs(Keys.Enter));
                });
                Assert.True(App.Wait(() => !DataComm.dev_conn_status, 10));
                Assert.True(App.Wait(() => !Data_Acquisition.data_collect_start, 25));
                // The form records that the stop came from the disconnect, not from the user.
                Assert.True((bool)App.F(app.Main, "rec_stop_disconnect"));
                // The click opens a modal message, so it runs later while Answer waits to read and
                // close that message.
                app.Later(() => ((ToolStripItem)App.F(app.Main, "开始ToolStripMenuItem")).PerformClick());
                Assert.Equal("设备未连接!", app.Answer("MessageBoxForm", DialogResult.OK));
                Assert.False(Data_Acquisition.data_collect_start);
            }
            finally
            {
                Data_Acquisition.data_acquistion_stop();
                // Relinks so the tests that follow find the device connected again.
                app.Link(0, App.PortA);
            }
        }

        [Fact]
        public void missing_short_or_unselected_input_is_refused()
        {
            Assert.False(FileCtrl.File_CSV_Open(Path.GetFullPath("missing.csv")));
            app.Open(Files.Csv("good.csv", 3, false));
            File.WriteAllText("short.csv", ",通道名,CH1,CH2\n℃,类型,K,K\n序号,时间,CH01,CH02\n1,2024-05-01 08:00:00,21.5\n");
            // A data row shorter than the head leaves csv_file_done false.
            app.Open(Path.GetFullPath("short.csv"));   // a row shorter than the head: not shown
            Assert.False(FileCtrl.csv_file_done);
            // Appending succeeds only if the refused file was closed again.
            File.AppendAllText("short.csv", "");   // and the file is closed again
            File.WriteAllText("head.csv", ",通道名,CH1,CH2\n℃,类型,K,K\n序号,时间,CH01\n");   // a head shorter than the channels
            app.Open(Path.GetFullPath("head.csv"));
            File.WriteAllText("head.csv", "");   // closed again; and an empty file does not end the program
            Exception lost = null;
            UnhandledExceptionEventHandler h = (s, e) => lost = (Exception)e.ExceptionObject;
            AppDomain.CurrentDomain.UnhandledException += h;
            // Any exception that escapes while opening the empty file is caught by the handler and
            // checked below.
            try { app.Open(Path.GetFullPath("head.csv")); }
            finally { AppDomain.CurrentDomain.UnhandledException -= h; }
            Assert.Null(lost);
            Assert.False(FileCtrl.csv_file_done);
            File.WriteAllBytes("short.dat", new byte[140]);   // a USB file needs more than 140 bytes
            app.Open(Path.GetFullPath("short.dat"));
            Assert.False(FileCtrl.csv_file_done);
            // The curve still holds the three channels of good.csv, so refused files do not
            // replace shown data.
            Assert.Equal(3, (int)app.Curve("his_chart_para", "his_data_total"));   // still the good file

            app.Link(0, App.PortA);
            var dlg = app.Modal<FromDev>("文件From设备ToolStripMenuItem");
            // Presses a dialog button later, so a modal box it opens can be answered.
            Action<string> press = b => app.Later(() => ((Button)App.F(dlg, b)).PerformClick());
            try
            {
                press("btn_info_read");   // nothing listed, nothing selected
                Assert.Equal("请选择一个文件！", app.Answer("MessageBoxForm", DialogResult.OK));

                // the first file's info read failed, so it has no row: the row left downloads the second file
                var list = (ListView)App.F(dlg, "listView1");
                // On the UI thread: list the files, drop the first row, then check the row that
                // took its place.
                app.Ui(() => { ((Button)App.F(dlg, "btn_list_read")).PerformClick(); list.Items.RemoveAt(0); list.Items[0].Checked = true; });
                // Deletes earlier downloads so the check below sees only this file.
                Array.ForEach(Directory.GetFiles("DataFiles", "2024050*.CSV"), File.Delete);
                press("btn_info_read");
                app.Answer("DialogForm", DialogResult.OK);
                // The download may take up to 30 seconds before its completion message appears.
                Assert.Equal("文件读取完成！", app.Answer("MessageBoxForm", DialogResult.OK, 30));
                Assert.Equal(new[] { "20240502093000.CSV" }, Directory.GetFiles("DataFiles", "2024050*.CSV").Select(Path.GetFileName));
                // Column 7 of the row shows the download progress.
                Assert.Equal("100.0%", app.Ui(() => list.Items[0].SubItems[7].Text));

                // the port goes away while the dialog is open: formatting fails, and the line is free again after it
                app.Ui(() =>
                {
                    var box = (ToolStripItem)App.F(app.Main, "toolStripTextBox_Com");
                    box.Text = "/tmp/tpt_none";
                    App.Call(app.Main, "toolStripTextBox_Com_KeyUp", box, new KeyEventArgs(Keys.Enter));
                });
                // Waits until the port is really closed, so the clear below fails on the link.
                Assert.True(App.Wait(() => !DataComm.serialPort_dev.IsOpen, 10));
                press("btn_record_clear");
                app.Answer("MessageBoxForm", DialogResult.Yes);
                // After a failure the line is free again, so closing the dialog and relinking in
                // finally still work.
                Assert.Equal("清除失败！", app.Answer("MessageBoxForm", DialogResult.OK));
            }
            finally
            {
                app.Ui(dlg.Close);
                app.Link(0, App.PortA);
            }
        }
    }
}
