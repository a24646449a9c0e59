using ArcGIS.Desktop.Editing.Attributes;
using System.Collections.Generic;
using System.Threading.Tasks;
using Attribute = ArcGIS.Desktop.Editing.Attributes.Attribute;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces
{
	/// <summary>
	/// Wraps an attribute inspector; ProxyTarget is the inspector underneath.
	/// </summary>
	internal interface IInspector
	{
		ArcGIS.Desktop.Editing.Attributes.Inspector ProxyTarget { get; }

		/// <summary>
		/// When getting, fields in the inspector are addressed by field index, the same as a CoreObjects.Row.GetRow()
		/// When setting, you should still use coreHost.SetMapMemberFieldValue() if your new value might not be correctly validated by
		/// the core Host.
		/// Adapted from M3ItemEditHelper.IItemEditHelper's Item(int index) property.
		/// Calling the Set on this property will cause an unprocessed IEditableRow to be stored inside this object. It might lead to memory issues, so you should not overuse this compatibility property, only to set unmigrated values.
		/// </summary>
		/// <param name="index">A field index, described by CoreObjects.IRow.GetFields()</param>
		object this[int index] { get; set; }

		/// <summary>
		/// When getting, fields in the inspector are addressed by field name, the same as a CoreObjects.Row.GetRow()
		/// When setting, you should still use coreHost.SetMapMemberFieldValue() if your new value might not be correctly validated by
		/// the core Host.
		/// Adapted from M3ItemEditHelper.IItemEditHelper's Item(String name) property.
		/// Calling the Set on this property will cause an unprocessed IEditableRow to be stored inside this object. It might lead to memory issues, so you should not overuse this compatibility property, only to set unmigrated values.
		/// </summary>
		/// <param name="fieldName">A field name, described by CoreObjects.IRow.GetFields()</param>
		object this[string fieldName] { get; set; }

		/// <summary>
		/// Find the first occurrance of an Attribute that satisfies the co
		/// nditions
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		Attribute FirstOrDefault(System.Func<Attribute, bool> p);

		/// <summary>
		/// This can be used to write single object Load code.
		/// Load a table that is a proper descendant of M3's table classes, as long as exactly one object is supplied in the oidSet.
		/// Directly calls this.Load(item, objectIDFieldName) with the objectIDField fetched via mapItem.GetTableDefinition().GetObjectIDField()
		/// </summary>
		/// <param name="oidSet"></param>
		Task LoadAsync(IMapMember mapMember, IEnumerable<long> oidSet);

		/// <summary>
		/// This can be used to write single object Load code.
		/// Load a table that is a proper descendant of M3's table classes.
		/// Directly calls this.Load(mapItem, oid, objectIDFieldName) with the objectIDField fetched via mapItem.GetTableDefinition().GetObjectIDField()
		/// </summary>
		Task LoadAsync(IMapMember mapMember, long oid);
	}
}
