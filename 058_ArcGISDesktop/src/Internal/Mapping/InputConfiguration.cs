using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The input a view's viewer takes: what each mouse button and the wheel do, and the key
  /// actions turned off (<see cref="View.InitializeInputConfiguration"/> fills it).
  /// </summary>
  public class InputConfiguration
  {
    private readonly HashSet<InputKeyAction> _disabledInputKeyActions = new HashSet<InputKeyAction>();

    /// <summary>What the mouse does.</summary>
    public MouseConfiguration MouseConfiguration { get; } = new MouseConfiguration();

    /// <summary>The key actions turned off.</summary>
    public IReadOnlyCollection<InputKeyAction> DisabledInputKeyActions => _disabledInputKeyActions;

    /// <summary>Turns the key action off.</summary>
    public void DisableInputKeyAction(InputKeyAction action) => _disabledInputKeyActions.Add(action);
  }

  /// <summary>The kinds of input the viewer takes and what each mouse button and the wheel do.</summary>
  public class MouseConfiguration
  {
    public UserInputMode CurrentUserInputMode { get; set; } = UserInputMode.Default;

    public InputMouseAction LeftButtonAction { get; set; }

    public InputMouseAction MiddleButtonAction { get; set; }

    public InputMouseAction RightButtonAction { get; set; }

    public InputMouseAction WheelAction { get; set; }
  }
}
