using System.Globalization;
using System.Threading;
using eBook.Resources;
using Xunit;

namespace eBook.Tests
{
    // The player's own core classes as its screens use them: the Localization strings.
    public class CoreClassesTests
    {
        // Buttons read their text by property or by their type name through the ResourceManager;
        // App switches the UI culture to zh-TW, which has no strings of its own, so the neutral
        // ones must answer then too.
        [Fact]
        public void ScreensReadTheirTextsByPropertyAndByNameInAnyCulture()
        {
            CultureInfo before = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-TW");

                Assert.Equal("Auto play", Localization.AutoButton);
                Assert.Equal("Web browser", Localization.ResourceManager.GetString("WebBrowserButton"));
                Assert.Equal("An error occurred while loading p1.", string.Format(Localization.errwhenloading, "p1"));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = before;
            }
        }
    }
}
