/*
 * Undoable Model Builder edits, each wrapping calls on the pane view model: creating a variable,
 * adding labels, replaying tool dialog changes and toggling model parameters. Every class here
 * overrides DoAsync, RedoAsync and UndoAsync and builds its Name from a resource string plus a
 * value taken from the operation or the diagram. CreateLabelOperation records the ids it creates
 * in DoAsync, and its UndoAsync cuts exactly those, so Undo relies on an earlier Do.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Mapping.Events;
using MindFusion.Diagramming.Wpf;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
	class CreateVariableOperation : MBMixedOperationBase
	{
		private string _dataTypeXml;
		private string _createdId;
		private string _newVariable;

		private string _elementId;
		private string _labelName;

		private double _posX;
		private double _posY;

		private bool _isEnvironment;

		/// <summary>
		/// Used for a new variable of the given data type placed at x, y. _elementId and _labelName
		/// stay null, which steers DoAsync to CreateVariableOpAsync.
		/// </summary>
		public CreateVariableOperation(ModelBuilderPaneViewModel view, string dataTypeXML, double x, double y) :
			base(view, ModelBuilderReportViewModel.RefreshReason.SchemaEdit)
		{
			_dataTypeXml = dataTypeXML;
			_newVariable = "";
			_posX = x;
			_posY = y;
		}

		/// <summary>
		/// Used to turn an element's parameter, or an environment setting when isFromEnviornment is
		/// true, into a variable. _newVariable stays null until DoAsync sets it, and string.Format
		/// renders null as empty in Name.
		/// </summary>
		public CreateVariableOperation(ModelBuilderPaneViewModel view, string e, string name, bool isFromEnviornment = false) :
			base(view, ModelBuilderReportViewModel.RefreshReason.SchemaEdit)
		{
			_elementId = e;
			_labelName = name;
			_isEnvironment = isFromEnviornment;
		}

		public override string Name
		{
			get
			{
				return string.Format(GpResources.ModelBuilder_CreateNewVariableOperation, _newVariable);
			}
		}

		protected override async Task DoAsync()
		{
			// The set is taken before the edit so that FindAddedElement can compare against it
			// afterwards and locate the element the edit added.
			var idSet = _pane.GenerateIdSet();

			// Both fields empty means the first constructor was used; otherwise the element and
			// label pick the parameter or environment path.
			if (string.IsNullOrEmpty(_elementId) && string.IsNullOrEmpty(_labelName))
			{
				await _pane.CreateVariableOpAsync(_dataTypeXml, _posX, _posY);
			}
			else
			{
				if (!_isEnvironment)
				{
					await _pane.MakeVariableFromParameterOpAsync(_elementId, _labelName);
				}
				else
				{
					await _pane.MakeVariableFromEnvironmentOpAsync(_elementId, _labelName);
				}
			}

			//now find the added ones
			if (idSet.Count > 0)
			{
				_createdId = _pane.FindAddedElement(idSet);
			}
			else
			{
				// When the set taken before the edit is empty, the first diagram node is taken as
				// the created one.
				_createdId = (_pane.diagram.Nodes[0] as DiagramItem).Id as string;
			}
			var diw = _pane.diagram.FindNodeById(_createdId);

            if (diw != null)
            {
                // Name reports this Tag. If no node is found, _newVariable keeps its earlier
                // value: "" from the first constructor, or null from the second.
                _newVariable = (diw as DiagramNode).Tag as string;
            }
            await base.DoAsync();
		}

		protected override async Task RedoAsync()
		{
			// Redo repeats the whole creation, taking a fresh id set and recording the id of the
			// newly created element.
			await DoAsync();
		}

		protected override async Task UndoAsync()
		{
			await base.UndoAsync();
		}
	}

	class CreateLabelOperation : MBPanelBaseOperation
	{
		/// <summary>
		/// Used only in standalone mode, where a single label is placed at this point.
		/// </summary>
		private System.Windows.Point Position;
		private bool _standAlone;
		/// <summary>
		/// Nodes that each get their own attached label; null in standalone mode.
		/// </summary>
		private string[] _ParentNodeIds;

		private List<string> _createdIds = new List<string>();

		public CreateLabelOperation(ModelBuilderPaneViewModel view, System.Windows.Point p) :
			base(view)
		{
			_ParentNodeIds = null;
			_standAlone = true;
			Position = p;
		}

		public CreateLabelOperation(ModelBuilderPaneViewModel view, string[] NodeIDs) :
			base(view)
		{
			_ParentNodeIds = NodeIDs;
			// A null array also means one free-standing label, but Position then keeps its default
			// of (0,0).
			_standAlone = NodeIDs == null;
		}

		public override string Name
		{
			get
			{
				// The count is the number of requested parent ids, so ids not found in the diagram
				// still count.
				return string.Format(GpResources.ModelBuilder_CreateNewLabelOperation, (_standAlone == true) ? 1 : _ParentNodeIds.Length);
			}
		}

		protected override Task DoAsync()
		{
			// Cleared so that a Redo replaces the recorded ids instead of appending to those from
			// the previous run.
			_createdIds.Clear();
			if (_standAlone)
			{
				_createdIds.Add(_pane.CreateElementLabelOp(Position, null));
			}
			else
			{
				foreach (var id in _ParentNodeIds)
				{
					var n = _pane.diagram.FindNodeById(id);
					if (n != null)
					{
						var pos = n.GetCenter();
						// The label sits 100 units above its node's centre, because WPF's Y axis
						// grows downward. For example, a centre at (300, 250) puts the label at
						// (300, 150).
						pos.Y = pos.Y - 100;
						_createdIds.Add(_pane.CreateElementLabelOp(pos, n));
					}
				}
			}
			_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramEdit);
			return Task.CompletedTask;
		}

		protected override Task RedoAsync()
		{
			return DoAsync();
		}

        protected override async Task UndoAsync()
		{
			// Removes only the labels this operation created, using the ids recorded by the last
			// Do or Redo.
			await _pane.CutElementsOpAsync(_createdIds.ToArray());
			_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramEdit);
		}
	}

	class DialogChangesOperation : MBPanelBaseOperation
	{
		/// <summary>
		/// Two whole-diagram states, each stored as a string plus a numeric handle: the redo pair
		/// is loaded on Redo and the undo pair on Undo.
		/// </summary>
		private string _redoDiagram;
		private UInt64 _redoData;
		private string _undoDiagram;
		private UInt64 _undoData;
		private string _elementId;
		private ModelBuilderReportViewModel.RefreshReason _Reason;

		public DialogChangesOperation(ModelBuilderPaneViewModel view, string redoDiagram, UInt64 redoData, string undoDiagram, UInt64 undoData, string elementId, ModelBuilderReportViewModel.RefreshReason Reason) :
			base(view)
		{
			_redoDiagram = redoDiagram;
			_redoData = redoData;
			_undoDiagram = undoDiagram;
			_undoData = undoData;
			_elementId = elementId;
			_Reason = Reason;
		}

		public override string Name
		{
			get
			{
				string label;
				var dlg = _pane.diagram.FindNodeById(_elementId);
				if (dlg == null)
				{
					// If the element is no longer in the diagram, the name is formatted with an
					// empty label.
					label = "";
				}
				else
				{
					label = (dlg as DiagramNode).Tag as string;
				}

				return string.Format(GpResources.ModelBuilder_ToolDialogChangeOperation, label);
			}
		}

		protected override Task DoAsync()
		{
			// Do reloads nothing and only raises the refresh, while Redo and Undo load their
			// stored snapshots.
			_pane.OnModelChanged(_Reason);
			return base.DoAsync();
		}

		protected override async Task RedoAsync()
		{
			await _pane.LoadDiagramAsync(_redoDiagram, _redoData);
			_pane.OnModelChanged(_Reason);
		}

		protected override async Task UndoAsync()
		{
			await _pane.LoadDiagramAsync(_undoDiagram, _undoData);
			_pane.OnModelChanged(_Reason);
		}

		public override void Dispose()
		{
			// Releases both snapshot handles when the pane still exists. The returned task is not
			// awaited.
			_pane?.DiscardDiagramsAsync(new UInt64[] { _undoData, _redoData });
			base.Dispose();
		}
	}

	class ToggleModelParamaterOperation : MBPanelBaseOperation
	{
		private List<string> _tags;

		public ToggleModelParamaterOperation(ModelBuilderPaneViewModel view, List<string> tags) : base(view)
		{
			_tags = tags;
		}

		public override string Name
		{
			get
			{
				// Only a single tag is named; with several tags the label is empty.
				var tag = (_tags.Count() == 1) ? _tags.First() : "";
				return string.Format(GpResources.ModelBuilder_ToggleParameterOperation, tag);
			}
		}
		protected override async Task DoAsync()
		{
			// Toggling is its own inverse, so Do, Redo and Undo all make this same call with the
			// same tags.
			await _pane.SwitchModelToolParamatersOpAsync(_tags);
			_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.SchemaEdit);
		}

		protected override async Task RedoAsync()
		{
			await _pane.SwitchModelToolParamatersOpAsync(_tags);
			_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.SchemaEdit);
		}

		protected override async Task UndoAsync()
		{
			await _pane.SwitchModelToolParamatersOpAsync(_tags);
			_pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.SchemaEdit);
		}
	}

}
