/*
 * A text box for recipient names that are split by a delimiter, where each name is either a
 * resolved entry or plain typed text. A resolved entry is written into the RTF as a protected,
 * underlined display name. Hidden <Name> and <ID> tags around it carry its SMTP address, and the
 * object is kept in a dictionary keyed by that address. ResolveAll reads Text back into ordered
 * resolved and unresolved lists, clears the box, and adds every entry again, sending unresolved
 * text through the Resolver and handling distribution lists. Key, selection and double-click
 * overrides make each entry act as one unit, and NamesChanged is raised when the set of names
 * changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using SelraNia.Client.Common.Resolve;

namespace SelraNia.Client.UI.CommonControls
{
    public class RecipientsTextBox : BorderColoredRichTextBox
    {
        /// <summary>
        /// RTF control words and marker tags used to build each resolved entry; the parsing methods
        /// look for the same tag strings in Text.
        /// </summary>
        private readonly string rtfEndParagraph = @"\par";
        private readonly string rtfHebrewEnabler = @"\fcharset177";
        private readonly string rtfHiddenEnd = @"\v0 ";
        private readonly string rtfHiddenStart = @"\v ";
        private readonly string rtfProtectedEnd = @"\protect0";
        private readonly string rtfProtectedStart = @"\protect";
        private readonly string rtfUnderlineEnd = @"\ul0 ";
        private readonly string rtfUnderlineStart = @"\ul ";
        private readonly string tagEndID = @"<EndID>";
        private readonly string tagEndName = @"<EndName>";
        private readonly string tagStartID = @"<ID>";
        private readonly string tagStartName = @"<Name>";
        /// <summary>
        /// Backs AcceptGroupRightsAsUsers; when true, a distribution list that is a valid rights
        /// group may stay as a single entry.
        /// </summary>
        private bool acceptGroupRightsAsUsers;
        private string m_delimiter = ";";
        private IResolver m_resolver;
        /// <summary>
        /// Set in OnKeyDown when a deletion clears protection, so OnKeyUp can turn protection back
        /// on.
        /// </summary>
        private bool removedProtected;
        private EventHandler m_namesChanged;

        /// <summary>
        /// Keyed by SMTPAddress, the same text written between the &lt;ID&gt; tags, so IDs read
        /// back from Text can be looked up here.
        /// </summary>
        private Dictionary<string, IResolvable> ResolvedItemsDictionary =
            new Dictionary<string, IResolvable>();

        /// <summary>
        /// Hidden from the designer property grid; behaviour is unchanged from the base.
        /// </summary>
        [Browsable(false)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        public IResolver Resolver
        {
            get { return m_resolver; }
            set { m_resolver = value; }
        }

        [Browsable(true)]
        [DefaultValue(";")]
        public string Delimiter
        {
            get { return m_delimiter; }
            set { m_delimiter = value; }
        }

        /// <summary>
        /// Builds a new list from the dictionary values each time, without parsing Text, so order
        /// follows the dictionary rather than the box.
        /// </summary>
        public List<IResolvable> QuickResolvedNames
        {
            get
            {
                var resolvedNames = new List<IResolvable>();

                foreach (IResolvable item in ResolvedItemsDictionary.Values)
                {
                    resolvedNames.Add(item);
                }

                return resolvedNames;
            }
        }

        [Browsable(true)]
        [DefaultValue(false)]
        public bool AcceptGroupRightsAsUsers
        {
            get { return acceptGroupRightsAsUsers; }
            set { acceptGroupRightsAsUsers = value; }
        }

        /// <summary>
        /// Parses the current Text on every call and leaves the box unchanged; only the free-text
        /// parts are returned.
        /// </summary>
        public List<string> GetUnresolvedNames()
        {
            SortedList<int, IResolvable> resolvedNames;
            SortedList<int, string> unresolvedNames;
            getResolvedAndUnresolvedNames(out resolvedNames, out unresolvedNames);
            var returnList = new List<string>();
            foreach (string name in unresolvedNames.Values)
            {
                returnList.Add(name);
            }
            return returnList;
        }

        /// <summary>
        /// Parses Text like GetUnresolvedNames, so results come in the order the entries appear in
        /// the box.
        /// </summary>
        public List<IResolvable> GetResolvedNames()
        {
            SortedList<int, IResolvable> resolvedNames;
            SortedList<int, string> unresolvedNames;
            getResolvedAndUnresolvedNames(out resolvedNames, out unresolvedNames);
            var returnList = new List<IResolvable>();
            foreach (IResolvable item in resolvedNames.Values)
            {
                returnList.Add(item);
            }
            return returnList;
        }

        #region overrides

        public RecipientsTextBox()
        {
            ShortcutsEnabled = true;
            KeyDown += RecipientsTextBox_KeyDown;
        }

        private void RecipientsTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        /// <summary>
        /// Opens a user only when the selection holds an &lt;ID&gt; tag; selecting a whole entry by
        /// moving the caret into it makes this possible.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            if (SelectionType != RichTextBoxSelectionTypes.Empty
                && (getItemIDforSelectedItem() != string.Empty))
            {
                IResolvable item = getResolvedItemForSelectedItem();
                Resolver.OpenUser(item);
            }

            base.OnDoubleClick(e);
        }

        /// <summary>
        /// Enter sets Handled so no line break is inserted; Ctrl+K and Alt+K resolve but still pass
        /// the key on.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            removedProtected = false;
            //Ctrl+Enter, Enter, Ctrl+K, Alt+K are defined to finalize text and check names.
            if (e.KeyCode == Keys.Enter)
            {
                ResolveAll(false);
                e.Handled = true;
            }

            if (e.KeyCode == Keys.K && e.Control)
            {
                ResolveAll(false);
            }

            if (e.KeyCode == Keys.K && e.Alt)
            {
                ResolveAll(false);
            }

            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                // Protected text cannot be deleted, so protection is cleared first and
                // removedProtected lets OnKeyUp restore it.
                if (SelectionProtected)
                {
                    removedProtected = true;
                    SelectionProtected = false;
                    // Removes the entry's ID from the dictionary, unless another entry still
                    // shows it, so a deleted recipient is no longer reported by QuickResolvedNames.
                    RemoveFromItemManager(SelectedRtf);
                }
            }

            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (removedProtected)
            {
                SelectionProtected = true;
            }


            // An emptied box also empties the dictionary, so no stale resolved items remain.
            if (Text == string.Empty)
            {
                ClearAllItems();
            }

            removedProtected = false;
            base.OnKeyUp(e);
            return;
        }


        protected override void OnSelectionChanged(EventArgs e)
        {
            // A caret with no selection inside a protected entry widens to the whole entry, so
            // partial edits of a resolved name are avoided.
            if (SelectionLength == 0
                && SelectionProtected)
            {
                TrySelectTheEntireWord();
            }
            base.OnSelectionChanged(e);
        }

        #endregion overrides

        #region Text Manipulation

        /// <summary>
        /// The order matters: parsing must come before ClearAllItems, because it reads Text and
        /// looks up the dictionary that ClearAllItems empties. The parsed lists keep the
        /// IResolvable objects, which are then added again. cancelable is passed on to distribution
        /// list expansion.
        /// </summary>
        public void ResolveAll(bool cancelable)
        {
            SortedList<int, IResolvable> resolvedNames;
            SortedList<int, string> unresolvedNames;
            getResolvedAndUnresolvedNames(out resolvedNames, out unresolvedNames);

            ClearAllItems();

            addResolvedAndUnresolvedItems(resolvedNames, unresolvedNames, cancelable);

            moveCursorToEndOfText();
            OnNamesChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Splits Text by Delimiter and gives every non-empty piece the next shared index, so the
        /// two lists together keep the typed order. For "bob
        /// &lt;Name&gt;Alice&lt;ID&gt;a@x&lt;EndID&gt;&lt;EndName&gt; tail", "bob" is unresolved at
        /// 0, the tagged part is resolved at 1 and "tail" is unresolved at 2.
        /// </summary>
        private void getResolvedAndUnresolvedNames(out SortedList<int, IResolvable> resolvedNames,
            out SortedList<int, string> unresolvedNames)
        {
            resolvedNames = new SortedList<int, IResolvable>();
            unresolvedNames = new SortedList<int, string>();

            int index = 0;

            foreach (string rtfItemText in Text.Split(new[] { Delimiter }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Backslashes are removed from each segment before tags are searched.
                string extractedText = rtfItemText.Trim().Replace(@"\", "");
                string freeTextBefore = "";
                string freeTextAfter = "";

                //if this is not a "Real Time Resolved" string, treat as normal text.
                int nameStart = extractedText.IndexOf(tagStartName);
                // All four tags must be present to split the segment into free text before, the
                // tagged entry and free text after; otherwise any stray tags are removed and the
                // whole segment is treated as text.
                if (extractedText.IndexOf(tagStartID) != -1 && nameStart != -1
                    && extractedText.IndexOf(tagEndID) != -1
                    && extractedText.IndexOf(tagEndName) != -1)
                {
                    freeTextBefore = extractedText.Substring(0, nameStart);
                    nameStart += tagStartName.Length;
                    freeTextAfter = extractedText.Substring(extractedText.IndexOf(tagEndName) + tagEndName.Length);
                    extractedText = extractedText.Substring(nameStart,
                        extractedText.IndexOf(tagEndName) - nameStart);
                }
                else
                {
                    extractedText = extractedText.Replace(tagStartName, "");
                    extractedText = extractedText.Replace(tagEndName, "");
                    extractedText = extractedText.Replace(tagStartID, "");
                    extractedText = extractedText.Replace(tagEndID, "");
                }

                index = addNameToCorrectList(resolvedNames, unresolvedNames,
                    index, freeTextBefore);
                index = addNameToCorrectList(resolvedNames, unresolvedNames,
                    index, extractedText);
                index = addNameToCorrectList(resolvedNames, unresolvedNames,
                    index, freeTextAfter);
            }
        }

        /// <summary>
        /// Returns the next free index, and leaves it unchanged when the trimmed text is empty, so
        /// the indices stay continuous. A text that holds an ID is looked up with the dictionary
        /// indexer, so that ID must already be a key.
        /// </summary>
        private int addNameToCorrectList(SortedList<int, IResolvable> resolvedNames,
            SortedList<int, string> unresolvedNames, int i, string rtfItemText)
        {
            rtfItemText = rtfItemText.Trim();
            if (rtfItemText == string.Empty)
            {
                return i;
            }
            string id = extractIDfromRTFText(rtfItemText);
            if (String.IsNullOrEmpty(id))
            {
                unresolvedNames.Add(i++, rtfItemText);
            }
            else
            {
                resolvedNames.Add(i++, ResolvedItemsDictionary[id]);
            }
            return i;
        }

        public void ClearAllItems()
        {
            Text = string.Empty;
            ResolvedItemsDictionary.Clear();
        }

        /// <summary>
        /// Each index from 0 to the combined count is in exactly one of the lists, so this replays
        /// the original order; in the example above, index 0 is unresolved, 1 resolved and 2
        /// unresolved.
        /// </summary>
        private void addResolvedAndUnresolvedItems(SortedList<int, IResolvable> resolvedNames,
            SortedList<int, string> unresolvedNames, bool cancelable)
        {
            for (int i = 0; i < resolvedNames.Count + unresolvedNames.Count; i++)
            {
                if (resolvedNames.ContainsKey(i))
                {
                    AddResolvedItem(resolvedNames[i]);
                }
                if (unresolvedNames.ContainsKey(i))
                {
                    AddUnresolvedItem(unresolvedNames[i], cancelable);
                }
            }
        }

        private void moveCursorToEndOfText()
        {
            Select(Text.Length, 0);
        }

        #endregion Text Manipulation

        #region Resolving items manipulation

        /// <summary>
        /// Raises NamesChanged once after all items are added, while AddResolvedItem on its own
        /// raises nothing.
        /// </summary>
        public void AddResolvedItems(List<IResolvable> ResolvedItems)
        {
            foreach (IResolvable ResolvedItem in ResolvedItems)
            {
                AddResolvedItem(ResolvedItem);
            }

            OnNamesChanged(this, EventArgs.Empty);
        }

        public void AddResolvedItem(IResolvable ResolvedItem)
        {
            //Add this item to the RTF box as Adress Book Item.
            appendRTFToRTFbox(ResolvedItem);
            //Add this item to the object manager for later retrieval.
            addToResolvedItemManager(ResolvedItem);
        }

        /// <summary>
        /// Builds a protected run: hidden &lt;Name&gt;, the underlined name, hidden
        /// &lt;ID&gt;address&lt;EndID&gt;, hidden &lt;EndName&gt;, then the delimiter and a space.
        /// The RTF is cut at its last \par, and the run and a closing brace are appended in place
        /// of everything from there on.
        /// </summary>
        private void appendRTFToRTFbox(IResolvable ResolvedItem)
        {
            var rtfToInsert = new StringBuilder();
            rtfToInsert.Append(rtfProtectedStart).Append(rtfHiddenStart).Append(tagStartName).Append(rtfHiddenEnd).Append(rtfUnderlineStart)
                .Append(rtfHebrewEnabler).Append(ResolvedItem.Name).Append(rtfUnderlineEnd).Append(rtfHiddenStart).Append(tagStartID)
                .Append(ResolvedItem.SMTPAddress).Append(tagEndID).Append(rtfHiddenEnd).Append(rtfHiddenStart).Append(tagEndName)
                .Append(rtfHiddenEnd).Append(rtfProtectedEnd).Append(Delimiter).Append(" ");

            if (Rtf == null)
            {
                ResetText();
            }

            int lastParagraphIndex = Rtf.LastIndexOf(rtfEndParagraph, Rtf.Length - 1);
            Rtf = Rtf.Substring(0, lastParagraphIndex) + rtfToInsert + "}";
        }

        private void addToResolvedItemManager(IResolvable ResolvedItem)
        {
            // Items that are null or have no address are not stored, and for duplicate addresses
            // the first item stored is kept.
            if (ResolvedItem == null
                || string.IsNullOrEmpty(ResolvedItem.SMTPAddress)
                || ResolvedItemsDictionary.ContainsKey(ResolvedItem.SMTPAddress))
            {
                return;
            }

            ResolvedItemsDictionary.Add(ResolvedItem.SMTPAddress, ResolvedItem);
        }

        private void RemoveFromItemManager(string rtfText)
        {
            string id = extractIDfromRTFText(rtfText);
            string marker = tagStartID + id + tagEndID;
            // Equal first and last positions mean the marker appears at most once in Text; only
            // then is the ID removed, and NamesChanged is raised only on removal.
            if (ResolvedItemsDictionary.ContainsKey(id)
                && Text.IndexOf(marker) == Text.LastIndexOf(marker))
            {
                ResolvedItemsDictionary.Remove(id);
                OnNamesChanged(this, EventArgs.Empty);
            }
        }

        #endregion Resolving items manipulation

        #region Unresolving items manipulation

        /// <summary>
        /// Each name is resolved one by one, and NamesChanged is raised once at the end.
        /// </summary>
        public void AddUnresolvedItems(List<string> UnresolvedItems, bool cancelable)
        {
            foreach (string UnresolvedItem in UnresolvedItems)
            {
                AddUnresolvedItem(UnresolvedItem, cancelable);
            }

            OnNamesChanged(this, EventArgs.Empty);
        }

        private void AddUnresolvedItem(string UnresolvedItem, bool cancelable)
        {
            // Every name is sent to Resolver.ResolveUserName with false as the second argument; a
            // successful distribution list goes to the list logic, any other success is added as a
            // resolved item.
            IResolvable ResolvedItem = Resolver.ResolveUserName(UnresolvedItem, false);

            // Names that fail to resolve are kept in the box as the plain text typed.
            if (ResolvedItem.ResolvedSuccessfully)
            {
                if (ResolvedItem.IsDistributionList)
                {
                    BreakingDistributionListLogic(ResolvedItem, cancelable);
                }
                else
                {
                    AddResolvedItem(ResolvedItem);
                }
            }
            else
            {
                richTextBox1.AppendText(UnresolvedItem + Delimiter + " ");
            }
        }

        #endregion Unresolving items manipulation

        #region Distribution list logic

        private void BreakingDistributionListLogic(IResolvable ResolvedItem, bool cancelable)
        {
            // The dialog is shown only when group rights are accepted and the Resolver calls the
            // name a valid rights group. The list stays whole only if the user then declines to
            // expand it; in every other case its members are added.
            if (acceptGroupRightsAsUsers && Resolver.IsValidRightsGroup(ResolvedItem.Name)
                && !userWishesToBreakDistributionList(ResolvedItem.Name))
            {
                AddResolvedItem(ResolvedItem);
            }
            else
            {
                AddResolvedItems(Resolver.BreakDistributionList(ResolvedItem, cancelable));
            }
        }

        private bool userWishesToBreakDistributionList(string listName)
        {
            // Returns true only when the dialog result is Yes.
            return (Client.UI.MessageBoxExLib.LocalizedMessageBox.Show(
                "If you expand the list, Outlook will replace the list with its members.You will not be able to collapse it again.\n Do you wish to Expand it?"
                , "Break Distribution List - " + listName, Client.UI.MessageBoxExLib.MessageBoxExButtons.YesNo,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == Client.UI.MessageBoxExLib.DialogResultEx.Yes);
        }

        #endregion Distribution list logic

        #region Identify Resolved Items

        private IResolvable getResolvedItemForSelectedItem()
        {
            return getResolvedItemFromResolvedItemManager(getItemIDforSelectedItem());
        }

        private IResolvable getResolvedItemFromResolvedItemManager(string itemID)
        {
            return ResolvedItemsDictionary[itemID];
        }

        private string getItemIDforSelectedItem()
        {
            return extractIDfromRTFText(SelectedRtf);
        }

        /// <summary>
        /// Searches for "ID&gt;" and then skips three characters past it. For
        /// "x&lt;ID&gt;a@x&lt;EndID&gt;", "ID&gt;" is found at 2, the start becomes 5,
        /// &lt;EndID&gt; is at 8, and the result is "a@x". Returns empty when either tag is
        /// missing.
        /// </summary>
        private string extractIDfromRTFText(string rtfText)
        {
            var startIndex = rtfText.IndexOf(tagStartID.Substring(1));
            int endIndex = rtfText.IndexOf(tagEndID);
            if (startIndex == -1
                ||
                endIndex == -1)
            {
                return string.Empty;
            }
            else
            {
                startIndex += (tagStartID.Length - 1);
                return rtfText.Substring(startIndex, endIndex - startIndex);
            }
        }

        #endregion Identify Resolved Items

        #region Selection improvements

        /// <summary>
        /// Any exception while computing the range is ignored, and the selection is left as it was.
        /// </summary>
        private void TrySelectTheEntireWord()
        {
            try
            {
                SelectTheEntireWord();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Searches back from one character before the caret for &lt;Name&gt;, and when none is
        /// found, or it is at the very start, uses the position just after the first tag. With
        /// "&lt;Name&gt;Alice&lt;ID&gt;a@x&lt;EndID&gt;&lt;EndName&gt;" and the caret at 8, the
        /// start is 6 and &lt;EndName&gt; is at 25, so 28 characters are selected. With no
        /// &lt;EndName&gt; found, the range runs to the end of Text.
        /// </summary>
        private void SelectTheEntireWord()
        {
            int startOfSearch = SelectionStart == 0 ? 0 : SelectionStart - 1;
            int nameBeginning = Text.LastIndexOf(tagStartName, startOfSearch);
            if (nameBeginning < tagStartName.Length)
            {
                nameBeginning = tagStartName.Length;
            }
            int nameEnd = Text.IndexOf(tagEndName, nameBeginning);
            if (nameEnd == -1)
            {
                nameEnd = Text.Length;
            }
            int length = nameEnd - nameBeginning + tagEndName.Length;
            if (nameBeginning <= startOfSearch)
            {
                Select(nameBeginning, length);
            }
        }

        #endregion Selection improvements

        /// <summary>
        /// Calls the handlers stored through the NamesChanged accessors, always passing this
        /// control as sender.
        /// </summary>
        private void OnNamesChanged(object sender, EventArgs e)
        {
            if (m_namesChanged != null)
            {
                m_namesChanged(this, e);
            }
        }

        public event EventHandler NamesChanged
        {
            add { m_namesChanged += value; }
            remove { m_namesChanged -= value; }
        }

    }
}
