/*
 * Manages an undoable session of neighborhood edits for one feature layer or group layer.
 * StartEditingNeighborhood seeds two dictionaries keyed by focal feature: originalsCache holds
 * each neighbor list as first seen, and editCache holds a separately built list that the add,
 * remove, weight and focal-switch operations change. Each user operation pushes a command string
 * joined with "@@@" onto an undo stack, and undo and redo parse those strings and replay the
 * inverse or the same operation without recording again. ResolveChanges compares the two caches,
 * asks the user or takes a given answer, and writes every edited list to the neighborhood service
 * through SetNeighborsAsync. Framework state conditions and the edit toolbar follow the selected
 * table-of-contents layer through CheckEditingLayerVisibility.
 */
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.NeighborhoodExplorer.LocalResources;
using static ArcGIS.Desktop.NeighborhoodExplorer.NeighborhoodUtils;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
    /// <summary>
    /// Every change to the edit lists raises a notification named by updateProperty rather than one
    /// per property, so bound views refresh the whole edit display at once.
    /// </summary>
    internal class EditingViewModel : PropertyChangedBase
    {
        // Track list of editing commands done
        private Stack<string> commands = new Stack<string>();
        /// <summary>
        /// Receives each command that undo pops. Any fresh user operation clears it, so redo only
        /// replays commands undone since the last new edit.
        /// </summary>
        private Stack<string> redoStack = new Stack<string>();

        // Editing operation constants
        public const string AddOp = "Add";
        public const string RemoveOp = "Remove";
        public const string AlterOp = "Alter";
        public const string ChangeWeightOp = "ChangeWeight";
        /// <summary>
        /// The stored token is the literal "Switch", not the constant's name, so parsing matches on
        /// that literal.
        /// </summary>
        public const string ChangeFocalFeatureOp = "Switch";

        // Toolbar constants
        private const string _editToolBarID = "esri_neighborhood_EditNeighbors";

        // Edit cache: used for neighbourhood editing.
        private Dictionary<Neighbor, ObservableCollection<Neighbor>> editCache = new Dictionary<Neighbor, ObservableCollection<Neighbor>>();
        /// <summary>
        /// Holds the baseline each focal feature's list is compared against in
        /// NeighborsHaveChangedDuringEdit. Keys are Neighbor objects, but most lookups in both
        /// caches match on UniqueID rather than on the key instance.
        /// </summary>
        private Dictionary<Neighbor, ObservableCollection<Neighbor>> originalsCache = new Dictionary<Neighbor, ObservableCollection<Neighbor>>();

        // Layer that editing is active for
        // This layer will be the only layer to be able to be edited
        private FeatureLayer Layer = null;
        /// <summary>
        /// Together with Layer, this decides which table-of-contents member counts as the editing
        /// layer. Both must be non-null for IsSetup to be true.
        /// </summary>
        private string GroupURI = null;

        // Neighbor to display 'Editing' for
        public const string updateProperty = "EditChanges";
        /// <summary>
        /// The focal feature whose neighbors are being edited; the public overloads that take no
        /// focal feature act on it.
        /// </summary>
        private Neighbor _editSelectedNeighbor = null;

        /// <summary>
        /// The setter raises no notification; views learn of a new focal feature through the
        /// updateProperty notification that the operations raise afterwards.
        /// </summary>
        public Neighbor EditSelectedNeighbor
        {
            get => _editSelectedNeighbor;
            set
            {
                _editSelectedNeighbor = value;
            }
        }

        public ObservableCollection<Neighbor> EditSelectionData
        {
            get
            {
                // Matching by UniqueID lets a different Neighbor instance with the same id still
                // find its cached list. With no selection or no cache entry, the result is an
                // empty collection.
                if (_editSelectedNeighbor == null || !editCache.Keys.Any(x => x.UniqueID == _editSelectedNeighbor.UniqueID))
                {
                    return new ObservableCollection<Neighbor>();
                }
                else
                {
                    // A new ObservableCollection is built from the cached items on each read, so
                    // adding to or removing from the returned collection leaves editCache
                    // unchanged, though the items themselves are the cached objects.
                    return new ObservableCollection<Neighbor>(editCache[editCache.Keys.First(x => x.UniqueID == _editSelectedNeighbor.UniqueID)]);
                }
            }
        }

        /// <summary>
        /// Reset to null only by CloseEditing when clearHighlighting is true, which Clear passes.
        /// </summary>
        public Neighbor HighlightedNeighbor { get; set; } = null;

        private bool _isEditing = false;
        public bool IsEditing
        {
            get => _isEditing;
            set
            {
                _isEditing = value;
                // Mirrors the flag into the application-wide state condition, and also notifies
                // IsEditingLayerActive because that getter depends on IsEditing.
                IsAnyLayerEditing = value;
                this.NotifyPropertyChanged(nameof(IsEditing));
                this.NotifyPropertyChanged(nameof(IsEditingLayerActive));
            }
        }

        public bool IsAnyLayerEditing
        {
            // Reads the framework state directly, so the value reflects any other code that
            // activates or deactivates the same condition.
            get => FrameworkApplication.State.Contains("esri_editingNeighborhood");
            set
            {
                // Activates or deactivates only when the current state differs from the requested
                // value.
                if (value && !FrameworkApplication.State.Contains("esri_editingNeighborhood"))
                {
                    FrameworkApplication.State.Activate("esri_editingNeighborhood");
                }
                else if (!value && FrameworkApplication.State.Contains("esri_editingNeighborhood"))
                {
                    FrameworkApplication.State.Deactivate("esri_editingNeighborhood");
                }
            }
        }

        public bool IsEditingLayerActive
        {
            // Both the local flag and the state condition must hold. The setter does not check
            // IsEditing, so activating the condition while not editing still reads false here.
            get => IsEditing && FrameworkApplication.State.Contains("esri_editingNeighborhood_LayerActive");
            set
            {
                if (value)
                {
                    FrameworkApplication.State.Activate("esri_editingNeighborhood_LayerActive");
                }
                else
                {
                    FrameworkApplication.State.Deactivate("esri_editingNeighborhood_LayerActive");
                }
                this.NotifyPropertyChanged(nameof(IsEditingLayerActive));
            }
        }

        /// <summary>
        /// Its IsVisible is the first guard in every edit operation, so edits are silently ignored
        /// while this toolbar is hidden.
        /// </summary>
        private ToolBarViewModel editNeighborsToolBar = new ToolBarViewModel(_editToolBarID);

        // Track if anything has been cached
        private bool editsHaveBeenCached = false;
        /// <summary>
        /// Set true by SetNeighborsAsync after a save and cleared only by ClearCacheFlags.
        /// </summary>
        public bool EditsHaveBeenCached
        {
            get => editsHaveBeenCached;
            set
            {
                editsHaveBeenCached = value;
                this.NotifyPropertyChanged(nameof(EditsHaveBeenCached));
            }
        }

        // Track if more than constant weights have been edited in
        public bool NonBinaryEditsCached { get; private set; }

        /// <summary>
        /// True only after SetUpLayerInfo has supplied both a layer and a group URI that are
        /// non-null.
        /// </summary>
        public bool IsSetup
            => Layer is not null && GroupURI is not null;

        public EditingViewModel()
        {

        }

        /// <summary>
        /// Must run before saving, because SetNeighborsAsync reads Layer.URI, and before
        /// DiscardAllEdits can take its setup path.
        /// </summary>
        public void SetUpLayerInfo(FeatureLayer layer, string groupURI)
        {
            Layer = layer;
            GroupURI = groupURI;
        }

        /// <summary>
        /// Clears only the layer binding; caches, stacks and flags are left as they are.
        /// </summary>
        public void ClearLayerInfo()
        {
            Layer = null;
            GroupURI = null;
        }

        /// <summary>
        /// Targets the current focal feature and records the change so it can be undone.
        /// </summary>
        public void AddOperation(Neighbor addNeigh) => AddOperation(_editSelectedNeighbor, addNeigh);

        /// <summary>
        /// Adds neighbor to list of changes.
        /// </summary>
        /// <param name="addNeigh"></param>
        private void AddOperation(Neighbor focalFeature, Neighbor addNeigh, bool clearRedoStack = true)
        {
            // Returns without any change or command when the toolbar is hidden, the focal feature
            // has no cache entry by UniqueID, or its list is null. Later indexing uses
            // focalFeature itself as the dictionary key.
            if (!editNeighborsToolBar.IsVisible
                || !editCache.Keys.Any(x => x.UniqueID == focalFeature.UniqueID)
                || editCache[focalFeature] == null)
            {
                // There's nowhere to add to
                return;
            }

            // We can add here
            if (addNeigh.UniqueID == focalFeature.UniqueID)
            {
                // Selecting yourself! That's our origin
                addNeigh.IsSelectedNeighbor = true;
            }

            // ApplyIndex is rerun on the whole list after each change to it.
            editCache[focalFeature].Add(addNeigh);
            ParametersViewModel.ApplyIndex(editCache[focalFeature]);

            // Note command
            if (clearRedoStack)
            {
                // User actions pass clearRedoStack true. Undo and redo pass false, so a replay
                // neither records itself nor wipes the redo history. The string holds the
                // operation, the focal id and the neighbor's text, which Neighbor.FromString reads
                // back.
                commands.Push(string.Join("@@@", new List<string> { AddOp, focalFeature.UniqueID.ToString(), addNeigh.ToString() }));
                redoStack.Clear();
            }

            NotifyPropertyChanged(updateProperty);
        }

        /// <summary>
        /// Targets the current focal feature and records the removal.
        /// </summary>
        public void RemoveOperation(Neighbor remNeigh) => RemoveOperation(_editSelectedNeighbor, remNeigh);

        /// <summary>
        /// Removes neighbor from list of changes.
        /// </summary>
        /// <param name="remNeigh"></param>
        private void RemoveOperation(Neighbor focalFeature, Neighbor remNeigh, bool clearRedoStack = true)
        {
            // Beyond the add guards, the neighbor must already be in the focal feature's list by
            // UniqueID, otherwise nothing happens.
            if (!editNeighborsToolBar.IsVisible
                || !editCache.Keys.Any(x => x.UniqueID == focalFeature.UniqueID)
                || editCache[focalFeature] == null
                || !editCache[focalFeature].Any(x => x.UniqueID == remNeigh.UniqueID))
            {
                // There's nowhere to remove from or there are no neighbors that match
                return;
            }

            // We can remove it
            var rem = editCache[focalFeature].First(x => x.UniqueID == remNeigh.UniqueID);
            // Removes the cached instance matched by UniqueID rather than remNeigh itself, so a
            // neighbor rebuilt from a command string still removes the right entry.
            editCache[focalFeature].Remove(rem);
            ParametersViewModel.ApplyIndex(editCache[focalFeature]);

            // Note command
            if (clearRedoStack)
            {
                // Records the removed cached entry's text rather than the argument, so undo
                // re-adds what was actually in the list.
                commands.Push(string.Join("@@@", new List<string> { RemoveOp, focalFeature.UniqueID.ToString(), rem.ToString() }));
                redoStack.Clear();
            }

            NotifyPropertyChanged(updateProperty);
        }

        /// <summary>
        /// Changes the weight of the neighbor with this id under the current focal feature.
        /// </summary>
        public void ChangeEditNeighborWeight(long id, double weight) => ChangeWeightOperation(_editSelectedNeighbor, id, weight);

        /// <summary>
        /// Changes the neighbor's weight in the change cache.
        /// </summary>
        /// <param name="neigh"></param>
        /// <param name="weight"></param>
        private void ChangeWeightOperation(Neighbor focalFeature, long neighId, double weight, bool clearRedoStack = true)
        {
            // The neighbor is looked up by id inside the focal feature's list, and nothing changes
            // if it is absent.
            if (!editNeighborsToolBar.IsVisible
                || !editCache.Keys.Any(x => x.UniqueID == focalFeature.UniqueID)
                || editCache[focalFeature] == null
                || !editCache[focalFeature].Any(x => x.UniqueID == neighId))
            {
                // There's nowhere to edit from or there are no neighbors that match
                return;
            }

            var neigh = editCache[focalFeature].First(x => x.UniqueID == neighId);
            // Setting the same weight again returns early, so repeated entry of an unchanged value
            // adds nothing to the undo stack.
            if (neigh.Weight == weight)
            {
                return;
            }

            var old = neigh.Weight;
            neigh.Weight = weight;

            // Note command
            if (clearRedoStack)
            {
                // Both weights are kept. For example, neighbor 7 under focal 12 going from 1 to
                // 0.5 stores "ChangeWeight@@@12@@@7@@@1@@@0.5"; undo reads field 3 (1) and redo
                // reads field 4 (0.5).
                commands.Push(string.Join("@@@", new List<string> { ChangeWeightOp, focalFeature.UniqueID.ToString(), neighId.ToString(), old.ToString(), weight.ToString() }));
                redoStack.Clear();
            }

            NotifyPropertyChanged(updateProperty);
        }

        /// <summary>
        /// Change focus to a different focal feature, keeping neighbors intact and unedited.
        /// </summary>
        /// <param name="newFocalFeature"></param>
        public void ChangeFocalFeatureOperation(Neighbor newFocalFeature, ObservableCollection<Neighbor> neighbors) => ChangeFocalFeatureOperation(newFocalFeature, neighbors, true);

        /// <summary>
        /// Change focus to a different focal feature, keeping neighbors intact and unedited.
        /// </summary>
        /// <param name="newFocalFeature"></param>
        private void ChangeFocalFeatureOperation(Neighbor newFocalFeature, ObservableCollection<Neighbor> neighbors, bool clearRedoStack = true)
        {
            // A null target changes nothing, not even the selection flags.
            if (newFocalFeature == null)
            {
                return;
            }

            // Captured before EditSelectedNeighbor is reassigned, so the command can record where
            // focus came from; it is null when nothing was selected.
            long? oldEditSelectedNeighborId = EditSelectedNeighbor?.UniqueID;

            // Update selected neighbor flags.
            if (neighbors != null)
            {
                foreach (Neighbor n in neighbors)
                {
                    // Only the entry whose id equals the new focal feature is flagged; every other
                    // entry is unflagged.
                    n.IsSelectedNeighbor = n.UniqueID == newFocalFeature.UniqueID;
                }
            }
            
            // This check compares keys with Neighbor.Equals, while the edit-cache check below
            // matches UniqueID. A snapshot is added only once per focal feature, so returning to a
            // feature keeps its first baseline.
            if (!originalsCache.Keys.Any(x => x.Equals(newFocalFeature)) && neighbors != null)
            {
                // Builds new Neighbor objects with index -1, so the snapshot does not share items
                // with the caller's list.
                originalsCache.Add(newFocalFeature, new ObservableCollection<Neighbor>(neighbors.Select(x =>
                    new Neighbor(x.UniqueID,
                    x.OID,
                    x.Coordinate2D,
                    x.Weight,
                    x.IsSelectedNeighbor,
                    -1)).ToList()));

                ParametersViewModel.ApplyIndex(originalsCache[newFocalFeature]);
            }

            // A feature already in editCache keeps its existing list, so switching away and back
            // preserves edits made to it.
            if (!editCache.Keys.Any(x => x.UniqueID == newFocalFeature.UniqueID) && neighbors != null)
            {
                editCache.Add(newFocalFeature, new ObservableCollection<Neighbor>(neighbors.Select(x =>
                    new Neighbor(x.UniqueID,
                    x.OID,
                    x.Coordinate2D,
                    x.Weight,
                    x.IsSelectedNeighbor,
                    -1)).ToList()));

                ParametersViewModel.ApplyIndex(editCache[newFocalFeature]);
            }

            // Requires the feature to be in editCache by now. Undo and redo pass null neighbors
            // and rely on an entry created earlier; First throws when no key matches.
            EditSelectedNeighbor = editCache.Keys.First(x => x.UniqueID == newFocalFeature.UniqueID);

            // Note command
            if (clearRedoStack && oldEditSelectedNeighborId != newFocalFeature?.UniqueID)
            {
                // Recorded only when focus actually moves, for example "Switch@@@12@@@15" when
                // moving from focal 12 to focal 15.
                commands.Push(string.Join("@@@", new List<string> { ChangeFocalFeatureOp, oldEditSelectedNeighborId.ToString(), newFocalFeature.UniqueID.ToString() }));
                redoStack.Clear();
            }

            NotifyPropertyChanged(updateProperty);
        }

        /// <summary>
        /// Computed on each read with no change notification, so callers must query it again after
        /// edits.
        /// </summary>
        public bool IsUndoAvailable => commands.Any();

        public void UndoOperation()
        {
            if (!commands.Any())
            {
                return;
            }
            
            Neighbor prevOpNeigh = null;
            Neighbor prevOpFocalFeature;
            long prevOpFocalId;

            // Undo replays the inverse: an add is removed, a removal is re-added, a weight returns
            // to its old value, and a switch refocuses on the previous feature.
            var cmd = commands.Pop();

            var cmdParts = cmd.Split("@@@");
            switch (cmdParts.First())
            {
                case AddOp:
                    long.TryParse(cmdParts[1], out prevOpFocalId);
                    // Fields after the focal id are handed to Neighbor.FromString to rebuild the
                    // neighbor.
                    prevOpNeigh = Neighbor.FromString(cmdParts.Skip(2).ToList());
                    // The focal feature is located by parsed id through FirstOrDefault.
                    prevOpFocalFeature = editCache.Keys.FirstOrDefault(x => x.UniqueID == prevOpFocalId);

                    // Passing false keeps the replay from pushing a command or clearing the redo
                    // stack.
                    RemoveOperation(prevOpFocalFeature, prevOpNeigh, false); // Undone.
                    break;
                case RemoveOp:
                    long.TryParse(cmdParts[1], out prevOpFocalId);
                    prevOpNeigh = Neighbor.FromString(cmdParts.Skip(2).ToList());
                    prevOpFocalFeature = editCache.Keys.FirstOrDefault(x => x.UniqueID == prevOpFocalId);

                    AddOperation(prevOpFocalFeature, prevOpNeigh, false); // Undone.
                    break;
                case ChangeWeightOp:
                    long.TryParse(cmdParts[1], out prevOpFocalId);
                    // Field 2 is the neighbor id and field 3 the weight before the change.
                    long.TryParse(cmdParts[2], out long neighId);
                    double.TryParse(cmdParts[3], out double weigh);
                    prevOpFocalFeature = editCache.Keys.FirstOrDefault(x => x.UniqueID == prevOpFocalId);

                    ChangeWeightOperation(prevOpFocalFeature, neighId, weigh, false); // Undone.
                    break;
                case ChangeFocalFeatureOp:
                    long.TryParse(cmdParts[1], out prevOpFocalId);
                    long.TryParse(cmdParts[2], out long newfocalId);
                    prevOpFocalFeature = editCache.Keys.FirstOrDefault(x => x.UniqueID == prevOpFocalId);

                    // Null neighbors mean no snapshot is taken and the existing cache entry for
                    // the previous focal feature is reused.
                    ChangeFocalFeatureOperation(prevOpFocalFeature, null, false); // Undone
                    break;
            }

            // The popped string moves to the redo stack unchanged, so redo parses the same fields
            // again.
            redoStack.Push(cmd);
        }

        public bool IsRedoAvailable => redoStack.Any();

        public void RedoOperation()
        {
            if (!redoStack.Any())
            {
                return;
            }
            
            Neighbor prevOpNeigh = null;
            Neighbor prevOpFocalFeature;
            long prevOpFocalId;
            // Redo replays the recorded operation itself rather than its inverse.
            var cmd = redoStack.Pop();

            var cmdParts = cmd.Split("@@@");
            switch (cmdParts.First())
            {
                case AddOp:
                    long.TryParse(cmdParts[1], out prevOpFocalId);
                    prevOpNeigh = Neighbor.FromString(cmdParts.Skip(2).ToList());
                    prevOpFocalFeature = editCache.Keys.FirstOrDefault(x => x.UniqueID == prevOpFocalId);

                    AddOperation(prevOpFocalFeature, prevOpNeigh, false); // Redone.
                    break;
                case RemoveOp:
                    long.TryParse(cmdParts[1], out prevOpFocalId);
                    prevOpNeigh = Neighbor.FromString(cmdParts.Skip(2).ToList());
                    prevOpFocalFeature = editCache.Keys.FirstOrDefault(x => x.UniqueID == prevOpFocalId);

                    RemoveOperation(prevOpFocalFeature, prevOpNeigh, false); // Redone.
                    break;
                case ChangeWeightOp:
                    long.TryParse(cmdParts[1], out prevOpFocalId);
                    long.TryParse(cmdParts[2], out long neighId);
                    // Field 4 is the weight after the change, the counterpart of field 3 used by
                    // undo.
                    double.TryParse(cmdParts[4], out double newWeight);
                    prevOpFocalFeature = editCache.Keys.FirstOrDefault(x => x.UniqueID == prevOpFocalId);

                    ChangeWeightOperation(prevOpFocalFeature, neighId, newWeight, false); // Redone.
                    break;
                case ChangeFocalFeatureOp:
                    long.TryParse(cmdParts[1], out prevOpFocalId);
                    long.TryParse(cmdParts[2], out long newFocalId);
                    // Redo refocuses on the destination id in field 2, where undo used the source
                    // id in field 1.
                    var newFocalFeature = editCache.Keys.FirstOrDefault(x => x.UniqueID == newFocalId);

                    ChangeFocalFeatureOperation(newFocalFeature, null, false); // Redone.
                    break;
            }

            // Goes back onto the undo stack without clearing the redo stack, so a chain of redos
            // can continue.
            commands.Push(cmd);
        }

        #region Edit Changes
        /// <summary>
        /// Shows the edit toolbar only while editing and while the most recently selected
        /// table-of-contents member is the editing layer, its group, or a direct child of that
        /// group; otherwise it hides the toolbar. With no selection at all, it hides it too.
        /// </summary>
        public void CheckEditingLayerVisibility()
        {
            // The null-conditional chain means a missing module, table of contents or selection is
            // treated the same as no selected layer.
            var activeTOCmember = NeighborhoodExplorerModule.MappingInternal?.ActiveTOC?.MostRecentlySelectedLayer;
            if (activeTOCmember == null)
            {
                if (editNeighborsToolBar.IsVisible)
                {
                    IsEditingLayerActive = false;
                    editNeighborsToolBar.Hide();
                }
                return;
            }

            // Group layer setup
            ILayerContainer parentMember = activeTOCmember.Parent;
            // Only the immediate parent is examined, so a layer nested two groups deep under
            // GroupURI does not match.
            GroupLayer parent = null;
            if (parentMember is not null && parentMember is GroupLayer layerParent)
            {
                parent = layerParent;
            }

            // Three cases match: the selected member is Layer itself, it is the group, or its
            // direct parent is the group.
            if ((Layer != null && Layer.URI == activeTOCmember.URI)
                || activeTOCmember.URI == GroupURI
                || (parent != null && parent.URI == GroupURI))
            {
                // The toolbar is shown only while editing, but the hide branch below runs whether
                // or not editing is active.
                if (IsEditing && !editNeighborsToolBar.IsVisible)
                {
                    IsEditingLayerActive = true;
                    editNeighborsToolBar.Show();
                }
            }
            else
            {
                if (editNeighborsToolBar.IsVisible)
                {
                    IsEditingLayerActive = false;
                    editNeighborsToolBar.Hide();
                }
            }
        }

        /// <summary>
        /// Begins a new session around focalFeature. Both caches are rebuilt from selectionData,
        /// but the undo and redo stacks are not cleared here.
        /// </summary>
        public void StartEditingNeighborhood(Neighbor focalFeature, ObservableCollection<Neighbor> selectionData)
        {
            if (focalFeature == null)
            {
                return;
            }

            _ = FocusManager.GetFocusedElement(Application.Current.MainWindow);

            // Check Table of Contents
            if (MapView.Active?.Map is null)
            {
                return;
            }

            // Activate editing
            IsEditing = true;
            IsEditingLayerActive = true;

            // Wipe it out in case this is repeat
            editCache.Clear();
            originalsCache.Clear();

            foreach (var n in selectionData)
            {
                n.IsSelectedNeighbor = n.UniqueID == focalFeature.UniqueID;
            }

            // The originals entry holds selectionData itself, so a later change to that collection
            // by the caller also changes the baseline.
            originalsCache.Add(focalFeature, selectionData);
            // The edit list gets new Neighbor objects with the selected flag false and index -1,
            // so edits never touch the caller's items.
            editCache.Add(focalFeature, [.. selectionData.Select(x => new Neighbor(x.UniqueID, x.OID, x.Coordinate2D, x.Weight, false, -1))]);
            ParametersViewModel.ApplyIndex(editCache[focalFeature]);

            EditSelectedNeighbor = focalFeature;

            // Showing first and then checking visibility means the toolbar is hidden again at once
            // if the selected table-of-contents member is not the editing layer.
            editNeighborsToolBar.Show();
            CheckEditingLayerVisibility();

            NotifyPropertyChanged(updateProperty);
        }

        /// <summary>
        /// Ends editing without saving and also clears the highlight.
        /// </summary>
        public void Clear() => CloseEditing(true);

        /// <summary>
        /// Drops both caches and both stacks and hides the toolbar; Layer, GroupURI and the cache
        /// flags are kept.
        /// </summary>
        private void CloseEditing(bool clearHighlighting = false)
        {
            IsEditing = false;
            IsEditingLayerActive = false;

            editCache.Clear();
            originalsCache.Clear();
            editNeighborsToolBar.Hide();

            commands.Clear();
            redoStack.Clear();

            if (clearHighlighting)
            {
                HighlightedNeighbor = null;
            }

            NotifyPropertyChanged(updateProperty);
        }

        public void ClearCacheFlags()
        {
            NonBinaryEditsCached = false;
            EditsHaveBeenCached = false;
        }

        /// <summary>
        /// Keeps only the selected focal feature's neighborhood. newFocalFeature is tested only for
        /// null; the kept entry comes from EditSelectedNeighbor, which must have an entry in both
        /// caches because First throws otherwise.
        /// </summary>
        private void ResetEditing(Neighbor newFocalFeature, bool keepEdits, bool clearAll = false)
        {
            // Clearing everything returns before any notification is raised.
            if (newFocalFeature == null || clearAll)
            {
                editCache.Clear();
                originalsCache.Clear();
                commands.Clear();
                redoStack.Clear();
                return;
            }

            // With keepEdits false the original list is restored; with it true the edited list
            // becomes the new baseline.
            var neigh = originalsCache.First(x => x.Key.UniqueID == EditSelectedNeighbor.UniqueID);

            if (keepEdits)
            {
                neigh = editCache.First(x => x.Key.UniqueID == EditSelectedNeighbor.UniqueID);
            }

            editCache.Clear();
            originalsCache.Clear();

            // The chosen list becomes the original as it is, and editCache gets fresh copies of
            // it. For example, after saving focal features 12 and 15 with 15 selected, only 15
            // remains, with its saved list as the baseline.
            originalsCache.Add(neigh.Key, neigh.Value);
            editCache.Add(neigh.Key, [.. neigh.Value.Select(x => new Neighbor(x.UniqueID, x.OID, x.Coordinate2D, x.Weight, false, -1))]);
            ParametersViewModel.ApplyIndex(editCache[neigh.Key]);

            // History is cleared because its commands may refer to focal features that were just
            // dropped.
            commands.Clear();
            redoStack.Clear();

            NotifyPropertyChanged(updateProperty);
        }

        /// <summary>
        /// Ends the editing process. If the value is true or false, an answer is automatically set for the save. Otherwise, it must be resolved by the user.
        /// </summary>
        /// <param name="saveChanges"></param>
        /// <returns></returns>
        public async Task<bool> EndEditingNeighborhood(INeighborhoodExplorerService _neighborhoodService, string operation, bool? saveChanges = null, bool clearHighlighting = false)
        {
            // A cancelled resolution returns false and leaves editing open with caches intact.
            var success = await ResolveChanges(_neighborhoodService, operation, saveChanges);
            if (!success)
            {
                return false;
            }

            CloseEditing(clearHighlighting);

            // Runs only after the session is closed, switching back to the neighbor-selection
            // tool.
            await FrameworkApplication.SetCurrentToolAsync("esri_neighboorhood_selectNeighbors");

            return true;
        }

        /// <summary>
        /// With IsSetup true, the setup layer's URI is used and any layer argument is ignored.
        /// Without setup and layer, or with a null service, it returns false and changes nothing.
        /// </summary>
        public async Task<bool> DiscardAllEdits(INeighborhoodExplorerService _neighborhoodService, Layer layer = null)
            => await QueuedTask.Run(() =>
            {
                // Check cases
                if (!IsSetup && layer is null)
                {
                    return Task.Run(() => false);
                }

                if (_neighborhoodService == null)
                {
                    Trace.WriteLine("--- NE service is null ---");
                    return Task.Run(() => false);
                }

                if (IsSetup) // Set up: discard edits; do NOT recalculate neighbourhood
                {
                    _neighborhoodService.ResetAllEdits(Layer.URI);
                    // clearAll wipes caches and stacks but leaves IsEditing and the toolbar as
                    // they are.
                    ResetEditing(EditSelectedNeighbor, false, true);
                }
                else // discard edits only; do NOT recalculate neighbourhood
                if (layer != null)
                {
                    _neighborhoodService.ResetAllEdits(layer.URI);
                }

                // Reached on both discard paths, so both cache flags drop back to false.
                ClearCacheFlags();
                return Task.Run(() => true);
            });

        public async Task<bool> ResolveChanges(INeighborhoodExplorerService _neighborhoodService, string operation, bool? saveChanges = null)
        {
            // Nothing to resolve counts as success, so callers proceed.
            if (!IsEditing || EditSelectedNeighbor == null || !NeighborsHaveChangedDuringEdit())
            {
                return true;
            }

            MessageBoxResult result = MessageBoxResult.Yes;

            // A supplied answer skips the dialog: true acts as Yes and false as No.
            if (saveChanges != null)
            {
                result = saveChanges.Value ? MessageBoxResult.Yes : MessageBoxResult.No;
            }
            else
            {
                result = DialogManager.ShowMessageBox(
                    string.Format(NeighborhoodResources.EndEditingOperationWarning, operation),
                    operation,
                    MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
            }

            if (result == MessageBoxResult.Cancel)
            {
                // Don't discard changes
                return false;
            }

            // Discarding keeps the selected feature's original list and drops every other cached
            // feature.
            if (result == MessageBoxResult.No) // Discard changes
            {
                ResetEditing(EditSelectedNeighbor, false);
                return true;
            }

            // Every cached focal feature is saved, not only the selected one, awaiting each save
            // in turn.
            foreach (var neigh in editCache)
            {
                // Save changes to Neighborhood Service
                await SetNeighborsAsync(_neighborhoodService, neigh.Key.UniqueID, neigh.Value);
            }
            
            // The saved list then becomes the baseline, so a later comparison finds no change.
            ResetEditing(EditSelectedNeighbor, true);
            return true;
        }

        /// <summary>
        /// For the neighborhood service
        /// </summary>
        /// <param name="id"></param>
        /// <param name="neighbors"></param>
        /// <returns></returns>
        internal Task<string> SetNeighborsAsync(INeighborhoodExplorerService _neighborhoodService, long id, ObservableCollection<Neighbor> newNeighbors)
        {
            // Runs on the queued task; with no service it returns an empty string and sets no
            // flags.
            return QueuedTask.Run(() =>
            {
                if (_neighborhoodService == null)
                {
                    Trace.WriteLine("--- NE service is null ---");
                    return Task.Run(() => "");
                }

                // get list of doubles for update values
                var updateValues = new List<double>();

                // Packs four doubles per neighbor in a flat array: id, X, Y, weight. Two neighbors
                // give eight values, [id1, x1, y1, w1, id2, x2, y2, w2].
                for (int index = 0; index < newNeighbors.Count; ++index)
                {
                    updateValues.Add(Convert.ToDouble(newNeighbors[index].UniqueID));
                    updateValues.Add(newNeighbors[index].Coordinate2D.X);
                    updateValues.Add(newNeighbors[index].Coordinate2D.Y);
                    updateValues.Add(newNeighbors[index].Weight);
                }

                // Reads Layer.URI, so SetUpLayerInfo must have run before any save.
                var provider = _neighborhoodService.SetNeighborhoodInformation(Layer.URI, id, updateValues.ToArray());

                EditsHaveBeenCached = true;
                // This count is greater than one only when the list holds more than one distinct
                // weight, so the flag becomes true once non-constant weights are saved.
                NonBinaryEditsCached = NonBinaryEditsCached || newNeighbors.Select(x => x.Weight).Distinct().Count() > 1;

                return Task.Run(() => provider);
            });
        }

        public bool NeighborsHaveChangedDuringEdit()
        {
            // Empty caches count as unchanged, so ResolveChanges asks nothing.
            if (editCache == null || editCache.Count == 0 || originalsCache == null || originalsCache.Count == 0)
            {
                return false;
            }

            foreach (var neighborhood in editCache)
            {
                // A focal feature with an edit list but no snapshot counts as a change.
                if (!originalsCache.Keys.Any(x => x.UniqueID == neighborhood.Key.UniqueID))
                {
                    return true;
                }

                // Both lists are sorted by UniqueID so order alone never counts as a change; edits
                // [7, 3] and originals [3, 7] both compare as [3, 7].
                var edits = editCache[neighborhood.Key].OrderBy(x => x.UniqueID).ToList();
                var orig = originalsCache.First(x => x.Key.UniqueID == neighborhood.Key.UniqueID).Value.OrderBy(x => x.UniqueID).ToList();

                // Different counts
                if (edits.Count() != orig.Count())
                {
                    return true;
                }

                // Compare all
                for (int i = 0; i < edits.Count(); ++i)
                {
                    // Neighbor.Equals decides whether a pair differs, so what counts as an edit
                    // follows that method.
                    if (!edits[i].Equals(orig[i]))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Sorts both caches the same way so the edit list and its baseline keep matching orders.
        /// Each result is assigned back because the sort takes the list by ref and may hand back a
        /// different collection.
        /// </summary>
        public void SortNeighbors(string property, bool asc)
        {
            foreach (var key in originalsCache.Keys)
            {
                var neighs = originalsCache[key];
                ParametersViewModel.SortNeighbors(ref neighs, property, asc);
                originalsCache[key] = neighs;
            }

            foreach (var key in editCache.Keys)
            {
                var neighs = editCache[key];
                ParametersViewModel.SortNeighbors(ref neighs, property, asc);
                editCache[key] = neighs;
            }
        }
        #endregion
    }
}
