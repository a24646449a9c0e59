/*
 * Keeps the Run state and the class-value field lists in step with the user's input choices
 * whenever a property on Settings changes. Mode 0 works on feature inputs and Mode 1 on raster
 * inputs. An input counts as usable when ItemFactory creates an item for its path or, failing
 * that, when its value is one of the names in LayersFCs or LayersRasters. Run is enabled only
 * after both inputs of the current mode pass that test.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ArcGIS.Desktop.Core;


namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.Review
{
    internal partial class AutoReviewViewModel : ArcGIS.Desktop.Framework.Contracts.ViewModelBase
    {
        /// <summary>
        /// Any Mode other than 0 or 1 leaves IsRunEnabled untouched. In Mode 0, changes to
        /// properties other than LabelsFC and GroundTruthFeatures are ignored, so only those two
        /// refresh the field lists.
        /// </summary>
        private async void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.Settings.Mode == 0)
            {
                if (e.PropertyName == "LabelsFC")
                {
                    // The list is cleared first so a rejected or still-loading input never shows
                    // the previous input's fields; after an early return it stays empty.
                    Settings.DetectedClassValueFields = new ObservableCollection<string>();
                    var labelsFC = ItemFactory.Instance.Create(Settings.LabelsFC);
                    if (labelsFC == null)
                    {
                        if (!this.Settings.LayersFCs.Contains(Settings.LabelsFC))
                        {
                            this.Settings.IsRunEnabled = false;
                            return;
                        }
                    }

                    // This is reached with either a path that gave an item or a layer name, and
                    // GetFields receives the raw setting string in both cases.
                    Settings.DetectedClassValueFields = new ObservableCollection<string>(await GetFields(this.Settings.LabelsFC));
                    // The other input is checked again because Run depends on both inputs, not
                    // only the one that changed.
                    var GroundTruthFeatures = ItemFactory.Instance.Create(Settings.GroundTruthFeatures);
                    if (GroundTruthFeatures == null)
                    {
                        if (!this.Settings.LayersFCs.Contains(Settings.GroundTruthFeatures))
                        {
                            this.Settings.IsRunEnabled = false;
                            return;
                        }
                    }

                    this.Settings.IsRunEnabled = true;
                }
                else if (e.PropertyName == "GroundTruthFeatures")
                {
                    Settings.GroundTruthClassValueFields = new ObservableCollection<string>();
                    var GroundTruthFeatures = ItemFactory.Instance.Create(Settings.GroundTruthFeatures);
                    if (GroundTruthFeatures == null)
                    {
                        if (!this.Settings.LayersFCs.Contains(Settings.GroundTruthFeatures))
                        {
                            this.Settings.IsRunEnabled = false;
                            return;
                        }
                    }

                    // This mirrors the LabelsFC branch with the two inputs' roles swapped.
                    Settings.GroundTruthClassValueFields = new ObservableCollection<string>(await GetFields(this.Settings.GroundTruthFeatures));
                    var labelsFC = ItemFactory.Instance.Create(Settings.LabelsFC);
                    if (labelsFC == null)
                    {
                        if (!this.Settings.LayersFCs.Contains(Settings.LabelsFC))
                        {
                            this.Settings.IsRunEnabled = false;
                            return;
                        }
                    }

                    this.Settings.IsRunEnabled = true;
                }
            }
            else if (this.Settings.Mode == 1)
            {
                // Unlike Mode 0, every property change in this mode re-runs the raster checks, and
                // no field lists are loaded.
                var labelsRaster = ItemFactory.Instance.Create(Settings.LabelsRaster);
                if (labelsRaster == null)
                {
                    if (!this.Settings.LayersRasters.Contains(Settings.LabelsRaster))
                    {
                        this.Settings.IsRunEnabled = false;
                        return;
                    }
                }

                var GroundTruthData = ItemFactory.Instance.Create(Settings.GroundTruthData);
                if (GroundTruthData == null)
                {
                    if (!this.Settings.LayersRasters.Contains(Settings.GroundTruthData))
                    {
                        this.Settings.IsRunEnabled = false;
                        return;
                    }
                }

                this.Settings.IsRunEnabled = true;
            }
        }
    }
}
