namespace BootISP
{
    partial class GotoWindow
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
            this.address_label = new System.Windows.Forms.Label();
            this.address_tb = new System.Windows.Forms.TextBox();
            this.warning_lb = new System.Windows.Forms.Label();
            this.ok_btn = new System.Windows.Forms.Button();
            this.cancel_btn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // address_label
            // 
            this.address_label.AutoSize = true;
            this.address_label.Location = new System.Drawing.Point(12, 15);
            this.address_label.Name = "address_label";
            this.address_label.Text = "地址: 0x";
            // 
            // address_tb
            // 
            this.address_tb.Location = new System.Drawing.Point(80, 12);
            this.address_tb.MaxLength = 8;
            this.address_tb.Name = "address_tb";
            this.address_tb.Size = new System.Drawing.Size(100, 21);
            this.address_tb.TabIndex = 0;
            // 
            // warning_lb
            // 
            this.warning_lb.AutoSize = true;
            this.warning_lb.ForeColor = System.Drawing.Color.Red;
            this.warning_lb.Location = new System.Drawing.Point(12, 40);
            this.warning_lb.Name = "warning_lb";
            this.warning_lb.Text = "地址不在本页范围内";
            this.warning_lb.Visible = false;
            // 
            // ok_btn
            // 
            this.ok_btn.Location = new System.Drawing.Point(12, 62);
            this.ok_btn.Name = "ok_btn";
            this.ok_btn.Size = new System.Drawing.Size(75, 23);
            this.ok_btn.TabIndex = 1;
            this.ok_btn.Text = "确定";
            this.ok_btn.UseVisualStyleBackColor = true;
            this.ok_btn.Click += new System.EventHandler(this.ok_btn_Click);
            // 
            // cancel_btn
            // 
            this.cancel_btn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel_btn.Location = new System.Drawing.Point(105, 62);
            this.cancel_btn.Name = "cancel_btn";
            this.cancel_btn.Size = new System.Drawing.Size(75, 23);
            this.cancel_btn.TabIndex = 2;
            this.cancel_btn.Text = "取消";
            this.cancel_btn.UseVisualStyleBackColor = true;
            // 
            // GotoWindow
            // 
            this.AcceptButton = this.ok_btn;
            this.CancelButton = this.cancel_btn;
            this.ClientSize = new System.Drawing.Size(200, 97);
            this.Controls.Add(this.address_label);
            this.Controls.Add(this.address_tb);
            this.Controls.Add(this.warning_lb);
            this.Controls.Add(this.ok_btn);
            this.Controls.Add(this.cancel_btn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GotoWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "定位";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label address_label;
        private System.Windows.Forms.TextBox address_tb;
        private System.Windows.Forms.Label warning_lb;
        private System.Windows.Forms.Button ok_btn;
        private System.Windows.Forms.Button cancel_btn;
    }
}
