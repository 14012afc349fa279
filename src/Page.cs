namespace BootISP
{
    /// <summary>
    /// flash页
    /// </summary>
    public class Page
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// 编号
        /// </summary>
        public int Index { set; get; }

        /// <summary>
        /// 起始地址
        /// </summary>
        public uint Address { set; get; }

        /// <summary>
        /// 长度
        /// </summary>
        public int Size { set; get; }

        /// <summary>
        /// 数据
        /// </summary>
        public byte[] Data { set; get; }

        /// <summary>
        /// 属性
        /// </summary>
        public PageAttribute Attribute { set; get; }

        /// <summary>
        /// This delegates to Utils.IsEmpty on Data, so what counts as empty is decided there.
        /// Product.InitData fills Data through Utils.InitFF.
        /// </summary>
        public bool IsEmpty()
        {
            return Utils.IsEmpty(this.Data);
        }

    }
}
