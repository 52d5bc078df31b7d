using System.Windows.Forms;
using SelraNia.Client.Common.Spelling;
using SelraNia.Client.UI.Spelling;

namespace SelraNia.Client.UI.Documents.CommonControls
{
	/// <summary>
	/// Specialized TextBox which contains Spellcheck
	/// </summary>
	public class SpellCheckTextBox: TextBox, ISpellCheck
	{
		#region Protected Methods
		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);

			// Handled starts true so F7 and the A key count as handled; the default branch resets
			// it for every other key.
			e.Handled = true;

			switch (e.KeyCode)
			{
				case Keys.F7:
					CheckSpelling();
					break;
				case Keys.A:
					if (e.Control)
						SelectAll();
					break;
				default:
					e.Handled = false;
					break;
			}
		}
		#endregion

		#region ISpellCheck Members
		/// <summary>
		/// Perform spelling check
		/// </summary>
		/// <param name="silent">
		///  false	(default) will display a dialog in which to handle misspelled words and suggestions.
		///  true	 will check silently, without user interface
		///  </param>
		public SpellingResult CheckSpelling(bool silent)
		{
			// Checks this control's contents as plain text, so the check is not limited to a
			// selection.
			return SpellingChecker.CheckSpelling(this, TextFormat.Plain, silent);
		}
		/// <summary>
		/// Perform spelling check with UI
		/// </summary>
		public SpellingResult CheckSpelling()
		{
			return CheckSpelling(false);
		}
		#endregion
	}
}
