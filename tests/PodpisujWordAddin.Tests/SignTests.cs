/*
 * Signs the fixture's document through the ribbon's Sign button and checks each way the result can
 * leave: a PDF with the signature appended, an ASiC-E container, and an e-mail left in an Outbox
 * folder. It also covers cancelling, not being logged in, having no open document and having no
 * certificate. Each test logs in through the fixture and then answers the dialogs in the order
 * they appear: signing options, the after-signing action, the save file dialog and the final
 * message. Signatures are checked with BouncyCastle against a fresh export of the active document
 * and the certificate the ribbon reports.
 */
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.X509;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace PodpisujWordAddin.Tests
{
    [Collection("WordHost")]
    public class SignTests
    {
        private readonly WordHostFixture _word;
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own empty
        /// folder, and file counts such as in the cancel test start at zero.
        /// </summary>
        private readonly string _outputFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        private readonly string _documentName;
        private readonly string _tempPdf;

        public SignTests(WordHostFixture word)
        {
            _word = word;
            _documentName = Path.GetFileNameWithoutExtension(word.DocumentPath);
            // The PDF the add-in is expected to export into temp, named after the document; tests
            // check that it is gone afterwards.
            _tempPdf = Path.Combine(Path.GetTempPath(), _documentName + ".pdf");
            // Makes the save dialog start in this test's folder, which the PDF test checks through
            // InitialDirectory.
            UserConfig.Default.DefaultOutputFolder = _outputFolder;
        }

        [Fact]
        public void Sign_WarnsWhenNotLoggedIn_OrNoDocumentOpen()
        {
            // With the app stopped, pressing Sign only warns and opens no further dialog.
            WordHostFixture.StopApp();
            _word.WaitForState("Aplikácia nebeží");
            Assert.Equal(new[] { "Upozornenie: Pre podpisovanie sa najprv prihláste." }, _word.Click("ButtonSign"));

            _word.LogIn();
            var document = _word.Host.Word.ActiveDocument;
            // Clearing the active document on the UI thread produces the no-document error; the
            // finally block puts it back for later tests.
            _word.Ui(() => _word.Host.Word.ActiveDocument = null);
            try
            {
                Assert.Equal(new[] { "Chyba: Nie je otvorený žiadny dokument." }, _word.Click("ButtonSign"));
            }
            finally
            {
                _word.Ui(() => _word.Host.Word.ActiveDocument = document);
            }
        }

        [Fact]
        public void Sign_ToPdf_SavesWordsPdfWithTheSignatureAppended()
        {
            _word.LogIn(chooseCertificate: true);
            string target = Path.Combine(_outputFolder, "podpisany.pdf");
            string? initialDirectory = null, fileName = null;

            // Answers in order: OK on the options, Save on the after-signing action, the target
            // path in the file dialog, then OK on the completion message.
            var dialogs = _word.Click("ButtonSign", WordHostFixture.Press("ButtonOK"), WordHostFixture.Press("ButtonSave"),
                WordHostFixture.ChooseFile(target, dialog => (initialDirectory, fileName) = (dialog.InitialDirectory, Path.GetFileName(dialog.FileName))),
                WordHostFixture.Answer(DialogResult.OK));

            Assert.Equal(new[] { "Možnosti podpisu", "Akcia po podpísaní", "Uložiť podpísaný dokument", $"Podpisovanie dokončené: Podpísaný dokument bol uložený do súboru {target}." }, dialogs);
            // The dialog proposes the output folder and the document name with .pdf, even though a
            // different target is then chosen.
            Assert.Equal((_outputFolder, _documentName + ".pdf"), (initialDirectory, fileName));
            VerifySignedPdf(File.ReadAllBytes(target), addTimestamp: false);
            Assert.False(File.Exists(_tempPdf));
        }

        [Fact]
        public void Sign_WithTimestamp_AddsSigningTime()
        {
            _word.LogIn(chooseCertificate: true);
            string target = Path.Combine(_outputFolder, "s-peciatkou.pdf");

            _word.Click("ButtonSign", WordHostFixture.Press("ButtonOK", form => WordHostFixture.Control<CheckBox>(form, "CheckBoxAddTimestamp").Checked = true),
                WordHostFixture.Press("ButtonSave"), WordHostFixture.ChooseFile(target), WordHostFixture.Answer(DialogResult.OK));

            VerifySignedPdf(File.ReadAllBytes(target), addTimestamp: true);
        }

        [Fact]
        public void Sign_ToAsice_SavesContainerWithDetachedSignature()
        {
            _word.LogIn(chooseCertificate: true);
            string target = Path.Combine(_outputFolder, "kontajner.asice");
            string? fileName = null;

            // ForceASiC turns the output into a container; the save dialog then proposes the
            // .asice extension.
            var dialogs = _word.Click("ButtonSign", WordHostFixture.Press("ButtonOK", form => WordHostFixture.Control<CheckBox>(form, "CheckBoxForceASiC").Checked = true),
                WordHostFixture.Press("ButtonSave"), WordHostFixture.ChooseFile(target, dialog => fileName = Path.GetFileName(dialog.FileName)), WordHostFixture.Answer(DialogResult.OK));

            Assert.Equal(4, dialogs.Count);
            Assert.Equal(_documentName + ".asice", fileName);
            using (var zip = ZipFile.OpenRead(target))
            {
                // The entries must come in this order: mimetype first, then the PDF, then the
                // detached signature under META-INF.
                Assert.Equal(new[] { "mimetype", _documentName + ".pdf", "META-INF/signature.p7s" }, zip.Entries.Select(entry => entry.FullName));
                Assert.Equal("application/vnd.etsi.asic-e+zip", Encoding.ASCII.GetString(Read(zip.Entries[0])));
                // Equal stored and compressed lengths show that the mimetype entry is stored
                // without compression.
                Assert.Equal(zip.Entries[0].Length, zip.Entries[0].CompressedLength);
                byte[] pdf = Read(zip.Entries[1]);
                Assert.Equal(ExportedPdf(), pdf);
                // The signature covers the exact PDF bytes that are in the container.
                Verify(pdf, Read(zip.Entries[2]), addTimestamp: false);
            }
        }

        [Fact]
        public void Sign_ByEmail_HandsTheMessageWithTheSignedFileToTheMailClient()
        {
            _word.LogIn(chooseCertificate: true);
            string outbox = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Outbox");

            // Choosing e-mail skips the save dialog, so only two dialogs appear; the message ends
            // up as a single .eml file in the Outbox folder.
            var dialogs = _word.Click("ButtonSign", WordHostFixture.Press("ButtonOK"), WordHostFixture.Press("ButtonSendEmail"));

            Assert.Equal(new[] { "Možnosti podpisu", "Akcia po podpísaní" }, dialogs);
            string eml = File.ReadAllText(Directory.GetFiles(outbox, "*.eml").Single());
            // The headers end at the first blank line.
            string headers = eml.Substring(0, eml.IndexOf("\r\n\r\n"));
            // A long subject may be split into several UTF-8 base64 encoded words; each is decoded
            // and the parts are joined.
            string subject = string.Concat(Regex.Matches(headers, @"=\?UTF-8\?B\?([^?]*)\?=").Cast<Match>()
                .Select(word => Encoding.UTF8.GetString(Convert.FromBase64String(word.Groups[1].Value))));
            Assert.Equal($"Podpísaný dokument {_documentName}.pdf", subject);
            string boundary = "--" + Regex.Match(headers, "boundary=\"([^\"]+)\"").Groups[1].Value;
            // Splitting on the boundary and skipping the preamble and the closing "--" part leaves
            // the MIME parts; each is split once into its headers and its body.
            var parts = eml.Split(new[] { boundary }, StringSplitOptions.None).Skip(1).Where(part => !part.StartsWith("--"))
                .Select(part => part.Split(new[] { "\r\n\r\n" }, 2, StringSplitOptions.None)).ToList();
            Assert.Equal(2, parts.Count);
            string text = Encoding.UTF8.GetString(Convert.FromBase64String(parts[0][1]));
            string nl = Environment.NewLine;
            // The greeting uses "\n", while the signature lines built from the name and tenant in
            // accounts.json are joined with Environment.NewLine.
            Assert.Equal($"Dobrý deň,\n\nv prílohe zasielam podpísaný dokument {_documentName}.pdf.\n\nS pozdravom{nl}Jana Novakova{nl}Firma s.r.o.", text);
            Assert.Contains($"filename=\"{_documentName}.pdf\"", parts[1][0]);
            VerifySignedPdf(Convert.FromBase64String(parts[1][1]), addTimestamp: false);
        }

        [Fact]
        public void Sign_CancelledInOptionsOrAfterSigning_SavesNothing()
        {
            _word.LogIn(chooseCertificate: true);

            Assert.Equal(new[] { "Možnosti podpisu" }, _word.Click("ButtonSign", WordHostFixture.Answer(DialogResult.Cancel)));
            // Cancelling after signing still shows both dialogs, but nothing is written.
            Assert.Equal(new[] { "Možnosti podpisu", "Akcia po podpísaní" }, _word.Click("ButtonSign", WordHostFixture.Press("ButtonOK"), WordHostFixture.Press("ButtonCancel")));
            Assert.Empty(Directory.GetFiles(_outputFolder));
            Assert.False(File.Exists(_tempPdf));
        }

        [Fact]
        public void Sign_WithoutCertificate_ShowsAppMessage_AndRemovesTempPdf()
        {
            _word.LogIn();

            // The app's own error text is embedded in the add-in's message.
            Assert.Equal(new[] { "Možnosti podpisu", "Chyba podpisovania: Dokument sa nepodarilo podpísať: No certificate is selected." },
                _word.Click("ButtonSign", WordHostFixture.Press("ButtonOK")));
            Assert.False(File.Exists(_tempPdf));
        }

        /// <summary>
        /// Exports the active document again so the signed output can be compared byte for byte;
        /// the comparison relies on two exports of the same document being identical.
        /// </summary>
        private byte[] ExportedPdf()
        {
            string path = Path.Combine(_outputFolder, "export.pdf");
            _word.Host.Word.ActiveDocument!.ExportAsFixedFormat(path);
            return File.ReadAllBytes(path);
        }

        /// <summary>Word's PDF, then its signature as a comment line and a new %%EOF.</summary>
        private void VerifySignedPdf(byte[] signed, bool addTimestamp)
        {
            byte[] pdf = ExportedPdf();
            // The signed file must start with the exported PDF unchanged.
            Assert.Equal(pdf, signed.Take(pdf.Length));
            // The rest is one base64 line behind "%", then "%%EOF" and a final newline, so the
            // split yields ["%…", "%%EOF", ""].
            string[] trailer = Encoding.ASCII.GetString(signed, pdf.Length, signed.Length - pdf.Length).Split('\n');
            Assert.Equal(new[] { "%%EOF", "" }, trailer.Skip(1));
            // Stripping the leading "%" leaves the base64 of the CMS signature.
            Verify(pdf, Convert.FromBase64String(trailer[0].TrimStart('%')), addTimestamp);
        }

        /// <summary>A detached CMS signature of the content by the chosen certificate.</summary>
        private void Verify(byte[] content, byte[] signature, bool addTimestamp)
        {
            // Uses the certificate the ribbon holds after the certificate was chosen, decoded from
            // its base64 form.
            var certificate = new X509CertificateParser().ReadCertificate(Convert.FromBase64String(_word.Ribbon.PodpisujAppInfo.UserCertificate!.EncodedForm));
            // The content is supplied separately because the signature is detached; exactly one
            // signer is expected.
            SignerInformation signer = new CmsSignedData(new CmsProcessableByteArray(content), signature).GetSignerInfos().GetSigners().Single();
            Assert.True(signer.Verify(certificate));
            // The signing-time attribute must be present exactly when a timestamp was requested.
            Assert.Equal(addTimestamp, signer.SignedAttributes[CmsAttributes.SigningTime] is not null);
        }

        /// <summary>
        /// Copies a zip entry into a byte array so it can be compared or verified.
        /// </summary>
        private static byte[] Read(ZipArchiveEntry entry)
        {
            using (var stream = new MemoryStream())
            using (Stream data = entry.Open())
            {
                data.CopyTo(stream);
                return stream.ToArray();
            }
        }
    }
}
