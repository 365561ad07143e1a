namespace PodpisujWordAddin
{
    partial class PodpisujRibbon
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer? components = null;

        internal Microsoft.Office.Tools.Ribbon.RibbonTab TabPodpisuj = null!;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup GroupActions = null!;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ButtonLogin = null!;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ButtonLogout = null!;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ButtonSelectCertificate = null!;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ButtonSign = null!;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup GroupMisc = null!;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ButtonSettings = null!;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ButtonAbout = null!;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ButtonUpdate = null!;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup GroupSession = null!;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ButtonSessionState = null!;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ButtonSessionUser = null!;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ButtonSessionTenant = null!;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton ButtonSessionUserCertificate = null!;
    }
}
