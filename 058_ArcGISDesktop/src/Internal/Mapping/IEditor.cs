/*
 * Editing services that mapping code calls: edit-capability checks, creation of named edit
 * operations, clipboard commands, toolbar and template-icon UI, autosave registration, display
 * expressions, flashing, snapping settings and undo support. Several checks come in pairs, a
 * synchronous form and a Task-returning Async form that take the same arguments. Because it is a
 * plain interface, every implementer must supply both forms of each pair.
 */
using ArcGIS.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IEditor
	{
		#region Editing Capabilities

		bool CanEditData(MapMember member);
		Task<bool> CanEditDataAsync(MapMember member);

		#endregion

		Task<IEditorOperation> CreateOperation(string opName);

		Task Cut();

		Task Copy();

		Task Paste();

		Task PasteSpecial();

		Task Delete();

		#region Editor UI

		System.Action ShowToolbar(View view, string damlID);

		/// <summary>
		/// The task yields a lookup function rather than a table: given a layer and a long, it
		/// returns an image and a string, with icons sized by width and height.
		/// </summary>
		Task<Func<Layer, long, Tuple<ImageSource, string>>> QueryTemplateIconNames(SelectionSetInternal sel, int width, int height);

	   
		#endregion //Editor UI

		///<summary>Register (map scope) layer uri with internal change listener for autosaving edits</summary>
		void RegisterAutoSave(string layerURI);

		void NotifyRefreshCacheClear(Map map);
	
		#region UX management (possibly full client coupling)

		/// Map (or column) Info
		string[] QueryDisplayExpressions(MapMember mapMember, long[] oids);

		void ScheduleFlash(MapViewInternal view, ArcGIS.Core.Geometry.Geometry geom, string msg);

		#endregion

		CIMSnappingProperties QueryMapSnappingPropertiesMCT(Map map);

		//UX piece for snapping
		ContentControl GetSnappingToleranceButton(Action closePopup);

		/// <summary>
		/// Three-valued result: null is a third answer besides true and false, so callers must
		/// handle it explicitly instead of treating it as false.
		/// </summary>
		Nullable<bool> SupportsUndoRedo(MapMember member);

		bool HasEditsInMaps(IEnumerable<Map> maps);
		Task<bool> HasEditsInMapsAsync(IEnumerable<Map> maps);

		void SetLayerSnapAgents(IEnumerable<Tuple<string, int>> modifiedSnapAgentSettings);

		Task<bool> ActivateTemplateAsync(Layer layer, string fieldName, object value);

		Task<bool> ActivateHorizontalAlignedRectangleTool(Layer layer);

		/// <summary>
		/// Generic over CIMObject: T carries the before and after values of the named map property,
		/// and refresh is an async callback that receives a T.
		/// </summary>
		Task<bool> UpdateMapProperty<T>(Map map, string name, T before, T after, Func<T, Task> refresh) where T : CIMObject;
	 
		IEnumerable<ArcGIS.Desktop.Framework.ComponentElement> SortedComponents(string categoryName);
   }
}
