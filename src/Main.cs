/*
 * The main window builds a menu bar, a one-line status strip and a DockPanel that hosts the
 * Wid_Chart curve window. Most menu handlers write static settings on DataComm, Data_Acquisition,
 * GlobalVar or DevInfo, save them with GlobalVar.sys_config_file_wr, and tell the chart about
 * changes through GlobalVar.g_sendMessage to GlobalVar.Chart_handler. DropDownOpening handlers
 * reload menu items from those statics each time a menu opens, so no separate copy of the settings
 * is kept. The status text is rebuilt by status_update from a one-second timer, from the start and
 * stop handlers, and when a MES_STOP_REC_CMD window message arrives. Visible text follows
 * GlobalVar.language, with true meaning Chinese.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using TempPatrol.winform;
using WeifenLuo.WinFormsUI.Docking;

namespace TempPatrol
{
    /// <summary>
    /// 主窗口: 菜单、状态栏，停靠实时曲线窗口
    /// </summary>
    public class Main : Form
    {
        /// <summary>
        /// The position in these arrays matches the order of plotColor0 to plotColor5 under 曲线图颜色
        /// and the index into chart_para.plot_color. Both arrays need six entries because
        /// local_language_init loops to 6.
        /// </summary>
        private static readonly string[] plot_color_zh = { "背景", "绘图区", "X轴网格", "Y轴网格", "X轴", "Y轴" };
        private static readonly string[] plot_color_en = { "Figure", "Data Area", "X Grid", "Y Grid", "X Axis", "Y Axis" };

        private Wid_Chart wid_chart;
        /// <summary>
        /// This is set when a disconnect message arrives and cleared by a successful start. The
        /// status shows it only while not recording.
        /// </summary>
        private bool rec_stop_disconnect = false;

        private System.ComponentModel.IContainer components = null;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem 文件ToolStripMenuItem;
        private ToolStripMenuItem 打开ToolStripMenuItem;
        private ToolStripMenuItem 导入ToolStripMenuItem;
        private ToolStripMenuItem 保存ToolStripMenuItem;
        private ToolStripMenuItem 打印预览ToolStripMenuItem;
        private ToolStripMenuItem 打印ToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem_FileSetup;
        private ToolStripMenuItem toolStripMenuItem_WorkDir;
        private ToolStripTextBox toolStripTextBox_FilePre;
        private ToolStripMenuItem 退出ToolStripMenuItem;
        private ToolStripMenuItem 实时采集ToolStripMenuItem;
        private ToolStripMenuItem 开始ToolStripMenuItem;
        private ToolStripMenuItem 停止ToolStripMenuItem;
        private ToolStripMenuItem 间隔ToolStripMenuItem;
        private ToolStripMenuItem interval0ToolStripMenuItem;
        private ToolStripMenuItem interval1ToolStripMenuItem;
        private ToolStripMenuItem interval2ToolStripMenuItem;
        private ToolStripMenuItem interval3ToolStripMenuItem;
        private ToolStripMenuItem interval4ToolStripMenuItem;
        private ToolStripMenuItem 记录时长小时ToolStripMenuItem;
        private ToolStripTextBox toolStripTextBox_Hour;
        private ToolStripMenuItem 通讯ToolStripMenuItem;
        private ToolStripMenuItem 串口ToolStripMenuItem;
        private ToolStripTextBox toolStripTextBox_Com;
        private ToolStripMenuItem 以太网ToolStripMenuItem;
        private ToolStripTextBox toolStripTextBox_IP;
        private ToolStripMenuItem uSBToolStripMenuItem;
        private ToolStripMenuItem 多机连接ToolStripMenuItem;
        private ToolStripMenuItem 设备ToolStripMenuItem;
        private ToolStripMenuItem 时间同步ToolStripMenuItem;
        private ToolStripMenuItem 开启停止设备记录ToolStripMenuItem;
        private ToolStripMenuItem 文件From设备ToolStripMenuItem;
        private ToolStripMenuItem 通道信息ToolStripMenuItem;
        private ToolStripMenuItem 曲线ToolStripMenuItem;
        private ToolStripMenuItem 曲线图颜色ToolStripMenuItem;
        private ToolStripMenuItem plotColor0ToolStripMenuItem;
        private ToolStripMenuItem plotColor1ToolStripMenuItem;
        private ToolStripMenuItem plotColor2ToolStripMenuItem;
        private ToolStripMenuItem plotColor3ToolStripMenuItem;
        private ToolStripMenuItem plotColor4ToolStripMenuItem;
        private ToolStripMenuItem plotColor5ToolStripMenuItem;
        private ToolStripMenuItem 通道使能ToolStripMenuItem;
        private ToolStripMenuItem 通道自定义名称ToolStripMenuItem;
        private ToolStripMenuItem 分析ToolStripMenuItem;
        private ToolStripMenuItem 最值分析ToolStripMenuItem;
        private ToolStripMenuItem 语言ToolStripMenuItem;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel_Conn;
        private DockPanel dockPanel1;
        private System.Windows.Forms.Timer timer_status;

        public Main()
        {
            InitializeComponent();
        }

        private void Main_Load(object sender, EventArgs e)
        {
            // The form handle is saved as an int in GlobalVar.main_ptr during load. Language text
            // is applied before the chart window is created and docked.
            GlobalVar.main_ptr = (int)this.Handle;
            local_language_init();
            wid_chart = new Wid_Chart();
            wid_chart.Show(dockPanel1);
        }

        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Acquisition is stopped before sys_run_flag is cleared while the form closes.
            Data_Acquisition.data_acquistion_stop();
            GlobalVar.sys_run_flag = false;
        }

        protected override void WndProc(ref Message m)
        {
            // Setting the flag before status_update makes the status read "recording stopped".
            // base.WndProc still runs for every message, this one included.
            if (m.Msg == message.MES_STOP_REC_CMD)  //设备断开，记录已停止
            {
                rec_stop_disconnect = true;
                status_update();
            }
            base.WndProc(ref m);
        }

        //中英文菜单文字, 按控件名取资源字符串
        private void local_language_init()
        {
            // Resource keys are the prefix plus the control name. In English, 打开ToolStripMenuItem
            // looks up "Main.打开ToolStripMenuItem". A missing key returns null and leaves the
            // current text, which may still be in the other language.
            string pre = GlobalVar.language ? "Zh_Main_" : "Main.";
            string str = Properties.Resources.ResourceManager.GetString(GlobalVar.language ? "Zh_Main_Caption" : "Main.Caption");
            if (str != null) Text = str;
            menu_language_init(menuStrip1.Items, pre);
            // The plot colour items take their text from the arrays above, overwriting anything
            // the resource walk set. The loop assumes at least six drop-down items.
            for (int i = 0; i < 6; i++)
                曲线图颜色ToolStripMenuItem.DropDownItems[i].Text = GlobalVar.language ? plot_color_zh[i] : plot_color_en[i];
            status_update();
        }

        /// <summary>
        /// This walks depth-first into the drop-down of every ToolStripMenuItem. Any item, text
        /// boxes included, gets new text when a resource key matches its name.
        /// </summary>
        private void menu_language_init(ToolStripItemCollection items, string pre)
        {
            foreach (ToolStripItem item in items)
            {
                string str = Properties.Resources.ResourceManager.GetString(pre + item.Name);
                if (str != null) item.Text = str;
                if (item is ToolStripMenuItem)
                    menu_language_init(((ToolStripMenuItem)item).DropDownItems, pre);
            }
        }

        private void status_update()
        {
            string str;
            // When connected in English this gives "Connected " + dev_mode_serial + "  16 chn" for
            // a 16-channel device. The recording suffix takes precedence over the disconnect note.
            if (DataComm.dev_conn_status)
                str = (GlobalVar.language ? "已连接 " : "Connected ") + DevInfo.dev_mode_serial + "  " + DevInfo.dev_patrol_chn.ToString() + (GlobalVar.language ? "通道" : " chn");
            else
                str = GlobalVar.language ? "未连接" : "Disconnected";
            if (Data_Acquisition.data_collect_start)
                str += GlobalVar.language ? "  记录中" : "  Recording";
            else if (rec_stop_disconnect)
                str += GlobalVar.language ? "  设备断开, 记录已停止" : "  Recording stopped: device disconnected";
            toolStripStatusLabel_Conn.Text = str;
        }

        /// <summary>
        /// The designer enables this timer at 1000 ms, so status changes not reported by a message
        /// still show within about a second.
        /// </summary>
        private void timer_status_Tick(object sender, EventArgs e)
        {
            status_update();
        }

        //文件读取完成后通知曲线窗口
        private void file_open_finish()
        {
            // This polls every 50 ms on the UI thread until csv_file_done is set, or until the
            // thread is null or has ended. If the thread is null and the flag is clear, the loop
            // exits at once.
            while (!FileCtrl.csv_file_done && FileCtrl.csv_thread != null && FileCtrl.csv_thread.IsAlive)
                Thread.Sleep(50);
            // The chart is notified only if loading reported done. A thread that ends without
            // setting the flag sends nothing.
            if (FileCtrl.csv_file_done)
                GlobalVar.g_sendMessage(GlobalVar.Chart_handler, message.MEM_OPEN_FILE_FIN, "open");
        }

        private void 打开ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // FullName turns a relative WorkDirectory into an absolute path based on the current
            // directory.
            dialog.InitialDirectory = new DirectoryInfo(GlobalVar.WorkDirectory).FullName;
            dialog.Filter = "CSV File|*.csv;*.CSV";
            // When File_CSV_Open returns false, the wait and the chart message are skipped.
            if (dialog.ShowDialog() == DialogResult.OK && FileCtrl.File_CSV_Open(dialog.FileName))
                file_open_finish();
        }

        private void 导入ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "WT220 File|*.bin;*.BIN|USB File|*.*";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The flag is cleared before importing so that file_open_finish waits for this
                // import rather than seeing a flag left over from an earlier load.
                FileCtrl.csv_file_done = false;
                // The extension is compared in lower case. Anything other than .bin goes to the
                // USB import, and Wait blocks the UI until the task ends.
                if (Path.GetExtension(dialog.FileName).ToLower() == ".bin")
                    FileCtrl.WT220_bin_import(dialog.FileName).Wait();
                else
                    FileCtrl.USBfile_import(dialog.FileName).Wait();
                file_open_finish();
            }
        }

        private void 保存ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.InitialDirectory = new DirectoryInfo(GlobalVar.WorkDirectory).FullName;
            dialog.Filter = "CSV File|*.CSV";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Wait wraps failures in AggregateException, so GetBaseException is used to show
                // the inner message.
                try { FileCtrl.File_CSV_Save(dialog.FileName).Wait(); }
                catch (Exception ex) { MessageBox.Show((GlobalVar.language ? "保存失败: " : "Save failed: ") + ex.GetBaseException().Message); }
            }
        }

        //曲线图片(1.png)作为打印内容
        private PrintDocument print_document()
        {
            // The chart is asked to write its picture before 1.png is read from the current
            // directory.
            GlobalVar.g_sendMessage(GlobalVar.Chart_handler, message.MES_SAVE_PICTURE, "print");
            // Loading from a byte copy leaves 1.png unlocked on disk. The MemoryStream stays open
            // because the Image needs its stream while it is alive, and the image is released
            // through the Disposed handler below.
            Image image = Image.FromStream(new MemoryStream(File.ReadAllBytes("1.png")));
            PrintDocument document = new PrintDocument();
            // The picture is scaled into the page margins. HasMorePages is never set, so one page
            // is printed.
            document.PrintPage += (s, ev) => { ev.Graphics.DrawImage(image, ev.MarginBounds); };
            document.Disposed += (s, ev) => image.Dispose();
            return document;
        }

        private void 打印预览ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                PrintPreviewDialog dialog = new PrintPreviewDialog();
                dialog.Document = print_document();
                dialog.ShowDialog();
                // Disposing the document also disposes the image through its Disposed handler.
                dialog.Document.Dispose();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        private void 打印ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                PrintDialog dialog = new PrintDialog();
                dialog.Document = print_document();
                if (dialog.ShowDialog() == DialogResult.OK)
                    dialog.Document.Print();
                // The document is disposed whether or not the user confirmed printing.
                dialog.Document.Dispose();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        private void toolStripMenuItem_FileSetup_DropDownOpening(object sender, EventArgs e)
        {
            // Both items are reloaded every time the submenu opens, so text typed in the box but
            // not confirmed with Enter is discarded.
            toolStripMenuItem_WorkDir.Text = GlobalVar.WorkDirectory;
            toolStripTextBox_FilePre.Text = GlobalVar.RecFilePre;
        }

        private void toolStripMenuItem_WorkDir_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = new DirectoryInfo(GlobalVar.WorkDirectory).FullName;
            // An empty selection is ignored, and an accepted folder is saved to the config at
            // once.
            if (dialog.ShowDialog() == DialogResult.OK && dialog.SelectedPath != "")
            {
                GlobalVar.WorkDirectory = dialog.SelectedPath;
                GlobalVar.sys_config_file_wr();
            }
        }

        private void toolStripTextBox_FilePre_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter commits the prefix. Other keys just edit the box.
            if (e.KeyCode != Keys.Enter) return;
            GlobalVar.RecFilePre = toolStripTextBox_FilePre.Text;
            GlobalVar.sys_config_file_wr();
            文件ToolStripMenuItem.HideDropDown();
        }

        private void 退出ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void 开始ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Data_Acquisition.data_acquistion_start())
                rec_stop_disconnect = false;
            else
                MessageBox.Show(GlobalVar.language ? "设备未连接!" : "Device not connected!");
            status_update();
        }

        private void 停止ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Data_Acquisition.data_acquistion_stop();
            status_update();
        }

        private void 实时采集ToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // The checked item is the one whose position equals collect_interval. For example,
            // collect_interval 2 checks "2s", the third item.
            for (int i = 0; i < 间隔ToolStripMenuItem.DropDownItems.Count; i++)
                ((ToolStripMenuItem)间隔ToolStripMenuItem.DropDownItems[i]).Checked = (i == Data_Acquisition.collect_interval);
            toolStripTextBox_Hour.Text = Data_Acquisition.collect_hour.ToString();
        }

        private void interval_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The stored value is the item's position, not seconds: 0.5s→0, 1s→1, 2s→2, 5s→3,
            // 10s→4.
            Data_Acquisition.collect_interval = 间隔ToolStripMenuItem.DropDownItems.IndexOf((ToolStripItem)sender);
            GlobalVar.sys_config_file_wr();
        }

        private void toolStripTextBox_Hour_KeyUp(object sender, KeyEventArgs e)
        {
            int hour;
            if (e.KeyCode != Keys.Enter) return;
            // Only positive integers are kept. Any other text is ignored, the menu still closes,
            // and the next opening shows the old value again.
            if (int.TryParse(toolStripTextBox_Hour.Text, out hour) && hour > 0)
            {
                Data_Acquisition.collect_hour = hour;
                GlobalVar.sys_config_file_wr();
            }
            实时采集ToolStripMenuItem.HideDropDown();
        }

        private void 通讯ToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Comm_Type 0, 1 and 2 map to the serial, Ethernet and USB items. The current value is
            // reloaded each time the menu opens.
            串口ToolStripMenuItem.Checked = DataComm.Comm_Type == 0;
            以太网ToolStripMenuItem.Checked = DataComm.Comm_Type == 1;
            uSBToolStripMenuItem.Checked = DataComm.Comm_Type == 2;
            多机连接ToolStripMenuItem.Checked = DataComm.mult_dev_mode;
            toolStripTextBox_IP.Text = DataComm.dev_ip;
        }

        //串口名: 输入后回车, 或从本机串口中选择
        private void 串口ToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            toolStripTextBox_Com.Text = DataComm.com_name;
            // Item 0 is the text box. The port entries added at the last opening are removed
            // before the current ports are listed, so entries do not pile up.
            while (串口ToolStripMenuItem.DropDownItems.Count > 1)
                串口ToolStripMenuItem.DropDownItems.RemoveAt(1);
            foreach (string name in SerialPort.GetPortNames())
                串口ToolStripMenuItem.DropDownItems.Add(name, null, serial_port_ToolStripMenuItem_Click);
        }

        private void serial_port_select(string name)
        {
            // The name is set before the reset, and both a listed port and typed text followed by
            // Enter go through this path.
            DataComm.com_name = name;
            DataComm.DataComm_serial_reset();
            通讯ToolStripMenuItem.HideDropDown();
        }

        private void serial_port_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            serial_port_select(((ToolStripItem)sender).Text);
        }

        private void toolStripTextBox_Com_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) serial_port_select(toolStripTextBox_Com.Text);
        }

        private void toolStripTextBox_IP_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            DataComm.dev_ip = toolStripTextBox_IP.Text;
            DataComm.DataComm_net_reset();
            通讯ToolStripMenuItem.HideDropDown();
        }

        private void uSBToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataComm.DataComm_hid_reset();
        }

        private void 多机连接ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The mode is toggled, Multi_Dev_Info is re-initialised, and then the setting is
            // saved.
            DataComm.mult_dev_mode = !DataComm.mult_dev_mode;
            Multi_Dev_Info.multi_dev_init();
            GlobalVar.sys_config_file_wr();
        }

        private void 设备ToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Reading files from the device is enabled only on serial (Comm_Type 0) while
            // connected, checked each time the menu opens.
            文件From设备ToolStripMenuItem.Enabled = DataComm.Comm_Type == 0 && DataComm.dev_conn_status;
        }

        private void 时间同步ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // EVENT_SYNC_TIME is ORed into DataComm_Event, so other pending event bits are kept.
            DataComm.DataComm_Event |= DataComm.EVENT_SYNC_TIME;
        }

        private void 开启停止设备记录ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The coil value is the opposite of dev_patrol_rec: 0 while the device records, 1
            // otherwise. It is written into the data slot before the EVENT_COIL_WR bit is raised.
            DataComm.DataComm_Event_data[0] = (ushort)(DevInfo.dev_patrol_rec ? 0 : 1);
            DataComm.DataComm_Event |= DataComm.EVENT_COIL_WR;
        }

        private void 文件From设备ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new FromDev().ShowDialog(this);
        }

        private void 通道信息ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FromChnInfo dialog = new FromChnInfo();
            // Only 8- and 16-channel counts choose a dev_type. Any other count leaves
            // FromChnInfo's own default.
            if (DevInfo.dev_patrol_chn == 8)
                dialog.dev_type = serial_api.DEV_MUTIL_8CH;
            else if (DevInfo.dev_patrol_chn == 16)
                dialog.dev_type = serial_api.DEV_MUTIL_16CH;
            dialog.ShowDialog(this);
        }

        private void plot_color_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The clicked item's position in the drop-down is the index into plot_color and the
            // colour-name arrays.
            int i = 曲线图颜色ToolStripMenuItem.DropDownItems.IndexOf((ToolStripItem)sender);
            ColorDialog dialog = new ColorDialog();
            dialog.Color = GlobalVar.chart_para.plot_color[i];
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                GlobalVar.chart_para.plot_color[i] = dialog.Color;
                GlobalVar.chart_para_update();
                GlobalVar.g_sendMessage(GlobalVar.Chart_handler, message.MES_PLOT_COLOR, "color");
            }
        }

        private void 通道使能ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The chart is told to refresh enables only when the dialog returns OK.
            if (new chnEn().ShowDialog(this) == DialogResult.OK)
                GlobalVar.g_sendMessage(GlobalVar.Chart_handler, message.MEM_CHAR_UPDATE_EN, "enable");
        }

        private void 通道自定义名称ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The name change message goes out only on OK, after ChnName has already updated
            // curve_str.
            if (new ChnName().ShowDialog(this) == DialogResult.OK)
                GlobalVar.g_sendMessage(GlobalVar.Chart_handler, message.MEM_CHAR_UPDATE_NAME, "name");
        }

        private void 最值分析ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new peak_analyse().ShowDialog(this);
        }

        private void 语言ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Language is toggled, this window is relabelled, the chart is told to relabel, and
            // the choice is saved.
            GlobalVar.language = !GlobalVar.language;
            local_language_init();
            GlobalVar.g_sendMessage(GlobalVar.Chart_handler, message.MES_LANG_CHANGE_CMD, "language");
            GlobalVar.sys_config_file_wr();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new MenuStrip();
            this.文件ToolStripMenuItem = new ToolStripMenuItem();
            this.打开ToolStripMenuItem = new ToolStripMenuItem();
            this.导入ToolStripMenuItem = new ToolStripMenuItem();
            this.保存ToolStripMenuItem = new ToolStripMenuItem();
            this.打印预览ToolStripMenuItem = new ToolStripMenuItem();
            this.打印ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem_FileSetup = new ToolStripMenuItem();
            this.toolStripMenuItem_WorkDir = new ToolStripMenuItem();
            this.退出ToolStripMenuItem = new ToolStripMenuItem();
            this.实时采集ToolStripMenuItem = new ToolStripMenuItem();
            this.开始ToolStripMenuItem = new ToolStripMenuItem();
            this.停止ToolStripMenuItem = new ToolStripMenuItem();
            this.间隔ToolStripMenuItem = new ToolStripMenuItem();
            this.interval0ToolStripMenuItem = new ToolStripMenuItem();
            this.interval1ToolStripMenuItem = new ToolStripMenuItem();
            this.interval2ToolStripMenuItem = new ToolStripMenuItem();
            this.interval3ToolStripMenuItem = new ToolStripMenuItem();
            this.interval4ToolStripMenuItem = new ToolStripMenuItem();
            this.记录时长小时ToolStripMenuItem = new ToolStripMenuItem();
            this.通讯ToolStripMenuItem = new ToolStripMenuItem();
            this.串口ToolStripMenuItem = new ToolStripMenuItem();
            this.以太网ToolStripMenuItem = new ToolStripMenuItem();
            this.uSBToolStripMenuItem = new ToolStripMenuItem();
            this.多机连接ToolStripMenuItem = new ToolStripMenuItem();
            this.设备ToolStripMenuItem = new ToolStripMenuItem();
            this.时间同步ToolStripMenuItem = new ToolStripMenuItem();
            this.开启停止设备记录ToolStripMenuItem = new ToolStripMenuItem();
            this.文件From设备ToolStripMenuItem = new ToolStripMenuItem();
            this.通道信息ToolStripMenuItem = new ToolStripMenuItem();
            this.曲线ToolStripMenuItem = new ToolStripMenuItem();
            this.曲线图颜色ToolStripMenuItem = new ToolStripMenuItem();
            this.plotColor0ToolStripMenuItem = new ToolStripMenuItem();
            this.plotColor1ToolStripMenuItem = new ToolStripMenuItem();
            this.plotColor2ToolStripMenuItem = new ToolStripMenuItem();
            this.plotColor3ToolStripMenuItem = new ToolStripMenuItem();
            this.plotColor4ToolStripMenuItem = new ToolStripMenuItem();
            this.plotColor5ToolStripMenuItem = new ToolStripMenuItem();
            this.通道使能ToolStripMenuItem = new ToolStripMenuItem();
            this.通道自定义名称ToolStripMenuItem = new ToolStripMenuItem();
            this.分析ToolStripMenuItem = new ToolStripMenuItem();
            this.最值分析ToolStripMenuItem = new ToolStripMenuItem();
            this.语言ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripTextBox_FilePre = new ToolStripTextBox();
            this.toolStripTextBox_Hour = new ToolStripTextBox();
            this.toolStripTextBox_Com = new ToolStripTextBox();
            this.toolStripTextBox_IP = new ToolStripTextBox();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel_Conn = new ToolStripStatusLabel();
            this.dockPanel1 = new DockPanel();
            this.timer_status = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.文件ToolStripMenuItem,
            this.实时采集ToolStripMenuItem,
            this.通讯ToolStripMenuItem,
            this.设备ToolStripMenuItem,
            this.曲线ToolStripMenuItem,
            this.分析ToolStripMenuItem,
            this.语言ToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1200, 25);
            this.menuStrip1.TabIndex = 0;
            // 
            // 文件ToolStripMenuItem
            // 
            this.文件ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.打开ToolStripMenuItem,
            this.导入ToolStripMenuItem,
            this.保存ToolStripMenuItem,
            this.打印预览ToolStripMenuItem,
            this.打印ToolStripMenuItem,
            this.toolStripMenuItem_FileSetup,
            this.退出ToolStripMenuItem});
            this.文件ToolStripMenuItem.Name = "文件ToolStripMenuItem";
            this.文件ToolStripMenuItem.Text = "文件";
            // 
            // 打开ToolStripMenuItem
            // 
            this.打开ToolStripMenuItem.Name = "打开ToolStripMenuItem";
            this.打开ToolStripMenuItem.Text = "打开";
            this.打开ToolStripMenuItem.Click += new EventHandler(this.打开ToolStripMenuItem_Click);
            // 
            // 导入ToolStripMenuItem
            // 
            this.导入ToolStripMenuItem.Name = "导入ToolStripMenuItem";
            this.导入ToolStripMenuItem.Text = "导入";
            this.导入ToolStripMenuItem.Click += new EventHandler(this.导入ToolStripMenuItem_Click);
            // 
            // 保存ToolStripMenuItem
            // 
            this.保存ToolStripMenuItem.Name = "保存ToolStripMenuItem";
            this.保存ToolStripMenuItem.Text = "保存";
            this.保存ToolStripMenuItem.Click += new EventHandler(this.保存ToolStripMenuItem_Click);
            // 
            // 打印预览ToolStripMenuItem
            // 
            this.打印预览ToolStripMenuItem.Name = "打印预览ToolStripMenuItem";
            this.打印预览ToolStripMenuItem.Text = "打印预览";
            this.打印预览ToolStripMenuItem.Click += new EventHandler(this.打印预览ToolStripMenuItem_Click);
            // 
            // 打印ToolStripMenuItem
            // 
            this.打印ToolStripMenuItem.Name = "打印ToolStripMenuItem";
            this.打印ToolStripMenuItem.Text = "打印";
            this.打印ToolStripMenuItem.Click += new EventHandler(this.打印ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem_FileSetup
            // 
            this.toolStripMenuItem_FileSetup.DropDownItems.AddRange(new ToolStripItem[] {
            this.toolStripMenuItem_WorkDir,
            this.toolStripTextBox_FilePre});
            this.toolStripMenuItem_FileSetup.Name = "toolStripMenuItem_FileSetup";
            this.toolStripMenuItem_FileSetup.Text = "文件设置";
            this.toolStripMenuItem_FileSetup.DropDownOpening += new EventHandler(this.toolStripMenuItem_FileSetup_DropDownOpening);
            // 
            // toolStripMenuItem_WorkDir
            // 
            this.toolStripMenuItem_WorkDir.Name = "toolStripMenuItem_WorkDir";
            this.toolStripMenuItem_WorkDir.Text = "DataFiles";
            this.toolStripMenuItem_WorkDir.Click += new EventHandler(this.toolStripMenuItem_WorkDir_Click);
            // 
            // 退出ToolStripMenuItem
            // 
            this.退出ToolStripMenuItem.Name = "退出ToolStripMenuItem";
            this.退出ToolStripMenuItem.Text = "退出";
            this.退出ToolStripMenuItem.Click += new EventHandler(this.退出ToolStripMenuItem_Click);
            // 
            // 实时采集ToolStripMenuItem
            // 
            this.实时采集ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.开始ToolStripMenuItem,
            this.停止ToolStripMenuItem,
            this.间隔ToolStripMenuItem,
            this.记录时长小时ToolStripMenuItem});
            this.实时采集ToolStripMenuItem.Name = "实时采集ToolStripMenuItem";
            this.实时采集ToolStripMenuItem.Text = "实时采集";
            this.实时采集ToolStripMenuItem.DropDownOpening += new EventHandler(this.实时采集ToolStripMenuItem_DropDownOpening);
            // 
            // 开始ToolStripMenuItem
            // 
            this.开始ToolStripMenuItem.Name = "开始ToolStripMenuItem";
            this.开始ToolStripMenuItem.Text = "开始";
            this.开始ToolStripMenuItem.Click += new EventHandler(this.开始ToolStripMenuItem_Click);
            // 
            // 停止ToolStripMenuItem
            // 
            this.停止ToolStripMenuItem.Name = "停止ToolStripMenuItem";
            this.停止ToolStripMenuItem.Text = "停止";
            this.停止ToolStripMenuItem.Click += new EventHandler(this.停止ToolStripMenuItem_Click);
            // 
            // 间隔ToolStripMenuItem
            // 
            this.间隔ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.interval0ToolStripMenuItem,
            this.interval1ToolStripMenuItem,
            this.interval2ToolStripMenuItem,
            this.interval3ToolStripMenuItem,
            this.interval4ToolStripMenuItem});
            this.间隔ToolStripMenuItem.Name = "间隔ToolStripMenuItem";
            this.间隔ToolStripMenuItem.Text = "间隔";
            // 
            // interval0ToolStripMenuItem
            // 
            this.interval0ToolStripMenuItem.Name = "interval0ToolStripMenuItem";
            this.interval0ToolStripMenuItem.Text = "0.5s";
            this.interval0ToolStripMenuItem.Click += new EventHandler(this.interval_ToolStripMenuItem_Click);
            // 
            // interval1ToolStripMenuItem
            // 
            this.interval1ToolStripMenuItem.Name = "interval1ToolStripMenuItem";
            this.interval1ToolStripMenuItem.Text = "1s";
            this.interval1ToolStripMenuItem.Click += new EventHandler(this.interval_ToolStripMenuItem_Click);
            // 
            // interval2ToolStripMenuItem
            // 
            this.interval2ToolStripMenuItem.Name = "interval2ToolStripMenuItem";
            this.interval2ToolStripMenuItem.Text = "2s";
            this.interval2ToolStripMenuItem.Click += new EventHandler(this.interval_ToolStripMenuItem_Click);
            // 
            // interval3ToolStripMenuItem
            // 
            this.interval3ToolStripMenuItem.Name = "interval3ToolStripMenuItem";
            this.interval3ToolStripMenuItem.Text = "5s";
            this.interval3ToolStripMenuItem.Click += new EventHandler(this.interval_ToolStripMenuItem_Click);
            // 
            // interval4ToolStripMenuItem
            // 
            this.interval4ToolStripMenuItem.Name = "interval4ToolStripMenuItem";
            this.interval4ToolStripMenuItem.Text = "10s";
            this.interval4ToolStripMenuItem.Click += new EventHandler(this.interval_ToolStripMenuItem_Click);
            // 
            // 记录时长小时ToolStripMenuItem
            // 
            this.记录时长小时ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.toolStripTextBox_Hour});
            this.记录时长小时ToolStripMenuItem.Name = "记录时长小时ToolStripMenuItem";
            this.记录时长小时ToolStripMenuItem.Text = "记录时长(小时)";
            // 
            // 通讯ToolStripMenuItem
            // 
            this.通讯ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.串口ToolStripMenuItem,
            this.以太网ToolStripMenuItem,
            this.uSBToolStripMenuItem,
            this.多机连接ToolStripMenuItem});
            this.通讯ToolStripMenuItem.Name = "通讯ToolStripMenuItem";
            this.通讯ToolStripMenuItem.Text = "通讯";
            this.通讯ToolStripMenuItem.DropDownOpening += new EventHandler(this.通讯ToolStripMenuItem_DropDownOpening);
            // 
            // 串口ToolStripMenuItem
            // 
            this.串口ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.toolStripTextBox_Com});
            this.串口ToolStripMenuItem.Name = "串口ToolStripMenuItem";
            this.串口ToolStripMenuItem.Text = "串口";
            this.串口ToolStripMenuItem.DropDownOpening += new EventHandler(this.串口ToolStripMenuItem_DropDownOpening);
            // 
            // 以太网ToolStripMenuItem
            // 
            this.以太网ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.toolStripTextBox_IP});
            this.以太网ToolStripMenuItem.Name = "以太网ToolStripMenuItem";
            this.以太网ToolStripMenuItem.Text = "以太网";
            // 
            // uSBToolStripMenuItem
            // 
            this.uSBToolStripMenuItem.Name = "uSBToolStripMenuItem";
            this.uSBToolStripMenuItem.Text = "USB";
            this.uSBToolStripMenuItem.Click += new EventHandler(this.uSBToolStripMenuItem_Click);
            // 
            // 多机连接ToolStripMenuItem
            // 
            this.多机连接ToolStripMenuItem.Name = "多机连接ToolStripMenuItem";
            this.多机连接ToolStripMenuItem.Text = "多机连接";
            this.多机连接ToolStripMenuItem.Click += new EventHandler(this.多机连接ToolStripMenuItem_Click);
            // 
            // 设备ToolStripMenuItem
            // 
            this.设备ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.时间同步ToolStripMenuItem,
            this.开启停止设备记录ToolStripMenuItem,
            this.文件From设备ToolStripMenuItem,
            this.通道信息ToolStripMenuItem});
            this.设备ToolStripMenuItem.Name = "设备ToolStripMenuItem";
            this.设备ToolStripMenuItem.Text = "设备";
            this.设备ToolStripMenuItem.DropDownOpening += new EventHandler(this.设备ToolStripMenuItem_DropDownOpening);
            // 
            // 时间同步ToolStripMenuItem
            // 
            this.时间同步ToolStripMenuItem.Name = "时间同步ToolStripMenuItem";
            this.时间同步ToolStripMenuItem.Text = "时间同步";
            this.时间同步ToolStripMenuItem.Click += new EventHandler(this.时间同步ToolStripMenuItem_Click);
            // 
            // 开启停止设备记录ToolStripMenuItem
            // 
            this.开启停止设备记录ToolStripMenuItem.Name = "开启停止设备记录ToolStripMenuItem";
            this.开启停止设备记录ToolStripMenuItem.Text = "开启/停止设备记录";
            this.开启停止设备记录ToolStripMenuItem.Click += new EventHandler(this.开启停止设备记录ToolStripMenuItem_Click);
            // 
            // 文件From设备ToolStripMenuItem
            // 
            this.文件From设备ToolStripMenuItem.Name = "文件From设备ToolStripMenuItem";
            this.文件From设备ToolStripMenuItem.Text = "读取设备文件";
            this.文件From设备ToolStripMenuItem.Click += new EventHandler(this.文件From设备ToolStripMenuItem_Click);
            // 
            // 通道信息ToolStripMenuItem
            // 
            this.通道信息ToolStripMenuItem.Name = "通道信息ToolStripMenuItem";
            this.通道信息ToolStripMenuItem.Text = "通道监视内容";
            this.通道信息ToolStripMenuItem.Click += new EventHandler(this.通道信息ToolStripMenuItem_Click);
            // 
            // 曲线ToolStripMenuItem
            // 
            this.曲线ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.曲线图颜色ToolStripMenuItem,
            this.通道使能ToolStripMenuItem,
            this.通道自定义名称ToolStripMenuItem});
            this.曲线ToolStripMenuItem.Name = "曲线ToolStripMenuItem";
            this.曲线ToolStripMenuItem.Text = "曲线";
            // 
            // 曲线图颜色ToolStripMenuItem
            // 
            this.曲线图颜色ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.plotColor0ToolStripMenuItem,
            this.plotColor1ToolStripMenuItem,
            this.plotColor2ToolStripMenuItem,
            this.plotColor3ToolStripMenuItem,
            this.plotColor4ToolStripMenuItem,
            this.plotColor5ToolStripMenuItem});
            this.曲线图颜色ToolStripMenuItem.Name = "曲线图颜色ToolStripMenuItem";
            this.曲线图颜色ToolStripMenuItem.Text = "曲线图颜色";
            // 
            // plotColor0ToolStripMenuItem
            // 
            this.plotColor0ToolStripMenuItem.Name = "plotColor0ToolStripMenuItem";
            this.plotColor0ToolStripMenuItem.Text = "背景";
            this.plotColor0ToolStripMenuItem.Click += new EventHandler(this.plot_color_ToolStripMenuItem_Click);
            // 
            // plotColor1ToolStripMenuItem
            // 
            this.plotColor1ToolStripMenuItem.Name = "plotColor1ToolStripMenuItem";
            this.plotColor1ToolStripMenuItem.Text = "绘图区";
            this.plotColor1ToolStripMenuItem.Click += new EventHandler(this.plot_color_ToolStripMenuItem_Click);
            // 
            // plotColor2ToolStripMenuItem
            // 
            this.plotColor2ToolStripMenuItem.Name = "plotColor2ToolStripMenuItem";
            this.plotColor2ToolStripMenuItem.Text = "X轴网格";
            this.plotColor2ToolStripMenuItem.Click += new EventHandler(this.plot_color_ToolStripMenuItem_Click);
            // 
            // plotColor3ToolStripMenuItem
            // 
            this.plotColor3ToolStripMenuItem.Name = "plotColor3ToolStripMenuItem";
            this.plotColor3ToolStripMenuItem.Text = "Y轴网格";
            this.plotColor3ToolStripMenuItem.Click += new EventHandler(this.plot_color_ToolStripMenuItem_Click);
            // 
            // plotColor4ToolStripMenuItem
            // 
            this.plotColor4ToolStripMenuItem.Name = "plotColor4ToolStripMenuItem";
            this.plotColor4ToolStripMenuItem.Text = "X轴";
            this.plotColor4ToolStripMenuItem.Click += new EventHandler(this.plot_color_ToolStripMenuItem_Click);
            // 
            // plotColor5ToolStripMenuItem
            // 
            this.plotColor5ToolStripMenuItem.Name = "plotColor5ToolStripMenuItem";
            this.plotColor5ToolStripMenuItem.Text = "Y轴";
            this.plotColor5ToolStripMenuItem.Click += new EventHandler(this.plot_color_ToolStripMenuItem_Click);
            // 
            // 通道使能ToolStripMenuItem
            // 
            this.通道使能ToolStripMenuItem.Name = "通道使能ToolStripMenuItem";
            this.通道使能ToolStripMenuItem.Text = "通道使能";
            this.通道使能ToolStripMenuItem.Click += new EventHandler(this.通道使能ToolStripMenuItem_Click);
            // 
            // 通道自定义名称ToolStripMenuItem
            // 
            this.通道自定义名称ToolStripMenuItem.Name = "通道自定义名称ToolStripMenuItem";
            this.通道自定义名称ToolStripMenuItem.Text = "通道自定义名称";
            this.通道自定义名称ToolStripMenuItem.Click += new EventHandler(this.通道自定义名称ToolStripMenuItem_Click);
            // 
            // 分析ToolStripMenuItem
            // 
            this.分析ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.最值分析ToolStripMenuItem});
            this.分析ToolStripMenuItem.Name = "分析ToolStripMenuItem";
            this.分析ToolStripMenuItem.Text = "分析";
            // 
            // 最值分析ToolStripMenuItem
            // 
            this.最值分析ToolStripMenuItem.Name = "最值分析ToolStripMenuItem";
            this.最值分析ToolStripMenuItem.Text = "最值分析";
            this.最值分析ToolStripMenuItem.Click += new EventHandler(this.最值分析ToolStripMenuItem_Click);
            // 
            // 语言ToolStripMenuItem
            // 
            this.语言ToolStripMenuItem.Name = "语言ToolStripMenuItem";
            this.语言ToolStripMenuItem.Text = "语言";
            this.语言ToolStripMenuItem.Click += new EventHandler(this.语言ToolStripMenuItem_Click);
            // 
            // toolStripTextBox_FilePre, toolStripTextBox_Hour, toolStripTextBox_Com, toolStripTextBox_IP
            // 
            this.toolStripTextBox_FilePre.Name = "toolStripTextBox_FilePre";
            this.toolStripTextBox_FilePre.AutoSize = false;
            this.toolStripTextBox_FilePre.Size = new System.Drawing.Size(150, 23);
            this.toolStripTextBox_FilePre.KeyUp += new KeyEventHandler(this.toolStripTextBox_FilePre_KeyUp);
            this.toolStripTextBox_Hour.Name = "toolStripTextBox_Hour";
            this.toolStripTextBox_Hour.AutoSize = false;
            this.toolStripTextBox_Hour.Size = new System.Drawing.Size(150, 23);
            this.toolStripTextBox_Hour.KeyUp += new KeyEventHandler(this.toolStripTextBox_Hour_KeyUp);
            this.toolStripTextBox_Com.Name = "toolStripTextBox_Com";
            this.toolStripTextBox_Com.AutoSize = false;
            this.toolStripTextBox_Com.Size = new System.Drawing.Size(150, 23);
            this.toolStripTextBox_Com.KeyUp += new KeyEventHandler(this.toolStripTextBox_Com_KeyUp);
            this.toolStripTextBox_IP.Name = "toolStripTextBox_IP";
            this.toolStripTextBox_IP.AutoSize = false;
            this.toolStripTextBox_IP.Size = new System.Drawing.Size(150, 23);
            this.toolStripTextBox_IP.KeyUp += new KeyEventHandler(this.toolStripTextBox_IP_KeyUp);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripStatusLabel_Conn});
            this.statusStrip1.Location = new System.Drawing.Point(0, 778);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1200, 22);
            this.statusStrip1.TabIndex = 1;
            this.toolStripStatusLabel_Conn.Name = "toolStripStatusLabel_Conn";
            // 
            // dockPanel1
            // 
            this.dockPanel1.Dock = DockStyle.Fill;
            this.dockPanel1.Location = new System.Drawing.Point(0, 25);
            this.dockPanel1.Name = "dockPanel1";
            this.dockPanel1.Size = new System.Drawing.Size(1200, 753);
            this.dockPanel1.TabIndex = 2;
            // 
            // timer_status
            // 
            this.timer_status.Enabled = true;
            this.timer_status.Interval = 1000;
            this.timer_status.Tick += new EventHandler(this.timer_status_Tick);
            // 
            // Main
            // 
            this.ClientSize = new System.Drawing.Size(1200, 800);
            this.Controls.Add(this.dockPanel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Main";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "TempPatrol";
            this.FormClosing += new FormClosingEventHandler(this.Main_FormClosing);
            this.Load += new EventHandler(this.Main_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
