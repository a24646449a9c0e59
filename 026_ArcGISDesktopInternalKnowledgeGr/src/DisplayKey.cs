/*
 * Wraps one stored layer-properties key string for display, splitting it on '/' into a type name,
 * a component and an optional subcomponent. A few known component and subcomponent names are
 * replaced by localized resource text, while unknown names are kept as written. Two combined
 * properties join the component or the type name with the subcomponent for sorting and showing.
 * Checked and visible flags raise change notifications.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class DisplayKey : ViewModelBase
    {
        private bool _isChecked = false;
        private bool _visible = true;

        public DisplayKey(string key) : base()
        {
            Key = key;

            // the key is in form: LinkGraph/LinkChart/LinkChartLayer or TypeNameA/Map/LayerTypeA or TypeNameB/Map/LayerTypeB

            var split = key.Split('/', StringSplitOptions.RemoveEmptyEntries);
            // With fewer than two parts, TypeName, Component and SubComponent all stay null and
            // the key is only available through Key.
            if (2 <= split.Length)
            {
                TypeName = split[0];
                Component = split[1];

                // Only these three component names are mapped to resource text; any other second
                // segment stays as it appears in the key.
                switch (split[1])
                {
                    case "LinkChart":
                        Component = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.LinkChart;
                        break;
                    case "Map":
                        Component = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Map;
                        break;
                    case "Investigation":
                        Component = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Investigation;
                        break;
                }
            }

            if (3 <= split.Length)
            {
                // A third segment becomes the subcomponent; segments after the third are ignored.
                SubComponent = split[2];
                switch (SubComponent)
                {
                    case "LinkChartSubLayer":
                        SubComponent = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.LinkChartSubLayer;
                        break;
                    case "LinkChartAggregationLayer":
                        SubComponent = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.LinkChartAggregationLayer;
                        break;
                }
            }
        }
        public string Key { get; private set; }
        public string TypeName { get; private set; }
        public string Component { get; private set; }
        public string SubComponent { get; private set; }

        public string Component_SubComponent
        {
            get
            {
                // Example: Component "C" with SubComponent "S" gives "C - S"; a null, empty or
                // whitespace subcomponent gives Component alone.
                if (string.IsNullOrWhiteSpace(SubComponent))
                    return Component;
                else
                    return Component + " - " + SubComponent;
            }
        }
        public string TypeName_SubComponent
        {
            get
            {
                // Same rule with the type name: TypeName "T" and SubComponent "S" give "T - S".
                if (string.IsNullOrWhiteSpace(SubComponent))
                    return TypeName;
                else
                    return TypeName + " - " + SubComponent;
            }
        }
        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value, nameof(IsChecked));
        }
        public bool Visible
        {
            get => _visible;
            set => SetProperty(ref _visible, value, nameof(Visible));
        }
    }
}
