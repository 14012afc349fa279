/*
 * A hex editor for one page of data flash at a time. SetBoot must be called before SetHexData, and
 * SetHexData before any paging, because both use boot_object and PageData. Typing an address snaps
 * it to the start of the page in PageData that holds it. GetCurrentPage loads that page into a new
 * HexData, whose rendered text fills hex_tb. The user overwrites one selected hex digit at a time:
 * hex_tb_TextChanged writes the byte back into the page array and its ASCII cell. Erase, write and
 * read go through the Boot object, and bytes read back can arrive off the UI thread through
 * SetDataText.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace BootISP
{
    public partial class DataFlashWindow : Form
    {

        /// <summary>
        /// Only the first window constructed is stored here; later instances do not replace it.
        /// </summary>
        public static DataFlashWindow dataflash = null;//用于显示数据
        public delegate void DelegateSetDataText(byte[] data);//用于委托线程设置Hex
        public DelegateSetDataText set_data_text_delegate;
        /// <summary>
        /// Kept as one delegate instance so RemoveTextChangedEvent can detach exactly what
        /// AddTextChangedEvent attached.
        /// </summary>
        EventHandler text_changed_handler = null;//用于切换读数据过程中及时取消和添加事件
        /// <summary>
        /// Replaced with a new object on every page switch, so references to an earlier page's
        /// HexData are not updated afterwards.
        /// </summary>
        HexData CurrentPageData = null;
        private Boot boot_object = null;//记录上位机实例
        /// <summary>
        /// Caret position of the one-character selection set by SelectIndex. hex_tb_TextChanged
        /// reads this rather than the control's caret, which has already moved by the time the edit
        /// event fires.
        /// </summary>
        private int SelectionStart = 0;//用于保存局部刷新的起始位置
        private int address_SelectionStart = 0;//用于保存局部刷新的起始位置
        int page = 0;
        int pagesize = 0;
        bool search_target_set = false;//用于重复查找时的判定标志
        byte to_search = 0x00;//查找目标字节
        /// <summary>
        /// Keyed by (page start address, page length in bytes); the value is that page's bytes.
        /// </summary>
        Dictionary<Tuple<UInt32, int>, byte[]> PageData = null;

        /// <summary>
        /// (start, length) of the selection SelectIndex last made, compared by hex_tb_MouseClick to
        /// decide whether to re-snap.
        /// </summary>
        Tuple<int, int> selected = new Tuple<int, int>(0, 0);//防止MouseClick事件误触发的标志信息
        Tuple<int, int> address_selected = new Tuple<int, int>(0, 0);
        /// <summary>
        /// Absolute start address of the page shown in hex_tb; address_tb_TextChanged compares
        /// against it to skip rebinding the same page.
        /// </summary>
        public UInt32 preview_address = 0;//当前预览的数据的起始地址

        public DataFlashWindow()
        {
            InitializeComponent();
            // Must run after InitializeComponent, since it subscribes to hex_tb, which is created
            // there.
            InitHanlder();
            if (dataflash == null)
            {
                dataflash = this;
            }
            set_data_text_delegate = new DelegateSetDataText(this.SetDataTextProcess);
        }

        public void SetBoot(Boot boot)
        {
            boot_object = boot;
        }

        /// <summary>
        /// Re-renders CurrentPageData from its bytes and redraws hex_tb with the caret on the first
        /// digit.
        /// </summary>
        public void SetHexFile()
        {
            CurrentPageData.ParseData();
            this.BindData(0, true);
        }

        public void SetDataText(byte[] data)
        {
            // BeginInvoke needs a window handle, so this busy-waits until the form has one; it
            // then queues SetDataTextProcess on the UI thread and returns without waiting for it.
            while (!this.IsHandleCreated)
            {

            }
            this.BeginInvoke(set_data_text_delegate, new Object[] { data });
        }

        /// <summary>
        /// Scans the pages in key order for the one whose [start, start + length) range holds
        /// address; the long cast keeps start + length from wrapping past UInt32. On a hit, the new
        /// HexData gets that page's bytes, address as its start, and the mode of the checked radio
        /// button. On a miss, it stays empty and page and pagesize keep their old values. Example:
        /// keys (0x0,0x200) and (0x200,0x200), address 0x280, gives ordinal 1 and pagesize 0x200.
        /// </summary>
        HexData GetCurrentPage(UInt32 address)
        {
            CurrentPageData = new HexData();//此处需要重新创建,以免因清空hex而导致的编辑后面板变化
            byte[] hex = null;
            int i = 0;
            foreach (Tuple<uint, int> page in PageData.Keys)
            {
                if (address >= page.Item1 && address < ((long)page.Item1 + page.Item2))
                {
                    hex = PageData[page];
                    // Both this.page and boot_object.DataFlashPage get the page's ordinal in the
                    // dictionary's key order.
                    this.page = i;
                    boot_object.DataFlashPage = i;
                    pagesize = page.Item2;
                    break;
                }
                i++;
            }

            if (hex != null)
            {
                CurrentPageData.Hex = hex;
                CurrentPageData.Size = hex.Length;
                CurrentPageData.StartAddress = address;
                if (this.one_byte.Checked)
                {
                    CurrentPageData.EditorMode = DisplayMode.OneByte;
                }
                else if (this.two_byte.Checked)
                {
                    CurrentPageData.EditorMode = DisplayMode.TwoByte;
                }
                else
                {
                    CurrentPageData.EditorMode = DisplayMode.FourByte;
                }
            }
            return CurrentPageData;
        }

        /// <summary>
        /// Loads the start page once to learn its editor mode and sync the radio buttons. Writing
        /// address_tb then triggers address_tb_TextChanged, which does the actual binding.
        /// </summary>
        public void SetHexData(Dictionary<Tuple<UInt32, int>, byte[]> data)
        {
            PageData = data;
            GetCurrentPage(boot_object.Target.StartPageAddress);
            if (CurrentPageData.EditorMode == DisplayMode.OneByte)
            {
                this.one_byte.Checked = true;
            }
            else if (CurrentPageData.EditorMode == DisplayMode.TwoByte)
            {
                this.two_byte.Checked = true;
            }
            else
            {
                this.four_byte.Checked = true;
            }
            // Set after PageData, since Mono's RichTextBox raises TextChanged at once and
            // address_tb_TextChanged reads PageData; the page is bound again even when it is the
            // one shown before, since its data may have been loaded anew.
            preview_address = uint.MaxValue;
            address_tb.Text = Convert.ToString(boot_object.Target.StartPageAddress, 16);
        }

        /// <summary>
        /// TextChanged is detached while the whole text is replaced; otherwise hex_tb_TextChanged
        /// would treat the redraw as a one-digit edit. With hasfocus false, as in address preview,
        /// focus and caret stay where they are.
        /// </summary>
        void BindData(int index, bool hasfocus)
        {
            RemoveTextChangedEvent();
            hex_tb.Text = CurrentPageData.Text;

            AddTextChangedEvent();
            if (hasfocus)
            {
                SelectIndex(index, Keys.None);//及时选中需要编辑的字符,此处修改config时要慎重考虑
                hex_tb.Focus();
            }
        }

        /// <summary>
        /// 选中hex板当前字符,并在必要时进行局部跳转
        /// </summary>
        /// <param name="source">当前选中索引</param>
        /// <param name="target">选中索引，目标移动2个索引的位置</param>
        void SelectIndex(int source, Keys target)
        {
            if (source < 0)
            {
                source = 0;
                target = Keys.None;
            }
            // Each text line shows 16 bytes and is LineLength characters long, so the line and
            // column follow from plain division.
            int current_line = source / CurrentPageData.LineLength;
            int line_index = source % CurrentPageData.LineLength;
            if (line_index < 10)
            {
                line_index = 10;
            }
            else if (line_index > CurrentPageData.LineLength - 20)
            {
                line_index = CurrentPageData.LineLength - 20;
            }
            else if (hex_tb.Text[source] == ' ' || hex_tb.Text[source] == '-')//防止选中空格和中线,会导致连续输入时的漏字符问题
            {
                line_index++;
            }
            switch (target)//往不同的方向进行偏移
            {
                case Keys.Up:
                    if (current_line > 0)
                    {
                        current_line--;
                    }
                    break;
                case Keys.Down:
                    if (current_line < CurrentPageData.Size / 16 - 1)
                    {
                        current_line++;
                    }
                    break;
                case Keys.Left:
                    if (line_index == 10)
                    {
                        if (current_line > 0)
                        {
                            current_line--;
                            line_index = CurrentPageData.LineLength - 20;//是有效的换行偏移
                        }
                    }
                    else
                    {
                        // Index of the character just left of the caret; a separator there means
                        // the previous digit is two columns back.
                        int next_index = current_line * CurrentPageData.LineLength + line_index - 1;//检查空格和分隔线
                        if (hex_tb.Text[next_index] == ' ' || hex_tb.Text[next_index] == '-')
                        {
                            line_index -= 2;
                        }
                        else
                        {
                            line_index--;
                        }
                    }
                    break;
                case Keys.Right:
                    if (line_index == (CurrentPageData.LineLength - 20))
                    {
                        if (current_line < CurrentPageData.Size / 16 - 1)
                        {
                            current_line++;
                            line_index = 10;
                        }
                    }
                    else
                    {
                        int next_index = current_line * CurrentPageData.LineLength + line_index + 1;
                        if (hex_tb.Text[next_index] == ' ' || hex_tb.Text[next_index] == '-')
                        {
                            line_index += 2;
                        }
                        else
                        {
                            line_index++;
                        }
                    }
                    break;
                default:
                    break;
            }
            // Records both the selection and its start for the edit and mouse handlers that
            // follow.
            hex_tb.Select(CurrentPageData.LineLength * current_line + line_index, 1);
            selected = new Tuple<int, int>(CurrentPageData.LineLength * current_line + line_index, 1);
            SelectionStart = hex_tb.SelectionStart;
        }

        void InitHanlder()
        {
            // Only here is the handler created; every later Add/Remove reuses this same instance.
            text_changed_handler = new EventHandler(hex_tb_TextChanged);
            AddTextChangedEvent();
        }

        void AddTextChangedEvent()
        {
            hex_tb.TextChanged += text_changed_handler;
        }

        void RemoveTextChangedEvent()
        {
            hex_tb.TextChanged -= text_changed_handler;
        }

        private void erase_btn_Click(object sender, EventArgs e)
        {
            warning_lb.Visible = false;
            boot_object.EraseDataFlash();
        }

        private void write_btn_Click(object sender, EventArgs e)
        {
            warning_lb.Visible = false;
            // Programs the shown page's bytes, including every digit edit, since
            // hex_tb_TextChanged stores edits straight into CurrentPageData.Hex.
            boot_object.StartAddress = CurrentPageData.StartAddress;
            boot_object.Hex = CurrentPageData.Hex;
            boot_object.ProgramDataFlash();
        }

        /// <summary>
        /// Runs on the UI thread via set_data_text_delegate; a null array leaves the page
        /// unchanged. Otherwise the received bytes replace the page and are redrawn from the first
        /// digit.
        /// </summary>
        void SetDataTextProcess(byte[] data)
        {
            if (data != null)
            {
                CurrentPageData.Hex = data;
                RemoveTextChangedEvent();
                SetHexFile();
                AddTextChangedEvent();
            }
        }
        protected object connect_lock;
        private void read_btn_Click(object sender, EventArgs e)
        {
            connect_lock = new object();
            // Reads back the previewed page: preview_address is the page start chosen in
            // address_tb, and pagesize is its length from GetCurrentPage.
            boot_object.StartAddress = preview_address;
            boot_object.PageLength = pagesize;
            lock (connect_lock)
            {
                boot_object.ReadDataFlash();
            }
        }

        /// <summary>
        /// Keeps the caret on the same byte and nibble across a mode change. Example with a
        /// two-byte layout: a caret on the low digit of byte 2 is (byte 2, location 1). After
        /// re-rendering in one-byte mode, GetStringIndex(2) + 1 gives that byte's low digit in the
        /// new layout.
        /// </summary>
        public void SetEditMode(DisplayMode mode)
        {
            Tuple<int, int> byte_index = GetHexByteIndex(hex_tb.SelectionStart);
            int index = byte_index.Item1;
            int location = byte_index.Item2;
            CurrentPageData.EditorMode = mode;
            CurrentPageData.ParseData();
            int goback = GetStringIndex(index) + location;
            BindData(goback, true);
        }

        private void find_btn_Click(object sender, EventArgs e)
        {
            SearchWindow search_window = new SearchWindow();
            search_window.Owner = this;
            // Pre-fills the dialog with the last searched byte so a repeat search starts from it.
            if (search_target_set)//设置初始值
            {
                search_window.SetInfo(this.to_search);
            }
            if (search_window.ShowDialog() == DialogResult.OK)
            {
                to_search = search_window.Target;
                search_target_set = true;
                // true means the byte under the caret itself counts as a match on a fresh search.
                this.FindNext(true);
            }
        }

        void FindNext(bool match_current)
        {
            if (search_target_set)
            {
                if (!GotoNextTargetByte(to_search, match_current))
                {
                    MessageBox.Show(this, "查找失败");
                }
            }
        }

        /// <summary>
        /// 跳转到下一个目标字节
        /// </summary>
        /// <param name="data">目标Byte</param>
        /// <param name="match_current">是否要在当前位置上查找，是的话目标必须不大于当前位置</param>
        /// <returns></returns>
        public bool GotoNextTargetByte(Byte data, bool match_current)
        {
            // Byte indexes here are absolute addresses (page StartAddress plus offset), matching
            // GetHexByteIndex and GetStringIndex.
            int current = GetHexByteIndex(hex_tb.SelectionStart).Item1;
            int start;
            if (match_current)
            {
                start = current;
            }
            else
            {
                start = current + 1;
            }
            // Searches from start to the page end, then wraps to the span before the caret.
            // Example: page 0x1000 of size 0x200, caret on 0x1010, match_current false: first
            // 0x1011..0x11FF, then 0x1000..0x100F. The current byte is never a hit in that case.
            int index = FindNextWithinRange(start, (int)CurrentPageData.StartAddress + CurrentPageData.Size - 1, data);
            if (index == -1)
            {
                index = FindNextWithinRange((int)CurrentPageData.StartAddress, current - 1, data);
            }
            if (index != -1)
            {
                GotoByteIndex(index);
                return true;
            }
            else
            {
                return false;
            }
        }

        public void GotoByteIndex(int index)
        {
            // GetStringIndex yields the high digit of the byte, so the caret lands on the byte's
            // first digit.
            int string_index = GetStringIndex(index);
            SelectIndex(string_index, Keys.None);
            hex_tb.Focus();
        }

        /// <summary>
        /// Inclusive range of absolute addresses; each is turned into an array offset by
        /// subtracting StartAddress. Returns -1 if no byte matches, including when end &lt; start.
        /// </summary>
        int FindNextWithinRange(int start, int end, Byte data)
        {
            int index = -1;
            for (int i = start; i <= end; i++)
            {
                if (CurrentPageData.Hex[i - (int)CurrentPageData.StartAddress] == data)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Unlike the find button, starts after the current byte, so repeated clicks walk through
        /// the matches.
        /// </summary>
        private void next_btn_Click(object sender, EventArgs e)
        {
            this.FindNext(false);
        }

        private void local_btn_Click(object sender, EventArgs e)
        {
            GotoWindow goto_window = new GotoWindow();
            goto_window.Owner = this;
            goto_window.SetInfo(CurrentPageData, CurrentPageData.EditorMode);
            if (goto_window.ShowDialog() == DialogResult.OK)
            {
                int index = goto_window.Target;
                //由于设置偏移值时只算快 偏移值/编辑模式,因此跳转时需要在此时即时加上,这样移动方式才能正确
                if (CurrentPageData.EditorMode == DisplayMode.TwoByte)
                {
                    // Worked example: a dialog target of 5 becomes byte index 11.
                    index = index*2+1;
                }
                this.GotoByteIndex(index);
            }
        }

        private void fill_btn_Click(object sender, EventArgs e)
        {
            FillWindow fill_window = new FillWindow();
            fill_window.Owner = this;
            // The dialog is given CurrentPageData itself, so on OK only a re-render is needed to
            // show the filled bytes.
            fill_window.SetInfo(CurrentPageData);
            if (fill_window.ShowDialog() == DialogResult.OK)
            {
                SetHexFile();
            }
        }

        private void random_btn_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "是否以随机数填充？","", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.SetRandomData();
            }
        }

        public void SetRandomData()
        {
            CurrentPageData.InitRandom();
            BindData(0, true);
        }

        /// <summary>
        /// 响应单元格编辑
        /// </summary>
        private void hex_tb_TextChanged(object sender, EventArgs e)//hex区域是有效的编辑区域，因此可以在此进行验证
        {
            // Typing replaces the single selected digit, so the text keeps its length and the
            // saved SelectionStart is the edited position. Example: with (int)EditorMode 2, column
            // 17 is offset 7, unit 1 (char_add 5), byte_offset 2. byte_basic_index = 2-1-1+2 = 2,
            // so the digit belongs to byte 2 of the line. Within a unit the first two digits are
            // the unit's highest-indexed byte.
            int total_index = SelectionStart;//总索引包括换行，因为便于计算，因此先转换到文本框的相对索引
            int current_line = total_index / CurrentPageData.LineLength;
            int line_index = total_index % CurrentPageData.LineLength;
            line_index -= 10;//得到相对位置
            int char_add = ((int)CurrentPageData.EditorMode * 2 + 1);
            int current_unit = line_index / char_add;//当前进制单元块索引
            int byte_offset = (line_index % char_add);
            int byte_basic_index = (int)CurrentPageData.EditorMode - 1 - (byte_offset / 2) + current_unit * ((int)CurrentPageData.EditorMode);//当前进制数的初始数组索引
            int current_byte_index = current_line * 16 + byte_basic_index;//是当前进制数据在hex数组中的索引
            // The byte's two digits are re-read together: an even byte_offset is the high digit at
            // the caret, an odd one the low digit just before it.
            string change = hex_tb.Text.Substring(byte_offset % 2 == 0 ? total_index : total_index - 1, 2);//两位都要获取
            Byte hex = Convert.ToByte(change, 16);
            int ascii_index = CurrentPageData.LineLength * (current_line + 1) - (17 - byte_basic_index);
            RemoveTextChangedEvent();//改变后的字符需要移动光标,因此需要去掉TextChanged事件，转换完成后再添加
            StringBuilder sb = new StringBuilder(hex_tb.Text);
            char ascii = HexHelper.GetASCII(hex);
            sb[ascii_index] = ascii;
            // Rewriting the whole text would re-enter this handler, hence the detach around it.
            hex_tb.Text = sb.ToString();
            AddTextChangedEvent();
            //光标移动到字符串的下一个位置
            SelectIndex(total_index, Keys.Right);
            // current_byte_index is relative to the page array (StartAddress is not added), unlike
            // GetHexByteIndex.
            CurrentPageData.Hex[current_byte_index] = hex;
        }

        /// <summary>
        /// Same column arithmetic as hex_tb_TextChanged. It returns the absolute byte address under
        /// a text index plus 0 for the high digit or 1 for the low one.
        /// </summary>
        Tuple<int, int> GetHexByteIndex(int index)
        {
            int current_line = index / CurrentPageData.LineLength;
            int line_index = index % CurrentPageData.LineLength;
            line_index -= 10;//得到相对位置
            int char_add = ((int)CurrentPageData.EditorMode * 2 + 1);
            int current_unit = line_index / char_add;//当前进制单元块索引
            int byte_offset = (line_index % char_add);
            int byte_basic_index = (int)CurrentPageData.EditorMode - 1 - (byte_offset / 2) + current_unit * ((int)CurrentPageData.EditorMode);//当前进制数的初始数组索引
            int current_byte_index = current_line * 16 + byte_basic_index+(int)CurrentPageData.StartAddress;//是当前进制数据在file中的索引
            int byte_location = byte_offset % 2;
            return new Tuple<int, int>(current_byte_index,byte_location);
        }

        /// <summary>
        /// Inverse of GetHexByteIndex for the high digit: base_cell bytes per unit, each unit
        /// 2*base_cell digits plus one separator. Example, two-byte layout, byte offset 2: unit 1,
        /// position 0 in it, index = line*LineLength + 10 + 5 + (2-1-0)*2 = 17.
        /// </summary>
        int GetStringIndex(int index)
        {
            int offset = index - (int)CurrentPageData.StartAddress;//偏移得到页内的确切偏移，以便计算
            int cell_index = offset%16;
            int line = offset / 16;//得到当前字节所处的行
            int base_cell = ((int)CurrentPageData.EditorMode);
            int current_unit = cell_index%base_cell;//得到此字节属于第几个单元
            int line_index = cell_index / base_cell;//得到当前字节在此行的第几个单元
            int basic_index = line * CurrentPageData.LineLength + 10 + (((int)CurrentPageData.EditorMode * 2 + 1) * line_index) + ((int)CurrentPageData.EditorMode - 1 - current_unit) * 2;//计算出与此Byte对应的起始偏移坐标
            return basic_index;
        }

        

        private void one_byte_Click(object sender, EventArgs e)
        {
            DisplayMode mode = DisplayMode.OneByte;
            this.SetEditMode(mode);
        }

        private void two_byte_Click(object sender, EventArgs e)
        {
            DisplayMode mode = DisplayMode.TwoByte;
            this.SetEditMode(mode);
        }

        private void four_byte_Click(object sender, EventArgs e)
        {
            DisplayMode mode = DisplayMode.FourByte;
            this.SetEditMode(mode);
        }

        private void hex_tb_MouseClick(object sender, MouseEventArgs e)
        {
            // Re-snaps whenever the click leaves a selection that does not match the recorded one,
            // so a click cannot leave the caret on a separator, the address prefix or the ASCII
            // column.
            if (hex_tb.SelectionStart - 1 != selected.Item1 || hex_tb.SelectionLength != selected.Item2)
            {
                SelectIndex(hex_tb.SelectionStart, Keys.None);
            }
        }

        private void hex_tb_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys that would insert, delete or jump are swallowed so the fixed column layout the
            // index math depends on never changes.
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Back || e.KeyCode == Keys.Next || e.KeyCode == Keys.Prior || e.KeyCode == Keys.Scroll || e.KeyCode == Keys.Delete || e.KeyCode == Keys.Home || e.KeyCode == Keys.End)//屏蔽空格,和排除返回键
            {
                e.Handled = true;
            }
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)//方向的实现的动作由选中决定
            {
                // Arrow movement is done entirely by SelectIndex, which skips separators and wraps
                // lines; the control's default handling is suppressed.
                SelectIndex(hex_tb.SelectionStart, e.KeyCode);
                e.Handled = true;
            }
        }

        private void hex_tb_SelectionChanged(object sender, EventArgs e)
        {
            //打开hex文件时光标直接选中了80个字符,但是不会触发选中事件
            if (hex_tb.SelectionLength != 1 && hex_tb.SelectionLength != 0)
            {
                // Any multi-character selection, such as a mouse drag, is collapsed back to one
                // digit.
                SelectIndex(hex_tb.SelectionStart, Keys.None);
            }
        }

        /// <summary>
        /// 选中hex板当前字符,并在必要时进行局部跳转
        /// </summary>
        /// <param name="source">当前选中索引</param>
        /// <param name="target">选中索引，目标移动2个索引的位置</param>
        void TextBoxSelectIndex(int source, Keys target)
        {
            if (source < 0)
            {
                source = 0;
            }
            // Only the 8 address digits, indexes 0 to 7, can be selected. With Right, the caret
            // advances one digit after an edit and stays on the last digit at the end.
            if (target == Keys.Right)
            {
                source++;
            }
            if (source > 7)
            {
                source = 7;
            }
            address_tb.Select(source, 1);
            address_selected = new Tuple<int, int>(source, 1);
            // Saved for address_tb_TextChanged, which advances the caret from here after each
            // edit.
            address_SelectionStart = address_tb.SelectionStart;
        }

        private void address_tb_TextChanged(object sender, EventArgs e)
        {
            bool full = true;
            UInt32 address;
            // An empty box or more than 32 bits of digits is in no page either.
            if (UInt32.TryParse(address_tb.Text, System.Globalization.NumberStyles.HexNumber, null, out address))
            {
                foreach (Tuple<uint, int> page in PageData.Keys)
                {
                    // Any address inside a page is replaced by that page's start, padded to 8
                    // digits. Example: page (0x1000, 0x200) and input 00001180 becomes 00001000.
                    // The rewrite raises this handler again, and the preview_address check stops
                    // the same page being bound twice.
                    if (address >= page.Item1 && address < ((long)page.Item1 + page.Item2))
                    {
                        address = page.Item1;
                        address_tb.Text = Convert.ToString(address, 16).PadLeft(8, '0');
                        full = false;
                        break;
                    }
                }
            }
            if (full)
            {
                MessageBox.Show(this, "地址溢出", "错误",MessageBoxButtons.OK);
                // On a miss the box is reset and the shown page is left as it was.
                address_tb.Text = "00000000";
            }
            else
            {
                if (address != preview_address)
                {
                    GetCurrentPage(address);
                    CurrentPageData.ParseData();
                    // Binds without focus so typing can continue in the address box.
                    BindData(0, false);
                    preview_address = address;
                }
                TextBoxSelectIndex(address_SelectionStart, Keys.Right);
            }
        }

        private void address_tb_SelectionChanged(object sender, EventArgs e)
        {
            if (address_tb.SelectionLength != 1 && address_tb.SelectionLength != 0)
            {
                TextBoxSelectIndex(address_tb.SelectionStart, Keys.Right);
            }
        }

        private void address_tb_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                e.Handled = true;
            }
        }

        private void address_tb_KeyPress(object sender, KeyPressEventArgs e)
        {
            Int16 code = 0;
            // A single hex digit parses; lowercase a–f is raised to uppercase by subtracting 32,
            // e.g. 'a' (0x61) becomes 'A' (0x41).
            if (Int16.TryParse(e.KeyChar.ToString(), System.Globalization.NumberStyles.HexNumber, null, out code))//输入合法
            {
                if (e.KeyChar >= 'a' && e.KeyChar <= 'f')
                {
                    e.KeyChar = (char)(e.KeyChar - 32);
                }
                e.Handled = false;
            }
            else if (e.KeyChar == 8)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        private void address_tb_MouseClick(object sender, MouseEventArgs e)
        {
            // Same re-snap rule as hex_tb_MouseClick, keeping the caret on one of the 8 address
            // digits.
            if (address_tb.SelectionStart - 1 != address_selected.Item1 || address_tb.SelectionLength != address_selected.Item2)
            {
                TextBoxSelectIndex(address_tb.SelectionStart, Keys.None);
            }
        }
       
    }
}
