namespace BootISP
{
    partial class FillWindow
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.start_label = new System.Windows.Forms.Label();
            this.start_tb = new System.Windows.Forms.TextBox();
            this.end_label = new System.Windows.Forms.Label();
            this.end_tb = new System.Windows.Forms.TextBox();
            this.value_label = new System.Windows.Forms.Label();
            this.value_tb = new System.Windows.Forms.TextBox();
            this.warning_lb = new System.Windows.Forms.Label();
            this.ok_btn = new System.Windows.Forms.Button();
            this.cancel_btn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // start_label
            // 
            this.start_label.AutoSize = true;
            this.start_label.Location = new System.Drawing.Point(12, 15);
            this.start_label.Name = "start_label";
            this.start_label.Text = "起始地址: 0x";
            // 
            // start_tb
            // 
            this.start_tb.Location = new System.Drawing.Point(100, 12);
            this.start_tb.MaxLength = 8;
            this.start_tb.Name = "start_tb";
            this.start_tb.Size = new System.Drawing.Size(100, 21);
            this.start_tb.TabIndex = 0;
            // 
            // end_label
            // 
            this.end_label.AutoSize = true;
            this.end_label.Location = new System.Drawing.Point(12, 42);
            this.end_label.Name = "end_label";
            this.end_label.Text = "结束地址: 0x";
            // 
            // end_tb
            // 
            this.end_tb.Location = new System.Drawing.Point(100, 39);
            this.end_tb.MaxLength = 8;
            this.end_tb.Name = "end_tb";
            this.end_tb.Size = new System.Drawing.Size(100, 21);
            this.end_tb.TabIndex = 1;
            // 
            // value_label
            // 
            this.value_label.AutoSize = true;
            this.value_label.Location = new System.Drawing.Point(12, 69);
            this.value_label.Name = "value_label";
            this.value_label.Text = "填充字节: 0x";
            // 
            // value_tb
            // 
            this.value_tb.Location = new System.Drawing.Point(100, 66);
            this.value_tb.MaxLength = 2;
            this.value_tb.Name = "value_tb";
            this.value_tb.Size = new System.Drawing.Size(40, 21);
            this.value_tb.TabIndex = 2;
            // 
            // warning_lb
            // 
            this.warning_lb.AutoSize = true;
            this.warning_lb.ForeColor = System.Drawing.Color.Red;
            this.warning_lb.Location = new System.Drawing.Point(12, 94);
            this.warning_lb.Name = "warning_lb";
            this.warning_lb.Text = "地址或数值不正确";
            this.warning_lb.Visible = false;
            // 
            // ok_btn
            // 
            this.ok_btn.Location = new System.Drawing.Point(12, 115);
            this.ok_btn.Name = "ok_btn";
            this.ok_btn.Size = new System.Drawing.Size(75, 23);
            this.ok_btn.TabIndex = 3;
            this.ok_btn.Text = "确定";
            this.ok_btn.UseVisualStyleBackColor = true;
            this.ok_btn.Click += new System.EventHandler(this.ok_btn_Click);
            // 
            // cancel_btn
            // 
            this.cancel_btn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel_btn.Location = new System.Drawing.Point(125, 115);
            this.cancel_btn.Name = "cancel_btn";
            this.cancel_btn.Size = new System.Drawing.Size(75, 23);
            this.cancel_btn.TabIndex = 4;
            this.cancel_btn.Text = "取消";
            this.cancel_btn.UseVisualStyleBackColor = true;
            // 
            // FillWindow
            // 
            this.AcceptButton = this.ok_btn;
            this.CancelButton = this.cancel_btn;
            this.ClientSize = new System.Drawing.Size(215, 150);
            this.Controls.Add(this.start_label);
            this.Controls.Add(this.start_tb);
            this.Controls.Add(this.end_label);
            this.Controls.Add(this.end_tb);
            this.Controls.Add(this.value_label);
            this.Controls.Add(this.value_tb);
            this.Controls.Add(this.warning_lb);
            this.Controls.Add(this.ok_btn);
            this.Controls.Add(this.cancel_btn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FillWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "填充";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label start_label;
        private System.Windows.Forms.TextBox start_tb;
        private System.Windows.Forms.Label end_label;
        private System.Windows.Forms.TextBox end_tb;
        private System.Windows.Forms.Label value_label;
        private System.Windows.Forms.TextBox value_tb;
        private System.Windows.Forms.Label warning_lb;
        private System.Windows.Forms.Button ok_btn;
        private System.Windows.Forms.Button cancel_btn;
    }
}
