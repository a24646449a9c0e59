/*
 * Constructor for a partial view model that passes the host, a fixed identifier string and a
 * localized title to another overload, then assigns a help context number.
 */
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    internal partial class TrainAndClassifyViewModel : ImageClassificationContentsProviderBase
    {
        private const string c_input_ECD_ParamName = "inputClassifierDefinition";
        protected const string c_ClassifyTask = "Classify";

        public TrainAndClassifyViewModel(IContentsProviderHost host)
            : this(host, "esri_imageClassification_TrainAndlassify", ImageClassificationResources.Classify)
        {
            // Runs after the chained constructor finishes, so this value replaces any help context
            // the overload sets.
            HelpContextID = "120001128";
        }

    }
}
