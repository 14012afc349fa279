/*
 * Builds a row for choosing a page range: a start-page and an end-page drop-down of whole numbers
 * and a drop-down of range items. Each range item is wrapped in a spare ComboBox object that
 * carries only its caption in Text and the PageItem in Tag; DisplayMember "Text" makes the caption
 * show. A change in any of the three drop-downs reports the chosen item with start and end as
 * uint, once both pages are set. Select(string) sets all three from one string with every handler
 * detached, so loading is not reported.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BootISP
{
    public class RangeItemPanel : FlowLayoutPanel
    {
        /// <summary>
        /// 定义当翻页项值发生变化时的委托
        /// </summary>
        /// <param name="selected">选中的页</param>
        /// <param name="start">开始页</param>
        /// <param name="end">结束页</param>
        public delegate void RangeItemValueChanged(PageOperationInfo.PageItem selected, uint start, uint end);
        /// <summary>
        /// 翻页项值发生变化时的委托
        /// </summary>
        private RangeItemValueChanged range_item_changed = null;

        PageOperationInfo operation_info = null;

        /// <summary>
        /// Their Items are boxed ints, so the handlers cast SelectedItem back with (int) before
        /// widening to uint.
        /// </summary>
        ComboBox start_cb;
        ComboBox end_cb;
        ComboBox choose_item;

        public RangeItemPanel(PageOperationInfo operation)
        {
            this.operation_info = operation;
            item_dict = new Dictionary<PageOperationInfo.PageItem, ComboBox>();
            InitializeComponent();
        }

        /// <summary>
        /// Page lists run from 0 up to and including StartMax and EndMax; StartMax 3 gives 0, 1, 2,
        /// 3.
        /// </summary>
        private void InitializeComponent()
        {
            Label start_label = new Label();
            start_label.Text = "StartPageLabel";
            start_label.Margin = new Padding(10, 3, 3, 3);
            this.Controls.Add(start_label);

            start_cb = new ComboBox();
            start_cb.Width = 50;
            start_cb.Margin = new Padding(2, 3, 5, 3);

            for (int i = 0; i <= operation_info.OperationRange.StartMax; i++)
            {
                start_cb.Items.Add(i);
            }
            start_cb.SelectedIndexChanged += StartComboBoxSelectChanged;

            this.Controls.Add(start_cb);

            Label end_label = new Label();
            end_label.Text = "EndPageLabel";
            end_label.Margin = new Padding(10, 3, 3, 3);
            this.Controls.Add(end_label);

            end_cb = new ComboBox();
            end_cb.Width = 50;
            end_cb.Margin = new Padding(2, 3, 5, 3);
            for (int i = 0; i <= operation_info.OperationRange.EndMax; i++)
            {
                end_cb.Items.Add(i);
            }
            end_cb.SelectedIndexChanged += EndComboBoxSelectChanged;

            this.Controls.Add(end_cb);

            choose_item = new ComboBox();
            choose_item.Width = 125;
            choose_item.Margin = new Padding(30, 3, 10, 3);
            choose_item.DisplayMember = "Text";
            foreach (PageOperationInfo.PageItem child in operation_info.OperationRange.Items)
            {
                PageOperationInfo.ShowItem show = operation_info.GetShowItemByID(child.ID);
                ComboBox cb = new ComboBox();
                cb.Text = show.Text;
                cb.Tag = child;

                choose_item.Items.Add(cb);
                item_dict.Add(child, cb);
            }
            choose_item.SelectedIndexChanged += ComboBoxSelectChanged;

            this.Controls.Add(this.choose_item);
        }

        /// <summary>
        /// 设置翻页项值改变后的委托
        /// </summary>
        /// <param name="target">值改变后调用的委托</param>
        public void SetRangeItemChangedDelegate(RangeItemValueChanged target)
        {
            // Holds a single target; a later call replaces it.
            range_item_changed = target;
        }

        /// <summary>
        /// Maps each PageItem to its wrapper object so that Select can set SelectedItem to the same
        /// instance held in Items.
        /// </summary>
        private Dictionary<PageOperationInfo.PageItem, ComboBox> item_dict;

        public void Select(string str)
        {
            if (choose_item != null)
            {
                choose_item.SelectedIndexChanged -= ComboBoxSelectChanged;
            }
            if (start_cb != null)
            {
                start_cb.SelectedIndexChanged -= StartComboBoxSelectChanged;
            }
            if (end_cb != null)
            {
                end_cb.SelectedIndexChanged -= EndComboBoxSelectChanged;
            }

            // Start and end come from the string through OperationRange, while the handlers are
            // detached.
            start_cb.SelectedItem = operation_info.OperationRange.GetStartItemByString(str);
            end_cb.SelectedItem = operation_info.OperationRange.GetEndItemByString(str);

            // When the string matches no range item, the item selection is left as it was.
            PageOperationInfo.PageItem selected_item = operation_info.OperationRange.GetSelectedItem(str);
            if (selected_item != null)
            {
                choose_item.SelectedItem = item_dict[selected_item];
            }
            if (choose_item != null)
            {
                choose_item.SelectedIndexChanged += ComboBoxSelectChanged;
            }
            if (start_cb != null)
            {
                start_cb.SelectedIndexChanged += StartComboBoxSelectChanged;
            }
            if (end_cb != null)
            {
                end_cb.SelectedIndexChanged += EndComboBoxSelectChanged;
            }
        }

        private void StartComboBoxSelectChanged(object sender, EventArgs e)
        {
            // Nothing is reported until both a start and an end page are picked.
            if (start_cb.SelectedItem == null || end_cb.SelectedItem == null)
            {
                return;
            }
            int start_value = (int)start_cb.SelectedItem;
            int end_value = (int)end_cb.SelectedItem;
            // The null-conditional passes null as the item when no range item is chosen yet; page
            // numbers go through int to uint.
            this.Invoke(range_item_changed, (choose_item.SelectedItem as ComboBox)?.Tag, (uint)start_value, (uint)end_value);
        }

        private void EndComboBoxSelectChanged(object sender, EventArgs e)
        {
            if (start_cb.SelectedItem == null || end_cb.SelectedItem == null)
            {
                return;
            }
            int start_value = (int)start_cb.SelectedItem;
            int end_value = (int)end_cb.SelectedItem;
            // Reports the same three values as the start handler, so changing either end of the
            // range gives the same callback.
            this.Invoke(range_item_changed, (choose_item.SelectedItem as ComboBox)?.Tag, (uint)start_value, (uint)end_value);
        }

        private void ComboBoxSelectChanged(object sender, EventArgs e)
        {
            if (start_cb.SelectedItem == null || end_cb.SelectedItem == null)
            {
                return;
            }
            // The PageItem comes back from the wrapper's Tag; the item is reported together with
            // the current start and end pages.
            PageOperationInfo.PageItem selected = (choose_item.SelectedItem as ComboBox).Tag as PageOperationInfo.PageItem;
            this.Invoke(range_item_changed, selected, (uint)(int)start_cb.SelectedItem, (uint)(int)end_cb.SelectedItem);
        }
    }
}
