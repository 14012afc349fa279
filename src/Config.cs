/*
 * Reads and writes chip configuration words held as hex text, four characters per 16-bit word.
 * CheckMatch and SetValueToString read and change single bits. ChooseItem (and RadioItem, which
 * adds nothing to it) packs several scattered bits into one value, with the first location as the
 * most significant bit, and maps that value to a display text. EnterItem reads or replaces one
 * whole word. Items edit a string passed by ref, so successive SetValueToWord calls on one string
 * build up their changes, and GetWholeWordBytes then turns the text into bytes with each word's
 * low byte first.
 */
using System;
using System.Collections.Generic;

namespace BootISP
{
    /// <summary>
    /// 芯片配置字。DefaultConfigWord和CurrentConfigWord为16进制文本，每个16位字占4个字符，第N个字从N*4开始
    /// </summary>
    public class Config
    {
        public int[] ConfigWordList;
        public bool HasChecksum;
        public int[] ChecksumIndex;
        public int UserIDLength;
        public int[] UserIDIndex;
        public int EncryptIndex;
        public int EncryptBit;
        public uint NonEncryptValue;
        public uint ConfigAddress;
        public uint InfoAddress;
        public int Start;
        /// <summary>
        /// The item and rule lists start as empty lists rather than null.
        /// </summary>
        public List<ChooseItem> ChooseItems = new List<ChooseItem>();
        public List<EnterItem> EnterItems = new List<EnterItem>();
        public List<RadioItem> RadioItems = new List<RadioItem>();
        public List<ConvertRule> ConvertRules = new List<ConvertRule>();
        public string DefaultConfigWord;
        public string CurrentConfigWord;

        /// <summary>
        /// 第index个字的第bit位是否等于value
        /// </summary>
        public static bool CheckMatch(string word, int index, int bit, uint value)
        {
            // Word index 1 covers characters 4 to 7. For example "00A5" parses to 0xA5, and bit 2
            // is (0xA5 >> 2) & 1 = 1; a value other than 0 or 1 never matches.
            uint data = Convert.ToUInt32(word.Substring(index * 4, 4), 16);
            return ((data >> bit) & 1) == value;
        }

        /// <summary>
        /// 把第index个字的第bit位设为value，字符串长度不变
        /// </summary>
        public static void SetValueToString(ref string word, int index, int bit, uint value)
        {
            uint data = Convert.ToUInt32(word.Substring(index * 4, 4), 16);
            // The bit is cleared first and then only the low bit of value is ORed in, so value 3
            // acts as 1. For example 0x00A5 with bit 0 set to 0 becomes 0x00A4.
            data = (data & ~(1u << bit)) | ((value & 1) << bit);
            // The word goes back as four uppercase hex digits, so the text length and all other
            // words stay as they were.
            word = word.Remove(index * 4, 4).Insert(index * 4, Convert.ToString(data, 16).PadLeft(4, '0').ToUpper());
        }

        public byte[] GetWholeWordBytes()
        {
            return GetWholeWordBytes(CurrentConfigWord);
        }

        /// <summary>
        /// 每个字低字节在前
        /// </summary>
        public static byte[] GetWholeWordBytes(string word)
        {
            // Each loop pass handles one word of four characters and two bytes and swaps the byte
            // order, so "1234ABCD" becomes 34 12 CD AB; the text length is expected to be a
            // multiple of four.
            byte[] bytes = new byte[word.Length / 2];
            for (int i = 0; i < bytes.Length; i += 2)
            {
                bytes[i + 1] = Convert.ToByte(word.Substring(i * 2, 2), 16);
                bytes[i] = Convert.ToByte(word.Substring((i + 1) * 2, 2), 16);
            }
            return bytes;
        }

        public class ConfigItem
        {
            public enum ItemType { Choose, Enter, Radio }

            public string Name;
            public string Category;
            public string Description;
            public ItemType Type;

            /// <summary>
            /// The base versions leave value and word unchanged.
            /// </summary>
            public virtual void GetValueFromWord(string word, ref string value)
            {
            }

            public virtual void SetValueToWord(ref string word, string value)
            {
            }
        }

        /// <summary>
        /// 选择项：若干位组成一个值（第一个位置为最高位），值对应TextList中的文本
        /// </summary>
        public class ChooseItem : ConfigItem
        {
            public string[] TextList;
            /// <summary>
            /// Entries are (word index, bit) pairs. GetValueFromWord walks them first to last and
            /// SetValueToWord walks them last to first.
            /// </summary>
            private List<Tuple<int, int>> locations = new List<Tuple<int, int>>();
            private List<uint> values = new List<uint>();
            private Dictionary<uint, uint> redirects = new Dictionary<uint, uint>();

            /// <summary>
            /// 字为16进制，位为10进制，以';'分隔
            /// </summary>
            public void SetBits(string wordlist, string bitlist)
            {
                string[] words = wordlist.Split(';');
                string[] bits = bitlist.Split(';');
                if (words.Length != bits.Length)
                {
                    throw new Exception("MS_ConfigItemLocationError");
                }
                // Each call appends to the locations from earlier calls rather than replacing
                // them.
                for (int i = 0; i < words.Length; i++)
                {
                    locations.Add(new Tuple<int, int>(Convert.ToInt32(words[i], 16), int.Parse(bits[i])));
                }
            }

            /// <summary>
            /// 值为16进制，以';'分隔
            /// </summary>
            public void SetTextList(string valuelist, string textlist)
            {
                TextList = textlist.Split(';');
                foreach (string value in valuelist.Split(';'))
                {
                    values.Add(Convert.ToUInt32(value, 16));
                }
                if (values.Count != TextList.Length)
                {
                    throw new Exception("MS_ConfigItemValueError");
                }
            }

            /// <summary>
            /// 读出的值为source时按target处理
            /// </summary>
            public void SetRedirect(string source, string target)
            {
                // A later redirect for the same source replaces the earlier one. Redirects apply
                // only when reading, never in SetValueToWord.
                redirects[Convert.ToUInt32(source, 16)] = Convert.ToUInt32(target, 16);
            }

            public override void GetValueFromWord(string word, ref string value)
            {
                uint data = 0;
                foreach (Tuple<int, int> location in locations)
                {
                    // Shifting left before adding each bit makes the first location the top bit.
                    // For example, locations (1,3),(1,0) with bit 3 set and bit 0 clear give
                    // binary 10 = 2.
                    data = (data << 1) | (CheckMatch(word, location.Item1, location.Item2, 1) ? 1u : 0u);
                }
                if (redirects.ContainsKey(data))
                {
                    data = redirects[data];
                }
                int index = values.IndexOf(data);
                // If the value, after any redirect, is not in the list, value keeps whatever the
                // caller passed in.
                if (index >= 0)
                {
                    value = TextList[index];
                }
            }

            public override void SetValueToWord(ref string word, string value)
            {
                // A text that is not in TextList gives index -1, and the list lookup then throws.
                uint data = values[Array.IndexOf(TextList, value)];
                // Walking backwards writes the value's low bit to the last location, which mirrors
                // the read. For example, value 2 over two locations writes 0 to the second and 1
                // to the first.
                for (int i = locations.Count - 1; i >= 0; i--)
                {
                    SetValueToString(ref word, locations[i].Item1, locations[i].Item2, data & 1);
                    data >>= 1;
                }
            }
        }

        /// <summary>
        /// 单选项：两个文本的选择项
        /// </summary>
        public class RadioItem : ChooseItem
        {
        }

        /// <summary>
        /// 输入项：第WordIndex个字的4位16进制值
        /// </summary>
        public class EnterItem : ConfigItem
        {
            public int WordIndex;
            public int Min;
            public int Max;

            public override void GetValueFromWord(string word, ref string value)
            {
                // Returns the word's four hex characters as they stand, without parsing them.
                value = word.Substring(WordIndex * 4, 4);
            }

            public override void SetValueToWord(ref string word, string value)
            {
                // Shorter input is zero-padded to four digits, so "A5" is stored as "00A5".
                word = word.Remove(WordIndex * 4, 4).Insert(WordIndex * 4, value.PadLeft(4, '0').ToUpper());
            }
        }
    }
}
