/*
 * Checks what OK does on the field groups dialog. The dialog validates each group in its control's
 * list and sets an error message on each group that fails. DialogResult stays null while any error
 * stands. A helper wraps fields into a group view model, and each test adds groups to the dialog's
 * list before calling OnOK.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.DesignView;
using ArcGIS.Desktop.Internal.Mapping.DesignView.FieldGroup;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class FieldGroupsDialogTests
  {
    /// <summary>
    /// Each field gets its own FieldGroupsFieldViewModel in a new observable collection, so groups
    /// made from the same fields hold separate wrappers.
    /// </summary>
    private static FieldGroupViewModel Group(string name, params FieldViewModel[] fields) =>
      new FieldGroupViewModel(new FieldGroupModel(name, new ObservableCollection<FieldGroupsFieldViewModel>(fields.Select(f => new FieldGroupsFieldViewModel(f)))));

    // Job: OK on the field groups dialog closes it only when every group is valid: a repeated name,
    // a group with no field and two groups of the same fields (in any order) keep it open.
    [Fact]
    public void OkClosesTheDialogOnlyWhenEveryGroupIsValid()
    {
      var kind = new FieldViewModel("Kind", esriFieldType.esriFieldTypeString);
      var size = new FieldViewModel("Size", esriFieldType.esriFieldTypeInteger);
      var dialog = new FieldGroupDialogViewModel(null, new FieldGroupViewModel[0], new[] { kind, size }, "Pipes");
      var groups = dialog.FieldGroupControlViewModel.FieldGroupViews;
      var first = Group("Sizes", kind, size);
      // This group has the same name and the same two fields as first, listed in the other order,
      // so both groups should be flagged.
      var repeat = Group("Sizes", size, kind);
      var empty = Group("Empty");
      groups.Add(first);
      groups.Add(repeat);
      groups.Add(empty);

      dialog.OnOK();

      Assert.Null(dialog.DialogResult);
      Assert.Equal(DesignViewRes.ValidationErrorFieldGroupDuplicateSelectedFields, first.ValidationError);
      // Only the later group gets the duplicate-name message, joined by a newline to the shared
      // duplicate-fields message. The first group gets just the fields message.
      Assert.Equal(DesignViewRes.Duplicate + "\n" + DesignViewRes.ValidationErrorFieldGroupDuplicateSelectedFields, repeat.ValidationError);
      Assert.Equal(DesignViewRes.ValidationErrorFieldGroupInsufficentFields, empty.ValidationError);
      Assert.Equal(DesignViewRes.FieldGroupDialogPrefix + " Pipes", dialog.Title);

      // Removing index 0 (Size) leaves repeat with Kind alone under a new name, so neither its
      // name nor its field set matches first.
      repeat.Name = "Kinds";
      repeat.SelectedFields.RemoveAt(0);
      groups.Remove(empty);
      dialog.OnOK();

      // A second OnOK on the same dialog clears the earlier errors once every group passes.
      Assert.True(dialog.DialogResult);
      Assert.False(first.HasValidationError || repeat.HasValidationError);
    }

    // A deleted group does not count as a duplicate of a later group with the same fields.
    [Fact]
    public void ADeletedGroupDoesNotBlockALaterGroupOfTheSameFields()
    {
      var kind = new FieldViewModel("Kind", esriFieldType.esriFieldTypeString);
      var size = new FieldViewModel("Size", esriFieldType.esriFieldTypeInteger);
      var deleted = Group("Sizes", kind, size);
      // The deleted group is left out of the duplicate check, so the later group of the same two
      // fields passes.
      deleted.EditState = DesignViewEditState.Deleted;
      var dialog = new FieldGroupDialogViewModel(null, new FieldGroupViewModel[0], new[] { kind, size }, "Pipes");
      dialog.FieldGroupControlViewModel.FieldGroupViews.Add(deleted);
      dialog.FieldGroupControlViewModel.FieldGroupViews.Add(Group("Dimensions", size, kind));

      dialog.OnOK();

      Assert.True(dialog.DialogResult);
    }
  }
}
