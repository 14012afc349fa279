/*
 * Builds a 44-byte pin-assignment block for a 48-position socket from a chip's package size and
 * the 1-based chip pins set in the public fields. Each package size maps chip pins to a centered
 * run of socket positions, and a fixed table ties each position to a port and bit. GetPinMatchInfo
 * combines these into port/bit pairs and 48-bit masks that set one bit per marked socket position
 * or port bit. The public fields must be set before GetPinMatchInfo is called, and CalValue is
 * scratch state that the mask builders rebuild on every call.
 */
using System;
using System.Runtime;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;


namespace BootISP
{
	/// <summary>
	/// One row of the socket wiring table, pairing a socket position with the port number and bit
	/// that reach it.
	/// </summary>
	public class PinMatchItem
	{
		/// <summary>
		/// Zero-based socket position, 0 to 47 in the table built by PinMatch.
		/// </summary>
		public int Pin;
		
		/// <summary>
		/// Port number, one of 0x0E, 0x0F or 0x10 in the table built by PinMatch.
		/// </summary>
		public int Port;
		
		/// <summary>
		/// Bit within the port, 0 to 15.
		/// </summary>
		public int Bit;
		  
		public PinMatchItem(int pin, int port, int bit)
		{
			this.Pin = pin;
			this.Port = port;
			this.Bit = bit;
		}
		
	}
	
	/// <summary>
	/// Holds the wiring table and per-package pin maps, and turns the chip pin settings in its
	/// public fields into the byte layout returned by GetPinMatchInfo.
	/// </summary>
	public class PinMatch
	{
		/// <summary>
		/// Indexed by socket position, so PortToPin[p].Pin equals p. Every bit 0 to 15 of ports
		/// 0x0E, 0x0F and 0x10 appears exactly once across the 48 rows.
		/// </summary>
		private PinMatchItem[] PortToPin;		//  硬件引脚配置
				
		/// <summary>
		/// Each DipSopN array maps a 1-based chip pin n, stored at index n - 1, to a socket
		/// position. All of them hold consecutive positions starting at (48 - N) / 2.
		/// </summary>
		private int[] DipSop6;
		
		private int[] DipSop8;
		
		private int[] DipSop10;
		
		private int[] DipSop14;
		
		private int[] DipSop16;
		
		private int[] DipSop18;
		
		private int[] DipSop20;
		
		private int[] DipSop24;
		
		private int[] DipSop28;
		
		private int[] DipSop32;
		
		private int[] DipSop40;
		
		private int[] DipSop44;
		
		private int[] DipSop48;
		
		/// <summary>
		/// Scratch flags, one per socket position or port bit, with 1 meaning marked. The mask
		/// builders reallocate it on each call, so nothing carries over between calls.
		/// </summary>
		private byte[] CalValue;
		
		/// <summary>
		/// The three port numbers. PortPF is also used as the value 15, the highest bit index, when
		/// walking bits in descending order.
		/// </summary>
		private const int PortPE = 0X0E;
		
		private const int PortPF = 0X0F;
		
		private const int PortPG = 0X10;
		
		/// <summary>
		/// Package pin count that selects a DipSop table. Counts without a table, such as 12, fall
		/// back to the 48-pin table.
		/// </summary>
		public int PinNumber;
		
		/// <summary>
		/// This and the next four fields are 1-based chip pin numbers. A value of 0 or one above
		/// the package size makes the lookups throw IndexOutOfRangeException.
		/// </summary>
		public int VPP;		//  芯片VPP引脚映射
		
		public int SDA;		//  芯片SDA引脚映射
		
		public int SCK;		//  芯片SCK引脚映射
		
		public int GND;		//  芯片GND引脚映射
		
		public int VDD;		//  芯片VDD引脚映射
		
		/// <summary>
		/// When set, the 48-pin table is used whatever PinNumber says, and bytes 32 to 43 of the
		/// result are filled with fixed values.
		/// </summary>
		public bool IsISP;
		
		/// <summary>
		/// Picks 0x07 or 0x0F in the fixed ISP bytes. Outside ISP mode, a false value also adds the
		/// VPP position to the VDD check mask.
		/// </summary>
		public bool IsFlash;

		/// <summary>
		/// Optional 1-based chip pins added to the GND check mask. Null means none.
		/// </summary>
		public List<int> N_Diode_GNDs;
		
		/// <summary>
		/// Optional 1-based chip pins added to the VDD check mask. Null means none.
		/// </summary>
		public List<int> N_Diode_VDDs;

		/// <summary>
		/// The arrays must be allocated before the Init methods run, since those methods only write
		/// into existing slots.
		/// </summary>
		public PinMatch()
		{
			this.PortToPin = new PinMatchItem[48];
			this.CalValue = new byte[48];
			this.DipSop6 = new int[6];
			this.DipSop8 = new int[8];
			this.DipSop10 = new int[10];
			this.DipSop14 = new int[14];
			this.DipSop16 = new int[16];
			this.DipSop18 = new int[18];
			this.DipSop20 = new int[20];
			this.DipSop24 = new int[24];
			this.DipSop28 = new int[28];
			this.DipSop32 = new int[32];
			this.DipSop40 = new int[40];
			this.DipSop44 = new int[44];
			this.DipSop48 = new int[48];
			this.InitPinMatch();
			this.InitPinMatchDipSop6();
			this.InitPinMatchDipSop8();
			this.InitPinMatchDipSop10();
			this.InitPinMatchDipSop14();
			this.InitPinMatchDipSop16();
			this.InitPinMatchDipSop18();
			this.InitPinMatchDipSop20();
			this.InitPinMatchDipSop24();
			this.InitPinMatchDipSop28();
			this.InitPinMatchDipSop32();
			this.InitPinMatchDipSop40();
			this.InitPinMatchDipSop44();
			this.InitPinMatchDipSop48();
		}
		
		/// <summary>
		/// Fills the wiring table. Positions 0-13 go to port 0x10 bits 2-15, positions 14-20 to
		/// port 0x0E bits 0-6, positions 21-36 to port 0x0F bits 0-15, positions 37-38 to port 0x10
		/// bits 0-1, and positions 39-47 to port 0x0E bits 7-15.
		/// </summary>
		private void InitPinMatch()
		{
			this.PortToPin[0] = (new PinMatchItem(0, 16, 2));
			this.PortToPin[1] = (new PinMatchItem(1, 16, 3));
			this.PortToPin[2] = (new PinMatchItem(2, 16, 4));
			this.PortToPin[3] = (new PinMatchItem(3, 16, 5));
			this.PortToPin[4] = (new PinMatchItem(4, 16, 6));
			this.PortToPin[5] = (new PinMatchItem(5, 16, 7));
			this.PortToPin[6] = (new PinMatchItem(6, 16, 8));
			this.PortToPin[7] = (new PinMatchItem(7, 16, 9));
			this.PortToPin[8] = (new PinMatchItem(8, 16, 10));
			this.PortToPin[9] = (new PinMatchItem(9, 16, 11));
			this.PortToPin[10] = (new PinMatchItem(10, 16, 12));
			this.PortToPin[11] = (new PinMatchItem(11, 16, 13));
			this.PortToPin[12] = (new PinMatchItem(12, 16, 0x0E));
			this.PortToPin[13] = (new PinMatchItem(13, 16, 0X0F));
			this.PortToPin[0x0E] = (new PinMatchItem(0X0E, 0x0E, 0));
			this.PortToPin[0X0F] = (new PinMatchItem(0X0F, 0x0E, 1));
			this.PortToPin[PortPG] = (new PinMatchItem(PortPG, 0x0E, 2));
			this.PortToPin[17] = (new PinMatchItem(17, 0x0E, 3));
			this.PortToPin[18] = (new PinMatchItem(18, 0x0E, 4));
			this.PortToPin[19] = (new PinMatchItem(19, 0x0E, 5));
			this.PortToPin[20] = (new PinMatchItem(20, 0x0E, 6));
			this.PortToPin[21] = (new PinMatchItem(21, 0X0F, 0));
			this.PortToPin[22] = (new PinMatchItem(22, 0X0F, 1));
			this.PortToPin[23] = (new PinMatchItem(23, 0X0F, 2));
			this.PortToPin[24] = (new PinMatchItem(24, 0X0F, 3));
			this.PortToPin[25] = (new PinMatchItem(25, 0X0F, 4));
			this.PortToPin[26] = (new PinMatchItem(26, 0X0F, 5));
			this.PortToPin[27] = (new PinMatchItem(27, 0X0F, 6));
			this.PortToPin[28] = (new PinMatchItem(28, 0X0F, 7));
			this.PortToPin[29] = (new PinMatchItem(29, 0X0F, 8));
			this.PortToPin[30] = (new PinMatchItem(30, 0X0F, 9));
			this.PortToPin[31] = (new PinMatchItem(31, 0X0F, 10));
			this.PortToPin[32] = (new PinMatchItem(32, 0X0F, 11));
			this.PortToPin[33] = (new PinMatchItem(33, 0X0F, 12));
			this.PortToPin[34] = (new PinMatchItem(34, 0X0F, 13));
			this.PortToPin[35] = (new PinMatchItem(35, 0X0F, 0x0E));
			this.PortToPin[36] = (new PinMatchItem(36, 0X0F, 0X0F));
			this.PortToPin[37] = (new PinMatchItem(37, PortPG, 0));
			this.PortToPin[38] = (new PinMatchItem(38, PortPG, 1));
			this.PortToPin[39] = (new PinMatchItem(39, 0x0E, 7));
			this.PortToPin[40] = (new PinMatchItem(40, 0x0E, 8));
			this.PortToPin[41] = (new PinMatchItem(41, 0x0E, 9));
			this.PortToPin[42] = (new PinMatchItem(42, 0x0E, 10));
			this.PortToPin[43] = (new PinMatchItem(43, 0x0E, 11));
			this.PortToPin[44] = (new PinMatchItem(44, 0x0E, 12));
			this.PortToPin[45] = (new PinMatchItem(45, 0x0E, 13));
			this.PortToPin[46] = (new PinMatchItem(46, 0x0E, 0x0E));
			this.PortToPin[47] = (new PinMatchItem(47, 0x0E, 0X0F));
		}
		
		/// <summary>
		/// A 6-pin chip sits at positions 21 to 26, so chip pin 1 is position 21, which is port
		/// 0x0F bit 0.
		/// </summary>
		private void InitPinMatchDipSop6()
		{
			this.DipSop6[0] = 21;
			this.DipSop6[1] = 22;
			this.DipSop6[2] = 23;
			this.DipSop6[3] = 24;
			this.DipSop6[4] = 25;
			this.DipSop6[5] = 26;
		}
		
		private void InitPinMatchDipSop8()
		{
			this.DipSop8[0] = 20;
			this.DipSop8[1] = 21;
			this.DipSop8[2] = 22;
			this.DipSop8[3] = 23;
			this.DipSop8[4] = 24;
			this.DipSop8[5] = 25;
			this.DipSop8[6] = 26;
			this.DipSop8[7] = 27;
		}
		
		private void InitPinMatchDipSop10()
		{
			this.DipSop10[0] = 19;
			this.DipSop10[1] = 20;
			this.DipSop10[2] = 21;
			this.DipSop10[3] = 22;
			this.DipSop10[4] = 23;
			this.DipSop10[5] = 24;
			this.DipSop10[6] = 25;
			this.DipSop10[7] = 26;
			this.DipSop10[8] = 27;
			this.DipSop10[9] = 28;
		}
		
		private void InitPinMatchDipSop14()
		{
			this.DipSop14[0] = 17;
			this.DipSop14[1] = 18;
			this.DipSop14[2] = 19;
			this.DipSop14[3] = 20;
			this.DipSop14[4] = 21;
			this.DipSop14[5] = 22;
			this.DipSop14[6] = 23;
			this.DipSop14[7] = 24;
			this.DipSop14[8] = 25;
			this.DipSop14[9] = 26;
			this.DipSop14[10] = 27;
			this.DipSop14[11] = 28;
			this.DipSop14[12] = 29;
			this.DipSop14[13] = 30;
		}
		
		private void InitPinMatchDipSop16()
		{
			// PortPG is 16 here, the first position of the 16-pin run.
			this.DipSop16[0] = PortPG;
			this.DipSop16[1] = 17;
			this.DipSop16[2] = 18;
			this.DipSop16[3] = 19;
			this.DipSop16[4] = 20;
			this.DipSop16[5] = 21;
			this.DipSop16[6] = 22;
			this.DipSop16[7] = 23;
			this.DipSop16[8] = 24;
			this.DipSop16[9] = 25;
			this.DipSop16[10] = 26;
			this.DipSop16[11] = 27;
			this.DipSop16[12] = 28;
			this.DipSop16[13] = 29;
			this.DipSop16[14] = 30;
			this.DipSop16[15] = 31;
		}
		
		private void InitPinMatchDipSop18()
		{
			this.DipSop18[0] = 0X0F;
			this.DipSop18[1] = 0x10;
			this.DipSop18[2] = 17;
			this.DipSop18[3] = 18;
			this.DipSop18[4] = 19;
			this.DipSop18[5] = 20;
			this.DipSop18[6] = 21;
			this.DipSop18[7] = 22;
			this.DipSop18[8] = 23;
			this.DipSop18[9] = 24;
			this.DipSop18[10] = 25;
			this.DipSop18[11] = 26;
			this.DipSop18[12] = 27;
			this.DipSop18[13] = 28;
			this.DipSop18[14] = 29;
			this.DipSop18[15] = 30;
			this.DipSop18[16] = 31;
			this.DipSop18[17] = 32;
		}
		
		private void InitPinMatchDipSop20()
		{
			this.DipSop20[0] = 0x0E;
			this.DipSop20[1] = 0X0F;
			this.DipSop20[2] = 0x10;
			this.DipSop20[3] = 17;
			this.DipSop20[4] = 18;
			this.DipSop20[5] = 19;
			this.DipSop20[6] = 20;
			this.DipSop20[7] = 21;
			this.DipSop20[8] = 22;
			this.DipSop20[9] = 23;
			this.DipSop20[10] = 24;
			this.DipSop20[11] = 25;
			this.DipSop20[12] = 26;
			this.DipSop20[13] = 27;
			this.DipSop20[14] = 28;
			this.DipSop20[15] = 29;
			this.DipSop20[16] = 30;
			this.DipSop20[17] = 31;
			this.DipSop20[18] = 32;
			this.DipSop20[19] = 33;
		}
		
		private void InitPinMatchDipSop24()
		{
			this.DipSop24[0] = 12;
			this.DipSop24[1] = 13;
			this.DipSop24[2] = 0x0E;
			this.DipSop24[3] = 0X0F;
			this.DipSop24[4] = 0x10;
			this.DipSop24[5] = 17;
			this.DipSop24[6] = 18;
			this.DipSop24[7] = 19;
			this.DipSop24[8] = 20;
			this.DipSop24[9] = 21;
			this.DipSop24[10] = 22;
			this.DipSop24[11] = 23;
			this.DipSop24[12] = 24;
			this.DipSop24[13] = 25;
			this.DipSop24[14] = 26;
			this.DipSop24[15] = 27;
			this.DipSop24[16] = 28;
			this.DipSop24[17] = 29;
			this.DipSop24[18] = 30;
			this.DipSop24[19] = 31;
			this.DipSop24[20] = 32;
			this.DipSop24[21] = 33;
			this.DipSop24[22] = 34;
			this.DipSop24[23] = 35;
		}
		
		private void InitPinMatchDipSop28()
		{
			this.DipSop28[0] = 10;
			this.DipSop28[1] = 11;
			this.DipSop28[2] = 12;
			this.DipSop28[3] = 13;
			this.DipSop28[4] = 0x0E;
			this.DipSop28[5] = 0X0F;
			this.DipSop28[6] = 0x10;
			this.DipSop28[7] = 17;
			this.DipSop28[8] = 18;
			this.DipSop28[9] = 19;
			this.DipSop28[10] = 20;
			this.DipSop28[11] = 21;
			this.DipSop28[12] = 22;
			this.DipSop28[13] = 23;
			this.DipSop28[14] = 24;
			this.DipSop28[15] = 25;
			this.DipSop28[16] = 26;
			this.DipSop28[17] = 27;
			this.DipSop28[18] = 28;
			this.DipSop28[19] = 29;
			this.DipSop28[20] = 30;
			this.DipSop28[21] = 31;
			this.DipSop28[22] = 32;
			this.DipSop28[23] = 33;
			this.DipSop28[24] = 34;
			this.DipSop28[25] = 35;
			this.DipSop28[26] = 36;
			this.DipSop28[27] = 37;
		}
		
		private void InitPinMatchDipSop32()
		{
			this.DipSop32[0] = 8;
			this.DipSop32[1] = 9;
			this.DipSop32[2] = 10;
			this.DipSop32[3] = 11;
			this.DipSop32[4] = 12;
			this.DipSop32[5] = 13;
			this.DipSop32[6] = 0x0E;
			this.DipSop32[7] = 0X0F;
			this.DipSop32[8] = 0x10;
			this.DipSop32[9] = 17;
			this.DipSop32[10] = 18;
			this.DipSop32[11] = 19;
			this.DipSop32[12] = 20;
			this.DipSop32[13] = 21;
			this.DipSop32[14] = 22;
			this.DipSop32[15] = 23;
			this.DipSop32[16] = 24;
			this.DipSop32[17] = 25;
			this.DipSop32[18] = 26;
			this.DipSop32[19] = 27;
			this.DipSop32[20] = 28;
			this.DipSop32[21] = 29;
			this.DipSop32[22] = 30;
			this.DipSop32[23] = 31;
			this.DipSop32[24] = 32;
			this.DipSop32[25] = 33;
			this.DipSop32[26] = 34;
			this.DipSop32[27] = 35;
			this.DipSop32[28] = 36;
			this.DipSop32[29] = 37;
			this.DipSop32[30] = 38;
			this.DipSop32[31] = 39;
		}
		
		private void InitPinMatchDipSop40()
		{
			this.DipSop40[0] = 4;
			this.DipSop40[1] = 5;
			this.DipSop40[2] = 6;
			this.DipSop40[3] = 7;
			this.DipSop40[4] = 8;
			this.DipSop40[5] = 9;
			this.DipSop40[6] = 10;
			this.DipSop40[7] = 11;
			this.DipSop40[8] = 12;
			this.DipSop40[9] = 13;
			this.DipSop40[10] = 0x0E;
			this.DipSop40[11] = 0X0F;
			this.DipSop40[12] = 0x10;
			this.DipSop40[13] = 17;
			this.DipSop40[14] = 18;
			this.DipSop40[15] = 19;
			this.DipSop40[16] = 20;
			this.DipSop40[17] = 21;
			this.DipSop40[18] = 22;
			this.DipSop40[19] = 23;
			this.DipSop40[20] = 24;
			this.DipSop40[21] = 25;
			this.DipSop40[22] = 26;
			this.DipSop40[23] = 27;
			this.DipSop40[24] = 28;
			this.DipSop40[25] = 29;
			this.DipSop40[26] = 30;
			this.DipSop40[27] = 31;
			this.DipSop40[28] = 32;
			this.DipSop40[29] = 33;
			this.DipSop40[30] = 34;
			this.DipSop40[31] = 35;
			this.DipSop40[32] = 36;
			this.DipSop40[33] = 37;
			this.DipSop40[34] = 38;
			this.DipSop40[35] = 39;
			this.DipSop40[36] = 40;
			this.DipSop40[37] = 41;
			this.DipSop40[38] = 42;
			this.DipSop40[39] = 43;
		}
		
		private void InitPinMatchDipSop44()
		{
			this.DipSop44[0] = 2;
			this.DipSop44[1] = 3;
			this.DipSop44[2] = 4;
			this.DipSop44[3] = 5;
			this.DipSop44[4] = 6;
			this.DipSop44[5] = 7;
			this.DipSop44[6] = 8;
			this.DipSop44[7] = 9;
			this.DipSop44[8] = 10;
			this.DipSop44[9] = 11;
			this.DipSop44[10] = 12;
			this.DipSop44[11] = 13;
			this.DipSop44[12] = 0x0E;
			this.DipSop44[13] = 0X0F;
			this.DipSop44[14] = 0x10;
			this.DipSop44[15] = 17;
			this.DipSop44[16] = 18;
			this.DipSop44[17] = 19;
			this.DipSop44[18] = 20;
			this.DipSop44[19] = 21;
			this.DipSop44[20] = 22;
			this.DipSop44[21] = 23;
			this.DipSop44[22] = 24;
			this.DipSop44[23] = 25;
			this.DipSop44[24] = 26;
			this.DipSop44[25] = 27;
			this.DipSop44[26] = 28;
			this.DipSop44[27] = 29;
			this.DipSop44[28] = 30;
			this.DipSop44[29] = 31;
			this.DipSop44[30] = 32;
			this.DipSop44[31] = 33;
			this.DipSop44[32] = 34;
			this.DipSop44[33] = 35;
			this.DipSop44[34] = 36;
			this.DipSop44[35] = 37;
			this.DipSop44[36] = 38;
			this.DipSop44[37] = 39;
			this.DipSop44[38] = 40;
			this.DipSop44[39] = 41;
			this.DipSop44[40] = 42;
			this.DipSop44[41] = 43;
			this.DipSop44[42] = 44;
			this.DipSop44[43] = 45;
		}
		
		/// <summary>
		/// The identity map, used for 48-pin parts, unknown pin counts and ISP mode.
		/// </summary>
		private void InitPinMatchDipSop48()
		{
			this.DipSop48[0] = 0;
			this.DipSop48[1] = 1;
			this.DipSop48[2] = 2;
			this.DipSop48[3] = 3;
			this.DipSop48[4] = 4;
			this.DipSop48[5] = 5;
			this.DipSop48[6] = 6;
			this.DipSop48[7] = 7;
			this.DipSop48[8] = 8;
			this.DipSop48[9] = 9;
			this.DipSop48[10] = 10;
			this.DipSop48[11] = 11;
			this.DipSop48[12] = 12;
			this.DipSop48[13] = 13;
			this.DipSop48[14] = 0x0E;
			this.DipSop48[15] = 0X0F;
			this.DipSop48[16] = 0x10;
			this.DipSop48[17] = 17;
			this.DipSop48[18] = 18;
			this.DipSop48[19] = 19;
			this.DipSop48[20] = 20;
			this.DipSop48[21] = 21;
			this.DipSop48[22] = 22;
			this.DipSop48[23] = 23;
			this.DipSop48[24] = 24;
			this.DipSop48[25] = 25;
			this.DipSop48[26] = 26;
			this.DipSop48[27] = 27;
			this.DipSop48[28] = 28;
			this.DipSop48[29] = 29;
			this.DipSop48[30] = 30;
			this.DipSop48[31] = 31;
			this.DipSop48[32] = 32;
			this.DipSop48[33] = 33;
			this.DipSop48[34] = 34;
			this.DipSop48[35] = 35;
			this.DipSop48[36] = 36;
			this.DipSop48[37] = 37;
			this.DipSop48[38] = 38;
			this.DipSop48[39] = 39;
			this.DipSop48[40] = 40;
			this.DipSop48[41] = 41;
			this.DipSop48[42] = 42;
			this.DipSop48[43] = 43;
			this.DipSop48[44] = 44;
			this.DipSop48[45] = 45;
			this.DipSop48[46] = 46;
			this.DipSop48[47] = 47;
		}
		
		/// <summary>
		/// Output layout: bytes 0-7 hold port/bit pairs for VPP, SDA, SCK and GND; bytes 8-13,
		/// 14-19 and 20-25 hold single-pin masks for VPP, VDD and GND; bytes 26-31 hold the three
		/// power pins combined; bytes 32-43 hold either the fixed ISP values or the GND and VDD
		/// check masks.
		/// </summary>
		public byte[] GetPinMatchInfo()
		{
			byte[] result = new byte[44];
			byte[] arrayVPP = new byte[2], arraySDA = new byte[2], arraySCK = new byte[2], arrayGND = new byte[2];
			// The arrays allocated on the line above are replaced by these calls, which each
			// return a new 2-byte array.
			arrayVPP = this.GetPortBitInfo(this.VPP);
			arraySDA = this.GetPortBitInfo(this.SDA);
			arraySCK = this.GetPortBitInfo(this.SCK);
			arrayGND = this.GetPortBitInfo(this.GND);
			result[0] = arrayVPP[0];
			result[1] = arrayVPP[1];
			result[2] = arraySDA[0];
			result[3] = arraySDA[1];
			result[4] = arraySCK[0];
			result[5] = arraySCK[1];
			result[6] = arrayGND[0];
			result[7] = arrayGND[1];
			int[] arrayPinMatchResult = this.GetChipPinMatchArray();
			// Chip pins are converted to socket positions here because GetLocationInfo takes a
			// position and not a chip pin. For example, an 8-pin chip with VPP = 1 gives position
			// 20.
			byte[] arrayVPPLocation = this.GetLocationInfo(arrayPinMatchResult[this.VPP - 1]);
			byte[] arrayVDDLocation = this.GetLocationInfo(arrayPinMatchResult[this.VDD - 1]);
			byte[] arrayGNDLocation = this.GetLocationInfo(arrayPinMatchResult[this.GND - 1]);
			for (int i = 0; i < 6; i++)
			{
				result[8 + i] = arrayVPPLocation[i];
				result[0x0E + i] = arrayVDDLocation[i];
				result[20 + i] = arrayGNDLocation[i];
			}
			byte[] arrayPowerPinInfo = new byte[6];
			// If two power pins share a position, the duplicate just sets the same flag again.
			arrayPowerPinInfo = this.GetPowerPinInfo(arrayPinMatchResult[this.VPP - 1], arrayPinMatchResult[this.VDD - 1], arrayPinMatchResult[this.GND - 1]);
			for (int i = 0; i < 6; i++)
			{
				result[26 + i] = arrayPowerPinInfo[i];
			}
			/*******************************************************************/
            //以下标志位为程烧器所需补充之信息。

            if (this.IsISP) {
                // In ISP mode these twelve bytes are constants and the check masks are not
                // computed.
                result[32] = 0XFF;
                result[33] = 0XFF;
                result[34] = 0XFF;
                result[35] = 0XFF;
                result[36] = 0XFF;
                if (this.IsFlash) {
                    result[37] = 0X07;
                } else {
                    result[37] = 0X0F;
                }
                result[38] = 0XFF;
                if (this.IsFlash) {
                    result[39] = 0X07;
                } else {
                    result[39] = 0X0F;
                }
                result[40] = 0XFF;
                result[41] = 0XFF;
                result[42] = 0XFF;
                result[43] = 0XFF;
            } else {
                // The GND mask fills bytes 32-37 and the VDD mask fills bytes 38-43. The two masks
                // use different bit layouts, described at their builders.
                GetGNDPinCheckInformation(ref result, 32);
                GetOtherPinToVDDCheckInformation(ref result, 38);
            }
            /*******************************************************************/
			return result;
		}
		
		/// <summary>
		/// Returns {port, bit} for a 1-based chip pin. The result stays non-null because every
		/// position from a DipSop table exists in PortToPin.
		/// </summary>
		private byte[] GetPortBitInfo(int location)
		{
			byte[] result = new byte[2];
			int[] arrayPinMatchResult = this.GetChipPinMatchArray();
			// For a 6-pin chip with location 1 this gives position 21, and so {0x0F, 0}.
			int pinMatchResult = arrayPinMatchResult[location - 1];
			PinMatchItem pinMatchItem = this.GetPinMatchItem(pinMatchResult);
			result[0] = (byte)pinMatchItem.Port;
			result[1] = (byte)pinMatchItem.Bit;
			
			return result;
		}
		
		/// <summary>
		/// Wraps a single socket position as a one-element mask.
		/// </summary>
		private byte[] GetLocationInfo(int location)
		{
			byte[] result = this.GetCalValueResult(new int[]{location});
			return result;
		}
		
		private byte[] GetPowerPinInfo(int vpp, int vdd, int gnd)
		{
			byte[] result = this.GetCalValueResult(new int[]{vpp, vdd, gnd});
			return result;
		}
		
		/// <summary>
		/// Marks every socket position that the selected package does not cover, plus the positions
		/// of the N_Diode_GNDs pins, and writes the 6-byte position mask at target[index]. For a
		/// 48-pin package only the diode pins can be marked.
		/// </summary>
		private void GetGNDPinCheckInformation(ref byte[] target, int index)
		{
			List<int> otherPinToGNDValue = new List<int>();
			int[] arrayPinMatchResult = this.GetChipPinMatchArray();
			for (int i = 0; i < 48; i++)
			{
				// Contains searches the values of the map, meaning positions, so this keeps
				// positions 0 to 47 that no chip pin uses. For an 8-pin chip that is positions
				// 0-19 and 28-47.
				if (!arrayPinMatchResult.Contains(i))
				{
					otherPinToGNDValue.Add(i);
				}
			}
			if (this.N_Diode_GNDs != null) {
				foreach (int i in N_Diode_GNDs) {
					// Entries are 1-based chip pins and are converted to positions the same way as
					// the power pins.
					otherPinToGNDValue.Add(arrayPinMatchResult[i - 1]);
				}
			}
			byte[] otherPinToGND = this.GetCalValueResult(otherPinToGNDValue.ToArray());
			Array.Copy(otherPinToGND, 0, target, index, 6);
		}
		
		/// <summary>
		/// Returns a 6-byte mask in which bit j of byte k is set when socket position 8k + j is
		/// among locations. Any location outside 0 to 47 throws.
		/// </summary>
		private byte[] GetCalValueResult(int[] locations)
		{
			byte[] result = new byte[6];
			
			//	赋值
			this.CalValue = new byte[48];
			foreach (int item in locations)
			{
				this.CalValue[item] = 0X01;
			}
			
			// Positions 0-15 land in bits 32-47, positions 16-31 in bits 16-31, and positions
			// 32-47 in bits 0-15 of this 48-bit value.
			long resultInt = 0;
			for (int i = 0; i < 48; i++)
			{
				int flag = i / 16;
				// Within each 16-position group, index 15 - i % 16 walks the positions downward
				// while the shift walks the bits downward. As a result, position p in the first
				// group ends up at bit p + 32.
				resultInt += (long)this.CalValue[15 - i % 16 + flag * 16] << (47 - i);
			}
			
			// On a little-endian machine value[0] is the lowest byte. The shuffle below then gives
			// byte k = positions 8k to 8k + 7. For example, position 21 becomes byte 2 = 0x20.
			byte[] value = BitConverter.GetBytes(resultInt);
			//  按照需求转换为高位在前的串
			result[0] = value[4];
			result[1] = value[5];
			result[2] = value[2];
			result[3] = value[3];
			result[4] = value[0];
			result[5] = value[1];
			
			return result;
		}
		
		/// <summary>
		/// Builds the VDD check mask from unused positions, the N_Diode_VDDs pins and, when IsFlash
		/// is false, the VPP position. It differs from GetCalValueResult in packing the flags by
		/// port and bit instead of by position.
		/// </summary>
		private void GetOtherPinToVDDCheckInformation(ref byte[] target, int index)
		{
			this.CalValue = new byte[48];
			int[] arrayPinMatchResult = this.GetChipPinMatchArray();
			// The same unused-position scan as the GND check. It writes straight into CalValue
			// because the packing below does not go through GetCalValueResult.
			for (int i = 0; i < 48; i++)
			{
				if (!arrayPinMatchResult.Contains(i))
				{
					this.CalValue[i] = 0x01;
				}
			}
			if (N_Diode_VDDs != null) {
				foreach (int item in N_Diode_VDDs) {
					this.CalValue[arrayPinMatchResult[item - 1]] = 1;				}
			}
			
			// With IsFlash false, the VPP position is marked alongside the unused positions. With
			// IsFlash true it is left unmarked unless it is also a diode pin.
			if (!this.IsFlash)
			{
				int vppLocation = arrayPinMatchResult[this.VPP - 1];
				this.CalValue[vppLocation] = 0X01;
			}
						
			// Port 0x0E bits land in mask bits 32-47, port 0x0F bits in 16-31, and port 0x10 bits
			// in 0-15, with bit b of each port at offset b.
			long resultInt = 0;
			for (int i = 0; i < 48 ; i++)
			{
				int flag = i / 16;
				if (flag == 0)
				{
					// GetPinMatchItem(port, bit) finds the position wired to that port bit, so
					// CalValue is read in port/bit order. For example, port 0x0E bit 7 reads
					// position 39.
					resultInt += (long)CalValue[this.GetPinMatchItem(PortPE, PortPF - i % 16).Pin] << (47 - i);
				}
				else if (flag == 1)
				{
					resultInt += (long)CalValue[this.GetPinMatchItem(PortPF, PortPF - i % 16).Pin] << (47 - i);
				}
				else
				{
					resultInt += (long)CalValue[this.GetPinMatchItem(PortPG, PortPF - i % 16).Pin] << (47 - i);
				}
			}
			
			byte[] value = BitConverter.GetBytes(resultInt);
			
			// 按照需求转换为高位在前的串
			target[index] = value[4];
			target[index + 1] = value[5];
			target[index + 2] = value[2];
			target[index + 3] = value[3];
			target[index + 4] = value[0];
			target[index + 5] = value[1];
		}
		
		/// <summary>
		/// Returns the stored array itself, not a copy, so callers must not write into it.
		/// </summary>
		private int[] GetChipPinMatchArray()
		{
			int[] arrayPinMatchResult = null;
			// ISP mode takes priority over PinNumber.
			if (this.IsISP)
			{
				return this.DipSop48;
			}
			switch (this.PinNumber)
			{
					case 6:
						arrayPinMatchResult = this.DipSop6;
						break;
					case 8:
						arrayPinMatchResult = this.DipSop8;
						break;
					case 10:
						arrayPinMatchResult = this.DipSop10;
						break;
					case 14:
						arrayPinMatchResult = this.DipSop14;
						break;
					case 16:
						arrayPinMatchResult = this.DipSop16;
						break;
					case 18:
						arrayPinMatchResult = this.DipSop18;
						break;
					case 20:
						arrayPinMatchResult = this.DipSop20;
						break;
					case 24:
						arrayPinMatchResult = this.DipSop24;
						break;
					case 28:
						arrayPinMatchResult = this.DipSop28;
						break;
					case 32:
						arrayPinMatchResult = this.DipSop32;
						break;
					case 40:
						arrayPinMatchResult = this.DipSop40;
						break;
					case 44:
						arrayPinMatchResult = this.DipSop44;
						break;
					// Any pin count without its own case, including 0, uses the 48-pin identity
					// map.
					case 48:
					default:
						arrayPinMatchResult = this.DipSop48;
						break;
			}
			return arrayPinMatchResult;
		}
		
		/// <summary>
		/// Linear search by socket position. It returns null if no row matches, which cannot happen
		/// for 0 to 47.
		/// </summary>
		private PinMatchItem GetPinMatchItem(int pin)
		{
			PinMatchItem result = null;
			foreach (PinMatchItem item in this.PortToPin)
			{
				if (item.Pin == pin)
				{
					result = item;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Linear search by port and bit. It returns null for a port outside 0x0E-0x10 or a bit
		/// outside 0-15.
		/// </summary>
		private PinMatchItem GetPinMatchItem(int port, int bit)
		{
			PinMatchItem result = null;
			foreach (PinMatchItem test in this.PortToPin)
			{
				if (test.Bit == bit && test.Port == port)
				{
					result = test;
					break;
				}
			}
			return result;
		}
	}
}
