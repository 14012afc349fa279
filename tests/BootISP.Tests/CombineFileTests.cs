using System;
using System.IO;
using System.Linq;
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
            Assert.True(f.Ui(() => (bool)Support.Call(combine, "OpenHex", file)));
            return combine;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void HexImageGetsItsValueAndLengthAndSavesInEachFormat(bool crc)
        {
            data[0] = 0x00;
            CombineFile combine = Open(Support.MakeHex(Tuple.Create(0x10u, data)));
            Assert.Equal(0x10, combine.validAddress);
            Assert.Equal(Enumerable.Repeat((byte)0xFF, 0x10).Concat(data), combine.hex_data);
            Assert.Equal("当前文件空间范围：0x00000010 ~ 0x0000011F", f.Ui(() => Support.Get<Label>(combine, "FileRange").Text));

            f.Ui(() => Support.Get<RadioButton>(combine, crc ? "crc_rb" : "checksum_rb").Checked = true);
            Assert.Equal(0, combine.CreatNewHex(0x200, 0x110));
            uint value = crc ? ChecksumHelper.GetCRC32(data) : ChecksumHelper.GetChecksum32(data);
            Assert.Equal(0x208, combine.new_data.Length);
            Assert.Equal(combine.hex_data, combine.new_data.Take(0x120));
            Assert.True(combine.new_data.Skip(0x120).Take(0xE0).All(b => b == 0xFF));
            Assert.Equal(value, BitConverter.ToUInt32(combine.new_data, 0x200));
            Assert.Equal(0x110, BitConverter.ToInt32(combine.new_data, 0x204));

            string text;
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
            Assert.Equal(-3, combine.CreatNewHex(0x100, 0x200));
            Assert.Equal(-4, combine.CreatNewHex(0x100, 0x10));

            string bin = Path.GetTempFileName();
            File.WriteAllBytes(bin, data);
            CombineFile from_bin = f.Ui(() => new CombineFile(f.Boot));
            f.Ui(() => Support.Call(from_bin, "OpenBin", bin));
            Assert.Equal(data, from_bin.hex_data);
            Assert.Equal(0, from_bin.CreatNewHex(0x120, 0x20));
            Assert.Equal(ChecksumHelper.GetCRC32(data.Take(0x20).ToArray()), BitConverter.ToUInt32(from_bin.new_data, 0x120));
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }, from_bin.new_data.Skip(0x110).Take(6));
            Assert.True(from_bin.InitByteArray(5, 16).All(b => b == 0xFF));
        }
    }
}
