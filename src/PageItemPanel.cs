/*
 * Builds one row with a page-name label and a drop-down listing that page's items, each shown by
 * the caption that the operation info gives for its ID. item_dict keeps each PageItem with its
 * caption, and selections are turned back into items by matching caption text. Select(string)
 * chooses the item a string describes without reporting it; it is also what first attaches the
 * change handler, so the delegate set through SetPageItemChangedDelegate hears nothing until
 * Select(string) has run once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BootISP
{
    /// <summary>
    /// 翻页项面板，通过读取翻页项配置结构动态生成控件
    /// </summary>
    public class PageItemPanel : FlowLayoutPanel
    {
        /// <summary>
        /// 定义当翻页项值发生变化时的委托
        /// </summary>
        /// <param name="selected">选中的页</param>
        public delegate void PageItemValueChanged(PageOperationInfo.PageItem selected);
        /// <summary>
        /// 翻页项值发生变化时的委托
        /// </summary>
        private PageItemValueChanged page_item_changed = null;

        /// <summary>
        /// 翻页信息
        /// </summary>         
        private PageOperationInfo operation_info = null;

        /// <summary>
        /// 页信息
        /// </summary>
        PageOperationInfo.Page page_info = null;
        
        /// <summary>
        /// 配置项名称标签
        /// </summary>
        private Label title_label = null;

        /// <summary>
        /// 选择类配置项的下拉框选择控件
        /// </summary>
        private ComboBox choose_item = null;

        /// <summary>
        /// 翻页项面板构造函数
        /// </summary>
        /// <param name="operation">翻页信息</param>
        /// <param name="page">页信息</param>
        public PageItemPanel(PageOperationInfo operation,PageOperationInfo.Page page)
        {
            this.operation_info = operation;
            this.page_info = page;

            // Must exist before InitializeComponent fills it; a PageItem that appears twice in
            // page_info.Items makes Add throw.
            item_dict = new Dictionary<PageOperationInfo.PageItem, string>();
            InitializeComponent();
        }

        /// <summary>
        /// 初始化翻页项面板
        /// </summary>
        private void InitializeComponent()
        {
            this.Size = new System.Drawing.Size(250, 25);

            //定义配置项名称标签
            title_label = new Label();
            title_label.Text = page_info.Name;
            title_label.Width = 50;
            title_label.Margin = new Padding(0, 3, 5, 3);
            this.Controls.Add(this.title_label);

            choose_item = new ComboBox();
            choose_item.Margin = new Padding(5,3,0,3);

            //定义下拉框可选项
            foreach(PageOperationInfo.PageItem child in page_info.Items)
            {
                PageOperationInfo.ShowItem show = operation_info.GetShowItemByID(child.ID);
                ComboBox cb = new ComboBox();
                choose_item.Items.Add(show.Text);

                choose_item.DropDownStyle = ComboBoxStyle.DropDownList;
                choose_item.DropDownWidth = 175;
                choose_item.Margin = new Padding(0, 3, 5, 3);
                choose_item.Size = new System.Drawing.Size(175, 25);
                cb.Tag = child;

                item_dict.Add(child,show.Text.ToString());
            }
            this.Controls.Add(this.choose_item);
        }

        /// <summary>
        /// 设置翻页项值改变后的委托
        /// </summary>
        /// <param name="target">值改变后调用的委托</param>
        public void SetPageItemChangedDelegate(PageItemValueChanged target)
        {
            // Holds a single target; a later call replaces it.
            page_item_changed = target;
        }

        /// <summary>
        /// Map from item to caption; lookups back to an item compare caption text, so items with
        /// equal captions cannot be told apart.
        /// </summary>
        private Dictionary<PageOperationInfo.PageItem, string> item_dict;

        public void Select(string str)
        {
            if (choose_item != null)
            {
                // Detached so a selection made by the program is not reported; -= then += also
                // keeps a single subscription across repeated calls.
                choose_item.SelectedIndexChanged -= ComboBoxSelectChanged;
            }
            PageOperationInfo.PageItem selected_item = page_info.GetSelectedItem(str);
            if (selected_item != null)
            {
                // Selects by caption string, the same value that was added to Items.
                choose_item.SelectedItem = item_dict[selected_item];
            }
            if (choose_item != null)
            {
                choose_item.SelectedIndexChanged += ComboBoxSelectChanged;
            }
        }

        /// <summary>
        /// Unlike Select(string), the handler stays attached here, so once it is hooked, a change
        /// made through this method is reported.
        /// </summary>
        public void Select(int id)
        {
            PageOperationInfo.PageItem selected_item = page_info.GetItemByID(id);
            if (selected_item != null)
            {
                choose_item.SelectedItem = item_dict[selected_item];
            }
            
        }

        /// <summary>
        /// Returns -1 when nothing is selected or no caption matches; when captions repeat, the
        /// first key in dictionary order wins.
        /// </summary>
        public int GetSelectedItemID()
        {
            if (choose_item.SelectedItem == null)
                return -1;

            foreach (PageOperationInfo.PageItem item in item_dict.Keys)
            {
                if (item_dict[item] == choose_item.SelectedItem.ToString())
                {
                    return item.ID;
                }
            }
            return -1;
        }

        private void ComboBoxSelectChanged(object sender, EventArgs e)
        {
            // Every item whose caption matches the selection is reported, so equal captions cause
            // several callbacks.
            foreach(PageOperationInfo.PageItem item in item_dict.Keys)
            {
                if (item_dict[item] == choose_item.SelectedItem.ToString())
                {
                    this.Invoke(page_item_changed, item);
                }
            }
        }       
    }
}
