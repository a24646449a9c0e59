/*
 * Records an undoable change of one flag type on named parts of layout elements. The element
 * names, part IDs and new flags are held as parallel arrays. Applying it reads the parts' current
 * flags from the layout service into _oldPartFlags and then writes the new flags, and undo writes
 * the saved flags back. Redo takes the same path as the first run, so the old flags are read again
 * each time. Do runs on the caller's thread, which must be the CIM thread, while DoAsync and
 * UndoAsync queue the work on QueuedTask with the operation's progressor.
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
  internal class UpdateElementPartsFlags : LayoutOperationBase
  {
    private IElementContainer _container;
    private string[] _names;
    private string[] _partIDs;
    private ElementFlagTypes _flagType;
    private bool[] _oldPartFlags;
    private bool[] _newPartFlags;
    private string _description;

    public UpdateElementPartsFlags(IElementContainer container, string[] names, string[] partIDs, ElementFlagTypes flagType, bool[] partFlags, string description = null, bool showProgress = true)
      : base(showProgress)
    {
      // Entry i of names, partIDs and partFlags describes one part; if the lengths differ, the
      // constructor returns before copying anything.
      if (names?.Length != partFlags?.Length || names?.Length != partIDs?.Length)
        return;

      _container = container;
      int count = names.Length;
      _names = new string[count];
      _partIDs = new string[count];
      _oldPartFlags = new bool[count];
      _newPartFlags = new bool[count];
      // Copies element by element, so the operation keeps its own arrays apart from the caller's.
      for (int i = 0; i < names.Length; i++)
      {
        _names[i] = names[i];
        _partIDs[i] = partIDs[i];
        _newPartFlags[i] = partFlags[i];
      }
      _flagType = flagType;

      // The description is used as a format pattern, and Name fills it with the list of
      // element.part pairs.
      _description = string.IsNullOrEmpty(description) ? Properties.Resources.OperationUpdateElements : description;
    }

    public override string Name
    {
      get
      {
        // For names {A, B}, part IDs {p1, p2} and a comma list separator, the loop builds
        // "A.p1,B.p2"; the separator is skipped after the last pair.
        string names = "";
        for (int i = 0; i < _names.Count(); i++)
        {
          names += _names[i];
          names += ".";
          names += _partIDs[i];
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
      // With no parts there is nothing to change, so a completed task is returned without queuing
      // any work.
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
          LayoutsModule.LayoutService.SetElementPartFlag(Project.Current.GetID(), (_container as IElementContainerInternal).URI, _names, _partIDs, _flagType, _oldPartFlags);
        }
        else
        {
          //get all old flags
          _oldPartFlags = LayoutsModule.LayoutService.GetElementPartFlag(Project.Current.GetID(), (_container as IElementContainerInternal).URI, _names, _partIDs, _flagType);

          //set new flags
          LayoutsModule.LayoutService.SetElementPartFlag(Project.Current.GetID(), (_container as IElementContainerInternal).URI, _names, _partIDs, _flagType, _newPartFlags);
        }
      }
      catch (Exception)
      {
        EventLog.Write(EventLog.EventType.Error, $"The layout element part flags {Name} could be not updated because of an exception thrown in DoInternal.", false);
        return false;
      }

      // Returns false when an exception has been logged.
      return true;
    }

    protected override Task RedoAsync() => DoAsync();

    protected override Task UndoAsync()
    {
      if (!_names.Any())
        return Task.FromResult(0);

      // Passing true writes back the flags saved by the last run instead of reading and setting
      // new ones.
      return QueuedTask.Run(() => DoInternal(true), Progressor, TaskCreationOptions.None);
    }
    #endregion Overrides
  }
}
