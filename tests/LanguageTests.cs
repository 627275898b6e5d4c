using System.Globalization;
using System.Threading;
using CommonClasses;
using Xunit;

namespace EnergyMonitor.Tests
{
    /// <summary>Job 1: the texts come from the Strings resource embedded in CommonClasses.</summary>
    public class LanguageTests
    {
        [Fact]
        public void InitFindsTheEmbeddedStrings()
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            Language.init();

            Assert.Equal("Save", Language.getString("controlSaveButton"));
        }
    }
}
