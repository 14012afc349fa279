using System.Collections.Generic;

namespace BootISP
{
    /// <summary>
    /// A flash bank holds a start address, a size and its pages, together with a CRC and a flag for
    /// whether that CRC is valid.
    /// </summary>
    public class Bank
    {
        public string Name { set; get; }
        public int Index { set; get; }
        public List<Page> Pages { set; get; }

        /// <summary>
        /// 起始地址
        /// </summary>
        public uint Address { set; get; }

        /// <summary>
        /// 长度
        /// </summary>
        public int Size { set; get; }

        /// <summary>
        /// 校验值
        /// </summary>
        public uint CRC { set; get; }

        /// <summary>
        /// CRC是否有效
        /// </summary>
        public bool VaildCRC { set; get; }
    }
}
