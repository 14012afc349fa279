/*
 * Drives a serial bootloader on a target chip. It loads a HEX or binary image into per-region byte
 * arrays that become the Data of the product's Flash and Info pages, and then erases,
 * blank-checks, programs, verifies, reads back and runs the chip over one port. The public *Action
 * methods only store an ActionType, plus any argument, in shared fields. A background thread
 * started in the constructor polls those fields every millisecond, runs the matching *Process
 * method, then resets the request to None. Setting the request to None is also how Stop reaches
 * long loops, which poll it between steps. Most exchanges share one frame shape: a command byte
 * and its complement, then fields such as a big-endian address, each closed by an XOR byte, with
 * an ACK awaited after each part.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System;
using System.IO.Ports;

namespace BootISP
{
	/// <summary>
	/// Owns one SerialComm port and one worker thread for its whole life. The UI thread writes
	/// action, address_tmp, data_tmp and the data-flash properties, and the worker reads them
	/// without locking when it picks up a request. SetProduct must run before any load or action,
	/// since Target and packet_buffer come from it.
	/// </summary>
	public class Boot
	{
		/// <summary>
		/// Single port used by every transfer. SetPort only copies settings and Open applies them.
		/// The *Action methods that check IsOpen refuse to start while the port is closed; the
		/// erase and data-flash requests skip that check.
		/// </summary>
		private SerialComm comm_object;
		/// <summary>
		/// Chunk buffer for ProgramByPacket and ProgramDataFlashProcess. SetProduct first sizes it
		/// to PacketSize, and it is reallocated whenever a chunk has a different length. For
		/// example, the 88-byte tail of a 600-byte page at 256 bytes per packet shrinks it, and the
		/// next full chunk grows it back to 256.
		/// </summary>
		private byte[] packet_buffer;
		/// <summary>
		/// Worker running Action for the object's lifetime. As a background thread it does not keep
		/// the process alive on exit.
		/// </summary>
		private Thread action_thread;
		/// <summary>
		/// Request slot shared by the UI thread and the worker. The *Action methods set it, and it
		/// is cleared to None by the worker after each process or by StopAction to cancel.
		/// </summary>
		private ActionType action;
		/// <summary>
		/// Receives the program checksum and CRC16 that LoadHex computes over the concatenated
		/// Flash image.
		/// </summary>
		public CheckCodeInfo CheckInfo;

		protected ChipInfo current_chip;
		/// <summary>
		/// Assigning a chip, even the same one again, resets its CurrentConfigWord to
		/// DefaultConfigWord. LoadBin and LoadHex later read that chip's config words when building
		/// Info page data.
		/// </summary>
		public ChipInfo CurrentChip
		{
			get
			{
				return current_chip;
			}
			set
			{
				current_chip = value;
				InitConfigInfo();
			}
		}
		/// <summary>
		/// 初始化8A00配置数据
		/// </summary>
		private void InitConfigInfo()
		{
            if (current_chip != null)
            {
                current_chip.ConfigInfo.CurrentConfigWord = current_chip.ConfigInfo.DefaultConfigWord;
            }
		}
		public Product Target
		{
			get;
			set;
		}
		/// <summary>
		/// Wait passed to most ACK and reply fetches that do not give their own. EraseProcess also
		/// compares it with elapsed milliseconds while resynchronising after a reset.
		/// </summary>
		public int Timeout
		{
			get;
			set;
		}
        /// <summary>
        /// Arguments for the data-flash requests, read by the worker when it runs them.
        /// DataFlashPage is used for erase, StartAddress and Hex for writing, and StartAddress and
        /// PageLength for reading. After a successful read, Hex holds the bytes read.
        /// </summary>
        public int DataFlashPage
        {
            get;
            set;
        }
        public uint StartAddress
        {
            get;
            set;
        }

        public int PageLength
        {
            get;
            set;
        }

        public byte[] Hex
        {
            get;
            set;
        }
		/// <summary>
		/// Used only by AutoRunProcess, which ends a cycle with GoAddressProcess(TargetAddress)
		/// when this is true.
		/// </summary>
		public bool GoAfterProgram
		{
			get;
			set;
		}
		public uint TargetAddress
		{
			get;
			set;
		}
		public int bundrate;
		/// <summary>
		/// When true, erase, blank check, program and verify also cover the Info pages. On targets
		/// with external flash it also adds the BP protection steps.
		/// </summary>
		public bool UpdateInformation
		{
			get;
			set;
		}
		/// <summary>
		/// Chooses the branch of EraseProcess. With UpdateInformation, it also decides which Info
		/// pages ProgramProcess writes and which ones page verification checks.
		/// </summary>
		public EraseType EraseType
		{
			get;
			set;
		}
		/// <summary>
		/// With None, VerifyProcess shows a message and returns -1, and AutoRunProcess skips
		/// verification.
		/// </summary>
		public VerifyType VerifyType
		{
			get;
			set;
		}
		/// <summary>
		/// Pause in milliseconds between the steps of AutoRunProcess; defaults to 50.
		/// </summary>
		public int AutoGap
		{
			get;
			set;
		}
		/// <summary>
		/// The worker starts before any product is set. That is harmless because action begins at
		/// None, but every load and action dereferences Target.
		/// </summary>
		public Boot()
		{
			this.EraseType = EraseType.ErasePage;
			this.VerifyType = VerifyType.VerifyPage;
			this.UpdateInformation = false;
			this.AutoGap = 50;
			this.comm_object = new SerialComm();
			this.action_thread = new Thread(new ThreadStart(this.Action));
			this.action_thread.IsBackground = true;
			this.action_thread.Start();
			this.CheckInfo = new CheckCodeInfo();
		}
		/// <summary>
		/// InitData runs on the product before packet_buffer is sized from its PacketSize.
		/// </summary>
		public void SetProduct(Product product)
		{
			Target = product;
			Target.InitData();
			this.packet_buffer = new byte[product.PacketSize];
		}
		public int CurrentArea = 0;
		/// <summary>
		/// Working image keyed by (start address, size) of each page, each array first filled by
		/// Utils.InitFF. Pages end up holding these very arrays as Data, so later writes into an
		/// array change that page's data directly.
		/// </summary>
		Dictionary<Tuple<uint, int>, byte[]> tmp_hex_data = new Dictionary<Tuple<uint, int>, byte[]>();
		/// <summary>
		/// Flash-only view built by LoadHex. Its arrays are the same objects as in tmp_hex_data, so
		/// both dictionaries see the same bytes. Its key order fixes the byte order of the image
		/// checksummed into CheckInfo.
		/// </summary>
		public Dictionary<Tuple<uint, int>, byte[]> hex_data = new Dictionary<Tuple<uint, int>, byte[]>();
		/// <summary>
		/// Maps each Page to its key in tmp_hex_data, so the filled arrays can be attached as
		/// Page.Data at the end of a load or read.
		/// </summary>
		Dictionary<Page, Tuple<uint, int>> tmp_page_address = new Dictionary<Page, Tuple<uint, int>>();
		/// <summary>
		/// Info pages only; LoadHex uses it to re-attach Info data after writing default config
		/// words.
		/// </summary>
		Dictionary<Page, Tuple<uint, int>> tmp_config_address = new Dictionary<Page, Tuple<uint, int>>();
		/// <summary>
		/// Scratch lists rebuilt by each LoadHex. flash_regions holds the Flash arrays in hex_data
		/// order. info_addresses holds the Info start addresses; the first one separates Flash data
		/// from config data. flash_bytes holds every Flash byte before it is copied into hexdata.
		/// </summary>
		ArrayList flash_regions = new ArrayList();
		ArrayList info_addresses = new ArrayList();
		ArrayList flash_bytes = new ArrayList();
		Dictionary<Page, Tuple<uint, int>> page_address = new Dictionary<Page, Tuple<uint, int>>();
		/// <summary>
		/// Full text of the last HEX file LoadHex read; it is stored before parsing, so it is kept
		/// even when the parse then fails.
		/// </summary>
		public string HexString;
		public byte[] BinFile;
		/// <summary>
		/// 读取Bin文件
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public int LoadBin(string filename, uint address)
		{
			tmp_hex_data.Clear();
			tmp_page_address.Clear();


			// Unlike LoadHex, this leaves hex_data, the scratch lists, hexdata and CheckInfo
			// untouched.
			foreach (var item in Target.Flashs)
			{
				Tuple<uint, int> tmp = new Tuple<uint, int>(item.Address, item.Size);
				byte[] data = new byte[item.Size];
				Utils.InitFF(data);
				tmp_hex_data.Add(tmp, data);
				tmp_page_address.Add(item, tmp);
			}
			foreach (var item in Target.Infos)
			{
				Tuple<uint, int> tmp = new Tuple<uint, int>(item.Address, item.Size);
				byte[] data = new byte[item.Size];
				Utils.InitFF(data);
				tmp_hex_data.Add(tmp, data);
				tmp_page_address.Add(item, tmp);
			}

			FileStream fs = new FileStream(filename, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			long length = fs.Length;
			byte[] bytes = new byte[length];
			br.Read(bytes, 0, bytes.Length);
			int copied_from = 0;
			int copied = 0;
			// Walks the regions in key order and copies the part of the file that falls inside
			// each one, advancing address and the source offset together. Example: region 0x0000
			// of size 0x1000, address 0x800, a 0x1000-byte file. count = 0x1000 - 0x800 = 0x800,
			// and address becomes 0x1000, so region 0x1000 then takes the remaining 0x800. Bytes
			// past the last reached region are dropped, and an exception inside one region is
			// swallowed.
			foreach (var item in tmp_hex_data.Keys)
			{
				try
				{
					if (item.Item1 <= address && address < item.Item1 + item.Item2)
					{
						int count = (address + bytes.Length - copied) > (item.Item1 + item.Item2) ? (int)(item.Item2 - (address - item.Item1)) : (bytes.Length - copied);
						Buffer.BlockCopy(bytes, copied_from, tmp_hex_data[item], (int)(address - item.Item1), count);
						copied += count;
						address = address + (uint)count;
						copied_from = copied;
					}
				}
				catch { }
			}

			fs.Close();
			br.Close();

            // The overlay runs only with a chip selected and at least one Info page. A non-empty
            // second part also reads Target.Infos[1], so that case needs a second Info page.
            if(current_chip!=null)
            {
                if (Target.Infos.Count > 0)
                {
                    byte[] data_config = CurrentChip.ConfigInfo.GetWholeWordBytes();
                    byte[] data_page;

                    int bytes_config = data_config.Length;
                    int bytes_page = 0;
                    int bytes_our = 0;
                    UInt32 new_config_address = 0;
                    if (current_chip.PageInfo != null)
                    {
                        data_page = CurrentChip.PageInfo.GetWholeWordBytes();
                    }
                    else
                    {
                        data_page = new byte[] { };
                    }
                    bytes_page = data_page.Length;
                    // Start is doubled into a byte split point; with Start 0 the whole
                    // config-plus-page block goes to the first Info page. Example: 16 config
                    // bytes, 8 page bytes and Start 4 give config_lang bytes 0-7 and config_info
                    // bytes 8-23.
                    if (CurrentChip.ConfigInfo.Start != 0)
                    {
                        bytes_our = CurrentChip.ConfigInfo.Start * 2;
                    }
                    else //主程序没有兼容键值对
                    {
                        bytes_our = bytes_config + bytes_page;
                    }
                    byte[] totalbytes = new byte[bytes_config + bytes_page];
                    data_config.CopyTo(totalbytes, 0);
                    data_page.CopyTo(totalbytes, bytes_config);

                    byte[] config_lang = new byte[bytes_our];
                    byte[] config_info = new byte[bytes_config + bytes_page - bytes_our];
                    Array.Copy(totalbytes, 0, config_lang, 0, bytes_our);
                    if (CurrentChip.ConfigInfo.InfoAddress != 0)
                    {
                        new_config_address = CurrentChip.ConfigInfo.InfoAddress;
                    }
                    Array.Copy(totalbytes, bytes_our, config_info, 0, totalbytes.Length - bytes_our);

                    if (totalbytes != null)
                    {
                        // config_lang is written byte by byte from the first Info page's address
                        // and stops at the first address that lies in no region.
                        for (int i = 0; i < config_lang.Length; i++)
                        {
                            uint address_four = (uint)(Target.Infos[0].Address + i);
                            var item = FindAddress(address_four, tmp_hex_data.Keys);
                            if (item == null)
                            {
                                break;
                            }
                            int offset = (int)(address_four - item.Item1);
                            tmp_hex_data[item][offset] = config_lang[i];
                        }
                        // The containing region is found from the second Info page's address plus
                        // i. The offset inside that region is taken from ConfigInfo.InfoAddress (0
                        // when unset) plus i, so InfoAddress decides where in the region the bytes
                        // land.
                        for (int i = 0; i < config_info.Length; i++)
                        {
                            uint address_four = (uint)(Target.Infos[1].Address + i);
                            var item = FindAddress(address_four, tmp_hex_data.Keys);
                            if (item == null)
                            {
                                break;
                            }
                            int offset = (int)(new_config_address + i - item.Item1);
                            tmp_hex_data[item][offset] = config_info[i];
                        }
                    }
                }
            }

			// Each Page.Data, for Flash and Info pages alike, now references the buffer just
			// filled.
			foreach (var item in tmp_page_address)
			{
				item.Key.Data = tmp_hex_data[item.Value];
			}

			// Bank CRCs are computed on their own thread so the caller returns at once. VerifyBank
			// waits for VaildCRC before comparing.
			Thread CalCRC_thread = new Thread(this.CalculateBankCRC);
			CalCRC_thread.IsBackground = true;
			CalCRC_thread.Start();

            MainWindow.Instance.SetActionLabel("Bin数据载入成功");

            return 0;
		}
		/// <summary>
		/// 读取Hex文件
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public int LoadHex(string filename)
		{
			if (!File.Exists(filename))
			{
				MessageBox.Show("Hex文件不存在");
                MainWindow.Instance.SetActionLabel("Hex数据未载入");
                return -1;
			}
			string hex_string = File.ReadAllText(filename);
            HexString = hex_string;
			// Splitting on ':' leaves any text before the first colon in element 0, which the
			// parse loop skips by starting at 1. A file with no colon at all is rejected.
			string[] hex_line = hex_string.Split(':');
			if (hex_line.Length <= 1)
			{
                MessageBox.Show("Hex文件格式不正确");
                MainWindow.Instance.SetActionLabel("Hex数据未载入");
                return -1;
            }
			// All state from a previous load is cleared before rebuilding. A parse that fails
			// later therefore leaves these collections partly filled, while the pages keep their
			// previous Data.
			tmp_hex_data.Clear();
			tmp_page_address.Clear();
			tmp_config_address.Clear();
			flash_regions.Clear();
			info_addresses.Clear();
			flash_bytes.Clear();
			hex_data.Clear();
			page_address.Clear();
			int i = 0;
			int flash_length = 0;
			// app_address keeps each Flash page's start and flash_length keeps the last page's
			// size. Both feed only the out-of-range message, which shows the first start up to the
			// last start plus that size.
			UInt32[] app_address = new UInt32[Target.Flashs.Count];//record the flash address
			foreach (var item in Target.Infos)
			{
				UInt32 addr_our = item.Address;
				info_addresses.Add(addr_our);
			}
			foreach (var item in Target.Flashs)
			{
				Tuple<uint, int> tmp = new Tuple<uint, int>(item.Address, item.Size);
				byte[] data = new byte[item.Size];
				Utils.InitFF(data);
				tmp_hex_data.Add(tmp, data);
				tmp_page_address.Add(item, tmp);
				hex_data.Add(tmp, data);//record hex data
				page_address.Add(item, tmp);
				flash_length = item.Size;
				app_address[i] = item.Address;
				i++;
			}
			foreach (var item in Target.Infos)
			{
				Tuple<uint, int> tmp = new Tuple<uint, int>(item.Address, item.Size);
				byte[] data = new byte[item.Size];
				Utils.InitFF(data);
				tmp_hex_data.Add(tmp, data);
				tmp_page_address.Add(item, tmp);
				tmp_config_address.Add(item, tmp);
			}

			int base_address = 0;
			for (i = 1; i < hex_line.Length; i++)
			{
				bool end = false;
				string line = hex_line[i];
				if (line.EndsWith("\r\n"))
				{
					line = line.Substring(0, line.Length - 2);
				}
				else if (line.EndsWith("\n"))
				{
					line = line.Substring(0, line.Length - 1);
				}
				// A valid line has 2 hex characters per byte for the count, two address bytes, the
				// type, the data and the checksum. For example, 0x10 data bytes need (4 + 16 + 1)
				// * 2 = 42 characters.
				int byte_count = int.Parse(line.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);// 检查hex格式非法
				if (line.Length != (4 + byte_count + 1) * 2)
				{
                    MessageBox.Show(string.Format("第{0}行格式不正确", i));
                    MainWindow.Instance.SetActionLabel("Hex数据未载入");
                    return -1;
				}

				// 计算Hex文件每行的校验和
				byte checksum = ChecksumHelper.Checksum(line.Substring(0, line.Length - 2));
				// The stored checksum is the line's last byte. A line is valid when that byte plus
				// the ChecksumHelper.Checksum value over the rest is 0 modulo 256.
				byte checksum2 = System.Convert.ToByte(line.Substring((byte_count + 4) * 2, 2), 16);
				if ((byte)(checksum + checksum2) != 0)
				{
                    MessageBox.Show(string.Format("第{0}行格式不正确", i));
                    MainWindow.Instance.SetActionLabel("Hex数据未载入");
                    return -1;
                }
				// Record types other than 00, 01, 02 and 04 are ignored without error.
				switch (line.Substring(6, 2))
				{
					case "00":
						{
							// Each data byte goes to base_address + record_offset + its index. One
							// record can therefore straddle two regions, which is why the region
							// is looked up byte by byte.
							int record_offset = System.Convert.ToInt32(line.Substring(2, 4), 16);
							int byte_index = 0;
							while (byte_index < byte_count)
							{
                                UInt32 real_address = (uint)(base_address + record_offset + byte_index);
                                Tuple<uint, int> item2 = FindAddress(real_address, tmp_hex_data.Keys);
                                if (item2 == null)
                                {
                                    // An out-of-range byte is skipped when IgnoreHex is set, or
                                    // when it lies strictly between ConfAddress and ConfAddress +
                                    // configreallen * 2, both ends excluded. Any other
                                    // out-of-range byte aborts the load.
                                    if (Target.IgnoreHex)
                                    {
                                        byte_index++;
                                        continue;
                                    }
                                    if (CurrentChip!=null && real_address < CurrentChip.ConfAddress + (UInt32)(CurrentChip.configreallen * 2) && real_address > CurrentChip.ConfAddress)
                                    {
                                        byte_index++;
                                        continue;
                                    }
                                    else
                                    {
                                        MessageBox.Show(string.Format("当前芯片型号设定App的HEX空间范围是：0x{0}~0x{1}，HEX数据超出范围，请确认HEX的正确性后重新载入", Convert.ToString((long)app_address[0], 16), Convert.ToString(app_address[app_address.Length - 1] + flash_length, 16)));
                                        MainWindow.Instance.SetActionLabel("Hex数据未载入");
                                        return -1;
                                    }
                                }
                                int index = (int)(real_address - item2.Item1);
                                tmp_hex_data[item2][index] = System.Convert.ToByte(line.Substring((4 + byte_index) * 2, 2), 16);
                                // Only bytes below the first Info address are also written into
                                // hex_data. Because the Flash arrays are shared, those bytes are
                                // already there from the write above.
                                if (info_addresses.Count > 0)
                                {
                                    if (real_address < System.Convert.ToUInt32(info_addresses[0]))//非配置的存入hex_data
                                        hex_data[item2][index] = System.Convert.ToByte(line.Substring((4 + byte_index) * 2, 2), 16);
                                }
                                byte_index++;
							}
							break;
						}
					case "01":
						{
							// The end-of-file record stops parsing, and anything after it is
							// ignored.
							end = true;
							break;
						}
					case "04":
						{
							// Extended linear address: the 16-bit field becomes the upper half of
							// the address, so data 0800 gives a base of 0x08000000.
							base_address = System.Convert.ToInt32(line.Substring(8, 4), 16) << 16;
							break;
						}
					case "02":
						{
							// Extended segment address: the field is shifted left by 4, so data
							// 1000 gives a base of 0x10000.
							base_address = System.Convert.ToInt32(line.Substring(8, 4), 16) << 4;
							break;
						}
				}
				if (end)
				{
					break;
				}
			}


			//校验和
			foreach (var item in hex_data.Keys)
			{
				flash_regions.Add(hex_data[item]);
			}
			// The Flash arrays are flattened in hex_data key order. With two 0x1000-byte pages,
			// hexdata is 0x2000 bytes, with the second page following the first.
			foreach (byte[] per_app in flash_regions)
			{
				for (int j = 0; j < per_app.Length; j++)
				{
					this.flash_bytes.Add(per_app[j]);
				}
			}
			int length = flash_bytes.Count;
			hexdata = new byte[length];
			int position = 0;
			foreach (byte fbuff in flash_bytes)
			{
				hexdata[position] = fbuff;
				position++;
			}

			// Both values cover the whole flattened image, including bytes the file never wrote,
			// which keep their InitFF fill.
			CheckInfo.ProgramChecksum = CheckCode.GetChecksum(hexdata, 0, 0xFFFF);
			CheckInfo.ProgramCRC = CheckCode.GetCRC16(hexdata, 0);


			// Pages are attached before the config step, so the Info pages can be tested with
			// IsEmpty on the file's own content.
			foreach (var item in tmp_page_address)
			{
				item.Key.Data = tmp_hex_data[item.Value];
			}

			ArrayList list_ConfigInfos = new ArrayList();

			//更改配置
			bool IsSetConfig = false;
			// Config words are written only when IsEmpty holds for every Info page after parsing.
			// Info bytes supplied by the file are kept as they are.
			foreach (Page info in Target.Infos)
			{
				if (!info.IsEmpty())
				{
					IsSetConfig = true;
				}
			}
			if (!IsSetConfig)
			{
				if (Target.Infos.Count > 0 && current_chip != null)
				{
					byte[] data_config = CurrentChip.ConfigInfo.GetWholeWordBytes();
					byte[] data_page;

					int bytes_config = data_config.Length;
					int bytes_page = 0;
					int bytes_our = 0;
					UInt32 new_config_address = 0;
					if (current_chip.PageInfo != null)
					{
						data_page = CurrentChip.PageInfo.GetWholeWordBytes();
					}
					else
					{
						data_page = new byte[] { };
					}
					bytes_page = data_page.Length;
					if (CurrentChip.ConfigInfo.Start != 0)
					{
						bytes_our = CurrentChip.ConfigInfo.Start * 2;
					}
					else //主程序没有兼容键值对
					{
						bytes_our = bytes_config + bytes_page;
					}
					byte[] totalbytes = new byte[bytes_config + bytes_page];
					data_config.CopyTo(totalbytes, 0);
					data_page.CopyTo(totalbytes, bytes_config);

					byte[] config_lang = new byte[bytes_our];
					byte[] config_info = new byte[bytes_config + bytes_page - bytes_our];
					Array.Copy(totalbytes, 0, config_lang, 0, bytes_our);
					if (CurrentChip.ConfigInfo.InfoAddress != 0u)
					{
						new_config_address = CurrentChip.ConfigInfo.InfoAddress;
					}
					Array.Copy(totalbytes, bytes_our, config_info, 0, totalbytes.Length - bytes_our);
					if (totalbytes != null)
					{
						for (int i2 = 0; i2 < config_lang.Length; i2++)
						{
							uint address_four = (uint)(Target.Infos[0].Address + i2);
							var item = FindAddress(address_four, tmp_hex_data.Keys);
							if (item == null)
							{
								break;
							}
							int offset = (int)(address_four - item.Item1);
							tmp_hex_data[item][offset] = config_lang[i2];
						}
						for (int i2 = 0; i2 < config_info.Length; i2++)
						{
							uint address_four = (uint)(Target.Infos[1].Address + i2);
							var item = FindAddress(address_four, tmp_hex_data.Keys);
							if (item == null)
							{
								break;
							}
							int offset = (int)(new_config_address + i2 - item.Item1);
							tmp_hex_data[item][offset] = config_info[i2];
						}
						foreach (var item in tmp_config_address)
						{
							item.Key.Data = tmp_hex_data[item.Value];
						}
					}
				}
			}

			Thread CalCRC_thread = new Thread(this.CalculateBankCRC);
			CalCRC_thread.IsBackground = true;
			CalCRC_thread.Start();

			MainWindow.Instance.SetActionLabel("Hex数据载入成功");

			return 0;
		}
		/// <summary>
		/// Linear search for the key whose range [start, start + size) holds address; returns null
		/// when none does. Example: key (0x1000, 0x400) matches 0x1000 through 0x13FF.
		/// </summary>
		private Tuple<UInt32, int> FindAddress(UInt32 address, Dictionary<Tuple<UInt32, int>, byte[]>.KeyCollection keys)
		{
			foreach (var key in keys)
			{
				if (key.Item1 <= address && address < key.Item1 + key.Item2)
				{
					return key;
				}
			}
			return null;
		}

		/// <summary>
		/// Runs on its own thread after each load or after ReadChipProcess. It first marks every
		/// bank invalid so VerifyBank blocks. Then, for each bank, it copies the bank's pages into
		/// a zero-filled buffer at their offset from the bank start. It hashes that buffer with the
		/// product's CheckType, using CRC32 for unlisted types, and marks the bank valid.
		/// </summary>
		private void CalculateBankCRC()
		{
			if (Target.Banks != null)
			{
				foreach (Bank bank in Target.Banks)
				{
					bank.VaildCRC = false;
				}
				foreach (Bank bank in Target.Banks)
				{
					byte[] bank_data = new byte[bank.Size];
					foreach (Page page in bank.Pages)
					{
						Array.Copy(page.Data, 0, bank_data, page.Address - bank.Address, page.Size);
					}
					switch (Target.CheckType)
					{
						case ChecksumHelper.ChecksumType.CRC32ECC:
							bank.CRC = ChecksumHelper.GetCRC32ECC(bank_data);
							break;
						case ChecksumHelper.ChecksumType.Checksum16:
							bank.CRC = ChecksumHelper.GetChecksum16(bank_data);
							break;
						case ChecksumHelper.ChecksumType.Checksum32:
							bank.CRC = ChecksumHelper.GetChecksum32(bank_data);
							break;
						default:
						case ChecksumHelper.ChecksumType.CRC32:
							bank.CRC = ChecksumHelper.GetCRC32(bank_data);
							break;
					}
					bank.VaildCRC = true;
				}
			}
		}
		/// <summary>
		/// Cancels by clearing the request. Long loops check for None between steps and return 1,
		/// so the transfer in progress still completes.
		/// </summary>
		public void StopAction()
		{
			this.action = ActionType.None;
		}
		/// <summary>
		/// Each of these entry points only records the request and switches the window to its
		/// running state; the worker does the work. The ones that check the port show a message and
		/// leave action unchanged when it is closed.
		/// </summary>
		public void StartAction()
		{
			if (!comm_object.IsOpen())
			{
				MessageBox.Show("串口未打开");
				return;
			}
			this.action = ActionType.Start;
			MainWindow.Instance.SetRunningState(true);
		}
		/// <summary>
		/// The erase and data-flash requests set action without checking whether the port is open.
		/// </summary>
		public void EraseAction()
		{
			this.action = ActionType.Erase;
			MainWindow.Instance.SetRunningState(true);
		}
		public void EraseDataFlash()
		{
			this.action = ActionType.EraseDataFlash;
			MainWindow.Instance.SetRunningState(true);
		}
        public void ProgramDataFlash()
        {
            this.action = ActionType.WriteDataFlash;
            MainWindow.Instance.SetRunningState(true);
        }

        public void ReadDataFlash()
        {
            this.action = ActionType.ReadDataFlash;
            MainWindow.Instance.SetRunningState(true);
        }
		public void CheckEmptyAction()
		{
			if (!comm_object.IsOpen())
			{
				MessageBox.Show("串口未打开");
				return;
			}
			this.action = ActionType.CheckEmpty;
			MainWindow.Instance.SetRunningState(true);
		}
		public void ProgramAction()
		{
			if (!comm_object.IsOpen())
			{
				MessageBox.Show("串口未打开");
				return;
			}
			this.action = ActionType.Program;
			MainWindow.Instance.SetRunningState(true);
		}
		public void VerifyAction()
		{
			if (!comm_object.IsOpen())
			{
				MessageBox.Show("串口未打开");
				return;
			}
			this.action = ActionType.Verify;
			MainWindow.Instance.SetRunningState(true);
		}
		public void GoAction(uint address)
		{
			if (!comm_object.IsOpen())
			{
				MessageBox.Show("串口未打开");
				return;
			}
			this.action = ActionType.Go;
			this.address_tmp = address;
			MainWindow.Instance.SetRunningState(true);
		}
		public void SimpleGoAction(uint address)
		{
			if (!comm_object.IsOpen())
			{
				MessageBox.Show("串口未打开");
				return;
			}
			this.action = ActionType.SimpleGo;
			this.address_tmp = address;
			MainWindow.Instance.SetRunningState(true);
		}
		string tmp_hex_filename;
		/// <summary>
		/// The file name is kept in tmp_hex_filename for ReadChipProcess, which writes the
		/// read-back image there.
		/// </summary>
		public void ReadChipAction(string filename)
		{
			if (!comm_object.IsOpen())
			{
				MessageBox.Show("串口未打开");
				return;
			}
			this.tmp_hex_filename = filename;
			this.action = ActionType.ReadChip;
			MainWindow.Instance.SetRunningState(true);
		}
		public void ReadMemoryByAddressAction(uint address)
		{
			if (!comm_object.IsOpen())
			{
				MessageBox.Show("串口未打开");
				return;
			}
			this.action = ActionType.ReadAddress;
			this.address_tmp = address;
			MainWindow.Instance.SetRunningState(true);
		}

		public void ReadChecksumAction()
		{
			if (!comm_object.IsOpen())
			{
				MessageBox.Show("串口未打开");
				return;
			}
			this.action = ActionType.GetCUSUM32;
			MainWindow.Instance.SetRunningState(true);
		}
		/// <summary>
		/// Arguments passed from the UI thread to the worker for the Go, SimpleGo, ReadAddress and
		/// WriteAddress requests.
		/// </summary>
		private uint address_tmp;
		private uint data_tmp;
		public void WriteMemoryByAddressAction(uint address, uint data)
		{
			if (!comm_object.IsOpen())
			{
				MessageBox.Show("串口未打开");
				return;
			}
			this.action = ActionType.WriteAddress;
			this.address_tmp = address;
			this.data_tmp = data;
			MainWindow.Instance.SetRunningState(true);
		}
		public void AutoRunAction()
		{
			if (!comm_object.IsOpen())
			{
				MessageBox.Show("串口未打开");
				return;
			}
			this.action = ActionType.AutoRun;
			MainWindow.Instance.SetRunningState(true);
		}
		public void ContinualRunAction()
		{
			if (!comm_object.IsOpen())
			{
				MessageBox.Show("串口未打开");
				return;
			}
			this.action = ActionType.ContinualRun;
			MainWindow.Instance.SetRunningState(true);
		}
		/// <summary>
		/// Flattened Flash image built by LoadHex; it is used only to compute the CheckInfo values.
		/// </summary>
		private byte[] hexdata;
		/// <summary>
		/// Worker loop: polls action every millisecond, runs the matching process, then sets action
		/// to None and clears the running state. Process return values are not examined here; the
		/// processes report through the action label. Any exception is shown in a message box and
		/// resets the same state, so the loop keeps running after failures.
		/// </summary>
		private void Action()
		{
			while (true)
			{
				try
				{
					switch (action)
					{
						case ActionType.Start:
							StartProcess();
							action = ActionType.None;
							MainWindow.Instance.SetRunningState(false);
							break;
						case ActionType.Erase:
							EraseProcess();
							action = ActionType.None;
							MainWindow.Instance.SetRunningState(false);
							break;
						case ActionType.CheckEmpty:
							CheckEmptyProcess();
							action = ActionType.None;
							MainWindow.Instance.SetRunningState(false);
							break;
						case ActionType.Program:
							ProgramProcess();
							action = ActionType.None;
							MainWindow.Instance.SetRunningState(false);
							break;
						case ActionType.Verify:
							VerifyProcess();
							action = ActionType.None;
							MainWindow.Instance.SetRunningState(false);
							break;
						case ActionType.Go:
							GoAddressProcess(this.address_tmp);
							action = ActionType.None;
							MainWindow.Instance.SetRunningState(false);
							break;
						case ActionType.SimpleGo:
							SimpleGoAddressProcess(this.address_tmp);
							action = ActionType.None;
							MainWindow.Instance.SetRunningState(false);
							break;
						case ActionType.ReadChip:
							ReadChipProcess();
							action = ActionType.None;
							MainWindow.Instance.SetRunningState(false);
							break;
						case ActionType.ReadAddress:
							ReadMemory32Process(this.address_tmp);
							action = ActionType.None;
							MainWindow.Instance.SetRunningState(false);
							break;
						case ActionType.WriteAddress:
							WriteMemory32Process(this.address_tmp, this.data_tmp);
							action = ActionType.None;
							MainWindow.Instance.SetRunningState(false);
							break;
						case ActionType.AutoRun:
							AutoRunProcess();
							action = ActionType.None;
							MainWindow.Instance.SetRunningState(false);
							break;
						case ActionType.ContinualRun:
							ContinualRun();
							action = ActionType.None;
							MainWindow.Instance.SetRunningState(false);
							break;
						case ActionType.EraseDataFlash:
							// The data-flash requests take their arguments from the public
							// properties at the moment the worker reaches them.
							EraseDataFlash(this.DataFlashPage);
							action = ActionType.None;
							MainWindow.Instance.SetRunningState(false);
							break;
						case ActionType.WriteDataFlash:
							ProgramDataFlashProcess(this.StartAddress, this.Hex);
							action = ActionType.None;
							MainWindow.Instance.SetRunningState(false);
							break;
						case ActionType.ReadDataFlash:
							ReadDataFlashProcess(this.StartAddress,this.PageLength);
							action = ActionType.None;
							MainWindow.Instance.SetRunningState(false);
							break;
						case ActionType.GetCUSUM32:
							GetCUSUM32();
							action = ActionType.None;
							MainWindow.Instance.SetRunningState(false);
							break;
						case ActionType.None:
							break;
					}
				}
				catch (Exception exception)
				{
					MessageBox.Show(exception.Message + "\n" + exception.StackTrace);
					action = ActionType.None;
					MainWindow.Instance.SetRunningState(false);
				}
				Thread.Sleep(1);
			}
		}
		// 启动，通知芯片进入编程模式
		private int StartProcess()
		{
			MainWindow.Instance.SetActionLabel("启动...");
			int result = Start();
			if (result == 0)
				MainWindow.Instance.SetActionLabel("启动成功");
			else
				MainWindow.Instance.SetActionLabel("启动失败");
			return result;
		}
		// 擦除芯片
		private int EraseProcess()
		{
			List<int> page_list = new List<int>();
			List<Page> info_pages = new List<Page>();
			int result = -1;
			// Lifts BP protection first when Info pages are to be updated on external flash. Any
			// target name other than the two handled leaves result at -1, and the erase stops here.
			if (this.UpdateInformation)
			{
				if (this.Target.ExternalFlash == 1)
				{
					MainWindow.Instance.SetActionLabel("解除BP保护");
					if (this.Target.Name == "SSC1671")
					{
						result = this.P133SetBPProtection(512u);
					}
					else
					{
						if (this.Target.Name == "P136")
						{
							result = this.P136SetBPProtection(2u);
						}
					}
					if (result != 0)
					{
						MainWindow.Instance.SetActionLabel("解除BP保护失败");
						return -1;
					}
				}
			}
			switch (this.EraseType)
			{
				case EraseType.EraseAll:
					MainWindow.Instance.SetActionLabel("全擦除...");
					// EraseBank(-1) sends FFFF as the 16-bit bank field.
					result = this.EraseBank(-1);
					// A failed bank erase ends here and is reported below.
					if (result == 0 && this.UpdateInformation)
					{
						page_list = new List<int>();
						page_list.Add(0);
						info_pages = new List<Page>();
						info_pages.AddRange(this.Target.Infos);
						// With Erase_All, both the CPROP and RDP pages are left out of the Info
						// erase. Otherwise only CPROP is left out, or RDP when there is no CPROP
						// page.
						if (this.Target.Erase_All)
						{
							if (this.Target.CPROPPage != null)
							{
								info_pages.Remove(this.Target.CPROPPage);
							}
							if (this.Target.RDPPage != null)
							{
								info_pages.Remove(this.Target.RDPPage);
							}
						}
						else
						{
							if (this.Target.CPROPPage != null)
							{
								info_pages.Remove(this.Target.CPROPPage);
							}
							else
							{
								if (this.Target.RDPPage != null)
								{
									info_pages.Remove(this.Target.RDPPage);
								}
							}
						}
						foreach (Page page in info_pages)
						{
							if (this.action == ActionType.None)
							{
								MainWindow.Instance.SetActionLabel("停止");
								return 1;
							}
							if (page.Index < 0)
							{
								continue;
							}
							// page_list is a one-element list reused for each single-page erase
							// request.
							page_list[0] = page.Index;
							result = this.ErasePage(page_list);
							if (result != 0)
							{
								MainWindow.Instance.SetActionLabel(string.Format("{0}擦除失败", page.Name));
								return result;
							}
						}
						// After the Info pages change, the chip is reset and the loop resends the
						// start byte until it is ACKed, Stop is pressed, or Timeout milliseconds
						// pass.
						result = this.Reset();
						if (result != 0)
						{
							return result;
						}
						DateTime now = DateTime.Now;
						while (this.ContinualStartProcess() != 0)
						{
							if (this.action == ActionType.None)
							{
								MainWindow.Instance.SetActionLabel("停止");
								return 1;
							}
							TimeSpan timeSpan = DateTime.Now - now;
							if (timeSpan.TotalMilliseconds > this.Timeout)
							{
								MainWindow.Instance.SetActionLabel("同步超时");
								return -1;
							}
						}
					}
					break;
				case EraseType.EraseBlock:
					MainWindow.Instance.SetActionLabel("块擦除...");
					foreach (Bank bank in this.Target.Banks)
					{
						if (this.action == ActionType.None)
						{
							MainWindow.Instance.SetActionLabel("停止");
							return 1;
						}
						result = this.EraseBank(bank.Index);
						if (result != 0)
						{
							MainWindow.Instance.SetActionLabel(string.Format("{0}擦除失败", bank.Name));
							return result;
						}
					}
					break;
				case EraseType.EraseUnProtected:
					MainWindow.Instance.SetActionLabel("二次开发擦除...");
					// With ERASE_SECOND, bank 0 is erased as a block, then Info pages other than
					// CPROP and RDP are erased page by page. Without it, no bank erase is sent and
					// RDP is put first in the Info list.
					if (this.Target.ERASE_SECOND)
					{
						result = this.EraseBank(0);
						// A failed bank erase ends here and is reported below.
						if (result != 0)
						{
							break;
						}
						page_list = new List<int>();
						page_list.Add(0);
						info_pages = new List<Page>();
						info_pages.AddRange(this.Target.Infos);
						info_pages.Remove(this.Target.CPROPPage);
						info_pages.Remove(this.Target.RDPPage);
					}
					else
					{
						page_list = new List<int>();
						page_list.Add(0);
						info_pages = new List<Page>();
						info_pages.AddRange(this.Target.Infos);
						info_pages.Remove(this.Target.CPROPPage);
						info_pages.Remove(this.Target.RDPPage);
						info_pages.Insert(0, this.Target.RDPPage);
					}
					foreach (Page page in info_pages)
					{
						if (this.action == ActionType.None)
						{
							MainWindow.Instance.SetActionLabel("停止");
							return 1;
						}
						if (page.Index < 0)
						{
							continue;
						}
						page_list[0] = page.Index;
						result = this.ErasePage(page_list);
						if (result != 0)
						{
							MainWindow.Instance.SetActionLabel(string.Format("{0}擦除失败", page.Name));
							return result;
						}
					}
					result = this.Reset();
					if (result != 0)
					{
						return result;
					}
					DateTime now2 = DateTime.Now;
					while (this.ContinualStartProcess() != 0)
					{
						if (this.action == ActionType.None)
						{
							MainWindow.Instance.SetActionLabel("停止");
							return 1;
						}
						TimeSpan timeSpan2 = DateTime.Now - now2;
						if (timeSpan2.TotalMilliseconds > this.Timeout)
						{
							MainWindow.Instance.SetActionLabel("同步超时");
							return -1;
						}
					}
					// Flash pages are then erased only where the loaded image is not empty, the
					// same rule the default page erase uses.
					foreach (Page page in this.Target.Flashs)
					{
						if (this.action == ActionType.None)
						{
							MainWindow.Instance.SetActionLabel("停止");
							return 1;
						}
						if (page.Index < 0)
						{
							continue;
						}
						if (page.IsEmpty())
						{
							result = 0;
						}
						else
						{
							page_list[0] = page.Index;
							result = this.ErasePage(page_list);
							if (result != 0)
							{
								MainWindow.Instance.SetActionLabel(string.Format("{0}擦除失败", page.Name));
								return result;
							}
						}
					}
					break;
					
				// Covers ErasePage and any other value. Only Flash pages whose loaded data is not
				// empty are erased, then, with UpdateInformation, the non-empty Info pages. If
				// every page has a negative Index, result stays -1 and the erase is reported as
				// failed.
				default:
					MainWindow.Instance.SetActionLabel("页擦除...");
					page_list = new List<int>();
					page_list.Add(0);
					foreach (Page page in this.Target.Flashs)
					{
						if (this.action == ActionType.None)
						{
							MainWindow.Instance.SetActionLabel("停止");
							return 1;
						}
						if (page.Index < 0)
						{
							continue;
						}
						if (page.IsEmpty())
						{
							result = 0;
						}
						else
						{
							page_list[0] = page.Index;
							result = this.ErasePage(page_list);
							if (result != 0)
							{
								MainWindow.Instance.SetActionLabel(string.Format("{0}擦除失败", page.Name));
								return result;
							}
						}
					}
					if (this.UpdateInformation)
					{
						foreach (Page info in Target.Infos)
						{
							if (this.action == ActionType.None)
							{
								MainWindow.Instance.SetActionLabel("停止");
								return 1;
							}
							if (info.Index < 0)
							{
								continue;
							}
							if (info.IsEmpty())
							{
								result = 0;
							}
							else
							{
								page_list[0] = info.Index;
								result = this.ErasePage(page_list);
								if (result != 0)
								{
									MainWindow.Instance.SetActionLabel(string.Format("{0}擦除失败", info.Name));
									return result;
								}
							}
						}
					}
					break;
			}
			// With EraseAll and no Info update, result is the bank-erase result.
			if (result == 0)
			{
				MainWindow.Instance.SetActionLabel("擦除成功");
			}
			else
			{
				MainWindow.Instance.SetActionLabel("擦除失败");
			}
			return result;
		}
		/// <summary>
		/// Restarts the chip as SoftwareReset selects. Value 1 sends Go to 0xFFFFFFFF, 2 writes
		/// each Target.Reset address/value pair in order, and 3 writes two fixed registers. Any
		/// other value does nothing and returns 0.
		/// </summary>
		private int Reset()
		{
			if (this.Target.SoftwareReset == 1)
			{
				int result = this.GoAddress(0xFFFFFFFFu);
				if (result != 0)
				{
					MainWindow.Instance.SetActionLabel("Go 0xFFFFFFFF失败");
					return result;
				}
			}
			else
			{
				if (this.Target.SoftwareReset == 2)
				{
					int written = 0;
					foreach (KeyValuePair<uint, uint> pair in this.Target.Reset)
					{
						int result;
						uint key = pair.Key;
						uint value = pair.Value;
						// Only the first pair waits for the final data ACK. Later writes skip it,
						// so their success rests on the earlier ACKs of their exchange.
						if (written < 1)
						{
							result = this.WriteMemory(key, ByteHelper.GetBytesLittleEnd(value), false);
						}
						else
						{
							result = this.WriteMemory(key, ByteHelper.GetBytesLittleEnd(value), true);
						}
						written++;
						if (result != 0)
						{
							MainWindow.Instance.SetActionLabel(string.Format("{0}地址写入失败", Convert.ToString((long)key, 16)));
							return result;
						}
					}
				}
				else
				{
					if (this.Target.SoftwareReset == 3)
					{
						int result = this.WriteMemory(0x40080000u, ByteHelper.GetBytesLittleEnd(0x55AA6996u), false);
						if (result != 0)
						{
							MainWindow.Instance.SetActionLabel("0x40080000地址写入失败");
							return result;
						}
						result = this.WriteMemory(0x40080824u, ByteHelper.GetBytesLittleEnd(1u), true);
						if (result != 0)
						{
							MainWindow.Instance.SetActionLabel("0x40080824地址写入失败");
							return result;
						}
					}
				}
			}
			return 0;
		}
		// 查空，以确认芯片是否擦除干净
		private int CheckEmptyProcess()
		{
			MainWindow.Instance.SetActionLabel("查空...");
			int result = -1;
			List<Page> pages = new List<Page>();
			pages.AddRange(this.Target.Flashs);
			if (this.UpdateInformation)
			{
				pages.AddRange(this.Target.Infos);
			}
			uint run_start = 0u;
			int run_length = 0;
			foreach (Page page in pages)
			{
				if (this.action == ActionType.None)
				{
					MainWindow.Instance.SetActionLabel("停止");
					return 1;
				}
				// The first page joins the initial run only when it starts at address 0. Otherwise
				// the initial run is dropped, since its run_length is 0.
				if (run_start + (uint)run_length == page.Address)
				{
					run_length += page.Size;
				}
				else
				{
					if (run_length > 0)
					{
						bool is_empty;
						result = this.CheckEmpty(run_start, run_length, out is_empty);
						if (result != 0)
						{
							MainWindow.Instance.SetActionLabel("查空失败");
							return result;
						}
						if (!is_empty)
						{
							MainWindow.Instance.SetActionLabel(string.Format("地址0x{0}~0x{1}非空", Utils.ConvertToString(run_start, 16, true), Utils.ConvertToString((uint)(run_start + run_length - 1), 16, true)));
							return result;
						}
					}
					run_start = page.Address;
					run_length = page.Size;
				}
			}
			if (run_length > 0)
			{
				bool is_empty;
				result = this.CheckEmpty(run_start, run_length, out is_empty);
				if (result != 0)
				{
					MainWindow.Instance.SetActionLabel("查空失败");
					return result;
				}
				if (!is_empty)
				{
					MainWindow.Instance.SetActionLabel(string.Format("地址0x{0}~0x{1}非空", Utils.ConvertToString(run_start, 16, true), Utils.ConvertToString((uint)(run_start + run_length - 1), 16, true)));
					return result;
				}
			}
			// With no pages, result stays -1 and the check is reported as failed.
			if (result == 0)
			{
				MainWindow.Instance.SetActionLabel("查空成功");
			}
			else
			{
				MainWindow.Instance.SetActionLabel("查空失败");
			}
			return result;
		}
		// 烧录，向flash或ram指定地址写入数据
		private int ProgramProcess()
		{
			MainWindow.Instance.SetActionLabel("烧录...");
			int result = -1;
			foreach (Page page in this.Target.Flashs)
			{
				if (this.action == ActionType.None)
				{
					MainWindow.Instance.SetActionLabel("停止");
					return 1;
				}
				// An empty page counts as success. If Flashs has no pages at all, result stays -1.
				if (page.IsEmpty())
				{
					result = 0;
				}
				else
				{
					result = this.ProgramByPacket(page.Address, page.Data);
					if (result != 0)
					{
						MainWindow.Instance.SetActionLabel(string.Format("{0}烧录失败", page.Name));
						return result;
					}
				}
			}
			if (this.UpdateInformation)
			{
				if (this.EraseType == EraseType.EraseAll)
				{
					foreach (Page page in Target.Infos)
					{
						if (this.action == ActionType.None)
						{
							MainWindow.Instance.SetActionLabel("停止");
							return 1;
						}
						if (page.IsEmpty())
						{
							result = 0;
						}
						else
						{
							result = this.ProgramByPacket(page.Address, page.Data);
							if (result != 0)
							{
								MainWindow.Instance.SetActionLabel(string.Format("{0}烧录失败", page.Name));
								return result;
							}
						}
					}
				}
				else
				{
					if (this.EraseType == EraseType.EraseUnProtected)
					{
						var pages = new List<Page>(Target.Infos);
						pages.Remove(Target.CPROPPage);
						foreach (Page page in pages)
						{
							if (this.action == ActionType.None)
							{
								MainWindow.Instance.SetActionLabel("停止");
								return 1;
							}
							if (page.IsEmpty())
							{
								result = 0;
							}
							else
							{
								result = this.ProgramByPacket(page.Address, page.Data);
								if (result != 0)
								{
									MainWindow.Instance.SetActionLabel(string.Format("{0}烧录失败", page.Name));
									return result;
								}
							}
						}
					}
				}
			} 
			if (UpdateInformation)
			{
				byte[] arr = CurrentChip.ConfigInfo.GetWholeWordBytes();
				// The first two bytes of the config word, read little-endian as an unsigned
				// 16-bit value, become the BP value, so bytes 00 82 give 0x00008200.
				UInt32 value = System.BitConverter.ToUInt16(arr, 0);
				if (Target.ExternalFlash == 1)
				{
					result = SetBPProtectionProcess(value);
					if (result != 0)
					{
						MainWindow.Instance.SetActionLabel("配置BP保护失败");
						return -1;
					}
				}
			}

			if (result == 0)
			{
				MainWindow.Instance.SetActionLabel("烧录成功");
			}
			else
			{
				MainWindow.Instance.SetActionLabel("烧录失败");
			}
			return result;
		}
		/// <summary>
		/// Splits data into PacketSize chunks written at consecutive addresses. Example: PacketSize
		/// 256 and 600 bytes at 0x8000 give 256 bytes at 0x8000, 256 at 0x8100 and 88 at 0x8200. It
		/// stops at the first failed write, and empty data returns -1.
		/// </summary>
		private int ProgramByPacket(uint address, byte[] data)
		{
			int packet = 0;
			int result = -1;
			int remaining = data.Length;
			while (remaining > 0)
			{
				int chunk_length = (Target.PacketSize < remaining) ? Target.PacketSize : remaining;
				if (this.packet_buffer.Length != chunk_length)
				{
					this.packet_buffer = new byte[chunk_length];
				}
				Array.Copy(data, packet * Target.PacketSize, this.packet_buffer, 0, chunk_length);
				result = this.WriteMemory(address + (uint)(packet++ * Target.PacketSize), this.packet_buffer, false);
				if (result != 0)
				{
					return result;
				}
				remaining = data.Length - packet * Target.PacketSize;
			}
			return result;
		}

        //***************DataFlash写入函数**************
        public int ProgramDataFlashProcess(uint address, byte[] data)
        {
            MainWindow.Instance.SetActionLabel(String.Format("往地址0x{0}写入一页数据...", Convert.ToString(address, 16)));
            // Same chunking as ProgramByPacket, but each chunk goes through WriteDataFlash and the
            // method posts its own status text.
            int packet = 0;
            int result = -1;
            int remaining = data.Length;
            while (remaining > 0)
            {
                int chunk_length = (Target.PacketSize < remaining) ? Target.PacketSize : remaining;
                if (this.packet_buffer.Length != chunk_length)
                {
                    this.packet_buffer = new byte[chunk_length];
                }
                Array.Copy(data, packet * Target.PacketSize, this.packet_buffer, 0, chunk_length);
                result = this.WriteDataFlash(address + (uint)(packet++ * Target.PacketSize), this.packet_buffer, false);
                if (result != 0)
                {
                    MainWindow.Instance.SetActionLabel("写入失败");
                    return result;
                }
                remaining = data.Length - packet * Target.PacketSize;
            }
            MainWindow.Instance.SetActionLabel("写入成功");
            return result;
        }

        //***************DataFlash读出函数**************
        public void ReadDataFlashProcess(uint address, int length)
        {
            // Reads length bytes in 256-byte pieces, e.g. 600 bytes as 256, 256 and 88. The result
            // is stored in Hex and shown in the data-flash window. A failed piece returns with Hex
            // unchanged. The labels show address + length as the end, one past the last byte.
            MainWindow.Instance.SetActionLabel(string.Format("读取地址0x{0} - 0x{1}的值...", Convert.ToString(address, 16), Convert.ToString(address + length, 16)));

            byte[] datapiece;
            byte[] dataB = new byte[length];
            int tempCount = 0;
            while (length - tempCount * 256 > 0)
            {
                int packetlength = (length - (tempCount + 1) * 256) >= 0 ? 256 : (length - tempCount * 256);//每256个字节读取并读取相应的包数
                if (ReadMemory((UInt32)(address + tempCount * 256), packetlength, out datapiece) == 0)
                {
                    Array.Copy(datapiece, 0, dataB, tempCount * 256, packetlength);
                    tempCount++;

                }
                else
                {
                    MainWindow.Instance.SetActionLabel(string.Format("0x{0} - 0x{1}地址数据读取失败", Convert.ToString(address, 16), Convert.ToString(address + length, 16)));
                    return;
                }
            }
            Hex = dataB;
            DataFlashWindow.dataflash.SetDataText(Hex);
            MainWindow.Instance.SetActionLabel(string.Format("0x{0} - 0x{1}地址数据读取成功", Convert.ToString(address, 16), Convert.ToString(address + length, 16)));
        }

		// 校验，读取flash或ram指定地址到指定长度的数据并对比，或者
		// 获取flash或ram指定地址到指定长度的校验值并对比
		private int VerifyProcess()
		{
			// VerifyAll checks the Info pages first when UpdateInformation is set, then each bank.
			// A bank is checked by chip value against the background CRC, or by read-back when
			// CheckType is READ. VerifyPage checks the non-empty Flash pages one by one. Returns
			// 0, 1 on Stop, or -1; None shows a message and returns -1.
			int result = -1;
			switch (this.VerifyType)
			{
				case VerifyType.VerifyAll:
					MainWindow.Instance.SetActionLabel("全校验...");
					if (this.Target.Banks == null)
					{
						MainWindow.Instance.SetActionLabel("无Bank信息");
						return result;
					}
					// In a full verify, Info pages are checked even when empty, with no IsEmpty
					// skip.
					if (this.UpdateInformation)
					{
						foreach (Page page in this.Target.Infos)
						{
							if (this.action == ActionType.None)
							{
								MainWindow.Instance.SetActionLabel("停止");
								return 1;
							}
							result = this.VerifyPage(page);
							if (result != 0)
							{
								return result;
							}
						}
					}
					foreach (Bank bank in this.Target.Banks)
					{
						if (this.action == ActionType.None)
						{
							MainWindow.Instance.SetActionLabel("停止");
							return 1;
						}
						// With READ, every Flash page is read back once for each bank in the info_pages.
						if (this.Target.CheckType == ChecksumHelper.ChecksumType.READ)
						{
							foreach (Page page in this.Target.Flashs)
							{
								if (this.action == ActionType.None)
								{
									MainWindow.Instance.SetActionLabel("停止");
									return 1;
								}
								result = VerifyPage(page);
								if (result != 0)
								{
									return result;
								}
							}
						}
						else
						{
							result = VerifyBank(bank);
							if (result != 0)
							{
								return result;
							}
						}
					}
					if (result == 0)
					{
						MainWindow.Instance.SetActionLabel("全校验成功");
					}
					else
					{
						MainWindow.Instance.SetActionLabel("全校验失败");
					}
					return result;
				case VerifyType.VerifyPage:
					{
						MainWindow.Instance.SetActionLabel("页校验...");
						foreach (Page page in this.Target.Flashs)
						{
							if (this.action == ActionType.None)
							{
								MainWindow.Instance.SetActionLabel("停止");
								return 1;
							}
							if (page.IsEmpty())
							{
								result = 0;
							}
							else
							{
								result = VerifyPage(page);
								if (result != 0)
								{
									return result;
								}
							}
						}
						// In a page verify, Info pages are checked only after EraseAll (RDP, then
						// CPROP) or EraseUnProtected (RDP only). After ErasePage the info_pages stays
						// empty.
						if (this.UpdateInformation && this.Target.Infos.Count != 0)
						{
							List<Page> info_pages = new List<Page>();
							if (this.EraseType == EraseType.ErasePage)
							{
							}
							else
							{
								if (this.EraseType == EraseType.EraseAll)
								{
									info_pages.Insert(0, this.Target.RDPPage);
									info_pages.Insert(1, this.Target.CPROPPage);
								}
								else
								{
									if (this.EraseType == EraseType.EraseUnProtected)
									{
										info_pages.Insert(0, this.Target.RDPPage);
									}
								}
							}
							foreach (Page page in info_pages)
							{
								if (this.action == ActionType.None)
								{
									MainWindow.Instance.SetActionLabel("停止");
									return 1;
								}
								if (page.IsEmpty())
								{
									result = 0;
								}
								else
								{
									result = this.VerifyPage(page);
									if (result != 0)
									{
										return result;
									}
								}
							}
						}
						if (result == 0)
						{
							MainWindow.Instance.SetActionLabel("页校验成功");
						}
						else
						{
							MainWindow.Instance.SetActionLabel("页校验失败");
						}
						return result;
					}
				case VerifyType.None:
					break;
				
			}
			MessageBox.Show("未选择校验方式");
			return result;
		}
		/// <summary>
		/// With READ, the page is read back in packets and compared byte by byte, and the first
		/// differing address is reported. Otherwise the chip is asked, through the GetCRC32
		/// exchange whatever the type, for a value over the page. That value is compared with the
		/// local one for the product's CheckType, using CRC32 for unlisted types.
		/// </summary>
		private int VerifyPage(Page page)
		{
			int result = -1;
			if (this.Target.CheckType == ChecksumHelper.ChecksumType.READ)
			{
				byte[] read_back = new byte[page.Size];
				result = this.ReadChipByPacket(page.Address, read_back);
				if (result != 0)
				{
					MainWindow.Instance.SetActionLabel(string.Format("{0}读取数据失败", page.Name));
					result = -1;
				}
				else
				{
					for (int i = 0; i < page.Size; i++)
					{
						if (read_back[i] != page.Data[i])
						{
							MainWindow.Instance.SetActionLabel(string.Format("{0}读出校验失败，错误字节地址：0x{1}，芯片数据：0x{2}，软件数据：0x{3}", new object[]
							{
								page.Name, 
								Utils.ConvertToString((uint)(page.Address + i), 16, true), 
								Utils.ConvertToString(read_back[i], 16, false), 
								Utils.ConvertToString(page.Data[i], 16, false)
							}));
							result = -1;
							return result;
						}
					}
					result = 0;
				}
			}
			else
			{
				uint chip_crc;
				result = this.GetCRC32(page.Address, page.Size, out chip_crc);
				if (result != 0)
				{
					MainWindow.Instance.SetActionLabel(string.Format("{0}读取校验失败", page.Name));
				}
				else
				{
					uint local_crc;
					switch (this.Target.CheckType)
					{
						case ChecksumHelper.ChecksumType.CRC32ECC:
							local_crc = ChecksumHelper.GetCRC32ECC(page.Data);
							break;
						case ChecksumHelper.ChecksumType.Checksum16:
							local_crc = ChecksumHelper.GetChecksum16(page.Data);
							break;
						case ChecksumHelper.ChecksumType.Checksum32:
							local_crc = ChecksumHelper.GetChecksum32(page.Data);
							break;
						default:
						case ChecksumHelper.ChecksumType.CRC32:
							local_crc = ChecksumHelper.GetCRC32(page.Data);
							break;
					}
					if (local_crc != chip_crc)
					{
						MainWindow.Instance.SetActionLabel(string.Format("{0}校验错误，芯片校验数据：0x{1}，软件校验数据：0x{2}", page.Name, Utils.ConvertToString(chip_crc, 16, true), Utils.ConvertToString(local_crc, 16, true)));
						result = -1;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Compares the chip's value for the whole bank range with bank.CRC from CalculateBankCRC.
		/// Returns 0 on a match, -1 on a mismatch or failed query, and 1 on Stop.
		/// </summary>
		private int VerifyBank(Bank bank)
		{
			uint crc;
			int result = this.GetCRC32(bank.Address, bank.Size, out crc);
			if (result != 0)
			{
				MainWindow.Instance.SetActionLabel(string.Format("{0}读取校验失败", bank.Name));
				return result;
			}
			// Blocks, polling every 10 ms, until the background calculation marks this bank valid
			// or Stop is pressed. The chip is queried first, so both run at the same time.
			while (!bank.VaildCRC)
			{
				if (this.action == ActionType.None)
				{
					MainWindow.Instance.SetActionLabel("停止");
					return 1;
				}
				Thread.Sleep(10);
			}
			if (bank.CRC != crc)
			{
				MainWindow.Instance.SetActionLabel(string.Format("{0}校验错误，芯片校验数据：0x{1}，软件校验数据：0x{2}", bank.Name, Utils.ConvertToString(crc, 16, true), Utils.ConvertToString(bank.CRC, 16, true)));
				result = -1;
			}
			return result;
		}
		/// <summary>
		/// Asks the chip for a value over each bank minus its last pageSize bytes. Each success
		/// overwrites the displayed value, so the last bank's value and result are what remain.
		/// </summary>
		private int GetCUSUM32()
		{
			MainWindow.Instance.SetActionLabel("读取校验和");
			int result = -1;
			uint crc = 0u;
			foreach (Bank bank in Target.Banks)
			{
				result = GetCRC32(bank.Address, bank.Size - this.Target.pageSize, out crc);
				if (result == 0)
				{
					MainWindow.Instance.SetCRCDataText(crc);
					MainWindow.Instance.SetActionLabel("校验和读取成功");
				}
				else
				{
					MainWindow.Instance.SetActionLabel("校验和读取失败");
				}
			}
			return result;
		}
		/// <summary>
		/// Reads every Flash page into fresh buffers and writes them as an Intel HEX file to
		/// tmp_hex_filename; Info pages are not read. Lines hold up to HexLineBase bytes gathered
		/// in 4-byte words, so a tail shorter than 4 bytes in a page is not written. Lines that
		/// Utils.IsEmpty reports as empty are left out. An extended linear address record is
		/// emitted whenever the upper 16 address bits change.
		/// </summary>
		private void ReadChipProcess()
		{
			MainWindow.Instance.SetActionLabel("读取芯片数据...");
			int result = -1;
			tmp_hex_data.Clear();
			tmp_page_address.Clear();
			foreach (Page page in Target.Flashs)
			{
				Tuple<uint, int> tmp = new Tuple<uint, int>(page.Address, page.Size);
				byte[] data = new byte[page.Size];
				Utils.InitFF(data);
				this.tmp_hex_data.Add(tmp, data);
				tmp_page_address.Add(page, tmp);
			}
			foreach (KeyValuePair<Page, Tuple<uint, int>> pair in tmp_page_address)
			{
				result = ReadChipByPacket(pair.Value.Item1, tmp_hex_data[pair.Value]);
				if (result != 0)
				{
					MainWindow.Instance.SetActionLabel(string.Format("{0}读取失败", pair.Key.Name));
					return;
				}
			}
			StringBuilder tempBuilder = new StringBuilder();
			StringBuilder tempLine = new StringBuilder();
			List<byte> tempList = new List<byte>();
			int tempBase = -1;
			foreach (KeyValuePair<Tuple<uint, int>, byte[]> item in tmp_hex_data)
			{
				int wordCount = item.Value.Length / 4;
				uint startAddress = 0;
				for (int i = 0; i < wordCount; i++)
				{
					uint addr = (uint)(item.Key.Item1 + i * 4);
					if ((addr % ConstantDefine.HexLineBase) == 0)
					{
						startAddress = addr;
					}
					for (int j = 0; j < 4; j++)
					{
						tempList.Add(item.Value[i * 4 + j]);
					}
					if (tempList.Count == ConstantDefine.HexLineBase || i == wordCount - 1)
					{
						if (Utils.IsEmpty(tempList))
						{
							tempList.Clear();
							continue;
						}
						Utils.ClearStringBuilder(tempLine);
						tempLine.Append(Convert.ToString(tempList.Count, 16).PadLeft(2, '0'));
						int newBase = (int)(startAddress / 65536);
						if (tempBase != newBase)
						{
							// Record 04 carries the upper address half, e.g. 0x08000000 gives
							// 020000040800. Its checksum is 256 minus the byte sum, the relation
							// LoadHex checks, so a sum of 0x0E gives F2.
							string tempString = "02000004" + Convert.ToString(newBase, 16).PadLeft(4, '0');
							tempBuilder.Append(":");
							tempBuilder.Append(tempString);
							tempBuilder.Append(Convert.ToString((byte)(256 - ChecksumHelper.Checksum(tempString)), 16).PadLeft(2, '0'));
							tempBuilder.Append("\r\n");
							tempBase = newBase;
						}
						tempLine.Append(Convert.ToString(startAddress % 65536, 16).PadLeft(4, '0'));
						tempLine.Append("00");
						foreach (byte b in tempList)
						{
							tempLine.Append(Convert.ToString(b, 16).PadLeft(2, '0'));
						}
						tempLine.Append(Convert.ToString((byte)(256 - ChecksumHelper.Checksum(tempLine.ToString())), 16).PadLeft(2, '0'));
						tempLine.Append("\r\n");
						tempBuilder.Append(":");
						tempBuilder.Append(tempLine.ToString());
						tempList.Clear();
					}
				}
			}
			// Closes the file with the standard end-of-file record.
			tempBuilder.Append(":00000001FF\r\n");
			File.WriteAllText(tmp_hex_filename, tempBuilder.ToString().ToUpper());
			MainWindow.Instance.SetActionLabel("Hex文件保存成功");
		}
		/// <summary>
		/// Fills data from the chip with PacketSize reads at consecutive addresses. Returns the
		/// first failure code, or 0, including for empty data.
		/// </summary>
		private int ReadChipByPacket(uint address, byte[] data)
		{
			int packet = 0;
			int result = -1;
			int remaining = data.Length;
			while (remaining > 0)
			{
				int chunk_length = (Target.PacketSize < remaining) ? Target.PacketSize : remaining;
				byte[] chunk;
				result = this.ReadMemory(address + (uint)(packet * Target.PacketSize), chunk_length, out chunk);
				if (result != 0)
				{
					return result;
				}
				Array.Copy(chunk, 0, data, packet++ * Target.PacketSize, chunk_length);
				remaining = data.Length - packet * Target.PacketSize;
			}
			return 0;
		}
		/// <summary>
		/// Addresses below Target.GO_ADDR_DIV2 are halved before sending, e.g. 0x200 becomes 0x100
		/// when the threshold is above 0x200.
		/// </summary>
		private int GoAddressProcess(uint address)
		{
			MainWindow.Instance.SetActionLabel(string.Format("运行到0x{0}...", Utils.ConvertToString(address, 16, true)));
			if (address < Target.GO_ADDR_DIV2)
			{
				address /= 2;
			}
			int result;
			if ((result = GoAddress(address)) != 0)
				MainWindow.Instance.SetActionLabel("运行失败");
			else
				MainWindow.Instance.SetActionLabel("运行成功");

			return result;
		}
		/// <summary>
		/// Sends one fixed frame instead of the command exchange, and counts an ACK within Timeout
		/// as success.
		/// </summary>
		private int SimpleGoAddressProcess(uint address)
		{
			MainWindow.Instance.SetActionLabel(string.Format("运行到0x{0}...", Utils.ConvertToString(address, 16, true)));
			int result = 0;
			if (address < Target.GO_ADDR_DIV2)
			{
				address /= 2;
			}
            byte[] frame = new byte[] { 0x3f, 0xa1, 0x5e, 0xff, 0xff, 0xff, 0xfd, 0xfa };
			if (!comm_object.SendBytes(frame))
			{
				result = -1;
			}
			else
			{
				result = 0;
			}
			ACKStatusDefine ack = WaitAck(Timeout);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				result = -1;
			}
			if (result == 0)
				MainWindow.Instance.SetActionLabel("运行成功");
			else
				MainWindow.Instance.SetActionLabel("运行失败");

			return result;
		}
		/// <summary>
		/// Public read of length bytes in 256-byte pieces. Returns null on the first failed piece,
		/// and a zero-length array for length 0.
		/// </summary>
		public byte[] ReadMemeryProcess(uint address, int length)
		{
			byte[] piece;
			byte[] data = new byte[length];
			int piece_index = 0;
			while (length - piece_index*256 > 0)
			{
				int piece_length = (length - (piece_index+1)*256) >= 0 ? 256 : (length - piece_index * 256);//每256个字节读取并读取相应的包数
				if (ReadMemory((UInt32)(address+piece_index*256), piece_length, out piece) == 0)
				{
					Array.Copy(piece, 0, data, piece_index * 256, piece_length);
					piece_index++;

				}
				else
				{
                    return null;
				}
			}
            return data;
		}
		
		/// <summary>
		/// Reads four bytes and shows them as one 32-bit value in BitConverter order.
		/// </summary>
		private void ReadMemory32Process(uint address)
		{
			MainWindow.Instance.SetActionLabel(string.Format("读取地址0x{0}的值...", Utils.ConvertToString(address, 16, true)));
			byte[] bytes;
			if (ReadMemory(address, 4, out bytes) == 0)
			{
				MainWindow.Instance.SetDataText(BitConverter.ToUInt32(bytes, 0));
				MainWindow.Instance.SetActionLabel("读取成功");
			}
			else
			{
				MainWindow.Instance.SetActionLabel("读取失败");
			}
		}
		/// <summary>
		/// Sends the value in BitConverter order, whereas the reset and BP writes use
		/// ByteHelper.GetBytesLittleEnd.
		/// </summary>
		private void WriteMemory32Process(uint address, uint data)
		{
			MainWindow.Instance.SetActionLabel(string.Format("将0x{0}写入地址0x{1}...", Utils.ConvertToString(data, 16, true), Utils.ConvertToString(address, 16, true)));
			if (WriteMemory(address, BitConverter.GetBytes(data), false) == 0)
			{
				MainWindow.Instance.SetActionLabel("写入成功");
			}
			else
			{
				MainWindow.Instance.SetActionLabel("写入失败");
			}
		}
		/// <summary>
		/// Runs one full cycle: an optional jump to the bootloader, then sync, start, BP unlock,
		/// erase, program, verify and go, with AutoGap ms between steps. A failed step restarts
		/// from the sync loop. failures counts across the whole cycle from 1, so the fourth failure
		/// (4 &gt; 3) returns -1. Stop returns 1 and completion returns 0.
		/// </summary>
		private int AutoRunProcess()
		{
			if (this.Target.Go_Bootloader == 2)
			{
				uint address = 0xFFFFFFFDu;
				int result = this.SimpleGoAddressProcess(address);
				if (result != 0)
				{
					return result;
				}
			}
			int max_failures = 3;
			int failures = 1;
			while (true)
			{
				// This sync loop has no time limit; it ends only when the start byte is ACKed or
				// Stop is pressed.
				while (this.ContinualStartProcess() != 0)
				{
					if (this.action == ActionType.None)
					{
						MainWindow.Instance.SetActionLabel("停止");
						return 1;
					}
				}
				Thread.Sleep(this.AutoGap);
				if (this.StartProcess() != 0)
				{
					if (failures++ > max_failures)
					{
						return -1;
					}
				}
				else
				{
					if (this.action == ActionType.None)
					{
						MainWindow.Instance.SetActionLabel("停止");
						return 1;
					}
					Thread.Sleep(this.AutoGap);
					// The unlock here runs before EraseProcess, which repeats it under the same
					// conditions.
					if (this.UpdateInformation)
					{
						if (this.Target.ExternalFlash == 1)
						{
							int result = -1;
							if (this.Target.Name == "SSC1671")
							{
								result = this.P133SetBPProtection(512u);
							}
							else
							{
								if (this.Target.Name == "P136")
								{
									result = this.P136SetBPProtection(2u);
								}
							}
							if (result != 0)
							{
								MainWindow.Instance.SetActionLabel("解除BP保护失败");
								return -1;
							}
						}
					}
					if (this.EraseProcess() != 0)
					{
						if (failures++ > max_failures)
						{
							return -1;
						}
					}
					else
					{
						if (this.action == ActionType.None)
						{
							MainWindow.Instance.SetActionLabel("停止");
							return 1;
						}
						Thread.Sleep(this.AutoGap);
						if (this.ProgramProcess() != 0)
						{
							if (failures++ > max_failures)
							{
								return -1;
							}
						}
						else
						{
							if (this.action == ActionType.None)
							{
								MainWindow.Instance.SetActionLabel("停止");
								return 1;
							}
							Thread.Sleep(this.AutoGap);
							// With VerifyType None, the verify step counts as passed.
							if (this.VerifyType != VerifyType.None && this.VerifyProcess() != 0)
							{
								if (failures++ > max_failures)
								{
									return -1;
								}
							}
							else
							{
								if (this.action == ActionType.None)
								{
									MainWindow.Instance.SetActionLabel("停止");
									return 1;
								}
								Thread.Sleep(this.AutoGap);
								if (this.GoAfterProgram && this.GoAddressProcess(this.TargetAddress) != 0)
								{
									if (failures++ > max_failures)
									{
										return -1;
									}
								}
								else
								{
									if (this.action == ActionType.None)
									{
										MainWindow.Instance.SetActionLabel("停止");
										return 1;
									}
									break;
								}
							}
						}
					}
				}
			}
			MainWindow.Instance.SetActionLabel("自动烧录完成");
			return 0;
		}
		/// <summary>
		/// Sends only the start byte and waits just 10 for the ACK, without clearing received data
		/// as Start does. It serves as the poll while waiting for the bootloader to answer.
		/// </summary>
		private int ContinualStartProcess()
		{
			MainWindow.Instance.SetActionLabel("启动...");
			if (!comm_object.SendByte(Target.Commands[BootCommandDefine.Start]))
			{
				MainWindow.Instance.SetActionLabel("启动失败");
				return -1;
			}
			ACKStatusDefine ack = WaitAck(10);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				MainWindow.Instance.SetActionLabel("启动失败");
				return -1;
			}
			MainWindow.Instance.SetActionLabel("启动成功");
			return 0;
		}
		/// <summary>
		/// Repeats AutoRunProcess until a run returns 1 (Stop) or -1. The count is shown before
		/// each run, starting at 0.
		/// </summary>
		private void ContinualRun()
		{
			int result = 0;
			int count = 0;
			while (result == 0)
			{
				MainWindow.Instance.SetContinualCount(count++);
				result = this.AutoRunProcess();
				if (result == 1)
				{
					return;
				}
				if (result != -1)
				{
					continue;
				}
				return;
			}
		}
		/// <summary>
		/// Only stores the settings; they take effect when Open is called.
		/// </summary>
		public void SetPort(string name, int baudrate, Parity parity, StopBits stopbits)
		{
			this.comm_object.PortName = name;
			this.comm_object.BaudRate = baudrate;
			this.comm_object.Parity = parity;
			this.comm_object.StopBit = stopbits;
		}
		/// <summary>
		/// True when SerialComm.Open returns 0.
		/// </summary>
		public bool Open()
		{
			if (this.comm_object.Open() == 0)
			{
				return true;
			}
			return false;
		}
		public void Close()
		{
			this.comm_object.Close();
		}
		public bool IsOpen()
		{
			return this.comm_object.IsOpen();
		}
		/// <summary>
		/// Builds the two-byte command frame from the command and its complement, e.g. 0x11 gives
		/// 11 EE. The pair always sums to 0xFF.
		/// </summary>
		private byte[] GeneratCommand(byte command)
		{
			return new byte[]
			{
				command,
				(byte)(255 - command)
			};
		}
		/// <summary>
		/// Reads one reply byte within timeout, where -1 means the Timeout property. Any byte other
		/// than the product's ACK value counts as NACK, and no byte at all is Timeout.
		/// </summary>
		private ACKStatusDefine WaitAck(int timeout = -1)
		{
			if (timeout == -1)
			{
				timeout = this.Timeout;
			}
			byte[] reply;
			if (comm_object.FetchBytes(1, out reply, timeout))
			{
				if (reply[0] == Target.Commands[BootCommandDefine.ACK])
				{
					return ACKStatusDefine.ACK;
				}
				return ACKStatusDefine.NACK;
			}
			else
			{
				return ACKStatusDefine.Timeout;
			}
		}
		/// <summary>
		/// Clears pending input first so an old byte is not read as the reply, then sends the start
		/// byte and needs an ACK within Timeout.
		/// </summary>
		private int Start()
		{
			comm_object.ClearRecievedData();
			if (!comm_object.SendByte(Target.Commands[BootCommandDefine.Start]))
			{
				return -1;
			}
			ACKStatusDefine ack = WaitAck(this.Timeout);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// Sends the command, then the big-endian address with its XOR byte, then length-1 plus the
		/// data plus the XOR of both. It waits for an ACK after each part. The single length byte
		/// limits one call to 1 to 256 bytes; 256 goes as FF. Any failure restarts from the
		/// command, and retry_limit 2 allows four attempts, the fourth failure returning -1.
		/// ignore_last_ack skips only the final ACK.
		/// </summary>
		private int WriteMemory(uint address, byte[] data, bool ignore_last_ack = false)
		{
			int retry_limit = 2;
			int failures = 0;
			while (true)
			{
				byte[] frame = GeneratCommand(Target.Commands[BootCommandDefine.WriteMemory]);
				if (!comm_object.SendBytes(frame))
				{
					if (failures++ > retry_limit)
					{
						return -1;
					}
				}
				else
				{
					ACKStatusDefine ack = WaitAck(this.Timeout);
					if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
					{
						if (failures++ > retry_limit)
						{
							return -1;
						}
					}
					else
					{
						byte[] bytesBigEndian = ByteHelper.GetBytesBigEndian(address);
						byte xor = ChecksumHelper.XOR(bytesBigEndian);
						frame = ByteHelper.Combine(bytesBigEndian, xor);
						if (!comm_object.SendBytes(frame))
						{
							if (failures++ > retry_limit)
							{
								return -1;
							}
						}
						else
						{
							ack = WaitAck(this.Timeout);
							if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
							{
								if (failures++ > retry_limit)
								{
									return -1;
								}
							}
							else
							{
								frame = ByteHelper.Combine((byte)(data.Length - 1), data);
								xor = ChecksumHelper.XOR(frame);
								frame = ByteHelper.Combine(frame, xor);
								if (!comm_object.SendBytes(frame))
								{
									if (failures++ > retry_limit)
									{
										return -1;
									}
								}
								else
								{
									if (!ignore_last_ack)
									{
										ack = WaitAck(this.Timeout);
										if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
										{
											if (failures++ > retry_limit)
											{
												return -1;
											}
											continue;
										}
									}
									return 0;
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Same exchange and retry rule as WriteMemory, opened with the WriteDataFlash command.
		/// </summary>
		private int WriteDataFlash(uint address, byte[] data, bool ignore_last_ack = false)
		{
			int retry_limit = 2;
			int failures = 0;
			while (true)
			{
				byte[] frame = GeneratCommand(Target.Commands[BootCommandDefine.WriteDataFlash]);
				if (!comm_object.SendBytes(frame))
				{
					if (failures++ > retry_limit)
					{
						return -1;
					}
				}
				else
				{
					ACKStatusDefine ack = WaitAck(this.Timeout);
					if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
					{
						if (failures++ > retry_limit)
						{
							return -1;
						}
					}
					else
					{
						byte[] bytesBigEndian = ByteHelper.GetBytesBigEndian(address);
						byte xor = ChecksumHelper.XOR(bytesBigEndian);
						frame = ByteHelper.Combine(bytesBigEndian, xor);
						if (!comm_object.SendBytes(frame))
						{
							if (failures++ > retry_limit)
							{
								return -1;
							}
						}
						else
						{
							ack = WaitAck(this.Timeout);
							if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
							{
								if (failures++ > retry_limit)
								{
									return -1;
								}
							}
							else
							{
								frame = ByteHelper.Combine((byte)(data.Length - 1), data);
								xor = ChecksumHelper.XOR(frame);
								frame = ByteHelper.Combine(frame, xor);
								if (!comm_object.SendBytes(frame))
								{
									if (failures++ > retry_limit)
									{
										return -1;
									}
								}
								else
								{
									if (!ignore_last_ack)
									{
										ack = WaitAck(this.Timeout);
										if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
										{
											if (failures++ > retry_limit)
											{
												return -1;
											}
											continue;
										}
									}
									return 0;
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Sends the command, the address with its XOR byte, and length-1 with its XOR byte, with
		/// an ACK after each. It then fetches exactly length bytes within Timeout. There are no
		/// retries: any failure returns -1 with data null. length must be 1 to 256 to fit the
		/// single byte.
		/// </summary>
		private int ReadMemory(uint address, int length, out byte[] data)
		{
			data = null;
			byte[] frame = GeneratCommand(Target.Commands[BootCommandDefine.ReadMemory]);
			if (!comm_object.SendBytes(frame))
			{
				return -1;
			}
			ACKStatusDefine ack = WaitAck(this.Timeout);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				return -1;
			}
			byte[] bytesBigEndian = ByteHelper.GetBytesBigEndian(address);
			byte xor = ChecksumHelper.XOR(bytesBigEndian);
			frame = ByteHelper.Combine(bytesBigEndian, xor);
			if (!comm_object.SendBytes(frame))
			{
				return -1;
			}
			ack = WaitAck(this.Timeout);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				return -1;
			}
			frame = ByteHelper.Combine((byte)(length - 1), ChecksumHelper.XOR((byte)(length - 1)));
			if (!comm_object.SendBytes(frame))
			{
				return -1;
			}
			ack = WaitAck(this.Timeout);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				return -1;
			}
			if (!comm_object.FetchBytes(length, out data, this.Timeout))
			{
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// Same address exchange as ReadMemory, but it waits for two ACKs after the address, and
		/// both are needed for success.
		/// </summary>
		private int GoAddress(uint address)
		{
			byte[] frame = GeneratCommand(Target.Commands[BootCommandDefine.Go]);
			if (!comm_object.SendBytes(frame))
			{
				return -1;
			}
			ACKStatusDefine ack = WaitAck(this.Timeout);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				return -1;
			}
			byte[] bytesBigEndian = ByteHelper.GetBytesBigEndian(address);
			byte xor = ChecksumHelper.XOR(bytesBigEndian);
			frame = ByteHelper.Combine(bytesBigEndian, xor);
			if (!comm_object.SendBytes(frame))
			{
				return -1;
			}
			ack = WaitAck(this.Timeout);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				return -1;
			}
			ack = WaitAck(this.Timeout);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// Sends the erase command with the bank number as a 16-bit big-endian field and its XOR
		/// byte; -1 goes as FFFF.
		/// </summary>
		private int EraseBank(int bank)
		{
			byte[] frame = GeneratCommand(Target.Commands[BootCommandDefine.ExtendedErase]);
			if (!comm_object.SendBytes(frame))
			{
				return -1;
			}
			ACKStatusDefine ack = WaitAck(this.Timeout);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				return -1;
			}
			byte[] bytesBigEndian = ByteHelper.GetBytesBigEndian((short)bank);
			byte xor = ChecksumHelper.XOR(bytesBigEndian);
			frame = ByteHelper.Combine(bytesBigEndian, xor);
			if (!comm_object.SendBytes(frame))
			{
				return -1;
			}
			ack = WaitAck(this.Timeout);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// Uses the same erase command as EraseBank. The frame is count-1 followed by each page
		/// number, all as 16-bit big-endian values, then one XOR byte. A list holding page 5 gives
		/// 00 00 00 05 before the XOR byte.
		/// </summary>
		private int ErasePage(List<int> pages)
		{
			byte[] frame = GeneratCommand(Target.Commands[BootCommandDefine.ExtendedErase]);
			if (!comm_object.SendBytes(frame))
			{
				return -1;
			}
			ACKStatusDefine ack = WaitAck(this.Timeout);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				return -1;
			}
			frame = new byte[2 * (pages.Count + 1)];
			Array.Copy(ByteHelper.GetBytesBigEndian((short)(pages.Count - 1)), 0, frame, 0, 2);
			for (int i = 0; i < pages.Count; i++)
			{
				Array.Copy(ByteHelper.GetBytesBigEndian((short)pages[i]), 0, frame, (i + 1) * 2, 2);
			}
			byte xor = ChecksumHelper.XOR(frame);
			frame = ByteHelper.Combine(frame, xor);
			if (!comm_object.SendBytes(frame))
			{
				return -1;
			}
			ack = WaitAck(Timeout);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// Erases one data-flash page. The frame is two zero bytes and then the page number as 16
		/// bits, plus the XOR byte, so page 3 gives 00 00 00 03. Posts its own status text and
		/// returns 0 or -1.
		/// </summary>
		public int EraseDataFlash(int page)
		{
			MainWindow.Instance.SetActionLabel(string.Format("擦除第{0}页DataFlash...", page));
			byte[] frame = GeneratCommand(Target.Commands[BootCommandDefine.EraseDataFlash]);   //发送指定命令 
			if (!comm_object.SendBytes(frame))
			{
				MainWindow.Instance.SetActionLabel("擦除失败");
				return -1;
			}
			ACKStatusDefine ack = WaitAck(this.Timeout);   //等待ACK响应
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				MainWindow.Instance.SetActionLabel("擦除失败");
				return -1;
			}
			frame = new byte[4];
			Array.Copy(ByteHelper.GetBytesBigEndian(0), 0, frame, 0, 2);
	
			Array.Copy(ByteHelper.GetBytesBigEndian((short)page), 0, frame, 2, 2); //byte2-byte3代表页数
			byte xor = ChecksumHelper.XOR(frame); //获取校验和
			frame = ByteHelper.Combine(frame, xor);
			if (!comm_object.SendBytes(frame))
			{
				MainWindow.Instance.SetActionLabel("擦除失败");
				return -1;
			}
			ack = WaitAck(Timeout);   //等待ACK响应
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				MainWindow.Instance.SetActionLabel("擦除失败");
				return -1;
			}
			MainWindow.Instance.SetActionLabel("擦除成功");
			return 0;
		}

		/// <summary>
		/// Asks the chip for a 32-bit value over length bytes at address. The address and then
		/// length-1 are each sent big-endian with an XOR byte, and the 4-byte reply is read in
		/// BitConverter order. crc stays 0 on failure.
		/// </summary>
		private int GetCRC32(uint address, int length, out uint crc)
		{
			crc = 0u;
			byte[] frame = GeneratCommand(Target.Commands[BootCommandDefine.GetCRC32]);
			if (!comm_object.SendBytes(frame))
			{
				return -1;
			}
			ACKStatusDefine ack = WaitAck(this.Timeout);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				return -1;
			}
			byte[] bytesBigEndian = ByteHelper.GetBytesBigEndian(address);
			byte xor = ChecksumHelper.XOR(bytesBigEndian);
			frame = ByteHelper.Combine(bytesBigEndian, xor);
			if (!comm_object.SendBytes(frame))
			{
				return -1;
			}
			ack = WaitAck(this.Timeout);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				return -1;
			}
			frame = ByteHelper.GetBytesBigEndian(length - 1);
			xor = ChecksumHelper.XOR(frame);
			frame = ByteHelper.Combine(frame, xor);
			if (!comm_object.SendBytes(frame))
			{
				return -1;
			}
			ack = WaitAck(this.Timeout);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				return -1;
			}
			byte[] reply;
			if (!comm_object.FetchBytes(4, out reply, this.Timeout))
			{
				return -1;
			}
			crc = BitConverter.ToUInt32(reply, 0);
			return 0;
		}
		/// <summary>
		/// After the length ACK the chip sends one more byte. ACK means the range is blank, any
		/// other byte means not blank, and nothing within Timeout is a failure. Only a failure
		/// returns non-zero; blank or not comes back in is_empty.
		/// </summary>
		private int CheckEmpty(uint address, int length, out bool is_empty)
		{
			is_empty = false;
			byte[] frame = GeneratCommand(Target.Commands[BootCommandDefine.CheckEmpty]);
			if (!comm_object.SendBytes(frame))
			{
				return -1;
			}
			ACKStatusDefine ack = WaitAck(this.Timeout);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				return -1;
			}
			byte[] bytesBigEndian = ByteHelper.GetBytesBigEndian(address);
			byte xor = ChecksumHelper.XOR(bytesBigEndian);
			frame = ByteHelper.Combine(bytesBigEndian, xor);
			if (!comm_object.SendBytes(frame))
			{
				return -1;
			}
			ack = WaitAck(this.Timeout);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				return -1;
			}
			frame = ByteHelper.GetBytesBigEndian(length - 1);
			xor = ChecksumHelper.XOR(frame);
			frame = ByteHelper.Combine(frame, xor);
			if (!comm_object.SendBytes(frame))
			{
				return -1;
			}
			ack = WaitAck(this.Timeout);
			if (ack == ACKStatusDefine.NACK || ack == ACKStatusDefine.Timeout)
			{
				return -1;
			}
			ack = WaitAck(this.Timeout);
			if (ack == ACKStatusDefine.Timeout)
			{
				return -1;
			}
			if (ack == ACKStatusDefine.NACK)
			{
				is_empty = false;
			}
			else
			{
				is_empty = true;
			}
			return 0;
		}
		/// <summary>
		/// Sets the status register, then reads three status values back. The low byte of
		/// status_register must match the first, its high byte must match the second ignoring bit 2
		/// (mask 0xFB), and the third must read 0.
		/// </summary>
		private int P133SetBPProtection(uint status_register)
		{
			// The status word is written after a write-enable, and then a second write-enable
			// write with zero follows before the read-back.
			int result = this.EnableWrite(0, status_register);
			if (result != 0)
			{
				return result;
			}
			result = this.EnableWrite(1, 0u);
			if (result != 0)
			{
				return result;
			}
			byte[] status1;
			result = this.CheckStatueRegister(0x05800000u, out status1);
			if (result != 0)
			{
				return result;
			}
			byte[] status2;
			result = this.CheckStatueRegister(0x35800000u, out status2);
			if (result != 0)
			{
				return result;
			}
			// Example: 512 is 0x200, padded to 0200, so the first read must be 00 and the second
			// must match 02 apart from bit 2.
			string hex = Convert.ToString(status_register, 16).PadLeft(4, '0');
			int high_byte = Convert.ToByte(hex.Substring(0, 2), 16);
			int low_byte = Convert.ToByte(hex.Substring(2, 2), 16);
			if (status1[0] != low_byte)
			{
				return -1;
			}
			if ((status2[0] & 0xFB) != (high_byte & 0xFB))
			{
				return -1;
			}
			byte[] status3;
			result = this.CheckStatueRegister(0x15800000u, out status3);
			if (result != 0)
			{
				return result;
			}
			if (status3[0] != 0)
			{
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// Write-enables, then writes the low three bytes of status_register in little-endian
		/// order, so 2 gives 02 00 00. It write-enables again, writes two zero bytes, and then
		/// reads three status values. Success needs no bit of 0x8B set in the second value and a
		/// first byte of 0 in the third.
		/// </summary>
		private int P136SetBPProtection(uint status_register)
		{
			int result = -1;
			// Up to three write-enable attempts; only a 0 result ends the loop early. After three
			// attempts, result is whatever the last one returned.
			for (int i = 0; i < 3; i++)
			{
				result = this.SendWriteEnable();
				if (result != 1)
				{
					if (result == 0)
					{
						break;
					}
				}
			}
			if (result != 0)
			{
				return result;
			}
			byte[] bytesLittleEnd = ByteHelper.GetBytesLittleEnd(status_register);
			byte[] register_bytes = new byte[3];
			bytesLittleEnd.Take(3).ToArray().CopyTo(register_bytes, 0);
			result = this.WriteMemory(0xAE010001u, register_bytes, false);
			if (result != 0)
			{
				return result;
			}
			for (int i = 0; i < 3; i++)
			{
				result = this.SendWriteEnable();
				if (result != 1)
				{
					if (result == 0)
					{
						break;
					}
				}
			}
			if (result != 0)
			{
				return result;
			}
			byte[] bytes = new byte[2];
			result = this.WriteMemory(0xAE010011u, bytes, false);
			if (result != 0)
			{
				return result;
			}
			byte[] status1;
			if (this.ReadMemory(0xAE010005u, 2, out status1) != 0)
			{
				return -1;
			}
			byte[] status2;
			if (this.ReadMemory(0xAE010035u, 2, out status2) != 0)
			{
				return -1;
			}
			uint status2_word = BitConverter.ToUInt16(status2, 0);
			// The read-back status must have every bit of mask 0x8B clear, and the third value must
			// be 0.
			if ((status2_word & 0x8Bu) != 0u)
			{
				return -1;
			}
			byte[] status3;
			if (this.ReadMemory(0xAE010015u, 2, out status3) != 0)
			{
				return -1;
			}
			if (status3[0] != 0)
			{
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// Picks the routine by Target.Name. Any other name returns -1, which ProgramProcess
		/// reports as a BP failure.
		/// </summary>
		private int SetBPProtectionProcess(uint status_register)
		{
			int result = -1;
			if (this.Target.Name == "SSC1671")
			{
				result = this.P133SetBPProtection(status_register);
			}
			else
			{
				if (this.Target.Name == "P136")
				{
					result = this.P136SetBPProtection(status_register);
				}
			}
			return result;
		}
		/// <summary>
		/// Returns 0 when the status read shows bit 1 set, 1 when it is clear, or the failure code
		/// of a write. A failed status read returns -1, and any other target name returns 0
		/// without sending anything.
		/// </summary>
		private int SendWriteEnable()
		{
			if (this.Target.Name == "SSC1671")
			{
				// Four writes to the same register, each needing its ACK, come before the status
				// read; a failed write returns its code at once.
				int result = this.WriteMemory(0x40040490u, ByteHelper.GetBytesLittleEnd(0x06000000u), false);
				if (result != 0)
				{
					return result;
				}
				result = this.WriteMemory(0x40040490u, ByteHelper.GetBytesLittleEnd(0x06000001u), false);
				if (result != 0)
				{
					return result;
				}
				result = this.WriteMemory(0x40040490u, ByteHelper.GetBytesLittleEnd(0x05800000u), false);
				if (result != 0)
				{
					return result;
				}
				result = this.WriteMemory(0x40040490u, ByteHelper.GetBytesLittleEnd(0x05800001u), false);
				if (result != 0)
				{
					return result;
				}
				byte[] data;
				if (this.ReadMemory(0x400404A0u, 4, out data) == 0)
				{
					uint status = BitConverter.ToUInt32(data, 0);
					int enabled;
					if ((status & 2u) == 0u)
					{
						enabled = 0;
					}
					else
					{
						enabled = 1;
					}
					if (enabled != 1)
					{
						return 1;
					}
				}
				else
				{
					return -1;
				}
			}
			else
			{
				if (this.Target.Name == "P136")
				{
					// Writes a single zero byte, then reads two status bytes and tests bit 1 of
					// them as a 16-bit value.
					byte[] value = new byte[1];
					int result = this.WriteMemory(0xAE010006u, value, false);
					if (result != 0)
					{
						return result;
					}
					byte[] data;
					if (this.ReadMemory(0xAE010005u, 2, out data) == 0)
					{
						int status = BitConverter.ToUInt16(data, 0);
						int enabled;
						if ((status & 2) == 0)
						{
							enabled = 0;
						}
						else
						{
							enabled = 1;
						}
						if (enabled != 1)
						{
							return 1;
						}
					}
					else
					{
						return -1;
					}
				}
			}
			return 0;
		}
		/// <summary>
		/// Tries write-enable up to three times, as the BP routines do. It then writes data_word to
		/// one register and the two command words, in order, to another. writeType 0 sends register
		/// with the first command pair; any other value sends 0 with the second pair.
		/// </summary>
		private int EnableWrite(int writeType, uint register = 0u)
		{
			int result = -1;
			for (int i = 0; i < 3; i++)
			{
				result = this.SendWriteEnable();
				if (result != 1)
				{
					if (result == 0)
					{
						break;
					}
				}
			}
			if (result != 0)
			{
				return result;
			}
			uint data_word;
			uint first_command;
			uint second_command;
			if (writeType == 0)
			{
				data_word = register;
				first_command = 0x01009000u;
				second_command = 0x01009001u;
			}
			else
			{
				data_word = 0u;
				first_command = 0x11008000u;
				second_command = 0x11008001u;
			}
			result = this.WriteMemory(0x400404A8u, ByteHelper.GetBytesLittleEnd(data_word), false);
			if (result != 0)
			{
				return result;
			}
			result = this.WriteMemory(0x40040490u, ByteHelper.GetBytesLittleEnd(first_command), false);
			if (result != 0)
			{
				return result;
			}
			result = this.WriteMemory(0x40040490u, ByteHelper.GetBytesLittleEnd(second_command), false);
			if (result != 0)
			{
				return result;
			}
			return 0;
		}
		/// <summary>
		/// Writes checkdata, then checkdata + 1, to the same register, then reads four bytes. A
		/// failed write or read returns non-zero; a failed read leaves result empty.
		/// </summary>
		private int CheckStatueRegister(uint checkdata, out byte[] result)
		{
			result = new byte[0];
			int write_result = this.WriteMemory(0x40040490u, ByteHelper.GetBytesLittleEnd(checkdata), false);
			if (write_result != 0)
			{
				return write_result;
			}
			write_result = this.WriteMemory(0x40040490u, ByteHelper.GetBytesLittleEnd(checkdata + 1u), false);
			if (write_result != 0)
			{
				return write_result;
			}
			byte[] reply;
			if (this.ReadMemory(0x400404A0u, 4, out reply) == 0)
			{
				result = reply;
			}
			else
			{
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// For the two named targets, returns four bytes: the first byte of each status read, then
		/// 0. Returns null on a failed read or for any other name.
		/// </summary>
		public byte[] ReadBPValue()
		{
			byte[] result = null;
			if (this.Target.Name == "SSC1671")
			{
				result = this.P133ReadBPValue();
			}
			else
			{
				if (this.Target.Name == "P136")
				{
					result = this.P136ReadBPValue();
				}
			}
			return result;
		}
		/// <summary>
		/// Any failed status read gives null.
		/// </summary>
		private byte[] P133ReadBPValue()
		{
			// All three reads are attempted even after one fails, so each still sends its two
			// register writes.
			byte[] status1;
			int result1 = this.CheckStatueRegister(0x05800000u, out status1);
			byte[] status2;
			int result2 = this.CheckStatueRegister(0x35800000u, out status2);
			byte[] status3;
			int result3 = this.CheckStatueRegister(0x15800000u, out status3);
			byte[] bp_value = new byte[4];
			byte[] result;
			if (result1 == 0 && result2 == 0 && result3 == 0)
			{
				bp_value[0] = status1[0];
				bp_value[1] = status2[0];
				bp_value[2] = status3[0];
				bp_value[3] = 0;
				result = bp_value;
			}
			else
			{
				result = null;
			}
			return result;
		}
		/// <summary>
		/// Stops at the first failed read. Otherwise it packs the first byte of each status pair
		/// plus a trailing 0.
		/// </summary>
		private byte[] P136ReadBPValue()
		{
			byte[] status1;
			if (this.ReadMemory(0xAE010005u, 2, out status1) != 0)
			{
				return null;
			}
			byte[] status2;
			if (this.ReadMemory(0xAE010035u, 2, out status2) != 0)
			{
				return null;
			}
			byte[] status3;
			if (this.ReadMemory(0xAE010015u, 2, out status3) != 0)
			{
				return null;
			}
			return new byte[]
			{
				status1[0],
				status2[0],
				status3[0],
				0
			};
		}
		/// <summary>
		/// Requests the worker understands. None means idle and also serves as the stop signal that
		/// long operations poll.
		/// </summary>
		private enum ActionType
		{
			None,
			Start,
			Erase,
            EraseDataFlash,
			CheckEmpty,
			Program,
			Verify,
			Go,
			SimpleGo,
			ReadChip,
			ReadAddress,
            ReadDataFlash,
            WriteAddress,
            WriteDataFlash,
			AutoRun,
			ContinualRun,
			GetCUSUM32
		}
	}
}
