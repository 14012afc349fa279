/*
 * Tests the CombineFile form, which loads a hex or bin image and then builds new_data. new_data is
 * the image padded with 0xFF up to a target address, followed by a 32-bit CRC32 or checksum over
 * the requested length and then that length. Forms are made and driven on the window's thread
 * through f.Ui, and private handlers and controls are reached through Support. Choose goes through
 * the real open dialog: it posts the button click, polls Application.OpenForms for the dialog,
 * types a path and presses Open.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BootISP.Tests
{
    /// <summary>
    /// Job 16: file combine, through the methods behind its open and save dialogs.
    /// </summary>
    [Collection("Window")]
    public class CombineFileTests
    {
        /// <summary>
        /// 0x110 patterned bytes. Placed at 0x10, they span 0x10 to 0x11F.
        /// </summary>
        readonly byte[] data = Support.Bytes(0x110, 41);
        readonly WindowFixture f;

        public CombineFileTests(WindowFixture fixture)
        {
            f = fixture;
        }

        /// <summary>
        /// The form is made on the window's thread, as the main window makes it.
        /// </summary>
        CombineFile Open(string file)
        {
            CombineFile combine = f.Ui(() => new CombineFile(f.Boot));
            // OpenHex gives true when the file loaded.
            Assert.True(f.Ui(() => (bool)Support.Call(combine, "OpenHex", file)));
            return combine;
        }

        /// <summary>
        /// Presses Hex/Bin and picks the file in the open dialog, as a user does; returns the message
        /// shown, or null.
        /// </summary>
        string Choose(CombineFile combine, string file)
        {
            string message = Support.WithMessageBox(() =>
            {
                // The click is posted with BeginInvoke, because the open dialog is modal and would
                // block a synchronous call. The loop waits up to 500 × 20 ms for the dialog to
                // become visible.
                f.Window.BeginInvoke((MethodInvoker)(() => Support.Call(combine, "open_hex_Click", combine, EventArgs.Empty)));
                Form dialog = null;
                for (int i = 0; i < 500 && dialog == null; i++)
                {
                    Thread.Sleep(20);
                    dialog = f.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Text == "载入Hex/Bin文件" && form.Visible));
                }
                f.Ui(() =>
                {
                    // The file-name box is the dialog's only empty combo box. Pressing Open loads
                    // the file, and any message box that follows is captured by WithMessageBox.
                    dialog.Controls.OfType<ComboBox>().Single(box => box.Text == "").Text = file;
                    dialog.Controls.OfType<Button>().Single(button => button.Text == "Open").PerformClick();
                });
            });
            // An empty call on the window's thread lets queued work there run before the message
            // is returned.
            f.Ui(() => { });
            return message;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void HexImageGetsItsValueAndLengthAndSavesInEachFormat(bool crc)
        {
            // A zero first byte keeps the image's start distinct from the 0xFF padding before it,
            // and validAddress must be 0x10.
            data[0] = 0x00;
            CombineFile combine = Open(Support.MakeHex(Tuple.Create(0x10u, data)));
            Assert.Equal(0x10, combine.validAddress);
            Assert.Equal(Enumerable.Repeat((byte)0xFF, 0x10).Concat(data), combine.hex_data);
            Assert.Equal("当前文件空间范围：0x00000010 ~ 0x0000011F", f.Ui(() => Support.Get<Label>(combine, "FileRange").Text));

            f.Ui(() => Support.Get<RadioButton>(combine, crc ? "crc_rb" : "checksum_rb").Checked = true);
            // For CreatNewHex(0x200, 0x110), the image ends at 0x120, padding runs to 0x200, the
            // value sits at 0x200 and the length 0x110 at 0x204, giving 0x208 bytes in all.
            Assert.Equal(0, combine.CreatNewHex(0x200, 0x110));
            uint value = crc ? ChecksumHelper.GetCRC32(data) : ChecksumHelper.GetChecksum32(data);
            Assert.Equal(0x208, combine.new_data.Length);
            Assert.Equal(combine.hex_data, combine.new_data.Take(0x120));
            Assert.True(combine.new_data.Skip(0x120).Take(0xE0).All(b => b == 0xFF));
            Assert.Equal(value, BitConverter.ToUInt32(combine.new_data, 0x200));
            Assert.Equal(0x110, BitConverter.ToInt32(combine.new_data, 0x204));

            string text;
            // The output of each string writer, with an end-of-file record appended, must load
            // back to exactly new_data.
            CombineFile.ByteArrayToHexString(combine.new_data, out text);
            string hex = Path.GetTempFileName() + ".hex";
            File.WriteAllText(hex, text + ":00000001FF\r\n");
            Assert.Equal(combine.new_data, Open(hex).hex_data);
            CombineFile.ByteArrayToiHexString(combine.new_data, out text);
            File.WriteAllText(hex, text + ":00000001FF\r\n");
            Assert.Equal(combine.new_data, Open(hex).hex_data);
        }

        [Fact]
        public void AddressesThatCutTheImageAreRefusedAndABinFileIsTakenWhole()
        {
            CombineFile combine = Open(Support.MakeHex(Tuple.Create(0x10u, data)));
            // Both calls put the value address 0x100 inside the image, which ends at 0x11F; the
            // two lengths give different negative codes.
            Assert.Equal(-3, combine.CreatNewHex(0x100, 0x200));
            Assert.Equal(-4, combine.CreatNewHex(0x100, 0x10));
            // A non-hex address leaves the length box empty, and Combine refuses with a message
            // box.
            f.Ui(() => Support.Get<TextBox>(combine, "crcAddress").Text = "12G");
            Assert.Equal("", f.Ui(() => Support.Get<TextBox>(combine, "Length_lb").Text));
            f.Ui(() => Support.Call(combine, "crcAddress_MouseLeave", combine, EventArgs.Empty));
            Assert.Equal("目标地址为空或不是十六进制数", Support.WithMessageBox(() => f.Ui(() => Support.Call(combine, "Combine_Click", combine, EventArgs.Empty))));

            // The bin file is opened in the same form, after the hex file.
            string bin = Path.GetTempFileName();
            File.WriteAllBytes(bin, data);
            f.Ui(() => Support.Call(combine, "OpenBin", bin));
            // A bin file is taken whole from address 0. Address 0x120 is past its 0x110 bytes, the
            // CRC covers only the first 0x20 bytes, and the gap from 0x110 is 0xFF.
            Assert.Equal(data, combine.hex_data);
            Assert.Equal(0, combine.CreatNewHex(0x120, 0x20));
            Assert.Equal(ChecksumHelper.GetCRC32(data.Take(0x20).ToArray()), BitConverter.ToUInt32(combine.new_data, 0x120));
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }, combine.new_data.Skip(0x110).Take(6));
            Assert.True(combine.InitByteArray(5, 16).All(b => b == 0xFF));
        }

        [Fact]
        public void OnlyReadableImagesLoadWhateverTheirExtensionsCaseOrWhoElseHasThemOpen()
        {
            CombineFile combine = f.Ui(() => new CombineFile(f.Boot));
            string hex = Support.MakeHex(Tuple.Create(0x10u, data));
            string upper = Path.ChangeExtension(hex, ".HEX");
            File.Move(hex, upper);
            // An upper-case .HEX file held open by another read-only stream must still load with
            // no message.
            using (new FileStream(upper, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Assert.Null(Choose(combine, upper));
            }
            Assert.Equal(upper, f.Ui(() => Support.Get<TextBox>(combine, "tb_hexfile").Text));
            Assert.Equal(data, combine.hex_data.Skip(0x10));

            string text = Path.GetTempFileName() + ".txt";
            File.WriteAllText(text, "");
            // A .txt file is refused with the format message, and the text box keeps the previous
            // path.
            Assert.Equal("文件格式错误，载入失败", Choose(combine, text));
            Assert.Equal(upper, f.Ui(() => Support.Get<TextBox>(combine, "tb_hexfile").Text));

            string no_data = Path.GetTempFileName() + ".hex";
            // This file holds only an extended linear address record and an end record, so it has
            // no data and is refused.
            File.WriteAllText(no_data, ":020000040800F2\r\n:00000001FF\r\n");
            Assert.Equal("文件格式错误，载入失败", Choose(combine, no_data));
            // A data record shorter than its byte count makes OpenHex give false.
            File.WriteAllText(no_data, ":0400000001\r\n:00000001FF\r\n");
            Assert.False(f.Ui(() => (bool)Support.Call(combine, "OpenHex", no_data)));
        }
    }
}
