using System;
using Microsoft.Office.Core;
using SelraNia.Office.Common.CommandBar;
using SelraNia.Office.Common.Toolbar;
using Xunit;

namespace SelraNia.Tests
{
    public class ToolbarTests
    {
        private static CommandBarPopup FindMenu(CommandBars bars)
        {
            return (CommandBarPopup)bars.ActiveMenuBar.FindControl(MsoControlType.msoControlPopup, Type.Missing, "SelraNiaWord2003Menu");
        }

        [Fact]
        public void ToolbarButtonIsOnTheBarAndInTheMenuAndAClickOnEitherRaisesClickOnce()
        {
            var bars = new CommandBars();
            var toolbar = new Toolbar("SelraNia", bars);
            IButton publish = toolbar.AddGroup("doc", "Document").Add<IButton>(ComponentProperties.Create("Publish"));
            int clicks = 0;
            publish.Click += (s, e) => { Assert.Same(publish, s); clicks++; };

            var barButton = (CommandBarButton)bars["SelraNiaWord2003Toolbar"].Controls[1];
            Assert.Equal("Publish", barButton.Caption);
            Assert.True(barButton.BeginGroup);
            CommandBarPopup menu = FindMenu(bars);
            Assert.Equal("SelraNia", menu.Caption);
            var menuButton = (CommandBarButton)menu.Controls["Publish"];

            barButton.Execute();
            Assert.Equal(1, clicks);
            menuButton.Execute();
            Assert.Equal(2, clicks);
            publish.Label = "Publish now";
            Assert.Equal("Publish now", menuButton.Caption);
        }

        [Fact]
        public void ANewToolbarReplacesTheBarAndMenuOfAnEarlierSession()
        {
            var bars = new CommandBars();
            new Toolbar("SelraNia", bars).AddGroup("doc", "Document").Add<IButton>(ComponentProperties.Create("Publish"));

            var toolbar = new Toolbar("SelraNia 2", bars);

            Assert.Equal(0, bars["SelraNiaWord2003Toolbar"].Controls.Count);
            Assert.Equal(1, bars.ActiveMenuBar.Controls.Count);
            Assert.Equal("SelraNia 2", FindMenu(bars).Caption);
            Assert.Equal(0, FindMenu(bars).Controls.Count);
        }

        [Fact]
        public void ToggleButtonClickedInTheMenuFlipsTheBarButtonAndRaisesClickOnce()
        {
            var bars = new CommandBars();
            var toolbar = new Toolbar("SelraNia", bars);
            IToggleButton track = toolbar.AddGroup("doc", "Document").Add<IToggleButton>(ComponentProperties.Create("Track"));
            int clicks = 0;
            track.Click += (s, e) => clicks++;
            var barButton = (CommandBarButton)bars["SelraNiaWord2003Toolbar"].Controls[1];
            var menuButton = (CommandBarButton)FindMenu(bars).Controls["Track"];

            menuButton.Execute();
            Assert.True(track.Checked);
            Assert.Equal(MsoButtonState.msoButtonDown, barButton.State);
            Assert.Equal(MsoButtonState.msoButtonDown, menuButton.State);
            barButton.Execute();
            Assert.False(track.Checked);
            Assert.Equal(2, clicks);
        }

        [Fact]
        public void ClickOnWordsSendAsAttachmentIsReportedAndCanBeCancelled()
        {
            var bars = new CommandBars();
            var send = (CommandBarButton)bars.ActiveMenuBar.Controls.Add(MsoControlType.msoControlButton, 2188);
            var toolbar = new Toolbar("SelraNia", bars);
            BuiltInControls? clicked = null;
            toolbar.BuiltInControlsManager.BuiltInControlClick += (s, e) => { clicked = e.Control; e.CancelDefault = true; };
            bool? cancelledForWord = null;
            send.Click += (CommandBarButton ctrl, ref bool cancel) => cancelledForWord = cancel;

            send.Execute();

            Assert.Equal(BuiltInControls.SendAsAttachment, clicked);
            Assert.Equal(true, cancelledForWord);
        }
    }
}
