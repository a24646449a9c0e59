namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
    internal sealed partial class NetworkDiagramContext
    {
        /// <summary>
        /// Whether a new diagram of the active template is named as it is made (NetworkDiagramsModule.NewDiagram).
        /// No part holds a template's rule definitions; the templates that the active network lists
        /// (RefreshDiagramTemplates) are the ones its rules build diagrams by, so the active template
        /// counts when the network lists it.
        /// </summary>
        internal bool ActiveDiagramTemplateSupportsDisplayRules
        {
            get
            {
                var activeTemplate = ActiveDiagramTemplate;
                if (string.IsNullOrEmpty(activeTemplate))
                    return false;

                lock (_managerLock)
                {
                    return _diagramTemplates.Contains(activeTemplate);
                }
            }
        }
    }
}
