/*
 * Rejects a selection set name that is reserved in SelectionSets.PreDefinedSelections or already
 * defined in SelectionSets, and accepts any other name. Reserved names are checked first, so they
 * get their own error message.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

#region Snippet references
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
#endregion

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  #region Validation Rule
  class SelectionSetTextBoxValidationRule : ValidationRule
  {
    /// <summary>
    /// value must be non-null, because ToString is called on it directly for both lookups.
    /// </summary>
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      // reserved names

      if (SelectionSets.PreDefinedSelections.ContainsKey(value.ToString()))
        return new ValidationResult(false, StepSelectionViewRes.SelectionSetPredefinedError);

      // already defined
      if (SelectionSets.Contains(value.ToString()))
        return new ValidationResult(false, StepSelectionViewRes.SelectionSetError);

      return new ValidationResult(true, null);
    }
  }
  #endregion Validation Rule
}
