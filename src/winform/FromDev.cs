/*
 * Lists the data files stored on a serial-connected logger, downloads the checked ones into a
 * chosen folder, and can format the device memory. Every device action branches on the connected
 * device's dev_ser string: "WT320S" uses one comm_ws32 path, "WT300S" and "WT310S" use another,
 * and any other value uses comm_pz1000. record_list is the shared state: listing fills it by file
 * index, each ListView row stores that index in its Name, and downloading marks rows as checked
 * there. The download runs on a worker thread, which reports through UpdateReadProgress and
 * OnReadComplete; both marshal back to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TempPatrol.winform
{
    public class FromDev : Form
    {
        /// <summary>
        /// Holds the file count from the last list read; formatting reuses it to hold the count the
        /// device returns.
        /// </summary>
        private int record_qty = 0;
        public int record_read_index = 0;
        public int record_file_readed = 0;
        /// <summary>
        /// True from the start of a download until OnReadComplete runs; while it is true, the
        /// download button does nothing.
        /// </summary>
        public bool recode_read_status = false;

        public string file_positsion;

        /// <summary>
        /// The 128 slots are created in FromDev_Load, so nothing may index them before the form has
        /// loaded; a slot's position is the device's file index.
        /// </summary>
        private record_list_t[] record_list = new record_list_t[128];
        /// <summary>
        /// Per-file metadata filled by the comm read-info calls; its arrays are sized to
        /// GlobalVar.Patrol_Max_Chn in Load, and the list shows only element 0 of type and Uint.
        /// </summary>
        public class record_list_t
        {
            public bool exisit;
            public bool check;
            //通道数量
            public int chn;
            //数据数
            public int[] decimal_value;
            //温度类型
            public byte[] type;
            //温度单位
            public byte[] Uint;
            //温度单位
            public string[] self_Uint;
            //采集间隔
            public int interval;
            //数据数量
            public int num;
            //采集开始时间
            public string time;

            public record_list_t() { }
        }

        public delegate void ReadCompleteDelegate();
        /// <summary>
        /// readIndex is a record_list index, which is also the ListView item key; fileReaded is a
        /// count measured against that record's num.
        /// </summary>
        public delegate void UpdateProgressDelegate(int readIndex, int fileReaded);
        /// <summary>
        /// Assigned in Load; the download buttons pass their own UpdateProgressDelegate instances
        /// instead of this field.
        /// </summary>
        public UpdateProgressDelegate update_progress;

        private System.ComponentModel.IContainer components = null;
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private ColumnHeader columnHeader8;
        private Button btn_record_clear;
        private Button btn_select;
        private Button btn_info_read;
        private Button btn_list_read;
        private ProgressBar progressBar1;

        public FromDev()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on each load, so reopening the form starts with an empty list and fresh record
        /// slots.
        /// </summary>
        private void FromDev_Load(object sender, EventArgs e)
        {
            record_qty = 0;
            listView1.Items.Clear();
            if (GlobalVar.language)
                this.Text = "从设备读数据";
            else
            {
                this.btn_list_read.Text = "Read Files";
                this.btn_info_read.Text = "Download Files";
                this.btn_select.Text = "Select All";
                this.btn_record_clear.Text = "Format memory";

                this.listView1.Columns[0].Text = "Index";
                this.listView1.Columns[1].Text = "SampleTime";
                this.listView1.Columns[2].Text = "Sensor";
                this.listView1.Columns[3].Text = "Uint";
                this.listView1.Columns[4].Text = "Chn";
                this.listView1.Columns[5].Text = "Interval";
                this.listView1.Columns[6].Text = "Size";
                this.listView1.Columns[7].Text = "Process";
            }
            this.progressBar1.Visible = false;
            this.progressBar1.Value = 0;

            // Replaces all 128 slots with new objects, which discards any metadata from an earlier
            // load.
            for (int i = 0; i < 128; i++)
            {
                record_list[i] = new record_list_t();
                record_list[i].type = new byte[GlobalVar.Patrol_Max_Chn];
                record_list[i].Uint = new byte[GlobalVar.Patrol_Max_Chn];
                record_list[i].self_Uint = new string[GlobalVar.Patrol_Max_Chn];
                record_list[i].decimal_value = new int[GlobalVar.Patrol_Max_Chn];
                record_list[i].exisit = false;
            }


            update_progress = new UpdateProgressDelegate(UpdateReadProgress);
        }

        /// <summary>
        /// Called from the download thread. Invoke re-runs this method on the UI thread and blocks
        /// the worker until the row text is updated.
        /// </summary>
        public void UpdateReadProgress(int readIndex, int fileReaded)
        {
            //更新UI线程
            if (this.listView1.InvokeRequired)
            {
                this.listView1.Invoke(new UpdateProgressDelegate(UpdateReadProgress),
                    new object[] { readIndex, fileReaded });

            }
            else
            {
                // Rows are keyed by record index (see WS3x_Item_insert), so progress for a file
                // with no row is dropped.
                if (this.listView1.Items.ContainsKey(readIndex.ToString()))
                {
                    // The num > 0 check avoids division by zero. The percent keeps one decimal by
                    // scaling by 1000 in integer math, then dividing by 10 as a float: fileReaded
                    // 37 of num 120 gives 37000/120 = 308, so the row shows 30.8%.
                    if (record_list[readIndex].num > 0)
                        this.listView1.Items[readIndex.ToString()].SubItems[7].Text =
                            (Convert.ToSingle(fileReaded * 1000 / record_list[readIndex].num) / 10).ToString("F1") + "%";
                }
            }
        }

        /// <summary>
        /// Appends one row for record_list[index]. Name is the record index, while Text is the
        /// 1-based row position, so the two differ after a skipped file: if index 1 fails to read,
        /// index 2 becomes row "2" with Name "2", but index 3 becomes row "3".
        /// </summary>
        private void WS3x_Item_insert(int index)
        {
            ListViewItem item = new ListViewItem();
            item.Name = index.ToString();
            item.Text = (listView1.Items.Count + 1).ToString();
            item.SubItems.Add(record_list[index].time);
            // Sensor code 0–7 maps to a letter, 255 shows "--", and any other code is shown as
            // "K".
            switch (record_list[index].type[0])
            {
                case 0:
                    item.SubItems.Add("K");
                    break;
                case 1:
                    item.SubItems.Add("J");
                    break;
                case 2:
                    item.SubItems.Add("E");
                    break;
                case 3:
                    item.SubItems.Add("T");
                    break;
                case 4:
                    item.SubItems.Add("N");
                    break;
                case 5:
                    item.SubItems.Add("S");
                    break;
                case 6:
                    item.SubItems.Add("R");
                    break;
                case 7:
                    item.SubItems.Add("B");
                    break;
                case 255:
                    item.SubItems.Add("--");
                    break;
                default:
                    item.SubItems.Add("K");
                    break;
            }

            // Unit code 0 shows ℃, 1 shows ℉, 2 shows K and 255 shows "--"; any other value falls
            // back to ℃.
            switch (record_list[index].Uint[0])
            {
                case 0:
                    item.SubItems.Add("℃");
                    break;
                case 1:
                    item.SubItems.Add("℉");
                    break;
                case 2:
                    item.SubItems.Add("K");
                    break;
                case 255:
                    item.SubItems.Add("--");
                    break;
                default:
                    item.SubItems.Add("℃");
                    break;
            }


            // Sub-items must be added in column order, because UpdateReadProgress writes the
            // progress text through SubItems[7].
            item.SubItems.Add(record_list[index].chn.ToString());
            item.SubItems.Add(record_list[index].interval.ToString());
            item.SubItems.Add(record_list[index].num.ToString());
            item.SubItems.Add("0.0%");
            listView1.Items.Add(item);
        }

        /// <summary>
        /// Rebuilds the list from the device. For each file index below the reported count, the
        /// matching read-info call fills record_list, and a row is added only when that call
        /// returns true.
        /// </summary>
        private void btn_list_read_Click(object sender, EventArgs e)
        {
            listView1.Items.Clear();
            record_qty = 0;
            for(int j = 0; j < 64; j++)
            {
                record_list[j].exisit = false;
                record_list[j].check = false;
            }
            // Uses the device series of the currently selected connection, as chosen through
            // serial_api.Dev_Conn_index.
            if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].dev_ser == "WT320S")
            {
                record_qty = comm_ws32.ws32_read_file_qty(DataComm.serialPort_dev);
                for (int i = 0; i < record_qty; i++)
                {
                    if (comm_ws32.WS32_read_file_info(DataComm.serialPort_dev, i, record_list))
                    {
                        WS3x_Item_insert(i);

                    }
                }
            }
            else if ((serial_api.dev_conn_scb[serial_api.Dev_Conn_index].dev_ser == "WT300S") ||
                    (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].dev_ser == "WT310S") 
                   )
            {
                record_qty = comm_ws32.ws32_read_file_qty(DataComm.serialPort_dev);
                for (int i = 0; i < record_qty; i++)
                {
                    if (comm_ws32.WS30_WS31_read_file_info(DataComm.serialPort_dev, i, record_list))
                    {
                        WS3x_Item_insert(i);

                    }
                }
            }
            else
            {
                record_qty = comm_pz1000.pz1000_read_file_qty(DataComm.serialPort_dev);
                for (int i = 0; i < record_qty; i++)
                {
                    if (comm_pz1000.pz1000_read_file_info(DataComm.serialPort_dev, i, record_list))
                    {
                        WS3x_Item_insert(i);

                    }
                }
            }
        }

        /// <summary>
        /// Called by the worker at the end of a download. The busy flag is cleared and the message
        /// box shown on the UI thread, and Invoke keeps the worker waiting until the box is
        /// dismissed.
        /// </summary>
        public void OnReadComplete()
        {
            // 如果跨线程调用，转到UI线程执行
            if (this.InvokeRequired)
            {
                ReadCompleteDelegate d = () =>
                {
                    recode_read_status = false;
                    System.Windows.Forms.MessageBox.Show("文件读取完成！");
                };
                this.Invoke(d);
            }
            else
            {
                recode_read_status = false;
                System.Windows.Forms.MessageBox.Show("文件读取完成！");
            }
        }


        /// <summary>
        /// Ignored while a download is running. Otherwise it copies each row's checkbox state into
        /// record_list.check, using the row Name as the index, then asks for a target folder and
        /// starts the device-specific download.
        /// </summary>
        private void btn_info_read_Click(object sender, EventArgs e)
        {
            int record_check = 0;
            if (!recode_read_status)
            {
                record_check = 0;
                for (int i = 0; i < listView1.Items.Count; i++)
                {
                    if (listView1.Items[i].Checked)
                    {
                        record_list[int.Parse(listView1.Items[i].Name)].check = true;
                        record_check++;
                    }
                    else
                    {
                        record_list[int.Parse(listView1.Items[i].Name)].check = false;
                    }
                }
                // With nothing checked, no folder dialog appears and no thread starts.
                if (record_check == 0)
                {
                    System.Windows.Forms.MessageBox.Show("请选择一个文件！");
                    return;
                }

                FolderBrowserDialog folderBrowser = new FolderBrowserDialog();

                folderBrowser.SelectedPath = GlobalVar.CurrentDirectory + "/DataFiles/";
                folderBrowser.Description = "请选择导出文件所在文件夹";
                if (folderBrowser.ShowDialog() == DialogResult.OK)
                {
                    //判断选择的路径是否为空;
                    if (string.IsNullOrEmpty(folderBrowser.SelectedPath))
                    {
                        MessageBox.Show(this, "文件夹路径不能为空", "提示");
                        return;
                    }

                    // Stored in a field because the worker lambda reads file_positsion when the
                    // thread runs.
                    file_positsion = folderBrowser.SelectedPath;

                    // Setting recode_read_status after Start is safe. The worker can clear it only
                    // through Invoke onto this UI thread, which cannot happen until this handler
                    // returns.
                    if (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].dev_ser == "WT320S")
                    {
                        var readFileThread = new System.Threading.Thread(() =>
                            comm_ws32.ws32_read_file_data(DataComm.serialPort_dev, record_list, file_positsion,
                                                             new UpdateProgressDelegate(UpdateReadProgress),
                                                             new ReadCompleteDelegate(OnReadComplete)))
                        {
                            // Lowest priority keeps the UI thread responsive while the serial
                            // transfer runs.
                            Priority = System.Threading.ThreadPriority.Lowest
                        };
                        readFileThread.Start();
                        recode_read_status = true;
                    }
                    else if ((serial_api.dev_conn_scb[serial_api.Dev_Conn_index].dev_ser == "WT300S") ||
                        (serial_api.dev_conn_scb[serial_api.Dev_Conn_index].dev_ser == "WT310S"))
                    {
                        var readFileThread = new System.Threading.Thread(() =>
                            comm_ws32.ws30_ws31_read_file_data(DataComm.serialPort_dev, record_list, file_positsion,
                                                             new UpdateProgressDelegate(UpdateReadProgress),
                                                             new ReadCompleteDelegate(OnReadComplete)))
                        {
                            Priority = System.Threading.ThreadPriority.Lowest
                        };
                        readFileThread.Start();

                        recode_read_status = true;
                    }
                    else
                    {
                        var readFileThread = new System.Threading.Thread(() =>
                            comm_pz1000.pz1000_read_file_data(DataComm.serialPort_dev, record_list, file_positsion,
                                                              new UpdateProgressDelegate(UpdateReadProgress),
                                                              new ReadCompleteDelegate(OnReadComplete)))
                        {
                            Priority = System.Threading.ThreadPriority.Lowest
                        };
                        readFileThread.Start();
                        recode_read_status = true;
                    }
                    
                }
            }
        }


        /// <summary>
        /// Only checks rows; rows that are already checked stay checked, and nothing is unchecked.
        /// </summary>
        private void btn_select_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < listView1.Items.Count; i++)
            {
                listView1.Items[i].Checked = true;
            }
        }

        /// <summary>
        /// Sends one format request and judges success by the file count in the device's reply. The
        /// confirmation defaults to No (Button2), so pressing Enter does not format.
        /// </summary>
        private void btn_record_clear_Click(object sender, EventArgs e)
        {
            int i = 0;
            DialogResult dialogresult;
            string message = "确定格式化设备记录吗？";
            string caption = "格式化";
            if (!GlobalVar.language)
            {
                message = "Please Confirm the format the Data of Device?";
                caption = "Format";
            }
            dialogresult = MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

            if (dialogresult == DialogResult.Yes)
            {
                //删除
                listView1.Items.Clear();
                // Starting at 1 makes every failure path report failure: no reply, an oversized
                // reply, a CRC mismatch or a swallowed exception. Only a valid reply carrying a
                // count of 0 reports success.
                record_qty = 1;
                for (int j = 0; j < 64; j++)
                {
                    record_list[j].exisit = false;
                    record_list[j].check = false;
                }
                i = 0;
                byte[] sendbuf = new byte[1024];

                sendbuf[i++] = 0x01;
                sendbuf[i++] = 0xa1;
                sendbuf[i++] = 0x00;
                sendbuf[i++] = 0x00;
                sendbuf[i++] = 0x00;
                sendbuf[i++] = 0x01;
                // The CRC covers the six request bytes and is appended low byte first; for
                // example, a CRC of 0x1234 is sent as 0x34 then 0x12.
                int crc = GlobalVar.crc16(sendbuf, i);
                sendbuf[i++] = Convert.ToByte((crc) % 256);
                sendbuf[i++] = Convert.ToByte((crc / 256) % 256);

                // Comm_mux serialises port use with other holders of the mutex; the release comes
                // after the try/catch so an exception cannot leave it held.
                DataComm.Comm_mux.WaitOne();
                try
                {
                    DataComm.serialPort_dev.Write(sendbuf, 0, i);
                    // Waits 200 ms and then reads once, so a reply that arrives later, or in
                    // parts, is not seen.
                    System.Threading.Thread.Sleep(200);

                    int readlen = 0;
                    readlen = DataComm.serialPort_dev.BytesToRead;

                    if ((readlen > 0) && (readlen < 1024))
                    {
                        DataComm.serialPort_dev.Read(sendbuf, 0, readlen);

                        // A CRC of 0 over the whole reply, including its trailing CRC bytes, is
                        // taken as a valid frame.
                        if (GlobalVar.crc16(sendbuf, readlen) == 0)
                        {
                            int j = 3;
                            // Swaps the two bytes at offset 3 in place, then reads them as the
                            // count of records left on the device.
                            GlobalVar.Int16EndChange(sendbuf, j);
                            record_qty = BitConverter.ToInt16(sendbuf, j);
                        }
                    }
                }
                catch
                {
                }
                DataComm.Comm_mux.ReleaseMutex();

                if (record_qty == 0)
                {
                    System.Windows.Forms.MessageBox.Show("清除成功！");
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("清除失败！");
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the form's controls. CheckBoxes on the list enables file selection, and the
        /// column order fixes the SubItems positions used elsewhere; in English mode, Load
        /// overwrites the Chinese captions set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.listView1 = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader4 = new ColumnHeader();
            this.columnHeader5 = new ColumnHeader();
            this.columnHeader6 = new ColumnHeader();
            this.columnHeader7 = new ColumnHeader();
            this.columnHeader8 = new ColumnHeader();
            this.btn_record_clear = new Button();
            this.btn_select = new Button();
            this.btn_info_read = new Button();
            this.btn_list_read = new Button();
            this.progressBar1 = new ProgressBar();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.AddRange(new ColumnHeader[] {
                this.columnHeader1,
                this.columnHeader2,
                this.columnHeader3,
                this.columnHeader4,
                this.columnHeader5,
                this.columnHeader6,
                this.columnHeader7,
                this.columnHeader8});
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(5, 35);
            this.listView1.Margin = new Padding(5, 5, 5, 5);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(796, 355);
            this.listView1.TabIndex = 14;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "序号";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "文件时间";
            this.columnHeader2.Width = 120;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "传感器类型";
            this.columnHeader3.Width = 80;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "单位";
            this.columnHeader4.Width = 80;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "通道数";
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "采集间隔";
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "文件大小";
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "下载进度";
            // 
            // btn_record_clear
            // 
            this.btn_record_clear.Location = new System.Drawing.Point(823, 328);
            this.btn_record_clear.Margin = new Padding(5, 5, 5, 5);
            this.btn_record_clear.Name = "btn_record_clear";
            this.btn_record_clear.Size = new System.Drawing.Size(169, 31);
            this.btn_record_clear.TabIndex = 16;
            this.btn_record_clear.Text = "格式化设备";
            this.btn_record_clear.UseVisualStyleBackColor = true;
            this.btn_record_clear.Click += new EventHandler(this.btn_record_clear_Click);
            // 
            // btn_select
            // 
            this.btn_select.Location = new System.Drawing.Point(821, 255);
            this.btn_select.Margin = new Padding(5, 5, 5, 5);
            this.btn_select.Name = "btn_select";
            this.btn_select.Size = new System.Drawing.Size(169, 31);
            this.btn_select.TabIndex = 17;
            this.btn_select.Text = "全选";
            this.btn_select.UseVisualStyleBackColor = true;
            this.btn_select.Click += new EventHandler(this.btn_select_Click);
            // 
            // btn_info_read
            // 
            this.btn_info_read.Location = new System.Drawing.Point(821, 193);
            this.btn_info_read.Margin = new Padding(5, 5, 5, 5);
            this.btn_info_read.Name = "btn_info_read";
            this.btn_info_read.Size = new System.Drawing.Size(169, 31);
            this.btn_info_read.TabIndex = 18;
            this.btn_info_read.Text = "读取文件内容";
            this.btn_info_read.UseVisualStyleBackColor = true;
            this.btn_info_read.Click += new EventHandler(this.btn_info_read_Click);
            // 
            // btn_list_read
            // 
            this.btn_list_read.Location = new System.Drawing.Point(821, 136);
            this.btn_list_read.Margin = new Padding(5, 5, 5, 5);
            this.btn_list_read.Name = "btn_list_read";
            this.btn_list_read.Size = new System.Drawing.Size(171, 31);
            this.btn_list_read.TabIndex = 15;
            this.btn_list_read.Text = "读取文件列表";
            this.btn_list_read.UseVisualStyleBackColor = true;
            this.btn_list_read.Click += new EventHandler(this.btn_list_read_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(241, 225);
            this.progressBar1.Margin = new Padding(5, 5, 5, 5);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(349, 31);
            this.progressBar1.TabIndex = 19;
            this.progressBar1.Visible = false;
            // 
            // FromDev
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1009, 417);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btn_record_clear);
            this.Controls.Add(this.btn_select);
            this.Controls.Add(this.btn_info_read);
            this.Controls.Add(this.btn_list_read);
            this.Controls.Add(this.listView1);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FromDev";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "FromDev";
            this.Load += new EventHandler(this.FromDev_Load);
            this.ResumeLayout(false);
        }
    }
}
