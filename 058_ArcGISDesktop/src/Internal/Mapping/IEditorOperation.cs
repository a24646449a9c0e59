/*
 * Edit operation that collects creates, modifies and deletes on map members, each given as
 * field-name-to-value dictionaries or object ids, and runs them with ExecuteAsync, whose tuple
 * holds a success flag and a selection set.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IEditorOperation
	{
		void Create(MapMember mapMember, Dictionary<string, object> values);

		void Modify(MapMember mapMember, long oid, Dictionary<string, object> values);

		void Delete(MapMember mapMember, long oid);

		/// <summary>
		/// Both flags default to true, and those defaults are compiled into callers, so changing
		/// them requires callers to be rebuilt.
		/// </summary>
		Task<Tuple<bool, SelectionSetInternal>> ExecuteAsync(bool selectNewFeatures = true, bool selectModifiedFeatures = true);

		string ErrorMessage
		{
			get;
		}

	}
}
