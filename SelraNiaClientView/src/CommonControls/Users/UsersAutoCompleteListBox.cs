using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Common.Logging;

namespace SelraNia.Client.View.CommonControls.Users
{
    public partial class UsersAutoCompleteListBox : UserControl
    {
        #region Control Data Propertys...
        /// <summary>
        /// Upper limit on suggestions shown. Extra matches are cut off after filtering, keeping the
        /// first ten in list order.
        /// </summary>
        private const int MAX_LIST_SIZE = 10;
        private bool _isAdded;
        private string _formerValue;

        /// <summary>
        /// Set and store the starting position of the text selected.
        /// </summary>
        public int SelectionStart { get; set; }
        /// <summary>
        /// Set and store the about-to-be inserted text.
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// Holds a reference to the usersBox that holds and use this control
        /// </summary>
        private UsersSelectBox usersBox { get; set; }
        #endregion
        #region CTOR's....
        /// <summary>
        /// CTOR's...
        /// </summary>
        public UsersAutoCompleteListBox(UsersSelectBox selectBox)
        {
            // On a null box or a missing form, the constructor returns before InitializeComponent.
            // In that case listBox1 and usersBox stay null, and no events are hooked.
            if (selectBox == null)
            {
                Log.ClientLog.Error("Auto complete could not be attached to a null control");
                return;
            }
            Form form = selectBox.FindForm();
            if (form == null)
            {
                Log.ClientLog.Error("Auto complete could not find parent form");
                return;
            }

            // The dropdown is added to the form itself, not to the users box. This lets it overlap
            // controls below the box. Its position is therefore computed in form coordinates.
            form.Controls.Add(this);
            //the new control should not be always visible unless we set it that way.
            usersBox = selectBox;
            InitializeComponent();
            Visible = false;
            RegisterEvents();
        }
        #endregion

        /// <summary>
        /// Returns the position of a certain control withing the parentForm
        /// parent indent doest mater - its references only to the FORM
        /// </summary>
        /// <param name="ctrl"> the control we want to check its current position</param>
        public Point GetPositionInForm(Control ctrl)
        {
            // Adds up parent offsets until a Form is reached. The control must therefore sit
            // inside a Form, or the loop reaches a null parent and throws.
            Point res = ctrl.Location;
            Control parent;
            //looping until we reach the parentForm of the control
            for (parent = ctrl.Parent; (parent is Form) == false; parent = parent.Parent)
            {
                res.Offset(parent.Location.X, parent.Location.Y);
            }
            return res;
        }

        #region Exeternal accessible methods
        /// <summary>
        /// Displays the autoComplete boxin the correct position
        /// </summary>
        public void ShowListBox()
        {
            Point usersBoxPosition = GetPositionInForm(usersBox);
            //once its created we set it to appear one line under the editText
            if (_isAdded == false)
            {
                BringToFront();
                Top = usersBoxPosition.Y + usersBox.Height;
                _isAdded = true;
            }
            if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                // In right-to-left cultures the right edge of the list is aligned to the caret
                // plus the buttons width, so the list opens toward the left.
                Left = usersBoxPosition.X + usersBox.GetcurrentCusrsorPosition.X + usersBox.buttonsWidth - listBox1.Width;
            }
            else
            {
                Left = usersBoxPosition.X + usersBox.GetcurrentCusrsorPosition.X;
            }
            // Tab acceptance is kept on only while the list is visible, so Tab can accept a
            // suggestion. ResetListBox turns it off again.
            usersBox.AcceptsTab = true;
            Visible = true;
        }

        /// <summary>
        /// Override isInputKey to tell the system 
        /// that tab is a valid input (default is false and will result in a FocusChange)
        /// </summary>
        /// <param name="keyData">The <see cref="T:System.Windows.Forms.Keys"/> value representing the key that was pressed.</param>
        /// <returns>
        /// false in all cases unless key was <see cref="System.Windows.Forms.Keys.Tab"/>
        /// </returns>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Tab:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Send in a true boolean when we want to enforce the update. (Ex. after deleting an entry)
        /// otherwise if the text does't change. (Ex. Arrow keys are pressed) then it does not update
        /// </summary>
        /// <param name="forceReset"></param>
        public void UpdateListBox(bool forceReset)
        {
            // Key-up fires for navigation keys as well. Comparing with the last seen text avoids
            // rebuilding the list when only the selection moved.
            if ((usersBox.Text != _formerValue) || forceReset)
            {
                //started to edit
                _formerValue = usersBox.Text;
                string word = GetWord().Trim();
                if (word.Length > 0) //is there anything to search?
                {
                    // Matching is a case-insensitive prefix match under the current UI culture,
                    // done against a snapshot array of the agent's list.
                    string[] listContent = Array.FindAll(
                        AutoCompleteAgent.Instance.AutoCompleteList.ToArray(),
                        x => x.StartsWith(word, true, Thread.CurrentThread.CurrentUICulture));
                    if (listContent.Length != 0)
                    {
                        listBox1.Items.Clear();
                        //limiting the results of search if there are too many.
                        if (listContent.Length > MAX_LIST_SIZE)
                        {
                            Array.Resize(ref listContent, MAX_LIST_SIZE);
                        }
                        Array.ForEach(listContent, x => listBox1.Items.Add(x));
                        // The first match is always preselected, so Tab or Enter always has an
                        // item to insert.
                        listBox1.SelectedIndex = 0;
                        //to get the max width of the items
                        this.Height = 5; //its gonna fit
                        this.Width = 0; //initializing

                        //Since Designer was crashing when calling this line.
                        // calling the method right after the FORM load
                        this.usersBox.Focus();

                        using (Graphics g = listBox1.CreateGraphics())
                        {
                            //this is to get the Height/Width of the list
                            //when it is set to Dock.Fill, it holds itself, and not the control we paint it on
                            for (int index = 0; index < listBox1.Items.Count; ++index)
                            {
                                this.Height += listBox1.GetItemHeight(index);
                                //+_ there is a scroll bar - it needs extra width.
                                int width = (int)g.MeasureString(listBox1.Items[index] + "_", listBox1.Font).Width;
                                this.Width = (this.Width < width) ? width : this.Width;
                            }
                            // Fill was left as the designer set it. It is set again after
                            // measuring so the list takes the new size of this control.
                            listBox1.Dock = DockStyle.Fill;
                        }
                        ShowListBox();
                    }
                    else
                    {
                        ResetListBox();
                    }
                }
                else
                {
                    ResetListBox();
                }
            }
        }
        #endregion

        #region Internal help methods
        /// <summary>
        /// Registers all the events of the contained controls
        /// </summary>
        private void RegisterEvents()
        {
            usersBox.TextBoxKeyDown += new KeyEventHandler(AutoComplete_KeyDown);
            usersBox.TextBoxKeyUp += new KeyEventHandler(AutoComplete_KeyUp);
            listBox1.MouseMove += new MouseEventHandler(AutoComplete_MouseMove);
            listBox1.MouseDown += new MouseEventHandler(AutoComplete_MouseClick);
            usersBox.TextBoxLostFocus += new EventHandler(AutoComplete_LostFocus);
        }

        /// <summary>
        /// Unregisters all the events of the contained controls
        /// </summary>
        private void UnRegisterEvents()
        {
            usersBox.TextBoxKeyDown -= new KeyEventHandler(AutoComplete_KeyDown);
            usersBox.TextBoxKeyUp -= new KeyEventHandler(AutoComplete_KeyUp);
            listBox1.MouseMove -= new MouseEventHandler(AutoComplete_MouseMove);
            listBox1.MouseDown -= new MouseEventHandler(AutoComplete_MouseClick);
            usersBox.TextBoxLostFocus -= new EventHandler(AutoComplete_LostFocus);
        }

        /// <summary>
        /// Sets the control to hidden and stops the users box from accepting tabs
        /// </summary>
        private void ResetListBox()
        {
            usersBox.AcceptsTab = false;
            Visible = false;
        }

        /// <summary>
        /// This method returns the whole word at the current cursor position
        /// even if there are several spaces in the word (or in first name and 
        /// last name containing spaces).
        /// </summary>
        /// <returns>the word we have inserted</returns>
        private string GetWord()
        {
            string text = usersBox.Text;
            int cursorPos = usersBox.SelectionStart;
            // The search goes backward from the character before the caret to the nearest
            // delimiter. The word begins just after that delimiter, or at index 0 if none is
            // found.
            int lastComma = text.LastIndexOf(usersBox.Delimiter, cursorPos < 1 ? 0 : cursorPos - 1);
            lastComma = (lastComma == -1) ? 0 : lastComma + 1; //avoid the comma in the search
            // The word ends at the first space at or after the caret, or at the end of the text.
            // The word may still contain spaces before the caret, such as "John Sm".
            int secondComma = text.IndexOf(' ', cursorPos);
            secondComma = (secondComma == -1) ? text.Length : secondComma;
            int wordLength = (secondComma - lastComma < 0) ? 0 : (secondComma - lastComma);
            return text.Substring(lastComma, wordLength);
        }

        /// <summary>
        /// Inserts the chosen word into the text of the user search
        /// </summary>
        private void InsertWord(string newTag)
        {
            string text = usersBox.Text;
            int cursorPos = usersBox.SelectionStart;
            //get text til last keyword
            int lastComma = text.LastIndexOf(usersBox.Delimiter, cursorPos < 1 ? 0 : cursorPos - 1);
            lastComma = (lastComma == -1) ? 0 : lastComma + 1;
            int secondComma = text.IndexOf(' ', cursorPos);
            string first = text.Substring(0, lastComma) + newTag;
            string last = first + ((secondComma == -1) ? string.Empty : text.Substring(secondComma, text.Length - secondComma));
            // Collapses a doubled delimiter, which appears when the inserted item already ends
            // with one and the text after it starts with one.
            usersBox.Text = last.Replace(usersBox.Delimiter + usersBox.Delimiter, usersBox.Delimiter);
            // Puts the caret right after the inserted entry.
            usersBox.SelectionStart = first.Length;
        }

        /// <summary>
        /// Handles the case where an item is slected in the listBox
        /// </summary>
        private void HandleItemSelected()
        {
            //for handling the troublesome Arabic we stepped a little bit back 
            //on the way we insert selected user to textbox:
            //saving the header until 'important' char, inserting it, and leaving the ' <'
            //then adding the ' mail address >, and a delimiter
            int firstBraket = ((string)listBox1.SelectedItem).IndexOf('<');
            // The text from '<' on is kept, so "Name <mail>" inserts "<mail>" plus the delimiter.
            // If there is no '<', or it is at index 0, the whole item is used.
            firstBraket = firstBraket > 0 ? firstBraket : 0;
            string newUserFormatted = ((string)listBox1.SelectedItem).Substring(firstBraket) + usersBox.Delimiter;
            InsertWord(newUserFormatted);
            ResetListBox();
            // The new text is recorded as already seen, so the key-up that follows does not reopen
            // the list for the inserted entry.
            _formerValue = usersBox.Text;
            usersBox.ResolveAllSilent();
        }
        #endregion

        #region Events handling
        /// <summary>
        /// Registers when user enters KeyDown
        /// check all allowed keys for autoComplete
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoComplete_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Tab:
                case Keys.Return:
                    if (this.Visible)
                    {
                        HandleItemSelected();
                        // SuppressKeyPress stops Tab or Enter from also inserting a tab or new
                        // line into the box.
                        e.Handled = e.SuppressKeyPress = true;
                    }
                    break;
                case Keys.Down:
                    // Down and Up stop at the list ends. They are marked handled only when they
                    // move, so the caret moves otherwise.
                    if (this.Visible && listBox1.SelectedIndex < listBox1.Items.Count - 1)
                    {
                        ++listBox1.SelectedIndex;
                        e.Handled = true;
                    }
                    break;
                case Keys.Up:
                    if (this.Visible && listBox1.SelectedIndex > 0)
                    {
                        --listBox1.SelectedIndex;
                        e.Handled = true;
                    }
                    break;
                case Keys.Delete:
                    if (this.Visible)
                    {
                        string selectedItem = (string)listBox1.SelectedItem;
                        int removePoint = listBox1.SelectedIndex;

                        // Delete removes the suggestion from the agent's stored list, not from the
                        // text. The list is then rebuilt by force, because the text did not
                        // change.
                        AutoCompleteAgent.Instance.RemoveUserEntry(selectedItem);
                        UpdateListBox(true);
                        // The selection moves to the item before the removed one, or to the first
                        // item. This runs after the rebuild, which had already selected index 0.
                        listBox1.SelectedIndex = removePoint > 0 ? removePoint - 1 : 0;

                        e.Handled = e.SuppressKeyPress = true;
                    }
                    break;
                case Keys.Escape:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.End:
                case Keys.Home:
                case Keys.Left:
                case Keys.Right:
                    // Escape and caret-moving keys close the list and let the key act on the text
                    // normally.
                    if (this.Visible)
                    {
                        ResetListBox();
                        e.Handled = true;
                    }
                    break;
                case Keys.IMEConvert:
                case Keys.IMENonconvert:
                case Keys.IMEAccept:
                case Keys.IMEModeChange:
                // These keys are listed with no action, so they neither close nor change the list.
                case Keys.Space:
                    break;
            }
        }

        /// <summary>
        /// Registers all normal keys and uses them to filter the table result of autocomplete
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoComplete_KeyUp(object sender, KeyEventArgs e)
        {
            UpdateListBox(false);
        }

        /// <summary>
        /// Registers mouse over in the list and selects the item where the mouse sits
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoComplete_MouseMove(object sender, MouseEventArgs e)
        {
            // check if the mouse is actually placed above an item, 
            //         its listbox not empty, and the control is visible.
            int mouseIndex = listBox1.IndexFromPoint(new Point(e.X, e.Y));
            // IndexFromPoint returns -1 (ListBox.NoMatches) below the last item. The hover
            // selection is then left unchanged.
            if (mouseIndex >= 0 && this.Visible &&
                listBox1.Items[mouseIndex] != null)
            {
                listBox1.SelectedIndex = mouseIndex;
            }
        }

        /// <summary>
        /// Handles mouse click in the list and puts the string in the box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoComplete_MouseClick(object sender, EventArgs e)
        {
            HandleItemSelected();
            // This call is a no-op, because HandleItemSelected already saved the new text as seen.
            UpdateListBox(false);
            usersBox.Select();
            usersBox.Focus();
            // After clicking, focus goes back to the users box with the caret at the end of the
            // text.
            usersBox.SelectionStart = usersBox.Text.Length;
        }

        /// <summary>
        /// Handles the loss of focus of the list and hides it.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoComplete_LostFocus(object sender, EventArgs e)
        {
            ResetListBox();
        }
        #endregion
    }
}
