// Stand-in for the Podpisuj desktop app's signing: a self-signed certificate for the user (BouncyCastle) and a
// detached CMS signature (SHA256withRSA) of each file, appended to the PDF or packed into an ASiC-E container.
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Podpisuj
{
    public class Signer
    {
        private readonly AsymmetricCipherKeyPair _keyPair;
        private readonly X509Certificate _certificate;

        /// <summary>Makes a self-signed certificate (CN the user's name, C SK, RSA, valid one year from now).</summary>
        public Signer(string commonName)
        {
            var random = new SecureRandom();
            var keyGenerator = new RsaKeyPairGenerator();
            keyGenerator.Init(new KeyGenerationParameters(random, 2048));
            _keyPair = keyGenerator.GenerateKeyPair();

            var name = new X509Name($"CN={commonName}, C=SK");
            var generator = new X509V3CertificateGenerator();
            generator.SetSerialNumber(BigInteger.ProbablePrime(64, random));
            generator.SetIssuerDN(name);
            generator.SetSubjectDN(name);
            generator.SetNotBefore(DateTime.UtcNow.AddMinutes(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddYears(1));
            generator.SetPublicKey(_keyPair.Public);
            _certificate = generator.Generate(new Asn1SignatureFactory("SHA256WithRSA", _keyPair.Private, random));
        }

        /// <summary>Checks "&lt;unix seconds&gt;.&lt;Base64 SHA256withRSA signature of those digits&gt;" with the PEM public key.</summary>
        public static bool VerifyAuthorizationCode(string? code, string publicKeyPem)
        {
            try
            {
                string[] parts = (code ?? "").Split('.');
                var publicKey = (AsymmetricKeyParameter)new PemReader(new StringReader(publicKeyPem)).ReadObject();
                ISigner verifier = SignerUtilities.GetSigner("SHA256withRSA");
                verifier.Init(false, publicKey);
                byte[] data = Encoding.ASCII.GetBytes(parts[0]);
                verifier.BlockUpdate(data, 0, data.Length);
                return parts.Length == 2 && verifier.VerifySignature(Convert.FromBase64String(parts[1]));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public object CertificateDto()
        {
            object Dn(X509Name name) => new { commonName = (string)name.GetValueList(X509Name.CN)[0], countryName = (string)name.GetValueList(X509Name.C)[0] };
            return new
            {
                subjectDN = Dn(_certificate.SubjectDN),
                issuerDN = Dn(_certificate.IssuerDN),
                notBefore = _certificate.NotBefore.ToString("o"),
                notAfter = _certificate.NotAfter.ToString("o"),
                serialNumber = _certificate.SerialNumber.ToString(16),
                isQualified = false,
                hasMandate = false,
                encodedForm = Convert.ToBase64String(_certificate.GetEncoded())
            };
        }

        /// <summary>The PDF with its detached signature appended after its end as a comment line, and a new %%EOF.</summary>
        public object SignPdf(string name, byte[] pdf, bool addTimestamp)
        {
            var signed = new MemoryStream();
            signed.Write(pdf, 0, pdf.Length);
            byte[] trailer = Encoding.ASCII.GetBytes((pdf.Length > 0 && pdf[pdf.Length - 1] == '\n' ? "" : "\n") + "%" + Convert.ToBase64String(Sign(pdf, addTimestamp)) + "\n%%EOF\n");
            signed.Write(trailer, 0, trailer.Length);
            return new { name, binaryData = signed.ToArray() };
        }

        /// <summary>An ASiC-E container: mimetype (stored, first), the document and META-INF/signature.p7s.</summary>
        public object SignAsice(string name, byte[] document, bool addTimestamp)
        {
            var container = new MemoryStream();
            using (var zip = new ZipOutputStream(container) { IsStreamOwner = false })
            {
                void Add(string entryName, byte[] data, bool stored)
                {
                    var entry = new ZipEntry(entryName) { CompressionMethod = stored ? CompressionMethod.Stored : CompressionMethod.Deflated, Size = data.Length };
                    if (stored)
                    {
                        var crc = new Crc32();
                        crc.Update(data);
                        entry.Crc = crc.Value;
                        entry.CompressedSize = data.Length;
                    }
                    zip.PutNextEntry(entry);
                    zip.Write(data, 0, data.Length);
                    zip.CloseEntry();
                }
                Add("mimetype", Encoding.ASCII.GetBytes("application/vnd.etsi.asic-e+zip"), true);
                Add(name, document, false);
                Add("META-INF/signature.p7s", Sign(document, addTimestamp), false);
            }
            return new { name = Path.GetFileNameWithoutExtension(name) + ".asice", binaryData = container.ToArray() };
        }

        private byte[] Sign(byte[] data, bool addTimestamp)
        {
            var generator = new CmsSignedDataGenerator();
            generator.AddSigner(_keyPair.Private, _certificate, CmsSignedGenerator.DigestSha256, new SignedAttributes(addTimestamp), null);
            generator.AddCertificate(_certificate);
            return generator.Generate(new CmsProcessableByteArray(data), false).GetEncoded("DER");
        }

        /// <summary>The default signed attributes, the signing time only when a timestamp is asked for.</summary>
        private class SignedAttributes : CmsAttributeTableGenerator
        {
            private readonly bool _signingTime;

            public SignedAttributes(bool signingTime) => _signingTime = signingTime;

            public Org.BouncyCastle.Asn1.Cms.AttributeTable GetAttributes(IDictionary<CmsAttributeTableParameter, object> parameters)
            {
                var attributes = new DefaultSignedAttributeTableGenerator().GetAttributes(parameters);
                return _signingTime ? attributes : attributes.Remove(Org.BouncyCastle.Asn1.Cms.CmsAttributes.SigningTime);
            }
        }
    }
}
