/*
 * Builds one row of controls for a single configuration item and keeps the row and a packed word
 * string in step. The row is a name label plus either a drop-down, a four-character hex text box
 * or a pair of radio buttons, chosen by the item's type. InitValue fills the control from a word
 * with the change handlers detached, so loading is not reported. After that, user changes go to
 * the delegate set by SetConfigChangedDelegate, with the item and its new text. SetItemValueToWord
 * writes the current control value back into a word through the item's own SetValueToWord.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

namespace BootISP
{
    /// <summary>
    /// 配置项面板，通过读取配置项配置结构动态生成控件
    /// </summary>
    public class ConfigItemPanel : FlowLayoutPanel
    {
        /// <summary>
        /// 定义当配置项值发生变化时的委托
        /// </summary>
        public delegate void ConfigItemValueChanged(Config.ConfigItem config_item,string new_value);
        /// <summary>
        /// 配置项值发生变化时的委托
        /// </summary>
        private ConfigItemValueChanged config_item_changed = null;

        /// <summary>
        /// 配置项对象
        /// </summary>
        private Config.ConfigItem config_item = null;
        
        /// <summary>
        /// 配置项名称标签
        /// </summary>
        private Label title_label = null;
        /// <summary>
        /// 选择类配置项的下拉框选择控件
        /// </summary>
        private ComboBox choose_item = null;
        /// <summary>
        /// 输入类配置项的输入框控件
        /// </summary>
        private TextBox input_item = null;
        /// <summary>
        /// 单选类配置项的第一个单选控件
        /// </summary>
        private RadioButton radio_item1 = null;
        /// <summary>
        /// 单选类配置项的第二个单选控件
        /// </summary>
        private RadioButton radio_item2 = null;

        /// <summary>
        /// Label owned by the caller and shared with it; a message is shown here when typed text is
        /// rejected or clamped, and the label is hidden again when a value is accepted.
        /// </summary>
        private Label warning_label = null;

        /// <summary>
        /// 配置项面板构造函数
        /// </summary>
        /// <param name="item">配置项对象</param>
        public ConfigItemPanel(Config.ConfigItem item,Label label)
        {
            this.config_item = item;
            warning_label = label;

            // Runs last because building the controls reads config_item, which must already be
            // stored.
            InitializeComponent();
        }

        /// <summary>
        /// 初始化配置项面板
        /// </summary>
        private void InitializeComponent()
        {
            this.Size = new Size(280, 25);
            string item_description = config_item.Name + " :" + config_item.Description;

            //定义配置项名称标签
            title_label = new Label();
            title_label.Width = 80;
            title_label.Margin = new Padding(0, 3, 5, 3);
            title_label.Text = config_item.Name.Replace("_","__");
            this.Controls.Add(this.title_label);

            if (config_item.Type == Config.ConfigItem.ItemType.Choose)
            {
                //如果配置项为选择类型，则定义下拉框
                choose_item = new ComboBox();
                choose_item.DropDownStyle = ComboBoxStyle.DropDownList;
                choose_item.Margin = new Padding(0, 3, 5, 3);
                choose_item.Size = new Size(165, 25);

                //定义下拉框可选项
                choose_item.Items.AddRange((config_item as Config.ChooseItem).TextList);

                this.Controls.Add(this.choose_item);
            }
            else if (config_item.Type == Config.ConfigItem.ItemType.Enter)
            {
                title_label.Width = 100;
                //如果配置项为输入类型，则定义输入框
                input_item = new TextBox();
                input_item.Width = 105;
                input_item.Margin = new Padding(0, 3, 5, 3);
                input_item.MaxLength = 4;
                input_item.LostFocus += TextBoxLostFouce;
                this.Controls.Add(this.input_item);
            }
            else if (config_item.Type == Config.ConfigItem.ItemType.Radio)
            {
                radio_item1 = new RadioButton();
                radio_item2 = new RadioButton();

                radio_item1.Margin = new Padding(0, 0, 5, 3);
                radio_item2.Margin = new Padding(0, 0, 5, 3);
                radio_item1.Width = 50;
                radio_item2.Width = 50;
                radio_item1.Height = 20;
                radio_item2.Height = 20;

                radio_item1.Text = (config_item as Config.RadioItem).TextList[0];
                radio_item2.Text = (config_item as Config.RadioItem).TextList[1];

                this.Controls.Add(this.radio_item1);
                this.Controls.Add(this.radio_item2);
            }
        }

        /// <summary>
        /// Runs when the text box loses focus; it is attached only for Enter items, so it can read
        /// Min and Max from the item as an EnterItem.
        /// </summary>
        private void TextBoxLostFouce(object sender,EventArgs e)
        {
            // MaxLength is 4, so padding always gives four digits and an empty box reads as
            // "0000". Text that is not hex is warned about and not reported.
            string str_value = input_item.Text.PadLeft(4,'0');
            int value;
            Config.EnterItem config_item = this.config_item as Config.EnterItem;
            // HexNumber accepts bare hex digits with no prefix or sign; on failure the method
            // returns early, leaving the text as typed and not calling the delegate.
            if (!int.TryParse(str_value, NumberStyles.HexNumber, null, out value))
            {
                warning_label.Visible = true;
                warning_label.Text = string.Format("{0}不是十六进制数", this.config_item.Name).Replace("_", "__");
                return;
            }
            if (value < config_item.Min)
            {
                warning_label.Visible = true;
                warning_label.Text = string.Format("EnterItemValueError", this.config_item.Name).Replace("_","__");
                // Clamps to the minimum and rewrites it as four upper-case hex digits
                // (Convert.ToString gives lower case); e.g. with Min 0x10, typing "5" gives 0005,
                // which becomes "0010".
                str_value = Convert.ToString(config_item.Min, 16).PadLeft(4, '0').ToUpper();
            }
            else if (value > config_item.Max)
            {
                warning_label.Visible = true;
                warning_label.Text = string.Format("MS_EnterItemValueError", this.config_item.Name).Replace("_", "__");
                str_value = Convert.ToString(config_item.Max, 16).PadLeft(4, '0').ToUpper();
            }
            else
            {
                warning_label.Visible = false;
            }
            // The box always ends up holding the normalised value that is reported below.
            input_item.Text = str_value;
            // Invoke runs the delegate synchronously on the control's thread, passing the item and
            // the final four-digit text.
            this.Invoke(config_item_changed, config_item,input_item.Text);
        }

        /// <summary>
        /// 设置配置项值改变后的委托
        /// </summary>
        /// <param name="target">值改变后调用的委托</param>
        public void SetConfigChangedDelegate(ConfigItemValueChanged target)
        {
            // Holds a single target, so a later call replaces the earlier one.
            config_item_changed = target;
        }

        /// <summary>
        /// 初始化控件值
        /// </summary>
        /// <param name="word">控件值</param>
        public void InitValue(string word)
        {
            // Detaching before the value is set stops programmatic selection from being reported;
            // as -= on an absent handler does nothing, repeated calls still leave exactly one
            // subscription.
            if (choose_item != null)
            {
                choose_item.SelectedIndexChanged -= ComboBoxSelectChanged;
            }
            if (radio_item1 != null)
            {
                radio_item1.CheckedChanged -= RadioButtonSelectChanged;
                radio_item2.CheckedChanged -= RadioButtonSelectChanged;
            }
            SetWordToItemValue(word);
            if (choose_item != null)
            {
                choose_item.SelectedIndexChanged += ComboBoxSelectChanged;
            }
            if (radio_item1 != null)
            {
                radio_item1.CheckedChanged += RadioButtonSelectChanged;
                radio_item2.CheckedChanged += RadioButtonSelectChanged;
            }
        }

        /// <summary>
        /// 根据字符串设置配置项值
        /// </summary>
        /// <param name="word">配置项值的字符串</param>
        public void SetWordToItemValue(string word)
        {
            //如果是下拉框，则根据字符串选择下拉框选项
            if (config_item.Type == Config.ConfigItem.ItemType.Choose)
            {
                string value = "";
                try
                {
                    // If no TextList entry equals the extracted text, the loop selects nothing and
                    // the previous selection stays; on an exception, the error is shown and the
                    // first entry is selected.
                    config_item.GetValueFromWord(word, ref value);
                    foreach (string str in (config_item as Config.ChooseItem).TextList)
                    {
                        if (str == value)
                        {
                            choose_item.SelectedItem = str;
                            break;
                        }
                    }
                }
                catch(Exception err)
                {
                    MessageBox.Show(err.Message);
                    if (choose_item.Items.Count > 0)
                    {
                        choose_item.SelectedIndex = 0;
                    }
                }
            }
            //如果是输入框，则设置输入框内容
            else if (config_item.Type == Config.ConfigItem.ItemType.Enter)
            {
                string value = "";
                // This branch has no try block, so an exception from GetValueFromWord reaches the
                // caller.
                config_item.GetValueFromWord(word, ref value);
                input_item.Text = value;
                // Puts the caret after the loaded text.
                input_item.SelectionStart = input_item.Text.Length;
            }

            else if (config_item.Type == Config.ConfigItem.ItemType.Radio)
            {
                string value = "";
                try
                {
                    config_item.GetValueFromWord(word, ref value);
                    foreach (string str in (config_item as Config.RadioItem).TextList)
                    {
                        if (str == value)
                        {
                            // Only the first button's text is checked by name; any other matching
                            // entry checks the second button, and an error falls back to the
                            // first.
                            if (radio_item1.Text == value)
                            {
                                radio_item1.Checked = true;
                            }
                            else
                            {
                                radio_item2.Checked = true;
                            }
                            break;
                        }
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message);
                    radio_item1.Checked = true;
                }
            }
        }

        /// <summary>
        /// 设置配置项值到通讯字符串
        /// </summary>
        /// <param name="word">通讯字符串</param>
        public void SetItemValueToWord(ref string word)
        {
            //如果是下拉框，则将选中的值转换为配置项字符串值
            if (config_item.Type == Config.ConfigItem.ItemType.Choose)
            {
                // Needs an item to be selected; SelectedItem is null until one is chosen.
                string str_value = choose_item.SelectedItem.ToString();
                config_item.SetValueToWord(ref word, str_value);
            }
            //如果是输入框，则将输入框值补足后后转换为配置项字符串值
            else if (config_item.Type == Config.ConfigItem.ItemType.Enter)
            {
                // Pads the text the same way as the focus handler, so "1F" is stored as "001F".
                string str_value = input_item.Text.PadLeft(4, '0');
                config_item.SetValueToWord(ref word, str_value);
            }
            else if(config_item.Type == Config.ConfigItem.ItemType.Radio)
            {
                // When neither button is checked, the second button's text is written.
                string str_value = radio_item1.Checked ? radio_item1.Text : radio_item2.Text;
                config_item.SetValueToWord(ref word,str_value);
            }
        }

        private void ComboBoxSelectChanged(object sender, EventArgs e)
        {
            // Hooked only by InitValue, so selections made before it is first called are not
            // reported.
            string str_value = choose_item.SelectedItem.ToString();
            this.Invoke(config_item_changed, config_item, str_value);
        }

        private void RadioButtonSelectChanged(object sender, EventArgs e)
        {
            string str_value = radio_item1.Checked ? radio_item1.Text : radio_item2.Text;
            this.Invoke(config_item_changed, config_item, str_value);
        }
    }
}
