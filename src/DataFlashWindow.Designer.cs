using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BootISP
{
    partial class DataFlashWindow
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.one_byte = new System.Windows.Forms.RadioButton();
            this.two_byte = new System.Windows.Forms.RadioButton();
            this.four_byte = new System.Windows.Forms.RadioButton();
            this.find_btn = new System.Windows.Forms.Button();
            this.next_btn = new System.Windows.Forms.Button();
            this.local_btn = new System.Windows.Forms.Button();
            this.fill_btn = new System.Windows.Forms.Button();
            this.random_btn = new System.Windows.Forms.Button();
            this.erase_btn = new System.Windows.Forms.Button();
            this.write_btn = new System.Windows.Forms.Button();
            this.read_btn = new System.Windows.Forms.Button();
            this.address = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.hex_tb = new System.Windows.Forms.RichTextBox();
            this.warning_lb = new System.Windows.Forms.Label();
            this.address_tb = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // one_byte
            // 
            this.one_byte.AutoSize = true;
            this.one_byte.Location = new System.Drawing.Point(13, 3);
            this.one_byte.Name = "one_byte";
            this.one_byte.Size = new System.Drawing.Size(59, 16);
            this.one_byte.TabIndex = 0;
            this.one_byte.TabStop = true;
            this.one_byte.Text = "单字节";
            this.one_byte.UseVisualStyleBackColor = true;
            this.one_byte.Click += new System.EventHandler(this.one_byte_Click);
            // 
            // two_byte
            // 
            this.two_byte.AutoSize = true;
            this.two_byte.Location = new System.Drawing.Point(78, 3);
            this.two_byte.Name = "two_byte";
            this.two_byte.Size = new System.Drawing.Size(59, 16);
            this.two_byte.TabIndex = 1;
            this.two_byte.TabStop = true;
            this.two_byte.Text = "双字节";
            this.two_byte.UseVisualStyleBackColor = true;
            this.two_byte.Click += new System.EventHandler(this.two_byte_Click);
            // 
            // four_byte
            // 
            this.four_byte.AutoSize = true;
            this.four_byte.Location = new System.Drawing.Point(143, 3);
            this.four_byte.Name = "four_byte";
            this.four_byte.Size = new System.Drawing.Size(59, 16);
            this.four_byte.TabIndex = 2;
            this.four_byte.TabStop = true;
            this.four_byte.Text = "四字节";
            this.four_byte.UseVisualStyleBackColor = true;
            this.four_byte.Click += new System.EventHandler(this.four_byte_Click);
            // 
            // find_btn
            // 
            this.find_btn.Location = new System.Drawing.Point(13, 40);
            this.find_btn.Name = "find_btn";
            this.find_btn.Size = new System.Drawing.Size(75, 23);
            this.find_btn.TabIndex = 3;
            this.find_btn.Text = "查找";
            this.find_btn.UseVisualStyleBackColor = true;
            this.find_btn.Click += new System.EventHandler(this.find_btn_Click);
            // 
            // next_btn
            // 
            this.next_btn.Location = new System.Drawing.Point(96, 40);
            this.next_btn.Name = "next_btn";
            this.next_btn.Size = new System.Drawing.Size(75, 23);
            this.next_btn.TabIndex = 4;
            this.next_btn.Text = "下一个";
            this.next_btn.UseVisualStyleBackColor = true;
            this.next_btn.Click += new System.EventHandler(this.next_btn_Click);
            // 
            // local_btn
            // 
            this.local_btn.Location = new System.Drawing.Point(177, 40);
            this.local_btn.Name = "local_btn";
            this.local_btn.Size = new System.Drawing.Size(75, 23);
            this.local_btn.TabIndex = 5;
            this.local_btn.Text = "定位";
            this.local_btn.UseVisualStyleBackColor = true;
            this.local_btn.Click += new System.EventHandler(this.local_btn_Click);
            // 
            // fill_btn
            // 
            this.fill_btn.Location = new System.Drawing.Point(260, 40);
            this.fill_btn.Name = "fill_btn";
            this.fill_btn.Size = new System.Drawing.Size(75, 23);
            this.fill_btn.TabIndex = 6;
            this.fill_btn.Text = "填充";
            this.fill_btn.UseVisualStyleBackColor = true;
            this.fill_btn.Click += new System.EventHandler(this.fill_btn_Click);
            // 
            // random_btn
            // 
            this.random_btn.Location = new System.Drawing.Point(341, 40);
            this.random_btn.Name = "random_btn";
            this.random_btn.Size = new System.Drawing.Size(75, 23);
            this.random_btn.TabIndex = 7;
            this.random_btn.Text = "随机";
            this.random_btn.UseVisualStyleBackColor = true;
            this.random_btn.Click += new System.EventHandler(this.random_btn_Click);
            // 
            // erase_btn
            // 
            this.erase_btn.Location = new System.Drawing.Point(128, 472);
            this.erase_btn.Name = "erase_btn";
            this.erase_btn.Size = new System.Drawing.Size(75, 23);
            this.erase_btn.TabIndex = 9;
            this.erase_btn.Text = "擦除";
            this.erase_btn.UseVisualStyleBackColor = true;
            this.erase_btn.Click += new System.EventHandler(this.erase_btn_Click);
            // 
            // write_btn
            // 
            this.write_btn.Location = new System.Drawing.Point(289, 472);
            this.write_btn.Name = "write_btn";
            this.write_btn.Size = new System.Drawing.Size(75, 23);
            this.write_btn.TabIndex = 10;
            this.write_btn.Text = "写数据";
            this.write_btn.UseVisualStyleBackColor = true;
            this.write_btn.Click += new System.EventHandler(this.write_btn_Click);
            // 
            // read_btn
            // 
            this.read_btn.Location = new System.Drawing.Point(455, 472);
            this.read_btn.Name = "read_btn";
            this.read_btn.Size = new System.Drawing.Size(75, 23);
            this.read_btn.TabIndex = 11;
            this.read_btn.Text = "读数据";
            this.read_btn.UseVisualStyleBackColor = true;
            this.read_btn.Click += new System.EventHandler(this.read_btn_Click);
            // 
            // address
            // 
            this.address.AutoSize = true;
            this.address.Location = new System.Drawing.Point(13, 86);
            this.address.Name = "address";
            this.address.Size = new System.Drawing.Size(77, 12);
            this.address.TabIndex = 12;
            this.address.Text = "首页地址: 0x";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(273, 85);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(23, 12);
            this.label1.TabIndex = 14;
            this.label1.Text = "Hex";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(503, 85);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 12);
            this.label2.TabIndex = 15;
            this.label2.Text = "ASCII";
            // 
            // hex_tb
            // 
            this.hex_tb.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.hex_tb.Location = new System.Drawing.Point(15, 123);
            this.hex_tb.Name = "hex_tb";
            this.hex_tb.Size = new System.Drawing.Size(639, 343);
            this.hex_tb.TabIndex = 16;
            this.hex_tb.Text = "";
            this.hex_tb.SelectionChanged += new System.EventHandler(this.hex_tb_SelectionChanged);
            this.hex_tb.MouseClick += new System.Windows.Forms.MouseEventHandler(this.hex_tb_MouseClick);
            this.hex_tb.KeyDown += new System.Windows.Forms.KeyEventHandler(this.hex_tb_KeyDown);
            // 
            // warning_lb
            // 
            this.warning_lb.AutoSize = true;
            this.warning_lb.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.warning_lb.ForeColor = System.Drawing.Color.Red;
            this.warning_lb.Location = new System.Drawing.Point(174, 512);
            this.warning_lb.Name = "warning_lb";
            this.warning_lb.Size = new System.Drawing.Size(0, 14);
            this.warning_lb.TabIndex = 17;
            this.warning_lb.Visible = false;
            // 
            // address_tb
            // 
            this.address_tb.Location = new System.Drawing.Point(96, 83);
            this.address_tb.Name = "address_tb";
            this.address_tb.Size = new System.Drawing.Size(89, 21);
            this.address_tb.TabIndex = 18;
            this.address_tb.Text = "00000000";
            this.address_tb.SelectionChanged += new System.EventHandler(this.address_tb_SelectionChanged);
            this.address_tb.MouseClick += new System.Windows.Forms.MouseEventHandler(this.address_tb_MouseClick);
            this.address_tb.TextChanged += new System.EventHandler(this.address_tb_TextChanged);
            this.address_tb.KeyDown += new System.Windows.Forms.KeyEventHandler(this.address_tb_KeyDown);
            this.address_tb.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.address_tb_KeyPress);
            // 
            // DataFlashWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(666, 541);
            this.Controls.Add(this.address_tb);
            this.Controls.Add(this.warning_lb);
            this.Controls.Add(this.hex_tb);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.address);
            this.Controls.Add(this.read_btn);
            this.Controls.Add(this.write_btn);
            this.Controls.Add(this.erase_btn);
            this.Controls.Add(this.random_btn);
            this.Controls.Add(this.fill_btn);
            this.Controls.Add(this.local_btn);
            this.Controls.Add(this.next_btn);
            this.Controls.Add(this.find_btn);
            this.Controls.Add(this.four_byte);
            this.Controls.Add(this.two_byte);
            this.Controls.Add(this.one_byte);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "DataFlashWindow";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "...";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private RadioButton one_byte;
        private RadioButton two_byte;
        private RadioButton four_byte;
        private Button find_btn;
        private Button next_btn;
        private Button local_btn;
        private Button fill_btn;
        private Button random_btn;
        private Button erase_btn;
        private Button write_btn;
        private Button read_btn;
        private Label address;
        private RichTextBox hex_tb;
        private Label label1;
        private Label label2;
        private Label warning_lb;
        private RichTextBox address_tb;
    }
}
