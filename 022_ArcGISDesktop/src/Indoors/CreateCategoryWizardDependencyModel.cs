/*
 * Provides a stateless implementation of ICreateCategoryWizardDependencyModel that declares only
 * an empty parameterless constructor.
 */
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
    public class CreateCategoryWizardDependencyModel : ICreateCategoryWizardDependencyModel
    {
        public CreateCategoryWizardDependencyModel() { }
    }
}
