using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using eBook.Control;
using Xunit;

namespace eBook.Tests
{
    // The windows and controls of Control/ as the program drives them.
    public class ControlTests
    {
        // The XAML joins a button's Click to its handler; here the handler is called as that join would.
        static void Click(object window, string handler, object sender)
        {
            window.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(window, new object[] { sender, new RoutedEventArgs() });
        }

        [Fact]
        public void APopupWindowGrowsFromItsMiddleThroughAScaleFirstInItsTransforms()
        {
            var window = new Canvas();
            window.RenderTransform = new TranslateTransform();

            new PopupWindowAnimation(window).Popup();

            var group = Assert.IsType<TransformGroup>(window.RenderTransform);
            Assert.IsType<ScaleTransform>(group.Children[0]);
            Assert.Equal(new Point(0.5, 0.5), window.RenderTransformOrigin);
        }

        [Fact]
        public void WithoutAnimationAPopupWindowOnlyShowsAndHides()
        {
            var window = new Canvas { Visibility = Visibility.Collapsed };
            var animation = new PopupWindowAnimation(window) { Enable = false };

            animation.Popup();
            Assert.Equal(Visibility.Visible, window.Visibility);
            animation.Hide();
            Assert.Equal(Visibility.Collapsed, window.Visibility);

            var none = new PopupWindowAnimation(null);
            none.Popup();
            none.Hide();
            Assert.Null(none.TargetUI);
        }

        [Fact]
        public void TheQuestionWindowClosesWithTheAnswerAndRemembersItOnlyWhenTicked()
        {
            var ask = new ChildWindowQA();
            bool closed = false;
            ask.Closed += (s, e) => closed = true;
            ask.Show();

            Click(ask, "chkRemember_Click", new CheckBox { IsChecked = true });
            Click(ask, "OKButton_Click", null);

            Assert.True(ask.DialogResult);
            Assert.True(closed);
            Assert.True(ask.RememberAnswer);

            var again = new ChildWindowQA();
            Click(again, "chkRemember_Click", new CheckBox { IsChecked = true });
            Click(again, "chkRemember_Click", new CheckBox { IsChecked = null });
            Click(again, "CancelButton_Click", null);

            Assert.False(again.DialogResult);
            Assert.False(again.RememberAnswer);
        }
    }
}
