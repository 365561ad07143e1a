// Stand-in for the VSTO runtime (Microsoft.Office.Tools): the add-in base class, its factory and the host's
// item provider. Only the members the add-in's generated code and WordHost call; not Microsoft's code.
using Microsoft.Office.Tools.Ribbon;
using System;

namespace Microsoft.Office.Tools
{
    /// <summary>What an Office host hands to the add-in: its objects, looked up by type and cookie.</summary>
    public interface IHostItemProvider
    {
        object GetHostObject(Type primaryType, string primaryCookie);
    }

    public abstract class Factory
    {
        private readonly RibbonFactory _ribbonFactory = new RibbonFactory();

        public RibbonFactory GetRibbonFactory() => _ribbonFactory;
    }

    /// <summary>Base of a VSTO add-in; the host runs its life cycle through <see cref="RunStartup"/> and <see cref="RunShutdown"/>.</summary>
    public abstract class AddInBase
    {
        private readonly IServiceProvider _serviceProvider;

        protected AddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            _serviceProvider = serviceProvider;
        }

        public event EventHandler? Startup;
        public event EventHandler? Shutdown;

        protected virtual void Initialize() { }

        protected virtual void FinishInitialization() { }

        protected virtual IRibbonExtension[] CreateRibbonObjects() => new IRibbonExtension[0];

        protected virtual void OnStartup() => Startup?.Invoke(this, EventArgs.Empty);

        protected virtual void OnShutdown() => Shutdown?.Invoke(this, EventArgs.Empty);

        protected T GetHostItem<T>(Type primaryType, string primaryCookie)
        {
            var provider = (IHostItemProvider)_serviceProvider.GetService(typeof(IHostItemProvider));
            return (T)provider.GetHostObject(primaryType, primaryCookie);
        }

        /// <summary>Called by the host when it loads the add-in: initializes it, raises Startup and returns its ribbons.</summary>
        public IRibbonExtension[] RunStartup()
        {
            Initialize();
            FinishInitialization();
            return CreateRibbonObjects();
        }

        /// <summary>Called by the host when it unloads the add-in.</summary>
        public void RunShutdown() => OnShutdown();
    }
}

namespace Microsoft.Office.Tools.Word
{
    public class ApplicationFactory : Factory
    {
    }
}
