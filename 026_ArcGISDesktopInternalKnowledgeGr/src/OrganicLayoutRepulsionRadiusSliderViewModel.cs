/*
 * Keeps an organic-layout repulsion radius in step between a bound control and the link chart of
 * the active knowledge graph layer. Reads come from a local cache that OnUpdate fills from the
 * chart. Writes go to the chart first, when one is active, and then to the cache.
 */
using ArcGIS.Desktop.Framework.Contracts;
using Type = System.Type;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class OrganicLayoutRepulsionRadiusSliderViewModel : CustomControl
    {
        public OrganicLayoutRepulsionRadiusSliderViewModel() => OnUpdate();

        #region RepulsionRadius

        private double val;

        public double RepulsionRadius
        {
            get { return val; }
            set
            {
                // The chart is written only when one is active and the value differs. The cache is
                // set either way, so with no active chart the value is still held locally.
                var v = ActiveLinkChart;
                if (v != null)
                {
                    if (v.OrganicLayoutRepulsionRadius != value)
                    {
                        v.OrganicLayoutRepulsionRadius = value;
                    }
                }
                val = value;
            }
        }

        #endregion RepulsionRadius

        #region OnUpdate

        protected override void OnUpdate()
        {
            base.OnUpdate();
            LinkChart v = ActiveLinkChart;
            // With no active chart, the cached value stays as it is and no change notification is
            // raised.
            if (v != null)
            {
                val = v.OrganicLayoutRepulsionRadius;
                NotifyPropertyChanged(() => RepulsionRadius);
            }
        }

        #endregion OnUpdate

        #region Private
        /// <summary>
        /// Looked up anew on each access, so it follows whichever layer is active at that moment.
        /// </summary>
        private static LinkChart ActiveLinkChart => KnowledgeGraphModule.GetLinkChart(KnowledgeGraphModule.GetActiveKnowledgeGraphLayer());
        #endregion Private
    }
}
