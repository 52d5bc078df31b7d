using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Common.Spelling;
using SelraNia.Client.View.Spelling;

namespace SelraNia.Client.View.CommonControls
{
	/// <summary>
	/// Custom class for EditBox (inherit from Janus.Windows.GridEX.EditControls.EditBox and add more features).
	/// </summary>
	public class EditBox : Janus.Windows.GridEX.EditControls.EditBox, ISpellCheck
	{
		#region Public Properties
		/// <summary>
		/// Sets this property to set/unset control's ReadOnly.
		/// </summary>
		public new bool ReadOnly
		{
			get
			{
				return base.ReadOnly;
			}
			set
			{
				base.ReadOnly = value;
				// The back color is reset to the window color in both states, so read-only shows
				// only through the italic font.
				this.BackColor = SystemColors.Window;
				FontStyle fontStyle = FontStyle.Regular;
				if (base.ReadOnly)
				{
					// Font is italicized to edit box when it's ReadOnly property is true
					fontStyle = FontStyle.Italic;
				}
				// The new font keeps the family and size but only this style, so any bold or
				// underline set earlier is dropped.
				this.Font = new Font(this.Font, fontStyle);
			}
		}
		#endregion Public Properties

		#region Private Fields
		private bool m_allowSpellCheck = false;
		#endregion

		#region ISpellCheck implementation

		/// <summary>
		/// Spell check property on the Edit box.
		/// Only used to manipulate the Context Menu Items
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowSpellCheck
		{
			get { return this.m_allowSpellCheck; }
			set { this.m_allowSpellCheck = value; }
		}

		/// <summary>
		/// Allow spell checking in RightToLeft language.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool RightToLeftOnStartup
		{
			set
			{
				// Write-only: it sets the reading direction and cannot be read back.
				if (value == true)
				{
					this.RightToLeft = RightToLeft.Yes;
				}
				else
				{
					this.RightToLeft = RightToLeft.No;
				}
			}
		}

		/// <summary>
		/// Default black-box referencing to SpellingChecker objet.
		/// </summary>
		public SpellingResult CheckSpelling()
		{
			return SpellingChecker.CheckSpelling(this, TextFormat.Plain);
		}

		#endregion

	}
}
