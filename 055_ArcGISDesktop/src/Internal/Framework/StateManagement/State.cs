using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.Framework.StateManagement
{
  /// <summary>
  /// A named set of active states (plain string IDs). Its version grows with every change, so a
  /// reader can tell that commands must be refreshed.
  /// </summary>
  public class StateSet
  {
    private readonly HashSet<string> _active = new HashSet<string>(StringComparer.Ordinal);
    private readonly object _lock = new object();
    private int _version;

    public StateSet(string name)
    {
      Name = name;
    }

    public string Name { get; }

    public int Version => Volatile.Read(ref _version);

    internal bool Add(string id)
    {
      lock (_lock)
      {
        if (!_active.Add(id))
          return false;
        Interlocked.Increment(ref _version);
        return true;
      }
    }

    internal bool Remove(string id)
    {
      lock (_lock)
      {
        if (!_active.Remove(id))
          return false;
        Interlocked.Increment(ref _version);
        return true;
      }
    }

    /// <summary>Turns every state off; true when any was on.</summary>
    internal bool Clear()
    {
      lock (_lock)
      {
        if (_active.Count == 0)
          return false;
        _active.Clear();
        _version++;
        return true;
      }
    }

    internal bool Contains(string id)
    {
      lock (_lock)
        return _active.Contains(id);
    }
  }

  /// <summary>
  /// The states of the application or of a pane: Activate turns a state on, Deactivate off,
  /// Contains tells whether it is on.
  /// </summary>
  public class State
  {
    private readonly StateSet _set;

    public State(StateSet set)
    {
      _set = set ?? throw new ArgumentNullException(nameof(set));
    }

    public event EventHandler Changed;

    public void Activate(string stateID)
    {
      if (string.IsNullOrEmpty(stateID))
        throw new ArgumentException("A state needs an ID.", nameof(stateID));
      if (_set.Add(stateID))
        Changed?.Invoke(this, EventArgs.Empty);
    }

    public void Deactivate(string stateID)
    {
      if (string.IsNullOrEmpty(stateID))
        return;
      if (_set.Remove(stateID))
        Changed?.Invoke(this, EventArgs.Empty);
    }

    public bool Contains(string stateID)
    {
      return !string.IsNullOrEmpty(stateID) && _set.Contains(stateID);
    }

    /// <summary>Turns every state off.</summary>
    internal void Clear()
    {
      if (_set.Clear())
        Changed?.Invoke(this, EventArgs.Empty);
    }

    internal int Version => _set.Version;
  }

  /// <summary>
  /// A condition of the configuration: states combined with and, or and not, e.g.
  /// &lt;insertCondition id="c"&gt;&lt;and&gt;&lt;state id="a"/&gt;&lt;not&gt;&lt;state id="b"/&gt;&lt;/not&gt;&lt;/and&gt;&lt;/insertCondition&gt;.
  /// The children of the condition element itself are or-ed.
  /// </summary>
  public sealed class Condition
  {
    private readonly XElement _element;

    public Condition(XElement element)
    {
      _element = element ?? throw new ArgumentNullException(nameof(element));
      ID = (string)element.Attribute("id");
    }

    public string ID { get; }

    /// <summary>Evaluates the condition; isActive tells whether a state is on.</summary>
    public bool Evaluate(Func<string, bool> isActive)
    {
      return Or(_element.Elements(), isActive);
    }

    private static bool Or(IEnumerable<XElement> elements, Func<string, bool> isActive) => elements.Any(e => Eval(e, isActive));

    private static bool Eval(XElement element, Func<string, bool> isActive)
    {
      switch (element.Name.LocalName)
      {
        case "state":
          return isActive((string)element.Attribute("id"));
        case "and":
          return element.Elements().All(e => Eval(e, isActive));
        case "or":
          return Or(element.Elements(), isActive);
        case "not":
          // A not of several children is true when none of them is.
          return !Or(element.Elements(), isActive);
        default:
          throw new FormatException($"Unknown condition element '{element.Name.LocalName}'.");
      }
    }
  }
}
