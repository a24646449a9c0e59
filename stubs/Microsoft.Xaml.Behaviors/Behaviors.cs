// Stand-in for Microsoft.Xaml.Behaviors.Wpf (not served by the package registry): behaviors and
// event triggers attached to WPF elements, with the members the program's files call.
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors.Core")]

namespace Microsoft.Xaml.Behaviors
{
  /// <summary>Something that is attached to one element at a time.</summary>
  public interface IAttachedObject
  {
    DependencyObject AssociatedObject { get; }
    void Attach(DependencyObject dependencyObject);
    void Detach();
  }

  /// <summary>A piece of behavior attached to an element; OnAttached and OnDetaching hook it up.</summary>
  public abstract class Behavior : DependencyObject, IAttachedObject
  {
    private readonly Type _associatedType;
    private DependencyObject _associatedObject;

    internal Behavior(Type associatedType)
    {
      _associatedType = associatedType;
    }

    protected DependencyObject AssociatedObject => _associatedObject;

    DependencyObject IAttachedObject.AssociatedObject => _associatedObject;

    protected virtual void OnAttached() { }

    protected virtual void OnDetaching() { }

    public void Attach(DependencyObject dependencyObject)
    {
      if (dependencyObject == _associatedObject)
        return;
      if (_associatedObject != null)
        throw new InvalidOperationException("The behavior is already attached to another element.");
      if (dependencyObject != null && !_associatedType.IsInstanceOfType(dependencyObject))
        throw new InvalidOperationException($"The behavior can only be attached to a {_associatedType.Name}.");
      _associatedObject = dependencyObject;
      OnAttached();
    }

    public void Detach()
    {
      OnDetaching();
      _associatedObject = null;
    }
  }

  /// <summary>A behavior for elements of type T.</summary>
  public abstract class Behavior<T> : Behavior where T : DependencyObject
  {
    protected Behavior() : base(typeof(T)) { }

    protected new T AssociatedObject => (T)base.AssociatedObject;
  }

  /// <summary>The attached objects of one element; items added or removed are attached or detached.</summary>
  public class AttachableCollection<T> : ObservableCollection<T> where T : IAttachedObject
  {
    private DependencyObject _owner;

    internal void Attach(DependencyObject owner)
    {
      _owner = owner;
      foreach (T item in this)
        item.Attach(owner);
    }

    protected override void InsertItem(int index, T item)
    {
      base.InsertItem(index, item);
      if (_owner != null)
        item.Attach(_owner);
    }

    protected override void RemoveItem(int index)
    {
      T item = this[index];
      base.RemoveItem(index);
      item.Detach();
    }

    protected override void ClearItems()
    {
      foreach (T item in this)
        item.Detach();
      base.ClearItems();
    }
  }

  public sealed class BehaviorCollection : AttachableCollection<Behavior> { }

  public sealed class TriggerCollection : AttachableCollection<TriggerBase> { }

  public sealed class TriggerActionCollection : AttachableCollection<TriggerAction> { }

  /// <summary>The attached properties Interaction.Behaviors and Interaction.Triggers.</summary>
  public static class Interaction
  {
    private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
      "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

    private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
      "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new PropertyMetadata(null));

    public static BehaviorCollection GetBehaviors(DependencyObject obj)
    {
      var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
      if (behaviors == null)
      {
        behaviors = new BehaviorCollection();
        obj.SetValue(BehaviorsProperty, behaviors);
        behaviors.Attach(obj);
      }
      return behaviors;
    }

    public static TriggerCollection GetTriggers(DependencyObject obj)
    {
      var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
      if (triggers == null)
      {
        triggers = new TriggerCollection();
        obj.SetValue(TriggersProperty, triggers);
        triggers.Attach(obj);
      }
      return triggers;
    }
  }

  /// <summary>Runs its actions when it fires.</summary>
  [ContentProperty("Actions")]
  public abstract class TriggerBase : DependencyObject, IAttachedObject
  {
    private DependencyObject _associatedObject;

    public TriggerActionCollection Actions { get; } = new TriggerActionCollection();

    public DependencyObject AssociatedObject => _associatedObject;

    /// <summary>
    /// Unlike the library, which throws InvalidOperationException when a trigger already attached
    /// to one element is attached to another, this stub just replaces the element and attaches the
    /// actions again.
    /// </summary>
    public void Attach(DependencyObject dependencyObject)
    {
      _associatedObject = dependencyObject;
      Actions.Attach(dependencyObject);
      OnAttached();
    }

    public void Detach()
    {
      OnDetaching();
      _associatedObject = null;
    }

    protected virtual void OnAttached() { }

    protected virtual void OnDetaching() { }

    protected void InvokeActions(object parameter)
    {
      foreach (TriggerAction action in Actions)
        action.CallInvoke(parameter);
    }
  }

  /// <summary>Fires when the named event of the element is raised.</summary>
  public class EventTrigger : TriggerBase
  {
    private EventInfo _event;
    private Delegate _handler;

    public EventTrigger() { }

    public EventTrigger(string eventName)
    {
      EventName = eventName;
    }

    /// <summary>
    /// In this stub EventName is a plain property with no default, so a trigger without an
    /// EventName hooks up no event; in the library it is a dependency property that defaults to
    /// Loaded and hooks up the new event when it changes.
    /// </summary>
    public string EventName { get; set; }

    protected override void OnAttached()
    {
      if (AssociatedObject == null || string.IsNullOrEmpty(EventName))
        return;
      _event = AssociatedObject.GetType().GetEvent(EventName);
      if (_event == null)
        throw new ArgumentException($"The element has no event '{EventName}'.");
      MethodInfo onEvent = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);
      _handler = Delegate.CreateDelegate(_event.EventHandlerType, this, onEvent);
      _event.AddEventHandler(AssociatedObject, _handler);
    }

    protected override void OnDetaching()
    {
      if (_event != null && AssociatedObject != null)
        _event.RemoveEventHandler(AssociatedObject, _handler);
      _event = null;
      _handler = null;
    }

    private void OnEvent(object sender, EventArgs eventArgs)
    {
      InvokeActions(eventArgs);
    }
  }

  /// <summary>Something a trigger does when it fires.</summary>
  public abstract class TriggerAction : DependencyObject, IAttachedObject
  {
    private DependencyObject _associatedObject;

    public DependencyObject AssociatedObject => _associatedObject;

    public bool IsEnabled { get; set; } = true;

    /// <summary>
    /// In this stub attaching never fails; the library throws InvalidOperationException when an
    /// action already attached to one element is attached to another.
    /// </summary>
    public void Attach(DependencyObject dependencyObject)
    {
      _associatedObject = dependencyObject;
    }

    public void Detach()
    {
      _associatedObject = null;
    }

    internal void CallInvoke(object parameter)
    {
      if (IsEnabled)
        Invoke(parameter);
    }

    protected abstract void Invoke(object parameter);
  }

  public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
  {
    protected new T AssociatedObject => (T)base.AssociatedObject;
  }

  /// <summary>Executes a command when its trigger fires.</summary>
  public sealed class InvokeCommandAction : TriggerAction<DependencyObject>
  {
    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
      nameof(Command), typeof(ICommand), typeof(InvokeCommandAction), null);

    public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
      nameof(CommandParameter), typeof(object), typeof(InvokeCommandAction), null);

    public ICommand Command
    {
      get => (ICommand)GetValue(CommandProperty);
      set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
      get => GetValue(CommandParameterProperty);
      set => SetValue(CommandParameterProperty, value);
    }

    protected override void Invoke(object parameter)
    {
      ICommand command = Command;
      // When CommandParameter is null, this stub passes the event args to the command; the library
      // passes them only when PassEventArgsToCommand is set, and otherwise passes null.
      object argument = CommandParameter ?? parameter;
      if (command != null && command.CanExecute(argument))
        command.Execute(argument);
    }
  }
}

namespace Microsoft.Xaml.Behaviors.Core
{
  /// <summary>A command that calls an action.</summary>
  public sealed class ActionCommand : ICommand
  {
    private readonly Action _action;
    private readonly Action<object> _objectAction;

    public ActionCommand(Action action)
    {
      _action = action;
    }

    public ActionCommand(Action<object> objectAction)
    {
      _objectAction = objectAction;
    }

    public event EventHandler CanExecuteChanged { add { } remove { } }

    public bool CanExecute(object parameter) => true;

    public void Execute(object parameter)
    {
      if (_objectAction != null)
        _objectAction(parameter);
      else
        _action?.Invoke();
    }
  }
}
