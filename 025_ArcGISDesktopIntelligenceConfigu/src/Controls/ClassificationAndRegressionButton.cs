/*
 * Opens the Forest tool dialog from the stats toolbox with 26 positional values. Most of them are
 * empty, and a few are preset.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
  internal class ClassificationAndRegressionButton : Button
  {
    protected override void OnClick()
    {
      // The first value presets the mode to Train only.
      string forest_type__optional = "Train only";
      string Input_Table_and_Fields = "";
      string Explanatory_Variables_optional = "";
      string Training_Features_optional = "";
      string Explanatory_Training_Distance_Band_or_Threshold_Distance_optional = "";
      string Distance_Interpretation_Field_optional = "";
      string out_importance_table = "";
      string out_deviance_table = "";
      string out_raster_optional = "";
      string out_trained_features_optional = "";
      string Explanatory_Rasters__optional = "";
      string Raster_Fill_Method = "";
      string Validation_Table_optional = "";
      string Exclude_Percentage_from_Training = "";
      string Exclude_Partition_Field_optional = "";
      string Exclude_Partition_Value_optional = "";
      // Presets 100 trees.
      string Number_of_trees_optional = "100";
      string adjust_values__optional = "";
      string Maximum_number_of_samples_per_tree_optional = "";
      // Presets the sampling percentage per tree to 100.
      string Sampling_Percentage_per_Tree_optional = "100";
      string Minimum_leaf_size_optional = "";
      // Presets this value to 10.
      string Number_of_Detaults_to_Split_on_optional = "10";
      string Level_of_Details_optional = "";
      string Output_Classification_Errors_optional = "";
      string Output_Trained_Model__optional = "";
      // Presets the core count to 1.
      string Number_of_Cores_optional = "1";
      // MakeValueArray keeps argument order, and the dialog binds values by position. Inserting,
      // removing or reordering a variable therefore shifts every later value into the wrong
      // parameter. For example, dropping the third entry would put the tree count of 100 into the
      // sixteenth parameter. Any change must follow the tool's own parameter list exactly.
      var toolParameters = Geoprocessing.MakeValueArray(forest_type__optional, Input_Table_and_Fields, Explanatory_Variables_optional, Training_Features_optional, Explanatory_Training_Distance_Band_or_Threshold_Distance_optional, Distance_Interpretation_Field_optional, out_importance_table, out_deviance_table, out_raster_optional, out_trained_features_optional, Explanatory_Rasters__optional, Raster_Fill_Method, Validation_Table_optional, Exclude_Percentage_from_Training, Exclude_Partition_Field_optional, Exclude_Partition_Value_optional, Number_of_trees_optional, adjust_values__optional, Maximum_number_of_samples_per_tree_optional, Sampling_Percentage_per_Tree_optional, Minimum_leaf_size_optional, Number_of_Detaults_to_Split_on_optional, Level_of_Details_optional, Output_Classification_Errors_optional, Output_Trained_Model__optional, Number_of_Cores_optional);
      Geoprocessing.OpenToolDialog("stats.Forest", toolParameters, null, false, null);
    }
  }
}
