namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// Represents an item for the reminders  combo box
    /// </summary>
    public class RecurrenceListItem
    {
        #region Properties
        /// <summary>
        /// The key of this item
        /// </summary>
        public int Key { get; set; }
        /// <summary>
        /// The displayed value of this item
        /// </summary>
        public string Value { get; set; }
        #endregion Properties
        /// <summary>
        /// Initializes a new instance of the <see cref="RecurrenceListItem"/> class. 
        /// </summary>
        /// <param name="key">integer value</param>
        /// <param name="value">the culture value</param>
        public RecurrenceListItem(int key, string value)
        {
            // The key is kept apart from the display text, so selection logic can compare keys
            // while the text changes with the culture.
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Returns the friendly name of this item
        /// </summary>
        /// <returns>a string representing the value of this item</returns>
        public override string ToString()
        {
            // Combo boxes call ToString to render items, so this controls what the user sees; a
            // null Value shows as an empty entry.
            return Value;
        }
    }
}
