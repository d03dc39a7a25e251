namespace TempPatrol.winform
{
    partial class FromChnInfo
    {
        private System.ComponentModel.IContainer components = null;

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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.D1_Combo = new System.Windows.Forms.ComboBox();
            this.D2_Combo = new System.Windows.Forms.ComboBox();
            this.LOW_D1_Combo = new System.Windows.Forms.ComboBox();
            this.LOW_D2_Combo = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.btn_ok = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.D1_Combo);
            this.groupBox1.Controls.Add(this.D2_Combo);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(190, 240);
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "D1/D2";
            // 
            // D1_Combo
            // 
            this.D1_Combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.D1_Combo.Items.AddRange(new object[] { "PV", "MAX", "MIN", "AVG" });
            this.D1_Combo.Location = new System.Drawing.Point(10, 22);
            this.D1_Combo.Name = "D1_Combo";
            this.D1_Combo.Size = new System.Drawing.Size(80, 23);
            // 
            // D2_Combo
            // 
            this.D2_Combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.D2_Combo.Items.AddRange(new object[] { "PV", "MAX", "MIN", "AVG" });
            this.D2_Combo.Location = new System.Drawing.Point(98, 22);
            this.D2_Combo.Name = "D2_Combo";
            this.D2_Combo.Size = new System.Drawing.Size(80, 23);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(10, 56);
            this.label9.Name = "label9";
            this.label9.Text = "CH1:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(10, 86);
            this.label10.Name = "label10";
            this.label10.Text = "CH2:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(10, 116);
            this.label11.Name = "label11";
            this.label11.Text = "CH3:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 146);
            this.label12.Name = "label12";
            this.label12.Text = "CH4:";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(10, 176);
            this.label13.Name = "label13";
            this.label13.Text = "CH5:";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(10, 206);
            this.label14.Name = "label14";
            this.label14.Text = "CH6:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.LOW_D1_Combo);
            this.groupBox2.Controls.Add(this.LOW_D2_Combo);
            this.groupBox2.Location = new System.Drawing.Point(12, 260);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(190, 80);
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "LOW D1/D2";
            // 
            // LOW_D1_Combo
            // 
            this.LOW_D1_Combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LOW_D1_Combo.Items.AddRange(new object[] { "PV", "MAX", "MIN", "AVG" });
            this.LOW_D1_Combo.Location = new System.Drawing.Point(10, 22);
            this.LOW_D1_Combo.Name = "LOW_D1_Combo";
            this.LOW_D1_Combo.Size = new System.Drawing.Size(80, 23);
            // 
            // LOW_D2_Combo
            // 
            this.LOW_D2_Combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LOW_D2_Combo.Items.AddRange(new object[] { "PV", "MAX", "MIN", "AVG" });
            this.LOW_D2_Combo.Location = new System.Drawing.Point(98, 22);
            this.LOW_D2_Combo.Name = "LOW_D2_Combo";
            this.LOW_D2_Combo.Size = new System.Drawing.Size(80, 23);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Location = new System.Drawing.Point(12, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(190, 270);
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "CH1-CH8";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 24);
            this.label1.Name = "label1";
            this.label1.Text = "CH1:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 54);
            this.label2.Name = "label2";
            this.label2.Text = "CH2:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 84);
            this.label3.Name = "label3";
            this.label3.Text = "CH3:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 114);
            this.label4.Name = "label4";
            this.label4.Text = "CH4:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 144);
            this.label5.Name = "label5";
            this.label5.Text = "CH5:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 174);
            this.label6.Name = "label6";
            this.label6.Text = "CH6:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 204);
            this.label7.Name = "label7";
            this.label7.Text = "CH7:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 234);
            this.label8.Name = "label8";
            this.label8.Text = "CH8:";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label15);
            this.groupBox4.Controls.Add(this.label16);
            this.groupBox4.Controls.Add(this.label17);
            this.groupBox4.Controls.Add(this.label18);
            this.groupBox4.Controls.Add(this.label19);
            this.groupBox4.Controls.Add(this.label20);
            this.groupBox4.Controls.Add(this.label21);
            this.groupBox4.Controls.Add(this.label22);
            this.groupBox4.Location = new System.Drawing.Point(212, 12);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(190, 270);
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "CH9-CH16";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(10, 24);
            this.label15.Name = "label15";
            this.label15.Text = "CH9:";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(10, 54);
            this.label16.Name = "label16";
            this.label16.Text = "CH10:";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(10, 84);
            this.label17.Name = "label17";
            this.label17.Text = "CH11:";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(10, 114);
            this.label18.Name = "label18";
            this.label18.Text = "CH12:";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(10, 144);
            this.label19.Name = "label19";
            this.label19.Text = "CH13:";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(10, 174);
            this.label20.Name = "label20";
            this.label20.Text = "CH14:";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(10, 204);
            this.label21.Name = "label21";
            this.label21.Text = "CH15:";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(10, 234);
            this.label22.Name = "label22";
            this.label22.Text = "CH16:";
            // 
            // btn_ok
            // 
            this.btn_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_ok.Location = new System.Drawing.Point(310, 355);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(90, 30);
            this.btn_ok.Text = "保存";
            this.btn_ok.UseVisualStyleBackColor = true;
            // 
            // FromChnInfo
            // 
            this.AcceptButton = this.btn_ok;
            this.ClientSize = new System.Drawing.Size(414, 397);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FromChnInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Channel Info";
            this.Load += new System.EventHandler(this.FromChnInfo_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ComboBox D1_Combo;
        private System.Windows.Forms.ComboBox D2_Combo;
        private System.Windows.Forms.ComboBox LOW_D1_Combo;
        private System.Windows.Forms.ComboBox LOW_D2_Combo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Button btn_ok;
    }
}
