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
