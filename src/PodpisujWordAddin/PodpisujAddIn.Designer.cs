#pragma warning disable
namespace PodpisujWordAddin {
    
    
    /// 
    public sealed partial class PodpisujAddIn : Microsoft.Office.Tools.AddInBase {
        
        internal Microsoft.Office.Interop.Word.Application Application;
        
        /// 
        public PodpisujAddIn(global::Microsoft.Office.Tools.Word.ApplicationFactory factory, global::System.IServiceProvider serviceProvider) : 
                base(factory, serviceProvider, "AddIn", "PodpisujAddIn") {
            Globals.Factory = factory;
        }
        
        /// 
        protected override void Initialize() {
            base.Initialize();
            this.Application = this.GetHostItem<Microsoft.Office.Interop.Word.Application>(typeof(Microsoft.Office.Interop.Word.Application), "Application");
            Globals.PodpisujAddIn = this;
            global::System.Windows.Forms.Application.EnableVisualStyles();
        }
        
        /// 
        protected override void FinishInitialization() {
            this.InternalStartup();
            this.OnStartup();
        }
    }
    
    /// 
    internal sealed partial class Globals {
        
        /// 
        private Globals() {
        }
        
        internal static PodpisujAddIn PodpisujAddIn { get; set; }
        
        internal static global::Microsoft.Office.Tools.Word.ApplicationFactory Factory { get; set; }
    }
}
