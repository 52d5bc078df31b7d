using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelraNia.Client.View.CommonControls
{
	/// <summary>
	/// Numeric control with check box for select numeric value is enabled
	/// </summary>
	public partial class CheckedNumericCombo : UserControl
	{
		#region Public Event
		/// <summary>
		/// Event when check box changed.
		/// </summary>
		public event EventHandler checkChanged;

		/// <summary>
		/// Event when value of RemindersValue changed.
		/// </summary>
		public event EventHandler remindersValueChanged;

		/// <summary>
		/// Public event for checkChanged
		/// </summary>
		public event EventHandler CheckChanged
		{
			// Both event names share one delegate list, so either name reaches the same handlers.
			add { this.checkChanged += value; }
			remove { this.checkChanged -= value; }
		}

		/// <summary>
		/// Public event for remindersValueChanged
		/// </summary>
		public event EventHandler RemindersValueChanged
		{
			add { this.remindersValueChanged += value; }
			remove { this.remindersValueChanged -= value; }
		}
		#endregion

		#region Public Parameters
		/// <summary>
		/// Keep get and set properties of "CheckReminder" property
		/// </summary>
		/// <returns>True, if checkbox is checked. False, if checkbox is unchecked.</returns>
		public bool CheckReminder
		{
			get
			{
				return this.uiCheckBox1.Checked;
			}
			set
			{
				this.uiCheckBox1.Checked = value;
			}
		}

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>The text.</value>
		[Browsable(true)]
		[Localizable(true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get
			{
				return this.uiCheckBox1.Text;
			}
			set
			{
				this.uiCheckBox1.Text = value;
			}
		}

		/// <summary>
		/// Gets / Sets the value of numeric control
		/// </summary>
		/// <returns>
		/// Get : Value of numeric control.
		/// If checkbox is checked, return value of numberic.
		/// If checkbox is unchecked, return -1.
		/// <br />
		/// Set : Set value of numeric control. If value is not positive, set numeric control is disabled.
		/// </returns>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Value
		{
			get
			{
				if (this.uiCheckBox1.Checked)
				{
					// The cast drops any fraction. With no decimal places set, the box holds whole
					// numbers.
					return (int)numericUpDown1.Value;
				}
				// -1 stands for no reminder while the checkbox is clear.
				return -1;
			}
			set
			{
				// Only positive values are stored. Zero or less leaves the old value and the
				// checkbox alone and just disables the box until the checkbox next changes.
				if (value > 0)
				{
					// The box keeps the default range of 0 to 100, so a larger value throws
					// ArgumentOutOfRangeException.
					this.numericUpDown1.Value = value;
					if (this.uiCheckBox1.Checked && this.checkChanged != null)
					{
						this.checkChanged(this, EventArgs.Empty);
					}
				}
				else
				{
					numericUpDown1.Enabled = false;
				}
			}
		}
		#endregion

		#region Public Construtor
		/// <summary>
		/// Constructor of this class
		/// </summary>
		public CheckedNumericCombo()
		{
			this.InitializeComponent();

			// The resource text replaces the designer's fixed caption.
			this.label1.Text = Properties.Resources.RemindersDaysBefore;
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Keep firing remindersValueChanged event.
		/// </summary>
		protected virtual void OnReminderValueChanged()
		{
			if (this.remindersValueChanged != null)
			{
				this.remindersValueChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Keep firing checkChanged event.
		/// </summary>
		protected virtual void OnCheckBoxCheckChanged()
		{
			if (this.checkChanged != null)
			{
				this.checkChanged(this, EventArgs.Empty);
			}
		}
		#endregion

		#region Handle Event On UI
		private void uiCheckBox1_CheckedChanged(object sender, EventArgs e)
		{
			//Enable / disable numeric control if checkbox checked / unchecked
			this.numericUpDown1.Enabled = this.uiCheckBox1.Checked;
			// The box is enabled before listeners are told, so they see it in step with the
			// checkbox.
			this.OnCheckBoxCheckChanged();
		}

		private void numericUpDown1_ValueChanged(object sender, EventArgs e)
		{
			this.OnReminderValueChanged();
		}
		#endregion
	}
}
