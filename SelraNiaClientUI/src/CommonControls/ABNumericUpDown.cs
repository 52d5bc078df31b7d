using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelraNia.Client.UI.CommonControls
{
	/// <summary>
	/// ABNumericUpDown extends the .Net standard NumericUpDown control and adds some visual
    /// improvements.
	/// Its Enabled property makes the disabled control read-only and gives it the look
	/// of a disabled standard Text Box.
    /// HideBorderUponDisable: when set to true, this property does not display the border of the UpDown control
    /// when Enabled == false.
	/// </summary>
	public class ABNumericUpDown : NumericUpDown
	{
		private bool m_Enabled = true;
		private Color m_BackColor;
        private BorderStyle m_BorderStyle;
		private System.ComponentModel.IContainer components;
        private bool m_HideBorderUponDisable= false;

        /// <summary>
        /// The constructor
        /// </summary>
		public ABNumericUpDown() :  base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			m_BackColor=this.BackColor;
            m_BorderStyle = this.BorderStyle;
		}

        /// <summary>
        /// The constructor
        /// </summary>
		public ABNumericUpDown(System.ComponentModel.IContainer container) : base()
		{
			container.Add(this);

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			m_BackColor=this.BackColor;
            m_BorderStyle = this.BorderStyle;
		}

        /// <summary>
        /// Gets or sets a value that indicates whether the control is enabled
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                // With no parent there is no back colour to copy from, so disabling is refused;
                // enabling never needs a parent.
                if (Parent == null && !value)
                    throw new Exception("You cannot disable this control in the designer. Do it by code!!!\r\nBy Dana Cole");
                m_Enabled = value;
                ReadOnly = !value;
                BackColor = value ? this.m_BackColor : Parent.BackColor;
                //When changing Enabled to true, you need to re-activate the UpDown buttons
                Controls[0].Visible = value;

                // The border saved in the constructor is restored on enable, so border changes
                // made later are lost after a disable and enable cycle.
                if (m_HideBorderUponDisable)
                    BorderStyle = value ? m_BorderStyle : BorderStyle.None;
            }
        }
        /// <summary>
        /// States whether the border needs to be displayed when the component is disabled
        /// </summary>
        [Browsable(true),DefaultValue(false),Description("States whether the border needs to be displayed when the component is disabled")]
        public bool  HideBorderUponDisable
        {
            get { return m_HideBorderUponDisable; }
            set { m_HideBorderUponDisable = value; }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}

}
