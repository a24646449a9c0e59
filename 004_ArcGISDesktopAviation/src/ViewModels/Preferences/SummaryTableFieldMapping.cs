/*
 * Bindable view model pairing a summary table target field with a source that is either a field
 * name or, via SetExpression, an expression; SetProperty raises change notifications.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Aviation.ViewModels.Preferences
{
  internal class SummaryTableFieldMapping : ViewModelBase
  {
    public SummaryTableFieldMapping(Models.Preferences.StringMapping mapping)
    {
    }

    public SummaryTableFieldMapping(string targetField, string sourceField)
    {
      TargetField = targetField;
      SourceField = sourceField;
    }

    ~SummaryTableFieldMapping()
    {
    }
    
    public bool Valid
    {
      get {
        // Null, empty or whitespace-only text counts as missing, e.g. TargetField "A" with
        // SourceField " " gives false.
        if (string.IsNullOrWhiteSpace(TargetField) || string.IsNullOrWhiteSpace(SourceField))
        {
          return false;
        }
        return true;
      }
    }
    #region property bindings

    private string _TargetField;
    public string TargetField
    {
      get { return _TargetField; }
      set { SetProperty(ref _TargetField, value); }
    }
    private string _SourceField;
    public string SourceField
    {
      get { return _SourceField; }
      // Any direct assignment marks the source as a plain field, discarding an earlier expression
      // flag.
      set { SetProperty(ref _SourceField, value); IsExpression = false; }
    }
    private bool _IsExpression;
    public bool IsExpression
    {
      get { return _IsExpression; }
      set { SetProperty(ref _IsExpression, value); ;  }
    }
    #endregion

    #region events

    public event EventHandler<string> MappingUpdate;
    private void MappingUpdated(string e)
    {
      // The local copy keeps an unsubscribe between the check and the call from invoking null.
      EventHandler<string> handler = MappingUpdate;
      if (handler != null)
      {
        handler(this, e);
      }
    }
    #endregion

    #region public methods
    public void SetExpression(string expression)
    {
      // Order matters, because the SourceField setter resets IsExpression to false, so the flag is
      // set afterwards.
      SourceField = expression;
      IsExpression = true;
    }
    #endregion
  }
}
