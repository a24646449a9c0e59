using ArcGIS.Desktop.Core;
namespace ArcGIS.Desktop.Internal.Catalog
{
    internal class LaunchCreateSceneLayerWizardCmd : BaseCmd
    {
        protected override void OnUpdate()
        {
          // Always enabled; no catalog selection or state is checked.
          Enabled = true;
        }
        protected override void OnClick()
        {
            try
            {
                // Any exception from opening the wizard is caught and written to the trace log.
                ArcGIS.Desktop.Core.CoreModule.Current.MappingItemInfo.CreateSceneLayerWizard();
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.TraceError("Failed to open the scene layer wizard: " + ex);
            }
  }
}
}
