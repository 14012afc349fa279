/*
 * Loads a firmware image from an Intel HEX, .ihex or raw binary file into hex_data, whose index is
 * the byte address and whose blank bytes are 0xFF. It then computes a CRC32 or 32-bit additive
 * checksum over a chosen length from validAddress, the first non-0xFF byte. The checksum and
 * length are written as eight bytes at a chosen address past the image end, and the result is
 * saved as hex, bin or iHex. open_hex_Click must fill hex_data and validAddress first; the
 * text-box handlers derive a suggested length from them. Combine_Click then calls CreatNewHex,
 * which builds new_data for one of the Save methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace BootISP
{
    public partial class CombineFile : Form
    {
        public Boot boot_base;
        /// <summary>
        /// Parsed as hex in Combine_Click; the checksum goes to new_data at this offset and the
        /// length to the four bytes after it.
        /// </summary>
        public UInt32 CRCAddress;
        private int filetype; //1：hex文件；2：bin文件; 3: iHex文件
        /// <summary>
        /// Number of bytes checksummed, counted from validAddress; parsed as hex, so "100" means
        /// 256 bytes.
        /// </summary>
        public int Length;
        /// <summary>
        /// The loaded image, indexed by absolute address (extended-address bases included for hex
        /// input), so a file whose data starts at 0x08000000 gives an array at least that long.
        /// </summary>
        public byte[] hex_data;
        /// <summary>
        /// Output image built by CreatNewHex: a copy of hex_data, 0xFF padding, then checksum and
        /// length, address + 8 bytes in all.
        /// </summary>
        public byte[] new_data;

        public int check_type;
        /// <summary>
        /// Index of the first non-0xFF byte in hex_data; it is where the checksum range starts and
        /// is subtracted from the address to suggest a length.
        /// </summary>
        public int validAddress;
        /// <summary>
        /// Keeps the given Boot in boot_base after the controls are built.
        /// </summary>
        public CombineFile(Boot boot)
        {
            this.CenterToParent();
            InitializeComponent();
            boot_base = boot;
        }

        /// <summary>
        /// Checks both hex boxes and that a file was loaded, builds new_data, then saves it.
        /// Setting DialogResult to OK on a successful save closes a form shown with ShowDialog.
        /// </summary>
        private void Combine_Click(object sender, EventArgs e)
        {
            // An empty box and text that is not hex are refused with a message.
            if (!UInt32.TryParse(crcAddress.Text, System.Globalization.NumberStyles.HexNumber, null, out CRCAddress))
            {
                MessageBox.Show("目标地址为空或不是十六进制数");
                return;
            }
            if (!Int32.TryParse(Length_lb.Text, System.Globalization.NumberStyles.HexNumber, null, out Length) || Length == 0)
            {
                MessageBox.Show("数据长度不能为空并且要大于0");
                return;
            }
            if (tb_hexfile.Text == "")
            {
                MessageBox.Show("未选择文件");
                return;
            }
            // CreatNewHex returns S_OK, S_InvalidData or S_UnEmptyData. A save returns S_Fail when its
            // dialog is cancelled, which leaves this form open without a message.
            int statue = CreatNewHex(CRCAddress, Length);
            if (statue == ConstantDefine.S_UnEmptyData)
            {
                MessageBox.Show("校验和写入地址数据不为空，请重新选择地址");
                return;
            }
            if (statue == ConstantDefine.S_InvalidData)
            {
                MessageBox.Show("校验和计算长度大于存放地址，数据无效");
                return;
            }
            // Hex is checked by default; when neither Hex nor Bin is checked the iHex writer is
            // used.
            if (hex_type.Checked) statue = SaveHex(new_data);
            else if (bin_type.Checked) statue = SaveBin(new_data);
            else statue = SaveIHex(new_data);
            if (statue == ConstantDefine.S_OK)
            {
                MessageBox.Show("数据合并成功！文件已保存");
                this.DialogResult = DialogResult.OK; 
            }
        }
        /// <summary>
        /// Writes new_data as iHex text (segment-address records) and overwrites any existing file
        /// of the chosen name.
        /// </summary>
        private int SaveIHex(byte[] hex)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "保存Hex文件";
            sfd.DefaultExt = ".ihex";
            sfd.Filter = "IHex Files|*.ihex|All Files|*.*";

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                String content;
                ByteArrayToiHexString(hex, out content);
                // End-of-file record: count 00, address 0000, type 01 and checksum FF, the two's
                // complement of the byte sum 0x01.
                content += ":00000001FF\r\n";
                File.WriteAllText((sfd.FileName), content);
                return ConstantDefine.S_OK;
            }
            else
            {
                return ConstantDefine.S_Fail;
            }
        }
        /// <summary>
        /// Rounds the address down to a multiple of four and suggests a length that reaches from
        /// validAddress up to it. Example: text "8003" with validAddress 0x100 becomes "00008000",
        /// and the length becomes 0x8000 - 0x100 = "00007F00".
        /// </summary>
        private void crcAddress_MouseLeave(object sender, EventArgs e)
        {
            int address;
            if (Int32.TryParse(crcAddress.Text, System.Globalization.NumberStyles.HexNumber, null, out address))
            {
                crcAddress.Text = Convert.ToString(address / 4 * 4, 16).ToUpper().PadLeft(8, '0');
                Length_lb.Text = Convert.ToString(address / 4 * 4 - validAddress, 16).ToUpper().PadLeft(8, '0');
            }

        }
        /// <summary>
        /// Rounds the typed length down to a multiple of four, e.g. "0103" becomes "00000100".
        /// </summary>
        private void Length_lb_MouseLeave(object sender, EventArgs e)
        {
            int length;
            if (Int32.TryParse(Length_lb.Text, System.Globalization.NumberStyles.HexNumber, null, out length))
            {
                Length_lb.Text = Convert.ToString(length / 4 * 4, 16).ToUpper().PadLeft(8, '0');
            }
        }

        /// <summary>
        /// Setting DialogResult closes a modal form and reports that nothing was produced.
        /// </summary>
        private void cancel_btn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
        }

        /// <summary>
        /// Loads the chosen file by its extension; .hex and .ihex both go through OpenHex, since
        /// its parser accepts both segment and linear address records.
        /// </summary>
        private void open_hex_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "载入Hex/Bin文件";
            ofd.Filter = "Hex Files|*.hex|iHex Files|*.ihex|Bin Files|*.bin|All Files|*.*";
            ofd.RestoreDirectory = true;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                bool statue = true;
                // The comparison ignores case. Any other extension is a format error.
                string extension = Path.GetExtension(ofd.FileName).ToLower();
                if (extension == ".hex")
                {
                    statue = OpenHex(ofd.FileName);
                    filetype = 1;
                }
                else if (extension == ".bin")
                {
                    // OpenBin returns no status, so statue stays true for a bin file that can be
                    // read.
                    OpenBin(ofd.FileName);
                    filetype = 2;
                }
                else if (extension == ".ihex")
                {
                    statue = OpenHex(ofd.FileName);
                    filetype = 3;
                }
                else
                {
                    statue = false;
                }
                if (statue == false)
                {
                    MessageBox.Show("文件格式错误，载入失败");
                    return;
                }
                // This path is only set after a successful load, and Combine_Click treats an empty
                // box as no file loaded.
                tb_hexfile.Text = ofd.FileName;
            }
        }
        /// <summary>
        /// Parses in two passes: the first scans the records to size the buffer from the extended
        /// addresses and the last data record, and the second, HexStringToByteArray, checks and
        /// stores every record. It then finds validAddress and shows the range in FileRange.
        /// </summary>
        private bool OpenHex(string filename)
        {
            string text = "";  //文件内容定义为字符串型
            string hex_string = "";
            // Read-only access, sharing with other readers and writers, opens a read-only file or
            // one that another program holds open.
            using (FileStream fsRead = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                StreamReader sr = new StreamReader(fsRead);   //实例化一个StreamReader对象（注意其引用了流fs）
                text = sr.ReadToEnd(); //从头到尾读取整个文件的方法，txt中的文本内容视作一个字符串
                try
                {
                    // Splitting on ':' leaves any text before the first colon as element 0, and
                    // each record keeps its trailing line break. Offsets inside a record are
                    // counted after the colon: 0-1 byte count, 2-5 address, 6-7 type, 8 on data.
                    string[] lines = text.Split(':');
                    ArrayList extend = new ArrayList();
                    ArrayList data_lines = new ArrayList();
                    foreach (string str in lines)
                    {
                        if (str != "")
                        {
                            // Type 02 holds a segment that is shifted by 4; type 04 holds the
                            // upper 16 address bits. Example: "020000040800F2" gives data "0800"
                            // and base 0x08000000.
                            if (str.Substring(6, 2) == "02")//前面有两个字节的扩展地址
                            {
                                int addr = Convert.ToInt32(str.Substring(8, 4), 16) << 4;
                                extend.Add(addr);
                            }
                            else if (str.Substring(6, 2) == "04")//前面有四个字节的扩展地址
                            {
                                int addr = Convert.ToInt32(str.Substring(8, 4), 16) << 16;
                                extend.Add(addr);
                            }
                            else if (str.Substring(6, 2) == "00")
                                data_lines.Add(str);
                        }
                    }
                    string[] data_lines_str = (string[])data_lines.ToArray(typeof(string));
                    // This uses the last type 00 record in file order. A file with no such record
                    // makes the index -1 and throws here, which is caught below.
                    int last_lines = data_lines_str.Length;
                    //最后一条数据记录的地址加上其长度，作为数据空间的结束偏移
                    int addr_offset = Convert.ToInt32(data_lines_str[last_lines - 1].Substring(2, 4), 16) + Convert.ToInt32(data_lines_str[last_lines - 1].Substring(0, 2), 16);
                    // Max over an empty object sequence returns null, meaning no extended-address
                    // record was seen. The size is the largest base plus the end of the last data
                    // record, e.g. 0x08000000 + 0xFFF0 + 0x10 = 0x08010000. Data beyond this makes
                    // HexStringToByteArray returns S_Overflow and the load fail.
                    object max = extend.ToArray().Max();
                    int hex_length = max == null ? addr_offset : (int)(max) + addr_offset;
                    hex_data = new byte[hex_length];
                    // The plain allocation is replaced here; InitByteArray with 16 bits fills
                    // every byte with 0xFF, so addresses no record covers read as blank.
                    hex_data = InitByteArray(hex_length, 16);
                    int statue = HexStringToByteArray(lines, ref hex_data);
                    if (statue != ConstantDefine.S_OK)
                    {
                        return false;
                    }
                    // If every byte is 0xFF the loop never assigns, and validAddress keeps
                    // whatever it held before.
                    for (int i = 0; i < hex_data.Length; i++)
                    {
                        if (hex_data[i] != 0xff)
                        {
                            validAddress = i;
                            break;
                        }
                        else
                            continue;
                    }
                    // The range runs from the first non-blank byte to the end of the buffer.
                    FileRange.Text = string.Format("当前文件空间范围：0x{0} ~ 0x{1}", Convert.ToString(validAddress, 16).PadLeft(8, '0').ToUpper(),
                        Convert.ToString(hex_length - 1, 16).PadLeft(8, '0').ToUpper());
                    return true;
                }
                catch
                {
                    // A record too short for its fields, a digit that is not hex or a file with no data
                    // record is a format error.
                    return false;
                }
            }
        }
        /// <summary>
        /// A bin file is taken whole, so validAddress is 0.
        /// </summary>
        private void OpenBin(string filename)
        {
            // Opened read-only with shared access, like OpenHex, so a file held open elsewhere can
            // still be read.
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            BinaryReader binreader = new BinaryReader(fs);
            long filelength = fs.Length;
            hex_data = new byte[filelength];
            // The whole file goes into hex_data from index 0, so addresses in a bin file are plain
            // file offsets.
            binreader.Read(hex_data, 0, hex_data.Length);
            fs.Close();
            binreader.Close();
            validAddress = 0;
            FileRange.Text = string.Format("当前文件空间范围：0x00000000 ~ 0x{0}", Convert.ToString(filelength - 1, 16).PadLeft(8, '0').ToUpper());
        }
        /// <summary>
        /// Same as SaveIHex except that ByteArrayToHexString emits type 04 linear-address records.
        /// </summary>
        private int SaveHex(byte[] hex)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "保存Hex文件";
            sfd.DefaultExt = ".hex";
            sfd.Filter = "Hex Files|*.hex|All Files|*.*";

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                String content;
                ByteArrayToHexString(hex, out content);
                content += ":00000001FF\r\n";
                File.WriteAllText((sfd.FileName), content);
                return ConstantDefine.S_OK;
            }
            else
            {
                return ConstantDefine.S_Fail;
            }
        }
        /// <summary>
        /// Writes new_data byte for byte; FileMode.Create truncates an existing file.
        /// </summary>
        private int SaveBin(byte[] hex)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "保存Bin文件";
            sfd.DefaultExt = ".bin";
            sfd.Filter = "Bin Files|*.bin|All Files|*.*";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                Stream stream1 = new FileStream(sfd.FileName, FileMode.Create);
                BinaryWriter binarywriter = new BinaryWriter(stream1);
                binarywriter.Write(hex);
                binarywriter.Close();
                stream1.Close();
                return ConstantDefine.S_OK;
            }
            else
            {
                return ConstantDefine.S_Fail;
            }
        }
        /// <summary>
        /// Returns S_InvalidData when length exceeds address and S_UnEmptyData when address falls
        /// inside the image; otherwise it fills new_data and returns S_OK. Example: hex_data of
        /// 0x8000 bytes, validAddress 0x100, address 0x8000, length 0x7F00: both checks pass, the
        /// checksum covers bytes 0x100 to 0x7FFF, and new_data is 0x8008 bytes long.
        /// </summary>
        public int CreatNewHex(UInt32 address, int length)
        {
            // int and uint are compared after promotion to long, so a large address does not wrap.
            if (length > address)//若大于存放地址，则数据无效
                return ConstantDefine.S_InvalidData;
            byte[] effect_data;
            uint new_checksum;
            byte[] valid_data = hex_data.Skip(validAddress).ToArray();
            // Any address below the image end is refused, even where the bytes there are 0xFF.
            if (address < hex_data.Length)
                return ConstantDefine.S_UnEmptyData;//若存放地址存在数据，返回错误
            // A length past the image end is padded with 0xFF before checksumming. Example: 0x10
            // data bytes and length 0x20 give the data followed by 0x10 bytes of 0xFF.
            if (length > valid_data.Length)//若合并长度大于文件长度，则添加空白数据
            {
                effect_data = new byte[length];
                for (int i = 0; i < effect_data.Length; i++)
                {
                    effect_data[i] = 0xff;
                }
                valid_data.CopyTo(effect_data, 0);
            }
            else//选择校验范围
                effect_data = valid_data.Take(length).ToArray(); //选取计算长度的全部地址数据
            // ChecksumHelper does the arithmetic; the radio buttons choose which of its two
            // methods runs.
            if (crc_rb.Checked)
                new_checksum = ChecksumHelper.GetCRC32(effect_data);
            else
                new_checksum = ChecksumHelper.GetChecksum32(effect_data);

            // These first arrays are replaced by GetBytes, which yields four bytes in
            // BitConverter's byte order, little-endian on x86 and x64.
            byte[] checksum = new byte[4];//CRC32累加和计算长度为4个字节
            byte[] checksum_length = new byte[4];
            checksum = BitConverter.GetBytes(new_checksum);
            checksum_length = BitConverter.GetBytes(length);
            // The 0xFF fill makes the gap between the old image end and the checksum address
            // blank.
            new_data = new byte[address + 8];
            for (int i = 0; i < new_data.Length; i++)
            {
                new_data[i] = 0xff;
            }
            // The whole of hex_data is copied from index 0, leading blank bytes included, so the
            // output keeps the input's absolute addresses.
            hex_data.CopyTo(new_data, 0);
            checksum.CopyTo(new_data, address);
            checksum_length.CopyTo(new_data, address + 4);
            return ConstantDefine.S_OK;
        }
        /// <summary>
        /// Walks the data in 2-byte words and emits data records with segment-address (type 02)
        /// records. Blank words before the first non-blank one are skipped. After that,
        /// nonzero_flag stays set, so later 0xFFFF words go into records too. A record is flushed
        /// when the buffer reaches HexLineBase bytes or at the last word.
        /// </summary>
        public static int ByteArrayToiHexString(byte[] data, out string hex_str)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder tsb = new StringBuilder();
            bool nonzero_flag = false; //非0标志
            int word_length = 2;
            Int32 zero = 0;
            UInt16 ff = 0xffff;

            // 查询非0xffff数据，并转换成16进制文本，符合要求的不写入
            zero = ff;
            List<Byte> buffer = new List<byte>();
            bool need_write = false;
            UInt32 address = 0;
            Int32 last_extend = -1;
            // The word count uses integer division, so a final odd byte is left out of the loop.
            int length = data.Length / word_length;
            for (int i = 0; i < length; i++)
            {
                Int32 val;
                if (word_length == 2)
                    val = BitConverter.ToInt16(data, i * word_length);
                else
                    val = BitConverter.ToInt32(data, i * word_length);

                // ToInt16 sign-extends, so masking with 0xFFFF is needed to match the blank word
                // 0xFFFF.
                if (((val & ff) == zero) && (!nonzero_flag))
                {
                    // all blank, ignore
                    need_write = true;
                }
                else
                {
                    // A record's address is the offset of the first word put into an empty buffer.
                    nonzero_flag = true;
                    // need check new address start 需要检查新地址的开始
                    if (buffer.Count == 0)
                        address = (UInt32)(i * word_length);

                    for (int j = 0; j < word_length; j++)
                        buffer.Add(data[i * word_length + j]);

                    if (buffer.Count >= ConstantDefine.HexLineBase)
                        need_write = true;
                    if (i == (length - 1) && (buffer.Count > 0))
                        need_write = true;
                }

                if (need_write)
                {
                    if (buffer.Count > 0)
                    {
                        tsb.Clear();

                        tsb.Append(Convert.ToString(buffer.Count, 16).PadLeft(2, '0'));

                        UInt32 extend = (UInt32)(address >> 16);
                        if (last_extend != extend)
                        {
                            string add_str = "";
                            // No extended record is written while the upper bits are 0. Example
                            // with one hex digit: address 0x10000 gives extend 1, the text "1000",
                            // and segment 0x1000 × 16 = 0x10000.
                            if (extend != 0)
                            {
                                add_str = "02000002" + Convert.ToString(extend,
                                                        16).PadRight(4, '0');
                                sb.Append(":");
                                sb.Append(add_str);
                                sb.Append(Convert.ToString((byte)(0x100 -
                                    GetChecksum(add_str)), 16).PadLeft(2, '0'));
                                sb.Append("\r\n");
                            }
                            last_extend = (int)extend;
                        }

                        tsb.Append(Convert.ToString(address % 65536, 16).PadLeft(4, '0'));
                        tsb.Append("00");
                        foreach (Byte b in buffer)
                            tsb.Append(Convert.ToString(b, 16).PadLeft(2, '0'));
                        // Record checksum is the two's complement of the byte sum of count,
                        // address, type and data, so all bytes including it sum to 0 mod 256.
                        tsb.Append(Convert.ToString((byte)(0x100 -
                            GetChecksum(tsb.ToString())), 16).PadLeft(2, '0'));
                        tsb.Append("\r\n");
                        sb.Append(":");
                        sb.Append(tsb.ToString());
                        buffer.Clear();
                    }

                    need_write = false;
                }
            }
            // Convert.ToString yields lowercase digits, so the whole text is upper-cased once
            // here.
            hex_str = sb.ToString().ToUpper();
            return ConstantDefine.S_OK;
        }
        /// <summary>
        /// Same walk as ByteArrayToiHexString, but each change of the upper 16 bits writes a type
        /// 04 record, including one for 0 before the first data record because last_extend starts
        /// at -1.
        /// </summary>
        public static int ByteArrayToHexString(byte[] data, out string hex_str)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder tsb = new StringBuilder();
            bool nonzero_flag = false; //非0标志
            int word_length = 2;
            Int32 zero = 0;
            UInt16 ff = 0xffff;

            // 查询非0xffff数据，并转换成16进制文本，符合要求的不写入
            zero = ff;
            List<Byte> buffer = new List<byte>();
            bool need_write = false;
            UInt32 address = 0;
            Int32 last_extend = -1;
            int length = data.Length / word_length;
            for (int i = 0; i < length; i++)
            {
                Int32 val;
                if (word_length == 2)
                    val = BitConverter.ToInt16(data, i * word_length);
                else
                    val = BitConverter.ToInt32(data, i * word_length);

                if (((val & ff) == zero) && (!nonzero_flag))
                {
                    // all blank, ignore
                    need_write = true;
                }
                else
                {
                    nonzero_flag = true;
                    // need check new address start 需要检查新地址的开始
                    if (buffer.Count == 0)
                        address = (UInt32)(i * word_length);

                    for (int j = 0; j < word_length; j++)
                        buffer.Add(data[i * word_length + j]);

                    if (buffer.Count >= ConstantDefine.HexLineBase)
                        need_write = true;
                    if (i == (length - 1) && (buffer.Count > 0))
                        need_write = true;
                }

                if (need_write)
                {
                    if (buffer.Count > 0)
                    {
                        tsb.Clear();

                        tsb.Append(Convert.ToString(buffer.Count, 16).PadLeft(2, '0'));

                        UInt32 extend = (UInt32)(address >> 16);
                        if (last_extend != extend)
                        {
                            // Example: address 0x08000000 gives ":020000040800F2", where F2 is
                            // 0x100 minus the sum 0x0E of bytes 02 00 00 04 08 00.
                            string add_str = "02000004" + Convert.ToString(extend,
                                                    16).PadLeft(4, '0');
                            sb.Append(":");
                            sb.Append(add_str);
                            sb.Append(Convert.ToString((byte)(0x100 -
                                GetChecksum(add_str)), 16).PadLeft(2, '0'));
                            sb.Append("\r\n");
                            last_extend = (int)extend;
                        }

                        tsb.Append(Convert.ToString(address % 65536, 16).PadLeft(4, '0'));
                        tsb.Append("00");
                        foreach (Byte b in buffer)
                            tsb.Append(Convert.ToString(b, 16).PadLeft(2, '0'));
                        tsb.Append(Convert.ToString((byte)(0x100 -
                            GetChecksum(tsb.ToString())), 16).PadLeft(2, '0'));
                        tsb.Append("\r\n");
                        sb.Append(":");
                        sb.Append(tsb.ToString());
                        buffer.Clear();
                    }

                    need_write = false;
                }
            }

            hex_str = sb.ToString().ToUpper();
            return ConstantDefine.S_OK;
        }
        /// <summary>
        /// Writes each data record into data at the extended base plus its address. It returns
        /// S_Fail on a length or checksum mismatch, or on any parse exception, S_Overflow if some
        /// byte fell outside data, and S_OK otherwise.
        /// </summary>
        public int HexStringToByteArray(string[] lines, ref byte[] data)
        {
            try
            {
                bool overflow = false;
                int extend = 0;

                // Starts at 1 to skip the text before the first colon.
                for (int line_index = 1; line_index < lines.Length; line_index++)
                {
                    string line = lines[line_index];
                    // Only line breaks are stripped, so other trailing characters such as spaces
                    // break the length check below.
                    while (line.EndsWith("\r\n"))
                        line = line.Substring(0, line.Length - 2);
                    while (line.EndsWith("\n"))
                        line = line.Substring(0, line.Length - 1);

                    int cnt = int.Parse(line.Substring(0, 2),
                        System.Globalization.NumberStyles.HexNumber);

                    // A record has count, two address bytes, type, cnt data bytes and a checksum,
                    // two characters each; cnt 0x10 needs 42 characters.
                    if (line.Length != (4 + cnt + 1) * 2)
                        return ConstantDefine.S_Fail;

                    // GetChecksum adds every byte but the last; adding the stored checksum must
                    // give 0 mod 256.
                    byte checksum = GetChecksum(line.Substring(0, line.Length - 2));
                    byte src_checksum = Convert.ToByte(line.Substring((cnt + 4) * 2, 2), 16);
                    if (((byte)(checksum + src_checksum)) != 0x00)
                        return ConstantDefine.S_Fail;

                    switch (line.Substring(6, 2))
                    {
                        case "00": //数据记录 
                            Int32 address = Convert.ToInt32(line.Substring(2, 4), 16);
                            for (int i = 0; i < cnt; i++)
                            {
                                int off_set = extend + address + i;
                                // Bytes past the buffer set the flag and end only the current
                                // record. Later records are still parsed before S_Overflow is
                                // returned.
                                if (off_set < data.Length)
                                    data[off_set] =
                                        Convert.ToByte(line.Substring((4 + i) * 2, 2), 16);
                                else
                                {
                                    overflow = true;
                                    break;
                                }
                            }
                            break;
                        case "01": //文件结束 
                            // Jumping to the last index makes the loop's increment end it, so
                            // records after the end-of-file record are ignored.
                            line_index = lines.Length - 1;
                            break;
                        case "04": //扩展线性地址记录 
                            // The base applies to all later data records until the next 02 or 04
                            // record; other record types leave it unchanged.
                            extend = Convert.ToInt32(line.Substring(8, 4), 16) << 16;
                            break;
                        case "02": //扩展段地址记录
                            extend = Convert.ToInt32(line.Substring(8, 4), 16) << 4;
                            break;
                    }
                }

                if (overflow)
                    return ConstantDefine.S_Overflow;
                else
                    return ConstantDefine.S_OK;
            }
            catch
            {
                return ConstantDefine.S_Fail;
            }
        }
        /// <summary>
        /// Fills the array with the low and high bytes of 2^bit − 1 in turn. For 16 both are 0xFF;
        /// for 8 it gives FF 00 FF 00, and an odd size ends on the low byte.
        /// </summary>
        public byte[] InitByteArray(int size, int bit)
        {
            byte[] data = new byte[size];
            int reg = (int)Math.Pow(2.0, bit) - 1;
            byte high = (byte)(reg >> 8);
            byte low = (byte)(reg);
            int i = 0;
            while (i < size)
            {
                data[i++] = low;
                if (i < size)
                    data[i++] = high;
            }

            return data;
        }
        /// <summary>
        /// Adds the hex digit pairs mod 256, e.g. "0800" gives 0x08; a trailing odd digit is
        /// ignored.
        /// </summary>
        public static Byte GetChecksum(String data)
        {
            Byte checksum = 0;
            for (int i = 0; i < data.Length / 2; i++)
                checksum = (Byte)(checksum + Convert.ToByte(data.Substring(i * 2, 2), 16));

            return checksum;
        }

        /// <summary>
        /// Also runs when crcAddress_MouseLeave sets the box, then with the already rounded text.
        /// </summary>
        private void crcAddress_TextChanged(object sender, EventArgs e)
        {
            int address;
            if (Int32.TryParse(crcAddress.Text, System.Globalization.NumberStyles.HexNumber, null, out address))
            {
                // This computes the same length but from the unrounded address. It runs on every
                // keystroke; an empty box or text that is not hex clears the length.
                Length_lb.Text = Convert.ToString(address - validAddress, 16).ToUpper().PadLeft(8, '0');
            }
            else
                Length_lb.Text = "";
        }
    }
}
