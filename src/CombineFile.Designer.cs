namespace BootISP
{
    partial class CombineFile
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label13 = new System.Windows.Forms.Label();
            this.crcAddress = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.Length_lb = new System.Windows.Forms.TextBox();
            this.Combine = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cancel_btn = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.open_hex = new System.Windows.Forms.Button();
            this.tb_hexfile = new System.Windows.Forms.TextBox();
            this.btn_selecthex = new System.Windows.Forms.Button();
            this.bin_type = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.hex_type = new System.Windows.Forms.RadioButton();
            this.ihex_type = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.crc_rb = new System.Windows.Forms.RadioButton();
            this.checksum_rb = new System.Windows.Forms.RadioButton();
            this.FileRange = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(6, 26);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(113, 12);
            this.label13.TabIndex = 22;
            this.label13.Text = "CRC32保存地址： 0x";
            // 
            // crcAddress
            // 
            this.crcAddress.Location = new System.Drawing.Point(133, 23);
            this.crcAddress.Name = "crcAddress";
            this.crcAddress.Size = new System.Drawing.Size(189, 21);
            this.crcAddress.TabIndex = 23;
            this.crcAddress.Text = "00000000";
            this.crcAddress.TextChanged += new System.EventHandler(this.crcAddress_TextChanged);
            this.crcAddress.MouseLeave += new System.EventHandler(this.crcAddress_MouseLeave);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(6, 63);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(113, 12);
            this.label14.TabIndex = 24;
            this.label14.Text = "CRC32计算长度： 0x";
            // 
            // Length_lb
            // 
            this.Length_lb.Location = new System.Drawing.Point(133, 60);
            this.Length_lb.Name = "Length_lb";
            this.Length_lb.Size = new System.Drawing.Size(189, 21);
            this.Length_lb.TabIndex = 25;
            this.Length_lb.Text = "00000000";
            this.Length_lb.MouseLeave += new System.EventHandler(this.Length_lb_MouseLeave);
            // 
            // Combine
            // 
            this.Combine.Location = new System.Drawing.Point(89, 285);
            this.Combine.Name = "Combine";
            this.Combine.Size = new System.Drawing.Size(75, 23);
            this.Combine.TabIndex = 26;
            this.Combine.Text = "合并";
            this.Combine.UseVisualStyleBackColor = false;
            this.Combine.Click += new System.EventHandler(this.Combine_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ihex_type);
            this.groupBox1.Controls.Add(this.hex_type);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.bin_type);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.crcAddress);
            this.groupBox1.Controls.Add(this.Length_lb);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Location = new System.Drawing.Point(12, 140);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(336, 139);
            this.groupBox1.TabIndex = 27;
            this.groupBox1.TabStop = false;
            // 
            // cancel_btn
            // 
            this.cancel_btn.Location = new System.Drawing.Point(182, 285);
            this.cancel_btn.Name = "cancel_btn";
            this.cancel_btn.Size = new System.Drawing.Size(75, 23);
            this.cancel_btn.TabIndex = 27;
            this.cancel_btn.Text = "取消";
            this.cancel_btn.UseVisualStyleBackColor = false;
            this.cancel_btn.Click += new System.EventHandler(this.cancel_btn_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.FileRange);
            this.groupBox2.Controls.Add(this.open_hex);
            this.groupBox2.Controls.Add(this.tb_hexfile);
            this.groupBox2.Controls.Add(this.btn_selecthex);
            this.groupBox2.Location = new System.Drawing.Point(13, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(335, 74);
            this.groupBox2.TabIndex = 28;
            this.groupBox2.TabStop = false;
            // 
            // open_hex
            // 
            this.open_hex.Location = new System.Drawing.Point(6, 20);
            this.open_hex.Name = "open_hex";
            this.open_hex.Size = new System.Drawing.Size(75, 23);
            this.open_hex.TabIndex = 13;
            this.open_hex.Text = "Hex/Bin";
            this.open_hex.UseVisualStyleBackColor = false;
            this.open_hex.Click += new System.EventHandler(this.open_hex_Click);
            // 
            // tb_hexfile
            // 
            this.tb_hexfile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_hexfile.Enabled = false;
            this.tb_hexfile.Location = new System.Drawing.Point(87, 20);
            this.tb_hexfile.Name = "tb_hexfile";
            this.tb_hexfile.Size = new System.Drawing.Size(234, 21);
            this.tb_hexfile.TabIndex = 12;
            // 
            // btn_selecthex
            // 
            this.btn_selecthex.Location = new System.Drawing.Point(-113, 19);
            this.btn_selecthex.Name = "btn_selecthex";
            this.btn_selecthex.Size = new System.Drawing.Size(10, 23);
            this.btn_selecthex.TabIndex = 11;
            this.btn_selecthex.Text = "Hex";
            this.btn_selecthex.UseVisualStyleBackColor = false;
            // 
            // bin_type
            // 
            this.bin_type.AutoSize = true;
            this.bin_type.Location = new System.Drawing.Point(101, 104);
            this.bin_type.Name = "bin_type";
            this.bin_type.Size = new System.Drawing.Size(41, 16);
            this.bin_type.TabIndex = 26;
            this.bin_type.Text = "Bin";
            this.bin_type.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 107);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 27;
            this.label1.Text = "保存格式：";
            // 
            // hex_type
            // 
            this.hex_type.AutoSize = true;
            this.hex_type.Checked = true;
            this.hex_type.Location = new System.Drawing.Point(158, 104);
            this.hex_type.Name = "hex_type";
            this.hex_type.Size = new System.Drawing.Size(41, 16);
            this.hex_type.TabIndex = 28;
            this.hex_type.TabStop = true;
            this.hex_type.Text = "Hex";
            this.hex_type.UseVisualStyleBackColor = true;
            // 
            // ihex_type
            // 
            this.ihex_type.AutoSize = true;
            this.ihex_type.Location = new System.Drawing.Point(214, 104);
            this.ihex_type.Name = "ihex_type";
            this.ihex_type.Size = new System.Drawing.Size(47, 16);
            this.ihex_type.TabIndex = 29;
            this.ihex_type.Text = "iHex";
            this.ihex_type.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.checksum_rb);
            this.groupBox3.Controls.Add(this.crc_rb);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Location = new System.Drawing.Point(13, 89);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(335, 48);
            this.groupBox3.TabIndex = 29;
            this.groupBox3.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "校验方式：";
            // 
            // crc_rb
            // 
            this.crc_rb.AutoSize = true;
            this.crc_rb.Checked = true;
            this.crc_rb.Location = new System.Drawing.Point(100, 21);
            this.crc_rb.Name = "crc_rb";
            this.crc_rb.Size = new System.Drawing.Size(65, 16);
            this.crc_rb.TabIndex = 1;
            this.crc_rb.TabStop = true;
            this.crc_rb.Text = "CRC校验";
            this.crc_rb.UseVisualStyleBackColor = true;
            // 
            // checksum_rb
            // 
            this.checksum_rb.AutoSize = true;
            this.checksum_rb.Location = new System.Drawing.Point(202, 21);
            this.checksum_rb.Name = "checksum_rb";
            this.checksum_rb.Size = new System.Drawing.Size(83, 16);
            this.checksum_rb.TabIndex = 2;
            this.checksum_rb.Text = "累加和校验";
            this.checksum_rb.UseVisualStyleBackColor = true;
            // 
            // FileRange
            // 
            this.FileRange.AutoSize = true;
            this.FileRange.Location = new System.Drawing.Point(9, 50);
            this.FileRange.Name = "FileRange";
            this.FileRange.Size = new System.Drawing.Size(0, 12);
            this.FileRange.TabIndex = 14;
            // 
            // CombineFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 320);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.cancel_btn);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.Combine);
            this.Name = "CombineFile";
            this.Text = "文件合并";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox crcAddress;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox Length_lb;
        private System.Windows.Forms.Button Combine;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button cancel_btn;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox tb_hexfile;
        private System.Windows.Forms.Button btn_selecthex;
        private System.Windows.Forms.Button open_hex;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton bin_type;
        private System.Windows.Forms.RadioButton ihex_type;
        private System.Windows.Forms.RadioButton hex_type;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label FileRange;
        private System.Windows.Forms.RadioButton checksum_rb;
        private System.Windows.Forms.RadioButton crc_rb;
        private System.Windows.Forms.Label label2;
    }
}
