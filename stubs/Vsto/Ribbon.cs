// Stand-in for the VSTO runtime's ribbon model (Microsoft.Office.Tools.Ribbon) and Office's IRibbonUI.
// Only the members the add-in's ribbon designer code and WordHost call; not Microsoft's code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Microsoft.Office.Core
{
    public interface IRibbonUI
    {
        /// <summary>
        /// Only Invalidate is declared here, while Office's IRibbonUI also has InvalidateControl
        /// and ActivateTab.
        /// </summary>
        void Invalidate();
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public interface IRibbonExtension
    {
    }

    public enum RibbonControlIdType
    {
        Custom = 0,
        Office = 1,
    }

    public class RibbonControlId
    {
        public RibbonControlIdType ControlIdType { get; set; }
    }

    public class RibbonUIEventArgs : EventArgs
    {
    }

    public class RibbonControlEventArgs : EventArgs
    {
    }

    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public class RibbonFactory
    {
        public RibbonTab CreateRibbonTab() => new RibbonTab();

        public RibbonGroup CreateRibbonGroup() => new RibbonGroup();

        public RibbonButton CreateRibbonButton() => new RibbonButton();
    }

    public abstract class RibbonComponent : Component
    {
        public string Name { get; set; } = "";

        public void SuspendLayout() { }

        public void ResumeLayout(bool performLayout) { }

        public void PerformLayout() { }
    }

    public abstract class RibbonControl : RibbonComponent
    {
        public string Label { get; set; } = "";
    }

    public class RibbonTab : RibbonControl
    {
        public RibbonControlId ControlId { get; } = new RibbonControlId();

        public IList<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonGroup : RibbonControl
    {
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonButton : RibbonControl
    {
        public Image? Image { get; set; }
        public bool ShowImage { get; set; }
        /// <summary>
        /// Typed here as any Enum, whereas VSTO's RibbonButton.ControlSize is
        /// Microsoft.Office.Core.RibbonControlSize. The host only checks whether the value's name
        /// ends in Large.
        /// </summary>
        public Enum? ControlSize { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public string ScreenTip { get; set; } = "";
        public string SuperTip { get; set; } = "";

        public event RibbonControlEventHandler? Click;

        /// <summary>Called by the host when the user presses the button.</summary>
        public void PerformClick() => Click?.Invoke(this, new RibbonControlEventArgs());
    }

    public abstract class RibbonBase : RibbonComponent, IRibbonExtension
    {
        protected RibbonBase(RibbonFactory factory) => Factory = factory;

        public RibbonFactory Factory { get; }

        public string RibbonType { get; set; } = "";

        public IList<RibbonTab> Tabs { get; } = new List<RibbonTab>();

        public Microsoft.Office.Core.IRibbonUI? RibbonUI { get; private set; }

        public event RibbonUIEventHandler? Load;

        /// <summary>Called by the host once its ribbon UI exists.</summary>
        public void PerformLoad(Microsoft.Office.Core.IRibbonUI ribbonUI)
        {
            RibbonUI = ribbonUI;
            Load?.Invoke(this, new RibbonUIEventArgs());
        }
    }
}
