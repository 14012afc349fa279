/*
 * Small shared helpers: filling and testing buffers for the erased value 0xFF, formatting a uint
 * in a radix, emptying a StringBuilder, and appending exceptions with a local timestamp to
 * error.log beside the program.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace BootISP
{
    /// <summary>
    /// 通用工具
    /// </summary>
    public static class Utils
    {
        public static void InitFF(byte[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = 0xFF;
            }
        }

        /// <summary>
        /// 全部为0xFF时为空
        /// </summary>
        public static bool IsEmpty(byte[] data)
        {
            return IsEmpty((IEnumerable<byte>)data);
        }

        public static bool IsEmpty(List<byte> data)
        {
            return IsEmpty((IEnumerable<byte>)data);
        }

        /// <summary>
        /// Stops at the first byte other than 0xFF; an empty sequence counts as empty.
        /// </summary>
        private static bool IsEmpty(IEnumerable<byte> data)
        {
            foreach (byte b in data)
            {
                if (b != 0xFF)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 转换为大写字符串，fill为true时补足到uint的完整位数，如16进制8位
        /// </summary>
        public static string ConvertToString(uint value, int radix, bool fill)
        {
            // Widened to long because Convert.ToString has no uint overload; the radix must be 2,
            // 8, 10 or 16.
            string str = Convert.ToString((long)value, radix).ToUpper();
            if (fill)
            {
                // Pads to the digit count of uint.MaxValue in that radix: 0x1A gives 0000001A in
                // base 16, and base 2 pads to 32 digits.
                str = str.PadLeft(Convert.ToString((long)uint.MaxValue, radix).Length, '0');
            }
            return str;
        }

        public static void ClearStringBuilder(StringBuilder sb)
        {
            sb.Length = 0;
        }
    }

    /// <summary>
    /// 异常日志，写在程序所在目录
    /// </summary>
    public static class Log
    {
        public static void LogException(Exception ex)
        {
            File.AppendAllText(Path.Combine(Application.StartupPath, "error.log"),
                string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}\r\n", DateTime.Now, ex));
        }
    }
}
