/*
 * Dialog for choosing which chart channels are enabled and which curve color each one uses, shown
 * 32 channels at a time on one fixed set of 32 checkbox and color-button rows. On load it copies
 * the enable flags and colors from GlobalVar.chart_para into working arrays. The Next button saves
 * the visible page into those arrays and loads the following page into the same controls. OK saves
 * the visible page, writes every channel back to chart_para, caps how many stay enabled and calls
 * GlobalVar.chart_para_update. The field color_page links controls to arrays: row i on page p maps
 * to array index p*32+i-1.
 */
namespace TempPatrol
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Controls are looked up by name with Controls.Find, so renaming any checkBox_chnN or
    /// btn_color_chnNN control breaks Load, the color click handler, Next and OK.
    /// </summary>
    public class chnEn : Form
    {
        /// <summary>
        /// Four group boxes each hold eight channel rows plus one group checkbox that toggles those
        /// eight; the same 32 rows are reused for every page.
        /// </summary>
        private GroupBox groupBox_color1;
        private CheckBox checkBox1_8;
        private Button btn_color_chn08;
        private CheckBox checkBox_chn8;
        private Button btn_color_chn07;
        private CheckBox checkBox_chn7;
        private Button btn_color_chn06;
        private CheckBox checkBox_chn6;
        private Button btn_color_chn05;
        private CheckBox checkBox_chn5;
        private Button btn_color_chn04;
        private CheckBox checkBox_chn4;
        private Button btn_color_chn03;
        private CheckBox checkBox_chn3;
        private Button btn_color_chn02;
        private CheckBox checkBox_chn2;
        private Button btn_color_chn01;
        private CheckBox checkBox_chn1;
        private Button btn_color_next;
        private Button button_color_cancle;
        private Button button_color_ok;

        private GroupBox groupBox_color4;
        private CheckBox checkBox25_32;
        private Button btn_color_chn32;
        private CheckBox checkBox_chn32;
        private Button btn_color_chn31;
        private CheckBox checkBox_chn31;
        private Button btn_color_chn30;
        private CheckBox checkBox_chn30;
        private Button btn_color_chn29;
        private CheckBox checkBox_chn29;
        private Button btn_color_chn28;
        private CheckBox checkBox_chn28;
        private Button btn_color_chn27;
        private CheckBox checkBox_chn27;
        private Button btn_color_chn26;
        private CheckBox checkBox_chn26;
        private Button btn_color_chn25;
        private CheckBox checkBox_chn25;

        private GroupBox groupBox_color3;
        private CheckBox checkBox17_24;
        private Button btn_color_chn24;
        private CheckBox checkBox_chn24;
        private Button btn_color_chn23;
        private CheckBox checkBox_chn23;
        private Button btn_color_chn22;
        private CheckBox checkBox_chn22;
        private Button btn_color_chn21;
        private CheckBox checkBox_chn21;
        private Button btn_color_chn20;
        private CheckBox checkBox_chn20;
        private Button btn_color_chn19;
        private CheckBox checkBox_chn19;
        private Button btn_color_chn18;
        private CheckBox checkBox_chn18;
        private Button btn_color_chn17;
        private CheckBox checkBox_chn17;

        private GroupBox groupBox_color2;
        private CheckBox checkBox9_16;
        private Button btn_color_chn16;
        private CheckBox checkBox_chn16;
        private Button btn_color_chn15;
        private CheckBox checkBox_chn15;
        private Button btn_color_chn14;
        private CheckBox checkBox_chn14;
        private Button btn_color_chn13;
        private CheckBox checkBox_chn13;
        private Button btn_color_chn12;
        private CheckBox checkBox_chn12;
        private Button btn_color_chn11;
        private CheckBox checkBox_chn11;
        private Button btn_color_chn10;
        private CheckBox checkBox_chn10;
        private Button btn_color_chn09;
        private CheckBox checkBox_chn9;

        /// <summary>
        /// Working copy of each channel's enable flag, sized for all channels rather than one page;
        /// it reaches chart_para only when OK is clicked.
        /// </summary>
        private bool[] check_box_val = new bool[GlobalVar.Patrol_Max_Chn];
        /// <summary>
        /// Working copy of each channel's curve color, indexed the same way as check_box_val.
        /// </summary>
        private Color[] chn_color_val = new Color[GlobalVar.Patrol_Max_Chn];
        /// <summary>
        /// Zero-based page now on screen; it shows channels color_page*32+1 to color_page*32+32.
        /// </summary>
        private int color_page = 0;

        private IContainer components = null;

        public chnEn()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs when the form loads, while color_page is still 0, so the rows show channels 1 to
        /// 32.
        /// </summary>
        private void chnEn_Load(object sender, EventArgs e)
        {
            int i = 0;
            // False selects the English labels; the designer texts are Chinese, so nothing is
            // relabeled when it is true.
            if (GlobalVar.language == false)
            {
                this.Text = "Channel Enable Setup";
                this.button_color_ok.Text = "OK";
                this.button_color_cancle.Text = "Cancel";
                for (i = 1; i <= 32; i++)
                {
                    string tmp = "checkBox_chn" + i.ToString();
                    string chn_sta = "Chn" + i.ToString();
                    ((CheckBox)this.Controls.Find(tmp, true)[0]).Text = chn_sta;
                }
                this.btn_color_next.Text = "Next";
                this.checkBox1_8.Text = "1-8 ALL";
                this.checkBox9_16.Text = "9-16 ALL";
                this.checkBox17_24.Text = "17-24 ALL";
                this.checkBox25_32.Text = "25-32 ALL";
            }

            // Fills the working arrays for every channel, not only page 0, so that Next can load
            // later pages from them.
            for (i = 0; i < GlobalVar.Patrol_Max_Chn; i++)
            {
                this.chn_color_val[i] = GlobalVar.chart_para.curve_color[i];
                this.check_box_val[i] = GlobalVar.chart_para.curve_en[i];
            }

            // Only the first 32 entries are shown here, matching page 0.
            for (i = 0; i < 32; i++)
            {
                string tmp = "btn_color_chn" + (i + 1).ToString("d2");//"d2" 表示补零到两位的十进制
                Control[] ctls = this.Controls.Find(tmp, true);
                if (ctls.Length > 0)
                {
                    Button btn_color = (Button)ctls[0];
                    btn_color.BackColor = GlobalVar.chart_para.curve_color[i];
                    // Removing before adding leaves exactly one subscription per button.
                    // btn_color_chn01 already gets this handler in InitializeComponent, and a
                    // plain += would make its color dialog open twice.
                    btn_color.Click -= new EventHandler(this.btn_color_chn01_Click);
                    btn_color.Click += new EventHandler(this.btn_color_chn01_Click);
                }
                tmp = "checkBox_chn" + (i + 1).ToString();
                ctls = this.Controls.Find(tmp, true);
                if (ctls.Length > 0)
                {
                    ((CheckBox)ctls[0]).Checked = GlobalVar.chart_para.curve_en[i];
                }
            }
        }

        /// <summary>
        /// Shared click handler for all 32 color buttons; it works out which row was clicked from
        /// the sender's name.
        /// </summary>
        private void btn_color_chn01_Click(object sender, EventArgs e)
        {
            ColorDialog color_dlg = new ColorDialog();            
            // The dialog is shown before the name is parsed; if it is cancelled, neither the
            // button nor the array changes.
            DialogResult result = color_dlg.ShowDialog();
            int chn = 0;
            // Indexes 13 and 14 are the two digits after the 13-character prefix btn_color_chn,
            // which is why Load and InitializeComponent use two-digit names.
            char[] chn_index = ((Button)sender).Name.ToArray();
            chn = chn_index[13] - 0x30; //字符转换ASC码
            chn *= 10;
            // Example: btn_color_chn07 gives 0*10+7 = 7.
            chn += chn_index[14] - 0x30;
            if (result == DialogResult.OK)
            {
                Color color = color_dlg.Color;
                ((Button)sender).BackColor = color;
                // The row is offset by the page: row 7 on page 1 lands at index 6+32 = 38, which
                // is channel 39. The button color is set as well, because Next and OK read colors
                // back from BackColor.
                this.chn_color_val[chn - 1 + this.color_page * 32] = color;
            }
            color_dlg.Dispose();
        }

        /// <summary>
        /// Commits the dialog. The visible page exists only in the controls until it is saved, so
        /// it is copied into the arrays first.
        /// </summary>
        private void button_color_ok_Click(object sender, EventArgs e)
        {
            int num_en = 0;
            int i = 1;
            for (i = 1; i <= 32; i++)
            {
                string tmp = "checkBox_chn" + i.ToString();
                string chn_sta1 = "btn_color_chn" + i.ToString("00");
                this.check_box_val[this.color_page * 32 + i - 1] = ((CheckBox)this.Controls.Find(tmp, true)[0]).Checked;
                ((CheckBox)this.Controls.Find(tmp, true)[0]).Checked = this.check_box_val[this.color_page * 32 + i - 1];
                // Colors come from each button's BackColor, which the color handler keeps current.
                this.chn_color_val[this.color_page * 32 + i - 1] = ((Button)this.Controls.Find(chn_sta1, true)[0]).BackColor;
            }

            // num_en counts every enabled channel, including those past the limit. Once it exceeds
            // maxCurveCnt, the current channel and each later enabled one is turned off, so only
            // the first maxCurveCnt enabled channels, in channel order, stay on. Example: with a
            // limit of 80 and 85 channels enabled, the 81st to 85th are cleared and num_en ends at
            // 85.
            for (i = 0; i < GlobalVar.Patrol_Max_Chn; i++)
            {
                GlobalVar.chart_para.curve_en[i] = this.check_box_val[i];
                GlobalVar.chart_para.curve_color[i] = this.chn_color_val[i];
                if (GlobalVar.chart_para.curve_en[i])
                    num_en++;
                if (num_en > GlobalVar.maxCurveCnt)
                    GlobalVar.chart_para.curve_en[i] = false;
            }
            // num_en holds the count before capping, so the warning appears whenever more than
            // maxCurveCnt channels were chosen.
            if (num_en > GlobalVar.maxCurveCnt)
            {
                if (GlobalVar.language)
                    MessageBox.Show("请注意:使能超过80通道，只能显示前面80通道", " 警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                    MessageBox.Show("Note: When more than 80 channels are enabled, only the first 80 channels will be displayed.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (num_en == 0)  //如果为0 ，强制打开通道1
            {
                // Only chart_para is changed here; the working array and checkbox are left as they
                // were, since the form closes right after.
                GlobalVar.chart_para.curve_en[0] = true;
            }
            // Called only after the cap and the channel-1 rule are applied, so it is given the
            // final flags and colors.
            GlobalVar.chart_para_update();

            // Setting DialogResult lets a caller using ShowDialog tell OK from Cancel.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// The switch picks next_page and relabels the four group checkboxes, then the loop saves
        /// the visible page and loads the new one. The group checkboxes keep their checked state
        /// across pages; only their text changes.
        /// </summary>
        private void btn_color_next_Click(object sender, EventArgs e)
        {
            int i;
            int next_page = 0;
            int chn_start = 0;      
            switch (this.color_page)
            {
                // Pages run 0,1,2 up to 7 and then back to 0, except that with exactly 64 channels
                // the cycle is 0,1,0. For each page reached, the arrays must hold (page+1)*32
                // entries.
                case 0:
                    next_page = 1;

                    if (GlobalVar.language == false)
                    { 
                        this.checkBox1_8.Text = "33-40 ALL";
                        this.checkBox9_16.Text = "41-48 ALL";
                        this.checkBox17_24.Text = "49-56 ALL";
                        this.checkBox25_32.Text = "57-64 ALL";
                    }
                    else
                    { 
                        this.checkBox1_8.Text = "33-40全选";
                        this.checkBox9_16.Text = "41-48全选";
                        this.checkBox17_24.Text = "49-56全选";
                        this.checkBox25_32.Text = "57-64全选";
                    }
                    break;

                case 1:
                    // Exactly 64 channels means two pages, so page 1 wraps back to page 0.
                    if (GlobalVar.Patrol_Max_Chn == 64)
                    {
                        next_page = 0;
                        if (GlobalVar.language == false)
                        { 
                            this.checkBox1_8.Text = "1-8 ALL";
                            this.checkBox9_16.Text = "9-16 ALL";
                            this.checkBox17_24.Text = "17-24 ALL";
                            this.checkBox25_32.Text = "25-32 ALL";
                        }
                        else
                        { 
                            this.checkBox1_8.Text = "1-8全选";
                            this.checkBox9_16.Text = "9-16全选";
                            this.checkBox17_24.Text = "17-24全选";
                            this.checkBox25_32.Text = "25-32全选";
                        }
                    }
                    else
                    {
                        next_page = 2;
                        if (GlobalVar.language == false)
                        { 
                            this.checkBox1_8.Text = "65-72 ALL";
                            this.checkBox9_16.Text = "73-80 ALL";
                            this.checkBox17_24.Text = "81-88 ALL";
                            this.checkBox25_32.Text = "89-96 ALL";
                        }
                        else
                        { 
                            this.checkBox1_8.Text = "65-72全选";
                            this.checkBox9_16.Text = "73-80全选";
                            this.checkBox17_24.Text = "81-88全选";
                            this.checkBox25_32.Text = "89-96全选";
                        }
                    }
                    break;

                case 2:
                    next_page = 3;
                    if (GlobalVar.language == false)
                    { 
                        this.checkBox1_8.Text = "97-104 ALL";
                        this.checkBox9_16.Text = "105-112 ALL";
                        this.checkBox17_24.Text = "113-120 ALL";
                        this.checkBox25_32.Text = "121-128 ALL";
                    }
                    else
                    { 
                        this.checkBox1_8.Text = "97-104全选";
                        this.checkBox9_16.Text = "105-112全选";
                        this.checkBox17_24.Text = "113-120全选";
                        this.checkBox25_32.Text = "121-128全选";
                    }
                    break;

                // Pages 4 to 7 compute their labels. Example: from page 3, next_page is 4 and
                // chn_start is 4*32+1 = 129, giving 129-136, 137-144, 145-152 and 153-160.
                case 3:
                case 4:
                case 5:
                case 6:
                    next_page = this.color_page + 1;
                    chn_start = next_page * 32 + 1;

                    if (GlobalVar.language == false)
                    {
                        this.checkBox1_8.Text = chn_start.ToString() + "-" + (chn_start + 7).ToString() + " ALL";
                        chn_start += 8;
                        this.checkBox9_16.Text = chn_start.ToString() + "-" + (chn_start + 7).ToString() + " ALL";
                        chn_start += 8;
                        this.checkBox17_24.Text = chn_start.ToString() + "-" + (chn_start + 7).ToString() + " ALL";
                        chn_start += 8;
                        this.checkBox25_32.Text = chn_start.ToString() + "-" + (chn_start + 7).ToString() + " ALL";
                    }
                    else
                    {
                        this.checkBox1_8.Text = chn_start.ToString() + "-" + (chn_start + 7).ToString() + " 全选";
                        chn_start += 8;
                        this.checkBox9_16.Text = chn_start.ToString() + "-" + (chn_start + 7).ToString() + " 全选";
                        chn_start += 8;
                        this.checkBox17_24.Text = chn_start.ToString() + "-" + (chn_start + 7).ToString() + " 全选";
                        chn_start += 8;
                        this.checkBox25_32.Text = chn_start.ToString() + "-" + (chn_start + 7).ToString() + " 全选";
                    }
                    break;

                case 7:
                    next_page = 0;
                    if (GlobalVar.language == false)
                    {
                        this.checkBox1_8.Text = "1-8 ALL";
                        this.checkBox9_16.Text = "9-16 ALL";
                        this.checkBox17_24.Text = "17-24 ALL";
                        this.checkBox25_32.Text = "25-32 ALL";
                    }
                    else
                    { 
                        this.checkBox1_8.Text = "1-8全选";
                        this.checkBox9_16.Text = "9-16全选";
                        this.checkBox17_24.Text = "17-24全选";
                        this.checkBox25_32.Text = "25-32全选";
                    }
                    break;

                // Any other page returns to 0 without relabeling the group checkboxes.
                default:
                    next_page = 0;
                    break;
            }

            string chn_sta ;
            string chn_sta1;
            // For each row, the current values are saved under the old color_page before the same
            // control is overwritten with the next page's values. Swapping that order would lose
            // the user's edits on the visible page.
            for (i = 1; i <= 32; i++)
            {
                chn_sta = "checkBox_chn" + i.ToString();
                chn_sta1 = "btn_color_chn" + i.ToString("00");
                this.check_box_val[this.color_page * 32 + i - 1] = ((CheckBox)this.Controls.Find(chn_sta, true)[0]).Checked;
                this.chn_color_val[this.color_page * 32 + i - 1] = ((Button)this.Controls.Find(chn_sta1, true)[0]).BackColor;

                ((CheckBox)this.Controls.Find(chn_sta, true)[0]).Checked = this.check_box_val[next_page * 32 + i - 1];
                // Each row is relabeled with its absolute channel number next_page*32+i; for
                // example, row 1 on page 2 shows channel 65.
                if (GlobalVar.language == false)
                {
                    ((CheckBox)this.Controls.Find(chn_sta, true)[0]).Text = "Chn" + (next_page * 32 + i).ToString();
                }
                else
                    ((CheckBox)this.Controls.Find(chn_sta, true)[0]).Text = "通道" + (next_page * 32 + i).ToString();

                ((Button)this.Controls.Find(chn_sta1, true)[0]).BackColor = this.chn_color_val[next_page * 32 + i - 1];
            }
            // Updated only after the loop, because the loop's save step indexes by the old page.
            this.color_page = next_page;
        }

        /// <summary>
        /// Copies the group checkbox onto rows 1 to 8 of the visible page. CheckedChanged fires
        /// only on a change, so ticking it checks all eight and unticking it clears all eight,
        /// overriding any single choices. Ticking a row does not update the group checkbox.
        /// </summary>
        private void checkBox1_8_CheckedChanged(object sender, EventArgs e)
        {
            this.checkBox_chn1.Checked = this.checkBox1_8.Checked;
            this.checkBox_chn2.Checked = this.checkBox1_8.Checked;
            this.checkBox_chn3.Checked = this.checkBox1_8.Checked;
            this.checkBox_chn4.Checked = this.checkBox1_8.Checked;
            this.checkBox_chn5.Checked = this.checkBox1_8.Checked;
            this.checkBox_chn6.Checked = this.checkBox1_8.Checked;
            this.checkBox_chn7.Checked = this.checkBox1_8.Checked;
            this.checkBox_chn8.Checked = this.checkBox1_8.Checked;
        }

        /// <summary>
        /// Same as checkBox1_8_CheckedChanged, for rows 9 to 16.
        /// </summary>
        private void checkBox9_16_CheckedChanged(object sender, EventArgs e)
        {
            this.checkBox_chn9.Checked = this.checkBox9_16.Checked;
            this.checkBox_chn10.Checked = this.checkBox9_16.Checked;
            this.checkBox_chn11.Checked = this.checkBox9_16.Checked;
            this.checkBox_chn12.Checked = this.checkBox9_16.Checked;
            this.checkBox_chn13.Checked = this.checkBox9_16.Checked;
            this.checkBox_chn14.Checked = this.checkBox9_16.Checked;
            this.checkBox_chn15.Checked = this.checkBox9_16.Checked;
            this.checkBox_chn16.Checked = this.checkBox9_16.Checked;
        }

        /// <summary>
        /// Same as checkBox1_8_CheckedChanged, for rows 17 to 24.
        /// </summary>
        private void checkBox17_24_CheckedChanged(object sender, EventArgs e)
        {
            this.checkBox_chn17.Checked = this.checkBox17_24.Checked;
            this.checkBox_chn18.Checked = this.checkBox17_24.Checked;
            this.checkBox_chn19.Checked = this.checkBox17_24.Checked;
            this.checkBox_chn20.Checked = this.checkBox17_24.Checked;
            this.checkBox_chn21.Checked = this.checkBox17_24.Checked;
            this.checkBox_chn22.Checked = this.checkBox17_24.Checked;
            this.checkBox_chn23.Checked = this.checkBox17_24.Checked;
            this.checkBox_chn24.Checked = this.checkBox17_24.Checked;
        }

        /// <summary>
        /// Same as checkBox1_8_CheckedChanged, for rows 25 to 32.
        /// </summary>
        private void checkBox25_32_CheckedChanged(object sender, EventArgs e)
        {
            this.checkBox_chn25.Checked = this.checkBox25_32.Checked;
            this.checkBox_chn26.Checked = this.checkBox25_32.Checked;
            this.checkBox_chn27.Checked = this.checkBox25_32.Checked;
            this.checkBox_chn28.Checked = this.checkBox25_32.Checked;
            this.checkBox_chn29.Checked = this.checkBox25_32.Checked;
            this.checkBox_chn30.Checked = this.checkBox25_32.Checked;
            this.checkBox_chn31.Checked = this.checkBox25_32.Checked;
            this.checkBox_chn32.Checked = this.checkBox25_32.Checked;
        }

        /// <summary>
        /// Closes without writing anything, so chart_para keeps its values and the working arrays
        /// are discarded with the form.
        /// </summary>
        private void button_color_cancle_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// components is never assigned in this class and stays null, so only the base disposal
        /// does any work.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out four group boxes of eight rows side by side, with OK, Cancel and Next along the
        /// top. The colors and Chinese texts set here are replaced in Load. Only btn_color_chn01
        /// gets its Click handler here; the other color buttons are wired in Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox_color1 = new GroupBox();
            this.checkBox1_8 = new CheckBox();
            this.btn_color_chn08 = new Button();
            this.checkBox_chn8 = new CheckBox();
            this.btn_color_chn07 = new Button();
            this.checkBox_chn7 = new CheckBox();
            this.btn_color_chn06 = new Button();
            this.checkBox_chn6 = new CheckBox();
            this.btn_color_chn05 = new Button();
            this.checkBox_chn5 = new CheckBox();
            this.btn_color_chn04 = new Button();
            this.checkBox_chn4 = new CheckBox();
            this.btn_color_chn03 = new Button();
            this.checkBox_chn3 = new CheckBox();
            this.btn_color_chn02 = new Button();
            this.checkBox_chn2 = new CheckBox();
            this.btn_color_chn01 = new Button();
            this.checkBox_chn1 = new CheckBox();
            this.btn_color_next = new Button();
            this.button_color_cancle = new Button();
            this.button_color_ok = new Button();
            this.groupBox_color4 = new GroupBox();
            this.checkBox25_32 = new CheckBox();
            this.btn_color_chn32 = new Button();
            this.checkBox_chn32 = new CheckBox();
            this.btn_color_chn31 = new Button();
            this.checkBox_chn31 = new CheckBox();
            this.btn_color_chn30 = new Button();
            this.checkBox_chn30 = new CheckBox();
            this.btn_color_chn29 = new Button();
            this.checkBox_chn29 = new CheckBox();
            this.btn_color_chn28 = new Button();
            this.checkBox_chn28 = new CheckBox();
            this.btn_color_chn27 = new Button();
            this.checkBox_chn27 = new CheckBox();
            this.btn_color_chn26 = new Button();
            this.checkBox_chn26 = new CheckBox();
            this.btn_color_chn25 = new Button();
            this.checkBox_chn25 = new CheckBox();
            this.groupBox_color3 = new GroupBox();
            this.checkBox17_24 = new CheckBox();
            this.btn_color_chn24 = new Button();
            this.checkBox_chn24 = new CheckBox();
            this.btn_color_chn23 = new Button();
            this.checkBox_chn23 = new CheckBox();
            this.btn_color_chn22 = new Button();
            this.checkBox_chn22 = new CheckBox();
            this.btn_color_chn21 = new Button();
            this.checkBox_chn21 = new CheckBox();
            this.btn_color_chn20 = new Button();
            this.checkBox_chn20 = new CheckBox();
            this.btn_color_chn19 = new Button();
            this.checkBox_chn19 = new CheckBox();
            this.btn_color_chn18 = new Button();
            this.checkBox_chn18 = new CheckBox();
            this.btn_color_chn17 = new Button();
            this.checkBox_chn17 = new CheckBox();
            this.groupBox_color2 = new GroupBox();
            this.checkBox9_16 = new CheckBox();
            this.btn_color_chn16 = new Button();
            this.checkBox_chn16 = new CheckBox();
            this.btn_color_chn15 = new Button();
            this.checkBox_chn15 = new CheckBox();
            this.btn_color_chn14 = new Button();
            this.checkBox_chn14 = new CheckBox();
            this.btn_color_chn13 = new Button();
            this.checkBox_chn13 = new CheckBox();
            this.btn_color_chn12 = new Button();
            this.checkBox_chn12 = new CheckBox();
            this.btn_color_chn11 = new Button();
            this.checkBox_chn11 = new CheckBox();
            this.btn_color_chn10 = new Button();
            this.checkBox_chn10 = new CheckBox();
            this.btn_color_chn09 = new Button();
            this.checkBox_chn9 = new CheckBox();
            this.groupBox_color1.SuspendLayout();
            this.groupBox_color4.SuspendLayout();
            this.groupBox_color3.SuspendLayout();
            this.groupBox_color2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox_color1
            // 
            this.groupBox_color1.Controls.Add(this.checkBox1_8);
            this.groupBox_color1.Controls.Add(this.btn_color_chn08);
            this.groupBox_color1.Controls.Add(this.checkBox_chn8);
            this.groupBox_color1.Controls.Add(this.btn_color_chn07);
            this.groupBox_color1.Controls.Add(this.checkBox_chn7);
            this.groupBox_color1.Controls.Add(this.btn_color_chn06);
            this.groupBox_color1.Controls.Add(this.checkBox_chn6);
            this.groupBox_color1.Controls.Add(this.btn_color_chn05);
            this.groupBox_color1.Controls.Add(this.checkBox_chn5);
            this.groupBox_color1.Controls.Add(this.btn_color_chn04);
            this.groupBox_color1.Controls.Add(this.checkBox_chn4);
            this.groupBox_color1.Controls.Add(this.btn_color_chn03);
            this.groupBox_color1.Controls.Add(this.checkBox_chn3);
            this.groupBox_color1.Controls.Add(this.btn_color_chn02);
            this.groupBox_color1.Controls.Add(this.checkBox_chn2);
            this.groupBox_color1.Controls.Add(this.btn_color_chn01);
            this.groupBox_color1.Controls.Add(this.checkBox_chn1);
            this.groupBox_color1.Location = new Point(13, 63);
            this.groupBox_color1.Margin = new Padding(4);
            this.groupBox_color1.Name = "groupBox_color1";
            this.groupBox_color1.Padding = new Padding(4);
            this.groupBox_color1.Size = new Size(215, 366);
            this.groupBox_color1.TabIndex = 3;
            this.groupBox_color1.TabStop = false;
            // 
            // checkBox1_8
            // 
            this.checkBox1_8.AutoSize = true;
            this.checkBox1_8.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox1_8.Location = new Point(33, 320);
            this.checkBox1_8.Margin = new Padding(4);
            this.checkBox1_8.Name = "checkBox1_8";
            this.checkBox1_8.Size = new Size(101, 24);
            this.checkBox1_8.TabIndex = 14;
            this.checkBox1_8.Text = "1-8全选";
            this.checkBox1_8.UseVisualStyleBackColor = true;
            this.checkBox1_8.CheckedChanged += new EventHandler(this.checkBox1_8_CheckedChanged);
            // 
            // btn_color_chn08
            // 
            this.btn_color_chn08.BackColor = Color.Red;
            this.btn_color_chn08.Location = new Point(136, 279);
            this.btn_color_chn08.Margin = new Padding(4);
            this.btn_color_chn08.Name = "btn_color_chn08";
            this.btn_color_chn08.Size = new Size(36, 29);
            this.btn_color_chn08.TabIndex = 12;
            this.btn_color_chn08.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn8
            // 
            this.checkBox_chn8.AutoSize = true;
            this.checkBox_chn8.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn8.Location = new Point(33, 279);
            this.checkBox_chn8.Margin = new Padding(4);
            this.checkBox_chn8.Name = "checkBox_chn8";
            this.checkBox_chn8.Size = new Size(101, 24);
            this.checkBox_chn8.TabIndex = 13;
            this.checkBox_chn8.Text = "通道8：";
            this.checkBox_chn8.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn07
            // 
            this.btn_color_chn07.BackColor = Color.Red;
            this.btn_color_chn07.Location = new Point(136, 242);
            this.btn_color_chn07.Margin = new Padding(4);
            this.btn_color_chn07.Name = "btn_color_chn07";
            this.btn_color_chn07.Size = new Size(36, 29);
            this.btn_color_chn07.TabIndex = 3;
            this.btn_color_chn07.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn7
            // 
            this.checkBox_chn7.AutoSize = true;
            this.checkBox_chn7.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn7.Location = new Point(33, 242);
            this.checkBox_chn7.Margin = new Padding(4);
            this.checkBox_chn7.Name = "checkBox_chn7";
            this.checkBox_chn7.Size = new Size(101, 24);
            this.checkBox_chn7.TabIndex = 4;
            this.checkBox_chn7.Text = "通道7：";
            this.checkBox_chn7.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn06
            // 
            this.btn_color_chn06.BackColor = Color.Red;
            this.btn_color_chn06.Location = new Point(136, 206);
            this.btn_color_chn06.Margin = new Padding(4);
            this.btn_color_chn06.Name = "btn_color_chn06";
            this.btn_color_chn06.Size = new Size(36, 29);
            this.btn_color_chn06.TabIndex = 10;
            this.btn_color_chn06.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn6
            // 
            this.checkBox_chn6.AutoSize = true;
            this.checkBox_chn6.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn6.Location = new Point(33, 206);
            this.checkBox_chn6.Margin = new Padding(4);
            this.checkBox_chn6.Name = "checkBox_chn6";
            this.checkBox_chn6.Size = new Size(101, 24);
            this.checkBox_chn6.TabIndex = 11;
            this.checkBox_chn6.Text = "通道6：";
            this.checkBox_chn6.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn05
            // 
            this.btn_color_chn05.BackColor = Color.DarkSalmon;
            this.btn_color_chn05.Location = new Point(136, 170);
            this.btn_color_chn05.Margin = new Padding(4);
            this.btn_color_chn05.Name = "btn_color_chn05";
            this.btn_color_chn05.Size = new Size(36, 29);
            this.btn_color_chn05.TabIndex = 8;
            this.btn_color_chn05.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn5
            // 
            this.checkBox_chn5.AutoSize = true;
            this.checkBox_chn5.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn5.Location = new Point(33, 170);
            this.checkBox_chn5.Margin = new Padding(4);
            this.checkBox_chn5.Name = "checkBox_chn5";
            this.checkBox_chn5.Size = new Size(101, 24);
            this.checkBox_chn5.TabIndex = 9;
            this.checkBox_chn5.Text = "通道5：";
            this.checkBox_chn5.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn04
            // 
            this.btn_color_chn04.BackColor = Color.Red;
            this.btn_color_chn04.Location = new Point(136, 134);
            this.btn_color_chn04.Margin = new Padding(4);
            this.btn_color_chn04.Name = "btn_color_chn04";
            this.btn_color_chn04.Size = new Size(36, 29);
            this.btn_color_chn04.TabIndex = 6;
            this.btn_color_chn04.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn4
            // 
            this.checkBox_chn4.AutoSize = true;
            this.checkBox_chn4.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn4.Location = new Point(33, 134);
            this.checkBox_chn4.Margin = new Padding(4);
            this.checkBox_chn4.Name = "checkBox_chn4";
            this.checkBox_chn4.Size = new Size(101, 24);
            this.checkBox_chn4.TabIndex = 7;
            this.checkBox_chn4.Text = "通道4：";
            this.checkBox_chn4.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn03
            // 
            this.btn_color_chn03.BackColor = Color.Tomato;
            this.btn_color_chn03.Location = new Point(136, 98);
            this.btn_color_chn03.Margin = new Padding(4);
            this.btn_color_chn03.Name = "btn_color_chn03";
            this.btn_color_chn03.Size = new Size(36, 29);
            this.btn_color_chn03.TabIndex = 4;
            this.btn_color_chn03.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn3
            // 
            this.checkBox_chn3.AutoSize = true;
            this.checkBox_chn3.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn3.Location = new Point(33, 98);
            this.checkBox_chn3.Margin = new Padding(4);
            this.checkBox_chn3.Name = "checkBox_chn3";
            this.checkBox_chn3.Size = new Size(101, 24);
            this.checkBox_chn3.TabIndex = 5;
            this.checkBox_chn3.Text = "通道3：";
            this.checkBox_chn3.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn02
            // 
            this.btn_color_chn02.BackColor = Color.Peru;
            this.btn_color_chn02.Location = new Point(136, 61);
            this.btn_color_chn02.Margin = new Padding(4);
            this.btn_color_chn02.Name = "btn_color_chn02";
            this.btn_color_chn02.Size = new Size(36, 29);
            this.btn_color_chn02.TabIndex = 2;
            this.btn_color_chn02.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn2
            // 
            this.checkBox_chn2.AutoSize = true;
            this.checkBox_chn2.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn2.Location = new Point(33, 61);
            this.checkBox_chn2.Margin = new Padding(4);
            this.checkBox_chn2.Name = "checkBox_chn2";
            this.checkBox_chn2.Size = new Size(101, 24);
            this.checkBox_chn2.TabIndex = 3;
            this.checkBox_chn2.Text = "通道2：";
            this.checkBox_chn2.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn01
            // 
            this.btn_color_chn01.BackColor = Color.Red;
            this.btn_color_chn01.Location = new Point(136, 25);
            this.btn_color_chn01.Margin = new Padding(4);
            this.btn_color_chn01.Name = "btn_color_chn01";
            this.btn_color_chn01.Size = new Size(36, 29);
            this.btn_color_chn01.TabIndex = 0;
            this.btn_color_chn01.UseVisualStyleBackColor = false;
            this.btn_color_chn01.Click += new EventHandler(this.btn_color_chn01_Click);
            // 
            // checkBox_chn1
            // 
            this.checkBox_chn1.AutoSize = true;
            this.checkBox_chn1.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn1.Location = new Point(33, 25);
            this.checkBox_chn1.Margin = new Padding(4);
            this.checkBox_chn1.Name = "checkBox_chn1";
            this.checkBox_chn1.Size = new Size(101, 24);
            this.checkBox_chn1.TabIndex = 1;
            this.checkBox_chn1.Text = "通道1：";
            this.checkBox_chn1.UseVisualStyleBackColor = true;
            // 
            // btn_color_next
            // 
            this.btn_color_next.Location = new Point(276, 26);
            this.btn_color_next.Margin = new Padding(4);
            this.btn_color_next.Name = "btn_color_next";
            this.btn_color_next.Size = new Size(100, 29);
            this.btn_color_next.TabIndex = 12;
            this.btn_color_next.Text = "下一页";
            this.btn_color_next.UseVisualStyleBackColor = true;
            this.btn_color_next.Click += new EventHandler(this.btn_color_next_Click);
            // 
            // button_color_cancle
            // 
            this.button_color_cancle.Location = new Point(151, 26);
            this.button_color_cancle.Margin = new Padding(4);
            this.button_color_cancle.Name = "button_color_cancle";
            this.button_color_cancle.Size = new Size(100, 29);
            this.button_color_cancle.TabIndex = 13;
            this.button_color_cancle.Text = "取消";
            this.button_color_cancle.UseVisualStyleBackColor = true;
            this.button_color_cancle.Click += new EventHandler(this.button_color_cancle_Click);
            // 
            // button_color_ok
            // 
            this.button_color_ok.Location = new Point(28, 26);
            this.button_color_ok.Margin = new Padding(4);
            this.button_color_ok.Name = "button_color_ok";
            this.button_color_ok.Size = new Size(100, 29);
            this.button_color_ok.TabIndex = 11;
            this.button_color_ok.Text = "确定";
            this.button_color_ok.UseVisualStyleBackColor = true;
            this.button_color_ok.Click += new EventHandler(this.button_color_ok_Click);
            // 
            // groupBox_color4
            // 
            this.groupBox_color4.Controls.Add(this.checkBox25_32);
            this.groupBox_color4.Controls.Add(this.btn_color_chn32);
            this.groupBox_color4.Controls.Add(this.checkBox_chn32);
            this.groupBox_color4.Controls.Add(this.btn_color_chn31);
            this.groupBox_color4.Controls.Add(this.checkBox_chn31);
            this.groupBox_color4.Controls.Add(this.btn_color_chn30);
            this.groupBox_color4.Controls.Add(this.checkBox_chn30);
            this.groupBox_color4.Controls.Add(this.btn_color_chn29);
            this.groupBox_color4.Controls.Add(this.checkBox_chn29);
            this.groupBox_color4.Controls.Add(this.btn_color_chn28);
            this.groupBox_color4.Controls.Add(this.checkBox_chn28);
            this.groupBox_color4.Controls.Add(this.btn_color_chn27);
            this.groupBox_color4.Controls.Add(this.checkBox_chn27);
            this.groupBox_color4.Controls.Add(this.btn_color_chn26);
            this.groupBox_color4.Controls.Add(this.checkBox_chn26);
            this.groupBox_color4.Controls.Add(this.btn_color_chn25);
            this.groupBox_color4.Controls.Add(this.checkBox_chn25);
            this.groupBox_color4.Location = new Point(796, 63);
            this.groupBox_color4.Margin = new Padding(4);
            this.groupBox_color4.Name = "groupBox_color4";
            this.groupBox_color4.Padding = new Padding(4);
            this.groupBox_color4.Size = new Size(215, 366);
            this.groupBox_color4.TabIndex = 10;
            this.groupBox_color4.TabStop = false;
            // 
            // checkBox25_32
            // 
            this.checkBox25_32.AutoSize = true;
            this.checkBox25_32.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox25_32.Location = new Point(33, 320);
            this.checkBox25_32.Margin = new Padding(4);
            this.checkBox25_32.Name = "checkBox25_32";
            this.checkBox25_32.Size = new Size(121, 24);
            this.checkBox25_32.TabIndex = 15;
            this.checkBox25_32.Text = "25-32全选";
            this.checkBox25_32.UseVisualStyleBackColor = true;
            this.checkBox25_32.CheckedChanged += new EventHandler(this.checkBox25_32_CheckedChanged);
            // 
            // btn_color_chn32
            // 
            this.btn_color_chn32.BackColor = Color.Red;
            this.btn_color_chn32.Location = new Point(136, 279);
            this.btn_color_chn32.Margin = new Padding(4);
            this.btn_color_chn32.Name = "btn_color_chn32";
            this.btn_color_chn32.Size = new Size(36, 29);
            this.btn_color_chn32.TabIndex = 12;
            this.btn_color_chn32.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn32
            // 
            this.checkBox_chn32.AutoSize = true;
            this.checkBox_chn32.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn32.Location = new Point(33, 279);
            this.checkBox_chn32.Margin = new Padding(4);
            this.checkBox_chn32.Name = "checkBox_chn32";
            this.checkBox_chn32.Size = new Size(111, 24);
            this.checkBox_chn32.TabIndex = 13;
            this.checkBox_chn32.Text = "通道32：";
            this.checkBox_chn32.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn31
            // 
            this.btn_color_chn31.BackColor = Color.Red;
            this.btn_color_chn31.Location = new Point(136, 242);
            this.btn_color_chn31.Margin = new Padding(4);
            this.btn_color_chn31.Name = "btn_color_chn31";
            this.btn_color_chn31.Size = new Size(36, 29);
            this.btn_color_chn31.TabIndex = 3;
            this.btn_color_chn31.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn31
            // 
            this.checkBox_chn31.AutoSize = true;
            this.checkBox_chn31.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn31.Location = new Point(33, 242);
            this.checkBox_chn31.Margin = new Padding(4);
            this.checkBox_chn31.Name = "checkBox_chn31";
            this.checkBox_chn31.Size = new Size(111, 24);
            this.checkBox_chn31.TabIndex = 4;
            this.checkBox_chn31.Text = "通道31：";
            this.checkBox_chn31.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn30
            // 
            this.btn_color_chn30.BackColor = Color.Red;
            this.btn_color_chn30.Location = new Point(136, 206);
            this.btn_color_chn30.Margin = new Padding(4);
            this.btn_color_chn30.Name = "btn_color_chn30";
            this.btn_color_chn30.Size = new Size(36, 29);
            this.btn_color_chn30.TabIndex = 10;
            this.btn_color_chn30.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn30
            // 
            this.checkBox_chn30.AutoSize = true;
            this.checkBox_chn30.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn30.Location = new Point(33, 206);
            this.checkBox_chn30.Margin = new Padding(4);
            this.checkBox_chn30.Name = "checkBox_chn30";
            this.checkBox_chn30.Size = new Size(111, 24);
            this.checkBox_chn30.TabIndex = 11;
            this.checkBox_chn30.Text = "通道30：";
            this.checkBox_chn30.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn29
            // 
            this.btn_color_chn29.BackColor = Color.Red;
            this.btn_color_chn29.Location = new Point(136, 170);
            this.btn_color_chn29.Margin = new Padding(4);
            this.btn_color_chn29.Name = "btn_color_chn29";
            this.btn_color_chn29.Size = new Size(36, 29);
            this.btn_color_chn29.TabIndex = 8;
            this.btn_color_chn29.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn29
            // 
            this.checkBox_chn29.AutoSize = true;
            this.checkBox_chn29.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn29.Location = new Point(33, 170);
            this.checkBox_chn29.Margin = new Padding(4);
            this.checkBox_chn29.Name = "checkBox_chn29";
            this.checkBox_chn29.Size = new Size(111, 24);
            this.checkBox_chn29.TabIndex = 9;
            this.checkBox_chn29.Text = "通道29：";
            this.checkBox_chn29.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn28
            // 
            this.btn_color_chn28.BackColor = Color.Red;
            this.btn_color_chn28.Location = new Point(136, 134);
            this.btn_color_chn28.Margin = new Padding(4);
            this.btn_color_chn28.Name = "btn_color_chn28";
            this.btn_color_chn28.Size = new Size(36, 29);
            this.btn_color_chn28.TabIndex = 6;
            this.btn_color_chn28.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn28
            // 
            this.checkBox_chn28.AutoSize = true;
            this.checkBox_chn28.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn28.Location = new Point(33, 134);
            this.checkBox_chn28.Margin = new Padding(4);
            this.checkBox_chn28.Name = "checkBox_chn28";
            this.checkBox_chn28.Size = new Size(111, 24);
            this.checkBox_chn28.TabIndex = 7;
            this.checkBox_chn28.Text = "通道28：";
            this.checkBox_chn28.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn27
            // 
            this.btn_color_chn27.BackColor = Color.Red;
            this.btn_color_chn27.Location = new Point(136, 98);
            this.btn_color_chn27.Margin = new Padding(4);
            this.btn_color_chn27.Name = "btn_color_chn27";
            this.btn_color_chn27.Size = new Size(36, 29);
            this.btn_color_chn27.TabIndex = 4;
            this.btn_color_chn27.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn27
            // 
            this.checkBox_chn27.AutoSize = true;
            this.checkBox_chn27.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn27.Location = new Point(33, 98);
            this.checkBox_chn27.Margin = new Padding(4);
            this.checkBox_chn27.Name = "checkBox_chn27";
            this.checkBox_chn27.Size = new Size(111, 24);
            this.checkBox_chn27.TabIndex = 5;
            this.checkBox_chn27.Text = "通道27：";
            this.checkBox_chn27.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn26
            // 
            this.btn_color_chn26.BackColor = Color.Red;
            this.btn_color_chn26.Location = new Point(136, 61);
            this.btn_color_chn26.Margin = new Padding(4);
            this.btn_color_chn26.Name = "btn_color_chn26";
            this.btn_color_chn26.Size = new Size(36, 29);
            this.btn_color_chn26.TabIndex = 2;
            this.btn_color_chn26.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn26
            // 
            this.checkBox_chn26.AutoSize = true;
            this.checkBox_chn26.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn26.Location = new Point(33, 61);
            this.checkBox_chn26.Margin = new Padding(4);
            this.checkBox_chn26.Name = "checkBox_chn26";
            this.checkBox_chn26.Size = new Size(111, 24);
            this.checkBox_chn26.TabIndex = 3;
            this.checkBox_chn26.Text = "通道26：";
            this.checkBox_chn26.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn25
            // 
            this.btn_color_chn25.BackColor = Color.Red;
            this.btn_color_chn25.Location = new Point(136, 25);
            this.btn_color_chn25.Margin = new Padding(4);
            this.btn_color_chn25.Name = "btn_color_chn25";
            this.btn_color_chn25.Size = new Size(36, 29);
            this.btn_color_chn25.TabIndex = 0;
            this.btn_color_chn25.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn25
            // 
            this.checkBox_chn25.AutoSize = true;
            this.checkBox_chn25.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn25.Location = new Point(33, 25);
            this.checkBox_chn25.Margin = new Padding(4);
            this.checkBox_chn25.Name = "checkBox_chn25";
            this.checkBox_chn25.Size = new Size(111, 24);
            this.checkBox_chn25.TabIndex = 1;
            this.checkBox_chn25.Text = "通道25：";
            this.checkBox_chn25.UseVisualStyleBackColor = true;
            // 
            // groupBox_color3
            // 
            this.groupBox_color3.Controls.Add(this.checkBox17_24);
            this.groupBox_color3.Controls.Add(this.btn_color_chn24);
            this.groupBox_color3.Controls.Add(this.checkBox_chn24);
            this.groupBox_color3.Controls.Add(this.btn_color_chn23);
            this.groupBox_color3.Controls.Add(this.checkBox_chn23);
            this.groupBox_color3.Controls.Add(this.btn_color_chn22);
            this.groupBox_color3.Controls.Add(this.checkBox_chn22);
            this.groupBox_color3.Controls.Add(this.btn_color_chn21);
            this.groupBox_color3.Controls.Add(this.checkBox_chn21);
            this.groupBox_color3.Controls.Add(this.btn_color_chn20);
            this.groupBox_color3.Controls.Add(this.checkBox_chn20);
            this.groupBox_color3.Controls.Add(this.btn_color_chn19);
            this.groupBox_color3.Controls.Add(this.checkBox_chn19);
            this.groupBox_color3.Controls.Add(this.btn_color_chn18);
            this.groupBox_color3.Controls.Add(this.checkBox_chn18);
            this.groupBox_color3.Controls.Add(this.btn_color_chn17);
            this.groupBox_color3.Controls.Add(this.checkBox_chn17);
            this.groupBox_color3.Location = new Point(536, 63);
            this.groupBox_color3.Margin = new Padding(4);
            this.groupBox_color3.Name = "groupBox_color3";
            this.groupBox_color3.Padding = new Padding(4);
            this.groupBox_color3.Size = new Size(215, 366);
            this.groupBox_color3.TabIndex = 9;
            this.groupBox_color3.TabStop = false;
            // 
            // checkBox17_24
            // 
            this.checkBox17_24.AutoSize = true;
            this.checkBox17_24.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox17_24.Location = new Point(33, 320);
            this.checkBox17_24.Margin = new Padding(4);
            this.checkBox17_24.Name = "checkBox17_24";
            this.checkBox17_24.Size = new Size(121, 24);
            this.checkBox17_24.TabIndex = 15;
            this.checkBox17_24.Text = "17-24全选";
            this.checkBox17_24.UseVisualStyleBackColor = true;
            this.checkBox17_24.CheckedChanged += new EventHandler(this.checkBox17_24_CheckedChanged);
            // 
            // btn_color_chn24
            // 
            this.btn_color_chn24.BackColor = Color.Red;
            this.btn_color_chn24.Location = new Point(136, 279);
            this.btn_color_chn24.Margin = new Padding(4);
            this.btn_color_chn24.Name = "btn_color_chn24";
            this.btn_color_chn24.Size = new Size(36, 29);
            this.btn_color_chn24.TabIndex = 12;
            this.btn_color_chn24.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn24
            // 
            this.checkBox_chn24.AutoSize = true;
            this.checkBox_chn24.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn24.Location = new Point(33, 279);
            this.checkBox_chn24.Margin = new Padding(4);
            this.checkBox_chn24.Name = "checkBox_chn24";
            this.checkBox_chn24.Size = new Size(111, 24);
            this.checkBox_chn24.TabIndex = 13;
            this.checkBox_chn24.Text = "通道24：";
            this.checkBox_chn24.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn23
            // 
            this.btn_color_chn23.BackColor = Color.Red;
            this.btn_color_chn23.Location = new Point(136, 242);
            this.btn_color_chn23.Margin = new Padding(4);
            this.btn_color_chn23.Name = "btn_color_chn23";
            this.btn_color_chn23.Size = new Size(36, 29);
            this.btn_color_chn23.TabIndex = 3;
            this.btn_color_chn23.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn23
            // 
            this.checkBox_chn23.AutoSize = true;
            this.checkBox_chn23.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn23.Location = new Point(33, 242);
            this.checkBox_chn23.Margin = new Padding(4);
            this.checkBox_chn23.Name = "checkBox_chn23";
            this.checkBox_chn23.Size = new Size(111, 24);
            this.checkBox_chn23.TabIndex = 4;
            this.checkBox_chn23.Text = "通道23：";
            this.checkBox_chn23.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn22
            // 
            this.btn_color_chn22.BackColor = Color.Red;
            this.btn_color_chn22.Location = new Point(136, 206);
            this.btn_color_chn22.Margin = new Padding(4);
            this.btn_color_chn22.Name = "btn_color_chn22";
            this.btn_color_chn22.Size = new Size(36, 29);
            this.btn_color_chn22.TabIndex = 10;
            this.btn_color_chn22.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn22
            // 
            this.checkBox_chn22.AutoSize = true;
            this.checkBox_chn22.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn22.Location = new Point(33, 206);
            this.checkBox_chn22.Margin = new Padding(4);
            this.checkBox_chn22.Name = "checkBox_chn22";
            this.checkBox_chn22.Size = new Size(111, 24);
            this.checkBox_chn22.TabIndex = 11;
            this.checkBox_chn22.Text = "通道22：";
            this.checkBox_chn22.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn21
            // 
            this.btn_color_chn21.BackColor = Color.Red;
            this.btn_color_chn21.Location = new Point(136, 170);
            this.btn_color_chn21.Margin = new Padding(4);
            this.btn_color_chn21.Name = "btn_color_chn21";
            this.btn_color_chn21.Size = new Size(36, 29);
            this.btn_color_chn21.TabIndex = 8;
            this.btn_color_chn21.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn21
            // 
            this.checkBox_chn21.AutoSize = true;
            this.checkBox_chn21.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn21.Location = new Point(33, 170);
            this.checkBox_chn21.Margin = new Padding(4);
            this.checkBox_chn21.Name = "checkBox_chn21";
            this.checkBox_chn21.Size = new Size(111, 24);
            this.checkBox_chn21.TabIndex = 9;
            this.checkBox_chn21.Text = "通道21：";
            this.checkBox_chn21.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn20
            // 
            this.btn_color_chn20.BackColor = Color.Red;
            this.btn_color_chn20.Location = new Point(136, 134);
            this.btn_color_chn20.Margin = new Padding(4);
            this.btn_color_chn20.Name = "btn_color_chn20";
            this.btn_color_chn20.Size = new Size(36, 29);
            this.btn_color_chn20.TabIndex = 6;
            this.btn_color_chn20.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn20
            // 
            this.checkBox_chn20.AutoSize = true;
            this.checkBox_chn20.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn20.Location = new Point(33, 134);
            this.checkBox_chn20.Margin = new Padding(4);
            this.checkBox_chn20.Name = "checkBox_chn20";
            this.checkBox_chn20.Size = new Size(111, 24);
            this.checkBox_chn20.TabIndex = 7;
            this.checkBox_chn20.Text = "通道20：";
            this.checkBox_chn20.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn19
            // 
            this.btn_color_chn19.BackColor = Color.Red;
            this.btn_color_chn19.Location = new Point(136, 98);
            this.btn_color_chn19.Margin = new Padding(4);
            this.btn_color_chn19.Name = "btn_color_chn19";
            this.btn_color_chn19.Size = new Size(36, 29);
            this.btn_color_chn19.TabIndex = 4;
            this.btn_color_chn19.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn19
            // 
            this.checkBox_chn19.AutoSize = true;
            this.checkBox_chn19.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn19.Location = new Point(33, 98);
            this.checkBox_chn19.Margin = new Padding(4);
            this.checkBox_chn19.Name = "checkBox_chn19";
            this.checkBox_chn19.Size = new Size(111, 24);
            this.checkBox_chn19.TabIndex = 5;
            this.checkBox_chn19.Text = "通道19：";
            this.checkBox_chn19.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn18
            // 
            this.btn_color_chn18.BackColor = Color.Red;
            this.btn_color_chn18.Location = new Point(136, 61);
            this.btn_color_chn18.Margin = new Padding(4);
            this.btn_color_chn18.Name = "btn_color_chn18";
            this.btn_color_chn18.Size = new Size(36, 29);
            this.btn_color_chn18.TabIndex = 2;
            this.btn_color_chn18.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn18
            // 
            this.checkBox_chn18.AutoSize = true;
            this.checkBox_chn18.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn18.Location = new Point(33, 61);
            this.checkBox_chn18.Margin = new Padding(4);
            this.checkBox_chn18.Name = "checkBox_chn18";
            this.checkBox_chn18.Size = new Size(111, 24);
            this.checkBox_chn18.TabIndex = 3;
            this.checkBox_chn18.Text = "通道18：";
            this.checkBox_chn18.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn17
            // 
            this.btn_color_chn17.BackColor = Color.Red;
            this.btn_color_chn17.Location = new Point(136, 25);
            this.btn_color_chn17.Margin = new Padding(4);
            this.btn_color_chn17.Name = "btn_color_chn17";
            this.btn_color_chn17.Size = new Size(36, 29);
            this.btn_color_chn17.TabIndex = 0;
            this.btn_color_chn17.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn17
            // 
            this.checkBox_chn17.AutoSize = true;
            this.checkBox_chn17.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn17.Location = new Point(33, 25);
            this.checkBox_chn17.Margin = new Padding(4);
            this.checkBox_chn17.Name = "checkBox_chn17";
            this.checkBox_chn17.Size = new Size(111, 24);
            this.checkBox_chn17.TabIndex = 1;
            this.checkBox_chn17.Text = "通道17：";
            this.checkBox_chn17.UseVisualStyleBackColor = true;
            // 
            // groupBox_color2
            // 
            this.groupBox_color2.Controls.Add(this.checkBox9_16);
            this.groupBox_color2.Controls.Add(this.btn_color_chn16);
            this.groupBox_color2.Controls.Add(this.checkBox_chn16);
            this.groupBox_color2.Controls.Add(this.btn_color_chn15);
            this.groupBox_color2.Controls.Add(this.checkBox_chn15);
            this.groupBox_color2.Controls.Add(this.btn_color_chn14);
            this.groupBox_color2.Controls.Add(this.checkBox_chn14);
            this.groupBox_color2.Controls.Add(this.btn_color_chn13);
            this.groupBox_color2.Controls.Add(this.checkBox_chn13);
            this.groupBox_color2.Controls.Add(this.btn_color_chn12);
            this.groupBox_color2.Controls.Add(this.checkBox_chn12);
            this.groupBox_color2.Controls.Add(this.btn_color_chn11);
            this.groupBox_color2.Controls.Add(this.checkBox_chn11);
            this.groupBox_color2.Controls.Add(this.btn_color_chn10);
            this.groupBox_color2.Controls.Add(this.checkBox_chn10);
            this.groupBox_color2.Controls.Add(this.btn_color_chn09);
            this.groupBox_color2.Controls.Add(this.checkBox_chn9);
            this.groupBox_color2.Location = new Point(270, 63);
            this.groupBox_color2.Margin = new Padding(4);
            this.groupBox_color2.Name = "groupBox_color2";
            this.groupBox_color2.Padding = new Padding(4);
            this.groupBox_color2.Size = new Size(215, 366);
            this.groupBox_color2.TabIndex = 8;
            this.groupBox_color2.TabStop = false;
            // 
            // checkBox9_16
            // 
            this.checkBox9_16.AutoSize = true;
            this.checkBox9_16.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox9_16.Location = new Point(33, 320);
            this.checkBox9_16.Margin = new Padding(4);
            this.checkBox9_16.Name = "checkBox9_16";
            this.checkBox9_16.Size = new Size(111, 24);
            this.checkBox9_16.TabIndex = 15;
            this.checkBox9_16.Text = "9-16全选";
            this.checkBox9_16.UseVisualStyleBackColor = true;
            this.checkBox9_16.CheckedChanged += new EventHandler(this.checkBox9_16_CheckedChanged);
            // 
            // btn_color_chn16
            // 
            this.btn_color_chn16.BackColor = Color.Red;
            this.btn_color_chn16.Location = new Point(136, 279);
            this.btn_color_chn16.Margin = new Padding(4);
            this.btn_color_chn16.Name = "btn_color_chn16";
            this.btn_color_chn16.Size = new Size(36, 29);
            this.btn_color_chn16.TabIndex = 12;
            this.btn_color_chn16.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn16
            // 
            this.checkBox_chn16.AutoSize = true;
            this.checkBox_chn16.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn16.Location = new Point(33, 279);
            this.checkBox_chn16.Margin = new Padding(4);
            this.checkBox_chn16.Name = "checkBox_chn16";
            this.checkBox_chn16.Size = new Size(111, 24);
            this.checkBox_chn16.TabIndex = 13;
            this.checkBox_chn16.Text = "通道16：";
            this.checkBox_chn16.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn15
            // 
            this.btn_color_chn15.BackColor = Color.Red;
            this.btn_color_chn15.Location = new Point(136, 242);
            this.btn_color_chn15.Margin = new Padding(4);
            this.btn_color_chn15.Name = "btn_color_chn15";
            this.btn_color_chn15.Size = new Size(36, 29);
            this.btn_color_chn15.TabIndex = 3;
            this.btn_color_chn15.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn15
            // 
            this.checkBox_chn15.AutoSize = true;
            this.checkBox_chn15.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn15.Location = new Point(33, 242);
            this.checkBox_chn15.Margin = new Padding(4);
            this.checkBox_chn15.Name = "checkBox_chn15";
            this.checkBox_chn15.Size = new Size(111, 24);
            this.checkBox_chn15.TabIndex = 4;
            this.checkBox_chn15.Text = "通道15：";
            this.checkBox_chn15.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn14
            // 
            this.btn_color_chn14.BackColor = Color.Red;
            this.btn_color_chn14.Location = new Point(136, 206);
            this.btn_color_chn14.Margin = new Padding(4);
            this.btn_color_chn14.Name = "btn_color_chn14";
            this.btn_color_chn14.Size = new Size(36, 29);
            this.btn_color_chn14.TabIndex = 10;
            this.btn_color_chn14.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn14
            // 
            this.checkBox_chn14.AutoSize = true;
            this.checkBox_chn14.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn14.Location = new Point(33, 206);
            this.checkBox_chn14.Margin = new Padding(4);
            this.checkBox_chn14.Name = "checkBox_chn14";
            this.checkBox_chn14.Size = new Size(111, 24);
            this.checkBox_chn14.TabIndex = 11;
            this.checkBox_chn14.Text = "通道14：";
            this.checkBox_chn14.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn13
            // 
            this.btn_color_chn13.BackColor = Color.Red;
            this.btn_color_chn13.Location = new Point(136, 170);
            this.btn_color_chn13.Margin = new Padding(4);
            this.btn_color_chn13.Name = "btn_color_chn13";
            this.btn_color_chn13.Size = new Size(36, 29);
            this.btn_color_chn13.TabIndex = 8;
            this.btn_color_chn13.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn13
            // 
            this.checkBox_chn13.AutoSize = true;
            this.checkBox_chn13.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn13.Location = new Point(33, 170);
            this.checkBox_chn13.Margin = new Padding(4);
            this.checkBox_chn13.Name = "checkBox_chn13";
            this.checkBox_chn13.Size = new Size(111, 24);
            this.checkBox_chn13.TabIndex = 9;
            this.checkBox_chn13.Text = "通道13：";
            this.checkBox_chn13.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn12
            // 
            this.btn_color_chn12.BackColor = Color.Red;
            this.btn_color_chn12.Location = new Point(136, 134);
            this.btn_color_chn12.Margin = new Padding(4);
            this.btn_color_chn12.Name = "btn_color_chn12";
            this.btn_color_chn12.Size = new Size(36, 29);
            this.btn_color_chn12.TabIndex = 6;
            this.btn_color_chn12.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn12
            // 
            this.checkBox_chn12.AutoSize = true;
            this.checkBox_chn12.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn12.Location = new Point(33, 134);
            this.checkBox_chn12.Margin = new Padding(4);
            this.checkBox_chn12.Name = "checkBox_chn12";
            this.checkBox_chn12.Size = new Size(111, 24);
            this.checkBox_chn12.TabIndex = 7;
            this.checkBox_chn12.Text = "通道12：";
            this.checkBox_chn12.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn11
            // 
            this.btn_color_chn11.BackColor = Color.Red;
            this.btn_color_chn11.Location = new Point(136, 98);
            this.btn_color_chn11.Margin = new Padding(4);
            this.btn_color_chn11.Name = "btn_color_chn11";
            this.btn_color_chn11.Size = new Size(36, 29);
            this.btn_color_chn11.TabIndex = 4;
            this.btn_color_chn11.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn11
            // 
            this.checkBox_chn11.AutoSize = true;
            this.checkBox_chn11.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn11.Location = new Point(33, 98);
            this.checkBox_chn11.Margin = new Padding(4);
            this.checkBox_chn11.Name = "checkBox_chn11";
            this.checkBox_chn11.Size = new Size(111, 24);
            this.checkBox_chn11.TabIndex = 5;
            this.checkBox_chn11.Text = "通道11：";
            this.checkBox_chn11.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn10
            // 
            this.btn_color_chn10.BackColor = Color.Red;
            this.btn_color_chn10.Location = new Point(136, 61);
            this.btn_color_chn10.Margin = new Padding(4);
            this.btn_color_chn10.Name = "btn_color_chn10";
            this.btn_color_chn10.Size = new Size(36, 29);
            this.btn_color_chn10.TabIndex = 2;
            this.btn_color_chn10.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn10
            // 
            this.checkBox_chn10.AutoSize = true;
            this.checkBox_chn10.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn10.Location = new Point(33, 61);
            this.checkBox_chn10.Margin = new Padding(4);
            this.checkBox_chn10.Name = "checkBox_chn10";
            this.checkBox_chn10.Size = new Size(111, 24);
            this.checkBox_chn10.TabIndex = 3;
            this.checkBox_chn10.Text = "通道10：";
            this.checkBox_chn10.UseVisualStyleBackColor = true;
            // 
            // btn_color_chn09
            // 
            this.btn_color_chn09.BackColor = Color.Red;
            this.btn_color_chn09.Location = new Point(136, 25);
            this.btn_color_chn09.Margin = new Padding(4);
            this.btn_color_chn09.Name = "btn_color_chn09";
            this.btn_color_chn09.Size = new Size(36, 29);
            this.btn_color_chn09.TabIndex = 0;
            this.btn_color_chn09.UseVisualStyleBackColor = false;
            // 
            // checkBox_chn9
            // 
            this.checkBox_chn9.AutoSize = true;
            this.checkBox_chn9.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_chn9.Location = new Point(33, 25);
            this.checkBox_chn9.Margin = new Padding(4);
            this.checkBox_chn9.Name = "checkBox_chn9";
            this.checkBox_chn9.Size = new Size(101, 24);
            this.checkBox_chn9.TabIndex = 1;
            this.checkBox_chn9.Text = "通道9：";
            this.checkBox_chn9.UseVisualStyleBackColor = true;
            // 
            // chnEn
            // 
            this.AutoScaleDimensions = new SizeF(8F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1042, 452);
            this.Controls.Add(this.btn_color_next);
            this.Controls.Add(this.button_color_cancle);
            this.Controls.Add(this.button_color_ok);
            this.Controls.Add(this.groupBox_color4);
            this.Controls.Add(this.groupBox_color3);
            this.Controls.Add(this.groupBox_color2);
            this.Controls.Add(this.groupBox_color1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "chnEn";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "通道使能";
            this.Load += new EventHandler(this.chnEn_Load);
            this.groupBox_color1.ResumeLayout(false);
            this.groupBox_color1.PerformLayout();
            this.groupBox_color4.ResumeLayout(false);
            this.groupBox_color4.PerformLayout();
            this.groupBox_color3.ResumeLayout(false);
            this.groupBox_color3.PerformLayout();
            this.groupBox_color2.ResumeLayout(false);
            this.groupBox_color2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
