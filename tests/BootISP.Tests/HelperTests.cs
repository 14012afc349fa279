/*
 * Checks helper results against fixed inputs and known values. The areas covered are HexData's
 * text layout as DataFlashWindow indexes it, the checksum and CRC routines, byte ordering,
 * Product's flash order and overlap test, and PinMatch's info bytes. No window fixture is used;
 * the one DataFlashWindow needed is made without running its constructor.
 */
using System;
using System.Linq;
using System.Text;
using Xunit;

namespace BootISP.Tests
{
    /// <summary>
    /// The rules the jobs rest on in the helpers: HexData's text layout as DataFlashWindow reads it,
    /// ChecksumHelper, CheckCode, ByteHelper, Product's page map and PinMatch.
    /// </summary>
    public class HelperTests
    {
        /// <summary>
        /// Each row is a display mode and its LineLength. 64 bytes at 16 per line give four lines
        /// plus a fifth piece after the last newline, and each line is one character shorter than
        /// LineLength, which counts the newline.
        /// </summary>
        [Theory]
        [InlineData(DisplayMode.OneByte, 76)]
        [InlineData(DisplayMode.TwoByte, 68)]
        [InlineData(DisplayMode.FourByte, 64)]
        public void ParseDataPutsEachByteWhereDataFlashWindowLooksForIt(DisplayMode mode, int line_length)
        {
            HexData data = new HexData();
            data.Hex = Support.Bytes(64, 21);
            // Byte 5 becomes 'A' so the ASCII column has a known printable character to find.
            data.Hex[5] = (byte)'A';
            data.Size = 64;
            data.StartAddress = 0x08007C00;
            data.EditorMode = mode;
            Assert.Equal(0, data.ParseData());
            Assert.Equal(line_length, data.LineLength);
            string[] lines = data.Text.Split('\n');
            Assert.Equal(5, lines.Length);
            Assert.All(lines.Take(4), line => Assert.Equal(line_length - 1, line.Length));
            // The second line starts 16 bytes on, at 08007C10.
            Assert.StartsWith("08007C10", lines[1]);

            // Not constructed: the first DataFlashWindow created becomes DataFlashWindow.dataflash.
            object window = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(DataFlashWindow));
            Support.Set(window, "CurrentPageData", data);
            for (int i = 0; i < 64; i++)
            {
                int index = (int)Support.Call(window, "GetStringIndex", (int)data.StartAddress + i);
                Assert.Equal(data.Hex[i].ToString("X2"), data.Text.Substring(index, 2));
                Assert.Equal(Tuple.Create((int)data.StartAddress + i, 0), Support.Call(window, "GetHexByteIndex", index));
                Assert.Equal(HexHelper.GetASCII(data.Hex[i]), data.Text[line_length * (i / 16 + 1) - (17 - i % 16)]);
            }
            Assert.Equal('A', data.Text[line_length - 17 + 5]);
            // A deep copy must parse to the same text and keep the same Size.
            HexData copy = data.GetDeepCopy();
            Assert.Equal(0, copy.ParseData());
            Assert.Equal(data.Text, copy.Text);
            Assert.Equal(data.Size, copy.Size);

            string text = data.Text;
            // A 10-byte Hex against Size 64 makes ParseData fail and leaves Text as it was.
            data.Hex = new byte[10];
            Assert.NotEqual(0, data.ParseData());
            Assert.Equal(text, data.Text);
        }

        [Fact]
        public void ChecksumHelperValues()
        {
            // 0xCBF43926 is the standard CRC-32 check value for the ASCII string 123456789.
            Assert.Equal(0xCBF43926u, ChecksumHelper.GetCRC32(Encoding.ASCII.GetBytes("123456789")));
            // The bytes are summed as little-endian words that wrap: 0xFFFF + 0x0002 = 0x10001
            // keeps 0x0001, and 0xFFFFFFFF + 2 keeps 1.
            Assert.Equal((ushort)0x0001, ChecksumHelper.GetChecksum16(new byte[] { 0xFF, 0xFF, 0x02, 0x00 }));
            Assert.Equal(0x00000001u, ChecksumHelper.GetChecksum32(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0x02, 0, 0, 0 }));
            Assert.Equal((byte)0x00, ChecksumHelper.Checksum("01FF"));
            Assert.Equal((byte)0xA5, ChecksumHelper.XOR(0x5A));

            // GetCRC32ECC must equal CRC32 over the data with two Hamming bytes after each 16-byte
            // block, one for each 8-byte half. 40 bytes make two blocks, so 36 expanded bytes, and
            // the last 8 bytes are left out. 15 bytes, less than one block, give 0.
            byte[] data = Support.Bytes(40, 22);
            byte[] expanded = new byte[36];
            for (int i = 0; i < 2; i++)
            {
                Array.Copy(data, i * 16, expanded, i * 18, 16);
                expanded[i * 18 + 16] = ChecksumHelper.Hamming(BitConverter.ToUInt64(data, i * 16));
                expanded[i * 18 + 17] = ChecksumHelper.Hamming(BitConverter.ToUInt64(data, i * 16 + 8));
            }
            Assert.Equal(ChecksumHelper.GetCRC32(expanded), ChecksumHelper.GetCRC32ECC(data));
            Assert.Equal(0u, ChecksumHelper.GetCRC32ECC(new byte[15]));
            Assert.Equal((byte)0x83, ChecksumHelper.Hamming(1));
        }

        [Fact]
        public void CheckCodeChecksumAndCRC16()
        {
            // 1 + 0xFF + 0x01 = 0x101, which mask 0xFFFF keeps whole and mask 0xFF cuts to 0x01.
            Assert.Equal(0x0101, CheckCode.GetChecksum(new byte[] { 0xFF, 0x01 }, 1, 0xFFFF));
            Assert.Equal(0x01, CheckCode.GetChecksum(new byte[] { 0xFF, 0x01 }, 1, 0xFF));
            // These are the CRC-16 CCITT-polynomial check values for starting values 0 and 0xFFFF.
            Assert.Equal(0x31C3, CheckCode.GetCRC16(Encoding.ASCII.GetBytes("123456789"), 0));
            Assert.Equal(0x29B1, CheckCode.GetCRC16(Encoding.ASCII.GetBytes("123456789"), 0xFFFF));
        }

        [Fact]
        public void ByteHelperOrders()
        {
            // Big-endian puts the high byte first, and -1 as a short gives FF FF.
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x78 }, ByteHelper.GetBytesBigEndian(0x12345678u));
            Assert.Equal(new byte[] { 0xFF, 0xFF }, ByteHelper.GetBytesBigEndian((short)-1));
            Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12 }, ByteHelper.GetBytesLittleEnd(0x12345678));
            byte[] odd = { 1, 2, 3 };
            // ReverseBytes works in place; the middle byte of an odd-length array stays where it
            // is.
            ByteHelper.ReverseBytes(odd);
            Assert.Equal(new byte[] { 3, 2, 1 }, odd);
            Assert.Equal(new byte[] { 9, 1, 2 }, ByteHelper.Combine(9, new byte[] { 1, 2 }));
            Assert.Equal(new byte[] { 1, 2, 9 }, ByteHelper.Combine(new byte[] { 1, 2 }, 9));
        }

        static Page P(int index, uint address, int size)
        {
            return new Page { Index = index, Address = address, Size = size };
        }

        [Fact]
        public void ProductFindsOverlapsAndKeepsFlashsInIndexOrder()
        {
            Product product = new Product();
            product.Flashs = new System.Collections.Generic.List<Page>();
            product.Infos = new System.Collections.Generic.List<Page>();
            // AddFlash keeps Flashs ordered by Index. The two Index 1 pages stay in insertion
            // order, 0x400 then 0xC00, so the result is 0x000, 0x400, 0xC00, 0x800.
            product.AddFlash(P(2, 0x800, 0x400));
            product.AddFlash(P(0, 0x000, 0x400));
            product.AddFlash(P(1, 0x400, 0x400));
            product.AddFlash(P(1, 0xC00, 0x400));
            Assert.Equal(new uint[] { 0x000, 0x400, 0xC00, 0x800 }, product.Flashs.Select(p => p.Address));
            product.Infos.Add(P(9, 0x1000, 0x10));
            // The info page at 0x1000 only touches the flash page 0xC00 to 0xFFF, so there is no
            // overlap.
            Assert.False(product.IsFlashOverlapping());

            // 0x0FFF with size 2 reaches into the flash page 0xC00 to 0xFFF.
            product.Infos.Add(P(10, 0x0FFF, 0x2));
            Assert.True(product.IsFlashOverlapping());
            product.Infos.RemoveAt(1);
            // Added with Flashs.Add, this one-byte page at 0x7FF lies inside the page 0x400 to
            // 0x7FF.
            product.Flashs.Add(P(5, 0x7FF, 0x1));
            Assert.True(product.IsFlashOverlapping());
        }

        [Fact]
        public void PinMatchInfoFollowsItsExamples()
        {
            PinMatch pin = new PinMatch { PinNumber = 8, VPP = 1, SDA = 2, SCK = 3, GND = 4, VDD = 8, IsFlash = true };
            // The info is 44 bytes, and fixed slices of it are compared against expected bytes.
            byte[] info = pin.GetPinMatchInfo();
            Assert.Equal(44, info.Length);
            Assert.Equal(new byte[] { 0x0E, 0x06, 0x0F, 0x00, 0x0F, 0x01, 0x0F, 0x02 }, info.Take(8));
            Assert.Equal(new byte[] { 0x00, 0x00, 0x10, 0x00, 0x00, 0x00 }, info.Skip(8).Take(6));
            Assert.Equal(new byte[] { 0x00, 0x00, 0x00, 0x08, 0x00, 0x00 }, info.Skip(14).Take(6));
            Assert.Equal(new byte[] { 0x00, 0x00, 0x90, 0x08, 0x00, 0x00 }, info.Skip(26).Take(6));

            pin.IsISP = true;
            info = pin.GetPinMatchInfo();
            // Setting IsISP changes the 12 bytes from offset 32.
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x07, 0xFF, 0x07, 0xFF, 0xFF, 0xFF, 0xFF }, info.Skip(32));
        }
    }
}
