using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using eBook.Buttons;
using eBook.Buttons.ClickFunction;
using eBook.Control;
using eBook.Model;
using eBook.Utility;
using Xunit;

namespace eBook.Tests
{
    // The toolbar buttons' click functions and their click handling, as a button runs them.
    public class ButtonsTests
    {
        [Fact]
        public void TheExplorerButtonsClickAsksThePageToOpenTheExplorer()
        {
            ButtonClick click = new ExecuteExplorer();
            int before = HtmlPage.Window.Invocations.Count;

            click.click();

            var call = HtmlPage.Window.Invocations.Skip(before).Single();
            Assert.Equal("OpenFileCMDexplorer", call.Key);
            Assert.Equal("explorer.exe", call.Value[0]);
        }

        [Fact]
        public void TheFullScreenButtonsClickTogglesThePlugInBetweenFullScreenAndWindow()
        {
            var content = (Application.Current ?? new Application()).Host.Content;
            bool start = content.IsFullScreen;
            ButtonClick click = new FullScreen();

            click.click();
            Assert.Equal(!start, content.IsFullScreen);
            click.click();
            Assert.Equal(start, content.IsFullScreen);
        }

        [Fact]
        public void ClickIsRaisedForTheSecondPressWithinTheTimeoutAndTheNextPressStartsAnew()
        {
            var manager = new MouseClickManager(null, 2000);
            int clicks = 0;
            manager.Click += (s, e) => clicks++;

            manager.HandleClick(null, new MouseButtonEventArgs());
            Assert.Equal(0, clicks);
            manager.HandleClick(null, new MouseButtonEventArgs());
            Assert.Equal(1, clicks);
            manager.HandleClick(null, new MouseButtonEventArgs());
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void APressAfterTheTimeoutOnlyArmsAgainWithoutAClick()
        {
            var manager = new MouseClickManager(null, 50);
            int clicks = 0;
            manager.Click += (s, e) => clicks++;

            manager.HandleClick(null, new MouseButtonEventArgs());
            Thread.Sleep(500);
            manager.HandleClick(null, new MouseButtonEventArgs());

            Assert.Equal(0, clicks);
        }

        // A toolbar as the reading screen holds it: the controller's buttons redrawn through one image control.
        static void NewToolbar()
        {
            ButtonController.Controller.Clear();
            CalvaVo.buttonImageControl = new ButtonImageControl();
            PlayFunction.PlayController = new PlayControlBase();
            PlayFunction.DrawingType = DrawingType.None;
        }

        static void Press(ButtonBase button)
        {
            button.MouseClick_Click(button.Button, new MouseButtonEventArgs());
        }

        [Fact]
        public void ThePenButtonsOfTheControllerTurnThePenOnShownPressedAndOffAgain()
        {
            NewToolbar();
            Config.threeColorButton = true;
            try
            {
                var red = ButtonController.Controller.CreateButton("RedBrush");
                var blue = ButtonController.Controller.CreateButton("BlueBrush", null);
                Assert.Same(red, ButtonController.Controller.CreateButton("RedBrush", "btnOther"));

                Press(red);
                Assert.Equal(DrawingType.RedBrush, PlayFunction.DrawingType);
                Assert.True(red.isPressed);
                Assert.Equal(Visibility.Collapsed, blue.Button.Visibility);

                // The three pens share one slot: the one chosen shows, pressed, in place of the others.
                Press(blue);
                Assert.Equal(DrawingType.BlueBrush, PlayFunction.DrawingType);
                Assert.True(blue.isPressed);
                Assert.Equal(Visibility.Visible, blue.Button.Visibility);
                Assert.Equal(Visibility.Collapsed, red.Button.Visibility);

                Press(blue);
                Assert.Equal(DrawingType.None, PlayFunction.DrawingType);
                Assert.False(blue.isPressed);
                Assert.Equal(Visibility.Visible, red.Button.Visibility);
            }
            finally
            {
                Config.threeColorButton = false;
            }
        }

        [Fact]
        public void WithoutTheThreeColourSlotAPenButtonClearsThePenBeforeItsClickSoItStaysOn()
        {
            NewToolbar();
            var red = ButtonController.Controller.CreateButton("RedBrush");

            Press(red);
            Press(red);

            Assert.Equal(DrawingType.RedBrush, PlayFunction.DrawingType);
            Assert.True(red.isPressed);
        }

        [Fact]
        public void ADisabledButtonIgnoresItsClickAndANameWithoutACaseMakesNoButton()
        {
            NewToolbar();
            var red = ButtonController.Controller.CreateButton("RedBrush");
            red.ButtonStatus = ButtonBase.BtnStatus.Disable;

            Press(red);

            Assert.Equal(DrawingType.None, PlayFunction.DrawingType);
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => ButtonController.Controller.CreateButton("NoSuchButton"));
        }

        [Fact]
        public void AToolbarIsSavedUnderTheNamesItsLoadReadsBack()
        {
            NewToolbar();
            var box = new WrapPanel();
            var setting = new ToolBarSetting();
            setting.Buttons.AddRange(new ButtonBase[] { new FileExportButton(null), new WebBrowserButton(null), new SyncExamMenuButton(null), new ToolBarExitEbookButton(null), new ClickZoom(null), new ZoomButton(null) });
            foreach (var button in setting.Buttons)
                box.Children.Add(button.Button);

            XElement saved = setting.GetToolBarSetting();

            Assert.Equal(new[] { "FileExport", "WebBrowser", "SyncExamMenu", "ToolBarExitEbookButton", "ZoomIO1", "ZoomIO" },
                saved.Elements("Button").Select(b => b.Attribute("Name").Value));
            Assert.All(saved.Elements("Button"), b => Assert.Equal("5", b.Attribute("Group").Value));

            // Saved for the teacher's "No", the tool box and the buttons in it are left out.
            XElement withoutToolBox = setting.GetToolBarSetting(MessageBoxResult.No);
            Assert.Equal("False", withoutToolBox.Attribute("ToolBox").Value);
            Assert.Empty(withoutToolBox.Elements("Button"));
        }
    }
}
