/*
 * Dialog that asks for one byte in hex; the caller may prefill it with SetInfo and reads Target
 * after an OK result.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace BootISP
{
    /// <summary>
    /// 查找对话框：输入要查找的16进制字节
    /// </summary>
    public partial class SearchWindow : Form
    {
        public byte Target { get; private set; }

        public SearchWindow()
        {
            InitializeComponent();
        }

        public void SetInfo(byte target)
        {
            value_tb.Text = target.ToString("X2");
        }

        private void ok_btn_Click(object sender, EventArgs e)
        {
            byte target;
            // Text that is not one hex byte leaves the dialog open and Target unchanged.
            if (byte.TryParse(value_tb.Text, NumberStyles.HexNumber, null, out target))
            {
                Target = target;
                this.DialogResult = DialogResult.OK;
            }
        }
    }
}
