namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// The name rows: an editable name is checked against the factory's names and the naming pattern
  /// (CoreUtil); Error holds the message, and a read-only name is not checked.
  /// </summary>
  internal abstract class CSFieldNameBase : CSFieldAsciiText
  {
    protected override void OnFieldValueChanged()
    {
      Error = IsReadOnly ? null : Validate(FieldValue as string);
    }

    protected override void OnIsReadOnlyChanged()
    {
      OnFieldValueChanged();
    }

    protected abstract string Validate(string name);
  }

  internal class CSFieldCoordinateSystemName : CSFieldNameBase
  {
    protected override string Validate(string name)
    {
      return CoreUtil.ValidateNewCoordinateSystemName(name);
    }
  }

  internal class CSFieldDatumName : CSFieldNameBase
  {
    public bool IsVerticalDatum { get; set; }

    protected override string Validate(string name)
    {
      return IsVerticalDatum ? CoreUtil.ValidateNewVDatumName(name) : CoreUtil.ValidateNewDatumName(name);
    }
  }

  internal class CSFieldSpheroidName : CSFieldNameBase
  {
    protected override string Validate(string name)
    {
      return CoreUtil.ValidateNewSpheroidName(name);
    }
  }

  /// <summary>
  /// The vertical system's positive direction: up (1) or down (-1).
  /// </summary>
  internal class CSFieldDirection : CSSelectableField
  {
    public override void PopulateChoices(CSFieldPreferences prefs)
    {
      if (ChoiceCount > 0)
        return;
      AddChoice(new CSPredefinedDirection { FieldValue = CoordinateSystem.CoordinateSystemRes.Direction_PositiveUp, Direction = 1 });
      AddChoice(new CSPredefinedDirection { FieldValue = CoordinateSystem.CoordinateSystemRes.Direction_PositiveDown, Direction = -1 });
    }

    public override void AssignDefaultsFromVCS(DesktopService.IVerticalCoordinateSystemInterop csSource)
    {
      int direction = csSource.GetPositiveDirection();
      foreach (var choice in Choices)
        if (choice is CSPredefinedDirection d && d.Direction == direction)
          FieldValue = d;
    }
  }
}
