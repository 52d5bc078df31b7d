using System;
using System.Drawing;
using System.ComponentModel;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX;

namespace SelraNia.Client.UI.CommonControls
{
	/// <summary>
	/// Summary description for ABJanusNumericEditBox.
	/// </summary>
	public class ABJanusNumericEditBox : NumericEditBox
	{
		#region Members

		bool m_Enabled = true;
		private System.ComponentModel.IContainer components;
		private Color backColor;
		private BorderStyle m_BorderStyle;
		private bool m_HideBorderUponDisable;

		#endregion Members

        #region Ctor

        /// <summary>
        /// This constructor also runs init(), so backColor and m_BorderStyle capture the original values.
        /// </summary>
        public ABJanusNumericEditBox()
        {
            InitializeComponent();
            init();
        }

        public ABJanusNumericEditBox(System.ComponentModel.IContainer container)
        {
            // Required to support the Component Designer
            container.Add(this);
            InitializeComponent();
            init();
        }

        #endregion Ctor

        #region Private Implementation

        private void init()
        {
            backColor = BackColor;
            m_BorderStyle = this.BorderStyle;
        }

		#endregion Private Implementation
	
		#region Properties

		/// <summary>
		/// This hides the base Enabled. Disabling makes the box read-only with the parent's
		/// background instead of truly disabling it.
		/// </summary>
		public new bool Enabled
		{
			get
			{
				return m_Enabled;
			}
			set
			{
				if (value)
				{
					ReadOnly = false;
					BackColor = backColor;
					if (m_HideBorderUponDisable)
					{
						BorderStyle = m_BorderStyle;
						// The one-pixel shift happens only on a real state change, so repeated
						// sets do not drift the control.
						if (!m_Enabled)
							Location = new System.Drawing.Point(Location.X, Location.Y - 1);
					}
				}
				else
				{
					ReadOnly = true;
					// Without a parent yet, as in designer code, the usual form background is used.
					BackColor = this.Parent != null ? this.Parent.BackColor : SystemColors.Control;
					
					if (m_HideBorderUponDisable)
					{
						BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
						// Moves down one pixel while the border is hidden, to keep text aligned
						// with neighbours.
						if (m_Enabled)
							Location = new System.Drawing.Point(Location.X, Location.Y + 1);
					}
				}
				// This is updated last because the branches above compare against the previous
				// state.
				m_Enabled = value;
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
        
		[Browsable(false)]
		public bool IsDecimalFormat
		{
			get
			{
                // Any mask other than Decimal reads as false. Setting false always selects
                // Default.
                return FormatMask == NumericEditFormatMask.Decimal;
			}
			set
			{
				if(value)
                    FormatMask = NumericEditFormatMask.Decimal;
				else
                    FormatMask = NumericEditFormatMask.Default;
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
