/*
 * Makes every hidden class in a feature layer's unique value renderer visible, and the default
 * symbol too if it is hidden. It opens the result map, reads the layer path from the first type ID
 * and finds the layer. It reads the renderer on a QueuedTask and collects each change as a group,
 * class and visibility triple in three parallel lists. All changes go to the internal mapping
 * module in a single call. If the path does not resolve to a feature layer, the error dialog's
 * result is returned instead.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
    internal class TurnOnSymbolClassVisibilitySolution : SolutionBase
    {
        public TurnOnSymbolClassVisibilitySolution(AnalyzeResultItems resultItem)
                : base(resultItem)
        {
            SolutionName = Properties.Resources.TurnOnSymbolClassVisibilitySolution;
        }


        /// <summary>
        /// Solution to solve the current issue
        /// </summary>
        public override async Task<bool> RunSolution()
        {
            if (!await OpenResultMap())
            {
                return false;
            }

            string layerPath = ResultItem.objectInfo.typeIDs[0];
            // An empty path stops the solution before any layer lookup.
            if (layerPath.Length <= 0)
            {
                return false;
            }

            var internalMappingModule = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
            if (internalMappingModule == null)
            {
                return false;
            }
            var featLayer = SharingModule.MappingInternal.GetLayer(layerPath) as FeatureLayer;
            if (featLayer == null)
            {
                // Whatever the dialog returns becomes the solution's result.
                bool res = AnalyzerSolutionErrorDialog.ShowErrorDialog();
                return res;
            }

            // A renderer that is not a unique value renderer comes back null from the cast and
            // leads to the final false.
            var renderer = await QueuedTask.Run(() => { return featLayer.GetRenderer(); }) as CIMUniqueValueRenderer;
            if (renderer != null)
            {
                // The three lists stay the same length. Entry n of each list together describes
                // one class to change.
                List<int> groupIndices = new List<int>();
                List<int> classIndices = new List<int>();
                List<bool> isVisibles = new List<bool>();
                int groupCount = renderer.Groups.Length;
                for (int i = 0; i < groupCount; ++i)
                {
                    CIMUniqueValueGroup group = renderer.Groups[i];
                    int classCount = group.Classes.Length;
                    for (int j = 0; j < classCount; ++j)
                    {
                        var cls = group.Classes[j];
                        if (cls.Visible == false)
                        {
                            groupIndices.Add(i);
                            classIndices.Add(j);
                            isVisibles.Add(true);
                        }
                    }
                }

                if (renderer.IsDefaultSymbolVisible == false)
                {
                    // The default symbol is encoded as a group index one past the last real group,
                    // with class 0. For example, with 2 groups, its entry is group 2, class 0.
                    groupIndices.Add(groupCount);
                    classIndices.Add(0);
                    isVisibles.Add(true);
                }

                try
                {
                    // The update call runs even when the lists are empty, meaning nothing was
                    // hidden.
                    await internalMappingModule.UpdateLayerUniqueValueClassIsVisible(Project.Current.GetID(), featLayer.Map.URI, layerPath, groupIndices.ToArray(), classIndices.ToArray(), isVisibles.ToArray(), "", RendererTarget.Undefined, Progressor.None);
                }
                catch (Exception)
                {
                    // Any exception from the update is reported as failure rather than rethrown.
                    return false;
                }
                return true;
            }

            return false;
        }
    }
}
