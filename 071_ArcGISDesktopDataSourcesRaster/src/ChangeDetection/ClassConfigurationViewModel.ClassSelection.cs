/*
 * Handles class selection for a categorical change-detection setup and builds the geoprocessing
 * parameter list from it. The hover and select-all handlers pick the from or to class collection
 * off the dynamic Settings object and set IsChecked on its entries; select-all also marks the view
 * model dirty and revalidates. PrepareComputeChangeGPToolParams turns the checked class names and
 * the selected option indices into an ordered list of strings.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.DataSourcesRaster.ChangeDetection
{
  internal partial class ClassConfigurationViewModel : ChangeDetectionContentsProviderBase
  {
    #region Hover

    /// <summary>
    /// hover over the radio button next to the classes will select the class where hovered over the classes groupbox
    /// </summary>
    /// <param name="selectedClassObj">the radio button instance of class selected or class from combobox</param>
    private void OnSelectHoveredClassOnly(object selectedClassObj)
    {
      if (selectedClassObj == null)
        return;

      object classObj = null;
      // The hovered item's IsFromClass flag decides which collection is affected.
      if ((selectedClassObj as dynamic).IsFromClass)
        classObj = (Settings as dynamic).FromClasses;
      else
        classObj = (Settings as dynamic).ToClasses;

      if (!(classObj is ReadOnlyCollection<object> classes))
        return;

      // Only entries whose Value equals the hovered item's Value stay checked, so hovering makes
      // the selection exclusive.
      foreach (dynamic classInput in classes)
        classInput.IsChecked = classInput.Value == (selectedClassObj as dynamic).Value;
    }

    #endregion Hover

    private bool CanSelectAllClasses(string classesGroup)
    {
      if (string.IsNullOrWhiteSpace(classesGroup))
        return false;

      // Both comparisons ignore case; selecting all TO_CLASSES is refused while unchanged pixels
      // are being compared.
      return string.Compare(classesGroup, "FROM_CLASSES", true) == 0 ||
        (string.Compare(classesGroup, "TO_CLASSES", true) == 0 &&
          !(Settings as dynamic).IsComparingUnchangedPixels);
    }

    private void OnSelectAllClasses(object classGroupObj, bool isChecked)
    {
      if (!(classGroupObj is string classGroup))
        return;

      if (string.IsNullOrWhiteSpace(classGroup))
        return;

      if (!CanSelectAllClasses(classGroup))
        return;

      object classObj = null;
      // Only the exact string FROM_CLASSES picks the from collection; any other value that passed
      // the check uses ToClasses.
      if (classGroup == "FROM_CLASSES")
        classObj = (Settings as dynamic).FromClasses;
      else
        classObj = (Settings as dynamic).ToClasses;

      if (!(classObj is ReadOnlyCollection<object> classesList))
        return;

      ToggleClassesState(classesList, isChecked);
      EnsureIsValid();
    }

    private void ToggleClassesState(ReadOnlyCollection<object> classesList, bool isChecked)
    {
      if (classesList == null)
        return;

      // The flag is raised only for the loop and lowered afterwards, and IsDirty is set once at
      // the end rather than per class.
      _ignorePropChange = true;

      foreach (dynamic cls in classesList)
        cls.IsChecked = isChecked;

      _ignorePropChange = false;

      IsDirty = true;
    }

    private IList<string> PrepareComputeChangeGPToolParams()
    {
      // SelectedFilterMethod indexes this array, so 0 gives ALL, 1 gives CHANGED_PIXELS_ONLY and 2
      // gives UNCHANGED_PIXELS_ONLY; any other index throws IndexOutOfRangeException.
      string[] filter_methods = { "ALL", "CHANGED_PIXELS_ONLY", "UNCHANGED_PIXELS_ONLY" };

      string[] tr_color_methods = { "AVERAGE", "FROM_COLOR", "TO_COLOR" };

      // A null result becomes an empty array, so the later Join yields an empty string.
      var selectedFromClasses = GetSelectedFromClassNames()?.ToArray() ?? new string[] { };
      var selectedToClasses = GetSelectedToClassNames()?.ToArray() ?? new string[] { };

      // Position carries meaning: analysis type, from classes, to classes, filter method, color
      // method, then the two field names. For example, checked from classes Forest and Water give
      // "Forest;Water".
      var GPToolParams = new List<string>()
      {
        //Change Analysis Type
        "CATEGORICAL_DIFFERENCE",

        // Pixel Transition
        string.Join(";",selectedFromClasses),
        string.Join(";",selectedToClasses),

        //Filter Method
        filter_methods[(Settings as dynamic).SelectedFilterMethod],

        // NonChanging Color Selection
        tr_color_methods[(Settings as dynamic).SelectedTransitionColorMethod]
      };

      //Additional GP Tool Parameters
      GPToolParams.Add(CDWizardData?.FromClassNameField);
      // If CDWizardData is null, both field entries are null, but the list still has seven items.
      GPToolParams.Add(CDWizardData?.ToClassNameField);
      return GPToolParams;
    }
  }
}
