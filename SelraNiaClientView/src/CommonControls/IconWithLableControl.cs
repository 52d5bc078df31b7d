using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing.Text;

using SelraNia.Client.UI;

namespace SelraNia.Client.View.CommonControls
{
	/// <summary>
	/// A IconWithLableControl contains an icon and a label, at the bottom there is a line, underline the label.
	/// </summary>
	public partial class IconWithLableControl : BaseControl
	{
		#region Nested Types
		/// <summary>
		/// Background style: solid background color or gradient background color
		/// </summary>
		public enum BackgroundStyleEnum
		{
			/// <summary>
			/// Solid background color
			/// </summary>
			SolidColor,

			/// <summary>
			/// Gradient background color
			/// </summary>
			GradientColor,
		}

		/// <summary>
		/// Line placed at the bottom of control and under the label, like a underline or a single border or just a partial border.
		/// </summary>
		public enum BackgroundBorderStyleEnum
		{
			/// <summary>
			/// None
			/// </summary>
			None,

			/// <summary>
			/// Underline
			/// </summary>
			Underline,

			/// <summary>
			/// Single border
			/// </summary>
			Single,

			/// <summary>
			/// Double border
			/// </summary>
			Double,

			/// <summary>
			/// Partial border
			/// </summary>
			Partial,
		}
		#endregion

		#region Fields

		private LinearGradientMode linearGradientMode;
		private Color gradientEndColor = Color.White;
		private Color gradientStartColor = Color.DarkGray;
		private BackgroundBorderStyleEnum backgroundBorderStyle;
		private BackgroundStyleEnum backgroundStyle;
		private Color hoverBackColor = Color.DarkGray;
		private Color hoverTextColor = Color.White;
		private Color lineColor = Color.WhiteSmoke;
		private string text;

		private Color textBackColor = Color.DarkGray;
		private Color textForeColor = Color.White;
		/// <summary>
		/// The height of this font sets the height of the bottom band, the border rectangles and
		/// the text position.
		/// </summary>
		private Font textFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);

		private int distanceFromImage = 2;
		private bool fullHeightBackground = false;
		private bool hoverChangeColor = false;

		/// <summary>
		/// These hold the colors and style in use before a hover, for HoverLeave to put back.
		/// </summary>
		private Color tempBackColor = Color.Empty;
		private Color tempForeColor = Color.Empty;
		private BackgroundStyleEnum tempBackgroundStyle;
		#endregion

		#region Constructor
		/// <summary>
		/// Creates an instance
		/// </summary>
		public IconWithLableControl()
		{
			this.InitializeComponent();
			// All drawing happens in OnPaint, with the background erase skipped and a back buffer,
			// which avoids flicker when the control is invalidated on resize.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
							ControlStyles.OptimizedDoubleBuffer, true);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the linear gradient mode.
		/// </summary>
		/// <value>The linear gradient mode.</value>
		[Browsable(true)]
		[Category("Special Design")]
		public LinearGradientMode LinearGradientMode
		{
			get
			{
				return this.linearGradientMode;
			}
			set
			{
				// Unlike most setters here, this one and the hover settings do not invalidate.
				// They show at the next paint or hover.
				this.linearGradientMode = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [hover change color].
		/// </summary>
		/// <value><c>true</c> if [hover change color]; otherwise, <c>false</c>.</value>
		[Browsable(true)]
		[Category("Special Design")]
		public bool HoverChangeColor
		{
			get
			{
				return this.hoverChangeColor;
			}
			set
			{
				this.hoverChangeColor = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [full height background].
		/// </summary>
		/// <value><c>true</c> if [full height background]; otherwise, <c>false</c>.</value>
		[Browsable(true)]
		[Category("Special Design")]
		public bool FullHeightBackground
		{
			get
			{
				return this.fullHeightBackground;
			}
			set
			{
				this.fullHeightBackground = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the icon text.
		/// </summary>
		/// <value>The icon text.</value>
		[Category("Special Design")]
		[Localizable(true)]
		public string IconText
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the color of the text.
		/// </summary>
		/// <value>The color of the text.</value>
		[Category("Special Design")]
		public Color TextColor
		{
			get
			{
				return this.textForeColor;
			}
			set
			{
				this.textForeColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the color of the text back.
		/// </summary>
		/// <value>The color of the text back.</value>
		[Category("Special Design")]
		public Color TextBackColor
		{
			get
			{
				return this.textBackColor;
			}
			set
			{
				this.textBackColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the color of the line.
		/// </summary>
		/// <value>The color of the line.</value>
		[Category("Special Design")]
		public Color LineColor
		{
			get
			{
				return this.lineColor;
			}
			set
			{
				this.lineColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the image to be desplayed on the icon.
		/// </summary>
		/// <value>The image to be desplayed on the icon.</value>
		[Category("Special Design")]
		public System.Drawing.Image Image
		{
			get
			{
				return this.pictureBox1.Image;
			}
			set
			{
				this.pictureBox1.Image = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the distance from image.
		/// </summary>
		/// <value>The distance from image.</value>
		[Category("Special Design")]
		public int DistanceFromImage
		{
			get
			{
				return this.distanceFromImage;
			}
			set
			{
				this.distanceFromImage = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the text font.
		/// </summary>
		/// <value>The text font.</value>
		[Category("Special Design")]
		public Font TextFont
		{
			get
			{
				return this.textFont;
			}
			set
			{
				this.textFont = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the back ground style.
		/// </summary>
		/// <value>The back ground style.</value>
		[Category("Special Design")]
		public BackgroundStyleEnum BackGroundStyle
		{
			get
			{
				return this.backgroundStyle;
			}
			set
			{
				this.backgroundStyle = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the color of the gradient start.
		/// </summary>
		/// <value>The color of the gradient start.</value>
		[Category("Special Design")]
		[Localizable(true)]
		public Color GradientStartColor
		{
			get
			{
				return this.gradientStartColor;
			}
			set
			{
				this.gradientStartColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the color of the gradient end.
		/// </summary>
		/// <value>The color of the gradient end.</value>
		[Category("Special Design")]
		[Localizable(true)]
		public Color GradientEndColor
		{
			get
			{
				return this.gradientEndColor;
			}
			set
			{
				this.gradientEndColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the background border style.
		/// </summary>
		/// <value>The background border style.</value>
		[Category("Special Design")]
		public BackgroundBorderStyleEnum BackgroundBorderStyle
		{
			get
			{
				return this.backgroundBorderStyle;
			}
			set
			{
				this.backgroundBorderStyle = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the color of the hover back.
		/// </summary>
		/// <value>The color of the hover back.</value>
		[Category("Special Design")]
		public Color HoverBackColor
		{
			get
			{
				return this.hoverBackColor;
			}
			set
			{
				this.hoverBackColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the color of the hover text.
		/// </summary>
		/// <value>The color of the hover text.</value>
		[Category("Special Design")]
		public Color HoverTextColor
		{
			get
			{
				return this.hoverTextColor;
			}
			set
			{
				this.hoverTextColor = value;
			}
		}
		#endregion

		#region Paint Methods
		/// <summary>
		/// Paints the solid background.
		/// </summary>
		/// <param name="g">The g.</param>
		[DebuggerNonUserCode]
		private void PaintSolidBackground(Graphics g)
		{
			// Without full height, only a band one text line tall at the bottom is filled; its
			// height reaches past the bottom and is clipped. For example, Height 40 and a font 19
			// high fill from y 21 down.
			Rectangle rectangle = this.fullHeightBackground ?
					this.ClientRectangle :
					new Rectangle(0, this.Height - textFont.Height, this.Width, this.Height);

			using (SolidBrush solidBrush = new SolidBrush(this.textBackColor))
			{
				g.FillRectangle(solidBrush, rectangle);
			}
		}

		/// <summary>
		/// Paints the gradient background.
		/// </summary>
		/// <param name="g">The g.</param>
		[DebuggerNonUserCode]
		private void PaintGradientBackground(Graphics g)
		{
			Color startColor = this.gradientStartColor;
			Color endColor = this.gradientEndColor;
			// In right-to-left layout, a horizontal gradient is mirrored by swapping its colors.
			if ((this.RightToLeft == RightToLeft.Yes) && (this.linearGradientMode == LinearGradientMode.Horizontal))
			{
				startColor = this.gradientEndColor;
				endColor = this.gradientStartColor;
			}

			Rectangle rectangle = this.fullHeightBackground ?
				this.ClientRectangle :
				new Rectangle(0, this.Height - this.textFont.Height, this.Width, this.Height);

			// A rectangle with zero width or height makes this brush constructor throw.
			using (LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, startColor, endColor, this.linearGradientMode))
			{
				g.FillRectangle(linearGradientBrush, rectangle);
			}
		}

		/// <summary>
		/// Draws the string.
		/// </summary>
		/// <param name="g">The g.</param>
		private void DrawString(Graphics g)
		{
			int left;
			// Offsets use the image's own pixel width, not the 12-pixel picture box it is
			// stretched into.
			int imageWidth = this.pictureBox1.Image == null ? 0 : this.pictureBox1.Image.Width;

			StringFormat stringFormat = new StringFormat();

			if (this.RightToLeft == RightToLeft.Yes)
			{
				stringFormat.FormatFlags = StringFormatFlags.DirectionRightToLeft;

				// The icon sits 3 pixels from the right edge. With DirectionRightToLeft, the text
				// point is the right end of the text.
				this.pictureBox1.Left = this.Width - imageWidth - 3;
				left = this.Width - imageWidth - this.distanceFromImage;
			}
			else
			{
				stringFormat.Alignment = StringAlignment.Near;

				this.pictureBox1.Left = 3;
				// For example, an image 16 pixels wide with DistanceFromImage 2 puts the text at x
				// 18.
				left = imageWidth + this.distanceFromImage;
			}

			using (SolidBrush solidBrush = new SolidBrush(this.textForeColor))
			{
				// The text top is 3 pixels above one line height from the bottom, for example y 18
				// for Height 40 and a font 19 high.
				g.DrawString(this.text,
								this.textFont,
								solidBrush,
								new PointF(left,
								this.Height - this.textFont.Height - 3),
								stringFormat);
			}
		}

		/// <summary>
		/// Draws the underline.
		/// </summary>
		/// <param name="g">The g.</param>
		[DebuggerNonUserCode]
		private void DrawUnderline(Graphics g)
		{
			using (Pen linePen = new Pen(this.lineColor))
			{
				// Height - 1 is the last visible row; a line at Height would be clipped.
				g.DrawLine(
						linePen,
						0,
						this.Height - 1,
						this.Width,
						this.Height - 1);
			}
		}

		/// <summary>
		/// Draws the single.
		/// </summary>
		/// <param name="g">The g.</param>
		[DebuggerNonUserCode]
		private void DrawSingle(Graphics g)
		{
			using (Pen linePen = new Pen(this.lineColor, 1F))
			{
				// Width and height are one less because DrawRectangle covers one pixel beyond
				// them. The box encloses the bottom band.
				g.DrawRectangle(
						linePen,
						0,
						this.Height - this.textFont.Height,
						this.Width - 1,
						this.textFont.Height - 1);
			}
		}

		/// <summary>
		/// Draws the double.
		/// </summary>
		/// <param name="g">The g.</param>
		[DebuggerNonUserCode]
		private void DrawDouble(Graphics g)
		{
			using (Pen linePen = new Pen(this.lineColor, 2F))
			{
				g.DrawRectangle(
						linePen,
						0,
						this.Height - this.textFont.Height,
						this.Width - 1,
						this.textFont.Height - 1);
			}
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.Paint"></see> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs" /> that contains the event data.</param>
		[DebuggerNonUserCode]
		protected override void OnPaint(PaintEventArgs e)
		{
			// Nothing is painted in the designer, not even the background.
			if (this.DesignMode)
			{
				return;
			}

			// Paint handlers run here first, so the drawing below covers anything they draw.
			base.OnPaint(e);

			// We draw the Background
			if (this.backgroundStyle == BackgroundStyleEnum.SolidColor
							|| VisualStyles.IsActive(this.DesignMode) == false)
			{
				// Solid fill is also used when VisualStyles.IsActive reports false, even with a
				// gradient chosen.
				this.PaintSolidBackground(e.Graphics);
			}
			else
			{
				this.PaintGradientBackground(e.Graphics);
			}

			// Drawing the border
			switch (this.backgroundBorderStyle)
			{
				// The border goes over the background and under the text, which is drawn last.
				case BackgroundBorderStyleEnum.Double:
					this.DrawDouble(e.Graphics);
					break;

				case BackgroundBorderStyleEnum.Single:
					this.DrawSingle(e.Graphics);
					break;

				case BackgroundBorderStyleEnum.Underline:
					this.DrawUnderline(e.Graphics);
					break;

				case BackgroundBorderStyleEnum.None:
				default:
					break;
			}

			// Drwaing the string
			this.DrawString(e.Graphics);
		}
		#endregion

		#region Event Handlings
		/// <summary>
		/// Handles the Resize event of the IconLabel control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void IconLabel_Resize(object sender, EventArgs e)
		{
			// The band position and the icon place depend on Width and Height, so the whole
			// control is redrawn.
			this.Invalidate();
		}

		/// <summary>
		/// Handles the HoverEnter event of the IconLabel control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		[DebuggerNonUserCode]
		private void HoverEnter(object sender, EventArgs e)
		{
			// Enter and leave must alternate: a second enter before a leave would save the hover
			// colors as the originals.
			if (!this.hoverChangeColor)
			{
				return;
			}

			this.tempBackColor = this.textBackColor;
			this.textBackColor = this.hoverBackColor;
			this.tempForeColor = this.textForeColor;
			this.textForeColor = this.hoverTextColor;
			this.tempBackgroundStyle = this.backgroundStyle;
			// Solid fill is forced so the hover back color shows instead of the gradient.
			this.backgroundStyle = BackgroundStyleEnum.SolidColor;

			this.Invalidate();
		}

		/// <summary>
		/// Handles the HoverLeave event of the IconLabel control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		[DebuggerNonUserCode]
		private void HoverLeave(object sender, EventArgs e)
		{
			if (!this.hoverChangeColor)
			{
				return;
			}

			this.textBackColor = this.tempBackColor;
			this.textForeColor = this.tempForeColor;
			this.backgroundStyle = this.tempBackgroundStyle;

			this.Invalidate();
		}
		#endregion

		private void pictureBox1_Click(object sender, EventArgs e)
		{
			// Clicks on the icon are raised as clicks on the control itself.
			this.OnClick(e);
		}
	}
}
