namespace ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor.Variable.Base
{
  internal abstract partial class ValueSetViewModelBase<TValue, TPropertyValue>
  {
    /// <summary>
    /// The selected value's error: none while it is the default (the fields keep their own values)
    /// or no rule is set, else the rule's verdict. The text is the title of the setting whose value the rule refuses.
    /// </summary>
    public override string this[string propertyName]
    {
      get
      {
        if (_validateFunc == null || Equals(SelectedValueBase, DefaultValueBase))
        {
          return string.Empty;
        }
        return _validateFunc(SelectedValue) ? string.Empty : Title;
      }
    }
  }
}
