/*
 * Janus combo box that, when disabled, hides itself and shows a disabled ABTextBox in its place
 * holding the combo's text. The text box is created on the first disable, added to the parent's
 * controls at the combo's location and size, and then reused. Enabling shows the combo again and
 * hides the text box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using Janus.Windows.EditControls;

namespace SelraNia.Client.UI.CommonControls
{
	/// <summary>
	/// Summary description for ABJanusUIComboBox.
	/// </summary>
	public class ABJanusUIComboBox : Janus.Windows.EditControls.UIComboBox
	{
		#region Members

		private bool m_HideBorderUponDisable;
		private System.ComponentModel.IContainer components;
		private ABTextBox m_text;

		#endregion Members

        #region Ctor

        public ABJanusUIComboBox()
        {
            InitializeComponent();
        }

        public ABJanusUIComboBox(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        #endregion Ctor


		#region Properties

		public new bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
				Visible = value;
				if (m_text != null)
					m_text.Visible = !value;
				if (!value)
				{
					if (m_text == null)
					{
						m_text = new ABTextBox();
						if (this.Parent == null)
							throw new Exception("You cannot disable this control in the designer. Do it by code!!!\r\nBy Dana Miller");
						this.Parent.Controls.Add
							(m_text);
						// Border setting, location and size are copied only when the text box is
						// created; later changes to the combo do not reach it.
						m_text.HideBorderUponDisable = m_HideBorderUponDisable;
						m_text.Location =Location;
						m_text.Size = Size;
						m_text.Enabled = false;

					}
					m_text.Text = Text;
				}
			}
		}

		[
		Browsable(true),
		DefaultValue(false),
		Description("States whether the border needs to be displayed when the component is disabled")
		]
		public bool HideBorderUponDisable
		{
			get
			{
				return m_HideBorderUponDisable;
			}
			set
			{
				m_HideBorderUponDisable = value;
			}
		}
		#endregion Properties

		#region Component Designer generated code


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
