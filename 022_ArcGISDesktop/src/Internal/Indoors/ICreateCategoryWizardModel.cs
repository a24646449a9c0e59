/*
 * Holds a category wizard's choices: the selected feature layer, the group and the category name.
 */
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
    internal interface ICreateCategoryWizardModel
    {
        FeatureLayer SelectedLayer { get; set; }

        GroupId GroupName { get; set; }

        string CategoryName { get; set; }
    }
}
