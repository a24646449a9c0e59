/*
 * Lets the user edit the selected schema class's properties in a dialog shown through the host
 * view model. When OK is pressed, the dialog's parameters are read and written into the schema
 * manager's record for that class. The matching tree item is then refreshed, the editor and its
 * parent are marked dirty, and an info notification is shown. Failures produce critical
 * notifications, and the dialog closes after OK whatever the outcome.
 */
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  internal partial class SchemaEditorViewModel : ViewModelBase, ITSMStateSync
  {
    private void OnEditClassProps()
    {
      // Without schema settings and a parent to report to, the method returns without doing
      // anything.
      if (_schemaSettings == null || _parent == null)
        return;
      var hostVM = GetHostVM();
      if (hostVM == null)
        return;
      // Only class nodes can be edited; any other tree item casts to null and is ignored.
      SchemaClassDefViewModel selectedClassVM = _selectedTreeItem as SchemaClassDefViewModel;
      if (selectedClassVM == null)
        return;

      // The name is captured before editing so that notifications use the name the class had
      // before any rename.
      var currentClassName = selectedClassVM.ClassInfo.Name;
      try
      {
        AddNewClassViewModel addClassVM = new AddNewClassViewModel(
          hostVM,
          _schemaManager,
          selectedClassVM,
          Desktop.DataSourcesRaster.LocalResources.ImageClassificationResources.EditClassProps,
          true
          );
        addClassVM.SetOnOKHandler(() =>
        {
          try
          {
            var className = addClassVM.NewClassParameters;
            // The lookup uses the class's old value because this edit may change the value itself.
            var currentClassVM = _schemaManager.FindClassByValue(selectedClassVM.ClassInfo.Value);
            if (currentClassVM == null)
              return;

            // int.Parse throws on non-numeric text, and the catch below reports that as a failed
            // edit.
            var newClassVal = int.Parse(className.Value);
            var color = className.Color as ArcGIS.Core.CIM.CIMRGBColor;
            // Alpha is a percentage scaled to a byte, so 100 becomes 255.
            var colorMedia = System.Windows.Media.Color.FromArgb((byte)(255 * (color.Alpha / 100)), (byte)color.R, (byte)color.G, (byte)color.B);
            currentClassVM.alias = className.Alias;
            currentClassVM.name = className.Name;
            currentClassVM.classVal = newClassVal;
            currentClassVM.color = colorMedia.ToString();
            currentClassVM.description = className.Description;
            // Pushes the edited record into the tree item so the display matches it.
            selectedClassVM.UpdateProperties(currentClassVM);
            this.IsDirty = true;
            if (_parent != null)
            {
              _parent.SetDirty(true);
              _parent.ShowNotification(MessageType.Info,
                string.Format(
                    Desktop.DataSourcesRaster.LocalResources.ImageClassificationResources.ClassPropsEdited,
                    currentClassName));
            }
          }
          catch
          {
            if (_parent != null)
              _parent.ShowNotification(MessageType.Critical,
                  string.Format(
                      Desktop.DataSourcesRaster.LocalResources.ImageClassificationResources.ClassPropsEditFailed,
                      currentClassName));
          }
          finally
          {
            // Closes the dialog whether applying the edit succeeded, threw, or returned early.
            hostVM.CloseCurrentSubProvider();
          }
        });

        _retainSelection = true;
        hostVM.ShowSubProvider(addClassVM);
      }
      catch (Exception ex)
      {
        // This catch covers failures while building or showing the dialog; exceptions inside the
        // OK handler are handled by that handler's own catch.
        if (_parent != null)
          _parent.ShowNotification(MessageType.Critical,
              string.Format(
                  Desktop.DataSourcesRaster.LocalResources.ImageClassificationResources.ClassPropsEditFailed,
                  currentClassName));
        System.Diagnostics.Trace.WriteLine("**********Begin: SchemaEditorViewModel.OnEditClassProps()***********");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("**********End: SchemaEditorViewModel.OnEditClassProps()***********");
      }
    }
  }
}
