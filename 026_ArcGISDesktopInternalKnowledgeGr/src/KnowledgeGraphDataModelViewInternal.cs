/*
 * Wraps a data model designer view model and exposes it through a lazily created public view
 * object. Equality, initialization state, mode and refresh all go through the wrapped view model,
 * and GetKnowledgeGraph opens a knowledge graph from its service URI.
 */
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class KnowledgeGraphDataModelViewInternal
  {
	private DataModelDesigner.DataModelDesignerViewModel _vm = null;
	private Desktop.KnowledgeGraph.KnowledgeGraphDataModelView _dataModelView = null;

	internal KnowledgeGraphDataModelViewInternal(DataModelDesigner.DataModelDesignerViewModel vm) => _vm = vm;

	internal DataModelDesigner.DataModelDesignerViewModel VM => _vm;

	internal Desktop.KnowledgeGraph.KnowledgeGraphDataModelView ToDataModelView()
	{
	  // The public view is created on the first request and then reused, so every call returns the
	  // same instance.
	  if (_dataModelView == null)
	  {
		_dataModelView = new Desktop.KnowledgeGraph.KnowledgeGraphDataModelView(this);
	  }

	  return _dataModelView;
	}

	internal bool Equals(KnowledgeGraphDataModelViewInternal other)
	{
	  // A null other, or one whose view model is null, is not equal; otherwise equality means both
	  // wrap the same view model reference.
	  if (other?._vm is not DataModelDesigner.DataModelDesignerViewModel otherVM)
	  {
		return false;
	  }
	  else if (_vm == otherVM)
	  {
		return true;
	  }

	  return false;
	}

	/// <summary>
	/// A null view model counts as not initialized.
	/// </summary>
	internal bool IsInitialized => _vm?.IsInitializing == false;

	internal string ServiceUri => _vm.ServiceURI;

	/// <summary>
	/// Return the knowledge graph of the designer's service URI.
	/// </summary>
	/// <returns>Returns a KnowledgeGraph for the service URI, or null if there is no service URI</returns>
	internal ArcGIS.Core.Data.Knowledge.KnowledgeGraph GetKnowledgeGraph()
	{
	  ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

	  var uri = _vm.ServiceURI;
	  ArcGIS.Core.Data.Knowledge.KnowledgeGraph kg = null;

	  // Each call with a non-empty URI builds a new connection and a new KnowledgeGraph object.
	  if (!string.IsNullOrEmpty(uri))
	  {
		var connection = new ArcGIS.Core.Data.Knowledge.KnowledgeGraphConnectionProperties(new Uri(uri));
		kg = new ArcGIS.Core.Data.Knowledge.KnowledgeGraph(connection);
	  }

	  return kg;
	}

	public Desktop.KnowledgeGraph.KnowledgeGraphDataModelMode Mode => _vm.IsSelectionActive ? Desktop.KnowledgeGraph.KnowledgeGraphDataModelMode.Selection : Desktop.KnowledgeGraph.KnowledgeGraphDataModelMode.Pan;

	/// <summary>
	/// Any mode other than Selection, including Pan, turns selection off.
	/// </summary>
	public void SetMode(Desktop.KnowledgeGraph.KnowledgeGraphDataModelMode mode) => _vm.IsSelectionActive = mode == Desktop.KnowledgeGraph.KnowledgeGraphDataModelMode.Selection;

	internal Task RefreshAsync() => _vm.RefreshDataModelAsync(DesignerRefreshOperation.RefreshOnExistingConfig);
  }
}
