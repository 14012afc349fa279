namespace BootISP
{
    partial class MainWindow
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
            this.serial_gb = new System.Windows.Forms.GroupBox();
            this.product_gb = new System.Windows.Forms.GroupBox();
            this.file_gb = new System.Windows.Forms.GroupBox();
            this.option_gb = new System.Windows.Forms.GroupBox();
            this.action_gb = new System.Windows.Forms.GroupBox();
            this.config_gb = new System.Windows.Forms.GroupBox();
            this.port_label = new System.Windows.Forms.Label();
            this.port_cb = new System.Windows.Forms.ComboBox();
            this.baud_label = new System.Windows.Forms.Label();
            this.baud_cb = new System.Windows.Forms.ComboBox();
            this.parity_label = new System.Windows.Forms.Label();
            this.parity_cb = new System.Windows.Forms.ComboBox();
            this.stopbits_label = new System.Windows.Forms.Label();
            this.stopbits_cb = new System.Windows.Forms.ComboBox();
            this.timeout_label = new System.Windows.Forms.Label();
            this.timeout_cb = new System.Windows.Forms.ComboBox();
            this.open_btn = new System.Windows.Forms.Button();
            this.product_cb = new System.Windows.Forms.ComboBox();
            this.load_hex_btn = new System.Windows.Forms.Button();
            this.load_bin_btn = new System.Windows.Forms.Button();
            this.bin_address_label = new System.Windows.Forms.Label();
            this.bin_address_tb = new System.Windows.Forms.TextBox();
            this.checksum_lb = new System.Windows.Forms.Label();
            this.erase_label = new System.Windows.Forms.Label();
            this.erase_cb = new System.Windows.Forms.ComboBox();
            this.verify_label = new System.Windows.Forms.Label();
            this.verify_cb = new System.Windows.Forms.ComboBox();
            this.info_chk = new System.Windows.Forms.CheckBox();
            this.go_chk = new System.Windows.Forms.CheckBox();
            this.go_address_tb = new System.Windows.Forms.TextBox();
            this.start_btn = new System.Windows.Forms.Button();
            this.erase_btn = new System.Windows.Forms.Button();
            this.check_empty_btn = new System.Windows.Forms.Button();
            this.program_btn = new System.Windows.Forms.Button();
            this.verify_btn = new System.Windows.Forms.Button();
            this.go_btn = new System.Windows.Forms.Button();
            this.simple_go_btn = new System.Windows.Forms.Button();
            this.read_chip_btn = new System.Windows.Forms.Button();
            this.auto_run_btn = new System.Windows.Forms.Button();
            this.stop_btn = new System.Windows.Forms.Button();
            this.continual_run_btn = new System.Windows.Forms.Button();
            this.continual_count_lb = new System.Windows.Forms.Label();
            this.read_checksum_btn = new System.Windows.Forms.Button();
            this.crc_tb = new System.Windows.Forms.TextBox();
            this.mem_address_label = new System.Windows.Forms.Label();
            this.mem_address_tb = new System.Windows.Forms.TextBox();
            this.mem_data_label = new System.Windows.Forms.Label();
            this.mem_data_tb = new System.Windows.Forms.TextBox();
            this.read_mem_btn = new System.Windows.Forms.Button();
            this.write_mem_btn = new System.Windows.Forms.Button();
            this.dataflash_btn = new System.Windows.Forms.Button();
            this.combine_btn = new System.Windows.Forms.Button();
            this.config_panel = new System.Windows.Forms.FlowLayoutPanel();
            this.warning_lb = new System.Windows.Forms.Label();
            this.status_lb = new System.Windows.Forms.Label();
            this.serial_gb.SuspendLayout();
            this.product_gb.SuspendLayout();
            this.file_gb.SuspendLayout();
            this.option_gb.SuspendLayout();
            this.action_gb.SuspendLayout();
            this.config_gb.SuspendLayout();
            this.SuspendLayout();
            // 
            // serial_gb
            // 
            this.serial_gb.Controls.Add(this.port_label);
            this.serial_gb.Controls.Add(this.port_cb);
            this.serial_gb.Controls.Add(this.baud_label);
            this.serial_gb.Controls.Add(this.baud_cb);
            this.serial_gb.Controls.Add(this.parity_label);
            this.serial_gb.Controls.Add(this.parity_cb);
            this.serial_gb.Controls.Add(this.stopbits_label);
            this.serial_gb.Controls.Add(this.stopbits_cb);
            this.serial_gb.Controls.Add(this.timeout_label);
            this.serial_gb.Controls.Add(this.timeout_cb);
            this.serial_gb.Controls.Add(this.open_btn);
            this.serial_gb.Location = new System.Drawing.Point(12, 12);
            this.serial_gb.Name = "serial_gb";
            this.serial_gb.Size = new System.Drawing.Size(260, 200);
            this.serial_gb.Text = "串口设置";
            // 
            // product_gb
            // 
            this.product_gb.Controls.Add(this.product_cb);
            this.product_gb.Location = new System.Drawing.Point(12, 218);
            this.product_gb.Name = "product_gb";
            this.product_gb.Size = new System.Drawing.Size(260, 52);
            this.product_gb.Text = "芯片型号";
            // 
            // file_gb
            // 
            this.file_gb.Controls.Add(this.load_hex_btn);
            this.file_gb.Controls.Add(this.load_bin_btn);
            this.file_gb.Controls.Add(this.bin_address_label);
            this.file_gb.Controls.Add(this.bin_address_tb);
            this.file_gb.Controls.Add(this.checksum_lb);
            this.file_gb.Location = new System.Drawing.Point(12, 276);
            this.file_gb.Name = "file_gb";
            this.file_gb.Size = new System.Drawing.Size(260, 100);
            this.file_gb.Text = "文件";
            // 
            // option_gb
            // 
            this.option_gb.Controls.Add(this.erase_label);
            this.option_gb.Controls.Add(this.erase_cb);
            this.option_gb.Controls.Add(this.verify_label);
            this.option_gb.Controls.Add(this.verify_cb);
            this.option_gb.Controls.Add(this.info_chk);
            this.option_gb.Controls.Add(this.go_chk);
            this.option_gb.Controls.Add(this.go_address_tb);
            this.option_gb.Location = new System.Drawing.Point(12, 382);
            this.option_gb.Name = "option_gb";
            this.option_gb.Size = new System.Drawing.Size(260, 130);
            this.option_gb.Text = "选项";
            // 
            // action_gb
            // 
            this.action_gb.Controls.Add(this.start_btn);
            this.action_gb.Controls.Add(this.erase_btn);
            this.action_gb.Controls.Add(this.check_empty_btn);
            this.action_gb.Controls.Add(this.program_btn);
            this.action_gb.Controls.Add(this.verify_btn);
            this.action_gb.Controls.Add(this.go_btn);
            this.action_gb.Controls.Add(this.simple_go_btn);
            this.action_gb.Controls.Add(this.read_chip_btn);
            this.action_gb.Controls.Add(this.auto_run_btn);
            this.action_gb.Controls.Add(this.stop_btn);
            this.action_gb.Controls.Add(this.continual_run_btn);
            this.action_gb.Controls.Add(this.continual_count_lb);
            this.action_gb.Controls.Add(this.read_checksum_btn);
            this.action_gb.Controls.Add(this.crc_tb);
            this.action_gb.Controls.Add(this.mem_address_label);
            this.action_gb.Controls.Add(this.mem_address_tb);
            this.action_gb.Controls.Add(this.mem_data_label);
            this.action_gb.Controls.Add(this.mem_data_tb);
            this.action_gb.Controls.Add(this.read_mem_btn);
            this.action_gb.Controls.Add(this.write_mem_btn);
            this.action_gb.Controls.Add(this.dataflash_btn);
            this.action_gb.Controls.Add(this.combine_btn);
            this.action_gb.Location = new System.Drawing.Point(284, 12);
            this.action_gb.Name = "action_gb";
            this.action_gb.Size = new System.Drawing.Size(300, 500);
            this.action_gb.Text = "操作";
            // 
            // config_gb
            // 
            this.config_gb.Controls.Add(this.config_panel);
            this.config_gb.Controls.Add(this.warning_lb);
            this.config_gb.Location = new System.Drawing.Point(596, 12);
            this.config_gb.Name = "config_gb";
            this.config_gb.Size = new System.Drawing.Size(330, 500);
            this.config_gb.Text = "配置字";
            // 
            // port_label
            // 
            this.port_label.AutoSize = true;
            this.port_label.Location = new System.Drawing.Point(10, 27);
            this.port_label.Name = "port_label";
            this.port_label.Text = "端口";
            // 
            // port_cb
            // 
            this.port_cb.Location = new System.Drawing.Point(90, 24);
            this.port_cb.Name = "port_cb";
            this.port_cb.Size = new System.Drawing.Size(160, 20);
            this.port_cb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.port_cb.TabIndex = 0;
            // 
            // baud_label
            // 
            this.baud_label.AutoSize = true;
            this.baud_label.Location = new System.Drawing.Point(10, 55);
            this.baud_label.Name = "baud_label";
            this.baud_label.Text = "波特率";
            // 
            // baud_cb
            // 
            this.baud_cb.Location = new System.Drawing.Point(90, 52);
            this.baud_cb.Name = "baud_cb";
            this.baud_cb.Size = new System.Drawing.Size(160, 20);
            this.baud_cb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.baud_cb.TabIndex = 1;
            // 
            // parity_label
            // 
            this.parity_label.AutoSize = true;
            this.parity_label.Location = new System.Drawing.Point(10, 83);
            this.parity_label.Name = "parity_label";
            this.parity_label.Text = "校验位";
            // 
            // parity_cb
            // 
            this.parity_cb.Location = new System.Drawing.Point(90, 80);
            this.parity_cb.Name = "parity_cb";
            this.parity_cb.Size = new System.Drawing.Size(160, 20);
            this.parity_cb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.parity_cb.TabIndex = 2;
            // 
            // stopbits_label
            // 
            this.stopbits_label.AutoSize = true;
            this.stopbits_label.Location = new System.Drawing.Point(10, 111);
            this.stopbits_label.Name = "stopbits_label";
            this.stopbits_label.Text = "停止位";
            // 
            // stopbits_cb
            // 
            this.stopbits_cb.Location = new System.Drawing.Point(90, 108);
            this.stopbits_cb.Name = "stopbits_cb";
            this.stopbits_cb.Size = new System.Drawing.Size(160, 20);
            this.stopbits_cb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.stopbits_cb.TabIndex = 3;
            // 
            // timeout_label
            // 
            this.timeout_label.AutoSize = true;
            this.timeout_label.Location = new System.Drawing.Point(10, 139);
            this.timeout_label.Name = "timeout_label";
            this.timeout_label.Text = "超时(ms)";
            // 
            // timeout_cb
            // 
            this.timeout_cb.Location = new System.Drawing.Point(90, 136);
            this.timeout_cb.Name = "timeout_cb";
            this.timeout_cb.Size = new System.Drawing.Size(160, 20);
            this.timeout_cb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.timeout_cb.TabIndex = 4;
            this.timeout_cb.SelectedIndexChanged += new System.EventHandler(this.timeout_cb_SelectedIndexChanged);
            // 
            // open_btn
            // 
            this.open_btn.Location = new System.Drawing.Point(90, 166);
            this.open_btn.Name = "open_btn";
            this.open_btn.Size = new System.Drawing.Size(160, 25);
            this.open_btn.UseVisualStyleBackColor = true;
            this.open_btn.TabIndex = 5;
            this.open_btn.Text = "打开串口";
            this.open_btn.Click += new System.EventHandler(this.open_btn_Click);
            // 
            // product_cb
            // 
            this.product_cb.Location = new System.Drawing.Point(10, 20);
            this.product_cb.Name = "product_cb";
            this.product_cb.Size = new System.Drawing.Size(240, 20);
            this.product_cb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.product_cb.TabIndex = 0;
            this.product_cb.SelectedIndexChanged += new System.EventHandler(this.product_cb_SelectedIndexChanged);
            // 
            // load_hex_btn
            // 
            this.load_hex_btn.Location = new System.Drawing.Point(10, 20);
            this.load_hex_btn.Name = "load_hex_btn";
            this.load_hex_btn.Size = new System.Drawing.Size(75, 25);
            this.load_hex_btn.UseVisualStyleBackColor = true;
            this.load_hex_btn.TabIndex = 0;
            this.load_hex_btn.Text = "载入Hex";
            this.load_hex_btn.Click += new System.EventHandler(this.load_hex_btn_Click);
            // 
            // load_bin_btn
            // 
            this.load_bin_btn.Location = new System.Drawing.Point(10, 50);
            this.load_bin_btn.Name = "load_bin_btn";
            this.load_bin_btn.Size = new System.Drawing.Size(75, 25);
            this.load_bin_btn.UseVisualStyleBackColor = true;
            this.load_bin_btn.TabIndex = 1;
            this.load_bin_btn.Text = "载入Bin";
            this.load_bin_btn.Click += new System.EventHandler(this.load_bin_btn_Click);
            // 
            // bin_address_label
            // 
            this.bin_address_label.AutoSize = true;
            this.bin_address_label.Location = new System.Drawing.Point(95, 55);
            this.bin_address_label.Name = "bin_address_label";
            this.bin_address_label.Text = "Bin地址: 0x";
            // 
            // bin_address_tb
            // 
            this.bin_address_tb.Location = new System.Drawing.Point(170, 51);
            this.bin_address_tb.Name = "bin_address_tb";
            this.bin_address_tb.Size = new System.Drawing.Size(80, 21);
            this.bin_address_tb.MaxLength = 8;
            this.bin_address_tb.TabIndex = 2;
            this.bin_address_tb.Text = "08000000";
            // 
            // checksum_lb
            // 
            this.checksum_lb.AutoSize = true;
            this.checksum_lb.Location = new System.Drawing.Point(10, 80);
            this.checksum_lb.Name = "checksum_lb";
            this.checksum_lb.Text = "";
            // 
            // erase_label
            // 
            this.erase_label.AutoSize = true;
            this.erase_label.Location = new System.Drawing.Point(10, 23);
            this.erase_label.Name = "erase_label";
            this.erase_label.Text = "擦除方式";
            // 
            // erase_cb
            // 
            this.erase_cb.Items.AddRange(new object[] { "页擦除", "全擦除", "块擦除", "二次开发擦除" });
            this.erase_cb.Location = new System.Drawing.Point(90, 20);
            this.erase_cb.Name = "erase_cb";
            this.erase_cb.Size = new System.Drawing.Size(160, 20);
            this.erase_cb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.erase_cb.TabIndex = 0;
            this.erase_cb.SelectedIndexChanged += new System.EventHandler(this.erase_cb_SelectedIndexChanged);
            // 
            // verify_label
            // 
            this.verify_label.AutoSize = true;
            this.verify_label.Location = new System.Drawing.Point(10, 51);
            this.verify_label.Name = "verify_label";
            this.verify_label.Text = "校验方式";
            // 
            // verify_cb
            // 
            this.verify_cb.Items.AddRange(new object[] { "不校验", "页校验", "全校验" });
            this.verify_cb.Location = new System.Drawing.Point(90, 48);
            this.verify_cb.Name = "verify_cb";
            this.verify_cb.Size = new System.Drawing.Size(160, 20);
            this.verify_cb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.verify_cb.TabIndex = 1;
            this.verify_cb.SelectedIndexChanged += new System.EventHandler(this.verify_cb_SelectedIndexChanged);
            // 
            // info_chk
            // 
            this.info_chk.Location = new System.Drawing.Point(10, 76);
            this.info_chk.Name = "info_chk";
            this.info_chk.Size = new System.Drawing.Size(240, 20);
            this.info_chk.UseVisualStyleBackColor = true;
            this.info_chk.TabIndex = 2;
            this.info_chk.Text = "更新信息区";
            this.info_chk.CheckedChanged += new System.EventHandler(this.info_chk_CheckedChanged);
            // 
            // go_chk
            // 
            this.go_chk.Location = new System.Drawing.Point(10, 102);
            this.go_chk.Name = "go_chk";
            this.go_chk.Size = new System.Drawing.Size(110, 20);
            this.go_chk.UseVisualStyleBackColor = true;
            this.go_chk.TabIndex = 3;
            this.go_chk.Text = "烧录后运行: 0x";
            this.go_chk.CheckedChanged += new System.EventHandler(this.go_option_Changed);
            // 
            // go_address_tb
            // 
            this.go_address_tb.Location = new System.Drawing.Point(130, 101);
            this.go_address_tb.Name = "go_address_tb";
            this.go_address_tb.Size = new System.Drawing.Size(120, 21);
            this.go_address_tb.MaxLength = 8;
            this.go_address_tb.TabIndex = 4;
            this.go_address_tb.Text = "08000000";
            this.go_address_tb.TextChanged += new System.EventHandler(this.go_option_Changed);
            // 
            // start_btn
            // 
            this.start_btn.Location = new System.Drawing.Point(10, 20);
            this.start_btn.Name = "start_btn";
            this.start_btn.Size = new System.Drawing.Size(130, 27);
            this.start_btn.UseVisualStyleBackColor = true;
            this.start_btn.TabIndex = 0;
            this.start_btn.Text = "启动";
            this.start_btn.Click += new System.EventHandler(this.start_btn_Click);
            // 
            // erase_btn
            // 
            this.erase_btn.Location = new System.Drawing.Point(150, 20);
            this.erase_btn.Name = "erase_btn";
            this.erase_btn.Size = new System.Drawing.Size(130, 27);
            this.erase_btn.UseVisualStyleBackColor = true;
            this.erase_btn.TabIndex = 1;
            this.erase_btn.Text = "擦除";
            this.erase_btn.Click += new System.EventHandler(this.erase_btn_Click);
            // 
            // check_empty_btn
            // 
            this.check_empty_btn.Location = new System.Drawing.Point(10, 52);
            this.check_empty_btn.Name = "check_empty_btn";
            this.check_empty_btn.Size = new System.Drawing.Size(130, 27);
            this.check_empty_btn.UseVisualStyleBackColor = true;
            this.check_empty_btn.TabIndex = 2;
            this.check_empty_btn.Text = "查空";
            this.check_empty_btn.Click += new System.EventHandler(this.check_empty_btn_Click);
            // 
            // program_btn
            // 
            this.program_btn.Location = new System.Drawing.Point(150, 52);
            this.program_btn.Name = "program_btn";
            this.program_btn.Size = new System.Drawing.Size(130, 27);
            this.program_btn.UseVisualStyleBackColor = true;
            this.program_btn.TabIndex = 3;
            this.program_btn.Text = "烧录";
            this.program_btn.Click += new System.EventHandler(this.program_btn_Click);
            // 
            // verify_btn
            // 
            this.verify_btn.Location = new System.Drawing.Point(10, 84);
            this.verify_btn.Name = "verify_btn";
            this.verify_btn.Size = new System.Drawing.Size(130, 27);
            this.verify_btn.UseVisualStyleBackColor = true;
            this.verify_btn.TabIndex = 4;
            this.verify_btn.Text = "校验";
            this.verify_btn.Click += new System.EventHandler(this.verify_btn_Click);
            // 
            // go_btn
            // 
            this.go_btn.Location = new System.Drawing.Point(150, 84);
            this.go_btn.Name = "go_btn";
            this.go_btn.Size = new System.Drawing.Size(130, 27);
            this.go_btn.UseVisualStyleBackColor = true;
            this.go_btn.TabIndex = 5;
            this.go_btn.Text = "运行";
            this.go_btn.Click += new System.EventHandler(this.go_btn_Click);
            // 
            // simple_go_btn
            // 
            this.simple_go_btn.Location = new System.Drawing.Point(10, 116);
            this.simple_go_btn.Name = "simple_go_btn";
            this.simple_go_btn.Size = new System.Drawing.Size(130, 27);
            this.simple_go_btn.UseVisualStyleBackColor = true;
            this.simple_go_btn.TabIndex = 6;
            this.simple_go_btn.Text = "快速运行";
            this.simple_go_btn.Click += new System.EventHandler(this.simple_go_btn_Click);
            // 
            // read_chip_btn
            // 
            this.read_chip_btn.Location = new System.Drawing.Point(150, 116);
            this.read_chip_btn.Name = "read_chip_btn";
            this.read_chip_btn.Size = new System.Drawing.Size(130, 27);
            this.read_chip_btn.UseVisualStyleBackColor = true;
            this.read_chip_btn.TabIndex = 7;
            this.read_chip_btn.Text = "读芯片";
            this.read_chip_btn.Click += new System.EventHandler(this.read_chip_btn_Click);
            // 
            // auto_run_btn
            // 
            this.auto_run_btn.Location = new System.Drawing.Point(10, 148);
            this.auto_run_btn.Name = "auto_run_btn";
            this.auto_run_btn.Size = new System.Drawing.Size(130, 27);
            this.auto_run_btn.UseVisualStyleBackColor = true;
            this.auto_run_btn.TabIndex = 8;
            this.auto_run_btn.Text = "自动烧录";
            this.auto_run_btn.Click += new System.EventHandler(this.auto_run_btn_Click);
            // 
            // stop_btn
            // 
            this.stop_btn.Location = new System.Drawing.Point(150, 148);
            this.stop_btn.Name = "stop_btn";
            this.stop_btn.Size = new System.Drawing.Size(130, 27);
            this.stop_btn.UseVisualStyleBackColor = true;
            this.stop_btn.Enabled = false;
            this.stop_btn.TabIndex = 9;
            this.stop_btn.Text = "停止";
            this.stop_btn.Click += new System.EventHandler(this.stop_btn_Click);
            // 
            // continual_run_btn
            // 
            this.continual_run_btn.Location = new System.Drawing.Point(10, 186);
            this.continual_run_btn.Name = "continual_run_btn";
            this.continual_run_btn.Size = new System.Drawing.Size(130, 27);
            this.continual_run_btn.UseVisualStyleBackColor = true;
            this.continual_run_btn.TabIndex = 10;
            this.continual_run_btn.Text = "连续烧录";
            this.continual_run_btn.Click += new System.EventHandler(this.continual_run_btn_Click);
            // 
            // continual_count_lb
            // 
            this.continual_count_lb.AutoSize = true;
            this.continual_count_lb.Location = new System.Drawing.Point(150, 192);
            this.continual_count_lb.Name = "continual_count_lb";
            this.continual_count_lb.Text = "0";
            // 
            // read_checksum_btn
            // 
            this.read_checksum_btn.Location = new System.Drawing.Point(10, 220);
            this.read_checksum_btn.Name = "read_checksum_btn";
            this.read_checksum_btn.Size = new System.Drawing.Size(130, 27);
            this.read_checksum_btn.UseVisualStyleBackColor = true;
            this.read_checksum_btn.TabIndex = 11;
            this.read_checksum_btn.Text = "读校验和";
            this.read_checksum_btn.Click += new System.EventHandler(this.read_checksum_btn_Click);
            // 
            // crc_tb
            // 
            this.crc_tb.Location = new System.Drawing.Point(150, 223);
            this.crc_tb.Name = "crc_tb";
            this.crc_tb.Size = new System.Drawing.Size(130, 21);
            this.crc_tb.ReadOnly = true;
            this.crc_tb.TabIndex = 12;
            // 
            // mem_address_label
            // 
            this.mem_address_label.AutoSize = true;
            this.mem_address_label.Location = new System.Drawing.Point(10, 263);
            this.mem_address_label.Name = "mem_address_label";
            this.mem_address_label.Text = "地址: 0x";
            // 
            // mem_address_tb
            // 
            this.mem_address_tb.Location = new System.Drawing.Point(90, 260);
            this.mem_address_tb.Name = "mem_address_tb";
            this.mem_address_tb.Size = new System.Drawing.Size(190, 21);
            this.mem_address_tb.MaxLength = 8;
            this.mem_address_tb.TabIndex = 13;
            this.mem_address_tb.Text = "08000000";
            // 
            // mem_data_label
            // 
            this.mem_data_label.AutoSize = true;
            this.mem_data_label.Location = new System.Drawing.Point(10, 291);
            this.mem_data_label.Name = "mem_data_label";
            this.mem_data_label.Text = "数据: 0x";
            // 
            // mem_data_tb
            // 
            this.mem_data_tb.Location = new System.Drawing.Point(90, 288);
            this.mem_data_tb.Name = "mem_data_tb";
            this.mem_data_tb.Size = new System.Drawing.Size(190, 21);
            this.mem_data_tb.MaxLength = 8;
            this.mem_data_tb.TabIndex = 14;
            this.mem_data_tb.Text = "00000000";
            // 
            // read_mem_btn
            // 
            this.read_mem_btn.Location = new System.Drawing.Point(10, 316);
            this.read_mem_btn.Name = "read_mem_btn";
            this.read_mem_btn.Size = new System.Drawing.Size(130, 27);
            this.read_mem_btn.UseVisualStyleBackColor = true;
            this.read_mem_btn.TabIndex = 15;
            this.read_mem_btn.Text = "读取";
            this.read_mem_btn.Click += new System.EventHandler(this.read_mem_btn_Click);
            // 
            // write_mem_btn
            // 
            this.write_mem_btn.Location = new System.Drawing.Point(150, 316);
            this.write_mem_btn.Name = "write_mem_btn";
            this.write_mem_btn.Size = new System.Drawing.Size(130, 27);
            this.write_mem_btn.UseVisualStyleBackColor = true;
            this.write_mem_btn.TabIndex = 16;
            this.write_mem_btn.Text = "写入";
            this.write_mem_btn.Click += new System.EventHandler(this.write_mem_btn_Click);
            // 
            // dataflash_btn
            // 
            this.dataflash_btn.Location = new System.Drawing.Point(10, 360);
            this.dataflash_btn.Name = "dataflash_btn";
            this.dataflash_btn.Size = new System.Drawing.Size(130, 27);
            this.dataflash_btn.UseVisualStyleBackColor = true;
            this.dataflash_btn.TabIndex = 17;
            this.dataflash_btn.Text = "DataFlash";
            this.dataflash_btn.Click += new System.EventHandler(this.dataflash_btn_Click);
            // 
            // combine_btn
            // 
            this.combine_btn.Location = new System.Drawing.Point(150, 360);
            this.combine_btn.Name = "combine_btn";
            this.combine_btn.Size = new System.Drawing.Size(130, 27);
            this.combine_btn.UseVisualStyleBackColor = true;
            this.combine_btn.TabIndex = 18;
            this.combine_btn.Text = "文件合并";
            this.combine_btn.Click += new System.EventHandler(this.combine_btn_Click);
            // 
            // config_panel
            // 
            this.config_panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.config_panel.AutoScroll = true;
            this.config_panel.Name = "config_panel";
            this.config_panel.TabIndex = 0;
            // 
            // warning_lb
            // 
            this.warning_lb.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.warning_lb.Name = "warning_lb";
            this.warning_lb.ForeColor = System.Drawing.Color.Red;
            this.warning_lb.Visible = false;
            this.warning_lb.Text = "";
            // 
            // status_lb
            // 
            this.status_lb.AutoSize = true;
            this.status_lb.Location = new System.Drawing.Point(12, 522);
            this.status_lb.Name = "status_lb";
            this.status_lb.Text = "就绪";
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(940, 545);
            this.Controls.Add(this.serial_gb);
            this.Controls.Add(this.product_gb);
            this.Controls.Add(this.file_gb);
            this.Controls.Add(this.option_gb);
            this.Controls.Add(this.action_gb);
            this.Controls.Add(this.config_gb);
            this.Controls.Add(this.status_lb);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainWindow";
            this.Text = "BootISP";
            this.serial_gb.ResumeLayout(false);
            this.serial_gb.PerformLayout();
            this.product_gb.ResumeLayout(false);
            this.product_gb.PerformLayout();
            this.file_gb.ResumeLayout(false);
            this.file_gb.PerformLayout();
            this.option_gb.ResumeLayout(false);
            this.option_gb.PerformLayout();
            this.action_gb.ResumeLayout(false);
            this.action_gb.PerformLayout();
            this.config_gb.ResumeLayout(false);
            this.config_gb.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox serial_gb;
        private System.Windows.Forms.GroupBox product_gb;
        private System.Windows.Forms.GroupBox file_gb;
        private System.Windows.Forms.GroupBox option_gb;
        private System.Windows.Forms.GroupBox action_gb;
        private System.Windows.Forms.GroupBox config_gb;
        private System.Windows.Forms.Label port_label;
        private System.Windows.Forms.ComboBox port_cb;
        private System.Windows.Forms.Label baud_label;
        private System.Windows.Forms.ComboBox baud_cb;
        private System.Windows.Forms.Label parity_label;
        private System.Windows.Forms.ComboBox parity_cb;
        private System.Windows.Forms.Label stopbits_label;
        private System.Windows.Forms.ComboBox stopbits_cb;
        private System.Windows.Forms.Label timeout_label;
        private System.Windows.Forms.ComboBox timeout_cb;
        private System.Windows.Forms.Button open_btn;
        private System.Windows.Forms.ComboBox product_cb;
        private System.Windows.Forms.Button load_hex_btn;
        private System.Windows.Forms.Button load_bin_btn;
        private System.Windows.Forms.Label bin_address_label;
        private System.Windows.Forms.TextBox bin_address_tb;
        private System.Windows.Forms.Label checksum_lb;
        private System.Windows.Forms.Label erase_label;
        private System.Windows.Forms.ComboBox erase_cb;
        private System.Windows.Forms.Label verify_label;
        private System.Windows.Forms.ComboBox verify_cb;
        private System.Windows.Forms.CheckBox info_chk;
        private System.Windows.Forms.CheckBox go_chk;
        private System.Windows.Forms.TextBox go_address_tb;
        private System.Windows.Forms.Button start_btn;
        private System.Windows.Forms.Button erase_btn;
        private System.Windows.Forms.Button check_empty_btn;
        private System.Windows.Forms.Button program_btn;
        private System.Windows.Forms.Button verify_btn;
        private System.Windows.Forms.Button go_btn;
        private System.Windows.Forms.Button simple_go_btn;
        private System.Windows.Forms.Button read_chip_btn;
        private System.Windows.Forms.Button auto_run_btn;
        private System.Windows.Forms.Button stop_btn;
        private System.Windows.Forms.Button continual_run_btn;
        private System.Windows.Forms.Label continual_count_lb;
        private System.Windows.Forms.Button read_checksum_btn;
        private System.Windows.Forms.TextBox crc_tb;
        private System.Windows.Forms.Label mem_address_label;
        private System.Windows.Forms.TextBox mem_address_tb;
        private System.Windows.Forms.Label mem_data_label;
        private System.Windows.Forms.TextBox mem_data_tb;
        private System.Windows.Forms.Button read_mem_btn;
        private System.Windows.Forms.Button write_mem_btn;
        private System.Windows.Forms.Button dataflash_btn;
        private System.Windows.Forms.Button combine_btn;
        private System.Windows.Forms.FlowLayoutPanel config_panel;
        private System.Windows.Forms.Label warning_lb;
        private System.Windows.Forms.Label status_lb;
    }
}
