namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    internal abstract partial class LinkChartPropertiesChildPaneViewModelBase
    {
        /// <summary>Whether the field pickers show field aliases (the link chart module's alerting settings; false without the module).</summary>
        public bool ShowFieldAlias => ICAPToolsModule.Instance?.AlertingSettings?.ShowFieldAlias ?? false;
    }
}
