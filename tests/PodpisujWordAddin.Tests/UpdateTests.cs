/*
 * Exercises the ribbon's update flow: picking the newest installer link from a download page,
 * showing the update button only for a newer version, downloading and starting the installer, and
 * reporting or cancelling a failed download. Found writes LatestVersionInfo through reflection on
 * the UI thread, in place of a real check. Serve hosts a one-request HTTP page on a free loopback
 * port. Installer emits a small managed executable whose only effect is writing a marker file, so
 * the test can tell that it ran. Each test instance first deletes the installer path in temp,
 * where the download is expected to land.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static PodpisujWordAddin.Tests.WordHostFixture;

namespace PodpisujWordAddin.Tests
{
    [Collection("WordHost")]
    public class UpdateTests
    {
        private readonly WordHostFixture _word;
        /// <summary>
        /// The path where a download of version 9.9.9 is expected to be saved, matching the file
        /// name at the end of the served URL.
        /// </summary>
        private readonly string _installer = Path.Combine(Path.GetTempPath(), "PodpisujWordAddin-9.9.9.exe");

        public UpdateTests(WordHostFixture word)
        {
            _word = word;
            File.Delete(_installer);
        }

        /// <summary>Sets the version the update check found, as the check does.</summary>
        private void Found(string version, string url) => _word.Ui(() => typeof(PodpisujRibbon).GetProperty("LatestVersionInfo")
            .SetValue(_word.Ribbon, new PublishedVersionInfo { Version = Version.Parse(version), DownloadUrl = url }));

        /// <summary>A download page on this machine: serves the body slowly after the first chunk when asked to.</summary>
        private static string Serve(byte[] body, bool stall = false)
        {
            // Listening on port 0 makes the system pick a free port; the port is released again so
            // HttpListener can use it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // Answers exactly one request on a background thread, then aborts the listener.
            new Thread(() =>
            {
                HttpListenerContext context = listener.GetContext();
                // When stalling, the announced length is 100 times the body (64 KiB announces 6.4
                // MiB), so the client keeps waiting after the first chunk arrives.
                context.Response.ContentLength64 = stall ? body.Length * 100L : body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.OutputStream.Flush();
                // Keeps the stalled connection open for 20 seconds, which leaves time for the test
                // to press Cancel.
                Thread.Sleep(stall ? 20000 : 0);
                listener.Abort();
            }) { IsBackground = true }.Start();
            return $"http://127.0.0.1:{port}/PodpisujWordAddin-9.9.9.exe";
        }

        /// <summary>A managed program that writes the marker file when it runs.</summary>
        private static byte[] Installer(string marker)
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            // Save access lets the dynamic assembly be written to disk in its own new folder.
            AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("Installer"), AssemblyBuilderAccess.Save, folder);
            TypeBuilder program = assembly.DefineDynamicModule("Installer", "Installer.exe").DefineType("Program");
            MethodBuilder main = program.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), Type.EmptyTypes);
            ILGenerator il = main.GetILGenerator();
            // The emitted Main calls File.WriteAllText(marker, "installed") and returns.
            il.Emit(OpCodes.Ldstr, marker);
            il.Emit(OpCodes.Ldstr, "installed");
            il.Emit(OpCodes.Call, typeof(File).GetMethod("WriteAllText", new[] { typeof(string), typeof(string) }));
            il.Emit(OpCodes.Ret);
            program.CreateType();
            // The entry point must be set before Save so the file is written as a runnable
            // executable.
            assembly.SetEntryPoint(main);
            assembly.Save("Installer.exe");
            return File.ReadAllBytes(Path.Combine(folder, "Installer.exe"));
        }

        [Fact]
        public void LatestVersion_IsTheHighestLink_WithRelativeLinksResolved()
        {
            MethodInfo parse = typeof(PodpisujRibbon).GetMethod("ParseLatestVersionFromHtml", BindingFlags.NonPublic | BindingFlags.Instance);
            string html = "<a href=\"PodpisujWordAddin-1.2.0.exe\">1.2.0</a> <a href='/files/PodpisujWordAddin-1.10.1.exe'>1.10.1</a>"
                + " <a href=\"https://cdn.example/PodpisujWordAddin-1.9.9.exe\">1.9.9</a> <a href=\"Other-7.0.0.exe\">x</a>";

            // The private method returns a (version, url) tuple, which is unboxed from the
            // reflection result.
            var (version, url) = ((Version?, string?))parse.Invoke(_word.Ribbon, new object[] { html });

            // Versions are compared as numbers, so 1.10.1 beats 1.9.9 and 1.2.0; the Other-7.0.0
            // link does not match the installer name and is ignored.
            Assert.Equal(new Version(1, 10, 1), version);
            // The root-relative link is expected to resolve against the update site's host.
            Assert.Equal("https://updates.example/files/PodpisujWordAddin-1.10.1.exe", url);
        }

        [Fact]
        public void UpdateButton_ShowsForNewerVersion_DownloadsAndStartsTheInstaller()
        {
            // An older version keeps the button hidden; the URL on port 1 is never fetched.
            Found("0.9.0", "http://127.0.0.1:1/PodpisujWordAddin-0.9.0.exe");
            Assert.False(_word.Ui(() => _word.Button("ButtonUpdate").Visible));
            string marker = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            byte[] installer = Installer(marker);
            Found("9.9.9", Serve(installer));
            Assert.True(_word.Ui(() => _word.Button("ButtonUpdate").Visible));

            // Answering Yes starts the downloaded installer.
            var dialogs = _word.Click("ButtonUpdate", Answer(DialogResult.Yes));

            Assert.Equal(new[] { "Aktualizácia: Verzia 9.9.9 je stiahnutá. Zatvorte Word a spustite inštaláciu. Spustiť inštaláciu teraz?" }, dialogs);
            Assert.Equal(installer, File.ReadAllBytes(_installer));
            // The installer runs as a separate process, so its marker file is polled for up to 20
            // seconds.
            Assert.True(SpinWait.SpinUntil(() => File.Exists(marker), 20000), "the installer did not run");
        }

        [Fact]
        public void Download_FailureShowsTheError_AndCancelRemovesThePartialFile()
        {
            // Nothing listens on port 1, so the download fails at once and shows its error.
            Found("9.9.9", "http://127.0.0.1:1/PodpisujWordAddin-9.9.9.exe");
            var dialogs = _word.Click("ButtonUpdate");
            Assert.StartsWith("Chyba aktualizácie: Aktualizácia zlyhala: ", Assert.Single(dialogs));

            Found("9.9.9", Serve(new byte[64 * 1024], stall: true));
            // Once the partial file has bytes, the Cancel button of the progress window is pressed
            // on the UI thread; the fixture does not answer that window.
            _word.When(() => File.Exists(_installer) && new FileInfo(_installer).Length > 0,
                () => Press("ButtonCancel")(System.Windows.Forms.Application.OpenForms.OfType<DownloadProgressForm>().Single()));
            // A cancelled download shows no dialog and deletes its partial file.
            Assert.Empty(_word.Click("ButtonUpdate"));
            Assert.False(File.Exists(_installer));
        }
    }
}
