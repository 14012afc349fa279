/*
 * Dialog that overwrites an inclusive byte range of a HexData page in place. SetInfo must run
 * before the dialog is shown, since it stores the page and prefills the full page range with fill
 * value FF.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace BootISP
{
    /// <summary>
    /// 填充对话框：把本页内起始地址到结束地址（含）的字节填为指定值，直接改写HexData.Hex
    /// </summary>
    public partial class FillWindow : Form
    {
        private HexData hex_data = null;

        public FillWindow()
        {
            InitializeComponent();
        }

        public void SetInfo(HexData data)
        {
            this.hex_data = data;
            start_tb.Text = data.StartAddress.ToString("X8");
            // The last address in the page: start 0x08000000 with size 0x400 gives 0x080003FF.
            end_tb.Text = (data.StartAddress + (uint)data.Size - 1).ToString("X8");
            value_tb.Text = "FF";
        }

        private void ok_btn_Click(object sender, EventArgs e)
        {
            uint start, end;
            byte value;
            // Any hex parse failure, a range outside the page, or start > end shows the warning
            // and keeps the dialog open.
            if (!uint.TryParse(start_tb.Text, NumberStyles.HexNumber, null, out start)
                || !uint.TryParse(end_tb.Text, NumberStyles.HexNumber, null, out end)
                || !byte.TryParse(value_tb.Text, NumberStyles.HexNumber, null, out value)
                || start < hex_data.StartAddress || end >= hex_data.StartAddress + (uint)hex_data.Size || start > end)
            {
                warning_lb.Visible = true;
                return;
            }
            for (uint address = start; address <= end; address++)
            {
                // The buffer offset is the address minus the page start, so 0x08000010 maps to
                // index 16.
                hex_data.Hex[address - hex_data.StartAddress] = value;
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
