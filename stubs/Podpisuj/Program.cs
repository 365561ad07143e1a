// Stand-in for the Podpisuj desktop app: `Podpisuj.exe [--api-mode]` serves the app's local API on
// http://127.0.0.1:14741 (status, login, logout, certificate, sign) for the accounts in accounts.json beside the exe.
// Choosing a certificate makes a self-signed one for the logged-in user; signing makes a detached CMS signature.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Podpisuj
{
    public class Account
    {
        public string Username { get; set; } = "";
        public string PartnerId { get; set; } = "";
        public string FirstName { get; set; } = "";
        public string LastName { get; set; } = "";
        public string? Tenant { get; set; }
        public string PublicKey { get; set; } = "";
    }

    /// <summary>An error answer: the status code and {"message": ...}.</summary>
    public class ApiException : Exception
    {
        public ApiException(int statusCode, string message) : base(message) => StatusCode = statusCode;

        public int StatusCode { get; }
    }

    public static class Program
    {
        public const string Prefix = "http://127.0.0.1:14741/";

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.CamelCase };

        private static bool _apiMode;
        private static List<Account> _accounts = new List<Account>();
        private static Account? _loggedIn;
        private static Signer? _signer;

        public static void Main(string[] args)
        {
            _apiMode = args.Contains("--api-mode");
            // Beside the program (when bundled by mkbundle, the assembly has no path of its own: the bundle's path)
            string location = typeof(Program).Assembly.Location;
            string programPath = Path.IsPathRooted(location) ? location : System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
            string accountsPath = Path.Combine(Path.GetDirectoryName(programPath), "accounts.json");
            if (File.Exists(accountsPath))
            {
                _accounts = JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(accountsPath), JsonOptions) ?? _accounts;
            }

            var listener = new HttpListener();
            listener.Prefixes.Add(Prefix);
            listener.Start();
            Console.WriteLine($"Podpisuj is listening on {Prefix} ({_accounts.Count} accounts, API mode: {_apiMode}).");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                int status = 200;
                object? answer;
                try
                {
                    answer = Handle(context.Request);
                }
                catch (ApiException ex)
                {
                    status = ex.StatusCode;
                    answer = new { message = ex.Message };
                }
                catch (Exception ex)
                {
                    status = 400;
                    answer = new { message = ex.Message };
                }
                byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer, JsonOptions));
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private static object? Handle(HttpListenerRequest request)
        {
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            JsonNode? json = string.IsNullOrWhiteSpace(body) ? null : JsonNode.Parse(body);
            switch (request.HttpMethod + " " + request.Url.AbsolutePath.TrimEnd('/'))
            {
                case "GET /status":
                    return new
                    {
                        appInfo = new { version = "1.0.0", isInApiMode = _apiMode },
                        accountInfo = _loggedIn is null ? null : new
                        {
                            user = new { email = _loggedIn.Username, firstName = _loggedIn.FirstName, lastName = _loggedIn.LastName, isApiUser = true },
                            tenant = string.IsNullOrWhiteSpace(_loggedIn.Tenant) ? null : new { name = _loggedIn.Tenant }
                        }
                    };
                case "POST /login":
                    string? username = (string?)json?["username"];
                    string? partnerId = (string?)json?["partnerId"];
                    Account account = _accounts.FirstOrDefault(a => a.Username == username && a.PartnerId == partnerId)
                        ?? throw new ApiException(401, $"Unknown account '{username}' of partner '{partnerId}'.");
                    if (!Signer.VerifyAuthorizationCode((string?)json?["authorizationCode"], account.PublicKey))
                        throw new ApiException(401, "The authorization code does not verify with the partner's public key.");
                    _loggedIn = account;
                    _signer = null;
                    return new { };
                case "POST /logout":
                    _loggedIn = null;
                    _signer = null;
                    return new { };
                case "POST /certificate":
                    Authorize(request);
                    _signer = new Signer(_loggedIn!.FirstName + " " + _loggedIn.LastName);
                    return _signer.CertificateDto();
                case "GET /certificate":
                    Authorize(request);
                    return _signer?.CertificateDto() ?? throw new ApiException(404, "No certificate is selected.");
                case "POST /sign":
                    Authorize(request);
                    Signer signer = _signer ?? throw new ApiException(409, "No certificate is selected.");
                    bool asice = (bool?)json?["asice"] ?? false;
                    bool addTimestamp = (bool?)json?["addTimestamp"] ?? false;
                    return json?["files"]?.AsArray().Select(file =>
                    {
                        string name = (string)file!["name"]!;
                        byte[] data = Convert.FromBase64String((string)file["data"]!);
                        return asice ? signer.SignAsice(name, data, addTimestamp) : signer.SignPdf(name, data, addTimestamp);
                    }).ToList();
                default:
                    throw new ApiException(404, $"No such endpoint: {request.HttpMethod} {request.Url.AbsolutePath}");
            }
        }

        /// <summary>Needs a logged-in user (else 409) and a bearer code that verifies with the partner's public key (else 401).</summary>
        private static void Authorize(HttpListenerRequest request)
        {
            if (_loggedIn is null)
                throw new ApiException(409, "Nobody is logged in.");
            string? header = request.Headers["Authorization"];
            string? code = header?.StartsWith("Bearer ") == true ? header.Substring("Bearer ".Length) : null;
            if (!Signer.VerifyAuthorizationCode(code, _loggedIn.PublicKey))
                throw new ApiException(401, "The authorization code does not verify with the partner's public key.");
        }
    }
}
