namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// Whether a step shows in its task. The task file may leave it unset, which reads as shown; the designer's
  /// operations keep and give back the value as read (bool?), the task view reads it as shown or hidden (bool).
  /// </summary>
  internal readonly struct StepVisibility
  {
    private readonly bool? _value;

    private StepVisibility(bool? value)
    {
      _value = value;
    }

    /// <summary>Whether the task file gives the value.</summary>
    public bool HasValue => _value.HasValue;

    public bool Value => _value.Value;

    public static implicit operator bool(StepVisibility visibility) => visibility._value ?? true;

    public static implicit operator StepVisibility(bool? value) => new StepVisibility(value);

    /// <summary>As the task file writes it.</summary>
    public override string ToString() => (bool)this ? "true" : "false";
  }
}
