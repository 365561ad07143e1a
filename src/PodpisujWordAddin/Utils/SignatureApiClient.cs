/*
 * Talks to the Podpisuj application over its local HTTP API and blocks on each call. Every
 * operation goes through Send. Send builds the URL from the trimmed base and a path, serializes an
 * optional body to camelCase JSON with enums as strings, and may add a Bearer header. It then
 * turns the answer into a DTO, into null, or into an InvalidOperationException. Login and each
 * Bearer header carry a fresh code from GenerateAuthorizationCode, which signs the current Unix
 * time with the RSA key held in the API key. All instances share one static HttpClient.
 */
using log4net;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace PodpisujWordAddin
{
    /// <summary>
    /// Client of the local HTTP API of the Podpisuj application. Synchronous: the ribbon calls it on the UI thread.
    /// </summary>
    public class SignatureApiClient
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SignatureApiClient));
        /// <summary>
        /// Headers are set on each request rather than on the shared client, so instances with
        /// different keys do not affect each other.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient();
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            Converters = { new JsonStringEnumConverter() }
        };

        private readonly string? _username;
        private readonly string _partnerId;
        private readonly string? _organizationId;
        private readonly string _apiKey;
        private readonly string _baseUrl;

        public SignatureApiClient(string? username, string partnerId, string? organizationId, string apiKey, string baseUrl)
        {
            _username = username;
            _partnerId = partnerId;
            _organizationId = organizationId;
            _apiKey = apiKey;
            _baseUrl = baseUrl.TrimEnd('/');
        }

        /// <summary>
        /// Partner id, username and API key are all filled in.
        /// </summary>
        public bool HasCredentials => !string.IsNullOrWhiteSpace(_partnerId) && !string.IsNullOrWhiteSpace(_username) && !string.IsNullOrWhiteSpace(_apiKey);

        /// <summary>
        /// Status of the application, or null when it does not answer.
        /// </summary>
        public AppStatusDto? GetAppStatus()
        {
            try
            {
                return Send<AppStatusDto>(HttpMethod.Get, "/status", null, false);
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException)
            {
                Logger.Debug($"Podpisuj application does not answer: {ex.Message}");
                return null;
            }
        }

        public void Login()
        {
            // Login sends no Bearer header and carries the signed code in the body instead. An
            // error answer throws.
            Send<object>(HttpMethod.Post, "/login", new
            {
                Username = _username,
                PartnerId = _partnerId,
                OrganizationId = _organizationId,
                AuthorizationCode = GenerateAuthorizationCode(_apiKey)
            }, false);
        }

        public void Logout()
        {
            Send<object>(HttpMethod.Post, "/logout", null, false);
        }

        /// <summary>
        /// Lets the user choose the signing certificate in the application.
        /// </summary>
        public UserCertificateDto? SetUserCertificate()
        {
            return Send<UserCertificateDto>(HttpMethod.Post, "/certificate", null, true);
        }

        /// <summary>
        /// The chosen signing certificate, or null when none is chosen.
        /// </summary>
        public UserCertificateDto? GetUserCertificate()
        {
            // A 404 answer becomes null instead of an exception. Any other error status still
            // throws.
            return Send<UserCertificateDto>(HttpMethod.Get, "/certificate", null, true, HttpStatusCode.NotFound);
        }

        public List<SignedFileDto> SignDocument(string filePath, byte[] fileData, bool asice, SignTogetherOption signTogether, bool addTimestamp, bool digestOnly)
        {
            // Each call sends one file, named by its path. System.Text.Json writes the byte array
            // as Base64. An empty success body gives an empty list rather than null.
            return Send<List<SignedFileDto>>(HttpMethod.Post, "/sign", new
            {
                Files = new[] { new { Name = filePath, Data = fileData } },
                Asice = asice,
                SignTogether = signTogether,
                AddTimestamp = addTimestamp,
                DigestOnly = digestOnly
            }, true) ?? new List<SignedFileDto>();
        }

        /// <summary>
        /// Makes the authorization code "&lt;unix seconds&gt;.&lt;Base64 of the SHA256withRSA signature of those digits&gt;"
        /// with the RSA private key in PEM form. Throws when the key is not such a key.
        /// </summary>
        public static string GenerateAuthorizationCode(string apiKey)
        {
            object? pemObject;
            using (var reader = new StringReader(apiKey))
            {
                pemObject = new PemReader(reader).ReadObject();
            }

            // PemReader returns a key pair for a PKCS#1 "RSA PRIVATE KEY" block and a bare key for
            // PKCS#8, so both are accepted. Text without a PEM block reads as null, and that fails
            // the check just as a public or non-RSA key does.
            AsymmetricKeyParameter? privateKey = pemObject is AsymmetricCipherKeyPair keyPair ? keyPair.Private : pemObject as AsymmetricKeyParameter;
            if (privateKey is not RsaKeyParameters { IsPrivate: true })
            {
                throw new ArgumentException("The API key is not an RSA private key in PEM format.");
            }

            // For example, at Unix time 1000 the ASCII bytes "1000" are signed, and the code is
            // "1000." followed by the Base64 signature.
            string timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
            ISigner signer = SignerUtilities.GetSigner("SHA256withRSA");
            signer.Init(true, privateKey);
            byte[] data = Encoding.ASCII.GetBytes(timestamp);
            signer.BlockUpdate(data, 0, data.Length);
            return timestamp + "." + Convert.ToBase64String(signer.GenerateSignature());
        }

        private T? Send<T>(HttpMethod method, string path, object? body, bool authorize, HttpStatusCode? nullStatus = null) where T : class
        {
            using (var request = new HttpRequestMessage(method, _baseUrl + path))
            {
                if (authorize)
                {
                    // A new code is signed for each request, so its timestamp is always the time
                    // of that call.
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", GenerateAuthorizationCode(_apiKey));
                }
                if (body is not null)
                {
                    request.Content = new StringContent(JsonSerializer.Serialize(body, JsonOptions), Encoding.UTF8, "application/json");
                }

                using (HttpResponseMessage response = HttpClient.SendAsync(request).GetAwaiter().GetResult())
                {
                    // The body is read before the status checks so that an error answer's JSON
                    // "message" can be reported.
                    string content = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    // When nullStatus is null this comparison is false for every real status.
                    if (response.StatusCode == nullStatus)
                    {
                        return null;
                    }
                    if (!response.IsSuccessStatusCode)
                    {
                        // Without a readable "message", the text looks like "500 Internal Server
                        // Error".
                        throw new InvalidOperationException(ReadErrorMessage(content) ?? $"{(int)response.StatusCode} {response.ReasonPhrase}");
                    }
                    return string.IsNullOrWhiteSpace(content) ? null : JsonSerializer.Deserialize<T>(content, JsonOptions);
                }
            }
        }

        private static string? ReadErrorMessage(string content)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(content))
                {
                    return document.RootElement.TryGetProperty("message", out JsonElement message) ? message.GetString() : null;
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
