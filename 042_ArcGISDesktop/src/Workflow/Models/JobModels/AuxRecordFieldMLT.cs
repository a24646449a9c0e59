/*
 * Holds a lookup field whose value is picked through a chain of cascading levels, where
 * DisplayFields holds one view model per level. SetFields builds the levels, and picking an item
 * at one level clears every deeper level and asks Loader for the next level's items, using the
 * display texts picked so far as the path. Picking at the last level sets DisplayValue, which
 * stores the item's key as PropValue. Revert works the other way: Loader splits the stored value
 * into per-level texts and SelectExisting picks the matching items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
  internal class AuxRecordFieldMLT : AuxRecordFieldValueList
  {
    /// <summary>
    /// While true, Field_PropertyChanged ignores SelectedField notices raised during
    /// UpdateErrorMsg.
    /// </summary>
    private bool bErrorUpdate;

    public ObservableCollection<MLTFieldViewModel> DisplayFields { get; } = new ObservableCollection<MLTFieldViewModel>();
    internal IMLTLoader Loader { get; set; }

    public override KeyValuePair<object, string>? DisplayValue
    {
      get
      {
        return displayVal;
      }
      set
      {
        displayVal = value;
        // A pair counts only if it has a non-null key and non-empty text; any other value,
        // including null, clears the stored value.
        if (value.HasValue && value.Value.Key != null && !string.IsNullOrEmpty(value.Value.Value))
        {
          PropValue = value.Value.Key.ToString();
          HasError = false;
        }
        else
        {
          PropValue = null;
          HasError = IsRequired;
          // Needs SetFields to have built at least one level; clearing level 0 and the deeper item
          // lists resets the whole chain.
          DisplayFields[0].SelectedField = null;
          int fieldCount = DisplayFields.Count;
          if (fieldCount > 1)
          {
            for (int index = 1; index < fieldCount; index++)
              DisplayFields[index].ClearFieldItems();
          }
        }
        PropertyChangeHelper(nameof (DisplayValue));
      }
    }

    internal void SetFields(string[] displayFields)
    {
      foreach (string displayField in displayFields)
      {
        MLTFieldViewModel itemViewModel = new MLTFieldViewModel();
        itemViewModel.FieldName = displayField;
        itemViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Field_PropertyChanged);
        DisplayFields.Add(itemViewModel);
      }
    }

    private async void Field_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "SelectedField" && !bErrorUpdate)
      {
        MLTFieldViewModel field = (MLTFieldViewModel)sender;
        int index = DisplayFields.IndexOf(field);
        // The level after the sender; if the sender is the last level, its choice becomes the
        // field's value in the else branch.
        int level = index + 1;
        if (level < DisplayFields.Count)
        {
          for (int i = level; i < DisplayFields.Count; i++)
          {
            DisplayFields[i].ClearFieldItems();
            DisplayFields[i].SelectedField = new KeyValuePair<object, string>?();
          }
          // Any intermediate pick leaves the chain incomplete, so the stored value is dropped
          // until the last level is chosen.
          PropValue = (string) null;
          UpdateErrorMsg(IsValid);
          KeyValuePair<object, string>? selectedField = field.SelectedField;
          if (!selectedField.HasValue)
            return;
          MLTFieldViewModel mltItem = DisplayFields[level];
          ReadOnlyObservableCollection<KeyValuePair<object, string>> fieldItems = mltItem.FieldItems;
          // Every level past the sender was just cleared, so this is the display texts of levels 0
          // through index, in order.
          List<string> pathWithID = ((IEnumerable<MLTFieldViewModel>) DisplayFields).Where<MLTFieldViewModel>((System.Func<MLTFieldViewModel, bool>) (x =>x.SelectedField.HasValue)).Select<MLTFieldViewModel, string>((System.Func<MLTFieldViewModel, string>) (x => x.SelectedField.Value.Value)).ToList<string>();
          List<KeyValuePair<object, string>> itemsWithID = await this.Loader.GetItemsAsync(pathWithID);
          mltItem.AddFieldItems(itemsWithID);
          // If the next level has exactly one item it is picked automatically, which cascades to
          // the level after it.
          if (fieldItems.Count == 1)
            DisplayFields[level].SelectedField = new KeyValuePair<object,string>?(fieldItems[0]);
        }
        else
        {
          if (!field.SelectedField.HasValue)
            return;
          this.DisplayValue = field.SelectedField;
        }
      }
    }

    internal override Task Revert()
    {
      // Copied first because picking intermediate levels resets PropValue, and the last level is
      // matched against this key.
      string propValue = PropValue;

      if (string.IsNullOrEmpty(propValue))
      {
        DisplayValue = null;
        return Task.FromResult(0);
      }

      // SelectExisting runs on the QueuedTask worker; an empty value clears the selection
      // synchronously instead.
      return QueuedTask.Run(() =>{
        SelectExisting(propValue);
      });
    }

    internal void SelectExisting(string propValue)
    {
      List<string> strings = Loader.GetValuesFromStoredValue(propValue);
      if (strings == null)
        return;
      // Intermediate levels are matched by display text, and the search stops at the first miss.
      // With three levels and texts ["A","B"], level 0 gets "A", level 1 gets "B", and level 2 is
      // matched by key.
      for (int index = 0; index < strings.Count && index < DisplayFields.Count - 1; ++index)
      {
        if (!SelectItem(DisplayFields[index], (System.Func<KeyValuePair<object, string>?, bool>)
          (kvp => kvp.HasValue && kvp.Value.Value == strings[index])))
          return;
      }
      SelectItem(DisplayFields[DisplayFields.Count - 1], (System.Func<KeyValuePair<object, string>?, bool>) 
        (kvp => kvp.HasValue && kvp.Value.Key.ToString() == propValue));
    }

    private bool SelectItem(MLTFieldViewModel field, System.Func<KeyValuePair<object, string>?, bool> selector)
    {
      // Searches the level's current items; no match yields null, and the selection is left as it
      // was.
      KeyValuePair<object, string>? keyValuePair = field.FieldItems.OfType<KeyValuePair<object, string>?>().FirstOrDefault<KeyValuePair<object, string>?>(selector);
      if (keyValuePair.HasValue)
        field.SelectedField = keyValuePair;
      else
        return false;
      return true;
    }

    protected override bool IsValueValid(string value)
    {
      bool isValid = base.IsValueValid(value);
      // Refreshes the per-level error marks each time the value is validated.
      UpdateErrorMsg(isValid);
      return isValid;
    }

    private void UpdateErrorMsg(bool isValid)
    {
      bErrorUpdate = true;
      try
      {
        DisplayFields.ToList<MLTFieldViewModel>().ForEach((System.Action<MLTFieldViewModel>) (f => f.ErrorInfo = null));
        if (isValid)
        {
          return;
        }
        // Only the first level without a selection shows the error; if every level is selected,
        // none does.
        MLTFieldViewModel mltFieldViewModel = DisplayFields.FirstOrDefault<MLTFieldViewModel>((System.Func<MLTFieldViewModel, bool>) (f => !f.SelectedField.HasValue));
        if (mltFieldViewModel == null)
          return;
        mltFieldViewModel.ErrorInfo = Error;
      }
      finally
      {
        bErrorUpdate = false;
      }
    }
  }
}
