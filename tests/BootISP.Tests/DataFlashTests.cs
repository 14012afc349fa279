/*
 * Opens the DataFlash window through the main window's button, on an image holding one 1 KB page
 * at 0x08007C00. It then checks the window's hex view, caret mapping, dialogs, and the page's
 * erase, write and read on the chip. The constructor resets the fixture, loads the page, posts the
 * click and polls until DataFlashWindow.dataflash is visible; Dispose closes that window after
 * each test. Shown and Caret go through the window's own GetStringIndex and GetHexByteIndex, which
 * map between byte addresses and text positions.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BootISP.Tests
{
    /// <summary>
    /// Job 15: the DataFlash window opened from the main window on a loaded image.
    /// </summary>
    [Collection("Window")]
    public class DataFlashTests : IDisposable
    {
        /// <summary>
        /// With 1 KB pages this is Flashs[31], the last page.
        /// </summary>
        const uint PageAddress = 0x08007C00;
        readonly WindowFixture f;
        readonly byte[] page = Support.Bytes(0x400, 31);
        readonly DataFlashWindow w;

        public DataFlashTests(WindowFixture fixture)
        {
            f = fixture;
            f.Reset();
            // Every 0xA5 in the pattern becomes 0, and then offsets 0x10 and 0x300 are set to
            // 0xA5, so a search for a5 has exactly these two hits.
            for (int i = 0; i < page.Length; i++)
            {
                page[i] = page[i] == 0xA5 ? (byte)0 : page[i];
            }
            page[0x10] = page[0x300] = 0xA5;
            Assert.Equal(0, f.Boot.LoadHex(Support.MakeHex(Tuple.Create(PageAddress, page))));
            // The click is posted because it opens the window. The loop waits up to 500 × 20 ms
            // for that window to become visible.
            f.Window.BeginInvoke((MethodInvoker)((Button)f.Control("dataflash_btn")).PerformClick);
            for (int i = 0; i < 500 && (DataFlashWindow.dataflash == null || !f.Ui(() => DataFlashWindow.dataflash.Visible)); i++)
            {
                Thread.Sleep(20);
            }
            w = DataFlashWindow.dataflash;
        }

        public void Dispose()
        {
            f.Ui(w.Close);
        }

        RichTextBox Hex
        {
            get { return Support.Get<RichTextBox>(w, "hex_tb"); }
        }

        HexData Data
        {
            get { return Support.Get<HexData>(w, "CurrentPageData"); }
        }

        /// <summary>
        /// The two digits shown for the byte at that offset of the page, in whatever mode is shown.
        /// </summary>
        string Shown(int offset)
        {
            return f.Ui(() => Hex.Text.Substring((int)Support.Call(w, "GetStringIndex", (int)PageAddress + offset), 2));
        }

        /// <summary>
        /// The byte address under the caret.
        /// </summary>
        int Caret()
        {
            return f.Ui(() => ((Tuple<int, int>)Support.Call(w, "GetHexByteIndex", Hex.SelectionStart)).Item1);
        }

        /// <summary>
        /// Clicks a button of the window, then fills the dialog it opens and presses OK.
        /// </summary>
        void Dialog(string button, Action<Form> fill)
        {
            // Posts the button click, finds the visible form owned by w, fills it and presses
            // ok_btn on the window's thread, then waits for the dialog to hide.
            w.BeginInvoke((MethodInvoker)Support.Get<Button>(w, button).PerformClick);
            Form dialog = null;
            for (int i = 0; i < 500 && dialog == null; i++)
            {
                Thread.Sleep(20);
                dialog = f.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Owner == w && form.Visible));
            }
            f.Ui(() => { fill(dialog); Support.Get<Button>(dialog, "ok_btn").PerformClick(); });
            for (int i = 0; i < 500 && f.Ui(() => dialog.Visible); i++)
            {
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void OpensOnTheStartPageAndATypedDigitChangesTheByteAndItsAsciiCell()
        {
            Assert.Equal(PageAddress, w.preview_address);
            string text = f.Ui(() => Hex.Text);
            Assert.StartsWith("08007C00  ", text);
            Assert.Equal(page[1].ToString("X2"), Shown(1));
            Assert.Equal(page[0x3FF].ToString("X2"), Shown(0x3FF));
            Assert.Equal("08007c00", f.Ui(() => Support.Get<RichTextBox>(w, "address_tb").Text));

            byte old = page[5];
            f.Ui(() => { w.GotoByteIndex((int)PageAddress + 5); Hex.SelectedText = "4"; });
            // Typing 4 over the high digit of offset 5 gives 0x40 combined with the old low
            // nibble.
            byte typed = (byte)(0x40 | (old & 0x0F));
            Assert.Equal(typed, Data.Hex[5]);
            // The edit must reach CurrentPageData, Target's Flashs[31], the hex digits, and the
            // ASCII cell at LineLength - 17 + 5 on the first line.
            Assert.Equal(typed, f.Boot.Target.Flashs[31].Data[5]);
            Assert.Equal(typed.ToString("X2"), Shown(5));
            Assert.Equal(HexHelper.GetASCII(typed), f.Ui(() => Hex.Text[Data.LineLength - 17 + 5]));

            f.Ui(() => { w.GotoByteIndex((int)PageAddress + 0x13); Support.Call(w, "two_byte_Click", w, EventArgs.Empty); });
            Assert.Equal(DisplayMode.TwoByte, Data.EditorMode);
            // Switching to two-byte mode keeps the caret on byte 0x13.
            Assert.Equal((int)PageAddress + 0x13, Caret());

            // After the last address digit the caret stays on it; an emptied box is in no page.
            RichTextBox address = Support.Get<RichTextBox>(w, "address_tb");
            f.Ui(() => Support.Call(w, "TextBoxSelectIndex", 7, Keys.Right));
            Assert.Equal(Tuple.Create(7, 1), f.Ui(() => Tuple.Create(address.SelectionStart, address.SelectionLength)));
            // Clearing the address box raises a message box, and the box is then refilled with
            // 00000000.
            Assert.Equal("地址溢出", Support.WithMessageBox(() => f.Ui(() => address.Text = "")));
            Assert.Equal("00000000", f.Ui(() => address.Text));
        }

        [Fact]
        public void FindAndNextWrapRoundThePage()
        {
            f.Ui(() => w.GotoByteIndex((int)PageAddress + 0x20));
            Dialog("find_btn", dialog => Support.Get<TextBox>(dialog, "value_tb").Text = "a5");
            // Starting at offset 0x20, Find hits 0x300 first. Next then wraps to 0x10 and back to
            // 0x300.
            Assert.Equal((int)PageAddress + 0x300, Caret());
            f.Ui(() => { Support.Call(w, "next_btn_Click", w, EventArgs.Empty); });
            Assert.Equal((int)PageAddress + 0x10, Caret());
            f.Ui(() => { Support.Call(w, "next_btn_Click", w, EventArgs.Empty); });
            Assert.Equal((int)PageAddress + 0x300, Caret());
        }

        [Fact]
        public void FillAndGoToApplyTheirDialogs()
        {
            Dialog("fill_btn", dialog =>
            {
                Support.Get<TextBox>(dialog, "start_tb").Text = "08007C40";
                Support.Get<TextBox>(dialog, "end_tb").Text = "08007C4F";
                Support.Get<TextBox>(dialog, "value_tb").Text = "5A";
            });
            // 08007C40 to 08007C4F is inclusive, 16 bytes; the bytes at 0x3F and 0x50 on either
            // side keep their values.
            Assert.True(Data.Hex.Skip(0x40).Take(16).All(b => b == 0x5A));
            Assert.Equal(page[0x3F], Data.Hex[0x3F]);
            Assert.Equal(page[0x50], Data.Hex[0x50]);
            Assert.Equal("5A", Shown(0x4F));

            f.Ui(() => { Support.Call(w, "two_byte_Click", w, EventArgs.Empty); });
            Dialog("local_btn", dialog => Support.Get<TextBox>(dialog, "address_tb").Text = "08007C06");
            // In two-byte mode, going to 08007C06 leaves the caret on offset 7.
            Assert.Equal((int)PageAddress + 7, Caret());
        }

        [Fact]
        public void EraseWriteAndReadThePageOnTheChip()
        {
            byte[] chip = Support.Bytes(0x400, 32);
            f.Device.Write(PageAddress, chip);
            f.Run(Support.Get<Button>(w, "read_btn").PerformClick);
            Thread.Sleep(100);
            // Reading replaces the view's data with the chip's page.
            Assert.Equal(chip, Data.Hex);
            Assert.Equal(chip[0x123].ToString("X2"), Shown(0x123));

            f.Run(Support.Get<Button>(w, "erase_btn").PerformClick);
            Assert.Equal("擦除成功", f.Status);
            Assert.True(Utils.IsEmpty(f.Device.Read(PageAddress, 0x400)));

            // Write sends the view's data, still the bytes read earlier, back onto the page that
            // Erase blanked.
            f.Run(Support.Get<Button>(w, "write_btn").PerformClick);
            Assert.Equal("写入成功", f.Status);
            Assert.Equal(chip, f.Device.Read(PageAddress, 0x400));
        }
    }
}
