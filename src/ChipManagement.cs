/*
 * Loads chip descriptions from the XML files in the Configure\Platform folder under the
 * application's start directory when a ChipManagement is built, then answers lookups over the
 * loaded list. ReadPlatform takes the first chip element of each file and hands each known child
 * element to a Read* method. Each of those methods fills one part of the shared ChipInfo and ends
 * by calling Skip on the reader it was given; the nested ones use ReadSubtree so that a loop over
 * child elements stays inside the current element. Any exception while parsing a file, including
 * the MS_* exceptions the readers throw, leaves that file's chip out and is logged.
 * GetChipFamilies and GetChipInfoObject then query the resulting all_chips list.
 */
#region Using directives

using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

#endregion

namespace BootISP
{
    /// <summary>
    /// Holds the parsed chips in memory for the life of the instance; only the constructor calls
    /// ReadPlatform, so nothing rereads the folder after construction.
    /// </summary>
    public class ChipManagement
    {

        /// <summary>
        /// Filled by ReadPlatform in the order Directory.GetFiles returns the files, and that order
        /// carries through to the query results below.
        /// </summary>
        private List<ChipInfo> all_chips;
        /// <summary>
        /// Exposes the same list instance the queries read, so adding to it or replacing it changes
        /// what GetChipFamilies and GetChipInfoObject see; the setter does not touch chip_dict.
        /// </summary>
        public List<ChipInfo> ChipList
        {
            get
            {
                return all_chips;
            }
            set
            {
                all_chips = value;
            }
        }

        /// <summary>
        /// Keyed by each chip's DisplayName, whereas GetChipInfoObject searches all_chips by Name.
        /// </summary>
        private Dictionary<String, ChipInfo> chip_dict;
        /// <summary>
        /// These folder and file locations are resolved against Application.StartupPath when the
        /// instance is created, not against the current working directory.
        /// </summary>
        private String platform_path = Path.Combine(Application.StartupPath, "Configure\\Platform");
        public String ProjectTemplate = Path.Combine(Application.StartupPath, "Configure\\project.xml");
        /// <summary>
        /// Base folders for the file names given by iapfile and bootispfile elements in
        /// ReadBurnerInfo; the name attribute is joined to them with Path.Combine.
        /// </summary>
        private String iap_path = Path.Combine(Application.StartupPath, @"Configure\iap");
        private String bootisp_path = Path.Combine(Application.StartupPath, @"Configure\bootisp");

        /// <summary>
        /// Parsing happens here, so building the object reads every platform file. If the Platform
        /// folder does not exist, Directory.GetFiles throws and the exception leaves the
        /// constructor, because that call sits outside the per-file try block.
        /// </summary>
        public ChipManagement()
        {
            ReadPlatform();
        }

        /// <summary>
        /// 将所有配置文件夹中的XML文件读取到管理数据集，以节省下次调用的时间
        /// </summary>
        private void ReadPlatform()
        {
            all_chips = new List<ChipInfo>();
            chip_dict = new Dictionary<string, ChipInfo>();

            // Only the top level of the folder is listed; subfolders are not searched.
            String[] files = Directory.GetFiles(platform_path);

            foreach (String file in files)
            {
                // The comparison is case-sensitive, so a file ending in .XML is skipped.
                if (Path.GetExtension(file) == ".xml")
                {
                    // Created before the try block, so an error while opening a file is not caught
                    // by the per-file handler below; it leaves ReadPlatform and stops the loading
                    // of the remaining files.
                    XmlReader reader = XmlReader.Create(file);
                    try
                    {
                        //读至芯片信息，如果该节点不是芯片信息，忽略之
                        if (reader.ReadToFollowing("chip"))
                        {
                            // Only the first chip element in a file is used, and a file with none
                            // adds nothing to either collection.
                            String devices = reader.GetAttribute("devices");
                            // Name and Family come from the chip element's attributes. Name must
                            // be non-null before a pin element is parsed, because ReadBurnerInfo
                            // calls ToUpper on it there.
                            ChipInfo chip = new ChipInfo();
                            chip.Name = reader.GetAttribute("name");
                            chip.Family = reader.GetAttribute("family");
                            // The reader runs on to the end of the file. Every start element named
                            // in the switch below after the chip tag is handled, and each reader method
                            // ends with Skip so this loop resumes after that element.
                            while (reader.Read())
                            {
                                // Text and end-element nodes are passed over. An unrecognised
                                // start element falls through the switch and reading continues
                                // into it, so its children are still checked against these cases.
                                if (reader.IsStartElement())
                                {
                                    switch (reader.Name)
                                    {
                                        case "displayname":
                                            // ReadElementContentAsString consumes the element
                                            // through its end tag and leaves the reader on the
                                            // node that follows it.
                                            chip.DisplayName = reader.ReadElementContentAsString();
                                            break;
                                        case "chipinfo":
                                            ReadChipInfo(reader, chip);
                                            break;
                                        // ReadConfigInfo, ReadTimingInfo and ReadBurnerInfo
                                        // rethrow any parse error as an MS_ exception, and
                                        // ReadChipInfo lets its errors escape, so one bad section
                                        // drops the whole chip through the catch below instead of
                                        // leaving that part empty.
                                        case "config":
                                            ReadConfigInfo(reader, chip);
                                            break;
                                        case "burner":
                                            ReadBurnerInfo(reader, chip);
                                            break;
                                        case "timing":
                                            ReadTimingInfo(reader, chip);
                                            break;
                                        // Compiler and simulator sections are consumed without
                                        // storing anything.
                                        case "compiler":
                                            ReadCompilerInfo(reader, chip);
                                            break;
                                        case "simulator":
                                            ReadSimulatorInfo(reader, chip);
                                            break;
                                    }
                                }
                            }
                            // The dictionary entry is added first. If Add throws for a DisplayName
                            // that is already a key, or a null one, the chip is in neither list.
                            chip_dict.Add(chip.DisplayName, chip);
                            // all_chips keeps file order, which is the order GetChipFamilies and
                            // GetChipInfoObject walk.
                            all_chips.Add(chip);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A file that cannot be read is left out and its error logged.
                        Log.LogException(ex);
                    }
                    finally
                    {
                        // Closing in finally releases the file handle whether parsing succeeded or
                        // threw.
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 读取芯片参数配置
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="chip"></param>
        private void ReadChipInfo(XmlReader reader, ChipInfo chip)
        {
            // romsize and ramsize are required decimal values; if either is missing, int.Parse
            // throws and ReadPlatform's catch drops the chip file.
            chip.RomSize = int.Parse(reader.GetAttribute("romsize"));
            chip.RamSize = int.Parse(reader.GetAttribute("ramsize"));
            string pin = reader.GetAttribute("pins");
            // A missing or empty pins attribute means an 8-pin part; any other value is parsed as
            // decimal.
            if (pin == null || pin == "")
            {
                chip.PinNumber = 8;
            }
            else
            {
                chip.PinNumber = int.Parse(pin);
            }
            chip.Encapsulation = reader.GetAttribute("encapsulation");
            string storagetype = reader.GetAttribute("storagetype");
            // A missing storagetype counts as otp; every other value, an empty string included,
            // gives FLASH. Category starts out matching the storage type and may be overridden
            // just below.
            if (storagetype == null || storagetype == "otp")
            {
                chip.Storage = ChipInfo.StorageType.OTP;
                chip.Category = ChipInfo.CategoryType.OTP;
            }
            else
            {
                chip.Storage = ChipInfo.StorageType.FLASH;
                chip.Category = ChipInfo.CategoryType.FLASH;
            }
            string category = reader.GetAttribute("category");
            // Checked after the storage branch so that category="1" replaces the OTP or FLASH
            // category with MISCELLANEOUS; for example storagetype="flash" with category="1" gives
            // Storage FLASH but Category MISCELLANEOUS.
            if (category != null && category == "1")
            {
                chip.Category = ChipInfo.CategoryType.MISCELLANEOUS;
            }
            string coretype = reader.GetAttribute("coretype");
            // Only a missing attribute or "8" means an 8-bit core; every other value gives Bit32.
            if (coretype == null || coretype == "8")
            {
                chip.MCUType = ChipInfo.CoreType.Bit8;
            }
            else
            {
                chip.MCUType = ChipInfo.CoreType.Bit32;
            }

            // defaultvalue and bits are required decimal attributes parsed with int.Parse, so a
            // missing one throws.
            chip.DefaultValue = int.Parse(reader.GetAttribute("defaultvalue"));
            chip.InstructionWidth = int.Parse(reader.GetAttribute("bits"));

            string eepromaddress = reader.GetAttribute("eepromaddress");
            string eepromsize = reader.GetAttribute("eepromsize");
            string eepromdisplay = reader.GetAttribute("eepromdisplay");
            string eetitle = reader.GetAttribute("eetitle");
            string eeerase = reader.GetAttribute("eeerase");

            // EEPROM data is built only when an address and a nonzero size string are both
            // present. eepromaddress is hexadecimal and eepromsize decimal, so
            // eepromaddress="2100" with eepromsize="256" gives StartAddress 8448 and Size 256. A
            // size written as "00" passes the string test and yields Size 0.
            if (eepromaddress != null && eepromaddress != "" && eepromsize != null && eepromsize != "" && eepromsize != "0")
            {
                chip.EEPRom = new ChipInfo.EEPRomInfo();
                chip.EEPRom.StartAddress = Convert.ToInt32(eepromaddress, 16);
                chip.EEPRom.Size = int.Parse(eepromsize);
                chip.EEPRom.DisplayName = eetitle;
                // Only "1" selects byte display; a missing or different value falls back to word
                // display. eeerase follows the same rule, where only "1" means true.
                if (eepromdisplay == "1")
                    chip.EEPRom.DisplayType = ChipInfo.EEPRomInfo.EEDisplayType.Byte;
                else
                    chip.EEPRom.DisplayType = ChipInfo.EEPRomInfo.EEDisplayType.Word;
                if (eeerase == "1")
                    chip.EEPRom.EEErase = true;
                else
                    chip.EEPRom.EEErase = false;
            }
            else
            {
                // Without both attributes the chip ends with EEPRom set to null rather than an
                // empty object.
                chip.EEPRom = null;
            }
            // The attribute is matched case-sensitively under the name WriteProtect, and only "1"
            // turns it on.
            string writeprotect = reader.GetAttribute("WriteProtect");
            if (writeprotect != null && writeprotect == "1")
            {
                chip.WriteProtect = true;
            }
            else
            {
                chip.WriteProtect = false;
            }

            // The subtree reader first returns the chipinfo element itself and then its
            // descendants, so dpagesinfo elements at any depth inside it are found; each one found
            // replaces chip.Dpages.
            XmlReader subreader = reader.ReadSubtree();
            while (subreader.Read())
            {
                if (subreader.IsStartElement())
                {
                    if (subreader.Name == "dpagesinfo")
                    {
                        chip.Dpages = new ChipInfo.DpagesInfo();
                        // Convert.ToInt32 returns 0 for a missing attribute, so count defaults to
                        // 0 instead of throwing as int.Parse would.
                        chip.Dpages.Count = Convert.ToInt32(subreader.GetAttribute("count"));
                        chip.Dpages.wordlist = subreader.GetAttribute("wordlist");
                        chip.Dpages.bitlist = subreader.GetAttribute("bitlist");

                        // A nested subtree reader limits the item search to this dpagesinfo
                        // element. value and romsize are decimal, while eepromaddress is
                        // hexadecimal.
                        XmlReader subreader2 = subreader.ReadSubtree();
                        chip.Dpages.DpagesItems = new List<ChipInfo.DpagesItem>();
                        while (subreader2.Read())
                        {
                            if (subreader2.IsStartElement() && subreader2.Name == "item")
                            {

                                ChipInfo.DpagesItem dpaitem = new ChipInfo.DpagesItem();
                                dpaitem.value = Convert.ToInt32(subreader2.GetAttribute("value"));
                                dpaitem.text = subreader2.GetAttribute("text");
                                dpaitem.romsize = Convert.ToInt32(subreader2.GetAttribute("romsize"));

                                dpaitem.eeprominfo = new ChipInfo.EEPRomInfo();
                                // A missing eepromaddress or eepromsize converts to 0, and a zero
                                // size discards the EEPROM object, so an item without EEPROM
                                // attributes ends with eeprominfo null.
                                dpaitem.eeprominfo.StartAddress = Convert.ToInt32(subreader2.GetAttribute("eepromaddress"), 16);
                                dpaitem.eeprominfo.Size = Convert.ToInt32(subreader2.GetAttribute("eepromsize"));
                                if (dpaitem.eeprominfo.Size != 0)
                                {
                                    string eepromdisplay1 = subreader2.GetAttribute("eepromdisplay");
                                    string eetitle1 = subreader2.GetAttribute("eetitle");
                                    string eeerase1 = subreader2.GetAttribute("eeerase");
                                    dpaitem.eeprominfo.DisplayName = eetitle1;
                                    if (eepromdisplay1 == "1")
                                        dpaitem.eeprominfo.DisplayType = ChipInfo.EEPRomInfo.EEDisplayType.Byte;
                                    else
                                        dpaitem.eeprominfo.DisplayType = ChipInfo.EEPRomInfo.EEDisplayType.Word;
                                    if (eeerase1 == "1")
                                        dpaitem.eeprominfo.EEErase = true;
                                    else
                                        dpaitem.eeprominfo.EEErase = false;
                                }
                                else
                                {
                                    dpaitem.eeprominfo = null;
                                }

                                chip.Dpages.DpagesItems.Add(dpaitem);
                            }
                        }
                    }

                }
            }
            reader.Skip();
        }

        /// <summary>
        /// Reads the first element named timing that the subtree reader meets. That reader starts
        /// on the current element, so when the caller is positioned on a timing element, its own
        /// attributes are the ones read.
        /// </summary>
        private void ReadTimingInfo(XmlReader reader, ChipInfo chip)
        {
            XmlReader subreader = reader.ReadSubtree();
            while (subreader.Read())
            {
                if (subreader.IsStartElement() && subreader.Name == "timing")
                {
                    string type = subreader.GetAttribute("type");
                    try
                    {
                        chip.TimingInfo = new ChipInfo.Timing();
                        // timingnum, chipnum and timingver are hexadecimal; a missing one converts
                        // to 0 rather than failing.
                        chip.TimingInfo.TimingNumber = Convert.ToInt32(subreader.GetAttribute("timingnum"), 16);
                        chip.TimingInfo.ChipNumber = Convert.ToInt32(subreader.GetAttribute("chipnum"), 16);
                        chip.TimingInfo.TimingVersion = Convert.ToInt32(subreader.GetAttribute("timingver"), 16);
                        chip.TimingInfo.BurnerExtra = subreader.GetAttribute("BurnerExtra");
                        // TimingAddress must hold two hexadecimal addresses separated by ';'. For
                        // example "0000;0FFF" gives StartAddress 0 and EndAddress 4095. A missing
                        // attribute or a single value throws here, and the catch clears
                        // TimingInfo.
                        string[] address = subreader.GetAttribute("TimingAddress").Split(';');
                        chip.TimingInfo.StartAddress = Convert.ToInt32(address[0], 16);
                        chip.TimingInfo.EndAddress = Convert.ToInt32(address[1], 16);
                    }
                    catch
                    {
                        chip.TimingInfo = null;
                    }
                    // Only the first timing element is read; later ones are ignored.
                    break;
                }
            }

            // When TimingInfo is still null here, the MS_TimingInfoError exception reaches
            // ReadPlatform, which logs it and leaves the chip out.
            if (chip.TimingInfo == null)
            {

                throw new Exception("MS_TimingInfoError");
            }
            reader.Skip();
        }

        /// <summary>
        /// Parses the first burner element inside a config section into a new Config on the chip.
        /// Every error inside, the user-ID count check included, is rethrown as MS_ConfigInfoError.
        /// </summary>
        private void ReadConfigInfo(XmlReader reader, ChipInfo chip)
        {
            XmlReader subreader = reader.ReadSubtree();
            while (subreader.ReadToFollowing("burner"))
            {
                string type = subreader.GetAttribute("device");
                try
                {
                    chip.ConfigInfo = new Config();
                    // configwords is a required ';'-separated list of decimal numbers; for example
                    // "0;1;2" gives ConfigWordList {0, 1, 2}.
                    string[] configwords = subreader.GetAttribute("configwords").Split(';');
                    chip.ConfigInfo.ConfigWordList = new int[configwords.Length];
                    for (int i = 0; i < configwords.Length; i++)
                    {
                        chip.ConfigInfo.ConfigWordList[i] = int.Parse(configwords[i]);
                    }
                    string checksumindex = subreader.GetAttribute("checksumindex");
                    // checksumindex "-1" means no checksum and an empty index array. One number n
                    // gives the pair {n, n+1}, so "6" gives {6, 7}. Two numbers are taken as
                    // given, and any after the second are ignored. A missing attribute fails at
                    // Split and becomes MS_ConfigInfoError.
                    if (checksumindex == "-1")
                    {
                        chip.ConfigInfo.HasChecksum = false;
                        chip.ConfigInfo.ChecksumIndex = new int[0];
                    }
                    else
                    {
                        chip.ConfigInfo.HasChecksum = true;
                        chip.ConfigInfo.ChecksumIndex = new int[2];
                        string[] cis = checksumindex.Split(';');
                        if (cis.Length == 1)
                        {
                            chip.ConfigInfo.ChecksumIndex[0] = int.Parse(cis[0]);
                            chip.ConfigInfo.ChecksumIndex[1] = chip.ConfigInfo.ChecksumIndex[0] + 1;
                        }
                        else
                        {
                            chip.ConfigInfo.ChecksumIndex[0] = int.Parse(cis[0]);
                            chip.ConfigInfo.ChecksumIndex[1] = int.Parse(cis[1]);
                        }

                    }


                    // UserIDIndex always gets UserIDLength entries; a length of 0 leaves it empty
                    // and useridindex is not read.
                    chip.ConfigInfo.UserIDLength = int.Parse(subreader.GetAttribute("useridlength"));
                    chip.ConfigInfo.UserIDIndex = new int[chip.ConfigInfo.UserIDLength];
                    if (chip.ConfigInfo.UserIDLength > 0)
                    {
                        string useridindex = subreader.GetAttribute("useridindex");
                        string[] useridindexs = useridindex.Split(';');
                        // A single index starts a consecutive run: length 4 with "10" gives {10,
                        // 11, 12, 13}. Otherwise the list must have exactly UserIDLength entries,
                        // such as "10;12;14;16"; any other count throws.
                        if (useridindexs.Length == 1)
                        {
                            chip.ConfigInfo.UserIDIndex[0] = int.Parse(useridindexs[0]);
                            for (int i = 1; i < chip.ConfigInfo.UserIDLength; i++)
                            {
                                chip.ConfigInfo.UserIDIndex[i] = chip.ConfigInfo.UserIDIndex[i - 1] + 1;
                            }
                        }
                        else if (useridindexs.Length == chip.ConfigInfo.UserIDLength)
                        {
                            for (int i = 0; i < chip.ConfigInfo.UserIDLength; i++)
                            {
                                chip.ConfigInfo.UserIDIndex[i] = int.Parse(useridindexs[i]);
                            }
                        }
                        else
                        {
                            throw new Exception("MS_UserIDError");
                        }
                    }


                    // encryptindex and encryptbit are required decimal values. nonencryptvalue is
                    // hexadecimal, and a missing one converts to 0.
                    chip.ConfigInfo.EncryptIndex = int.Parse(subreader.GetAttribute("encryptindex"));
                    chip.ConfigInfo.EncryptBit = int.Parse(subreader.GetAttribute("encryptbit"));
                    chip.ConfigInfo.NonEncryptValue = Convert.ToUInt32(subreader.GetAttribute("nonencryptvalue"), 16);

                    // A hexadecimal address is copied to both the chip and its Config. Without
                    // one, only chip.ConfAddress is set, to 0, and ConfigInfo.ConfigAddress keeps
                    // whatever the new Config starts with.
                    if (subreader.GetAttribute("address") != null && subreader.GetAttribute("address") != "")
                    {
                        chip.ConfAddress = Convert.ToUInt32(subreader.GetAttribute("address"), 16);
                        chip.ConfigInfo.ConfigAddress = Convert.ToUInt32(subreader.GetAttribute("address"), 16);
                    }
                    else
                        chip.ConfAddress = 0;


                    // Only the presence of info2address is tested. When it exists, info2start is
                    // parsed as a required decimal; otherwise InfoAddress and Start are both 0.
                    if (subreader.GetAttribute("info2address") != null)
                    {
                        chip.ConfigInfo.InfoAddress = Convert.ToUInt32(subreader.GetAttribute("info2address"), 16);
                        chip.ConfigInfo.Start = int.Parse(subreader.GetAttribute("info2start"));
                    }
                    else
                    {
                        chip.ConfigInfo.InfoAddress = 0;
                        chip.ConfigInfo.Start = 0;
                    }

                    // Visits the burner element's descendants and hands items, defaultvalue and
                    // convert children to the helpers below, which receive subreader and end by
                    // calling Skip on it.
                    XmlReader subreader2 = subreader.ReadSubtree();
                    while (subreader2.Read())
                    {
                        if (subreader.IsStartElement())
                        {
                            switch (subreader.Name)
                            {
                                case "items":
                                    ReadConfigItems(subreader, chip);
                                    break;
                                case "defaultvalue":
                                    ReadConfigDefaultValue(subreader, chip);
                                    break;
                                case "convert":
                                    ReadConvertRules(subreader, chip);
                                    break;
                            }
                        }
                    }
                }
                catch
                {
                    throw new Exception("MS_ConfigInfoError");
                }

                // Only the first burner element in the config section is used.
                break;
            }
            reader.Skip();

        }

        /// <summary>
        /// Collects chooseitem, enteritem and radioitem elements found anywhere inside an items
        /// element into the matching lists on chip.ConfigInfo, in document order; other element
        /// names are ignored.
        /// </summary>
        private void ReadConfigItems(XmlReader reader, ChipInfo chip)
        {
            XmlReader subreader = reader.ReadSubtree();

            while (subreader.Read())
            {
                if (subreader.IsStartElement())
                {
                    if (subreader.Name == "chooseitem")
                    {
                        Config.ChooseItem item = new Config.ChooseItem();
                        item.Name = subreader.GetAttribute("name");
                        item.Category = subreader.GetAttribute("category");
                        item.Description = subreader.GetAttribute("description");
                        item.Type = Config.ConfigItem.ItemType.Choose;
                        string wordlist = subreader.GetAttribute("wordlist");
                        string bitlist = subreader.GetAttribute("bitlist");
                        // The word/bit and value/text list strings are passed unparsed to the
                        // item's own SetBits and SetTextList methods.
                        item.SetBits(wordlist, bitlist);
                        string valuelist = subreader.GetAttribute("valuelist");
                        string textlist = subreader.GetAttribute("textlist");
                        item.SetTextList(valuelist, textlist);

                        // valueredirect children of this chooseitem are applied through
                        // SetRedirect in document order.
                        XmlReader subreader2 = subreader.ReadSubtree();
                        while (subreader2.Read())
                        {
                            if (subreader2.IsStartElement() && subreader2.Name == "valueredirect")
                            {
                                string source = subreader2.GetAttribute("source");
                                string target = subreader2.GetAttribute("target");
                                item.SetRedirect(source, target);
                            }
                        }

                        chip.ConfigInfo.ChooseItems.Add(item);
                    }
                    else if (subreader.Name == "enteritem")
                    {
                        Config.EnterItem item = new Config.EnterItem();
                        item.Name = subreader.GetAttribute("name");
                        item.Category = subreader.GetAttribute("category");
                        item.Description = subreader.GetAttribute("description");
                        item.Type = Config.ConfigItem.ItemType.Enter;
                        // wordindex is a required decimal. min and max are hexadecimal, so
                        // max="3FFF" gives 16383, and a missing min or max converts to 0.
                        item.WordIndex = int.Parse(subreader.GetAttribute("wordindex"));
                        item.Min = Convert.ToInt32(subreader.GetAttribute("min"), 16);
                        item.Max = Convert.ToInt32(subreader.GetAttribute("max"), 16);

                        chip.ConfigInfo.EnterItems.Add(item);
                    }
                    else if (subreader.Name == "radioitem")
                    {
                        // Built the same way as a chooseitem, redirects included, but typed Radio
                        // and stored in RadioItems.
                        Config.RadioItem item = new Config.RadioItem();
                        item.Name = subreader.GetAttribute("name");
                        item.Category = subreader.GetAttribute("category");
                        item.Description = subreader.GetAttribute("description");
                        item.Type = Config.ConfigItem.ItemType.Radio;
                        string wordlist = subreader.GetAttribute("wordlist");
                        string bitlist = subreader.GetAttribute("bitlist");
                        item.SetBits(wordlist, bitlist);
                        string valuelist = subreader.GetAttribute("valuelist");
                        string textlist = subreader.GetAttribute("textlist");
                        item.SetTextList(valuelist, textlist);


                        XmlReader subreader2 = subreader.ReadSubtree();
                        while (subreader2.Read())
                        {
                            if (subreader2.IsStartElement() && subreader2.Name == "valueredirect")
                            {
                                string source = subreader2.GetAttribute("source");
                                string target = subreader2.GetAttribute("target");
                                item.SetRedirect(source, target);
                            }
                        }

                        chip.ConfigInfo.RadioItems.Add(item);
                    }
                }
            }
            reader.Skip();
        }

        /// <summary>
        /// Builds the default configuration word string with four hex characters per word: every
        /// word starts as FFFF, then each defaultsection overwrites its range. For maxlength 3 the
        /// start is "FFFFFFFFFFFF", and a section with start="1" end="1" value="3FB4" turns it into
        /// "FFFF3FB4FFFF".
        /// </summary>
        private void ReadConfigDefaultValue(XmlReader reader, ChipInfo chip)
        {
            int maxlen = int.Parse(reader.GetAttribute("maxlength"));
            // maxlength is required; configreallen records it on the chip.
            chip.configreallen = maxlen;
            StringBuilder sb = new StringBuilder(maxlen * 4);
            for (int i = 0; i < maxlen; i++)
            {
                sb.Append("FFFF");
            }

            XmlReader subreader = reader.ReadSubtree();

            while (subreader.Read())
            {
                // start and end are inclusive word indexes, so value must have (end - start + 1) *
                // 4 characters. Any other length throws a plain Exception, which ReadConfigInfo
                // rethrows as MS_ConfigInfoError.
                if (subreader.IsStartElement() && subreader.Name == "defaultsection")
                {
                    int start = int.Parse(subreader.GetAttribute("start"));
                    int end = int.Parse(subreader.GetAttribute("end"));
                    string value = subreader.GetAttribute("value");
                    if (value.Length != (end + 1 - start) * 4)
                    {
                        throw new Exception();
                    }
                    // Remove followed by Insert at the same offset keeps the string length
                    // unchanged. Later sections overwrite earlier overlapping ones, and a range
                    // past maxlength words makes Remove throw.
                    sb.Remove(start * 4, (end + 1 - start) * 4);
                    sb.Insert(start * 4, value);
                }
            }
            chip.ConfigInfo.DefaultConfigWord = sb.ToString();
            // The current word starts out equal to the default.
            chip.ConfigInfo.CurrentConfigWord = chip.ConfigInfo.DefaultConfigWord;
            reader.Skip();
        }

        /// <summary>
        /// Reads the step elements of a convert section into ConfigInfo.ConvertRules. order, length
        /// and type are required decimal integers, and type is cast straight to RuleType, so any
        /// integer is accepted.
        /// </summary>
        private void ReadConvertRules(XmlReader reader, ChipInfo chip)
        {
            XmlReader subreader = reader.ReadSubtree();

            while (subreader.Read())
            {
                if (subreader.IsStartElement() && subreader.Name == "step")
                {
                    ConvertRule rule = new ConvertRule();
                    rule.Order = int.Parse(subreader.GetAttribute("order"));
                    rule.Source = subreader.GetAttribute("source");
                    rule.Target = subreader.GetAttribute("target");
                    rule.Length = int.Parse(subreader.GetAttribute("length"));
                    rule.Type = (ConvertRule.RuleType)(int.Parse(subreader.GetAttribute("type")));
                    chip.ConfigInfo.ConvertRules.Add(rule);
                }
            }

            // Sorted once with ConvertRule.CompareConvert, after every step has been added.
            chip.ConfigInfo.ConvertRules.Sort(ConvertRule.CompareConvert);
            reader.Skip();
        }

        /// <summary>
        /// Reads the first device element of a burner section. The attributes below are read
        /// through the reader the caller passed in, and a second loop then walks descendants by
        /// name. Any exception inside becomes MS_BurnerInfoError.
        /// </summary>
        private void ReadBurnerInfo(XmlReader reader, ChipInfo chip)
        {
            XmlReader subreader = reader.ReadSubtree();
            while (subreader.ReadToFollowing("device"))
            {
                string type = subreader.GetAttribute("type");
                try
                {
                    // The flag attributes in this method follow one rule: only the exact string
                    // "1" sets the flag, and a missing or any other value clears it.
                    if (reader.GetAttribute("checkchipid") == "1")
                    {
                        chip.CheckChipID = true;
                    }
                    else
                    {
                        chip.CheckChipID = false;
                    }
                    // A missing or empty chipid becomes "FFFFFFFF".
                    chip.ChipID = reader.GetAttribute("chipid");
                    if (chip.ChipID == null || chip.ChipID == "")
                    {
                        chip.ChipID = "FFFFFFFF";
                    }

                    // resetvoltage, autoitemsleep and erasetype default to 0 when missing or
                    // empty; otherwise they must parse as decimal integers.
                    string resetvoltage = reader.GetAttribute("resetvoltage");
                    if (resetvoltage == null || resetvoltage == "")
                    {
                        chip.ResetVoltage = 0;
                    }
                    else
                    {
                        chip.ResetVoltage = int.Parse(resetvoltage);
                    }

                    string voltagelist = reader.GetAttribute("voltagelist");
                    if (voltagelist == null || voltagelist == "")
                    {
                        // Without a voltagelist the chip offers 5V, 3.3V and 3V; a given list is
                        // split on ';' and kept as strings.
                        chip.VoltageList = new string[] { "5V", "3.3V", "3V" };
                    }
                    else
                    {
                        chip.VoltageList = voltagelist.Split(';');
                    }


                    if (reader.GetAttribute("offlineserialnumber") == "1")
                    {
                        chip.OfflineSerialNumber = true;
                    }
                    else
                    {
                        chip.OfflineSerialNumber = false;
                    }

                    string serialwidth = reader.GetAttribute("serialwidth");
                    // Only "8" and a missing attribute are handled; any other serialwidth value
                    // leaves serialType as it was.
                    if (serialwidth == "8")
                    {
                        chip.serialType = ChipInfo.SerialWidthType.Byte8;
                    }
                    else if (serialwidth == null)
                    {
                        chip.serialType = ChipInfo.SerialWidthType.Byte4;
                    }

                    if (reader.GetAttribute("optionprogram") == "1")
                    {
                        chip.OptionProgram = true;
                    }
                    else
                    {
                        chip.OptionProgram = false;
                    }

                    if (reader.GetAttribute("vddcheck") == "1")
                    {
                        chip.VDDCheck = true;
                    }
                    else
                    {
                        chip.VDDCheck = false;
                    }

                    string autoitemsleep = reader.GetAttribute("autoitemsleep");
                    if (autoitemsleep == null || autoitemsleep == "")
                    {
                        chip.AutoItemSleep = 0;
                    }
                    else
                    {
                        chip.AutoItemSleep = int.Parse(autoitemsleep);
                    }

                    string specialsupportdownload = reader.GetAttribute("specialsupportdownload");
                    if (specialsupportdownload != null && specialsupportdownload == "1")
                    {
                        chip.SpecialSupportDownload = true;
                    }
                    else
                    {
                        chip.SpecialSupportDownload = false;
                    }


                    // These six are hexadecimal. An empty string leaves the matching chip field
                    // untouched, while a missing attribute passes the check below and converts to
                    // 0.
                    string configaddr = reader.GetAttribute("configaddr");
                    string configsize = reader.GetAttribute("configsize");
                    string romaddress = reader.GetAttribute("romaddress");
                    string encryptaddress = reader.GetAttribute("encryptaddress");
                    string encryptvalue = reader.GetAttribute("encryptvalue");
                    string chipidaddress = reader.GetAttribute("ChipIDAddress");

                    if (configaddr != "")
                    {
                        chip.ConfigAddress = Convert.ToInt32(configaddr, 16);
                    }
                    if (configsize != "")
                    {
                        chip.ConfigSize = Convert.ToInt32(configsize, 16);
                    }
                    if (romaddress != "")
                    {
                        chip.RomAddress = Convert.ToInt32(romaddress, 16);
                    }
                    if (encryptaddress != "")
                    {
                        chip.EncryptAddress = Convert.ToInt32(encryptaddress, 16);
                    }
                    if (encryptvalue != "")
                    {
                        chip.EncryptValue = Convert.ToUInt32(encryptvalue, 16);
                    }
                    if (chipidaddress != "")
                    {
                        chip.ChipIDAddress = Convert.ToInt32(chipidaddress, 16);
                    }

                    // Looked up under the exact name sepcialreset; only "1" enables SpecialReset.
                    string sepcialreset = reader.GetAttribute("sepcialreset");

                    if (sepcialreset != null && sepcialreset == "1")
                    {
                        chip.SpecialReset = true;
                    }
                    else
                    {
                        chip.SpecialReset = false;
                    }

                    string downloaddatawithrange = reader.GetAttribute("downloaddatawithrange");
                    if (downloaddatawithrange != null && downloaddatawithrange == "1")
                    {
                        chip.DownloadDataWithRange = true;
                    }
                    else
                    {
                        chip.DownloadDataWithRange = false;
                    }

                    string erasearea = reader.GetAttribute("erasearea");
                    if (erasearea != null && erasearea == "1")
                    {
                        chip.EraseArea = true;
                    }
                    else
                    {
                        chip.EraseArea = false;
                    }

                    string erasereferencecell = reader.GetAttribute("EraseReferenceCell");
                    if (erasereferencecell != null && erasereferencecell == "1")
                    {
                        chip.EraseReferenceCell = true;
                    }
                    else
                    {
                        chip.EraseReferenceCell = false;
                    }

                    string rtctrim = reader.GetAttribute("rtctrim");
                    if (rtctrim != null && rtctrim == "1")
                    {
                        chip.RTCTrim = true;
                    }
                    else
                    {
                        chip.RTCTrim = false;
                    }

                    string rtcverify = reader.GetAttribute("rtcverify");
                    if (rtcverify != null && rtcverify == "1")
                    {
                        chip.RTCVerify = true;
                    }
                    else
                    {
                        chip.RTCVerify = false;
                    }

                    string erasetype = reader.GetAttribute("erasetype");
                    if (erasetype == null || erasetype == "")
                    {
                        chip.EraseType = 0;
                    }
                    else
                    {
                        chip.EraseType = int.Parse(erasetype);
                    }

                    string startselect = reader.GetAttribute("startselect");
                    if (startselect != null && startselect == "1")
                    {
                        chip.StartSelect = true;
                    }
                    else
                    {
                        chip.StartSelect = false;
                    }

                    string multiproject = reader.GetAttribute("multiproject");
                    if (multiproject != null && multiproject == "1")
                    {
                        chip.SupportMultiProject = true;
                    }
                    else
                    {
                        chip.SupportMultiProject = false;
                    }

                    string autotest = reader.GetAttribute("autotest");
                    if (autotest != null && autotest == "1")
                    {
                        chip.SupportAutoTest = true;
                    }
                    else
                    {
                        chip.SupportAutoTest = false;
                    }

                    string crc32verify = reader.GetAttribute("crc32verify");
                    if (crc32verify != null && crc32verify == "1")
                    {
                        chip.CRC32Verify = true;
                    }
                    else
                    {
                        chip.CRC32Verify = false;
                    }

                    // A missing ecctype becomes -1; a present one must parse as a decimal integer.
                    string ecctype = reader.GetAttribute("ecctype");
                    if (ecctype != null)
                    {
                        chip.ECCType = int.Parse(ecctype);
                    }
                    else
                    {
                        chip.ECCType = -1;
                    }

                    string offlinestepinfo = reader.GetAttribute("offlinestepinfo");
                    if (offlinestepinfo != null && offlinestepinfo == "1")
                    {
                        chip.IsExitOfflineInfo = true;
                    }
                    else
                    {
                        chip.IsExitOfflineInfo = false;
                    }

                    string powerdowntime = reader.GetAttribute("powerdowntime");
                    if (powerdowntime != null && powerdowntime == "1")
                    {
                        chip.PowerDownTime = true;
                    }
                    else
                    {
                        chip.PowerDownTime = false;
                    }

                    string offlinetype = reader.GetAttribute("offlinetype");
                    // Compared after ToUpper, so "0x55" and "0X55" both select AUTO and "0xaa"
                    // selects MANUAL; any other value, or no attribute, gives NULL.
                    if (offlinetype != null)
                    {
                        if (offlinetype.ToUpper() == "0X55")
                        {
                            chip.OfflineType = ChipInfo.OfflineBurnerType.AUTO;
                        }
                        else if (offlinetype.ToUpper() == "0XAA")
                        {
                            chip.OfflineType = ChipInfo.OfflineBurnerType.MANUAL;
                        }
                        else
                        {
                            chip.OfflineType = ChipInfo.OfflineBurnerType.NULL;
                        }
                    }
                    else
                    {
                        chip.OfflineType = ChipInfo.OfflineBurnerType.NULL;
                    }

                    string externalpower = reader.GetAttribute("externalpower");
                    if (externalpower != null && externalpower == "1")
                    {
                        chip.ExternalPower = true;
                    }
                    else
                    {
                        chip.ExternalPower = false;
                    }

                    string burnerspeed = reader.GetAttribute("burnerspeed");
                    if (burnerspeed != null && burnerspeed == "1")
                    {
                        chip.BurnerSpeedSet = true;
                    }
                    else
                    {
                        chip.BurnerSpeedSet = false;
                    }



                    // Walks descendants and handles each known child name in turn; element names
                    // not listed here are ignored.
                    XmlReader subreader2 = reader.ReadSubtree();
                    while (subreader2.Read())
                    {
                        if (subreader2.IsStartElement())
                        {
                            if (subreader2.Name == "timeout")
                            {
                                // The seven basic timeouts are required decimal values.
                                // downloadhex is optional and becomes -1 when absent, and
                                // readconfigword becomes 2000 when missing or empty.
                                chip.TimeoutInfo = new ChipInfo.Timeout();
                                chip.TimeoutInfo.BlankCheck = int.Parse(subreader2.GetAttribute("blankcheck"));
                                chip.TimeoutInfo.Erase = int.Parse(subreader2.GetAttribute("erase"));
                                chip.TimeoutInfo.Program = int.Parse(subreader2.GetAttribute("program"));
                                chip.TimeoutInfo.Verify = int.Parse(subreader2.GetAttribute("verify"));
                                chip.TimeoutInfo.Encrypt = int.Parse(subreader2.GetAttribute("encrypt"));
                                chip.TimeoutInfo.ReadChecksum = int.Parse(subreader2.GetAttribute("readchecksum"));
                                chip.TimeoutInfo.ReadRom = int.Parse(subreader2.GetAttribute("readrom"));
                                if (subreader2.GetAttribute("downloadhex") != null)
                                {
                                    chip.TimeoutInfo.DownloadHex = int.Parse(subreader2.GetAttribute("downloadhex"));
                                }
                                else
                                {
                                    chip.TimeoutInfo.DownloadHex = -1;
                                }

                                string timeout = subreader2.GetAttribute("readconfigword");
                                if (timeout != null && timeout != "")
                                    chip.TimeoutInfo.ReadConfigword = int.Parse(timeout);
                                else
                                    chip.TimeoutInfo.ReadConfigword = 2000;
                            }
                            else if (subreader2.Name == "pin")
                            {
                                chip.Pin = new PinMatch();
                                // The five pin numbers are required decimal values.
                                chip.Pin.VPP = int.Parse(subreader2.GetAttribute("vpp"));
                                chip.Pin.SDA = int.Parse(subreader2.GetAttribute("sda"));
                                chip.Pin.SCK = int.Parse(subreader2.GetAttribute("sck"));
                                chip.Pin.GND = int.Parse(subreader2.GetAttribute("gnd"));
                                chip.Pin.VDD = int.Parse(subreader2.GetAttribute("vdd"));
                                string n_diode_gnd = subreader2.GetAttribute("n_diode_gnd");

                                // Each diode list is created only when its attribute is non-empty,
                                // so a pin element without them leaves N_Diode_GNDs and
                                // N_Diode_VDDs as a new PinMatch has them. Values are
                                // ';'-separated decimals, so "3;4" gives [3, 4].
                                if (n_diode_gnd != null && n_diode_gnd != "")
                                {
                                    chip.Pin.N_Diode_GNDs = new List<int>();
                                    string[] strs = n_diode_gnd.Split(';');
                                    foreach (string str in strs)
                                    {
                                        chip.Pin.N_Diode_GNDs.Add(int.Parse(str));
                                    }
                                }

                                string n_diode_vdd = subreader2.GetAttribute("n_diode_vdd");
                                if (n_diode_vdd != null && n_diode_vdd != "")
                                {
                                    chip.Pin.N_Diode_VDDs = new List<int>();
                                    string[] strs = n_diode_vdd.Split(';');
                                    foreach (string str in strs)
                                    {
                                        chip.Pin.N_Diode_VDDs.Add(int.Parse(str));
                                    }
                                }

                                // Copies data parsed earlier: Name from the chip element, and
                                // PinNumber and Storage from ReadChipInfo. If the chipinfo element
                                // comes after burner in the file, these get the values from before
                                // ReadChipInfo ran. IsISP is true for a name containing isp in any
                                // letter case.
                                chip.Pin.IsISP = chip.Name.ToUpper().Contains("ISP");
                                chip.Pin.PinNumber = chip.PinNumber;
                                chip.Pin.IsFlash = (chip.Storage == ChipInfo.StorageType.FLASH);
                                
                            }
                            else if (subreader2.Name == "pinpicture")
                            {
                                // ReadElementContentAsString moves this reader past the element's
                                // end tag.
                                chip.PinPicture = subreader2.ReadElementContentAsString();
                            }
                            else if (subreader2.Name == "extramessage")
                            {
                                chip.ExtraMessage = subreader2.ReadElementContentAsString();
                            }
                            else if (subreader2.Name == "pageoperation")
                            {
                                // ReadPageEncryptInfo parses the pageoperation element from this
                                // reader and finishes with Skip on it.
                                ReadPageEncryptInfo(subreader2, chip);
                            }

                            else if (subreader2.Name == "expecttime")
                            {
                                // Expected times use the same required decimal parsing as the
                                // timeouts, but cover only four operations.
                                chip.ExpectTimeInfo = new ChipInfo.ExpectTime();
                                chip.ExpectTimeInfo.BlankCheck = int.Parse(subreader2.GetAttribute("blankcheck"));
                                chip.ExpectTimeInfo.Erase = int.Parse(subreader2.GetAttribute("erase"));
                                chip.ExpectTimeInfo.Program = int.Parse(subreader2.GetAttribute("program"));
                                chip.ExpectTimeInfo.Verify = int.Parse(subreader2.GetAttribute("verify"));
                            }
                            else if (subreader2.Name == "iapfile")
                            {
                                // Only the file name comes from the XML, and the path is rooted in
                                // the Configure\iap folder; whether the file exists is not checked
                                // here.
                                chip.IAPFile = Path.Combine(iap_path, subreader2.GetAttribute("name"));
                            }
                            else if (subreader2.Name == "isptiming")
                            {
                                // Stored as a bare name, with no folder joined to it.
                                chip.IspTmingName = subreader2.GetAttribute("name");
                            }
                            else if (subreader2.Name == "bootispfile")
                            {
                                chip.BootIspFile = Path.Combine(bootisp_path, subreader2.GetAttribute("name"));
                            }
                            else if (subreader2.Name == "burnerport")
                            {
                                // The port list is the value attribute split on ';'.
                                chip.BurnerPortList = reader.GetAttribute("value").Split(';');
                            }
                            else if (subreader2.Name == "specialsetting")
                            {
                                chip.SpecialSettingInfo = new ChipInfo.SpecialSetting();
                                chip.SpecialSettingInfo.Title = subreader2.GetAttribute("title");

                                // Only specialsettingtype "1" selects Scansetting; anything else
                                // gives a SpecialProgram setting.
                                string type1 = subreader2.GetAttribute("specialsettingtype");
                                if (type1 != null && type1 == "1")
                                {
                                    chip.SpecialSettingInfo.Specialsettype = ChipInfo.Specialsettingtype.Scansetting;
                                }
                                else
                                {
                                    chip.SpecialSettingInfo.Specialsettype = ChipInfo.Specialsettingtype.SpecialProgram;
                                }

                                // Each item element found adds one entry to
                                // SpecialSettingInfo.Items. length is decimal and converts to 0
                                // when missing.
                                XmlReader subreader3 = reader.ReadSubtree();
                                while (subreader3.Read())
                                {
                                    if (subreader3.IsStartElement() && subreader3.Name == "item")
                                    {
                                        ChipInfo.SpecialSetting.Item scanitem =
                                            new ChipInfo.SpecialSetting.Item();
                                        scanitem.Name = subreader3.GetAttribute("name");
                                        scanitem.Length = Convert.ToInt32(subreader3.GetAttribute("length"));
                                        // default, note and hide are assigned only when present,
                                        // so an absent attribute leaves the Item's own initial
                                        // value in place.
                                        string scandefault = subreader3.GetAttribute("default");
                                        if (scandefault != null)
                                        {
                                            scanitem.Default = scandefault;
                                        }
                                        string endian = subreader3.GetAttribute("endian");
                                        // endian "1" means big-endian; a missing or other value
                                        // means little-endian.
                                        if (endian != null && endian == "1")
                                        {
                                            scanitem.Endian = ChipInfo.EndianType.BIG;
                                        }
                                        else
                                        {
                                            scanitem.Endian = ChipInfo.EndianType.LITTLE;
                                        }
                                        string scannote = subreader3.GetAttribute("note");
                                        if (scannote != null)
                                        {
                                            scanitem.Note = scannote;
                                        }
                                        string scanhide = subreader3.GetAttribute("hide");
                                        if (scanhide != null)
                                        {
                                            scanitem.Hide = scanhide;
                                        }
                                        chip.SpecialSettingInfo.Items.Add(scanitem);
                                    }
                                }

                            }
                        }
                    }
                }
                catch
                {
                    throw new Exception("MS_BurnerInfoError");
                }
                // Only the first device element is used.
                break;
            }
            reader.Skip();
        }

        /// <summary>
        /// Builds the page-operation model from a pageoperation element and computes its current
        /// word string. The string starts as FFFF for each word. Each general, page and range
        /// element, in document order, then writes its defaults into it through SetDefault, and the
        /// collected convert steps are applied last.
        /// </summary>
        private void ReadPageEncryptInfo(XmlReader reader, ChipInfo chip)
        {
            chip.PageInfo = new PageOperationInfo();
            // address and length are hexadecimal, and length counts words, so length="10" gives 16
            // words and a 64-character string of F.
            chip.PageInfo.Address = Convert.ToInt32(reader.GetAttribute("address"), 16);
            chip.PageInfo.Length = Convert.ToInt32(reader.GetAttribute("length"), 16);

            chip.PageInfo.Pages = new List<PageOperationInfo.Page>();
            chip.PageInfo.Items = new List<PageOperationInfo.ShowItem>();
            chip.PageInfo.Generals = new List<PageOperationInfo.General>();
            chip.PageInfo.ConvertRules = new List<ConvertRule>();

            int word_index = 0;
            StringBuilder sb = new StringBuilder();
            // Four hex characters per word, the same layout ReadConfigDefaultValue uses for
            // DefaultConfigWord.
            while (word_index < chip.PageInfo.Length)
            {
                sb.Append("FFFF");
                word_index++;
            }
            chip.PageInfo.CurrentString = sb.ToString();

            XmlReader subreader = reader.ReadSubtree();
            while (subreader.Read())
            {
                if (subreader.IsStartElement())
                {
                    // items holds id/text pairs; id is decimal and converts to 0 when missing.
                    if (subreader.Name == "items")
                    {
                        XmlReader subreader3 = subreader.ReadSubtree();
                        while (subreader3.Read())
                        {
                            if (subreader3.IsStartElement())
                            {
                                if (subreader3.Name == "item")
                                {
                                    PageOperationInfo.ShowItem item = new PageOperationInfo.ShowItem();
                                    item.ID = Convert.ToInt32(subreader3.GetAttribute("id"));
                                    item.Text = subreader3.GetAttribute("text");
                                    chip.PageInfo.Items.Add(item);
                                }
                            }
                        }
                    }
                    else if (subreader.Name == "general")
                    {
                        PageOperationInfo.General gitem = new PageOperationInfo.General();
                        // word, enable, disable and default are hexadecimal and bit is decimal;
                        // isencrypt is true only for "1".
                        gitem.Word = Convert.ToInt32(subreader.GetAttribute("word"), 16);
                        gitem.Bit = Convert.ToInt32(subreader.GetAttribute("bit"));
                        gitem.Text = subreader.GetAttribute("text");
                        gitem.Enable = Convert.ToUInt32(subreader.GetAttribute("enable"), 16);
                        gitem.Disable = Convert.ToUInt32(subreader.GetAttribute("disable"), 16);
                        gitem.IsEncrypt = subreader.GetAttribute("isencrypt") == "1";
                        gitem.Default = Convert.ToUInt32(subreader.GetAttribute("default"), 16);
                        chip.PageInfo.Generals.Add(gitem);
                        // CurrentString is passed by reference, so each SetDefault call works on
                        // the result of the calls before it.
                        gitem.SetDefault(ref chip.PageInfo.CurrentString);
                    }
                    else if (subreader.Name == "page")
                    {
                        PageOperationInfo.Page item = new PageOperationInfo.Page();
                        item.Name = subreader.GetAttribute("name");
                        item.Items = new List<PageOperationInfo.PageItem>();
                        // default is decimal. Each item of the page carries a list of
                        // word/bit/value effects, with word and value in hexadecimal and bit in
                        // decimal.
                        item.Default = Convert.ToInt32(subreader.GetAttribute("default"));

                        XmlReader subreader1 = subreader.ReadSubtree();
                        while (subreader1.Read())
                        {
                            if (subreader1.IsStartElement())
                            {
                                if (subreader1.Name == "item")
                                {
                                    PageOperationInfo.PageItem item2 = new PageOperationInfo.PageItem();
                                    item2.ID = Convert.ToInt32(subreader1.GetAttribute("id"));
                                    item2.Values = new List<PageOperationInfo.PageItem.EffectValue>();

                                    XmlReader subreader2 = subreader1.ReadSubtree();
                                    while (subreader2.Read())
                                    {
                                        if (subreader2.IsStartElement())
                                        {
                                            if (subreader2.Name == "value")
                                            {
                                                PageOperationInfo.PageItem.EffectValue value = new PageOperationInfo.PageItem.EffectValue();
                                                value.Word = Convert.ToInt32(subreader2.GetAttribute("word"), 16);
                                                value.Bit = Convert.ToInt32(subreader2.GetAttribute("bit"));
                                                value.Value = Convert.ToUInt32(subreader2.GetAttribute("value"), 16);
                                                item2.Values.Add(value);
                                            }
                                        }
                                    }
                                    item.Items.Add(item2);
                                }
                            }
                        }

                        // Called only after all of this page's items have been collected.
                        item.SetDefault(ref chip.PageInfo.CurrentString);
                        chip.PageInfo.Pages.Add(item);
                    }
                    else if (subreader.Name == "range")
                    {
                        // Each range element replaces OperationRange, so only the last one is
                        // kept, but the defaults of any earlier one have already been written into
                        // CurrentString.
                        chip.PageInfo.OperationRange = new PageOperationInfo.Range();
                        chip.PageInfo.OperationRange.Items = new List<PageOperationInfo.PageItem>();
                        chip.PageInfo.OperationRange.Default = Convert.ToInt32(subreader.GetAttribute("default"));

                        XmlReader subreader1 = subreader.ReadSubtree();
                        while (subreader1.Read())
                        {
                            if (subreader1.IsStartElement())
                            {
                                if (subreader1.Name == "item")
                                {
                                    PageOperationInfo.PageItem item2 = new PageOperationInfo.PageItem();
                                    item2.ID = Convert.ToInt32(subreader1.GetAttribute("id"));
                                    item2.Values = new List<PageOperationInfo.PageItem.EffectValue>();

                                    XmlReader subreader2 = subreader1.ReadSubtree();
                                    while (subreader2.Read())
                                    {
                                        if (subreader2.IsStartElement())
                                        {
                                            if (subreader2.Name == "value")
                                            {
                                                PageOperationInfo.PageItem.EffectValue value = new PageOperationInfo.PageItem.EffectValue();
                                                value.Word = Convert.ToInt32(subreader2.GetAttribute("word"), 16);
                                                value.Bit = Convert.ToInt32(subreader2.GetAttribute("bit"));
                                                value.Value = Convert.ToUInt32(subreader2.GetAttribute("value"), 16);
                                                item2.Values.Add(value);
                                            }
                                        }
                                    }
                                    chip.PageInfo.OperationRange.Items.Add(item2);
                                }
                                else if (subreader1.Name == "start")
                                {
                                    // The start and end locations are given as word and bit lists
                                    // plus a max, passed unparsed to the range. Their defaults are
                                    // decimal, unlike the hexadecimal effect values.
                                    string wordlist = subreader1.GetAttribute("wordlist");
                                    string bitlist = subreader1.GetAttribute("bitlist");
                                    string max = subreader1.GetAttribute("max");
                                    chip.PageInfo.OperationRange.SetStartLocation(wordlist, bitlist, max);
                                    chip.PageInfo.OperationRange.StartDefault =
                                        Convert.ToUInt32(subreader1.GetAttribute("default"));
                                }
                                else if (subreader1.Name == "end")
                                {
                                    string wordlist = subreader1.GetAttribute("wordlist");
                                    string bitlist = subreader1.GetAttribute("bitlist");
                                    string max = subreader1.GetAttribute("max");
                                    chip.PageInfo.OperationRange.SetEndtLocation(wordlist, bitlist, max);
                                    chip.PageInfo.OperationRange.EndDefault =
                                        Convert.ToUInt32(subreader1.GetAttribute("default"));
                                }
                            }
                        }

                        // Runs after the range's item, start and end children have all been read.
                        chip.PageInfo.OperationRange.SetDefault(ref chip.PageInfo.CurrentString);
                    }
                    else if (subreader.Name == "convert")
                    {
                        XmlReader subreader1 = subreader.ReadSubtree();

                        while (subreader1.Read())
                        {
                            if (subreader1.IsStartElement())
                            {
                                if (subreader1.Name == "step")
                                {
                                    // Steps are read the same way as in ReadConvertRules, but they
                                    // are kept in document order.
                                    ConvertRule rule = new ConvertRule();
                                    rule.Order = int.Parse(subreader1.GetAttribute("order"));
                                    rule.Source = subreader1.GetAttribute("source");
                                    rule.Target = subreader1.GetAttribute("target");
                                    rule.Length = int.Parse(subreader1.GetAttribute("length"));
                                    rule.Type = (ConvertRule.RuleType)(int.Parse(subreader1.GetAttribute("type")));
                                    chip.PageInfo.ConvertRules.Add(rule);
                                }
                            }
                        }
                    }
                }
            }

            // Converts run once, after every general, page and range default has been written.
            chip.PageInfo.ApplyConverts(ref chip.PageInfo.CurrentString);
            reader.Skip();
        }

        private void ReadCompilerInfo(XmlReader reader, ChipInfo chip)
        {
            // Consumes the compiler element; nothing in it is stored.
            reader.Skip();
        }

        private void ReadSimulatorInfo(XmlReader reader, ChipInfo chip)
        {
            // Consumes the simulator element in the same way, storing nothing.
            reader.Skip();
        }

        #region 以下为对外方法，提供芯片数据列表

        /// <summary>
        /// 读取所有分类名
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public Dictionary<string, List<ChipInfo>> GetChipFamilies(ChipInfo.CategoryType type)
        {
            // Groups the chips of the requested category by Family; both the key order and the
            // order within each list follow all_chips. A chip whose Family is null makes
            // ContainsKey throw ArgumentNullException. The category comes from ReadChipInfo, where
            // category="1" makes a chip MISCELLANEOUS whatever its storage type.
            Dictionary<string, List<ChipInfo>> ret_val =
                new Dictionary<string, List<ChipInfo>>();
            foreach (ChipInfo chip in all_chips)
            {
                if (chip.Category == type)
                {
                    if (ret_val.ContainsKey(chip.Family))
                    {
                        ret_val[chip.Family].Add(chip);
                    }
                    else
                    {
                        List<ChipInfo> list = new List<ChipInfo>();
                        list.Add(chip);
                        ret_val.Add(chip.Family, list);
                    }
                }
            }

            return ret_val;
        }

        /// <summary>
        /// 根据芯片名称获取芯片数据
        /// </summary>
        /// <param name="chip"></param>
        /// <returns></returns>
        public ChipInfo GetChipInfoObject(String chip)
        {
            // Linear search by Name, not DisplayName, using StringEquals; the first match wins,
            // and null means no chip matched.
            foreach (ChipInfo chip_info in all_chips)
            {
                if (StringEquals(chip_info.Name, chip))
                {
                    return chip_info;
                }
            }

            return null;
        }
        /// <summary>
        /// Case-sensitive comparison of equal-length strings in which '-' and '_' count as the same
        /// character, so "AB-10" equals "AB_10" but "AB-10" does not equal "ab-10". A null argument
        /// throws at the Length check.
        /// </summary>
        public bool StringEquals(string x, string y)
        {
            if (x.Length != y.Length)
                return false;
            CharEnumerator e1 = x.GetEnumerator();
            CharEnumerator e2 = y.GetEnumerator();
            while (e1.MoveNext())
            {
                // The length check above means e2 has a character for every one of e1, so the
                // result of MoveNext need not be checked.
                e2.MoveNext();
                if (e1.Current == e2.Current)
                    continue;
                else
                {
                    if ((e1.Current == '-' || e1.Current == '_') && (e2.Current == '-' || e2.Current == '_'))
                    {
                        continue;
                    }
                    else
                        return false;
                }
            }
            // Reached only when every position matched, which includes two empty strings.
            return true;
        }
        #endregion
    }
}
