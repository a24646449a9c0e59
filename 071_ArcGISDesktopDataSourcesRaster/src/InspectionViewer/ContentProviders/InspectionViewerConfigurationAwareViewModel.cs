using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Configuration;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders
{
    /// <summary>
    /// Base of the inspection viewer's content: it is handed the inspection configuration it works on,
    /// starts its listeners when made, and can be asked whether it can create and to cancel.
    /// </summary>
    internal abstract partial class InspectionViewerConfigurationAwareViewModel : PropertyChangedBase, IDisposable
    {
        internal InspectionViewerConfiguration InspectionConfig { get; private set; }

        internal InspectionViewerConfigurationAwareViewModel()
        {
            Register(this);
            InitListeners();
        }

        internal Task SetConfigurationAsync(InspectionViewerConfiguration configuration)
        {
            InspectionConfig = configuration;
            return OnConfigurationSetAsync();
        }

        protected virtual void InitListeners()
        {
        }

        protected virtual Task OnConfigurationSetAsync() => Task.CompletedTask;

        internal virtual bool CanCreate() => true;

        internal virtual Task Cancel() => Task.CompletedTask;

        public virtual void Dispose()
        {
        }
    }
}
