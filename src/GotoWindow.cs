/*
 * Dialog that asks for a hex address and accepts it only if it lies inside the given HexData page.
 * It then stores the address in Target and closes with OK; SetInfo must be called first.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace BootISP
{
    /// <summary>
    /// 定位对话框：输入本页内的16进制地址。双字节模式下Target为地址除以2，由调用者换算回字节
    /// </summary>
    public partial class GotoWindow : Form
    {
        private HexData hex_data = null;
        private DisplayMode mode = DisplayMode.OneByte;

        public int Target { get; private set; }

        public GotoWindow()
        {
            InitializeComponent();
        }

        public void SetInfo(HexData data, DisplayMode mode)
        {
            this.hex_data = data;
            this.mode = mode;
            address_tb.Text = data.StartAddress.ToString("X8");
        }

        private void ok_btn_Click(object sender, EventArgs e)
        {
            uint address;
            if (!uint.TryParse(address_tb.Text, NumberStyles.HexNumber, null, out address)
                || address < hex_data.StartAddress || address >= hex_data.StartAddress + (uint)hex_data.Size)
            {
                warning_lb.Visible = true;
                return;
            }
            // TwoByte halves the address and drops the odd bit, so 0x08000011 gives 0x04000008.
            // Every other mode keeps the byte address.
            Target = mode == DisplayMode.TwoByte ? (int)(address / 2) : (int)address;
            this.DialogResult = DialogResult.OK;
        }
    }
}
