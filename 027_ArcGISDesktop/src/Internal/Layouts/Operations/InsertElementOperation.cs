using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Properties = ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.Operations
{
  /// <summary>
  /// Undoable insertion of one CIM element. Undo deletes by element name, so it relies on the
  /// inserted element keeping _cimElement.Name.
  /// </summary>
  internal class InsertElementOperation : Operation
  {
		private Layout _layout;
		private CIMElement _cimElement;
		private int _index;
		private string _groupElementName;


		/// <summary>
		/// Do an insertion of an element onto a layout
		/// </summary>
		/// <param name="layout"></param>
		/// <param name="index">The index to place the insertion into on the layout</param>
		/// <param name="cimElement"></param>
		/// <param name="groupElementName">An optional parameter which should be the name of the group element to place this target within</param>
		public InsertElementOperation(Layout layout, int index, CIMElement cimElement,
			string groupElementName = null)
		{
			_layout = layout;
			_cimElement = cimElement;
			_index = index;

			// A null group name is passed as-is in the one-item group array. Index and group are
			// sent as parallel one-item arrays.
			_groupElementName = groupElementName;
    }

    public override string Name
    {
      get { return string.Format(Properties.Resources.OperationInsertElementName, _cimElement.Name); }
    }

    public override string Category
    {
      get { return Properties.Resources.Operations_ElementCategory; }
    }

		protected override Task DoAsync()
		{
			return LayoutUtil.MakeBasicServiceCall(() => InternalDo(), Progressor.None);
		}

		protected override bool Do()
		{
			InternalDo();
			return true;
		}

		/// <summary>
		/// The layout service takes serialized CIM XML, not objects, so the element is serialized
		/// each time Do or Redo runs.
		/// </summary>
		private void InternalDo()
		{
			// we need to serialize cimElements
			var elemMessages = new string[]
			{
				ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(_cimElement)
			};
			var _lsi = LayoutsModule.LayoutService;
			_lsi.InsertElements(Project.Current.GetID(), _layout.URI, elemMessages,
				new[] { _groupElementName}, new []{_index});
		}

		protected override Task RedoAsync()
		{
			return DoAsync();
		}

		protected override Task UndoAsync()
		{
			// Undo removes by name only, ignoring _index and the group. Redo inserts again at the
			// same index.
			return _layout.DeleteElementsAsync(new string[] { _cimElement.Name }, Progressor.None);
		}



	}
}
