/*
 * Wizard state for training: the AutoDL choice and the training result path.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.DL
{
    internal interface ITrainDLModelWizardData
    {
        bool TrainUsingAutoDL { get; set; }
        string TrainingResultPath { get; set; }
    }
}
