using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace PodpisujWordAddin.Tests
{
    [Collection("WordHost")]
    public class SessionTests
    {
        private readonly WordHostFixture _word;

        public SessionTests(WordHostFixture word) => _word = word;

        [Fact]
        public void Status_ShowsApiModeAndMissingCredentials()
        {
            _word.SetCredentials();
            _word.StartApp(apiMode: true);
            _word.WaitForState("Aplikácia v režime API");
            Assert.False(_word.Ui(() => _word.Button("ButtonLogin").Enabled));

            _word.SetCredentials(apiKey: "");
            _word.StartApp();
            _word.WaitForState("Neprihlásený");
            Assert.Equal("Prihlasovacie údaje chýbajú. Kliknutím otvoríte nastavenia.", _word.Ui(() => _word.RibbonButton("ButtonSessionState").SuperTip));
            Assert.False(_word.Ui(() => _word.Button("ButtonLogin").Enabled));
        }

        [Fact]
        public void SessionStateButton_StartsInstalledApp_AndWarnsWhenNotInstalled()
        {
            WordHostFixture.StopApp();
            _word.SetCredentials();
            _word.WaitForState("Aplikácia nebeží");
            Assert.Empty(_word.Click("ButtonSessionState"));
            Assert.NotEqual("Aplikácia nebeží", _word.State);
            WordHostFixture.StopApp();
            _word.WaitForState("Aplikácia nebeží");

            string exe = PodpisujRibbon.DefaultPodpisujExePath;
            File.Move(exe, exe + ".away");
            try
            {
                Assert.Equal(new[] { $"Aplikácia nenájdená: Aplikácia Podpisuj nie je nainštalovaná ({exe})." }, _word.Click("ButtonSessionState"));
            }
            finally
            {
                File.Move(exe + ".away", exe);
            }
        }

        [Fact]
        public void Login_ShowsUserAndTenant()
        {
            _word.LogIn();

            Assert.Equal($"Jana Novakova ({WordHostFixture.Username})", _word.Ui(() => _word.Button("ButtonSessionUser").Text));
            Assert.Equal("Firma s.r.o.", _word.Ui(() => _word.Button("ButtonSessionTenant").Text));
            Assert.Equal("Certifikát nie je vybraný", _word.Ui(() => _word.Button("ButtonSessionUserCertificate").Text));
            Assert.True(_word.Ui(() => _word.Button("ButtonSign").Enabled));
        }

        [Fact]
        public void Login_WithUnknownUserOrOtherKey_ShowsAppMessage()
        {
            _word.SetCredentials(username: "iny@example.sk");
            _word.StartApp();
            _word.WaitForState("Neprihlásený");
            Assert.Equal(new[] { "Chyba prihlásenia: Prihlásenie zlyhalo: Unknown account 'iny@example.sk' of partner '1001'." }, _word.Click("ButtonLogin"));

            _word.SetCredentials(apiKey: WordHostFixture.NewKeyPair().PrivateKey);
            Assert.Equal(new[] { "Chyba prihlásenia: Prihlásenie zlyhalo: The authorization code does not verify with the partner's public key." }, _word.Click("ButtonLogin"));
            Assert.Equal("Neprihlásený", _word.State);
        }

        [Fact]
        public void Logout_ReturnsToNotLoggedIn()
        {
            _word.LogIn();

            Assert.Empty(_word.Click("ButtonLogout"));
            _word.WaitForState("Neprihlásený");
            Assert.False(_word.Ui(() => _word.Button("ButtonSessionUser").Visible));
        }

        [Fact]
        public void ChosenCertificate_IsShown_AndOpenedFromTempFile()
        {
            _word.LogIn(chooseCertificate: true);
            Assert.Equal("Jana Novakova (platný)", _word.Ui(() => _word.Button("ButtonSessionUserCertificate").Text));

            string serial = _word.Ribbon.PodpisujAppInfo.UserCertificate!.SerialNumber;
            string[] dialogs = _word.Click("ButtonSessionUserCertificate").ToArray();
            Assert.True(File.Exists(Path.Combine(Path.GetTempPath(), $"cert_{serial}.cer")));
            Assert.StartsWith("Detail certifikátu: ", Assert.Single(dialogs));
        }

        [Fact]
        public void AuthorizationCode_VerifiesWithPublicKey_AndBadKeyThrows()
        {
            var (privateKey, publicKey) = WordHostFixture.NewKeyPair();
            string[] code = SignatureApiClient.GenerateAuthorizationCode(privateKey).Split('.');

            Assert.InRange(long.Parse(code[0]), DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 5, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            ISigner verifier = SignerUtilities.GetSigner("SHA256withRSA");
            verifier.Init(false, (AsymmetricKeyParameter)new PemReader(new StringReader(publicKey)).ReadObject());
            byte[] data = Encoding.ASCII.GetBytes(code[0]);
            verifier.BlockUpdate(data, 0, data.Length);
            Assert.True(verifier.VerifySignature(Convert.FromBase64String(code[1])));

            Assert.ThrowsAny<Exception>(() => SignatureApiClient.GenerateAuthorizationCode(publicKey));
            Assert.ThrowsAny<Exception>(() => SignatureApiClient.GenerateAuthorizationCode("-----BEGIN RSA PRIVATE KEY-----\nbm90IGEga2V5\n-----END RSA PRIVATE KEY-----"));
        }

        [Fact]
        public void AppStatus_IsNullWhenNothingAnswers()
        {
            WordHostFixture.StopApp();
            Assert.Null(new SignatureApiClient(WordHostFixture.Username, WordHostFixture.PartnerId, null, _word.PrivateKeyPem, "http://127.0.0.1:14741").GetAppStatus());
        }

        [Fact]
        public void UnchangedStatus_DoesNotRaiseAppInfoChanged()
        {
            _word.LogIn();
            int changes = 0;
            EventHandler counter = (s, e) => Interlocked.Increment(ref changes);
            _word.Ribbon.PodpisujAppInfoChanged += counter;
            try
            {
                Thread.Sleep(3500);
                Assert.Equal(0, changes);
                WordHostFixture.StopApp();
                _word.WaitForState("Aplikácia nebeží");
                Assert.NotEqual(0, changes);
            }
            finally
            {
                _word.Ribbon.PodpisujAppInfoChanged -= counter;
            }
        }
    }
}
