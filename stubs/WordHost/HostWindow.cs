// Stand-in for Microsoft Word's window: loads the VSTO add-in, runs its life cycle and shows its ribbon (a group
// box per ribbon group, a button per ribbon button) above the document's text.
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Tools.Word;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace WordHost
{
    public class HostWindow : Form, IRibbonUI, IServiceProvider, IHostItemProvider
    {
        private readonly TabControl _ribbonTabs = new TabControl { Dock = DockStyle.Top, Height = 150 };
        /// <summary>
        /// The document shows as read-only plain text, unlike Word, where the user edits it.
        /// </summary>
        private readonly TextBox _documentView = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly ToolTip _toolTip = new ToolTip();
        private readonly List<(RibbonButton RibbonButton, Button Button)> _buttons = new List<(RibbonButton, Button)>();
        private readonly List<(RibbonControl RibbonControl, Control Control)> _captions = new List<(RibbonControl, Control)>();

        public HostWindow(string? documentPath)
        {
            Word = new WordApplication(() => { if (!InvokeRequired) Refresh(); });
            Word.ActiveDocument = documentPath is null ? null : new WordDocument(documentPath);
            Text = (Word.ActiveDocument is null ? "" : Word.ActiveDocument.Name + " - ") + "Word";
            ClientSize = new Size(1240, 600);
            _documentView.Text = Word.ActiveDocument?.Text ?? "";
            Controls.Add(_documentView);
            Controls.Add(_ribbonTabs);

            Type addInType = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PodpisujWordAddin.dll"))
                .GetTypes().Single(type => type.IsSubclassOf(typeof(AddInBase)) && !type.IsAbstract);
            AddIn = (AddInBase)Activator.CreateInstance(addInType, new ApplicationFactory(), this);
            Ribbons = AddIn.RunStartup().OfType<RibbonBase>().ToList();
            // Each tab gets a page of its own even when its ControlId type is Office, whereas Word
            // adds such a tab's groups to the built-in tab it names. Word's own tabs are not shown
            // here.
            foreach (RibbonTab tab in Ribbons.SelectMany(ribbon => ribbon.Tabs))
            {
                _ribbonTabs.TabPages.Add(CreateTabPage(tab));
            }
            Invalidate();

            Shown += (s, e) =>
            {
                _documentView.Select(0, 0);
                Ribbons.ForEach(ribbon => ribbon.PerformLoad(this));
            };
            FormClosed += (s, e) => AddIn.RunShutdown();
        }

        public WordApplication Word { get; }

        public AddInBase AddIn { get; }

        public List<RibbonBase> Ribbons { get; }

        private TabPage CreateTabPage(RibbonTab tab)
        {
            var page = new TabPage();
            var groups = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            page.Controls.Add(groups);
            _captions.Add((tab, page));
            foreach (RibbonGroup group in tab.Groups)
            {
                var box = new GroupBox { Height = 116, Name = group.Name };
                var items = new FlowLayoutPanel { WrapContents = false, AutoSize = true, Location = new Point(3, 16) };
                box.Controls.Add(items);
                groups.Controls.Add(box);
                _captions.Add((group, box));
                FlowLayoutPanel? column = null;
                foreach (RibbonButton ribbonButton in group.Items.OfType<RibbonButton>())
                {
                    // A large button stands alone; regular ones stack three to a column, as in Word's ribbon
                    bool large = ribbonButton.ControlSize?.ToString().EndsWith("Large") == true;
                    var button = new Button
                    {
                        Name = ribbonButton.Name,
                        AutoSize = true,
                        MinimumSize = large ? new Size(90, 88) : new Size(0, 26),
                        Margin = large ? new Padding(3) : new Padding(1),
                        TextImageRelation = large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText,
                        Tag = large ? 32 : 16
                    };
                    button.Click += (s, e) => ribbonButton.PerformClick();
                    if (large)
                    {
                        items.Controls.Add(button);
                        column = null;
                    }
                    else
                    {
                        if (column is null || column.Controls.Count == 3)
                        {
                            column = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true };
                            items.Controls.Add(column);
                        }
                        column.Controls.Add(button);
                    }
                    _buttons.Add((ribbonButton, button));
                }
            }
            return page;
        }

        /// <summary>Reads the ribbon's labels, images, states and tips again.</summary>
        public new void Invalidate()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(Invalidate));
                return;
            }
            _captions.ForEach(caption => caption.Control.Text = caption.RibbonControl.Label);
            foreach (var (ribbonButton, button) in _buttons)
            {
                int size = (int)button.Tag;
                button.Text = ribbonButton.Label;
                button.Image = ribbonButton.ShowImage && ribbonButton.Image is not null ? new Bitmap(ribbonButton.Image, size, size) : null;
                button.Enabled = ribbonButton.Enabled;
                button.Visible = ribbonButton.Visible;
                _toolTip.SetToolTip(button, string.Join("\n", new[] { ribbonButton.ScreenTip, ribbonButton.SuperTip }.Where(tip => !string.IsNullOrEmpty(tip))));
            }
            foreach (GroupBox box in _captions.Select(caption => caption.Control).OfType<GroupBox>())
            {
                box.Width = box.Controls[0].PreferredSize.Width + 8;
            }
            base.Invalidate(true);
        }

        object? IServiceProvider.GetService(Type serviceType) => serviceType == typeof(IHostItemProvider) ? this : null;

        public object GetHostObject(Type primaryType, string primaryCookie)
        {
            if (primaryCookie != "Application")
                throw new ArgumentException($"Word has no host item '{primaryCookie}'.", nameof(primaryCookie));
            return new LateBoundProxy(primaryType, Word).GetTransparentProxy();
        }
    }
}
