/*
 * Tests the main window through one shared WindowFixture: each test resets it, then reads the
 * window's controls by field name on the window's thread. The tests drive Boot's Hex and Bin
 * loading and check the pages, checksums, status text and error boxes that follow. Panel edits are
 * made on the window's thread and then traced into the info pages that a later LoadHex writes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BootISP.Tests
{
    /// <summary>
    /// Job 1 (start), jobs 3 and 4 (Hex and Bin loading) and job 18 (configuration words edited in the window).
    /// </summary>
    [Collection("Window")]
    public class MainWindowTests
    {
        /// <summary>
        /// Shared by every test in the "Window" collection, so window, port and device state carry
        /// over between tests.
        /// </summary>
        readonly WindowFixture f;

        public MainWindowTests(WindowFixture fixture)
        {
            f = fixture;
            // Runs before each test because of that sharing: it reopens the port if needed,
            // restores the default options and commands, and erases the device's pages.
            f.Reset();
        }

        [Fact]
        public void WindowStartsWithItsListsAndTheFirstProductAndChipChosen()
        {
            // WinForms controls belong to the window's thread, so they are read inside Invoke.
            f.Ui(() =>
            {
                ComboBox ports = (ComboBox)f.Control("port_cb");
                ComboBox bauds = (ComboBox)f.Control("baud_cb");
                ComboBox timeouts = (ComboBox)f.Control("timeout_cb");
                ComboBox products = (ComboBox)f.Control("product_cb");
                Assert.Contains(WindowFixture.HostPort, ports.Items.Cast<string>());
                Assert.Equal(14, bauds.Items.Count);
                Assert.Equal(115200, bauds.SelectedItem);
                // Timeouts 1000, 2000 … 10000, in that order.
                Assert.Equal(Enumerable.Range(1, 10).Select(i => i * 1000), timeouts.Items.Cast<int>());
                Assert.Equal("DEMO-32K", products.SelectedItem);
                Assert.Equal(5, f.Control("config_panel").Controls.Count);
            });
            Assert.Equal("DEMO-32K", f.Boot.Target.Name);
            Assert.Equal("DEMO_32K", f.Boot.CurrentChip.Name);
        }

        [Fact]
        public void ShippedProductGivesTheDemoMemoryMap()
        {
            Product product = new ProductManagement().Products.Single();
            Assert.Equal(32, product.Flashs.Count);
            for (int i = 0; i < 32; i++)
            {
                Assert.Equal(i, product.Flashs[i].Index);
                // Page i starts at 0x08000000 + i × 0x400, so page 31 is at 0x08007C00, the
                // StartPageAddress checked below.
                Assert.Equal(0x08000000u + (uint)i * 0x400, product.Flashs[i].Address);
                Assert.Equal(0x400, product.Flashs[i].Data.Length);
            }
            Assert.Equal(new[] { 16, 16 }, product.Banks.Select(b => b.Pages.Count));
            // Bank 1 holds pages 16 to 31.
            Assert.Equal(product.Flashs.Skip(16), product.Banks[1].Pages);
            Assert.Same(product.Infos[0], product.RDPPage);
            Assert.Same(product.Infos[1], product.CPROPPage);
            Assert.Equal(256, product.PacketSize);
            Assert.Equal(ChecksumHelper.ChecksumType.CRC32, product.CheckType);
            Assert.Equal(0x08007C00u, product.StartPageAddress);
        }

        [Fact]
        public void LoadHexFillsPagesAndGivesChecksumAndCRC16()
        {
            byte[] first = Support.Bytes(32, 1), second = Support.Bytes(16, 2);
            // 0x08004400 − 0x08000000 = 0x4400 = 17 × 0x400, so the second block lands at the
            // start of page 17.
            string hex = Support.MakeHex(Tuple.Create(0x08000000u, first), Tuple.Create(0x08004400u, second));
            Assert.Equal(0, f.Boot.LoadHex(hex));

            Assert.Equal(first, f.Boot.Target.Flashs[0].Data.Take(32));
            Assert.Equal(second, f.Boot.Target.Flashs[17].Data.Take(16));
            Assert.True(f.Boot.Target.Flashs[1].IsEmpty());
            byte[] image = f.Boot.Target.Flashs.SelectMany(p => p.Data).ToArray();
            // The checksum is the byte sum of all 32 pages, erased 0xFF bytes included, kept to 16
            // bits.
            Assert.Equal(image.Sum(b => b) & 0xFFFF, f.Boot.CheckInfo.ProgramChecksum);
            int crc = 0;
            foreach (byte b in image)
            {
                // Reference CRC‑16: polynomial 0x1021, start 0, most significant bit first, no
                // final XOR, over the same image.
                crc ^= b << 8;
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 0x8000) != 0 ? ((crc << 1) ^ 0x1021) & 0xFFFF : (crc << 1) & 0xFFFF;
                }
            }
            Assert.Equal(crc, f.Boot.CheckInfo.ProgramCRC);
            Assert.Equal("Hex数据载入成功", f.Status);
        }

        [Fact]
        public void LoadHexRefusesABadRecordAndAnAddressOutsideTheMap()
        {
            string good = Support.MakeHex(Tuple.Create(0x08000000u, Support.Bytes(16, 3)));
            string bad = Path.GetTempFileName() + ".hex";
            string text = File.ReadAllText(good);
            // Skips the extended-address record; at is the first character of record 2, the first
            // data record.
            int at = text.IndexOf("\r\n:10") + 2;
            // In a 16-byte record, ':' + 2 length + 4 address + 2 type + 32 data digits put the
            // checksum at offsets 41–42; flipping its first digit breaks the sum.
            File.WriteAllText(bad, text.Substring(0, at + 41) + (text[at + 41] == '0' ? '1' : '0') + text.Substring(at + 42));
            int result = 0;
            // LoadHex runs on the window's thread, where it shows the error box; WithMessageBox
            // closes that box and returns its text.
            Assert.Equal("第2行格式不正确", Support.WithMessageBox(() => result = f.Ui(() => f.Boot.LoadHex(bad))));
            Assert.Equal(-1, result);
            Assert.Equal("Hex数据未载入", f.Status);

            // 0x08010000 lies past the 32K map's end, 0x08008000.
            string outside = Support.MakeHex(Tuple.Create(0x08010000u, Support.Bytes(16, 4)));
            string message = Support.WithMessageBox(() => result = f.Ui(() => f.Boot.LoadHex(outside)));
            Assert.StartsWith("当前芯片型号设定App的HEX空间范围是：0x8000000~0x8008000", message);
            Assert.Equal(-1, result);
        }

        [Fact]
        public void LoadBinRunsOnIntoTheNextPage()
        {
            byte[] data = Support.Bytes(0x500, 5);
            string bin = Path.GetTempFileName();
            File.WriteAllBytes(bin, data);
            // Starting 0x200 bytes into page 0, the first 0x200 bytes fill that page's second half
            // and the last 0x300 start page 1; the rest of both pages stays 0xFF.
            Assert.Equal(0, f.Boot.LoadBin(bin, 0x08000200));
            Assert.True(f.Boot.Target.Flashs[0].Data.Take(0x200).All(b => b == 0xFF));
            Assert.Equal(data.Take(0x200), f.Boot.Target.Flashs[0].Data.Skip(0x200));
            Assert.Equal(data.Skip(0x200), f.Boot.Target.Flashs[1].Data.Take(0x300));
            Assert.True(f.Boot.Target.Flashs[1].Data.Skip(0x300).All(b => b == 0xFF));
            Assert.Equal("Bin数据载入成功", f.Status);
        }

        [Fact]
        public void PanelEditsReachTheInfoPagesThatLoadHexWrites()
        {
            ChipInfo chip = f.Boot.CurrentChip;
            string page_string = chip.PageInfo.CurrentString;
            f.Ui(() =>
            {
                Control.ControlCollection panels = f.Control("config_panel").Controls;
                ComboBox wdt = Support.Get<ComboBox>(panels.OfType<ConfigItemPanel>().First(), "choose_item");
                Assert.Equal("硬件启动", wdt.SelectedItem);
                wdt.SelectedItem = "关闭";
                ConfigItemPanel user = panels.OfType<ConfigItemPanel>().ElementAt(1);
                Support.Get<TextBox>(user, "input_item").Text = "XYZ";
                // The lost-focus handler is called by reflection, since focus does not move here;
                // it is what checks the text and sets the warning.
                Support.Call(user, "TextBoxLostFouce", user, EventArgs.Empty);
                Assert.Equal("USER__DATA不是十六进制数", f.Text("warning_lb"));
                RangeItemPanel range = panels.OfType<RangeItemPanel>().Single();
                Assert.Equal("指定页", Support.Get<ComboBox>(range, "choose_item").Text);
                // An end page outside the list, then a start page: nothing is reported until both are picked.
                Support.Get<ComboBox>(range, "end_cb").SelectedIndex = -1;
                Support.Get<ComboBox>(range, "start_cb").SelectedItem = 2;
                Assert.Equal(page_string, chip.PageInfo.CurrentString);
                Support.Get<ComboBox>(range, "end_cb").SelectedItem = 5;
            });
            // The chip file's convert steps: word 1 bits 1..0 copied to word 3 bits 1..0, and the
            // negated end page (bits 6..4) into bits 14..12.
            Assert.Equal("A55AFFFCFFFFFFFC", chip.ConfigInfo.CurrentConfigWord);
            Assert.Equal("FFFFAFDA", chip.PageInfo.CurrentString);

            Assert.Equal(0, f.Boot.LoadHex(Support.MakeHex(Tuple.Create(0x08000000u, Support.Bytes(16, 6)))));
            // Each 16-bit half of the config word is stored low byte first: A55A becomes 5A A5,
            // and FFFC becomes FC FF.
            Assert.Equal(new byte[] { 0x5A, 0xA5, 0xFC, 0xFF, 0xFF, 0xFF, 0xFF }, f.Boot.Target.Infos[0].Data.Take(7));
            Assert.Equal(new byte[] { 0xFC, 0xFF, 0xFF, 0xFF, 0xDA, 0xAF, 0xFF }, f.Boot.Target.Infos[1].Data.Skip(0x10).Take(7));
            // The first 0x10 bytes of the second info page stay erased.
            Assert.True(f.Boot.Target.Infos[1].Data.Take(0x10).All(b => b == 0xFF));
            // The page range is set back so that later tests, which share this chip and Boot,
            // start from the shipped setting.
            chip.PageInfo.CurrentString = page_string;
            f.Boot.CurrentChip = chip;
        }
    }
}
