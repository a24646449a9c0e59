/*
 * Undoable edit operations for a diagram editing pane, built on the framework's Operation contract
 * of DoAsync, UndoAsync and RedoAsync, with each change reported through the pane's OnModelChanged
 * with a refresh reason. One family snapshots the diagram as an XML string when it is constructed,
 * records the already-applied edit in DoAsync, and restores snapshots on undo and redo while
 * pushing and popping the pane's _LastOperation stack. A second family also stores a diagram data
 * handle through the pane; the caller awaits InitAsync before the edit to capture the "before"
 * state, and DoAsync captures the "after" state and stops the performance metric started in
 * InitAsync. The remaining operations replay one recorded change, such as fold state, bounds, a
 * name or a value list, against a node found by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using gpResources = ArcGIS.Desktop.Internal.GeoProcessing.LocalResources.GpResources;

using MindFusion.Diagramming.Wpf;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
	/// <summary>
	/// Adds no members beyond a public parameterless constructor, so it behaves exactly like
	/// TemplatedNode while being a distinct type.
	/// </summary>
	class MBTemplatedNode : TemplatedNode
	{
		public MBTemplatedNode() { }
	}

	/// <summary>
	/// Shared base for every pane operation: Category is one fixed resource string and Name returns
	/// _operationNameId, so each subclass sets that field in its constructor or overrides Name.
	/// </summary>
	abstract class MBPanelBaseOperation: ArcGIS.Desktop.Framework.Contracts.Operation
	{
		protected ModelBuilderPaneViewModel _pane = null;
		/// <summary>
		/// Stays null until a subclass assigns it, and Name returns null until then.
		/// </summary>
		protected string _operationNameId;

		protected MBPanelBaseOperation(ModelBuilderPaneViewModel pane)
		{
			_pane = pane;
		}
		public override string Category
		{
			get { return gpResources.ModelBuilder_DefaultUndoRedoCategory; }
		}

		public override string Name
		{
			get { return _operationNameId; }
		}
		/// <summary>
		/// Overrides return the diagram XML as it stands after the operation;
		/// MBMixedOperationBase.InitAsync calls this on the top of the pane's _LastOperation stack.
		/// </summary>
		public virtual string GetNewXML()
		{
			return null;
		}
		/// <summary>
		/// Clears the pane reference, so an override that still needs _pane has to use it before
		/// calling base.Dispose, as MBMixedOperationBase does.
		/// </summary>
		public override void Dispose()
		{
			_pane = null;
			base.Dispose();
		}
	}

	/// <summary>
	/// The constructor saves the diagram XML, so it must run before the edit is made to the
	/// diagram; DoAsync does not perform the edit, it only records that it has already happened.
	/// </summary>
	abstract class MBUIOnlyOperationBase : MBPanelBaseOperation
	{
		/// <summary>
		/// Diagram state from before the edit, taken in the constructor.
		/// </summary>
		String _undo_DiagramXML;
		/// <summary>
		/// Diagram state after the edit, captured on the first undo and reused by every later redo.
		/// </summary>
		string _redo_DiagramXML;
		/// <summary>
		/// Becomes true on the first undo, which makes the redo snapshot a one-time capture and
		/// makes GetNewXML return it.
		/// </summary>
		bool _undone;
		/// <summary>
		/// No operation here changes this, so every UI-only operation reports DiagramEdit.
		/// </summary>
		protected ModelBuilderReportViewModel.RefreshReason enumReason = ModelBuilderReportViewModel.RefreshReason.DiagramEdit;
		public MBUIOnlyOperationBase(ModelBuilderPaneViewModel modelBuilderPaneViewModel) : base(modelBuilderPaneViewModel)
		{
			_undo_DiagramXML = _pane.diagram.SaveToString();
		}

		protected override Task DoAsync()
		{
			// The push here and in RedoAsync pairs with the pop in UndoAsync, keeping this
			// operation on the pane's stack while its result is the current diagram.
			_pane._LastOperation.Push(this);
			_pane.OnModelChanged(enumReason);
			return Task.CompletedTask;
		}

		protected override Task RedoAsync()
		{
			_pane._LastOperation.Push(this);
			_pane.LoadFromString(_redo_DiagramXML);
			_pane.OnModelChanged(enumReason);
			return Task.CompletedTask;
		}

		protected override Task UndoAsync()
		{
			// Only the first undo reads the live diagram, which at that point still holds the
			// edit; later undos keep that first capture, so redo always returns to the same state.
			if (!_undone)
			{
				_redo_DiagramXML = _pane.diagram.SaveToString();
				_undone = true;
			}
			_pane._LastOperation.Pop();
			_pane.LoadFromString(_undo_DiagramXML);
			_pane.OnModelChanged(enumReason);
			return Task.CompletedTask;
		}
		/// <summary>
		/// Null until the operation has been undone once, because the "after" XML does not exist
		/// before then.
		/// </summary>
		public override string GetNewXML()
		{
			return _undone ? _redo_DiagramXML : null;
		}
	}

	/// <summary>
	/// Saves both the XML text and a data handle from StoreDiagramAsync for the states before and
	/// after the edit. Expected order: await InitAsync, make the change, then run DoAsync; undo and
	/// redo reload the matching XML and handle pair through LoadDiagramAsync.
	/// </summary>
	class MBMixedOperationBase : MBPanelBaseOperation
	{
		String _oldXml;
		String _newXml;
		/// <summary>
		/// Set from the constructor argument, which defaults to ValueEdit; the cut, paste, tool and
		/// drop operations pass SchemaEdit.
		/// </summary>
		protected ModelBuilderReportViewModel.RefreshReason _enumReason = ModelBuilderReportViewModel.RefreshReason.ValueEdit; 
		/// <summary>
		/// Handles returned by StoreDiagramAsync; DoAsync treats a zero new handle as failure, and
		/// Dispose releases both handles.
		/// </summary>
		ulong _newData;
		ulong _oldData;
		/// <summary>
		/// Copied from the name at InitAsync, so a name assigned later still stops the same metric
		/// that was started.
		/// </summary>
		string _metricName;

		public MBMixedOperationBase(ModelBuilderPaneViewModel p, ModelBuilderReportViewModel.RefreshReason enumReasonArg = ModelBuilderReportViewModel.RefreshReason.ValueEdit)
			: base(p)
		{
			_enumReason = enumReasonArg;
		}
		public async Task InitAsync()
		{
			_metricName = _operationNameId;
			_pane._PerfLog.MetricStart(_metricName);
			try
			{
				if (_pane._LastOperation.Count > 0)
				{
					_pane._LastOperation.Peek().GetNewXML();
				}
				// The "before" XML is taken only once, so calling InitAsync again does not replace
				// the first snapshot.
				if (_oldXml == null)
				{
					_oldXml = _pane.diagram.SaveToString();
				}
				_oldData = await _pane.StoreDiagramAsync();
			}
			catch (Exception )
			{
				throw;
			}
		}

		public ulong GetNewData()
		{
			return _newData;
		}

		/// <summary>
		/// Captures the "after" state. Any failure, including a zero handle, stops the metric and
		/// surfaces as a RecoverableException, and base.DoAsync runs only on success. The metric is
		/// stopped on both paths.
		/// </summary>
		protected override async Task DoAsync()
		{
			try
			{
				_newXml = _pane.diagram.SaveToString();
				_newData = await _pane.StoreDiagramAsync();
				if (_newData == 0)
				{
					// Cleared so GetNewXML does not report a state whose data was never stored.
					_newXml = null;
					throw new Exception();
				}
				_pane.OnModelChanged(_enumReason);
			}
			catch (Exception )
			{
				_pane._PerfLog.MetricStop(_metricName);
				throw new RecoverableException();
			}
			await base.DoAsync();
			_pane._PerfLog.MetricStop(_metricName);
		}

		protected override async Task RedoAsync()
		{
			await _pane.LoadDiagramAsync(_newXml, _newData);
			_pane.OnModelChanged(_enumReason);
		}

		protected override async Task UndoAsync()
		{
			await _pane.LoadDiagramAsync(_oldXml, _oldData);
			_pane.OnModelChanged(_enumReason);
		}
		public override string GetNewXML()
		{
			return _newXml;
		}

		/// <summary>
		/// Releases both stored handles before base.Dispose nulls the pane; the returned task is
		/// not awaited, and the null-conditional skips the call when the pane is already gone.
		/// </summary>
		public override void Dispose()
		{
			_ = _pane?.DiscardDiagramsAsync(new ulong[] { _oldData, _newData });
			base.Dispose();
		}
	}

	class CreateMoveOperation : MBUIOnlyOperationBase
	{
		public CreateMoveOperation(ModelBuilderPaneViewModel modelBuilderPaneViewModel) : base(modelBuilderPaneViewModel)
		{
			_operationNameId = gpResources.ModelBuilder_MoveOperation;
		}
	}

	class FormatElementOperation : MBUIOnlyOperationBase
	{
		public FormatElementOperation(ModelBuilderPaneViewModel modelBuilderPaneViewModel,
			string OperationName) : base(modelBuilderPaneViewModel)
		{
			_operationNameId = OperationName;
		}

		/// <summary>
		/// The display name comes from a format resource filled with the action text and the number
		/// of elements affected.
		/// </summary>
		public FormatElementOperation(ModelBuilderPaneViewModel modelBuilderPaneViewModel,
			string OperationString, int ElementCount) : base(modelBuilderPaneViewModel)
		{
			_operationNameId = String.Format(gpResources.ModelBuilder_UIOperationFmt1,
				OperationString, ElementCount);
		}

		public FormatElementOperation(ModelBuilderPaneViewModel modelBuilderPaneViewModel, 
			string OperationString, string opParamValue, int ElementCount) : base(modelBuilderPaneViewModel)
		{
			_operationNameId = String.Format(gpResources.ModelBuilder_UIOperationFmt2,
				OperationString, opParamValue, ElementCount);
		}
	}

	class ResizeElementsOperation : MBUIOnlyOperationBase
	{
		public ResizeElementsOperation(ModelBuilderPaneViewModel modelBuilderPaneViewModel) : base(modelBuilderPaneViewModel)
		{
			_operationNameId = gpResources.ModelBuilder_ResizeOperation;
		}
	}

	class UnGroupOperation : MBUIOnlyOperationBase
	{
		public UnGroupOperation(ModelBuilderPaneViewModel pane, IEnumerable<DiagramNode> RemoveList) : base(pane)
		{
			// Ids that are not strings become null, which string.Join writes as empty text; for
			// example, ids "g1" and "g2" give "g1,g2".
			string idStrings = string.Join(",", RemoveList.Select(i => i.Id as string));
			_operationNameId = String.Format(gpResources.ModelBuilder_DissolveGroupOperation, idStrings);
		}
	}

	class AutolayoutOperation : MBUIOnlyOperationBase
	{
		public AutolayoutOperation(ModelBuilderPaneViewModel modelBuilderPaneViewModel) : base(modelBuilderPaneViewModel)
		{
			_operationNameId = gpResources.ModelBuilder_AutoLayoutOperation;
		}
	}

	class CollapseAllOperation : MBUIOnlyOperationBase
	{ 
		public CollapseAllOperation(ModelBuilderPaneViewModel modelBuilderPaneViewModel) : base(modelBuilderPaneViewModel)
		{
			_operationNameId = gpResources.ModelBuilder_CollapseAllOperation;
		}
	}

	class ExpandAllOperation : MBUIOnlyOperationBase
	{
		public ExpandAllOperation(ModelBuilderPaneViewModel modelBuilderPaneViewModel) : base(modelBuilderPaneViewModel)
		{
			_operationNameId = gpResources.ModelBuilder_ExpandAllOperation;
		}
	}

	class AutoLayoutGroupOperation : MBUIOnlyOperationBase
	{
		public AutoLayoutGroupOperation(ModelBuilderPaneViewModel modelBuilderPaneViewModel, string _groupName) : base(modelBuilderPaneViewModel)
		{
			_operationNameId = String.Format( gpResources.ModelBuilder_GroupAutoLayoutOpeartion , _groupName);
		}

	}

	class RouteSelectedLinks : MBUIOnlyOperationBase
	{
		public RouteSelectedLinks(ModelBuilderPaneViewModel p) : base(p)
		{
			// Passing "" fills the resource's placeholder with nothing, and the link operations
			// below use the same pattern.
			_operationNameId = String.Format(gpResources.ModelBuilder_RouteLinkOperation, "");
		}
	}

	class RouteAllLinks : MBUIOnlyOperationBase
	{
		public RouteAllLinks(ModelBuilderPaneViewModel p) : base(p)
		{
			_operationNameId = String.Format(gpResources.ModelBuilder_RouteAllLinksOperation, "");
		}
	}

	class RouteGroupLinks : MBUIOnlyOperationBase
	{
		public RouteGroupLinks(ModelBuilderPaneViewModel p) : base(p)
		{
			_operationNameId = String.Format(gpResources.ModelBuilder_RouteGroupLinksOperation, "");
		}
	}

	class LinkModifyOp : MBUIOnlyOperationBase
	{
		public LinkModifyOp(ModelBuilderPaneViewModel p) : base(p)
		{
			_operationNameId = String.Format(gpResources.ModelBuilder_LinkModifyOperation, "");
		}
	}

	class CreateGroup : MBUIOnlyOperationBase
	{
		public CreateGroup(ModelBuilderPaneViewModel p, MBGroupNode createdGroup) : base(p)
		{
			_operationNameId = String.Format(gpResources.ModelBuilder_CreateGroupOperation, createdGroup.Caption);
		}
	}

	class CreateLinkOperation : MBMixedOperationBase
	{
		public CreateLinkOperation(ModelBuilderPaneViewModel p) : base(p)
		{
			_operationNameId = String.Format(gpResources.ModelBuilder_CreateLinkOperation, "");
		}
	}

	/// <summary>
	/// Unlike the other mixed operations, this one edits the diagram inside DoAsync, before
	/// base.DoAsync captures the "after" state; InitAsync must still run first so the "before"
	/// state excludes the new link.
	/// </summary>
	class CreateFeedbackLinkOperation : MBMixedOperationBase
	{
		String _PrevFeedbackVariableTag;
		protected string _fromTag;
		protected string _toTag;
		protected int _fromType;
		protected int _toType;
		public CreateFeedbackLinkOperation(ModelBuilderPaneViewModel modelBuilderPaneViewModel, string FromTag, string ToTag, string PrevFeedbackVariableTag) 
			: base(modelBuilderPaneViewModel, ModelBuilderReportViewModel.RefreshReason.ValueEdit)
		{
			_fromTag = FromTag;
			_toTag = ToTag;
			_PrevFeedbackVariableTag = PrevFeedbackVariableTag;
			_operationNameId = String.Format(gpResources.ModelBuilder_CreateLinkOperation, "");
		}
		protected override async Task DoAsync()
		{
			// Finds the incoming link on the target node whose origin element has a Tag equal to
			// the previous feedback variable's tag, so the new feedback link replaces the old one
			// instead of being added beside it.
			MBLink prevfblink = _pane.diagram.FindNode(_toTag).IncomingLinks.FirstOrDefault( l => (string)((FrameworkElement)l.Origin).Tag == _PrevFeedbackVariableTag) as MBLink;
			_pane.diagram.Links.Remove(prevfblink);

			MBLink.CreateLink(_pane.diagram, _fromTag, _toTag, "feedback", LinkTypeEnum.Feedback);

			await base.DoAsync();
		}
		/// <summary>
		/// Redo and undo only reload the stored snapshots and do not repeat the link edits made in
		/// DoAsync.
		/// </summary>
		protected override async Task RedoAsync()
		{
			await base.RedoAsync();
		}

		protected override async Task UndoAsync()
		{
			await base.UndoAsync();
		}
	}

	class CutElementsOperation : MBMixedOperationBase 
	{
		public CutElementsOperation(ModelBuilderPaneViewModel p) : base(p, ModelBuilderReportViewModel.RefreshReason.SchemaEdit)
		{
			_operationNameId = String.Format(gpResources.ModelBuilder_CutElementsOperation, "");
		}
	}

	class PasteElementsOperation : MBMixedOperationBase
	{
		public PasteElementsOperation(ModelBuilderPaneViewModel p ) : base(p, ModelBuilderReportViewModel.RefreshReason.SchemaEdit)
		{
			_operationNameId = gpResources.ModelBuilder_PasteOperation;
		}
	}

	/// <summary>
	/// Name is computed from the display name that AddModelToolOpAsync returns, so it shows an
	/// empty placeholder until DoAsync has run.
	/// </summary>
	class CreateToolOperation: MBMixedOperationBase
	{
		string _toolName;
		string _toolDisplayName;
		bool _isIterator;
		public CreateToolOperation(ModelBuilderPaneViewModel view,string toolName, bool iterator) : base(view, ModelBuilderReportViewModel.RefreshReason.SchemaEdit)
		{
			_toolName = toolName;
			_isIterator = iterator;
		}
		public override string Name
		{
			get { return string.Format(gpResources.ModelBuilder_CreateNewToolOperation, _toolDisplayName); }
		}

		/// <summary>
		/// The tool is added before base.DoAsync so the "after" snapshot includes it.
		/// </summary>
		protected override async Task DoAsync()
		{
			_toolDisplayName = await _pane.AddModelToolOpAsync(_toolName, _isIterator);
			await base.DoAsync();
		}
	}
	class CreateSystemToolOperation : MBMixedOperationBase
	{
		string _toolName;
		string _toolDisplayName;
		public CreateSystemToolOperation(ModelBuilderPaneViewModel view, string toolName) : 
			base(view, ModelBuilderReportViewModel.RefreshReason.SchemaEdit)
		{
			_toolName = toolName;
		}

		protected override async Task DoAsync()
		{
			_toolDisplayName = await _pane.AddSystemToolOpAsync(_toolName);
			// The name is known only after the pane reports the tool's display name; the metric
			// key was fixed earlier in InitAsync and does not change.
			_operationNameId = String.Format(gpResources.ModelBuilder_CreateNewToolOperation, _toolDisplayName);

			await base.DoAsync();
		}
	}
	class DropItemsOperation : MBMixedOperationBase
	{
		/// <summary>
		/// A positive count fills the placeholder, for example 3 gives the format with "3", while
		/// zero or a negative count leaves it empty.
		/// </summary>
		public DropItemsOperation(ModelBuilderPaneViewModel p, int Count) : base(p, ModelBuilderReportViewModel.RefreshReason.SchemaEdit)
		{
			if (Count > 0)
				_operationNameId = String.Format(gpResources.ModelBuilder_DragAndDropOperation, Count);
			else
				_operationNameId = String.Format(gpResources.ModelBuilder_DragAndDropOperation, "");
		}
		/// <summary>
		/// Lets the caller update the display name once the number of dropped items is known after
		/// construction.
		/// </summary>
		public void SetCount(int Count)
		{
			if (Count > 0)
				_operationNameId = String.Format(gpResources.ModelBuilder_DragAndDropOperation, Count);
			else
				_operationNameId = String.Format(gpResources.ModelBuilder_DragAndDropOperation, "");
		}
	}
	class ItemsAddedOperation : MBMixedOperationBase
	{
		public ItemsAddedOperation(ModelBuilderPaneViewModel p, int Count) : base(p, ModelBuilderReportViewModel.RefreshReason.SchemaEdit)
		{
			// The name is the resource text, a space, then the count, for example the resource
			// text followed by " 5".
			_operationNameId = $"{gpResources.MB_ItemsAdded} {Count}";
		}
	}
	class AddFromHistoryOperation : MBMixedOperationBase
	{
		public AddFromHistoryOperation(ModelBuilderPaneViewModel p, string name, int count) : base(p, ModelBuilderReportViewModel.RefreshReason.SchemaEdit)
		{
			// Only counts above one use the count format; a count of one or zero shows the single
			// item's name.
			if (count > 1)
				_operationNameId = String.Format(gpResources.MB_AddFromHistoryCount, count);
			else
				_operationNameId = String.Format(gpResources.MB_AddFromHistory, name);
		}
	}
	class AddToDisplayOperation : MBMixedOperationBase
	{
		public AddToDisplayOperation(ModelBuilderPaneViewModel p) : base(p)
		{
			_operationNameId = String.Format(gpResources.ModelBuilder_AddToDisplayOperation, "");
		}
	}
	class DeleteIntermediateOperation : MBMixedOperationBase
	{
		public DeleteIntermediateOperation(ModelBuilderPaneViewModel p) : base(p)
		{
			_operationNameId = String.Format(gpResources.ModelBuilder_DeleteIntermediateOperation, "");
		}
	}

	/// <summary>
	/// The fold or unfold has already been applied when DoAsync runs, so DoAsync only notifies the
	/// pane. Undo applies the opposite state and redo applies the recorded one.
	/// </summary>
	class GroupFoldedOperation : MBPanelBaseOperation
	{
		String _groupId;
		String _groupCaption;
		readonly bool _folded;

		public GroupFoldedOperation(ModelBuilderPaneViewModel p, string gId, string caption, bool isFolded) : base(p)
		{
			_groupCaption = caption;
			_groupId = gId;
			_folded = isFolded;
		}

		public override string Name
		{
			get { return String.Format(gpResources.ModelBuilder_ExpandCollapseOperation, _groupCaption, _folded ? gpResources.ModelBuilder_GroupCollapsed : gpResources.ModelBuilder_GroupExpanded ); }
		}

		protected override Task DoAsync()
		{
			_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramEdit);
			return Task.CompletedTask;
		}

		protected override async Task UndoAsync()
		{
			// The group is looked up by id on every call; if it is no longer in the diagram,
			// nothing changes and no change is reported.
			if (!(_pane.diagram.FindNodeById(_groupId) is MBGroupNode group))
				return;

			// Unfolding sets the flag and then awaits UnfoldContainerAsync, while folding only
			// sets the flag, in undo and in redo.
			if (_folded)
			{
				group.Folded = false;
				await _pane.UnfoldContainerAsync(group);
			}
			else
			{
				group.Folded = true;
			}
			_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramEdit);
		}

		protected override async Task RedoAsync()
		{
			if (!(_pane.diagram.FindNodeById(_groupId) is MBGroupNode group))
				return;

			if (_folded)
			{
				group.Folded = true;
			}
			else
			{
				group.Folded = false;
				await _pane.UnfoldContainerAsync(group);
			}
			_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramEdit);
		}
	}

	/// <summary>
	/// Records one node's bounds before and after an interactive resize that has already happened;
	/// undo and redo call SetBounds with the stored rectangle on the node found by id.
	/// </summary>
	class ResizeElementOperation : MBPanelBaseOperation
	{
		Rect _oldSize;
		Rect _newSize;
		String _targetId;
		string _name;

		public ResizeElementOperation(ModelBuilderPaneViewModel view, Rect oSize, Rect nSize, string id, string label) : base(view)
		{
			_oldSize = oSize;
			_newSize = nSize;
			_targetId = id;
			_name = label;
		}

		/// <summary>
		/// Uses the same resource as ResizeElementsOperation, filled here with the element's label.
		/// </summary>
		public override string Name
		{
			get { return String.Format(gpResources.ModelBuilder_ResizeOperation, _name); }
		}

		protected override Task DoAsync()
		{
			_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramEdit);
			return Task.CompletedTask;
		}

		protected override Task RedoAsync()
		{
			DiagramNode diaNode = _pane.diagram.FindNodeById(_targetId);
			if (diaNode == null) return Task.CompletedTask;

			diaNode.SetBounds( _newSize, true, true );
			_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramEdit);
			return Task.CompletedTask;
		}

		protected override Task UndoAsync()
		{
			DiagramNode diaNode = _pane.diagram.FindNodeById(_targetId);
			if (diaNode == null) return Task.CompletedTask;

			diaNode.SetBounds( _oldSize, true, true );
			_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramEdit);
			return Task.CompletedTask;
		}
	}

	class RenameElementOperation : MBPanelBaseOperation
	{
		String _oldName;
		String _newName;
		String _createdId;
		bool _isLabel;
		bool _undone = false;

		public RenameElementOperation(ModelBuilderPaneViewModel view, string oname, string nname, string Id, bool isLabel) : base(view)
		{
			_oldName = oname;
			// Line breaks become spaces and the ends are trimmed; for example, "Clip" + NewLine +
			// "Tool " becomes "Clip Tool".
			_newName = nname.Replace(Environment.NewLine, " ").Trim();
			_createdId = Id;
			_isLabel = isLabel;
		}

		/// <summary>
		/// After an undo the names are swapped, so the text describes the rename that redo would
		/// perform.
		/// </summary>
		public override string Name
		{
			get {
				if (!_undone)
					return String.Format(gpResources.ModelBuilder_RenameOperation, _oldName, _newName);
				else
					return String.Format(gpResources.ModelBuilder_RenameOperation, _newName ,_oldName);
			}
		}

		/// <summary>
		/// For a label, the text has already been changed in the diagram and DoAsync only reports
		/// it. Otherwise the pane performs the rename; a missing node ends the call without any
		/// change report.
		/// </summary>
		protected override async Task DoAsync()
		{
			if(!_isLabel)
			{
				DiagramNode targetNode = _pane.diagram.FindNodeById(_createdId);

				if (targetNode == null) return;
				await _pane.RenameElementOpAsync(_oldName, _newName, targetNode);
				_undone = false;
			}
			// Label edits report DiagramEdit, and element renames report SchemaEdit.
			_pane.OnModelChanged(_isLabel ? ModelBuilderReportViewModel.RefreshReason.DiagramEdit : ModelBuilderReportViewModel.RefreshReason.SchemaEdit);
		}

		protected override async Task RedoAsync()
		{
			if(_isLabel)
			{
				DiagramNode targetNode = _pane.diagram.FindNodeById(_createdId);
				if (targetNode == null) return;

				targetNode.Text = _newName;
				_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramEdit);
				_undone = false;
			}
			else
				await DoAsync();
		}

		protected override async Task UndoAsync()
		{
			if (!_isLabel)
			{
				DiagramNode targetNode = _pane.diagram.FindNodeById(_createdId);
				if (targetNode == null) return;

				await _pane.RenameElementOpAsync( _newName,_oldName, targetNode);
				_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.SchemaEdit);
			}
			else
			{
				DiagramNode targetNode = _pane.diagram.FindNodeById(_createdId);
				if (targetNode == null)
					return;
				targetNode.Text = _oldName;
				_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramEdit);
			}
			// Not reached when the node is missing, so the Name text only flips after an undo that
			// took effect.
			_undone = true;
		}
	}

	/// <summary>
	/// Holds a list of ReplaceValue items and passes it to ModifyValuesAsync, with false to apply
	/// them and true to reverse them.
	/// </summary>
	class ModifyValuesOperation : MBPanelBaseOperation
	{
		List<ReplaceValue> _items = new List<ReplaceValue>();
		public ModifyValuesOperation(ModelBuilderPaneViewModel view) : base(view)
		{
		}
		public ModifyValuesOperation(ModelBuilderPaneViewModel view, ReplaceValue rv) : base(view)
		{
			AddValue(rv);
		}
		public ModifyValuesOperation(ModelBuilderPaneViewModel view, List<ReplaceValue> list) : base(view)
		{
			// Copies the entries into this operation's own list, so items the caller adds to its
			// list later are not included.
			_items.AddRange(list.AsEnumerable());
		}
		public override string Name
		{
			get { return String.Format(gpResources.ModelBuilder_ModifyValues); }
		}
		protected override async Task DoAsync()
		{
			// A false result from the pane becomes a RecoverableException, so no change is
			// reported; the undo path ignores the result.
			if (!await _pane.ModifyValuesAsync(_items, false))
				throw new RecoverableException();

			_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.ValueEdit);
		}

		protected override async Task RedoAsync()
		{
			await DoAsync();
		}

		protected override async Task UndoAsync()
		{
			await _pane.ModifyValuesAsync(_items, true);

			// Undo reports SchemaEdit, while DoAsync and RedoAsync report ValueEdit.
			_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.SchemaEdit);
		}

		/// <summary>
		/// Appends one more change to the list; only items added before DoAsync runs are part of
		/// the first apply.
		/// </summary>
		public void AddValue(ReplaceValue rv)
		{
			_items.Add(rv);
		}
	}

}
