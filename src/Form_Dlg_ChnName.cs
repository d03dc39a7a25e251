/*
 * A dialog for editing channel names. It lists channels 1 to DevInfo.file_patrol_chn next to their
 * names from GlobalVar.chart_para.curve_str, and only the name column can be edited. OK writes
 * every row back into the array and calls GlobalVar.chart_para_update. Cancel closes without
 * touching the array.
 */
namespace TempPatrol
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// 通道自定义名称: 编辑 GlobalVar.chart_para.curve_str (通道 1 ~ DevInfo.file_patrol_chn)
    /// </summary>
    public class ChnName : Form
    {
        private DataGridView dataGridView_name;
        private DataGridViewTextBoxColumn Column_chn;
        private DataGridViewTextBoxColumn Column_name;
        private Button button_name_ok;
        private Button button_name_cancle;

        private IContainer components = null;

        public ChnName()
        {
            this.InitializeComponent();
        }

        private void ChnName_Load(object sender, EventArgs e)
        {
            // The designer texts are Chinese, so English labels are applied here at load when
            // language is false.
            if (GlobalVar.language == false)
            {
                this.Text = "Channel Name Setup";
                this.Column_chn.HeaderText = "Chn";
                this.Column_name.HeaderText = "Name";
                this.button_name_ok.Text = "OK";
                this.button_name_cancle.Text = "Cancel";
            }
            for (int i = 0; i < DevInfo.file_patrol_chn; i++)
            {
                // Row i shows channel number i+1 and holds curve_str[i], so a row index equals the
                // array index that the OK handler writes to. For example, file_patrol_chn 8 gives
                // rows "1" to "8" mapped to curve_str[0] to curve_str[7].
                this.dataGridView_name.Rows.Add((i + 1).ToString(), GlobalVar.chart_para.curve_str[i]);
            }
        }

        private void button_name_ok_Click(object sender, EventArgs e)
        {
            // This commits the cell still in edit mode, so a name typed without leaving the cell
            // is in Value before the loop reads it.
            this.dataGridView_name.EndEdit();
            for (int i = 0; i < this.dataGridView_name.Rows.Count; i++)
            {
                object name = this.dataGridView_name.Rows[i].Cells[1].Value;
                // A cleared or never-set cell has a null Value and is stored as "". Users cannot
                // add or delete rows, so Rows.Count equals the number loaded at startup.
                GlobalVar.chart_para.curve_str[i] = (name == null) ? "" : name.ToString();
            }
            GlobalVar.chart_para_update();

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void button_name_cancle_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dataGridView_name = new DataGridView();
            this.Column_chn = new DataGridViewTextBoxColumn();
            this.Column_name = new DataGridViewTextBoxColumn();
            this.button_name_ok = new Button();
            this.button_name_cancle = new Button();
            ((ISupportInitialize)(this.dataGridView_name)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView_name
            // 
            this.dataGridView_name.AllowUserToAddRows = false;
            this.dataGridView_name.AllowUserToDeleteRows = false;
            this.dataGridView_name.Columns.AddRange(new DataGridViewColumn[] {
            this.Column_chn,
            this.Column_name});
            this.dataGridView_name.Location = new System.Drawing.Point(12, 12);
            this.dataGridView_name.Name = "dataGridView_name";
            this.dataGridView_name.RowHeadersVisible = false;
            this.dataGridView_name.Size = new System.Drawing.Size(300, 360);
            this.dataGridView_name.TabIndex = 0;
            // 
            // Column_chn
            // 
            this.Column_chn.HeaderText = "通道";
            this.Column_chn.Name = "Column_chn";
            this.Column_chn.ReadOnly = true;
            this.Column_chn.Width = 60;
            // 
            // Column_name
            // 
            this.Column_name.HeaderText = "名称";
            this.Column_name.Name = "Column_name";
            this.Column_name.Width = 210;
            // 
            // button_name_ok
            // 
            this.button_name_ok.Location = new System.Drawing.Point(126, 384);
            this.button_name_ok.Name = "button_name_ok";
            this.button_name_ok.Size = new System.Drawing.Size(90, 30);
            this.button_name_ok.TabIndex = 1;
            this.button_name_ok.Text = "确定";
            this.button_name_ok.UseVisualStyleBackColor = true;
            this.button_name_ok.Click += new EventHandler(this.button_name_ok_Click);
            // 
            // button_name_cancle
            // 
            this.button_name_cancle.Location = new System.Drawing.Point(222, 384);
            this.button_name_cancle.Name = "button_name_cancle";
            this.button_name_cancle.Size = new System.Drawing.Size(90, 30);
            this.button_name_cancle.TabIndex = 2;
            this.button_name_cancle.Text = "取消";
            this.button_name_cancle.UseVisualStyleBackColor = true;
            this.button_name_cancle.Click += new EventHandler(this.button_name_cancle_Click);
            // 
            // ChnName
            // 
            this.ClientSize = new System.Drawing.Size(324, 426);
            this.Controls.Add(this.dataGridView_name);
            this.Controls.Add(this.button_name_ok);
            this.Controls.Add(this.button_name_cancle);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChnName";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "通道自定义名称";
            this.Load += new EventHandler(this.ChnName_Load);
            ((ISupportInitialize)(this.dataGridView_name)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
