/*
 * Builds the programming tool's main form and forwards every option change and button click to one
 * Boot object that does the work. The constructor fills the port, baud, parity, stop-bit, timeout,
 * erase, verify and product lists. Choosing a product sets Boot's product and chip, then rebuilds
 * the config panels, whose edits are written back into the chip's config word or page string.
 * Boot's worker thread reports through the static Instance, and the Set methods marshal those
 * updates onto the UI thread. SetRunningState enables the action buttons and the stop button in
 * opposite ways.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Windows.Forms;

namespace BootISP
{
    /// <summary>
    /// 主窗口：串口、型号、文件、选项与各项操作，Boot的工作线程通过Instance汇报状态
    /// </summary>
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Assigned by the constructor and never cleared; a second MainWindow would replace the
        /// first as the target of status reports.
        /// </summary>
        public static MainWindow Instance = null;

        private Boot boot = null;
        private ChipManagement chip_management = null;
        private ProductManagement product_management = null;
        private DataFlashWindow dataflash_window = null;
        /// <summary>
        /// Buttons that SetRunningState switches together; stop_btn is kept out because it is
        /// always set to the opposite state.
        /// </summary>
        private Button[] action_buttons = null;

        public MainWindow()
        {
            // Set first, so Instance already points at this form when Boot and the managers are
            // built.
            Instance = this;
            InitializeComponent();
            action_buttons = new Button[] { start_btn, erase_btn, check_empty_btn, program_btn, verify_btn, go_btn, simple_go_btn,
                read_chip_btn, read_checksum_btn, auto_run_btn, continual_run_btn, read_mem_btn, write_mem_btn };

            boot = new Boot();
            chip_management = new ChipManagement();
            product_management = new ProductManagement();

            // With no ports found the combo stays empty and unselected, so open_btn_Click would
            // pass an empty port_cb.Text.
            port_cb.Items.AddRange(SerialComm.GetAllPorts());
            if (port_cb.Items.Count > 0)
            {
                port_cb.SelectedIndex = 0;
            }
            foreach (int baudrate in ConstantDefine.SupportBaudRate)
            {
                baud_cb.Items.Add(baudrate);
            }
            // DefaultBaudRate is used as an index into the list just filled, not as a baud value,
            // so it must be less than the length of SupportBaudRate.
            baud_cb.SelectedIndex = ConstantDefine.DefaultBaudRate;
            // Items are boxed enum values, so open_btn_Click can cast SelectedItem straight back
            // to Parity and StopBits.
            parity_cb.Items.AddRange(new object[] { Parity.None, Parity.Odd, Parity.Even, Parity.Mark, Parity.Space });
            parity_cb.SelectedIndex = 0;
            stopbits_cb.Items.AddRange(new object[] { StopBits.One, StopBits.OnePointFive, StopBits.Two });
            stopbits_cb.SelectedIndex = 0;
            foreach (int timeout in ConstantDefine.SupportTimeout)
            {
                timeout_cb.Items.Add(timeout);
            }
            timeout_cb.SelectedIndex = 0;
            // The erase and verify combos map index to enum value in both directions, here and in
            // their change handlers, so item order must match the enums' numeric order.
            erase_cb.SelectedIndex = (int)boot.EraseType;
            verify_cb.SelectedIndex = (int)boot.VerifyType;
            // Called directly to copy the initial go_chk and go_address_tb state into Boot without
            // waiting for a user edit.
            go_option_Changed(this, EventArgs.Empty);

            foreach (Product product in product_management.Products)
            {
                product_cb.Items.Add(product.Name);
            }
            if (product_cb.Items.Count > 0)
            {
                // Moving from no selection to index 0 fires product_cb_SelectedIndexChanged, which
                // picks the chip and builds the panels; with no products none of that runs.
                product_cb.SelectedIndex = 0;
            }
        }

        #region Boot的工作线程调用，转到界面线程执行
        public void SetActionLabel(string text)
        {
            // BeginInvoke queues the update and returns at once, so the worker never waits on the
            // UI thread; queued updates run in the order they were posted.
            this.BeginInvoke((MethodInvoker)delegate { status_lb.Text = text; });
        }

        public void SetRunningState(bool running)
        {
            MethodInvoker apply = delegate
            {
                foreach (Button button in action_buttons)
                {
                    button.Enabled = !running;
                }
                stop_btn.Enabled = running;
            };
            // 按钮在界面线程上启动操作时立即生效，否则很快完成的操作的结束通知可能排在它前面
            if (this.InvokeRequired)
            {
                this.BeginInvoke(apply);
            }
            else
            {
                apply();
            }
        }

        public void SetDataText(uint data)
        {
            // Shown as hex in mem_data_tb, the same box write_mem_btn_Click reads its data from.
            this.BeginInvoke((MethodInvoker)delegate { mem_data_tb.Text = Utils.ConvertToString(data, 16, true); });
        }

        public void SetCRCDataText(uint data)
        {
            this.BeginInvoke((MethodInvoker)delegate { crc_tb.Text = Utils.ConvertToString(data, 16, true); });
        }

        public void SetContinualCount(int count)
        {
            this.BeginInvoke((MethodInvoker)delegate { continual_count_lb.Text = count.ToString(); });
        }
        #endregion

        private void product_cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index lines up with Products because the constructor added the names in
            // list order. The chip is looked up by product name, and a null result leaves the
            // panel area empty.
            Product product = product_management.Products[product_cb.SelectedIndex];
            boot.SetProduct(product);
            boot.CurrentChip = chip_management.GetChipInfoObject(product.Name);
            BuildConfigPanels();
        }

        /// <summary>
        /// 为当前芯片的每个配置项、翻页项和范围项生成面板，面板的修改写回配置字
        /// </summary>
        private void BuildConfigPanels()
        {
            // Removes the previous chip's panels and hides the shared warning label before
            // anything is rebuilt.
            config_panel.Controls.Clear();
            warning_lb.Visible = false;
            ChipInfo chip = boot.CurrentChip;
            if (chip == null)
            {
                return;
            }
            // Choose, enter and radio items are merged so that one loop builds one ConfigItemPanel
            // per item, in that order.
            List<Config.ConfigItem> items = new List<Config.ConfigItem>();
            items.AddRange(chip.ConfigInfo.ChooseItems);
            items.AddRange(chip.ConfigInfo.EnterItems);
            items.AddRange(chip.ConfigInfo.RadioItems);
            foreach (Config.ConfigItem item in items)
            {
                ConfigItemPanel panel = new ConfigItemPanel(item, warning_lb);
                // The delegate captures chip, so edits go to the chip that was current when the
                // panels were built. Each edit writes one item into CurrentConfigWord, then
                // ConvertRules are applied to the whole word.
                panel.SetConfigChangedDelegate(delegate (Config.ConfigItem config_item, string value)
                {
                    config_item.SetValueToWord(ref chip.ConfigInfo.CurrentConfigWord, value);
                    PageOperationInfo.ApplyConverts(chip.ConfigInfo.ConvertRules, ref chip.ConfigInfo.CurrentConfigWord);
                });
                config_panel.Controls.Add(panel);
                // The panel's starting value is read from the config word as it stands after any
                // earlier items were set up.
                panel.InitValue(chip.ConfigInfo.CurrentConfigWord);
            }
            PageOperationInfo info = chip.PageInfo;
            // Chips without page info get only the config item panels.
            if (info == null)
            {
                return;
            }
            foreach (PageOperationInfo.Page page in info.Pages)
            {
                PageItemPanel panel = new PageItemPanel(info, page);
                panel.SetPageItemChangedDelegate(delegate (PageOperationInfo.PageItem selected)
                {
                    // The chosen item is written into the shared CurrentString, and then the page
                    // converts are applied to the whole string.
                    selected.SetStringBySelected(ref info.CurrentString);
                    info.ApplyConverts(ref info.CurrentString);
                });
                config_panel.Controls.Add(panel);
                panel.Select(info.CurrentString);
            }
            if (info.OperationRange != null)
            {
                RangeItemPanel panel = new RangeItemPanel(info);
                // When selected is null, only the start and end are written. The converts run
                // last, so they see the final start and end values.
                panel.SetRangeItemChangedDelegate(delegate (PageOperationInfo.PageItem selected, uint start, uint end)
                {
                    if (selected != null)
                    {
                        selected.SetStringBySelected(ref info.CurrentString);
                    }
                    info.OperationRange.SetStringByStart(start, ref info.CurrentString);
                    info.OperationRange.SetStringByEnd(end, ref info.CurrentString);
                    info.ApplyConverts(ref info.CurrentString);
                });
                config_panel.Controls.Add(panel);
                panel.Select(info.CurrentString);
            }
        }

        private void open_btn_Click(object sender, EventArgs e)
        {
            if (boot.IsOpen())
            {
                boot.Close();
            }
            else
            {
                // Port settings are read only when opening; changing the combos while the port is
                // open has no effect until it is closed and reopened.
                boot.SetPort(port_cb.Text, (int)baud_cb.SelectedItem, (Parity)parity_cb.SelectedItem, (StopBits)stopbits_cb.SelectedItem);
                if (!boot.Open())
                {
                    MessageBox.Show(this, "串口打开失败");
                }
            }
            // The label follows IsOpen after the attempt, so a failed open leaves the button
            // offering to open the port.
            open_btn.Text = boot.IsOpen() ? "关闭串口" : "打开串口";
        }

        private void timeout_cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            boot.Timeout = (int)timeout_cb.SelectedItem;
        }

        private void erase_cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            boot.EraseType = (EraseType)erase_cb.SelectedIndex;
        }

        private void verify_cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            boot.VerifyType = (VerifyType)verify_cb.SelectedIndex;
        }

        private void info_chk_CheckedChanged(object sender, EventArgs e)
        {
            boot.UpdateInformation = info_chk.Checked;
        }

        private void go_option_Changed(object sender, EventArgs e)
        {
            boot.GoAfterProgram = go_chk.Checked;
            uint address;
            // An address that does not parse is ignored silently and the previous TargetAddress is
            // kept. For example "8000" sets 0x8000, but "0x8000" fails because HexNumber takes no
            // prefix.
            if (uint.TryParse(go_address_tb.Text, NumberStyles.HexNumber, null, out address))
            {
                boot.TargetAddress = address;
            }
        }

        private void load_hex_btn_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "载入Hex文件";
            ofd.Filter = "Hex Files|*.hex|All Files|*.*";
            // Thanks to short-circuiting, LoadHex runs only after OK, and the checksum label
            // changes only when it returns 0.
            if (ofd.ShowDialog(this) == DialogResult.OK && boot.LoadHex(ofd.FileName) == 0)
            {
                checksum_lb.Text = string.Format("校验和: 0x{0:X4}  CRC16: 0x{1:X4}", boot.CheckInfo.ProgramChecksum, boot.CheckInfo.ProgramCRC);
            }
        }

        private void load_bin_btn_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "载入Bin文件";
            ofd.Filter = "Bin Files|*.bin|All Files|*.*";
            uint address;
            // The address is checked only after a file is chosen; a bad address shows a message
            // and the file is not loaded.
            if (ofd.ShowDialog(this) == DialogResult.OK && ReadHexBox(bin_address_tb, "Bin地址", out address))
            {
                boot.LoadBin(ofd.FileName, address);
            }
        }

        private void start_btn_Click(object sender, EventArgs e)
        {
            boot.StartAction();
        }

        private void erase_btn_Click(object sender, EventArgs e)
        {
            boot.EraseAction();
        }

        private void check_empty_btn_Click(object sender, EventArgs e)
        {
            boot.CheckEmptyAction();
        }

        private void program_btn_Click(object sender, EventArgs e)
        {
            boot.ProgramAction();
        }

        private void verify_btn_Click(object sender, EventArgs e)
        {
            boot.VerifyAction();
        }

        private void go_btn_Click(object sender, EventArgs e)
        {
            uint address;
            if (ReadHexBox(go_address_tb, "烧录后运行地址", out address))
            {
                // Uses the address typed now, not the TargetAddress stored by go_option_Changed.
                boot.GoAction(address);
            }
        }

        private void simple_go_btn_Click(object sender, EventArgs e)
        {
            uint address;
            if (ReadHexBox(go_address_tb, "烧录后运行地址", out address))
            {
                boot.SimpleGoAction(address);
            }
        }

        private void read_chip_btn_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "保存Hex文件";
            sfd.DefaultExt = ".hex";
            sfd.Filter = "Hex Files|*.hex|All Files|*.*";
            if (sfd.ShowDialog(this) == DialogResult.OK)
            {
                boot.ReadChipAction(sfd.FileName);
            }
        }

        private void read_mem_btn_Click(object sender, EventArgs e)
        {
            uint address;
            if (ReadHexBox(mem_address_tb, "地址", out address))
            {
                boot.ReadMemoryByAddressAction(address);
            }
        }

        private void write_mem_btn_Click(object sender, EventArgs e)
        {
            uint address, data;
            // When the address fails to parse, the data box is not checked, so only one message
            // appears.
            if (ReadHexBox(mem_address_tb, "地址", out address) && ReadHexBox(mem_data_tb, "数据", out data))
            {
                boot.WriteMemoryByAddressAction(address, data);
            }
        }

        /// <summary>
        /// 读取十六进制的地址或数据框，为空或不是十六进制数时提示并返回false
        /// </summary>
        private bool ReadHexBox(TextBox box, string name, out uint value)
        {
            // HexNumber allows surrounding whitespace but no sign or 0x prefix. "1F" gives 31,
            // while an empty box or a value above FFFFFFFF fails.
            if (uint.TryParse(box.Text, NumberStyles.HexNumber, null, out value))
            {
                return true;
            }
            MessageBox.Show(this, name + "为空或不是十六进制数");
            return false;
        }

        private void read_checksum_btn_Click(object sender, EventArgs e)
        {
            boot.ReadChecksumAction();
        }

        private void auto_run_btn_Click(object sender, EventArgs e)
        {
            boot.AutoRunAction();
        }

        private void continual_run_btn_Click(object sender, EventArgs e)
        {
            boot.ContinualRunAction();
        }

        private void stop_btn_Click(object sender, EventArgs e)
        {
            boot.StopAction();
        }

        /// <summary>
        /// 同一个DataFlash窗口反复使用，关闭时只是隐藏
        /// </summary>
        private void dataflash_btn_Click(object sender, EventArgs e)
        {
            // Created on the first click and reused after that.
            if (dataflash_window == null)
            {
                dataflash_window = new DataFlashWindow();
            }
            // Boot and its hex data are handed over on every open, so the window sees any file
            // loaded since it was last shown.
            dataflash_window.SetBoot(boot);
            dataflash_window.SetHexData(boot.hex_data);
            dataflash_window.ShowDialog(this);
        }

        private void combine_btn_Click(object sender, EventArgs e)
        {
            // Unlike the DataFlash window, a new CombineFile dialog is created on every click.
            new CombineFile(boot).ShowDialog(this);
        }
    }
}
