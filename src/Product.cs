/*
 * Describes one chip model for the bootloader tool: its command bytes, reset registers, ID
 * addresses, checksum type, and its memory layout as Banks, main Flashs pages and information
 * Infos pages. The constructor leaves the page lists null and creates empty Commands and Reset
 * dictionaries. The Flashs and Infos lists must be assigned before IsFlashOverlapping or AddFlash
 * are called. InitData resets every page buffer, and IsFlashOverlapping checks the Flashs and
 * Infos address ranges against each other. AddFlash keeps Flashs ordered by page Index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BootISP {
    /// <summary>
    /// 型号
    /// </summary>
    public class Product {
/// <summary>
        /// Flash备份
        /// </summary>
        public List<Page> FlashsCopy;
        public int startPage;
        public int endPage;
        public int startIndex;
        public int endIndex;
        public int pageSize;
        public uint StartPageAddress;
        /// <summary>
        /// 芯片族
        /// </summary>
        public string Family {set;get;}
        /// <summary>
        /// 芯片型号
        /// </summary>
        public string Name {set;get;}
        /// <summary>
        /// 工作模式配置
        /// <para>0：默认逻辑</para> 
        /// <para>1：PC13/14</para>
        /// <para>2：PC13/14/15</para>
        /// <para>3：PC13/14/15</para>
        /// </summary>
        public int Config {set;get;}
        /// <summary>
        /// 是否支持XISP
        /// </summary>
        public int ExternalFlash { set; get; }
        /// <summary>
        /// 芯片复位
        /// </summary>
        public Dictionary<uint, uint> Reset { set; get; }
        public bool EnableInformation { set; get; }
        /// <summary>
        /// Go 0x21 命令
        /// </summary>
        public int Go_App { set; get; }
        /// <summary>
        /// Go 0x22 命令
        /// </summary>
        public int Go_Bootloader { set; get; }
        public int Get_CUSUM32 { set; get; }
        /// <summary>
        /// 如果芯片的gopc必须向下取整，使用本字段
        /// </summary>
        public uint GO_ADDR_DIV2 { set; get; }
        /// <summary>
        /// BootRom年月日
        /// </summary>
        public uint BootRom_ID { set; get; }
        /// <summary>
        /// BootRom年月日的地址
        /// </summary>
        public uint BootRom_ID_Address { set; get; }
        /// <summary>
        /// ChipID
        /// </summary>
        public uint Chip_ID { set; get; }
        /// <summary>
        /// ChipID地址
        /// </summary>
        public uint Chip_ID_Address { set; get; }
        /// <summary>
        /// 通讯数据包大小
        /// </summary>
        public int PacketSize { set; get; }
        /// <summary>
        /// 校验函数类型
        /// </summary>
        public ChecksumHelper.ChecksumType CheckType { set; get; }
        /// <summary>
        /// 命令集
        /// </summary>
        public Dictionary<BootCommandDefine, byte> Commands { set; get; }
        /// <summary>
        /// 忽略Hex字段
        /// </summary>
        public bool IgnoreHex { set; get; }
        public List<Bank> Banks { set; get; }
        /// <summary>
        /// 信息Flash(选项字节RDP也算)
        /// </summary>
        public List<Page> Flashs { set; get; }
        /// <summary>
        /// 信息Flash
        /// </summary>
        public List<Page> Infos { set; get; }
        public Page RDPPage { set; get; }
        public Page CPROPPage { set; get; }

        /// <summary>
        /// 软复位失败：
        /// 1、软复位成功，跳app区，能读取到0x57 57或0x57 5A，芯片连接正常，
        /// 2、软复位失败，检测到芯片的bootloog的命令集为最长命令集，则不需要重新连接，而要重新下载bootloader
        /// 3、如果软复位失败，检测到命令集为最短命令集，则弹出对话框提示：是否再试一次，无法连接则提醒要更换上位机波特率,整个app下载就失败了
        /// </summary>
        public int SoftwareReset { set; get; }
        /// <summary>
        /// 区分gw32f437和gw32f437l， 0 为437l,  1 为437i,  4 为451x
        /// </summary>
        public int SoftwareResetDefine { set; get; }
        /// <summary>
        /// 读保护等级2时，执行擦除所有FLASH，为true，不执行擦除全部FLASH，为false;
        /// </summary>
        public bool Erase_All { set; get; }
        /// <summary>
        /// 最后一块flash如果是f103_smallflash最后4K，ERASE_SECOND 为ture，其他情况为false；
        /// </summary>
        public bool ERASE_SECOND { set; get; }

        /// <summary>
        /// True only when two or more banks are defined; a null list or a single bank counts as no
        /// bank support.
        /// </summary>
        public bool SupportBanks
        {
            get
            {
                if (this.Banks != null && this.Banks.Count>1)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Product()
        {
            // The page lists start null, so InitData skips them until a loader assigns them.
            Banks = null;
            Flashs = null;
            Infos = null;
            // Commands and Reset start empty rather than null, so lookups and additions work
            // without a null check.
            this.Commands = new Dictionary<BootCommandDefine, byte>();
            this.Reset = new Dictionary<uint, uint>();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            // Passes every Data buffer of Flashs, then of Infos, to Utils.InitFF; a list that is
            // still null is skipped.
            if (this.Flashs != null)
            {
                foreach (Page page in this.Flashs)
                {
                    Utils.InitFF(page.Data);
                }
            }
            if (this.Infos != null)
            {
                foreach (Page page in this.Infos)
                {
                    Utils.InitFF(page.Data);
                }
            }
        }

        /// <summary>
        /// Flash或信息Flash地址是否有交叉
        /// </summary>
        /// <returns></returns>
        public bool IsFlashOverlapping()
        {
            // Sorted list of disjoint inclusive address ranges seen so far, shared by the Flashs
            // and Infos passes.
            List<Tuple<uint, uint>> Tuples = new List<Tuple<uint, uint>>();
            foreach (Page f in Flashs)
            {
                // Inclusive last address, e.g. Address 0x1000 with Size 0x400 gives end 0x13FF.
                uint end = f.Address + (uint)f.Size - 1;
                if (Tuples.Count == 0)
                {
                    Tuples.Add(new Tuple<uint, uint>(f.Address, end));
                    continue;
                }
                // Walks the sorted ranges: ending before range t means it fits in front of it,
                // starting after range t means the walk moves on, and anything else means the two
                // ranges intersect.
                for (int t = 0; t < Tuples.Count; t++)
                {
                    if (end < Tuples[t].Item1)
                    {
                        // Inserting at t keeps Tuples in ascending address order for the next
                        // page.
                        Tuples.Insert(t, new Tuple<uint, uint>(f.Address, end));
                        break;
                    }
                    else if (f.Address > Tuples[t].Item2)
                    {
                        // Past the last range, so the page is appended. With [0x1000,0x13FF]
                        // stored, a page 0x1400..0x17FF lands here; ranges that only touch are not
                        // an overlap.
                        if (t == Tuples.Count - 1)
                        {
                            Tuples.Add(new Tuple<uint, uint>(f.Address, end));
                            break;
                        }
                        continue;
                    }
                    else
                    {
                        // Example: with [0x1000,0x13FF] stored, a page 0x1200..0x12FF is neither
                        // before nor after it, so the method returns true.
                        return true;
                    }
                }
            }
            // Info pages go into the same list, so each is checked against every flash page and
            // against the other info pages.
            foreach (Page f in Infos)
            {
                uint end = f.Address + (uint)f.Size - 1;
                if (Tuples.Count == 0)
                {
                    Tuples.Add(new Tuple<uint, uint>(f.Address, end));
                    continue;
                }
                for (int t = 0; t < Tuples.Count; t++)
                {
                    if (end < Tuples[t].Item1)
                    {
                        Tuples.Insert(t, new Tuple<uint, uint>(f.Address, end));
                        break;
                    }
                    else if (f.Address > Tuples[t].Item2)
                    {
                        if (t == Tuples.Count - 1)
                        {
                            Tuples.Add(new Tuple<uint, uint>(f.Address, end));
                            break;
                        }
                        continue;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 添加FLASH在做升序排列
        /// </summary>
        /// <param name="page"></param>
        public void AddFlash(Page page)
        {
            // Inserts before the first page with a larger Index; a page whose Index equals an
            // existing one goes after it, and one with the largest Index is appended at the end.
            for (int i = 0; i < Flashs.Count; i++ )
            {
                if (Flashs[i].Index > page.Index)
                {
                    Flashs.Insert(i, page);
                    return;
                }
            }
            Flashs.Add(page); 
        }
    }
}
