/*
 * Watches map selections and drops any selected feature whose shape is a multipart geometry with
 * curves, warning the user for each one. The constructor subscribes unless the framework runs in
 * test mode, and Dispose unsubscribes. Each selection change is handled on the MCT by walking
 * every selected feature layer's current selection with a cursor and testing each shape.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Client;
using ArcGIS.Desktop.Internal.Workflow.Client.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Workflow.Client.Models.SupportClasses
{
    internal class MapGeometryValidator : IDisposable
    {
        private bool registeredEventHandlers = false;
        private SubscriptionToken mapSelectionToken = null;

        public IProjectHelper projectHelper { get; set; }

        /// <summary>
        /// Subscribes immediately, so an instance reacts to selection changes as soon as it exists.
        /// </summary>
        internal MapGeometryValidator()
        {
            projectHelper = new ProjectHelper();

            RegisterEventHandlers();
        }

        public void Dispose()
        {
            Utilities.Logger.Log(() => $"MapGeometryValidator: Dispose()", SystemMessageType.Debug, "Dispose");
            if (mapSelectionToken != null)
                MapSelectionChangedEvent.Unsubscribe(mapSelectionToken);
        }

        #region Event Handling

        private void RegisterEventHandlers()
        {
            // In test mode nothing is subscribed and mapSelectionToken stays null, which Dispose
            // allows for.
            if (!registeredEventHandlers && !FrameworkApplication.TestMode)
            {
                mapSelectionToken = MapSelectionChangedEvent.Subscribe(OnMapSelectionChangedGeometryCheck);

                registeredEventHandlers = true;

                Utilities.Logger.Log(() => $"MapGeometryValidator: Registered change event handlers.", SystemMessageType.Debug, "RegisterEventHandlers");

            }
        }

        /// <summary>
        /// The whole check runs inside QueuedTask.Run because it reads selections, cursors and
        /// shapes; a null selection ends it at once.
        /// </summary>
        private async void OnMapSelectionChangedGeometryCheck(MapSelectionChangedEventArgs args)
        {
            await QueuedTask.Run(() =>
            {
                if (args.Selection == null)
                {
                    return;
                }

                var selection = args.Selection.ToDictionary();

                if (selection != null && selection.Count() > 0)
                {
                    //any invalid selected features?
                    try
                    {
                        foreach (var kvp in selection)
                        {
                            if (kvp.Key is FeatureLayer fLayer)
                            {
                                // Reads the layer's current selection again instead of the OIDs
                                // carried in args.
                                using (var sel = fLayer.GetSelection())
                                using (var cursor = sel.Search())
                                {
                                    Feature feature = null;

                                    while (cursor.MoveNext())
                                    {
                                        // Each row is disposed at the end of its iteration, so the
                                        // feature must not be used after it.
                                        using (var row = cursor.Current)
                                        {
                                            feature = row as Feature;
                                            //skip empty shape selections
                                            if (feature != null && feature.GetShape() != null && !feature.GetShape().IsEmpty)
                                            {
                                                // Only Multipart shapes, that is polylines and
                                                // polygons, can be rejected here; points and
                                                // multipoints always stay selected.
                                                if (feature.GetShape() is Multipart mp && mp.HasCurves)//we got a live one!
                                                {
                                                    //remove this feature from the selection
                                                    Dictionary<MapMember, List<long>> foundSelections = new Dictionary<MapMember, List<long>>() { { fLayer, new List<long>() { feature.GetObjectID() } } };
                                                    // Removal happens per feature, so several curved
                                                    // features cause one SetSelection call and one
                                                    // warning dialog each.
                                                    args.Map.SetSelection(SelectionSet.FromDictionary(foundSelections), SelectionCombinationMethod.Remove);

                                                    DialogHelper.ShowDialog(Resources.Warning, Resources.InvalidCurvyLocationSelected, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure stops checking the rest of the selection, while features
                        // already removed stay removed.
                        Utilities.Logger.Log(() => $"Failed to check selection for curved geometries: " + ex.Message, SystemMessageType.Debug, "OnMapSelectionChangedGeometryCheck");
                    }
                }
            });
        }
        #endregion
    }
}
