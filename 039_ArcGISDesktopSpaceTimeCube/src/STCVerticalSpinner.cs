/*
 * A ribbon spinner that keeps its value matched, both ways, to the vertical exaggeration of the
 * most recently selected feature layer in the active table of contents. When the layer selection
 * changes or a map member's appearance updates, it reads that layer's definition on the queued
 * task and copies the exaggeration into Value. When Value changes, it writes the new number back
 * into the layer definition. At construction it registers itself with the ribbon information and
 * starts at 1.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    internal class STCVerticalSpinner : Spinner, ISTCControlInformation
    {
        public STCVerticalSpinner()
        {
            ((INotifyCollectionChanged)(SpaceTimeCubeModule.MappingInternal.ActiveTOC).SelectedLayers).CollectionChanged += SelectedLayers_CollectionChanged;
            MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged);
            SpaceTimeCubeModule.RibbonInformation.SetVariablesControl(this);
            this.Value = 1;
        }

        /// <summary>
        /// Acts only on appearance updates, and re-reads the selected layer rather than the changed
        /// members, so the spinner follows the selection.
        /// </summary>
        private async void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs obj)
        {
            if (obj.EventHints.Contains(MapMemberEventHint.AppearanceUpdated))
            {
                foreach (var test in obj.MapMembers)
                {
                    Trace.WriteLine("Changed VerticalScale " + obj.MapMembers[0].URI);
                    var actLayer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer;
                    var feaLayer = actLayer as FeatureLayer;
                    if (feaLayer != null)
                    {
                        // Layer definitions are read and written inside QueuedTask.Run, as the
                        // ArcGIS Pro SDK requires for these calls.
                        await QueuedTask.Run(() => {
                            var layerDefinition = feaLayer.GetDefinition();
                            if (layerDefinition != null)
                            {
                                // Layers without 3D properties or an exaggeration leave the
                                // spinner unchanged.
                                if (layerDefinition.Layer3DProperties?.VerticalExaggeration != null)
                                {
                                    // Assigning only on a difference avoids setting Value, and so
                                    // avoiding a write-back, when the layer already matches.
                                    if (layerDefinition.Layer3DProperties.VerticalExaggeration != this.Value)
                                    {
                                        this.Value = layerDefinition.Layer3DProperties.VerticalExaggeration;
                                    }
                                }
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// On any selection change the layer's exaggeration is copied in without comparison; a
        /// non-feature layer leaves Value as it was.
        /// </summary>
        private async void SelectedLayers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var actLayer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer;
            var feaLayer = actLayer as FeatureLayer;
            if (feaLayer != null)
            {
                await QueuedTask.Run(() => {
                    var layerDefinition = feaLayer.GetDefinition();
                    if (layerDefinition != null)
                    {
                        if (layerDefinition.Layer3DProperties?.VerticalExaggeration != null)
                        {
                            this.Value = layerDefinition.Layer3DProperties.VerticalExaggeration;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Fixed control ID reported through ISTCControlInformation.
        /// </summary>
        public string GetRefenceName()
        {
            return "esri_spacetimecube_verticalElevationSpinner";
        }

        public void UpdateValues()
        {
        }

        protected override async void OnValueChanged(double? value)
        {
            // A cleared spinner (null) falls back to 1, so the layer never receives a null
            // exaggeration.
            if (!value.HasValue)
            {
                 this.Value = 1;
            } else
            {
                this.Value = value;
            }
            var actLayer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer;
            var feaLayer = actLayer as FeatureLayer;
            if (feaLayer != null)
            {
                await QueuedTask.Run(() => {
                    var layerDefinition = feaLayer.GetDefinition();
                    if (layerDefinition != null)
                    {
                        if (layerDefinition.Layer3DProperties?.VerticalExaggeration != null)
                        {
                            // Skipping SetDefinition when equal stops values that were just copied
                            // in from the layer from being written straight back to it.
                            if (layerDefinition.Layer3DProperties.VerticalExaggeration != this.Value)
                            {
                                // Value was made non-null above, so the cast holds.
                                layerDefinition.Layer3DProperties.VerticalExaggeration = (double)this.Value;
                                feaLayer.SetDefinition(layerDefinition);
                            }
                        }
                    }
                });
            }
        }
    }
}
