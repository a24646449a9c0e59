using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls.ScaleControls
{
  /// <summary>
  /// Validates scale aliases
  /// </summary>
  internal interface IScaleValidator
  {
    /// <summary>
    /// Validates the new alias
    /// </summary>
    /// <param name="newAlias">The new alias.</param>
    /// <returns></returns>
    string ValidateAlias(string newAlias);

    /// <summary>
    /// Gets or sets a value indicating whether the values (such as isVisible or label) have been modified.
    /// </summary>
    /// <value>
    ///   <c>true</c> if modified; otherwise, <c>false</c>.
    /// </value>
    bool IsModified { get; set; }
  }

}
