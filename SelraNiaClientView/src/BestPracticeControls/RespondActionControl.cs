using System.Windows.Forms;
using SelraNia.Common.BestPractice;

namespace SelraNia.Client.View.BestPracticeControls
{
    /// <summary>
    /// The text a Respond action adds to the user's answer.
    /// </summary>
    public class RespondActionControl : BaseActionParamsControl
    {
        private readonly TextBox m_text;

        public RespondActionControl()
        {
            Controls.Add(new Label { Text = "Response text:", Dock = DockStyle.Top, Height = 18 });
            m_text = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Name = "textResponse" };
            Controls.Add(m_text);
            m_text.BringToFront();
        }

        public override BestPracticeActionType Type
        {
            get { return BestPracticeActionType.Respond; }
        }

        protected override string Value
        {
            get { return m_text.Text; }
            set { m_text.Text = value; }
        }
    }
}
