using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.View.Dialogs;
using SelraNia.Client.View.Forms;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Config;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;
using Xunit;

namespace SelraNia.Tests
{
    /// <summary>
    /// The screens the jobs open, each created as its job creates it and shown under Xvfb, laid out by its .resx: every
    /// visible control lies inside its parent's client area and overlaps none of its siblings, and every label, button,
    /// check box and tab has a caption. They run in an add-in AppDomain that calls ClientViewTests' stand-in process.
    /// </summary>
    public class ScreenTests : IClassFixture<ScreenTests.Channels>
    {
        private static ClientViewTests.ProcessHost Process;
        private static readonly Screens Client = Start();

        private static Screens Start()
        {
            ClientViewTests.Both.Install();
            ClientProcessFixture.FreeClientPort();
            Process = ClientViewTests.Both.InDomain<ClientViewTests.ProcessHost>("SelraNia.Client.Process");
            Process.Serve();
            return ClientViewTests.Both.InDomain<Screens>("SelraNia add-in, ScreenTests");
        }

        [Theory]
        [InlineData("Labels")]
        [InlineData("Settings")]
        [InlineData("Publish")]
        [InlineData("Print options")]
        [InlineData("Recurrent Tasks")]
        [InlineData("E-mail")]
        public void ScreenShowsEveryControlInItsOwnPlaceWithACaption(string screen)
        {
            Assert.Equal(new string[0], Client.Faults(screen));
        }

        public class Channels : IDisposable
        {
            public void Dispose()
            {
                Client.Close();
                Process.Close();
            }
        }

        public class Screens : MarshalByRefObject
        {
            public Screens()
            {
                ClientViewTests.Both.UseOwnPort();
                APIManager.AssemblyName = "SelraNia.Client.Logic";
            }

            /// <summary>The screen as its job creates it, before it is shown.</summary>
            private static Form Create(string screen)
            {
                CDocDataSet item = ClientViewTests.Both.Item(DocTypeEnum.Task, StatusEnum.Active, "T-1", "Budget review", "Omer", "Noa");
                switch (screen)
                {
                    case "Labels":
                        return new LabelsDialog(7, item.PrimaryDoc.FolderID, new List<long> { item.PrimaryDoc.DocID }, true);
                    case "Settings":
                        OptionsDialog options = new OptionsDialog();
                        options.DataBind(7, item, new CTemplateDataset());
                        return options;
                    case "Publish":
                        PublishDialog publish = new PublishDialog();
                        publish.WaitForRefresh = true;
                        publish.DataBind(7, new PublishMeetingData { ItemsToUpdate = new List<CDocDataSet> { item } });
                        return publish;
                    case "Print options":
                        return new PrintOptionsDialog(item);
                    case "Recurrent Tasks":
                        RecurrentTasksForm tasks = new RecurrentTasksForm(7);
                        tasks.DataBind(7);
                        return tasks;
                    case "E-mail":
                        EmailForm email = new EmailForm();
                        email.DataBind(7, item, new CTemplateDataset(), MailDistribution.Everyone);
                        return email;
                }
                throw new ArgumentException(screen);
            }

            public string[] Faults(string screen)
            {
                using (Form form = Create(screen))
                {
                    form.Show();
                    return All(form).Where(Shown).SelectMany(Faults).ToArray();
                }
            }

            private static IEnumerable<string> Faults(Control c)
            {
                if (!c.Parent.ClientRectangle.Contains(c.Bounds))
                    yield return c.Name + " " + c.Bounds + " outside " + c.Parent.Name + " " + c.Parent.ClientRectangle;
                foreach (Control other in c.Parent.Controls.Cast<Control>().TakeWhile(other => other != c))
                    if (Shown(other) && other.Bounds.IntersectsWith(c.Bounds))
                        yield return c.Name + " " + c.Bounds + " overlaps " + other.Name + " " + other.Bounds;
                if ((c is Label || c is ButtonBase || c is TabPage) && string.IsNullOrWhiteSpace(c.Text))
                    yield return c.Name + " (" + c.GetType().Name + ") has no caption";
            }

            /// <summary>A visible control of the screen's own, named as its designer code names it (not a part of a framework control).</summary>
            private static bool Shown(Control c)
            {
                return c.Visible && c.Name.Length > 0;
            }

            private static IEnumerable<Control> All(Control parent)
            {
                return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
            }

            public void Close()
            {
                SelraNia.Client.Process.Proxy.ClientProxy.Instance.Dispose();
            }

            public override object InitializeLifetimeService() { return null; }
        }
    }
}
