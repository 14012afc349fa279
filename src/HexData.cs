/*
 * Holds a byte buffer with its start address, size and display mode, plus a text rendering built
 * from it by ParseData through HexHelper.ByteArrayToText; setting EditorMode recomputes
 * LineLength.
 */
using System;
using System.Text;
using System.Windows;

namespace BootISP
{
    public class HexData
	{
		public int Size
		{
			get; set;
		}
		DisplayMode mode;
		public DisplayMode EditorMode
		{
			get { return this.mode; }
			// For example, a mode value of 1 gives 42+16-1+2+16+1 = 76; a mode value of 0 throws
			// DivideByZeroException.
			set { mode = value; LineLength = 42 + 16 / (int)mode - 1 + 2 + 16 + 1; }
		}
		/// <summary>
		/// Length of single line containing hex, text and address, filled with spaces
		/// </summary>
		public int LineLength
		{
			get; set;
		}


		public byte[] Hex
		{
			get; set;
		}

		public string Text
		{
			get; set;
		}

		public UInt32 StartAddress
		{
			get; set;
		}

		public HexData ()
		{
		}

		public HexData GetDeepCopy ()
		{
			HexData cpy = new HexData();
			// Assigning through the property recomputes LineLength for the copy.
			cpy.EditorMode = this.EditorMode;
			if(this.Hex == null)
			{
				cpy.Hex = null;
			}
			else
			{
				cpy.Hex = new byte[this.Hex.Length];
				for (int i = 0; i < this.Hex.Length; i++)
				{
					cpy.Hex[i] = Hex[i];
				}
			}
			cpy.Text = this.Text;
			cpy.StartAddress = this.StartAddress;
			cpy.Size = this.Size;
			return cpy;
		}

		public void InitRandom ()
		{
			Random r = new Random((int)DateTime.Now.Ticks);
			// Hex must already be allocated, because NextBytes fills the existing array in place.
			r.NextBytes(Hex);
			ParseData();
		}

		public int ParseData ()
		{
			StringBuilder sb = new StringBuilder();
			int ret = HexHelper.ByteArrayToText(this.Hex, sb, this.EditorMode, StartAddress);
			// On a nonzero result, Text keeps its previous value.
			if(ret != 0)
			{
				return ret;
			}

			this.Text = sb.ToString();
			
			return 0;
		}
	}
}
