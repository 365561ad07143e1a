using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PodpisujWordAddin.Tests
{
    [Collection("WordHost")]
    public class RibbonTests
    {
        private readonly WordHostFixture _word;

        public RibbonTests(WordHostFixture word) => _word = word;

        [Fact]
        public void LoadedInWordHost_ShowsSlovakTabAndAppNotRunning()
        {
            WordHostFixture.StopApp();
            _word.WaitForState("Aplikácia nebeží");

            var groups = _word.Ui(() => _word.Host.Controls.Find("GroupActions", true).Concat(_word.Host.Controls.Find("GroupMisc", true)).Concat(_word.Host.Controls.Find("GroupSession", true)).Select(c => c.Text).ToList());
            Assert.Equal(new[] { "Akcie", "Rôzne", "Relácia" }, groups);
            Assert.Equal("Podpísať", _word.Ui(() => _word.Button("ButtonSign").Text));
            Assert.False(_word.Ui(() => _word.Button("ButtonSign").Enabled));
            Assert.True(_word.Ui(() => _word.Button("ButtonSettings").Enabled));
        }
    }
}
