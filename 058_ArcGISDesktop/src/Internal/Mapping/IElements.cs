using System;

using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Interface for IElements that have an URI.
	/// </summary>
	public interface IElements
	{
		/// <summary>
		/// A unique URI for constructing the Map
		/// </summary>
		string URI
		{
			get;
		}

		/// <summary>
		/// Id of the unit in which to measure.
		/// </summary>
		int UnitID
		{
			get;
		}

		/// <summary>
		/// Extent of the entire element collection
		/// </summary>
		WKSEnvelope Extent
		{
			get;
		}

		/// <summary>
		/// Called to find the IElement with the specified name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		IElement FindElement(string name);

		/// <summary>
		/// Selects elements in the map (the names of which are included in the String array sent in)
		/// </summary>
		/// <param name="names"></param>
		void SelectElements(string[] names);

		/// <summary>
		/// Names of elements currently selected HIGHLY RECOMMENDED to send back a copy of the array so the calling
		/// client can't mess with your selection info directly.
		/// </summary>
		string[] SelectedElements
		{
			// Returns names, not elements; pass them to FindElement to resolve each one.
			get;
		}

		/// <summary>
		/// The single-element form of the selection; the shown code does not define its value when
		/// zero or several elements are selected.
		/// </summary>
		IElement SelectedElement
		{
			get;
		}

		/// <summary>
		/// Used to store Undo/Redo operations for this document.
		/// </summary>
		OperationManager OperationManager
		{
			get;
		}
	}
}
