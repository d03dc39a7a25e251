/*
 * Lets the user pick which channels to monitor for a multi-channel logger. On load, each of the
 * four combo boxes starts at its first entry. Either groupBox1/groupBox2 or groupBox3/groupBox4 is
 * shown, depending on how dev_type compares with the two serial_api device constants.
 * GlobalVar.language selects Chinese captions; otherwise only the OK button is relabelled.
 */
using System;
using System.Windows.Forms;

namespace TempPatrol.winform
{
    public partial class FromChnInfo : Form
    {
        /// <summary>
        /// Read only in the Load handler, so the caller must set it before the form is shown; a
        /// value matching neither constant leaves group visibility as the designer set it.
        /// </summary>
        public byte dev_type = 0;

        public FromChnInfo()
        {
            InitializeComponent();
        }


        private void FromChnInfo_Load(object sender, EventArgs e)
        {

            // Each combo must already hold at least one item, since SelectedIndex = 0 on an empty
            // ComboBox throws ArgumentOutOfRangeException.
            this.D1_Combo.SelectedIndex = 0;
            this.D2_Combo.SelectedIndex = 0;
            this.LOW_D1_Combo.SelectedIndex = 0;
            this.LOW_D2_Combo.SelectedIndex = 0;

            
            if (dev_type == serial_api.DEV_MUTIL_8CH)
            {
                this.groupBox1.Visible = true;
                this.groupBox2.Visible = true;
                this.groupBox3.Visible = false;
                this.groupBox4.Visible = false;
            }
            else if (dev_type == serial_api.DEV_MUTIL_16CH)
            {
                this.groupBox1.Visible = false;
                this.groupBox2.Visible = false;
                this.groupBox3.Visible = true;
                this.groupBox4.Visible = true;
            }

            if (GlobalVar.language)
            {
                this.Text = "设置采集监视内容";
                this.label1.Text = "通道1:";
                this.label15.Text = "通道9:";
                this.label2.Text = "通道2:";
                this.label16.Text = "通道10:";
                this.label3.Text = "通道3:";
                this.label17.Text = "通道11:";
                this.label4.Text = "通道4:";
                this.label18.Text = "通道12:";
                this.label5.Text = "通道5:";
                this.label19.Text = "通道13:";
                this.label6.Text = "通道6:";
                this.label20.Text = "通道14:";
                this.label7.Text = "通道7:";
                this.label21.Text = "通道15:";
                this.label8.Text = "通道8:";
                this.label22.Text = "通道16:";


                // label9 to label14 form a second, six-entry channel set, numbered from 1 again
                // rather than continuing from 16.
                this.label9.Text = "通道1:";
                this.label10.Text = "通道2:";
                this.label11.Text = "通道3:";
                this.label12.Text = "通道4:";
                this.label13.Text = "通道5:";
                this.label14.Text = "通道6:";
            }
            else
            {
                // In this branch every label keeps its designer text; only the OK button caption
                // changes.
                btn_ok.Text = "Save";
            }
        }
    }
}
