/*
 * Hosts one WordHost window with the add-in on a dedicated STA thread for the whole test
 * collection, and lets tests click ribbon buttons and answer the modal dialogs those clicks open.
 * Click queues answer actions, posts the button click to the UI thread and blocks until the
 * handler returns. Meanwhile a 50 ms WinForms timer on that thread runs AnswerDialogs, which runs
 * due When callbacks and gives each newly seen modal form the next queued answer, or cancels it
 * when none is left. A lock on _dialogs guards both the dialog list and the answer queue. Further
 * helpers start and stop the external signing app with a generated account and log in through the
 * ribbon.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using PodpisujWordAddin;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using WordHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PodpisujWordAddin.Tests
{
    /// <summary>
    /// Binds WordHostFixture to the "WordHost" collection, so a single instance serves every test
    /// class marked with it.
    /// </summary>
    [CollectionDefinition("WordHost")]
    public class WordHostCollection : ICollectionFixture<WordHostFixture> { }

    /// <summary>
    /// WordHost with the add-in loaded, on its own UI thread, as `WordHost.exe document.txt` starts it; modal dialogs are
    /// answered from that thread by the answers a test hands to <see cref="Click"/>. Runs with HOME set to a new folder.
    /// </summary>
    public class WordHostFixture : IDisposable
    {
        /// <summary>
        /// The account written to accounts.json by StartApp and saved by SetCredentials.
        /// </summary>
        public const string Username = "jana.novakova@example.sk";
        public const string PartnerId = "1001";

        /// <summary>
        /// Used up in order, one action for each new modal form.
        /// </summary>
        private readonly Queue<Action<Form>> _answers = new Queue<Action<Form>>();
        private readonly List<string> _dialogs = new List<string>();
        /// <summary>
        /// Ensures each form is answered once, because the timer keeps ticking while a form is
        /// still open.
        /// </summary>
        private readonly HashSet<Form> _answered = new HashSet<Form>();
        /// <summary>
        /// Callbacks registered by When; each runs once, on the UI thread.
        /// </summary>
        private readonly List<(Func<bool> Condition, Action Action)> _pending = new List<(Func<bool>, Action)>();

        public WordHostFixture()
        {
            DocumentPath = Path.Combine(Path.GetTempPath(), $"zmluva-{Guid.NewGuid():N}.txt");
            File.WriteAllText(DocumentPath, "Zmluva o dielo\n\nTento dokument je podpisany.\n");
            (PrivateKeyPem, PublicKeyPem) = NewKeyPair();

            // Signalled when the host window is first shown; the constructor waits up to 60
            // seconds for it.
            using (var ready = new ManualResetEventSlim())
            {
                var thread = new Thread(() =>
                {
                    Host = new HostWindow(DocumentPath);
                    Host.Shown += (s, e) => ready.Set();
                    // Created on the UI thread, so Tick runs there, including inside the nested
                    // message loops of modal dialogs.
                    var answerTimer = new System.Windows.Forms.Timer { Interval = 50 };
                    answerTimer.Tick += (s, e) => AnswerDialogs();
                    answerTimer.Start();
                    System.Windows.Forms.Application.Run(Host);
                });
                // WinForms and its common dialogs need a single-threaded apartment.
                thread.SetApartmentState(ApartmentState.STA);
                // A background thread does not keep the test process alive after the run.
                thread.IsBackground = true;
                thread.Start();
                Assert.True(ready.Wait(TimeSpan.FromSeconds(60)), "WordHost did not show its window");
            }
            // Exactly one ribbon is expected to be loaded.
            Ribbon = (PodpisujRibbon)Host.Ribbons.Single();
        }

        public HostWindow Host { get; private set; } = null!;
        public PodpisujRibbon Ribbon { get; }
        public string DocumentPath { get; }
        public string PrivateKeyPem { get; }
        public string PublicKeyPem { get; }
        public static string InstallDir => Path.GetDirectoryName(PodpisujRibbon.DefaultPodpisujExePath)!;

        /// <summary>
        /// Generates a 2048-bit RSA pair as PEM text; the private half serves as the API key and
        /// the public half goes into accounts.json.
        /// </summary>
        public static (string PrivateKey, string PublicKey) NewKeyPair()
        {
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            AsymmetricCipherKeyPair pair = generator.GenerateKeyPair();
            string Pem(object key)
            {
                var writer = new StringWriter();
                new PemWriter(writer).WriteObject(key);
                return writer.ToString();
            }
            return (Pem(pair.Private), Pem(pair.Public));
        }

        /// <summary>
        /// Invoke runs the function on the UI thread and waits for its result.
        /// </summary>
        public T Ui<T>(Func<T> func) => (T)Host.Invoke(func);

        public void Ui(Action action) => Host.Invoke(action);

        /// <summary>A ribbon button as WordHost shows it.</summary>
        public Button Button(string name) => (Button)Host.Controls.Find(name, true).Single();

        /// <summary>
        /// Finds the ribbon model's button, as opposed to the WinForms Button that WordHost draws;
        /// Single throws if the name is missing or repeated.
        /// </summary>
        public RibbonButton RibbonButton(string name) => Host.Ribbons.SelectMany(ribbon => ribbon.Tabs).SelectMany(tab => tab.Groups)
            .SelectMany(group => group.Items).OfType<RibbonButton>().Single(button => button.Name == name);

        /// <summary>The session state as WordHost shows it.</summary>
        public string State => Ui(() => Button("ButtonSessionState").Text);

        /// <summary>
        /// Clicks a ribbon button as WordHost does when it is pressed, answering the modal dialogs that open in turn with the answers
        /// (others are cancelled); returns each dialog's caption and message.
        /// </summary>
        public List<string> Click(string buttonName, params Action<Form>[] answers)
        {
            // Clearing and enqueuing under the lock keeps the timer from answering with a
            // half-filled queue.
            lock (_dialogs)
            {
                _dialogs.Clear();
                answers.ToList().ForEach(_answers.Enqueue);
            }
            // BeginInvoke keeps the test thread free while the handler runs its modal dialogs; the
            // wait fails after 60 seconds.
            IAsyncResult click = Host.BeginInvoke(new Action(() => RibbonButton(buttonName).PerformClick()));
            Assert.True(click.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(60)), $"{buttonName} did not finish");
            lock (_dialogs)
            {
                // Discards any answers that were not used, so the next Click starts with an empty
                // queue.
                _answers.Clear();
                return _dialogs.ToList();
            }
        }

        /// <summary>Runs the action on the UI thread once the condition holds (checked there).</summary>
        public void When(Func<bool> condition, Action action)
        {
            lock (_pending)
                _pending.Add((condition, action));
        }

        private void AnswerDialogs()
        {
            List<(Func<bool> Condition, Action Action)> due;
            lock (_pending)
            {
                // Conditions are checked under the lock on the UI thread. The actions run after
                // the lock is released, so they may call When or open dialogs.
                due = _pending.Where(pending => pending.Condition()).ToList();
                due.ForEach(pending => _pending.Remove(pending));
            }
            due.ForEach(pending => pending.Action());
            // Iterates over a copy, because answering can close forms or open new ones.
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
            {
                // The download progress window closes by itself
                if (form == Host || form is DownloadProgressForm || !form.Modal || !form.Visible || !_answered.Add(form))
                    continue;
                lock (_dialogs)
                {
                    _dialogs.Add(Describe(form));
                    if (_answers.Count > 0)
                        _answers.Dequeue()(form);
                    else
                        form.DialogResult = DialogResult.Cancel;
                }
            }
        }

        /// <summary>A dialog's caption, and its message where it is a message box.</summary>
        public static string Describe(Form form)
        {
            // A form with a non-public msgbox_text field is treated as a message box and reported
            // as "caption: message"; any other form is reported by its caption alone.
            FieldInfo? text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return text is null ? form.Text : $"{form.Text}: {text.GetValue(form)}";
        }

        public static Action<Form> Answer(DialogResult result) => form => form.DialogResult = result;

        /// <summary>Presses a button of the dialog once the answer has returned, so that the dialogs it opens are answered too.</summary>
        public static Action<Form> Press(string buttonName, Action<Form>? before = null) => form =>
        {
            // The before action runs at once, while the timer tick is handling the form.
            before?.Invoke(form);
            form.BeginInvoke(new Action(() => Control<Button>(form, buttonName).PerformClick()));
        };

        /// <summary>
        /// Searches nested controls too; exactly one match is required.
        /// </summary>
        public static T Control<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>Answers a file dialog with the path, after handing the dialog to inspect.</summary>
        public static Action<Form> ChooseFile(string path, Action<FileDialog>? inspect = null) => form =>
        {
            const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
            // Gets the FileDialog behind the form from its private owner field, then fills the
            // file-name box and posts a click on the open/save button.
            var dialog = (FileDialog)form.GetType().GetField("owner", Private).GetValue(form);
            inspect?.Invoke(dialog);
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(dialog)).Text = path;
            var open = (Button)typeof(FileDialog).GetField("openSaveButton", Private).GetValue(dialog);
            form.BeginInvoke(new Action(open.PerformClick));
        };

        /// <summary>Starts the Podpisuj stand-in installed at DefaultPodpisujExePath with these accounts.</summary>
        public void StartApp(bool apiMode = false)
        {
            // Stops any running instance first, so the new accounts file is the one that gets
            // read.
            StopApp();
            var accounts = new[] { new { username = Username, partnerId = PartnerId, firstName = "Jana", lastName = "Novakova", tenant = "Firma s.r.o.", publicKey = PublicKeyPem } };
            File.WriteAllText(Path.Combine(InstallDir, "accounts.json"), JsonSerializer.Serialize(accounts));
            // Passes --api-mode only when asked; otherwise the argument is empty.
            Process.Start(new ProcessStartInfo(PodpisujRibbon.DefaultPodpisujExePath, apiMode ? "--api-mode" : "") { UseShellExecute = false });
            // Polls the app's status on port 14741 for up to 30 seconds, until it answers.
            Assert.True(SpinWait.SpinUntil(() => new SignatureApiClient(null, "", null, "", "http://127.0.0.1:14741").GetAppStatus() is not null, 30000), "the Podpisuj stand-in did not answer");
        }

        public static void StopApp()
        {
            // Kills every process named Podpisuj and waits for each one to exit.
            foreach (Process process in Process.GetProcessesByName("Podpisuj"))
            {
                process.Kill();
                process.WaitForExit();
            }
        }

        /// <summary>Credentials as Settings saves them; the partner's private key as the API key.</summary>
        public void SetCredentials(string username = Username, string? apiKey = null)
        {
            UserConfig.Default.PartnerId = PartnerId;
            UserConfig.Default.Username = username;
            // A null apiKey means the generated private key, while an empty string stays empty, as
            // the settings test uses.
            UserConfig.Default.PodpisujApiKey = apiKey ?? PrivateKeyPem;
        }

        /// <summary>Starts the app and logs in through the ribbon, optionally choosing the certificate.</summary>
        public void LogIn(bool chooseCertificate = false)
        {
            SetCredentials();
            StartApp();
            WaitForState("Neprihlásený");
            // Logging in must not open any dialog, and the state must then become ready.
            Assert.Empty(Click("ButtonLogin"));
            WaitForState("Pripravený");
            if (chooseCertificate)
            {
                Assert.Empty(Click("ButtonSelectCertificate"));
                // The certificate label is polled until it ends with the validity marker.
                Assert.True(SpinWait.SpinUntil(() => Ui(() => Button("ButtonSessionUserCertificate").Text).EndsWith("(platný)"), 10000));
            }
        }

        public void WaitForState(string label)
        {
            // Polls the shown state for 30 seconds and reports the last one seen if it never
            // matches.
            Assert.True(SpinWait.SpinUntil(() => State == label, 30000), $"state stayed '{State}', expected '{label}'");
        }

        public void Dispose()
        {
            StopApp();
            // Closing the host on its own thread ends Application.Run there.
            Ui(() => Host.Close());
        }
    }
}
