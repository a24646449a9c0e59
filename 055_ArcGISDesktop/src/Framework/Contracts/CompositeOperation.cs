/*
 * Bundles a list of operations so that undo and redo treat them as one. Do and DoAsync run them in
 * order, UndoAsync goes back from the last, and RedoAsync goes forward again. Name and Category
 * fall back to the first child's values when none are given, and the capability flags combine the
 * children's. The composite owns its children: removing or disposing it disposes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Framework.Contracts
{
  /// <summary>
  /// Several operations kept as one: doing it does them in order, undoing it undoes them in
  /// reverse order.
  /// </summary>
  public class CompositeOperation : Operation
  {
    private readonly List<Operation> _operations;
    private readonly string _name;
    private readonly string _category;

    public CompositeOperation(IEnumerable<Operation> operations, string name = "", string category = "")
    {
      // The sequence is copied, so later changes to it do not reach the composite. Null gives an
      // empty composite, which can undo and redo (All over nothing is true) and does not dirty the
      // project.
      _operations = operations?.ToList() ?? new List<Operation>();
      _name = name ?? string.Empty;
      _category = category ?? string.Empty;
    }

    /// <summary>
    /// With no name given and a first child named "Move", the composite is named "Move"; with an
    /// empty list and no name, it is named "".
    /// </summary>
    public override string Name => string.IsNullOrEmpty(_name) && _operations.Count > 0 ? _operations[0].Name : _name;

    /// <summary>The given category, else the category of the first operation.</summary>
    public override string Category => string.IsNullOrEmpty(_category) && _operations.Count > 0 ? _operations[0].Category : _category;

    public IEnumerable<Operation> Operations => _operations;

    public override bool CanUndo => _operations.All(o => o.CanUndo);

    public override bool CanRedo => _operations.All(o => o.CanRedo);

    public override bool DirtiesProject => _operations.Any(o => o.DirtiesProject);

    protected internal override bool Do()
    {
      foreach (Operation operation in _operations)
      {
        // Stops at the first child that returns false, so earlier children stay done and later
        // ones never run.
        if (!operation.Do())
          return false;
      }
      return true;
    }

    protected internal override async Task DoAsync()
    {
      // Results are not checked; an exception from a child stops the rest.
      foreach (Operation operation in _operations)
        await operation.DoAsync();
    }

    protected internal override async Task UndoAsync()
    {
      for (int i = _operations.Count - 1; i >= 0; i--)
        await _operations[i].UndoAsync();
    }

    protected internal override async Task RedoAsync()
    {
      foreach (Operation operation in _operations)
        await operation.RedoAsync();
    }

    /// <summary>Drops (and disposes) the operations of the category and sub-category.</summary>
    internal void RemoveSubCategory(string category, string subCategory)
    {
      // ToList takes a snapshot of the matches first, because removing from _operations while
      // enumerating it would throw. The match ignores case.
      foreach (Operation operation in _operations.Where(o =>
        string.Equals(o.Category, category, StringComparison.OrdinalIgnoreCase) &&
        string.Equals(o.SubCategory, subCategory, StringComparison.OrdinalIgnoreCase)).ToList())
      {
        _operations.Remove(operation);
        operation.Dispose();
      }
    }

    public override void Dispose()
    {
      foreach (Operation operation in _operations)
        operation.Dispose();
    }
  }
}
