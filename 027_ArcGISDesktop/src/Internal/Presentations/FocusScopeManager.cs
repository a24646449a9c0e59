using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// The parts of a full screen window that keyboard focus moves between (the view, the playback controls, the
  /// speaker notes), in tab order: while active each part is a focus scope, and Tab (Shift+Tab) moves to the next
  /// (previous) part, round from the last to the first.
  /// </summary>
  internal class FocusScopeManager
  {
    private readonly List<UIElement> _scopes = new List<UIElement>();
    private bool _isActive;

    public void SetFocusScopes(IEnumerable<UIElement> scopes)
    {
      bool wasActive = _isActive;
      Activate(false);
      _scopes.Clear();
      if (scopes != null)
        _scopes.AddRange(scopes.Where(scope => scope != null));
      if (wasActive)
        Activate(true);
    }

    public void Activate(bool active)
    {
      if (active == _isActive)
        return;
      _isActive = active;
      foreach (var scope in _scopes)
      {
        FocusManager.SetIsFocusScope(scope, active);
        if (active)
          scope.PreviewKeyDown += Scope_PreviewKeyDown;
        else
          scope.PreviewKeyDown -= Scope_PreviewKeyDown;
      }
    }

    private void Scope_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key != Key.Tab || !(sender is UIElement scope))
        return;
      int index = _scopes.IndexOf(scope);
      if (index < 0 || _scopes.Count < 2)
        return;
      bool backward = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
      var next = _scopes[(index + (backward ? _scopes.Count - 1 : 1)) % _scopes.Count];
      if (!next.MoveFocus(new TraversalRequest(FocusNavigationDirection.First)))
        next.Focus();
      e.Handled = true;
    }
  }
}
