/*
 * Three ribbon buttons whose OnUpdate sets Enabled from the current selection or pane and whose
 * OnClick acts on it. OpenDataEngineering checks the map member returned by
 * DEUtils.GetSelectedMapMember and calls Commands.OpenOutlineStatisticsViewPane. The other two
 * buttons work only when the active pane is an OutlineStatisticsViewModel and act on that pane's
 * map member through the geoprocessing tool management.SelectLayerByAttribute.
 * SelectByAttributeButton opens the tool's dialog, while ClearFeatureSelection runs the tool
 * directly and then refreshes the pane's statistics.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.DataEngineering.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Mapping;


namespace ArcGIS.Desktop.DataEngineering
{
    /// <summary>
    /// This class represents the button that is in the View/ToolBar/Statistics View
    /// </summary>
    public class OpenDataEngineering : Button
    {
        protected override void OnClick()
        {
            Commands.OpenOutlineStatisticsViewPane();
        }

        /// <summary>
        /// Enabled only when a map member is selected, its connection status is not Broken, and it
        /// is not a Mapping.ServiceSubTable.
        /// </summary>
        protected override void OnUpdate()
        {
            var mapMember = DEUtils.GetSelectedMapMember();
            if (mapMember == null
                || mapMember.ConnectionStatus == ConnectionStatus.Broken
                || mapMember is Mapping.ServiceSubTable
                )
            {
                Enabled = false;
            }
            else
            {
                Enabled = true;
            }
            base.OnUpdate();
        }

    }

    internal class SelectByAttributeButton : Button
    {
        /// <summary>
        /// OnClick returns void, so this handler is async void and every exception from the awaited
        /// work must be caught here, since no caller can observe it.
        /// </summary>
        protected override async void OnClick()
        {
            if (FrameworkApplication.Panes != null)
            {
                if (FrameworkApplication.Panes.ActivePane is OutlineStatisticsViewModel outlineStatisticsViewModel)
                {
                    MapMember mapMember = outlineStatisticsViewModel.GetMapMember();
                    try
                    {
                        // The application's current selection combination method is passed along
                        // with the map member as the first two parameter values of the tool.
                        SelectionCombinationMethod combinationMethod = (FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule).SelectionSettings.CombinationMethod;
                        // Only the dialog is opened here, with the tool not yet run, and it opens
                        // on the parameters tab; the execute flags make a later run inherit
                        // geoprocessing options, refresh project items and add outputs to the map.
                        await Geoprocessing.OpenToolDialogAsync("management.SelectLayerByAttribute", Geoprocessing.MakeValueArray(mapMember, combinationMethod), null, null, GPExecuteToolFlags.InheritGPOptions | GPExecuteToolFlags.RefreshProjectItems | GPExecuteToolFlags.AddOutputsToMap, GPToolDialogFlags.ShowOnParametersTab | GPToolDialogFlags.SetActiveTab, DEResources.SelectByAttribute);
                    }
                    catch (Exception ex)
                    {
                        System.Windows.MessageBox.Show(ex.Message, DEResources.SelectByAttribute);

                    }
                }
            }
        }

        /// <summary>
        /// When Panes is null, Enabled keeps its previous value. When the active pane is not an
        /// outline statistics view, the early return skips base.OnUpdate.
        /// </summary>
        protected override void OnUpdate()
        {
            if (FrameworkApplication.Panes != null)
            {
                if (!(FrameworkApplication.Panes.ActivePane is OutlineStatisticsViewModel outlineStatisticsViewModel))
                {
                    Enabled = false;
                    return;
                }
                else
                {
                    Enabled = true;
                }
            }
            base.OnUpdate();
        }
    }

    internal class ClearFeatureSelection : Button
    {
        protected override async void OnClick()
        {
            if (FrameworkApplication.Panes != null)
            {
                var pane = FrameworkApplication.Panes.ActivePane;
                if (pane is OutlineStatisticsViewModel outlineVM)
                {
                    MapMember mapMember = outlineVM.GetMapMember();
                    try
                    {
                        SelectionCombinationMethod combinationMethod = (FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule).SelectionSettings.CombinationMethod;
                        // CLEAR_SELECTION is the tool's selection type, so no query expression is
                        // needed.
                        IReadOnlyList<string> parameters = Geoprocessing.MakeValueArray(mapMember, "CLEAR_SELECTION");
                        await Geoprocessing.ExecuteToolAsync("management.SelectLayerByAttribute", parameters);

                        // GetOutlineStatsVM may yield null, so the refresh runs only when a
                        // statistics view model is returned.
                        var outstat = await outlineVM.OutStats.GetOutlineStatsVM();
                        outstat?.UpdateInfoAboutLayer(true);

                    }
                    catch (Exception ex)
                    {
                        System.Windows.MessageBox.Show(ex.Message);

                    }                 
                }
            }
        }

        protected override void OnUpdate()
        {
            if (FrameworkApplication.Panes != null)
            {
                // The button is also disabled when the pane reports zero selected features, so
                // clearing is offered only when there is a selection.
                if (!(FrameworkApplication.Panes.ActivePane is OutlineStatisticsViewModel outlineStatisticsViewModel) ||
                    outlineStatisticsViewModel.OutStats.NumberOfSelectedFeatures == 0)
                {
                    Enabled = false;
                    return;
                }
                else
                {
                    Enabled = true;
                }
            }
            base.OnUpdate();
        }
    }
}
