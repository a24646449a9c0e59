using System.Collections.Generic;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Interface definition for IEqualityComparer
	/// ProjectVM has type IEqualityComparer and we couldn't make it a IProjectItem.
	/// </summary>
	internal interface IProjectTypeIDAttribute
	{
		/// <summary>
		/// The array's elements stay writable to callers even though the property is get-only.
		/// </summary>
		string[] TypeIDs { get; }
	}
}
