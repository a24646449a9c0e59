/*
 * Supports the raster function UI with dialogs for creating a category, choosing an export path
 * and editing template properties, plus checks for names, paths and search text. All validators
 * share IsValidName, which rejects blank names and lists every forbidden character it finds. The
 * category and function validators then ask RasterFunctionsManager whether the name is already
 * taken. EditTemplatePropertiesAsync reads and writes the template inside QueuedTask.Run, and
 * shows its dialog between those two steps.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing.Utils
{
  internal sealed class RasterFunctionUtils
  {
    public static Tuple<string, esriRasterFunctionCategoryType> ShowCreateNewCategoryDialog(esriRasterFunctionCategoryType type)
    {
      var viewModel = new CreateNewCategoryViewModel();
      viewModel.Initialize(type);
      DialogManager.ShowDialog(viewModel);
      // Any result other than true counts as a cancel and yields null, including null from simply
      // closing the dialog.
      if (viewModel.DialogResult != true)
        // User pressed exit
        return null;

      // Only surrounding whitespace is removed, and a null or empty name is passed back unchanged.
      // The category type returned comes from the dialog, not from the type argument.
      string categoryName = viewModel.CategoryName;
      if (!string.IsNullOrEmpty(categoryName))
        categoryName = categoryName.Trim();

      return new Tuple<string, esriRasterFunctionCategoryType>(categoryName, viewModel.CategoryType);
    }

    public static bool IsValidSubCategoryName(string name, esriRasterFunctionCategoryType category, out string errorMsg)
    {
      errorMsg = string.Empty;
      //special characters for file names
      var invalidChars = Path.GetInvalidFileNameChars();
      if (!RasterFunctionUtils.IsValidName(name, invalidChars, out errorMsg))
        return false;

      // The duplicate check runs only after the characters pass, so a name with both problems
      // reports the bad characters.
      if (RasterFunctionsManager.DoesCategoryExist(name, category))
      {
        errorMsg = string.Format(LocalResources.RasterResources.DuplicateNameErrorFmt, name);
        return false;
      }

      return true;
    }

    public static bool IsValidFunctionName(string name, esriRasterFunctionCategoryType type, string categoryID, out string errorMsg)
    {
      errorMsg = string.Empty;
      //special characters for file names
      var invalidChars = Path.GetInvalidFileNameChars();
      if (!RasterFunctionUtils.IsValidName(name, invalidChars, out errorMsg))
        return false;

      // Uniqueness is checked within the given type and categoryID, so the same name can be valid
      // in another category.
      if (RasterFunctionsManager.DoesFunctionExist(name, type, categoryID))
      {
        errorMsg = string.Format(LocalResources.RasterResources.FunctionAlreadyExists, name);
        return false;
      }

      return true;
    }

    public static bool IsValidPath(string path, out string errorMsg)
    {
      //special characters
      var invalidChars = Path.GetInvalidPathChars();
      // Paths are checked against the invalid path characters plus the same extra characters used
      // for names. A path containing a comma or # therefore fails as well.
      return IsValidName(path, invalidChars, out errorMsg);
    }

    public static bool IsValidName(string name, char[] invalidChars, out string errorMsg)
    {
      // Trimming affects only this local copy, so leading and trailing spaces never fail
      // validation. The name passed in must not be null.
      name = name.Trim();
      if (string.IsNullOrEmpty(name))
      {
        // A blank or all-whitespace name gets the same message as bad characters, but with no
        // character list appended.
        errorMsg = LocalResources.RasterResources.InvalidCharactersInName;
        return false;
      }

      //invalid chars for rft name
      var invalidCharsForRFTNames = new char[] { ',', '#', ';', '\'' };
      var isValid = false;
      errorMsg = string.Empty;
      var fnOnce = true;
      var validationString = "";

      //check file name
      if (invalidChars != null)
      {
        foreach (var c in invalidChars)
        {
          if (name.Contains(c))
          {
            // fnOnce puts ", " before every match except the first. For example, with no file-name
            // characters present, "a#b;c" gives "#, ;", and the message ends in "(#, ;)".
            if (fnOnce) fnOnce = false; else validationString = validationString + ", ";

            validationString += c;
          }
        }

        //check rft name
        foreach (var c in invalidCharsForRFTNames)
        {
          if (name.Contains(c))
          {
            if (fnOnce) fnOnce = false; else validationString = validationString + ", ";

            validationString += c;
          }
        }

      }

      if (!string.IsNullOrEmpty(validationString))
      {
        isValid = false;
        errorMsg = LocalResources.RasterResources.InvalidCharactersInName + "(" + validationString + ")";
      }
      else
      {
        isValid = true;
      }
      return isValid;
    }

    public static string GetExportTemplateTargetPath(string name, ref bool? dialogResult)
    {
      var sd = new SaveFileDialog();
      sd.OverwritePrompt = true;
      sd.Title = LocalResources.RasterResources.ExportTooltip;
      sd.Filter = $"{LocalResources.RasterResources.RasterFunctionTemplates}|*.rft.xml"; ;
      sd.FileName = name;
      // dialogResult is passed back through the ref parameter so callers can tell a cancel from an
      // empty result. Any result other than true returns an empty string.
      dialogResult = DialogManager.ShowFileDialog(sd, System.Windows.Application.Current.MainWindow);
      if (dialogResult != true)
        return string.Empty;
      return sd.FileName;
    }

    public static bool MatchString(string searchText, string itemText, bool matchWholeString)
    {
      //when the search text is empty, the expectation is all should show
      if (string.IsNullOrEmpty(searchText))
        return true;
      //when the search text is not empty, but the item text is, the expectation is
      //this should be hidden.
      if (string.IsNullOrEmpty(itemText))
        return false;

      // Whole-string mode compares with current-culture rules, ignoring case. So "slope" matches
      // "Slope" but not "Slope Degrees", while the substring check below matches both.
      if (matchWholeString)
        return 0 == string.Compare(itemText, searchText, true);

      return (itemText.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase) >= 0);
    }

    public static async Task<dynamic> EditTemplatePropertiesAsync(string templatePath, Func<string, bool> validateNameFunc = null)
    {
      RasterFunctionEditor.RFxEditorProxy editor = null; ;
      RasterFunctionEditor.RFxContainerProxy container = null;
      Internal.DesktopService.INativePropertySet allProps = null;

      // load existing
      await QueuedTask.Run(() =>
      {
        RasterFunctionEditor.RFxEditorUtils.CreateRasterFunctionContainer(
            templatePath,
            out editor,
            out container);

        // Properties are read only if a container was created. The check below then throws when
        // the editor, container or properties are missing.
        allProps = container?.GetTemplateProperties();
      });

      if (editor == null || container == null || allProps == null)
      {
        throw new System.Exception();
      }

      // launch property editor

      CustomRFTDlgViewModel viewModel = new CustomRFTDlgViewModel(allProps, true, LocalResources.RasterResources.EditRFxTemplateProperties, validateNameFunc);
      viewModel.Initialize();
      DialogManager.ShowDialog(viewModel);
      // On cancel, null is returned and nothing is written to the template file.
      if (viewModel.DialogResult != true)
        return null;

      await QueuedTask.Run(() =>
      {
        // apply & save template
        container.SetTemplateProperties(allProps);
        // The property set, as the dialog left it, is saved back over templatePath, replacing the
        // file that was loaded.
        container.SaveAsXML(templatePath);
      });

      // The result carries only Name, Desc, Thumbnail and ThumbnailEx, taken from the saved
      // properties. A value that is not a string comes out as null.
      dynamic dynObject =  new ObservableDynamicObject();
      dynObject.Name = allProps.GetValue("Name") as string;
      dynObject.Desc = allProps.GetValue("Description") as string;
      dynObject.Thumbnail = allProps.GetValue("Thumbnail") as string;
      dynObject.ThumbnailEx = allProps.GetValue("ThumbnailEx") as string;
      return dynObject;
    }
  }
}
