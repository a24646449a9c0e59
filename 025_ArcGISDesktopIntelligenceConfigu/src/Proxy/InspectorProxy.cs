/*
 * Adapts an ArcGIS Inspector to IInspector. It offers attribute values by position or by field
 * name, attribute lookup by predicate, and loading of features by object ID. Positional access
 * walks the inspector's attributes with LINQ. Name access and loading forward directly, and
 * loading unwraps the IMapMember to its MapMember.
 */
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Attribute = ArcGIS.Desktop.Editing.Attributes.Attribute;

namespace ArcGIS.Desktop.Intelligence.Configuration.Proxy
{
	class InspectorProxy : IInspector
	{
		public Inspector ProxyTarget { get; }

		internal InspectorProxy(Inspector inspector)
		{
			ProxyTarget = inspector;
		}

		public object this[int index]
		{
			// ElementAtOrDefault gives null for a negative or too-large index, and null fails the
			// pattern. Both the getter and the setter then raise KeyNotFoundException rather than
			// an index error.
			get => (System.Linq.Enumerable.ElementAtOrDefault(ProxyTarget, index) is Attribute att) ? att.CurrentValue : throw new KeyNotFoundException();
			set
			{
				if (!(System.Linq.Enumerable.ElementAtOrDefault(ProxyTarget, index) is Attribute att))
				{
					throw new KeyNotFoundException();
				}

				att.SetValue(value);
			}
		}

		object IInspector.this[string fieldName] { get => ProxyTarget[fieldName]; set => ProxyTarget[fieldName] = value; }

		public Attribute FirstOrDefault(Func<Attribute, bool> p)
		{
			return System.Linq.Enumerable.FirstOrDefault(ProxyTarget, p);
		}

		public Task LoadAsync(IMapMember mapMember, IEnumerable<long> oidSet)
		{
			return ProxyTarget.LoadAsync(mapMember.MapMember, oidSet);
		}

		public Task LoadAsync(IMapMember mapMember, long oid)
		{
			return ProxyTarget.LoadAsync(mapMember.MapMember, oid);
		}
	}
}
