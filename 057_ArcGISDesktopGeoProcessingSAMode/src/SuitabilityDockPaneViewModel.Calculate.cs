using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal partial class SuitabilityDockPaneViewModel
    {
        /// <summary>Makes the transform layers of the criteria changed since they were last made (before the model runs).</summary>
        internal async Task Calculate()
        {
            var util = new SAModelsUtil();
            var sp = util.GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
            if (sp?.SuitRows == null)
                return;
            foreach (var row in sp.SuitRows.Where(x => x.TransformCategory >= 0 && x.IsDirty).ToList())
            {
                if (await util.AddOrUpdateSuitabilityLayersFromTransform(row, false, Progressor.None, false, false))
                    row.IsDirty = false;
            }
        }
    }
}
