/*
 * Builds the About dialog's read-only text from add-in build data, OSUtils values and localized
 * section headings, then keeps focus on the OK button. The constructor lays out the controls and,
 * only when not running inside the designer, applies the language and fills the text; it then
 * hooks Shown so the caret and focus are reset once the window is visible.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace PodpisujWordAddin
{
    public partial class AboutForm : Form
    {
        public AboutForm()
        {
            InitializeComponent();

            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                LanguageManager.ApplyLanguageToForm(this);
                LoadAboutInfo();
            }

            Shown += AboutForm_Shown;
        }

        private void LoadAboutInfo()
        {
            // Show verbose version information about add-in, OS and .NET Framework
            StringBuilder info = new StringBuilder();

            // add-in
            info.AppendLine(LanguageManager.GetString("AboutForm_SectionAddin"));
            // Each value gets a marker prefix, so a version 1.2.3 is shown as v1.2.3, the commit
            // follows # and the build time follows @.
            info.AppendLine(string.Format("v{0}", PodpisujAddIn.Version));
            info.AppendLine("#" + PodpisujAddIn.BuildGitCommit);
            info.AppendLine("@" + PodpisujAddIn.BuildTime);
            info.AppendLine("www.docsign.example");
            info.AppendLine();

            info.AppendLine(LanguageManager.GetString("AboutForm_SectionOS"));
            info.AppendLine(OSUtils.OS_NAME + " (" + OSUtils.OS_VERSION + ")");
            info.AppendLine(string.Format("{0}-bit", OSUtils.OS_BITS));
            info.AppendLine();

            info.AppendLine(LanguageManager.GetString("AboutForm_SectionDotNet"));
            info.AppendLine(OSUtils.DOTNET_VENDOR + " .NET Framework " + OSUtils.DOTNET_VERSION);
            info.AppendLine(string.Format("{0}-bit", OSUtils.PROCESS_BITS));
            info.AppendLine();

            info.AppendLine(LanguageManager.GetString("AboutForm_SectionComponents"));
            info.AppendLine(LanguageManager.GetString("AboutForm_ComponentLog4Net"));
            info.AppendLine(LanguageManager.GetString("AboutForm_ComponentFluentIcons"));

            TextBoxInfo.Text = info.ToString();
            // Collapses the selection to the start so the text is not shown highlighted.
            TextBoxInfo.Select(0, 0);

            ActiveControl = ButtonOK;
        }

        private void AboutForm_Shown(object sender, EventArgs e)
        {
            // Repeated once the form is visible, because focus entering the text box then can
            // select its contents again; focus returns to OK, which is both the accept and cancel
            // button, so Enter or Esc closes the dialog.
            TextBoxInfo.Select(0, 0);
            ButtonOK.Focus();
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
