using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace BootISP {
    /// <summary>
    /// Describes one chip model. The summary and default-value methods below read RomSize, MCUType,
    /// EEPRom, PinNumber, ExtraMessage, DefaultValue and InstructionWidth.
    /// </summary>
    public class ChipInfo {
        #region Enums
        public enum CoreType { Bit8, Bit32 }

        public enum SerialWidthType { Byte4, Byte8 }

        public enum StorageType { FLASH, OTP }

        public enum CategoryType { FLASH, OTP, MISCELLANEOUS }

        public enum OfflineBurnerType { AUTO, MANUAL, NULL }

        public enum Specialsettingtype {SpecialProgram,Scansetting}

        public enum EndianType { BIG, LITTLE }
        #endregion

        #region Subclass
        /// <summary>
        /// Size is counted in 16-bit words, because the summaries double it for the byte display.
        /// </summary>
        public class EEPRomInfo {
            public enum EEDisplayType { Word, Byte, }
            public int StartAddress;
            public int Size;

            public EEDisplayType DisplayType;
            public bool EEErase;

            public string DisplayName;
        }
         
        public class DpagesItem {
            public int value;
            public string text;
            public int romsize;
            public EEPRomInfo eeprominfo;

        }

        public class DpagesInfo
        {
            public int Count;
            public string wordlist;
            public string bitlist;
            public List<DpagesItem> DpagesItems;
        }
       

        public class Timing {
            public string FileName;
            public int TimingNumber;
            public int ChipNumber;
            public int TimingVersion;

            public string BurnerExtra;
            public int StartAddress;
            public int EndAddress;
            private int flag = 0;
            private int checksum;
            public int Checksum {
                get { if (flag == 0) flag=1; return checksum; }
                set { checksum = value; }
            }
        }

        public class Timeout {
            public int BlankCheck;
            public int Erase;
            public int Program;
            public int Verify;
            public int Encrypt;
            public int ReadChecksum;
            public int ReadRom;
            public int ReadConfigword;
            public int DownloadHex;
        }

        public class ExpectTime
        {
            public int BlankCheck;
            public int Erase;
            public int Program;
            public int Verify;
        }

        public class SpecialSetting{
            public string Title;
            public Specialsettingtype  Specialsettype;
            /// <summary>
            /// Items starts empty, so callers can add to it without a null check.
            /// </summary>
            public List<Item> Items=new List<Item>();
            public class Item
            {
                public string Name;
                public int Length = 0;
                public string Default;
                public string Note;
                /// <summary>
                /// Items read big-endian unless set otherwise, and Length starts at 0.
                /// </summary>
                public EndianType Endian=EndianType.BIG;
                public string Hide;
            }
        }
        #endregion

        public  List<SpecialSetting>   SpecialSett;//通用芯片特殊设置对话框
        public   SpecialSetting        SpecialSettingInfo;

        #region ChipInfo Members
        public DpagesInfo           Dpages;
        public string			    Name;
        public string			    DisplayName;
        public string			    Family;
        public int				    RomSize;
        public int				    RamSize;
        public int				    PinNumber;
        public string               Encapsulation;
        public StorageType		    Storage;
        public CategoryType		    Category;
        /// <summary>
        /// Decides how RomSize is displayed: Bit32 treats it as 16-bit units, and Bit8 as words.
        /// </summary>
        public CoreType			    MCUType;
        public SerialWidthType      serialType; 
        public EEPRomInfo           EEPRom;
        public bool				    WriteProtect;
        /// <summary>
        /// Only the value 1 selects the all-ones default; any other value gives 0.
        /// </summary>
        public int				    DefaultValue;
        /// <summary>
        /// Gives the bit width of the all-ones default; it is used as a mask width only below 16.
        /// </summary>
        public int				    InstructionWidth;
        public Timing			    TimingInfo;
        public Config			    ConfigInfo;
        public PinMatch 		    Pin;
        public string			    ChipID;
        public int				    ResetVoltage;
        public string[]			    VoltageList;
        public bool				    OfflineSerialNumber;
        public bool				    CheckChipID;
        public bool				    OptionProgram;
        public Timeout			    TimeoutInfo;
        public ExpectTime           ExpectTimeInfo; 
        public string               ExtraMessage;
        public string               PinPicture;
        public PageOperationInfo    PageInfo;

        public bool                 VDDCheck;
        public int                  ConfigAddress;
        public bool                 ExternalPower;
        public int                  ConfigSize;
        public int                  RomAddress;

        public int                  EncryptAddress;
        public uint                 EncryptValue;
        public int                  ChipIDAddress;

        public bool                 OfflineAutoItem;
        public int                  AutoItemSleep;
        public bool                 SpecialSupportDownload;
        public string               IAPFile;
        public string               IspTmingName;
        public string               BootIspFile;
        public bool                 SpecialReset;
        public bool                 EraseArea;
        public bool                 EraseReferenceCell;
        public bool                 StartSelect;

        public string[]             BurnerPortList;
        public bool                 BurnerSpeedSet;
        public uint                 ConfAddress;
        public int                  configreallen;

        public bool                 SupportMultiProject;
        public bool                 SupportAutoTest;
        public int                  EraseType;
        public bool                 CRC32Verify;
        public bool                 PowerDownTime;
        public bool                 DownloadDataWithRange;
        public int                  ECCType;
        public bool                 IsExitOfflineInfo;
        public OfflineBurnerType    OfflineType;
        public bool                 RTCTrim;
        public bool                 RTCVerify;
        #endregion

        #region Functions
        public string GetChipInfoSingleLine() {
            StringBuilder sb = new StringBuilder();

            sb.Append(" : Rom ");
            // For 32-bit cores RomSize counts 16-bit units, so it is doubled to bytes: 16384 gives
            // "32768 Bytes(32K)", 3000 gives "6000 Bytes(5.9K)".
            if (this.MCUType == CoreType.Bit32) {
                sb.Append(this.RomSize * 2);
                if ((this.RomSize * 2) % 1024 == 0) {
                    sb.Append(string.Format(" Bytes({0}K)", ((this.RomSize * 2) / 1024)));
                } else {
                    // The "0.0" format follows the current culture, so the decimal separator can
                    // differ between machines.
                    sb.Append(string.Format(" Bytes({0}K)", (((double)(this.RomSize * 2) / 1024).ToString("0.0"))));
                }
            } else {
                // For 8-bit cores RomSize is shown as a word count: 4096 gives "4096 Words(4K)".
                sb.Append(this.RomSize);
                if ((this.RomSize %1024) == 0) {
                    sb.Append(string.Format(" Words({0}K)", (this.RomSize / 1024)));
                } else {
                    sb.Append(string.Format(" Words({0}K)", (((double)this.RomSize / 1024).ToString("0.0"))));
                }
            }

            if (this.EEPRom != null) {
                // EEPRom.Size counts 16-bit words, so the byte display doubles it. A null EEPRom
                // adds nothing.
                if (this.EEPRom.DisplayType == EEPRomInfo.EEDisplayType.Word) {
                    sb.Append(" , ");
                    sb.Append(this.EEPRom.DisplayName);
                    sb.Append(" ");
                    sb.Append(this.EEPRom.Size);
                    sb.Append(" Words");
                } else {
                    sb.Append(" , ");
                    sb.Append(this.EEPRom.DisplayName);
                    sb.Append(" ");
                    sb.Append(this.EEPRom.Size * 2);
                    sb.Append(" Bytes");
                }
            }

            return sb.ToString();
        }

        public string GetChipInfoMultiLine() {
            StringBuilder sb = new StringBuilder();
            sb.Append("ChipInfo_Name");
            sb.Append(this.DisplayName);
            // Eight-pin parts leave out the package line.
            if (this.PinNumber != 8) {
                sb.Append("\n");
                sb.Append("ChipInfo_Encapsulation");
                sb.Append(this.Encapsulation);
            }

            sb.Append("\nRom ： ");
            // This applies the same Rom rule as the single-line summary, so the two must change
            // together.
            if (this.MCUType == CoreType.Bit32) {
                sb.Append(this.RomSize * 2);
                if ((this.RomSize * 2) % 1024 == 0) {
                    sb.Append(string.Format(" Bytes({0}K)", ((this.RomSize * 2) / 1024)));
                } else {
                    sb.Append(string.Format(" Bytes({0}K)", (((double)(this.RomSize * 2) / 1024).ToString("0.0"))));
                }
            } else {
                sb.Append(this.RomSize);
                if ((this.RomSize % 1024) == 0) {
                    sb.Append(string.Format(" Words({0}K)", (this.RomSize / 1024)));
                } else {
                    sb.Append(string.Format(" Words({0}K)", (((double)this.RomSize / 1024).ToString("0.0"))));
                }
            }

            if (this.EEPRom != null) {
                if (this.EEPRom.DisplayType == EEPRomInfo.EEDisplayType.Word) {
                    sb.Append("\n");
                    sb.Append(this.EEPRom.DisplayName);
                    sb.Append(" : ");
                    sb.Append(this.EEPRom.Size);
                    sb.Append(" Words");
                } else {
                    sb.Append("\n");
                    sb.Append(this.EEPRom.DisplayName);
                    sb.Append(" : ");
                    sb.Append(this.EEPRom.Size * 2);
                    sb.Append(" Bytes");
                }
            }

            // A null ExtraMessage adds no trailing line.
            if (this.ExtraMessage != null) {
                sb.Append("\n");
                sb.Append(this.ExtraMessage);
            }

            return sb.ToString();
        }

        /// <summary>
        /// DefaultValue 1 means erased cells read as all ones at the instruction width: width 14
        /// gives 0x3FFF, width 12 gives 0xFFF. Widths of 16 or more give only 0xFF, and any other
        /// DefaultValue gives 0.
        /// </summary>
        public int GetChipDefaultData() {
            if (this.DefaultValue == 1) {
                if (this.InstructionWidth < 16) {
                    return (1 << this.InstructionWidth) - 1;
                } else {
                    return 0xff;
                }
            } else
                return 0;
        }

        /// <summary>
        /// Upper byte of the same default: width 14 gives 0x3F, width 8 or less gives 0, and widths
        /// of 16 or more give 0xFF.
        /// </summary>
        public int GetHighByte() {
            if (this.DefaultValue == 1) {
                if (this.InstructionWidth < 16) {
                    return ((1 << this.InstructionWidth) - 1) >> 8;
                } else {
                    return 0xff;
                }
            } else
                return 0;
        }
        #endregion
    }
}
