/*
 * A ribbon check box that switches the active link chart's organic layout repulsion radius between
 * 15 (checked) and 1 (unchecked). OnUpdate derives the checked state from the chart and shows it
 * as checked only when the radius is exactly 15. With no active chart the box shows unchecked. The
 * constructor calls OnUpdate so the box starts in step with the chart.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Ribbon
{
    internal sealed class RefineOrganicLayoutsCheckBox : CheckBox
    {
        internal RefineOrganicLayoutsCheckBox()
        {
            OnUpdate();
        }

        protected override async void OnClick()
        {
            await ApplyAsync();
        }

        private Task ApplyAsync()
        {
            var linkChart = ActiveLinkChart;
            if (linkChart != null)
            {
                // A null IsChecked leaves everything unchanged. Otherwise the box flips its own
                // state, then writes the matching radius, and skips the write when the chart
                // already has that value.
                if (IsChecked != null)
                {
                    IsChecked = !IsChecked;
                    double repulsionRadiusValue = IsChecked.Value ? CheckedVal : UncheckedVal;
                    if (linkChart.OrganicLayoutRepulsionRadius != repulsionRadiusValue)
                    {
                        linkChart.OrganicLayoutRepulsionRadius = repulsionRadiusValue;
                    }
                }
            }
            return Task.FromResult(0);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            var linkChart = ActiveLinkChart;
            if (linkChart == null)
            {
                IsChecked = false;
                return;
            }
            IsChecked = linkChart.OrganicLayoutRepulsionRadius == CheckedVal;
        }

        private static LinkChart ActiveLinkChart
        {
            get
            {
                return KnowledgeGraphModule.GetLinkChart(KnowledgeGraphModule.GetActiveKnowledgeGraphLayer());
            }
        }
        private static double CheckedVal = 15.0;
        private static double UncheckedVal = 1;
    }
}
