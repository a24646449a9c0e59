/*
 * Exposes an ArcGIS Pro Inspector through IInspector: the integer indexer reads and writes
 * attribute values, the string indexer and FirstOrDefault pass straight through, and LoadAsync
 * unwraps the IMapMember to its MapMember before loading.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;
using ArcGIS.Desktop.Editing.Attributes;
using System.Collections.Generic;
using System.Linq;
using Attribute = ArcGIS.Desktop.Editing.Attributes.Attribute;

namespace ArcGIS.Desktop.Intelligence.Proxy
{
  internal class InspectorProxy : IInspector
  {
    public Inspector ProxyTarget { get; }

    internal InspectorProxy(Inspector inspector)
    {
      ProxyTarget = inspector;
    }

    public object this[int index]
    {
      // Only entries that are Attribute objects yield a value; anything else, including null,
      // raises KeyNotFoundException, and the setter keeps the same rule.
      get => ProxyTarget[index] is Attribute attr ? attr.CurrentValue : throw new KeyNotFoundException();
      set
      {
        if (ProxyTarget[index] is Attribute attr)
          attr.SetValue(value);
        else
          throw new KeyNotFoundException();
      }
    }

    /// <summary>
    /// Explicit implementation, so this indexer is reachable only through an IInspector reference.
    /// </summary>
    object IInspector.this[string fieldName]
    {
      get => ProxyTarget[fieldName];
      set => ProxyTarget[fieldName] = value;
    }

    public Attribute FirstOrDefault(Func<Attribute, bool> p)
    {
      return ProxyTarget.FirstOrDefault(p);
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
