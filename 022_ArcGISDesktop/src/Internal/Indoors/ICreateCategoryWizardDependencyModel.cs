namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// What an outside workflow hands the create-category wizard to pass values between its steps.
  /// </summary>
  public interface ICreateCategoryWizardDependencyModel
  {
  }
}
