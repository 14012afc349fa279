/*
 * Formats bytes as a hex dump. The integer value of the display mode sets how many bytes form each
 * group. ByteArrayToText appends to the caller's StringBuilder and returns S_OK or S_Fail, and
 * GetASCII supplies the character column.
 */
using System;
using System.Text;

namespace BootISP
{
    /// <summary>
    /// 把字节数组排成DataFlashWindow使用的文本：每16字节一行，10个字符的地址栏，16/mode组数据
    /// （每组高字节在前，后跟一个分隔符），一个空格，16个ASCII字符，换行
    /// </summary>
    public static class HexHelper
    {
        public static int ByteArrayToText(byte[] hex, StringBuilder sb, DisplayMode mode, uint start_address)
        {
            int group = (int)mode;
            // Fails for a null buffer, a length that is not a whole number of 16-byte lines, or a
            // group size other than 1, 2 or 4; in each case nothing has been appended yet.
            if (hex == null || hex.Length % 16 != 0 || (group != 1 && group != 2 && group != 4))
            {
                return ConstantDefine.S_Fail;
            }
            int groups = 16 / group;
            for (int line = 0; line < hex.Length / 16; line++)
            {
                int basic = line * 16;
                sb.Append(Utils.ConvertToString((uint)(start_address + basic), 16, true));
                sb.Append("  ");
                for (int g = 0; g < groups; g++)
                {
                    // Bytes inside a group print from the highest index down, so the pair 34 12
                    // shows as "1234". With groups of 2 there are 8 groups, and the '-' follows
                    // the fourth.
                    for (int b = group - 1; b >= 0; b--)
                    {
                        sb.Append(hex[basic + g * group + b].ToString("X2"));
                    }
                    // 半行处用'-'分隔
                    sb.Append(g == groups / 2 - 1 ? '-' : ' ');
                }
                sb.Append(' ');
                for (int i = 0; i < 16; i++)
                {
                    sb.Append(GetASCII(hex[basic + i]));
                }
                sb.Append('\n');
            }
            return ConstantDefine.S_OK;
        }

        /// <summary>
        /// 可打印的ASCII字符原样显示，其余显示为'.'
        /// </summary>
        public static char GetASCII(byte b)
        {
            return (b >= 0x20 && b < 0x7F) ? (char)b : '.';
        }
    }
}
