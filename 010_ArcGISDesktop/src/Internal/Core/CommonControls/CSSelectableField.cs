using System;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// A row whose value is one of its choices; choosing one copies what it holds into the row's
  /// own sub-rows (Copy).
  /// </summary>
  internal class CSSelectableField : CSField
  {
    private readonly ObservableCollection<CSPredefinedField> _choices = new ObservableCollection<CSPredefinedField>();

    public ObservableCollection<CSPredefinedField> Choices
    {
      get { return _choices; }
    }

    public int ChoiceCount
    {
      get { return _choices.Count; }
    }

    public void AddChoice(CSPredefinedField choice)
    {
      _choices.Add(choice);
    }

    /// <summary>
    /// Selects the choice of that name (or unformatted name); a name that no choice has selects
    /// the custom choice, where there is one.
    /// </summary>
    public void SetSelectedField(string name)
    {
      var choice = _choices.FirstOrDefault(c => string.Equals(c.FieldValue as string, name, StringComparison.OrdinalIgnoreCase) ||
                                                string.Equals(c.UnformattedName, name, StringComparison.OrdinalIgnoreCase))
                   ?? _choices.FirstOrDefault(c => c.IsCustom);
      if (choice != null)
        FieldValue = choice;
    }

    public virtual string SelectedFieldText()
    {
      return FieldValue is CSPredefinedField choice ? choice.FieldValue as string : FieldValue as string;
    }

    public string SelectedFieldUnformattedName()
    {
      return (FieldValue as CSPredefinedField)?.UnformattedName ?? SelectedFieldText();
    }

    protected override void OnFieldValueChanged()
    {
      if (FieldValue is CSPredefinedField choice)
        Copy(choice);
    }

    protected virtual void Copy(CSPredefinedField src)
    {
    }

    public virtual void PopulateChoices(CSFieldPreferences prefs)
    {
    }

    public virtual void AssignDefaultsFromGCS(IGeographicCoordinateSystemInterop csSource)
    {
    }

    public virtual void AssignDefaultsFromVCS(IVerticalCoordinateSystemInterop csSource)
    {
    }

    public virtual void AssignDefaultFromPCS(IProjectedCoordinateSystemInterop csSource)
    {
    }
  }
}
