using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Hands a check box's click to a command with the keyboard shortcut it was made with: Ctrl
  /// applies the new state to every item of the list, Alt checks the clicked item alone; a plain
  /// click changes the clicked item only. The click itself is left to the command.
  /// </summary>
  internal class ShortcutSupportCheckBoxBehavior : Behavior<CheckBox>
  {
    /// <summary>The click of one check box: its item (the check box's data context) and the state it asks for.</summary>
    internal class CheckBoxCheckedArgs
    {
      public CheckBoxCheckedArgs(object item, bool? isChecked, bool applyToAll, bool exclusiveSelect)
      {
        Item = item;
        Checked = isChecked;
        ApplyToAll = applyToAll;
        ExclusiveSelect = exclusiveSelect;
      }

      public object Item { get; }

      public bool? Checked { get; }

      public bool ApplyToAll { get; }

      public bool ExclusiveSelect { get; }
    }

    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
      nameof(Command), typeof(ICommand), typeof(ShortcutSupportCheckBoxBehavior), null);

    public ICommand Command
    {
      get => (ICommand)GetValue(CommandProperty);
      set => SetValue(CommandProperty, value);
    }

    protected override void OnAttached()
    {
      base.OnAttached();
      AssociatedObject.Click += OnClick;
    }

    protected override void OnDetaching()
    {
      AssociatedObject.Click -= OnClick;
      base.OnDetaching();
    }

    private void OnClick(object sender, RoutedEventArgs e)
    {
      var modifiers = Keyboard.Modifiers;
      var args = new CheckBoxCheckedArgs(AssociatedObject.DataContext, AssociatedObject.IsChecked,
        (modifiers & ModifierKeys.Control) != 0, (modifiers & ModifierKeys.Alt) != 0);
      if (Command?.CanExecute(args) == true)
        Command.Execute(args);
    }
  }
}
