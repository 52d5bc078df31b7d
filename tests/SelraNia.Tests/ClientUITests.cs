using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Common.Spelling;
using SelraNia.Client.UI;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Documents.Dialogs;
using SelraNia.Client.UI.Documents.TemplateFields;
using SelraNia.Client.UI.Documents.UserControls;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.UI.Print;
using SelraNia.Client.UI.Search.Forms;
using SelraNia.Client.UI.Spelling;
using SelraNia.Common.ClientDataSets;
using Xunit;
using ViewSpelling = SelraNia.Client.View.Spelling;
using Word = Microsoft.Office.Interop.Word;

namespace SelraNia.Tests
{
    /// <summary>
    /// 026 Client.UI: dialogs built on BaseOkCancelDialog, MessageBoxEx and the template field
    /// controls, shown for real (under Xvfb) and driven through their own buttons.
    /// </summary>
    public class ClientUITests
    {
        public ClientUITests()
        {
            // The client log is configured once per process, from CommonTests' settings.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(CommonTests).TypeHandle);
        }

        /// <summary>
        /// Clicks the button of the first open form of type T whose text is buttonText, once that
        /// form is shown; the modal call under test then returns.
        /// </summary>
        private static void ClickWhenShown<T>(string buttonText) where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                Button button = form == null ? null : FindButton(form, buttonText);
                if (button == null)
                    return;
                timer.Dispose();
                button.PerformClick();
            };
            timer.Start();
        }

        private static Button FindButton(Control parent, string text)
        {
            foreach (Control c in parent.Controls)
            {
                Button found = c as Button != null && c.Text == text ? (Button)c : FindButton(c, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Theory]
        [InlineData("OK", DialogResult.OK)]
        [InlineData("Cancel", DialogResult.Cancel)]
        public void OkCancelDialogReturnsTheResultOfTheButtonClicked(string button, DialogResult expected)
        {
            using (UrlInputForm dialog = new UrlInputForm())
            {
                dialog.Url = "http://server/doc";
                dialog.Show();
                FindButton(dialog, button).PerformClick();
                Assert.Equal(expected, dialog.DialogResult);
                Assert.False(dialog.Visible);
                Assert.Equal("http://server/doc", dialog.Url);
            }
        }

        [Fact]
        public void MessageBoxShowsAndReturnsTheButtonChosen()
        {
            ClickWhenShown<Form>("No");
            DialogResultEx result = LocalizedMessageBox.Show("Delete the entries?", "SelraNia",
                MessageBoxExButtons.YesNoCancel, MessageBoxIcon.Question, true, "ClientUITests." + Guid.NewGuid());
            Assert.Equal(DialogResultEx.No, result);
        }

        [Fact]
        public void CheckedListFieldShowsTheStoredKeysByNameAndGivesThemBack()
        {
            CTemplateDataset template = ColourTemplate();
            using (CheckedListTemplateField control = new CheckedListTemplateField(template, 5))
            {
                Bind(control, "3,7");
                Assert.Equal("3,7", control.ValueAsString);
                Assert.Equal("Red, Blue", control.ValueDisplayString);
            }
        }

        [Fact]
        public void CheckedListFieldStillShowsASavedChoiceWhoseValueWasDisabled()
        {
            CTemplateDataset template = ColourTemplate();
            AddLookup(template, 9, "Green", 3, false);
            using (CheckedListTemplateField control = new CheckedListTemplateField(template, 5))
            {
                control.RePopulateList(template, 5, "9");
                Bind(control, "9");
                Assert.Equal("Green", control.ValueDisplayString);
            }
        }

        private static CTemplateDataset ColourTemplate()
        {
            CTemplateDataset template = new CTemplateDataset();
            CTemplateDataset.TemplateRow templateRow = template.Template.NewTemplateRow();
            templateRow.TemplateID = 1;
            template.Template.AddTemplateRow(templateRow);
            CTemplateDataset.FieldsRow field = template.Fields.NewFieldsRow();
            field.FieldID = 5;
            field.Name = "Colour";
            field.Required = false;
            template.Fields.AddFieldsRow(field);
            AddLookup(template, 3, "Red", 2, true);
            AddLookup(template, 7, "Blue", 1, true);
            return template;
        }

        /// <summary>As the field factory does: bound first, then placed on a shown form.</summary>
        private static void Bind(CheckedListTemplateField control, string storedValue)
        {
            CDocDataSet doc = new CDocDataSet();
            CDocDataSet.CustomFieldsRow value = doc.CustomFields.NewCustomFieldsRow();
            value.StringValue = storedValue;
            control.DataSource = value;
            Form host = new Form();
            host.Controls.Add(control);
            host.Show();
            control.Disposed += (s, e) => host.Dispose();
        }

        private static void AddLookup(CTemplateDataset template, long id, string text, int sortOrder, bool enabled)
        {
            CTemplateDataset.LookupValuesRow row = template.LookupValues.NewLookupValuesRow();
            row.LookupID = id;
            row.FieldID = 5;
            row.Value = text;
            row.SortOrder = sortOrder;
            row.Enabled = enabled;
            template.LookupValues.AddLookupValuesRow(row);
        }

        [Fact]
        public void DateBoxWithoutADateGivesNoValueToItsBinding()
        {
            using (ABDateTimeCalendarCombo box = new ABDateTimeCalendarCombo())
            {
                box.BindableValue = DBNull.Value;
                Assert.Equal(DBNull.Value, box.BindableValue);
            }
        }

        [Fact]
        public void DateOnlyBoxGivesNoonUnderACultureWithAnotherShortDate()
        {
            CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            try
            {
                using (ABDateOnlyCalendarCombo box = new ABDateOnlyCalendarCombo())
                {
                    box.Value = DateTime.Today.AddHours(9.5);
                    Assert.Equal(DateTime.Today.AddHours(12), box.Value);
                    Assert.Equal(DateTime.Today.AddHours(12), box.BindableValue);
                }
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void RemindersPanelKeepsTheRecipientsReminderWhenTheCreatorsIsSet()
        {
            DateTime recipients = DateTime.Today.AddDays(2).AddHours(9);
            using (RemindersPanel panel = new RemindersPanel())
            {
                panel.RecipientsReminderTime = recipients;
                panel.CreatorReminderTime = DateTime.Today.AddDays(1).AddHours(8);
                Assert.Equal(recipients, panel.RecipientsReminderTime);
            }
        }

        [Fact]
        public void RecipientsBoxKeepsANameTheResolverCannotMatch()
        {
            using (RecipientsTextBox box = new RecipientsTextBox { Resolver = (IResolver)new EmptyAddressBook().GetTransparentProxy() })
            {
                box.Text = "Zed";
                box.ResolveAll(false);
                Assert.Equal("Zed; ", box.Text);
            }
        }

        /// <summary>An address book that finds none of the names typed.</summary>
        private class EmptyAddressBook : RealProxy
        {
            public EmptyAddressBook() : base(typeof(IResolver)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(new ResolvedGALEntry((string)call.Args[0]), null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void TaskDurationPastTheLastDateGivesTheLastDueDate()
        {
            using (TaskDetailsInfoPane pane = new TaskDetailsInfoPane())
            {
                pane.RegisterDateEvents();
                pane.Duration = int.MaxValue;
                Assert.Equal(DateTimePicker.MaximumDateTime.Date, pane.DateTo.Date);
            }
        }

        [Fact]
        public void PrinterDialogKeepsTheActivityCountItWasGiven()
        {
            using (PrinterDialog dialog = new PrinterDialog())
            {
                dialog.TopLatestActivities = 5;
                dialog.Show();
                FindButton(dialog, "OK").PerformClick();
                Assert.Equal((ushort)5, dialog.TopLatestActivities);
            }
        }

        [Fact]
        public void ProgressFormClosesItselfOnceTheFormItGuardsIsGone()
        {
            using (SimpleProgressForm progress = new SimpleProgressForm { LockedForm = new Form() })
            {
                progress.Show();
                progress.LockedForm.Dispose();
                for (int i = 0; i < 60 && progress.Visible; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                Assert.False(progress.Visible);
            }
        }

        [Fact]
        public void SearchViewShowsItsProgressAgainForASearchAfterAFailedOne()
        {
            using (SearchView view = new SearchView())
            {
                view.Show();
                view.HideSearchResultsPanel();
                view.HideSearchResults();
                view.HideSearchResultsPanel();
                Assert.False(((SplitContainer)view.Controls.Find("splitContainer1", true)[0]).Panel2Collapsed);
            }
        }

        [Fact]
        public void BoxesDisabledBeforeTheyHaveAParentBecomeReadOnly()
        {
            using (ABJanusNumericEditBox number = new ABJanusNumericEditBox { Enabled = false })
            using (ABTextBox text = new ABTextBox { Enabled = false })
            {
                Assert.True(number.ReadOnly);
                Assert.True(text.ReadOnly);
            }
        }

        [Fact]
        public void SpellCheckThatFailsLeavesNoDocumentOrOwnWordOpen()
        {
            string text = "Helo wrld";
            using (BusySpeller shared = new BusySpeller(true))
            {
                Assert.Throws<SpellingException>(() => shared.CheckSpellingWithRetry(new IntPtr(1), ref text, TextFormat.Plain));
                Assert.Equal(0, shared.WordApp.Documents.Count);
            }
            using (BusySpeller own = new BusySpeller(false))
            {
                Assert.Throws<SpellingException>(() => own.CheckSpellingWithRetry(new IntPtr(1), ref text, TextFormat.Plain));
                Assert.Null(own.WordApp);
            }
            using (BusyViewSpeller shared = new BusyViewSpeller(true))
            {
                Assert.Throws<ViewSpelling.SpellingException>(() => shared.CheckSpellingWithRetry(new IntPtr(1), ref text, TextFormat.Plain));
                Assert.Equal(0, shared.WordApp.Documents.Count);
            }
            using (BusyViewSpeller own = new BusyViewSpeller(false))
            {
                Assert.Throws<ViewSpelling.SpellingException>(() => own.CheckSpellingWithRetry(new IntPtr(1), ref text, TextFormat.Plain));
                Assert.Null(own.WordApp);
            }
        }

        [Fact]
        public void SpellCheckGivesCorrectedLinesBackWithTheControlsLineBreaks()
        {
            string text = "Helo\r\nworld", viewText = text;
            using (CorrectingSpeller speller = new CorrectingSpeller())
                Assert.Equal(SpellingResult.CheckPerformed_Changed, speller.CheckSpellingWithRetry(new IntPtr(1), ref text, TextFormat.Plain));
            using (CorrectingViewSpeller speller = new CorrectingViewSpeller())
                Assert.Equal(SpellingResult.Corrected, speller.CheckSpellingWithRetry(new IntPtr(1), ref viewText, TextFormat.Plain));
            Assert.Equal("Hello\r\nworld", text);
            Assert.Equal("Hello\r\nworld", viewText);
        }

        /// <summary>Its Word finds the first word misspelled, and the user takes the suggestion.</summary>
        private class CorrectingSpeller : SpellingChecker
        {
            /// <summary>As Word takes it in: before the document's last paragraph mark.</summary>
            protected override void ImportText(Word._Document document, string text, TextFormat format) { document.Content.InsertBefore(text); }

            protected override int GetErrorsCount(Word._Document document) { return 1; }

            protected override void DoSpellingCheck(Word._Document document) { document.Range(0, 4).Text = "Hello"; }
        }

        /// <summary>027's checker, whose Word finds and corrects the same word.</summary>
        private class CorrectingViewSpeller : ViewSpelling.SpellingChecker
        {
            /// <summary>As Word takes it in: before the document's last paragraph mark.</summary>
            protected override void ImportText(Word._Document document, string text, TextFormat format) { document.Content.InsertBefore(text); }

            protected override int GetErrorsCount(Word._Document document) { return 1; }

            protected override void DoSpellingCheck(Word._Document document) { document.Range(0, 4).Text = "Hello"; }
        }

        /// <summary>Its Word refuses the text, as a busy Word does.</summary>
        private class BusySpeller : SpellingChecker
        {
            public BusySpeller(bool oneWordInstance) : base(oneWordInstance) { }

            public Word._Application WordApp { get { return application; } }

            protected override void ImportText(Word._Document document, string text, TextFormat format)
            {
                throw new COMException("The application is busy.");
            }
        }

        /// <summary>027's checker, whose Word refuses the text in the same way.</summary>
        private class BusyViewSpeller : ViewSpelling.SpellingChecker
        {
            public BusyViewSpeller(bool oneWordInstance) : base(oneWordInstance) { }

            public Word._Application WordApp { get { return application; } }

            protected override void ImportText(Word._Document document, string text, TextFormat format)
            {
                throw new COMException("The application is busy.");
            }
        }
    }
}
