/*
 * Models a configuration made of 16-bit words held as a hex string, four hex digits per word,
 * along with the options that read and write bits in that string. PageItem, General, Page and
 * Range test a string with Config.CheckMatch and change it with Config.SetValueToString. The
 * string is passed by ref, so edits reach the caller's variable. Pages and the Range pick the
 * first PageItem whose settings all match, and the Range also packs bits scattered over several
 * words into start and end numbers. ApplyConverts copies bit fields between words, rule by rule.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace BootISP
{
    /// <summary>
    /// GetCopy returns a new object that shares this object's lists and Range.
    /// </summary>
    public class PageOperationInfo
    {
        public int Address;
        public int Length;
        public List<ShowItem> Items;
        public List<General> Generals;
        public List<Page> Pages;
        /// <summary>
        /// Word n occupies characters 4n to 4n+3; Range and ApplyConverts index it this way.
        /// </summary>
        public string CurrentString;
        public Range OperationRange;
        public List<ConvertRule> ConvertRules = new List<ConvertRule>();

        public class PageItem
        {
            public class EffectValue
            {
                public int Word;
                public int Bit;
                public uint Value;
            }

            public int ID;
            public List<EffectValue> Values;
            /// <summary>
            /// True only when every EffectValue matches. An item with an empty Values list matches
            /// any string, so in Page and Range scans it would shadow every item after it.
            /// </summary>
            public bool IsSelected(string str)
            {
                foreach (EffectValue item in Values)
                {
                    if (!Config.CheckMatch(str,item.Word,item.Bit,item.Value))
                    {
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Writes each EffectValue's word, bit and value into str in list order; this is the
            /// write side of IsSelected.
            /// </summary>
            public void SetStringBySelected(ref string str)
            {
                foreach (EffectValue item in Values)
                {
                    Config.SetValueToString(ref str, item.Word, item.Bit, item.Value);
                }
            }
        }

        public class ShowItem
        {
            public int ID;
            public string Text;
        }

        public class General
        {
            public int Word;
            public int Bit;
            public string Text;
            public uint Enable;
            public uint Disable;
            public bool IsEncrypt;
            public uint Default;

            /// <summary>
            /// Counts as checked whenever the bits differ from Disable, so a value equal to neither
            /// Enable nor Disable still reads as checked.
            /// </summary>
            public bool IsSelected(string str)
            {
                return !Config.CheckMatch(str, Word, Bit, Disable);
            }

            public void SetStringByChecked(bool check, ref string str)
            {
                uint set;
                if (check)
                {
                    set = Enable;
                }
                else
                {
                    set = Disable;
                }
                Config.SetValueToString(ref str, Word, Bit, set);
            }

            public void SetDefault(ref string str)
            {
                Config.SetValueToString(ref str, Word, Bit, Default);
            }
        }

        public class Page
        {
            public string Name;
            public List<PageItem> Items;
            public int Default;

            /// <summary>
            /// Returns the first item in list order whose settings all match, or null when none
            /// does.
            /// </summary>
            public PageItem GetSelectedItem(string str)
            {
                foreach (PageItem item in Items)
                {
                    if (item.IsSelected(str))
                    {
                        return item;
                    }
                }
                return null;
            }

            public PageItem GetItemByID(int id)
            {
                foreach (PageItem item in Items)
                {
                    if (item.ID == id)
                    {
                        return item;
                    }
                }
                return null;
            }

            public void SetStringBySelectedItem(ref string str,PageItem selected)
            {
                selected.SetStringBySelected(ref str);
            }

            /// <summary>
            /// Does nothing if no item has the ID held in Default.
            /// </summary>
            public void SetDefault(ref string str)
            {
                PageItem i = GetItemByID(Default);
                if (i != null)
                {
                    SetStringBySelectedItem(ref str, i);
                }
            }
        }

        public class Range
        {
            public List<PageItem> Items;
            public int Default;
            public uint StartDefault;
            public uint StartMax;
            /// <summary>
            /// Each entry is (word index, bit number). The first entry holds the most significant
            /// bit of the start value.
            /// </summary>
            List<Tuple<int, int>> StartLocations;
            public uint EndDefault;
            public uint EndMax;
            List<Tuple<int, int>> EndLocations;
            /// <summary>
            /// Both lists are semicolon-separated and must have the same length. Words are hex, so
            /// "A" is word 10 at character 40, and bits are decimal. With no max, StartMax is all
            /// ones over the bit count; for example, three locations give 7. Earlier locations are
            /// replaced.
            /// </summary>
            public void SetStartLocation(string word_list, string bit_list, string max)
            {
                StartLocations = new List<Tuple<int, int>>();
                string[] words = word_list.Split(';');
                string[] bits = bit_list.Split(';');
                if (words.Length != bits.Length)
                {
                    throw new Exception(string.Format("MS_ConfigItemLocationError","RangeStart"));
                }
                if (max == null || max == "")
                {
                    StartMax = (uint)((1L << words.Length) - 1L);
                }
                else {
                    StartMax = Convert.ToUInt32(max);
                }
                for (int i = 0; i < bits.Length; i++)
                {
                    StartLocations.Add(new Tuple<int, int>(Convert.ToInt32(words[i], 16), int.Parse(bits[i])));
                }
            }
            /// <summary>
            /// Parses the same way as SetStartLocation, filling EndLocations and EndMax.
            /// </summary>
            public void SetEndtLocation(string word_list, string bit_list, string max)
            {
                EndLocations = new List<Tuple<int, int>>();
                string[] words = word_list.Split(';');
                string[] bits = bit_list.Split(';');
                if (words.Length != bits.Length)
                {
                    throw new Exception(string.Format("MS_ConfigItemLocationError", "RangeStart"));
                }
                if (max == null || max == "")
                {
                    EndMax = (uint)((1L << words.Length) - 1L);
                }
                else
                {
                    EndMax = Convert.ToUInt32(max);
                }
                for (int i = 0; i < bits.Length; i++)
                {
                    EndLocations.Add(new Tuple<int, int>(Convert.ToInt32(words[i], 16), int.Parse(bits[i])));
                }
            }

            /// <summary>
            /// Returns an int boxed as object, which is 0 when there are no locations. Substring
            /// throws if str is too short for a location's word.
            /// </summary>
            public object GetStartItemByString(string str)
            {
                int res = 0;
                foreach (Tuple<int, int> item in StartLocations)
                {
                    int value;
                    value = int.Parse(str.Substring(item.Item1 * 4, 4), System.Globalization.NumberStyles.HexNumber);
                    // Shifting left by 15 - bit moves the wanted bit to position 15, masking to 16
                    // bits drops higher bits, and >> 15 leaves only that bit. It is then appended
                    // as the new lowest bit of res. Example: locations (0,3),(1,0) with word 0 =
                    // 0008 and word 1 = 0000 give 1, then 2.
                    res = (res << 1) + (((((value << (15 - item.Item2)) & 0xffff)) >> 15));
                }
                return res;
            }

            public object GetEndItemByString(string str)
            {
                int res = 0;
                foreach (Tuple<int, int> item in EndLocations)
                {
                    int value;
                    value = int.Parse(str.Substring(item.Item1 * 4, 4), System.Globalization.NumberStyles.HexNumber);
                    res = (res << 1) + (((((value << (15 - item.Item2)) & 0xffff)) >> 15));
                }
                return res;
            }

            /// <summary>
            /// Same first-match rule as Page.GetSelectedItem, with null when nothing matches.
            /// </summary>
            public PageItem GetSelectedItem(string str)
            {
                foreach (PageItem item in Items)
                {
                    if (item.IsSelected(str))
                    {
                        return item;
                    }
                }
                return null;
            }

            public void SetStringByStart(uint start, ref string str)
            {
                // Walks the locations last to first, writing the lowest bit of start each time, so
                // the last location gets the least significant bit, matching GetStartItemByString.
                // Example: start 5 over three locations writes 1, 0, 1 from last to first. Bits
                // above the location count are dropped.
                foreach (Tuple<int, int> item in StartLocations.ToArray().Reverse())
                {
                    Config.SetValueToString(ref str, item.Item1, item.Item2, start % 2);
                    start /= 2;
                }
                
            }

            public void SetStringByEnd(uint end, ref string str)
            {
                foreach (Tuple<int, int> item in EndLocations.ToArray().Reverse())
                {
                    Config.SetValueToString(ref str, item.Item1, item.Item2, end % 2);
                    end /= 2;
                }
            }

            /// <summary>
            /// Applies the item whose ID equals Default, if there is one. StartDefault and
            /// EndDefault are written afterward in every case, so they are written last.
            /// </summary>
            public void SetDefault(ref string str)
            {
                foreach (PageItem item1 in Items)
                {
                    if (item1.ID == Default)
                    {
                        item1.SetStringBySelected(ref str);
                        break;
                    }
                }
                SetStringByStart(StartDefault,ref str);
                SetStringByEnd(EndDefault , ref str);
            }
        }

        /// <summary>
        /// Returns the first ShowItem with the ID, or null.
        /// </summary>
        public ShowItem GetShowItemByID(int id)
        {
            ShowItem res = null;
            foreach (ShowItem item in Items)
            {
                if (item.ID == id)
                {
                    res = item;
                    break;
                }
            }
            return res;
        }

        /// <summary>
        /// This is a shallow copy. Items, Generals, Pages, OperationRange and ConvertRules are the
        /// same objects as in this instance, so changing their contents through the copy changes
        /// the original. Only reassigning a field, such as CurrentString, stays separate.
        /// </summary>
        public PageOperationInfo GetCopy()
        {
            PageOperationInfo res = new PageOperationInfo();
            res.Address = Address;
            res.Length = Length;
            res.Items = Items;
            res.Generals = Generals;
            res.Pages = Pages;
            res.CurrentString = CurrentString;
            res.OperationRange = OperationRange;
            res.ConvertRules = ConvertRules;
            return res;
        }
        public byte[] GetWholeWordBytes()
        {
            return Config.GetWholeWordBytes(CurrentString);
        }


        /// <summary>
        /// Looks only at the first General marked IsEncrypt. It returns 0 with encrypt taken from
        /// that General's IsSelected, or -1 with encrypt false when no General is marked.
        /// </summary>
        public int CheckEncrypt(string word,out bool encrypt)
        {
            encrypt = false;
            foreach (General g in Generals)
            {
                if (g.IsEncrypt)
                {
                    encrypt = g.IsSelected(word);
                    return 0;
                }
            }
            return -1;
        }

        public void ApplyConverts(ref string word)
        {
            ApplyConverts(ConvertRules, ref word);
        }

        /// <summary>
        /// Each rule names its source and target as "word;bit", with the word in hex and the bit in
        /// decimal; the bit is the top bit of a field item.Length bits wide. Rules run in list
        /// order on the updated word, so a later rule sees earlier targets.
        /// </summary>
        public static void ApplyConverts(List<ConvertRule> rules, ref string word)
        {
            foreach (ConvertRule item in rules)
            {
                string[] source = item.Source.Split(';');
                int srcWord = Convert.ToInt32(source[0], 16);
                int srcBit = int.Parse(source[1]);
                string[] target = item.Target.Split(';');
                int tarWord = Convert.ToInt32(target[0], 16);
                int tarBit = int.Parse(target[1]);
                int value = Convert.ToInt32(word.Substring((srcWord * 4), 4), 16);
                if (item.Type == ConvertRule.RuleType.Negate)
                {
                    // Negate inverts before extraction. The negative int this produces is cut back
                    // to 16 bits by the mask that follows.
                    value = ~value;
                }
                // The left shift puts srcBit at bit 15, and the mask drops higher bits. The right
                // shift is by 16 - Length, because subtraction binds tighter, which leaves the
                // field in the low bits. Example: 00F0 with srcBit 7 and Length 4 becomes F000,
                // then F.
                value = ((value << (15 - srcBit)) & 0xffff) >> 16 - item.Length;
                value = value << (tarBit + 1 - item.Length);
                // The mask covers bits tarBit down to tarBit - Length + 1, and inverting it keeps
                // every other target bit. Example: tarBit 3 with Length 4 gives 000F, inverted to
                // FFF0, so the result word ends in F.
                int mask = (1 << (tarBit + 1)) - 1 - ((1 << (tarBit - item.Length + 1)) - 1);
                mask = ~mask & 0xffff;
                int value2 = Convert.ToInt32(word.Substring((tarWord * 4), 4), 16);
                value2 = (value2 & mask) | value;
                // The word is written back in place as four uppercase hex digits, so the string
                // length is unchanged.
                string out2 = Convert.ToString(value2, 16).PadLeft(4, '0').ToUpper();
                word = word.Remove((tarWord * 4), 4).Insert((tarWord * 4), out2);
            }

        }
    }
}
