/*
 * Records an undoable change of one flag type on whole layout elements, whose names are held in an
 * array that runs parallel to the new flags. Applying it reads the elements' current flags from
 * the element service into _oldFlags and then sets the new ones, and undo sets the saved flags
 * back. Redo repeats the first run, reading the old flags again. Do expects to be on the CIM
 * thread already, while DoAsync and UndoAsync queue the work on QueuedTask with the progressor.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts.Operations
{
  internal class UpdateElementsFlagsOperation : LayoutOperationBase
  {
    private IElementContainer _container;
    private string[] _names;
    private ElementFlagTypes _flagType;
    private bool[] _oldFlags;
    private bool[] _newFlags;
    private string _description;

    public UpdateElementsFlagsOperation(IElementContainer container, string[] names, ElementFlagTypes flagType, bool[] flags, string description = null, bool showProgress = true)
      : base(showProgress)
    {
      // Null or mismatched arrays end construction early, before any field is set.
      if (names == null || flags == null)
        return;
      if (names.Length != flags.Length)
        return;

      _container = container;
      int count = names.Length;
      _names = new string[count];
      _oldFlags = new bool[count];
      _newFlags = new bool[count];
      // Copies the names and flags so the operation holds its own arrays.
      for (int i = 0; i < names.Length; i++)
      {
        _names[i] = names[i];
        _newFlags[i] = flags[i];
      }
      _flagType = flagType;

      _description = string.IsNullOrEmpty(description) ? Properties.Resources.OperationUpdateElements : description;
    }

    public override string Name
    {
      get
      {
        // For {Text 1, North Arrow} and a comma list separator this gives "Text 1,North Arrow",
        // which fills the description pattern.
        string names = "";
        for (int i = 0; i < _names.Count(); i++)
        {
          names += _names[i];
          if (i < _names.Count() - 1)
            names += CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        }
        return string.Format(_description, names);
      }
    }

    /// <summary>
    /// Gets the undo/redo operation category.
    /// </summary>
    public override string Category
    {
      get { return Properties.Resources.Operations_ElementCategory; }
    }

    #region Overrides
    /// <summary>
    /// Called when the operation executes.
    /// </summary>
    /// <returns>True to continue, or false to cancel the operation.</returns>
    protected override Task DoAsync()
    {
      // No elements means nothing to change, so a completed task is returned without queuing any
      // work.
      if (!_names.Any())
        return Task.FromResult(0);

      return QueuedTask.Run(() => DoInternal(), Progressor, TaskCreationOptions.None);
    }

    /// <summary>
    /// Called when the operation executes.
    /// </summary>
    /// <returns>True to continue, or false to cancel the operation.</returns>
    protected override bool Do()
    {
      LayoutUtil.EnsureCIMThread();
      if (!_names.Any())
        return false;

      return DoInternal();
    }

    private bool DoInternal(bool isUndo = false)
    {
      try
      {
        if (isUndo)
        {
          LayoutsModule.ElementService.SetElementFlag(Project.Current.GetID(), (_container as IElementContainerInternal).URI, _names, _flagType, _oldFlags);
        }
        else
        {
          //get all old flags
          _oldFlags = LayoutsModule.ElementService.GetElementFlag(Project.Current.GetID(), (_container as IElementContainerInternal).URI, _names, _flagType);

          //set new flags
          LayoutsModule.ElementService.SetElementFlag(Project.Current.GetID(), (_container as IElementContainerInternal).URI, _names, _flagType, _newFlags);
        }
      }
      catch (Exception)
      {
        // The failure is logged with the operation's Name and reported as false instead of being
        // rethrown.
        EventLog.Write(EventLog.EventType.Error, $"The layout element flag {Name} could be not updated because of an exception thrown in DoInternal.", false);
        return false;
      }

      // Returns true only when no exception has been logged.
      return true;
    }

    /// <summary>
    /// Redo reruns the do path rather than replaying stored values.
    /// </summary>
    protected override Task RedoAsync() => DoAsync();

    protected override Task UndoAsync()
    {
      if (!_names.Any())
        return Task.FromResult(0);

      // Passing true sets the flags saved by the last run instead of reading and setting new ones.
      return QueuedTask.Run(() => DoInternal(true), Progressor, TaskCreationOptions.None);
    }
    #endregion Overrides
  }
}
