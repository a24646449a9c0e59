using ArcGIS.Core.Internal.CIM;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Annotation
{
  /// <summary>
  /// Interface for when annotation related changes are made to the feature classes and feature classes feature layers
  /// </summary>
  internal interface IAnnotationApply
  {
    /// <summary>
    /// Apply an annotation class change.
    /// </summary>
    /// <param name="vm">The annoclass view model.</param>
    /// <returns></returns>
    Task ApplyAnnotationClass(AnnoClassViewModel vm);

    /// <summary>
    /// Modify the annotation class.
    /// </summary>
    /// <param name="originalAnnoClassVM">The original annoclass view model.</param>
    /// <param name="newAnnoClassViewModel">The new annoclass view model.</param>
    /// <returns></returns>
    Task ModifyAnnotationClass(AnnoClassViewModel originalAnnoClassVM, AnnoClassViewModel newAnnoClassViewModel);
    /// <summary>
    /// Cancel edit the annotation class
    /// </summary>
    void CancelAnnotationClassEdit();

    /// <summary>
    /// Determines if the new annotation class name is valid.
    /// </summary>
    /// <param name="name">The original name.</param>
    /// <param name="annoClassID">The annoclass ID.</param>
    /// <returns></returns>
    bool IsValidAnnotationClass(string name, int annoClassID);
    /// <summary>
    /// Gets the feature class.
    /// </summary>
    /// <value>
    /// The feature class.
    /// </value>
    DEFeatureClass FeatureClass { get; }

    /// <summary>
    /// Determines if one or more values are modified.
    /// </summary>
    /// <value>
    ///   <c>true</c> if modified; otherwise, <c>false</c>.
    /// </value>
    bool IsModified { get; set; }

    /// <summary>
    /// Gets the remove annotation class command.
    /// </summary>
    ICommand RemoveAnnotationClassCmd { get; }
  }

}
