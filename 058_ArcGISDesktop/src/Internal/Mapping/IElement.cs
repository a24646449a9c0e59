/*
 * Declares a named element with an editability flag, and an internal collection of such elements
 * that is populated from CIM element arrays and can be searched and edited by element name.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IElement
	{
		string Name { get; set; }
		bool IsEditable { get; }
	}

	#region Element Collection
	public interface IElementCollectionInternal
	{
		void Populate(CIMElement[] elements,
			IElementCollectionInternal host,
			IElementCollectionInternal hostParent, IElementContainerInternal container);
		ElementCollection Instance { get; }
		IElement[] Elements { get; }
		IElement[] FlattenedElements { get; }
		/// <summary>
		/// Both lookup and removal default recurse to true unless the caller passes false.
		/// </summary>
		IElement FindElement(string elementName, bool recurse = true);
		void RemoveElement(string elementName, bool recurse = true);
		void MoveElement(string elementName, int newIndex);
		/// <summary>
		/// The index defaults to -1 when the caller omits it.
		/// </summary>
		void InsertElement(IElement element, int index = -1);
		void ClearElements();
		void ForceNotification();
		void SetCacheDirty();
	}
	#endregion
}
