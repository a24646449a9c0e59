/*
 * Base class for wizard pages. Activate stores the wizard, and HandleCommandComplete looks up a
 * command id in _promis_map and passes the result's root element to the matching handler.
 * make_resource_cmd builds a "set-resources" command from resource keys or ready-made XML nodes.
 * Dispose clears the wizard and the map, and afterwards HandleCommandComplete always returns
 * false.
 */
using WizardAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GAWizard
{
  internal abstract class WPageBase : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase, IDisposable
  {
    protected WizardAPI.IGAWizard _wizard;
    protected List<object> _params;
    protected bool _disposed = false;

    public abstract string ID { get; }
    public abstract string Title { get; }

    public virtual void Activate(WizardAPI.IGAWizard wizard)
    {
      _wizard = wizard;
    }

    /// <summary>
    /// Returns true only when a handler exists for id and runs without throwing. Any exception from
    /// the handler is swallowed and reported as false.
    /// </summary>
    public virtual bool HandleCommandComplete(string id, XElement root)
    {
      // Checked first because Dispose sets _promis_map to null, so the lookup below would fail
      // after disposal.
      if (_disposed)
        return false;
      Action<XElement> action;
      if (_promis_map.TryGetValue(id, out action))
      {
        try
        {
          action(root);
        }
        catch 
        {
          return false;
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// An XObject argument is passed through unchanged. Any other argument is cast to string and
    /// used as a resource key, so another type throws InvalidCastException.
    /// </summary>
    public static string make_resource_cmd(params object[] keys)
    {
      return
        wizard_vm.make_command(
          "set-resources",
          args: null,
          nodes: keys.Select(it =>
          {
            if (it is XObject)
              return it;

            string key = (string)it;
            XElement src = ga_res.items[key]?.node;
            if (src != null)
            {
              // The copy constructor deep-copies the element, so setting the key attribute leaves
              // the stored resource node unchanged.
              XElement node = new XElement(src);
              node.SetAttributeValue("key", key);
              return node;
            }
            // A key that yields no node becomes an empty string in the node list rather than being
            // dropped.
            return string.Empty;
          }).ToArray()
        );
    }

    protected Dictionary<string, Action<XElement>> _promis_map = new Dictionary<string, Action<XElement>>();

    public IEnumerable<object> Params => _params;
    #region IDisposable
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool p)
    {
      if (_disposed == false)
      {
        // Setting the flag first makes repeated Dispose calls no-ops.
        _disposed = true;
        _wizard = null;
        _promis_map = null;
      }
    }
    #endregion
  }
}
