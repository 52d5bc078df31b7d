#region Using Directives

using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using SelraNia.Common.Logging;
using SelraNia.Client.Common;
using SelraNia.Client.Common.View;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Logic;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.UI.MessageBoxExLib;

using SelraNiaResources = SelraNia.Shared.Resources;
using SelraNia.Client.Process.Proxy;

#endregion

namespace SelraNia.Client.View.CommonControls.Users
{
    public class UsersTextBox : StyledRichTextBox
    {
        #region Variables

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IResolver m_resolver = UserResolverAgent.Instance;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string m_delimiter = ";";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private UserSelectionMode m_selectionMode = UserSelectionMode.MultipleUsers;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool m_showTitle;

        /// <summary>
        /// Keyed by the exact displayed text of each resolved name, trimmed and with its title
        /// suffix when ShowTitles is on. The text box content is re-parsed against these keys.
        /// </summary>
        private Dictionary<string, IResolvable> m_resolvedItemsDictionary = new Dictionary<string, IResolvable>();
        private ToolTip m_tooltip = new ToolTip();

        /// <summary>
        /// indicates the selection from user. (was protected or not)
        /// </summary>
        private bool m_initialSelectionProtected = false;

        /// <summary>
        /// indicates if the selection event is fired from the selection change that process on the name select.
        /// </summary>
        private bool m_lastSelectionHandled = false;

        /// <summary>
        /// indicates the selection from user. (start position)
        /// </summary>
        private int m_initialSelectionPosition = -1;
        private bool m_removedProtected = false;

        private EventHandler m_namesChanged;
        private EventHandler m_resolvingStarted;
        private EventHandler m_resolvingCompleted;

        #endregion

        #region Public Events

        public event KeyEventHandler TextBoxKeyUp;

        public event KeyEventHandler TextBoxKeyDown;

        public event EventHandler TextBoxLostFocus
        {
            add
            {
                richTextBox1.LostFocus += value;
            }
            remove
            {
                richTextBox1.LostFocus -= value;
            }
        }

        #endregion
        #region Public Properties
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            [DebuggerNonUserCode]
            get { return base.Text; }
            set { base.Text = value; }
        }
        [Browsable(false)]
        public int SelectionStart
        {
            [DebuggerNonUserCode]
            get { return base.SelectionStart; }
            set { base.SelectionStart = value; }
        }
        [Browsable(false)]
        public bool AcceptsTab
        {
            [DebuggerNonUserCode]
            set { base.AcceptsTab = value; }
        }
        [Browsable(false)]
        public Point GetcurrentCusrsorPosition
        {
            [DebuggerNonUserCode]
            get { return base.GetcurrentCusrsorPosition; }
        }


        [Browsable(false)]
        public IResolver Resolver
        {
            [DebuggerNonUserCode]
            get { return m_resolver; }
        }

        /// <summary>
        /// Show the user title along with the user.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        public bool ShowTitles
        {
            [DebuggerNonUserCode]
            get { return m_showTitle; }
            [DebuggerNonUserCode]
            set { m_showTitle = value; }
        }

        /// <summary>
        /// Indicates which string to use as a delimiter between the names.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(";")]
        public static string Delimiter
        {
            [DebuggerNonUserCode]
            get { return m_delimiter; }
            [DebuggerNonUserCode]
            set { m_delimiter = value; }
        }

        /// <summary>
        /// Indicates what type of outlook recipients can be selected.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(UserSelectionMode.MultipleUsers)]
        public UserSelectionMode SelectionMode
        {
            [DebuggerNonUserCode]
            get { return m_selectionMode; }
            [DebuggerNonUserCode]
            set { m_selectionMode = value; }
        }

        /// <summary>
        /// returns a list of all the resolved users
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<IResolvable> ResolvedNames
        {
            get
            {
                List<IResolvable> resolvedNames = new List<IResolvable>();
                foreach (IResolvable resolvedName in m_resolvedItemsDictionary.Values)
                {
                    resolvedNames.Add(resolvedName);
                }
                return resolvedNames;
            }
            // Replaces all current names with the given items. It does not append.
            set
            {
                AddResolvedItems(value, true, false);
            }
        }

        /// <summary>
        /// returns a list of all the unresolved users
        /// </summary>
        [Browsable(false)]
        public List<string> UnResolvedNames
        {
            // Computed from the current text on each call, in text order, with duplicate
            // unresolved names removed.
            get
            {
                SortedList<int, IResolvable> resolvedNames;
                SortedList<int, string> unresolvedNames;
                GetResolvedAndUnresolvedNames(out resolvedNames, out unresolvedNames);
                List<string> nonResolvedNames = new List<string>();
                foreach (string unresolvedName in unresolvedNames.Values)
                {
                    nonResolvedNames.Add(unresolvedName);
                }
                return nonResolvedNames;
            }
        }
        #endregion

        public UsersTextBox()
        {

            EnableAutoDragDrop = true;
            richTextBox1.AcceptsTab = false;

            richTextBox1.KeyDown += new KeyEventHandler(RichTextBox_KeyDown);
            richTextBox1.KeyUp += new KeyEventHandler(RichTextBox_KeyUp);
            richTextBox1.MouseHover += new EventHandler(RichTextBox_MouseHover);
			richTextBox1.MouseDoubleClick += new MouseEventHandler(RichTextBox_MouseDoubleClick);

            this.Enter += new EventHandler(UsersTextBox_Enter);
            // Enter and SizeChanged share one handler, so a resize also moves focus into the inner
            // rich text box.
            richTextBox1.SizeChanged += new EventHandler(UsersTextBox_Enter);

            // Under the VS process the culture is fixed to en-US instead of being read through the
            // client proxy. A selection margin is turned on only for Hebrew cultures.
            string culture = IpcProxyHelper.IsVSProcess() ? "en-US" : ClientProxy.Instance.DelegateAgentAPI.GetCurrentCulture.IetfLanguageTag;
            if (culture.Equals("he-HE") || culture.Equals("he-IL"))
            {
                this.richTextBox1.ShowSelectionMargin = true;
            }

            // Turns off tab stop on the second child of editBox1, so Tab does not land in it.
            if (editBox1.Controls.Count >= 2)
            {
                Control ctrl = editBox1.Controls[1];
                if (ctrl != null)
                {
                    ctrl.TabStop = false;
                }
            }
        }

        private void RichTextBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!(sender is TextBoxBase))
	            return;
            TextBoxBase textBox = sender as TextBoxBase;
            if (textBox.TextLength < 1)
                return;
            int charIndex = textBox.GetCharIndexFromPosition(e.Location);
            string currentText = textBox.Text;
            int startIndex = 0;
            int length = 0;
            string userName = getUserName(out startIndex, out length, charIndex, currentText);
            if (string.IsNullOrEmpty(userName))
                return;

            if (m_resolvedItemsDictionary.ContainsKey(userName))
            {
                IResolvable resolvable = m_resolvedItemsDictionary[userName];
                if (resolvable.IsDistributionList)
                {
                    // Expanding a list rewrites the whole text. Its members take the list's place
                    // in the order, and each name already present is added to the dictionary only
                    // once.
                    List<IResolvable> newResolvableList = Resolver.BreakDistributionList(resolvable, false);

                    SortedList<int, IResolvable> resolvedNames;
                    SortedList<int, string> unresolvedNames;
                    GetResolvedAndUnresolvedNames(out resolvedNames, out unresolvedNames);

                    SortedList<int, IResolvable> newResolvedNames = new SortedList<int, IResolvable>();
                    int i = 0;
                    foreach (KeyValuePair<int, IResolvable> entry in resolvedNames)
                    {	//look in resolved names list for the distribution list item
                        if (entry.Value.Name == userName)
                        {	//add all users that was groupped with the distribution list
                            foreach (IResolvable newResolvable in newResolvableList)
                                newResolvedNames.Add(i++, newResolvable);
                        }
                        else
                        {	//copy the resolved item to the new list of resolved users
                            newResolvedNames.Add(i++, entry.Value);
                        }
                    }
                    //delete the distribution list user from the resolved users list
                    m_resolvedItemsDictionary.Remove(userName);
                    //add the users that were groupped with the distribution list to our resolved users list
                    foreach (IResolvable newResolve in newResolvableList)
                    {
                        if (!m_resolvedItemsDictionary.ContainsKey(newResolve.Name))
                            m_resolvedItemsDictionary.Add(newResolve.Name, newResolve);
                    }
                    clearAllItemsWithoutRaisingEvent();
                    //write all the users to the text box (includes the users that were groupped with the distribution list
                    addResolvedAndUnresolvedItems(null, newResolvedNames, unresolvedNames, false, false);
                    //unselect the distribution list and put the cursor in the end of the line
                    moveCursorToEndOfText();
                    //fire the "names changed" event if any listeners exist
                    OnNamesChanged(this, EventArgs.Empty);
                }
            }
        }

        private void RichTextBox_MouseHover(object sender, EventArgs e)
        {
            if (!(sender is TextBoxBase))
                return;
            TextBoxBase textBox = sender as TextBoxBase;
            if (textBox.TextLength < 1)
                return;

            // MousePosition is in screen coordinates. It is converted to client coordinates before
            // the character under the cursor is looked up.
            int charIndex = textBox.GetCharIndexFromPosition(this.PointToClient(MousePosition));//MousePosition - holds the position of the mouse according to the upper left corner of the screen and not to this control (the considered text box)
            string currentText = textBox.Text;
            int startIndex = 0;
            int length = 0;
            string userName = getUserName(out startIndex, out length, charIndex, currentText);
            if (string.IsNullOrEmpty(userName))
                return;

            if (m_resolvedItemsDictionary.ContainsKey(userName))
            {
                IResolvable resolvable = m_resolvedItemsDictionary[userName];
                if (!resolvable.IsDistributionList)
                    m_tooltip.SetToolTip(textBox, resolvable.Name + (!string.IsNullOrEmpty(resolvable.JobTitle) ? "(" + resolvable.JobTitle + ")" : ""));
                else
                {
                    List<IResolvable> newResolvableList = Resolver.BreakDistributionList(resolvable, false);

                    string message = "";
                    string delimiter = "";
                    foreach (IResolvable newResolvable in newResolvableList)
                    {
                        message = message + delimiter + newResolvable.Name + (!string.IsNullOrEmpty(newResolvable.JobTitle) ? "(" + newResolvable.JobTitle + ")" : "");
                        delimiter = "\n";
                    }

                    m_tooltip.SetToolTip(textBox, message);
                }
            }
        }

        private void UsersTextBox_Enter(object sender, EventArgs e)
        {
            try
            {
                richTextBox1.Focus();
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error(ex.Message, ex);
            }
        }

        private void RichTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (TextBoxKeyDown != null)
                    TextBoxKeyDown(sender, e);

                OnKeyDown(e);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error(ex.Message, ex);
            }
        }

        private void RichTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (TextBoxKeyUp != null)
                    TextBoxKeyUp(sender, e);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// checks what key was pressed and what selection was made when a key is pressed
        /// handles the key pressed accordingly
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // In read-only mode no resolving or protected-delete handling runs, and base handling
            // is skipped as well.
            if (ReadOnly)
                return;

            m_removedProtected = false;

            if (e.KeyCode == Keys.Return)
            {	//if enter key was pressed resolve
                ResolveAll(false);

                // Marking Return as handled keeps the default beep and stops a line break from
                // being inserted. Ctrl-K and Alt-K resolve too, but still go on to base.OnKeyDown.
                e.Handled = true; //prevents the ding like sound
            }
            else if (e.KeyCode == Keys.K && e.Control)
            {	//if Ctrl-K was pressed resolve
                ResolveAll(false);
            }
            else if (e.KeyCode == Keys.K && e.Alt)
            {	//if Alt-K was pressed resolve
                ResolveAll(false);
            }
            else if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                handleDeleteOrBackSpaceKeys(e);
                return;
            }

            base.OnKeyDown(e);
        }

        private void handleDeleteOrBackSpaceKeys(KeyEventArgs e)
        {
            // With a selection, protection is lifted and the selected text is cleared directly.
            // m_removedProtected makes OnKeyUp restore SelectionProtected afterwards. The key is
            // then still passed to base.OnKeyDown.
            if (this.SelectionLength > 0)
            {	//deleting all characters that where protected and in selected area
                m_removedProtected = true;
                this.SelectionProtected = false;
                this.SelectedText = "";

                int i = this.SelectionStart;
                if (i < Text.Length)
                    this.SelectionStart = i;
            }
            else if ((e.KeyCode == Keys.Delete) && (SelectionStart < Text.Length))//if DEL key is pressed and the cursor isn't in the end of the text 
            {
                // A protected character ahead of the caret makes Delete expand to the whole name.
                // The recursive call then reaches the selection branch above and deletes it.
                if (SelectionProtected)	//if the character in front of the cursor is protected
                {	//select the entire current word
                    SelectionLength = 1;
                    TrySelectTheEntireWord();
                    //recall this function to delete the word by the flow in the first case.
                    //Since being in this IF-part means we have a selection. 
                    //we will get the first IF-part
                    handleDeleteOrBackSpaceKeys(e);
                    return;
                }
                int i = SelectionStart;
                // Steps one character forward to test protection on the other side. The caret is
                // moved back afterwards if that character is not protected.
                SelectionStart = i + 1;	//changing the cursor location in order to do operations on the character in the back of the cursor
                if (this.SelectionProtected)
                {	//if the character in the back of the cursor (in front of it in this case) is protected perform the same action as in above if part
                    handleDeleteOrBackSpaceKeys(e);	//the function will know that the replace character needs to be in front of the cursor
                }
                else
                {	//if the character in the back of the cursor is also not protected return the cursor to its original location 
                    i = SelectionStart;
                    this.SelectionStart = i - 1;
                }
            }
            else if (SelectionStart > 0)//if BACKSPACE key is pressed and the cursor isn't in the start of the text. 
            {
                if (this.SelectionProtected)//if the character in the back of the cursor is protected
                {	//select the entire current word
                    // For Backspace, the character before the caret is selected and widened to the
                    // whole protected name. It is then deleted through the selection branch.
                    int i = SelectionStart;
                    this.SelectionStart = i - 1;
                    this.SelectionLength = 1;
                    TrySelectTheEntireWord();
                    //recall this function to delete the word by the flow in the first case.
                    //Since being in this IF-part means we have a selection. 
                    //Delete means we are deleting at the forward we will get the first IF-part.
                    handleDeleteOrBackSpaceKeys(e);
                    return;
                }
                //changing the cursor location in order to do operations on the character in front of the cursor
                int j = this.SelectionStart;
                this.SelectionStart = j - 1;
                if (this.SelectionProtected)//if the character in in front of the cursor (behind it in this case) is protected perform the same action as in above if part
                {
                    handleDeleteOrBackSpaceKeys(e);	//the function will know that the replace character needs to be behind of the cursor
                }
                else
                {
                    j = this.SelectionStart;
                    this.SelectionStart = j + 1;
                }
            }
            //enable all the default action for deleting and backspace besides the characters in the selection.
            base.OnKeyDown(e);

            return;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            //if there is no text all the protected characters where removed, need to remove all the objects.
            if (ReadOnly)
                return;

            // Restores protection that handleDeleteOrBackSpaceKeys turned off, so later typing at
            // this position is protected again.
            if (m_removedProtected)
                this.SelectionProtected = true;

            // Once the text is empty, the dictionary is cleared as well. Stale resolved entries
            // then cannot match newly typed names.
            if (Text == string.Empty)
                ClearAllItems();

            m_removedProtected = false;

            base.OnKeyUp(e);
        }

        /// <summary>
        /// Recognizes user names (and makes them protected) and marks multi selection.
        /// </summary>
        protected override void OnSelectionChanged(object sender, EventArgs e)
        {
            //if the selection is a result of the following events skip it.
            if (m_lastSelectionHandled == true)
            {
                m_lastSelectionHandled = false;
                return;
            }

            if (this.SelectionLength == 0)
            {
                //selection is an "LEFT/RIGHT/HOME/END" keypress or a mouse click 
                TrySelectTheEntireWord();
            }
            else
            {	//the selection is a mouse drag action
                selectMoreThanOneWord();
            }
            base.OnSelectionChanged(this, e);
        }

        /// <summary>
        /// Recognizes user names (and makes them protected) and marks multi selection.
        /// </summary>
        private void TrySelectTheEntireWord()
        {
            try
            {
                SelectTheEntireWord();
            }
            catch
            {
                //Could not set selection to entire word, probably new text box or control lost focus
            }
        }

        private void SelectTheEntireWord()
        {
            //save the last start selection point (for multiwords check)
            m_initialSelectionPosition = this.SelectionStart;

            //save protected type
            m_initialSelectionProtected = this.SelectionProtected;
            // Whole-name selection applies only inside protected (resolved) text. The start
            // position and protection state are still saved first, because selectMoreThanOneWord
            // uses them as the drag anchor.
            if (!this.SelectionProtected)
                return;

            int location = this.SelectionStart;
            int startIndex = Text.LastIndexOf(Delimiter, location);
            if (startIndex == -1)
                startIndex = 0;
            // Moves past the delimiter found before the caret and one following whitespace
            // character, so the selection starts at the name itself. Example: in "a; bob; " with
            // the caret inside "bob", the selection starts at 'b'.
            startIndex += (Text.Substring(startIndex).Trim().StartsWith(Delimiter)) ? Delimiter.Length : 0;
            startIndex += (char.IsWhiteSpace(Text[startIndex])) ? 1 : 0;	//when moving inside the text selection has the charater of the drtected delimiter reffering to the words inside

            int endIndex = Text.IndexOf(Delimiter, location);
            if (endIndex == -1)
                endIndex = Text.Length;
            int length = endIndex - startIndex;

            // The selection is applied only when the computed start is not past the caret. It sets
            // the skip flag first, so the resulting SelectionChanged is ignored.
            if (startIndex <= location)
            {
                m_lastSelectionHandled = true;
                Select(startIndex, length);
            }
        }

        private void selectMoreThanOneWord()
        {
            int currentPosition = SelectionStart + SelectionLength;

            int startIndex, endIndex;
            if (m_initialSelectionPosition < currentPosition)
            {
                //when moving forward m_initialSelection is before a character from the word start position
                int startPosition = m_initialSelectionPosition - ((m_initialSelectionPosition == 0) ? 0 : 1);
                startIndex = Text.LastIndexOf(Delimiter, startPosition);
                endIndex = Text.IndexOf(Delimiter, currentPosition);
            }
            else
            {
                //when moving back m_initialSelection is after the character of the last selcted word character
                //actually the indexof returns the last char in the string not the needed char frpm there.
                int startPosition = currentPosition - ((currentPosition == 0) ? 0 : 1);
                startIndex = Text.LastIndexOf(Delimiter, startPosition);
                endIndex = Text.IndexOf(Delimiter, m_initialSelectionPosition);
            }

            if (startIndex == -1)
                startIndex = 0;
            if (endIndex == -1)
                endIndex = Text.Length - 1;

            // Each of the two assignments can raise SelectionChanged, so the skip flag is set
            // again before each one.
            m_lastSelectionHandled = true;
            base.SelectionStart = startIndex;
            m_lastSelectionHandled = true;
            SelectionLength = endIndex - startIndex;
        }

        public void ResolveAll(bool cancelable)
        {
            // Wraps this control's handle as an IWin32Window, so resolver dialogs are owned by
            // this control.
            NativeWindow nw = new NativeWindow();
            nw.AssignHandle(this.Handle);
            ResolveAll(nw, cancelable, false);
        }

        /// <summary>
        /// Re-reads the text, clears it along with the dictionary, and rewrites every name in
        /// order. Names already resolved are reused, and unresolved ones go to the resolver.
        /// NamesChanged is raised only if no exception escapes.
        /// </summary>
        public void ResolveAll(IWin32Window owner, bool cancelable, bool silent)
        {
            Log.ClientLog.Debug("Entering ResolveAll");

            SortedList<int, IResolvable> resolvedNames;
            SortedList<int, string> unresolvedNames;
            GetResolvedAndUnresolvedNames(out resolvedNames, out unresolvedNames);
            clearAllItemsWithoutRaisingEvent();
            addResolvedAndUnresolvedItems(owner, resolvedNames, unresolvedNames, cancelable, silent);
            moveCursorToEndOfText();
            OnNamesChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Splits the text on Delimiter and gives each non-blank segment one shared running index.
        /// The two lists can then be merged back in the original order. Example: "a; b; a" with
        /// only "b" resolved gives unresolved {0:a} and resolved {1:b}; the second "a" is dropped
        /// as a duplicate unresolved value. Resolved duplicates are kept.
        /// </summary>
        private void GetResolvedAndUnresolvedNames(out SortedList<int, IResolvable> resolvedNames, out SortedList<int, string> unresolvedNames)
        {
            Log.ClientLog.Debug("Entering GetResolvedAndUnresolvedNames");

            resolvedNames = new SortedList<int, IResolvable>();
            unresolvedNames = new SortedList<int, string>();
            int index = 0;

            Log.ClientLog.Debug("Trying to resolve - " + Text);
            string[] arrRecipients = Text.Split(new[] { Delimiter }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string strUserName in arrRecipients)
            {
                if (!string.IsNullOrEmpty(strUserName.Trim()))
                {
                    Log.ClientLog.Debug("Resolving " + strUserName);

                    string userName = strUserName.Trim();
                    if (m_resolvedItemsDictionary.ContainsKey(userName))
                    {
                        Log.ClientLog.Debug(userName + " exists in m_resolvedItemsDictionary, Adress: " + m_resolvedItemsDictionary[userName].Address + ", BasicName: " + m_resolvedItemsDictionary[userName].BasicName + ", DisplayName: " + m_resolvedItemsDictionary[userName].DisplayName + ", Name: " + m_resolvedItemsDictionary[userName].Name + ", SMTPAddress: " + m_resolvedItemsDictionary[userName].SMTPAddress + ", IsDistributionList: " + m_resolvedItemsDictionary[userName].IsDistributionList);
                        resolvedNames.Add(index++, m_resolvedItemsDictionary[userName]);
                    }
                    else
                    {
                        Log.ClientLog.Debug(userName + " doesnt exist in m_resolvedItemsDictionary");
                        if (!unresolvedNames.ContainsValue(userName))
                            unresolvedNames.Add(index++, userName);
                    }
                }
            }
        }

        /// <summary>
        /// <para>This function clears all the items from the text box.</para>
        /// </summary>
        public void ClearAllItems()
        {
            clearAllItemsWithoutRaisingEvent();
            OnNamesChanged(this, EventArgs.Empty);
        }

        private void clearAllItemsWithoutRaisingEvent()
        {
            this.Text = string.Empty;
            m_resolvedItemsDictionary.Clear();
        }

        /// <summary>
        /// This function appends and sorts to the text the names that recieved as parameters.
        /// </summary>
        /// <param name="ResolvedNames"></param>
        /// <param name="UnresolvedNames"></param>
        private void addResolvedAndUnresolvedItems(IWin32Window owner, SortedList<int, IResolvable> resolvedNames, SortedList<int, string> unresolvedNames, bool cancelable, bool silent)
        {
            Log.ClientLog.Debug("Entering addResolvedAndUnresolvedItems");

            try
            {

                if (unresolvedNames.Count > 0)
                    OnResolvingStarted(this, EventArgs.Empty);

                Exception ex = null;
                // Walks the shared index range so that resolved and unresolved names are rewritten
                // in their original order. This depends on GetResolvedAndUnresolvedNames numbering
                // both lists from one counter with no gaps.
                for (int i = 0; i < resolvedNames.Count + unresolvedNames.Count; i++)
                {
                    if (resolvedNames.ContainsKey(i))
                        addResolvedItem(resolvedNames[i], cancelable);
                    if (unresolvedNames.ContainsKey(i))
                    {
                        try
                        {
                            addUnresolvedItem(unresolvedNames[i], cancelable, silent, owner);
                        }
                        catch (Exception lookupException)
                        {
                            // The text was cleared before this rewrite, so a name whose lookup
                            // was canceled or failed goes back as typed, and the names after it
                            // are still rewritten before the first failure is thrown.
                            appendRTFToRTFbox(unresolvedNames[i]);
                            if (cancelable || !(lookupException is UserCanceledException))
                            {
                                ex = ex ?? lookupException;
                            }
                            else
                                throw;
                        }
                    }
                    // In the single modes only the first entry, index 0, is ever written back. The
                    // warning is shown when more than one name was present. The rest are
                    // discarded.
                    if (SelectionMode == UserSelectionMode.SingleUser || SelectionMode == UserSelectionMode.SingleUserOrGroup)
                    {
                        if (resolvedNames.Count + unresolvedNames.Count > 1) //1 - the last entrance 
                            UsersBox.ShowOnlySingleUserAllowedWarning(owner);
                        break;
                    }
                }
                if (ex != null)
                {
                    throw ex;
                }
            }
            finally
            {
                // ResolvingCompleted is raised only when ResolvingStarted was, so listeners always
                // see the two as a pair.
                if (unresolvedNames.Count > 0)
                    OnResolvingCompleted(this, EventArgs.Empty);
            }
        }

        private void moveCursorToEndOfText()
        {
            this.Select(Text.Length, 0);
        }

        //Finds the start and end position of the username and returns it
        private string getUserName(out int startIndex, out int length, int charIndex, string text)
        {
            string userName = "";
            try
            {
                int index = charIndex;
                // Scans back to the delimiter before charIndex. The start moves past the delimiter
                // only when index > 0, so a name at position 0 keeps its first character. Only the
                // first character of Delimiter is compared. Any index error is caught below, and
                // an empty name comes back.
                while (index > 0 && text[index] != Delimiter[0])
                { index--; }
                if (index > 0)
                { index++; }
                startIndex = index;

                index = charIndex;
                // Scans forward to the next delimiter or the end of the text. The name is then
                // trimmed, so it matches the trimmed dictionary keys.
                while (index < text.Length && text[index] != Delimiter[0])
                { index++; }
                length = index - startIndex;

                userName = text.Substring(startIndex, length).Trim();
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("getUserName failed for '" + text + "' and charIndex '" + charIndex + "'", ex);
                startIndex = length = 0;
            }

            return userName;
        }

        /// <summary>
        /// Adds the resolved names from tge dictionary to the text box.
        /// </summary>
        public void AddResolvedItems(List<IResolvable> ResolvedItems, bool clearOldNames, bool cancelable)
        {
            if (clearOldNames)	//if to delete the text previously existing in the control
                this.clearAllItemsWithoutRaisingEvent();

            foreach (IResolvable item in ResolvedItems) //add the users to the text box
                this.addResolvedItem(item, cancelable);

            // This timer is created but never read.
            LoggingTimer totalTimeSpent = new LoggingTimer();
            this.OnNamesChanged(this, EventArgs.Empty);
        }

        private void addResolvedItem(IResolvable ResolvedItem, bool cancelable)
        {
            // A distribution list is kept whole only when the parent is a UsersBox that allows
            // groups. Otherwise it goes through the expand logic.
            if (ResolvedItem.IsDistributionList && !(this.Parent != null && this.Parent is UsersBox && (this.Parent as UsersBox).isGroupsAllowed))
            {
                breakingDistributionListLogic(ResolvedItem, cancelable);
            }
            else
            {
                addToResolvedItemManager(ResolvedItem);
                appendRTFToRTFbox(ResolvedItem);
            }

            moveCursorToEndOfText();

            return;
        }

        private void breakingDistributionListLogic(IResolvable ResolvedItem, bool cancelable)
        {
            // In MultipleUsers and SingleUser modes a list is expanded without asking. In the
            // other modes the user is asked. A "No" clears IsDistributionList on the item itself
            // before it is re-added, so it will not come back here a second time.
            if (this.SelectionMode != UserSelectionMode.MultipleUsers &&
                this.SelectionMode != UserSelectionMode.SingleUser &&
                !userWishesToBreakDistributionList(ResolvedItem.Name))
            {
                ResolvedItem.IsDistributionList = false;
                addResolvedItem(ResolvedItem, cancelable);
            }
            else
            {
                AddResolvedItems(Resolver.BreakDistributionList(ResolvedItem, cancelable), false, cancelable);
            }


            // In SingleUser mode, expanding a list into more than one member shows an error.
            // Assigning an empty list to ResolvedNames then clears both the text and the
            // dictionary.
            if (this.SelectionMode == UserSelectionMode.SingleUser && this.ResolvedNames.Count > 1)
            {
                LocalizedMessageBox.Show(SelraNiaResources.Captions.ErrorMultiUserSelection, SelraNiaResources.Captions.TitleInformation, MessageBoxExButtons.OK, MessageBoxIcon.Asterisk);
                this.ResolvedNames = new List<IResolvable>();//cleans the list of resolved names
            }
        }

        private void appendRTFToRTFbox(IResolvable ResolvedItem)
        {
            string title = (this.ShowTitles && !String.IsNullOrEmpty(ResolvedItem.JobTitle)) ? (" (" + ResolvedItem.JobTitle + ")") : String.Empty;
            StringBuilder sb = new StringBuilder();
            // Resolved names are written underlined and protected. Protection is what lets the
            // delete and backspace handling spot them and remove the whole name at once.
            sb.Append("\\ul ").Append("\\protect ");
            if (ResolvedItem.IsDistributionList)
                sb.Append("\\b ");
            HandleSpecialCharacters(sb, ResolvedItem.Name);
            HandleSpecialCharacters(sb, title);
            if (ResolvedItem.IsDistributionList)
                sb.Append("\\b0 ");
            // Any delimiter inside the formatted run is swapped for "_", or for ";" when the
            // delimiter itself is "_". Because of this a resolved name never splits on the
            // delimiter when the text is re-read. The delimiter and a space follow outside the
            // protected run, so the separator itself can still be edited.
            sb.Append("\\protect0 ").Append("\\ul0 ").Replace(Delimiter, (Delimiter == "_") ? ";" : "_").Append(Delimiter).Append(" ");

            if (RichText == null)
                ResetText();
            //find the last \par that is the last row and add the string before
            int i = RichText.LastIndexOf("\\par", RichText.Length - 1);
            // Splices the new run in front of the last \par, drops everything after it and closes
            // the group with "}". This relies on RichText holding at least one \par. If it does
            // not, LastIndexOf returns -1 and Substring throws.
            RichText = RichText.Substring(0, i) + sb.ToString() + "}";
        }

        /// <summary>
        /// becasue the RichText property is in ansi-stream saving 
        /// it is necessary to change the string to unicode contents
        /// </summary>
        private void appendRTFToRTFbox(string unresolvedItem)
        {
            StringBuilder sb = new StringBuilder();
            HandleSpecialCharacters(sb, unresolvedItem);
            sb.Append(Delimiter).Append(" ");//adding of the delimiter and return carrier to the end of the name
            if (RichText == null)
                ResetText();

            //find the last \par that is the last row and add the string before
            int i = RichText.LastIndexOf("\\par", RichText.Length - 1);
            RichText = RichText.Substring(0, i) + sb.ToString() + "}";
        }

        private void HandleSpecialCharacters(StringBuilder builder, string name)
        {
            char[] nameChars = name.ToCharArray();
            for (int i = 0; i < nameChars.Length; i++)
                builder.AppendFormat(@"\u" + (int)nameChars[i] + "?");
        }

        /// <summary>
        /// The key is the name plus the " (title)" suffix, because that is exactly what appears in
        /// the text. Lookups by trimmed segment in GetResolvedAndUnresolvedNames only match when
        /// ShowTitles has the same value it had when the item was added.
        /// </summary>
        private void addToResolvedItemManager(IResolvable ResolvedItem)
        {
            string title = (this.ShowTitles && !String.IsNullOrEmpty(ResolvedItem.JobTitle)) ? (" (" + ResolvedItem.JobTitle + ")") : String.Empty;
            string fullName = ResolvedItem.Name + title;
            fullName = fullName.Trim();

            // Items without an SMTP address, and duplicate keys, are left out of the dictionary
            // but are still appended as protected text by addResolvedItem. Such names come back as
            // unresolved on the next ResolveAll. The null check comes after ResolvedItem has
            // already been dereferenced above.
            if (ResolvedItem == null ||
                String.IsNullOrEmpty(ResolvedItem.SMTPAddress.Trim()) ||
                m_resolvedItemsDictionary.ContainsKey(fullName))
                return;
            m_resolvedItemsDictionary.Add(fullName, ResolvedItem);
            return;
        }

        /// <summary>
        /// Adds the unresolved names from tge dictionary to the text box.
        /// </summary>
        public void AddUnresolvedItems(List<string> UnresolvedItems, bool clearOldNames, bool cancelable)
        {
            if (clearOldNames)	//if to delete the text previously existing in the control
                this.clearAllItemsWithoutRaisingEvent();

            try
            {
                this.OnResolvingStarted(this, EventArgs.Empty);

                foreach (string itemToResolve in UnresolvedItems)
                    this.addUnresolvedItem(itemToResolve, cancelable);
            }
            finally
            {
                this.OnResolvingCompleted(this, EventArgs.Empty);
            }

            this.OnNamesChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds the unresolved name to the text box.
        /// </summary>
        public void AddUnresolvedItems(string UnresolvedItem, bool clearOldNames, bool cancelable)
        {
            if (clearOldNames)	//if to delete the text previously existing in the control
                this.clearAllItemsWithoutRaisingEvent();

            try
            {
                this.OnResolvingStarted(this, EventArgs.Empty);

                this.addUnresolvedItem(UnresolvedItem, cancelable);
            }
            finally
            {
                this.OnResolvingCompleted(this, EventArgs.Empty);
            }

            this.OnNamesChanged(this, EventArgs.Empty);
        }

        private void addUnresolvedItem(string UnresolvedItem, bool cancelable)
        {
            addUnresolvedItem(UnresolvedItem, cancelable, false, null);
        }

        private void addUnresolvedItem(string UnresolvedItem, bool cancelable, bool silent, IWin32Window owner)
        {


            // A name already resolved is skipped, so it is not looked up or appended a second
            // time.
            if (m_resolvedItemsDictionary.ContainsKey(UnresolvedItem))
                return;

            List<IResolvable> resolvedItems = new List<IResolvable>();
            // When groups are allowed, the " (Group)" suffix is stripped so the name resolves as a
            // normal entry. Otherwise a "(Group)" entry is expanded from the text before its first
            // space.
            if (UnresolvedItem.EndsWith("(Group)") && this.Parent != null && this.Parent is UsersBox && (this.Parent as UsersBox).isGroupsAllowed)
                UnresolvedItem = UnresolvedItem.Replace(" (Group)", "");

            if (UnresolvedItem.EndsWith("(Group)"))
            {
                string groupName = UnresolvedItem.Split(' ')[0];
                resolvedItems.AddRange(Resolver.BreakDistributionList(groupName, false));
            }
            else
            {
                resolvedItems.Add(silent ? Resolver.ResolveUserNameSilent(UnresolvedItem) : Resolver.ResolveUserName(UnresolvedItem, cancelable, owner == null ? IntPtr.Zero : owner.Handle));
            }

            foreach (IResolvable resolvedItem in resolvedItems)
            {
                // One row of resolver output that failed is enough to append the original typed
                // text as plain, unprotected text. It therefore stays unresolved on the next pass.
                if (resolvedItem.ResolvedSuccessfully)
                    addResolvedItem(resolvedItem, cancelable);
                else
                    appendRTFToRTFbox(UnresolvedItem);
            }
        }

        private bool userWishesToBreakDistributionList(string listName)
        {
            return LocalizedMessageBox.Show("If you expand the list, Outlook will replace the list with its members.You will not be able to collapse it again.\n Do you wish to Expand it?",
                "Break Distribution List - " + listName,
                 MessageBoxExButtons.YesNo,
                 MessageBoxIcon.Question,
                 MessageBoxDefaultButton.Button2) == DialogResultEx.Yes;
        }

        #region Events


        private void OnNamesChanged(object sender, EventArgs e)
        {
            if (m_namesChanged != null)
                m_namesChanged(this, e);
        }

        public event EventHandler NamesChanged { add { m_namesChanged += value; } remove { m_namesChanged -= value; } }

        private void OnResolvingStarted(object sender, EventArgs e)
        {
            if (m_resolvingStarted != null)
                m_resolvingStarted(this, e);
        }

        public event EventHandler ResolvingStarted { add { m_resolvingStarted += value; } remove { m_resolvingStarted -= value; } }

        private void OnResolvingCompleted(object sender, EventArgs e)
        {
            if (m_resolvingCompleted != null)
                m_resolvingCompleted(this, e);
        }

        public event EventHandler ResolvingCompleted { add { m_resolvingCompleted += value; } remove { m_resolvingCompleted -= value; } }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsersTextBox));
            this.SuspendLayout();
            // 
            // editBox1
            // 
            this.editBox1.AccessibleDescription = null;
            this.editBox1.AccessibleName = null;
            resources.ApplyResources(this.editBox1, "editBox1");
            this.editBox1.BackgroundImage = null;
            this.editBox1.Font = null;
            this.editBox1.Image = null;
            // 
            // richTextBox1
            // 
            this.richTextBox1.AccessibleDescription = null;
            this.richTextBox1.AccessibleName = null;
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.BackgroundImage = null;
            this.richTextBox1.Font = null;
            // 
            // UsersTextBox
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Font = null;
            this.Name = "UsersTextBox";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
