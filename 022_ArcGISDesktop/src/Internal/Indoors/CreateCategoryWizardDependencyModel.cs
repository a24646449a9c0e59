namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// DependencyModel class used for CreateCategory virtual workflow. 
  /// This class will be used to pass value between wizard step view models.
  /// </summary>
  public class CreateCategoryWizardDependencyModel : ICreateCategoryWizardDependencyModel
  {
    #region Constructor

    /// <summary>
    /// It has no members; it exists only to provide ICreateCategoryWizardDependencyModel.
    /// </summary>
    public CreateCategoryWizardDependencyModel()
		{ }

    #endregion
  }
}
