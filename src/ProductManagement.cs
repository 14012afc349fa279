/*
 * Loads the products from Configure\product.xml under the program folder when a ProductManagement
 * is built and exposes them as Products. ReadProducts walks each product element, ReadProduct
 * turns its attributes and its command, reset, flash, info and bank children into a Product, and
 * ReadPage builds each page. Once all children are read, each bank gets the flash pages lying
 * wholly inside it. Products whose flash and info areas overlap, as Product.IsFlashOverlapping
 * judges, are left out, and parse errors propagate out of the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace BootISP
{
    /// <summary>
    /// 读取程序目录下Configure\product.xml中的所有型号
    /// </summary>
    public class ProductManagement
    {
        /// <summary>
        /// Resolved against the program folder, not the working directory; a missing file makes the
        /// constructor throw when the reader is created.
        /// </summary>
        private String product_path = Path.Combine(Application.StartupPath, "Configure\\product.xml");

        public List<Product> Products { get; private set; }

        public ProductManagement()
        {
            ReadProducts();
        }

        /// <summary>
        /// Flash与信息Flash地址有交叉的型号不载入
        /// </summary>
        private void ReadProducts()
        {
            Products = new List<Product>();
            XmlReader reader = XmlReader.Create(product_path);
            // The finally block closes the reader also when reading a product throws, so the file
            // is not left open.
            try
            {
                while (reader.ReadToFollowing("product"))
                {
                    Product product = ReadProduct(reader);
                    if (!product.IsFlashOverlapping())
                    {
                        Products.Add(product);
                    }
                }
            }
            finally
            {
                reader.Close();
            }
        }

        private Product ReadProduct(XmlReader reader)
        {
            Product product = new Product();
            product.Name = reader.GetAttribute("name");
            product.Family = reader.GetAttribute("family");
            // packetsize, pagesize and checktype are required: int.Parse and Enum.Parse throw on a
            // missing attribute, and checktype must spell an enum name exactly.
            product.PacketSize = int.Parse(reader.GetAttribute("packetsize"));
            product.CheckType = (ChecksumHelper.ChecksumType)Enum.Parse(typeof(ChecksumHelper.ChecksumType), reader.GetAttribute("checktype"));
            product.pageSize = int.Parse(reader.GetAttribute("pagesize"));
            // Attributes read through Convert give 0 when absent instead of throwing; base-16 ones
            // such as "1FFFF800" give 0x1FFFF800, the others are decimal.
            product.StartPageAddress = Convert.ToUInt32(reader.GetAttribute("startpageaddress"), 16);
            product.SoftwareReset = Convert.ToInt32(reader.GetAttribute("softwarereset"));
            product.Go_Bootloader = Convert.ToInt32(reader.GetAttribute("gobootloader"));
            product.GO_ADDR_DIV2 = Convert.ToUInt32(reader.GetAttribute("goaddrdiv2"), 16);
            product.ExternalFlash = Convert.ToInt32(reader.GetAttribute("externalflash"));
            product.IgnoreHex = reader.GetAttribute("ignorehex") == "1";
            product.Erase_All = reader.GetAttribute("eraseall") == "1";
            product.ERASE_SECOND = reader.GetAttribute("erasesecond") == "1";
            product.Flashs = new List<Page>();
            product.Infos = new List<Page>();
            product.Banks = new List<Bank>();

            XmlReader subreader = reader.ReadSubtree();
            while (subreader.Read())
            {
                if (!subreader.IsStartElement())
                {
                    continue;
                }
                switch (subreader.Name)
                {
                    case "command":
                        // Commands and Reset are set by indexer, so a repeated command name or
                        // reset address keeps the last value read.
                        product.Commands[(BootCommandDefine)Enum.Parse(typeof(BootCommandDefine), subreader.GetAttribute("name"))] =
                            Convert.ToByte(subreader.GetAttribute("value"), 16);
                        break;
                    case "reset":
                        product.Reset[Convert.ToUInt32(subreader.GetAttribute("address"), 16)] = Convert.ToUInt32(subreader.GetAttribute("value"), 16);
                        break;
                    case "flash":
                        product.AddFlash(ReadPage(subreader, PageAttribute.Flash));
                        break;
                    case "info":
                        Page info = ReadPage(subreader, PageAttribute.Info);
                        product.Infos.Add(info);
                        // An info page marked RDP or CPROP by its attribute is also kept as the
                        // product's RDP or CPROP page; a later one replaces an earlier one.
                        if (info.Attribute == PageAttribute.RDP)
                        {
                            product.RDPPage = info;
                        }
                        else if (info.Attribute == PageAttribute.CPROP)
                        {
                            product.CPROPPage = info;
                        }
                        break;
                    case "bank":
                        Bank bank = new Bank();
                        bank.Name = subreader.GetAttribute("name");
                        bank.Index = int.Parse(subreader.GetAttribute("index"));
                        bank.Address = Convert.ToUInt32(subreader.GetAttribute("address"), 16);
                        bank.Size = Convert.ToInt32(subreader.GetAttribute("size"), 16);
                        product.Banks.Add(bank);
                        break;
                }
            }
            // 每个Bank包含地址落在其中的Flash页
            foreach (Bank bank in product.Banks)
            {
                // Runs after all children are read, so banks and flash pages may come in any
                // order. uint plus int is computed as long, so ends cannot wrap: for a bank at
                // 0x08000000 of size 0x8000, a page at 0x08007C00 of size 0x400 ends at 0x08008000
                // and is included, one crossing that end is in no bank.
                bank.Pages = product.Flashs.FindAll(page => page.Address >= bank.Address && page.Address + page.Size <= bank.Address + bank.Size);
            }
            return product;
        }

        /// <summary>
        /// 地址和长度为16进制，编号为10进制
        /// </summary>
        private Page ReadPage(XmlReader reader, PageAttribute attribute)
        {
            Page page = new Page();
            page.Name = reader.GetAttribute("name");
            page.Index = int.Parse(reader.GetAttribute("index"));
            page.Address = Convert.ToUInt32(reader.GetAttribute("address"), 16);
            // Size "400" means 1024 bytes and Data is allocated at that size; a hex size of
            // 80000000 or more reads as negative, and the allocation throws.
            page.Size = Convert.ToInt32(reader.GetAttribute("size"), 16);
            page.Data = new byte[page.Size];
            string attr = reader.GetAttribute("attribute");
            page.Attribute = attr == null ? attribute : (PageAttribute)Enum.Parse(typeof(PageAttribute), attr);
            return page;
        }
    }
}
