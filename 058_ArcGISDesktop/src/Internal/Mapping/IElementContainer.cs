using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Internal view of a container of elements.
	/// </summary>
	public interface IElementContainerInternal
	{
		ElementCollection Instance { get; }
		void SetCacheDirty();
		ArcGIS.Desktop.Mapping.IElement SelectedElement { get; }
		string[] SelectedElementNames { get; }
		/// <summary>
		/// The indices are optional; when null, no positions are given for the inserted elements.
		/// </summary>
		void InsertElements(ArcGIS.Desktop.Mapping.IElement[] elements, int[] indices = null);
		string URI { get; }
		int UnitID { get; }
		WKSEnvelope Extent { get; }
		OperationManager OperationManager { get; }
		/// <summary>
		/// Registers the clipboard that this container calls back into.
		/// </summary>
		void SetCallbackElementClipboard(IElementClipboard elementClipboard);
		/// <summary>
		/// The selected elements, found by their names in the container (none where it is no element container).
		/// </summary>
		System.Collections.Generic.IReadOnlyList<ArcGIS.Desktop.Mapping.IElement> SelectedElementCollection =>
			System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(System.Linq.Enumerable.Select(SelectedElementNames ?? new string[0],
				name => (this as ArcGIS.Desktop.Mapping.IElementContainer)?.FindElement(name, true)), element => element != null));
		/// <summary>
		/// Makes the elements of the names the container's selection; syncViewer and syncTOC say whether the view and the contents
		/// follow at once, where the container can choose.
		/// </summary>
		void SelectElements(System.Collections.Generic.IEnumerable<string> names, bool syncViewer, bool syncTOC);
	}

	public interface IElementInternal
	{
		bool IsEditable { get; }
	}

	public interface IElementSelectionChangedInternal
	{
		View View { get; }
		IElementContainer Container { get;  }
	}
}
