/*
 * Exposes a TableDefinition's object-ID field name, field lookup and field list behind
 * ITableDefinition, calling Interop.ThrowOnWrongThread before each. Without a wrapped definition,
 * GetObjectIDField returns null and FindField returns -1.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Intelligence.Configuration.Proxy
{
	class TableDefinitionProxy : ITableDefinition
	{
		internal TableDefinition ProxyTarget { get; private set; }

		internal TableDefinitionProxy(TableDefinition tableDefinition)
		{
			ProxyTarget = tableDefinition;
		}
		public string GetObjectIDField()
		{
			Interop.ThrowOnWrongThread();
			return ProxyTarget?.GetObjectIDField();
		}

		public int FindField(string fieldName)
		{
			Interop.ThrowOnWrongThread();
			return ProxyTarget?.FindField(fieldName) ?? -1;
		}

		public IReadOnlyList<Field> GetFields()
		{
			Interop.ThrowOnWrongThread();
			return ProxyTarget.GetFields();
		}
	}
}
