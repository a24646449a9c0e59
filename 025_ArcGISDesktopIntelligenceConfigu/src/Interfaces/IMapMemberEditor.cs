using System.Threading.Tasks;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces
{
	/// <summary>
	/// Sets map member field values and gives default field values.
	/// </summary>
	internal interface IMapMemberEditor
	{
		/// <summary>
		/// Prepare and execute a call to IEditOperation.SetMapMemberFieldValue.
		/// Compatibility function to match M3WorkBase.SetMapMemberFieldValue().
		/// If you're porting code to M4, use IEditOperation.SetMapMemberFieldValue() directly.
		/// </summary>
		Task<bool> SetMapMemberFieldValue(IEditOperation editOperation, IInspector inspector, IMapMember mapMember, string fieldName, object value, long oid);

		/// <summary>
		/// Gives the default value for the named field, with value as the input it is based on.
		/// </summary>
		object GetDefaultValue(IInspector inspector, string fieldName, object value);
	}
}
