/*
 * Base class for method pages that show a preview and exchange parameters with the engine. The
 * constructor registers paramsRefresh for params-refresh messages, which passes the model element
 * to the subclass's OnParamsRefresh. Activate queues a params-refresh request followed by a
 * calculation. send_new_param queues a set-param and recalculates when the reply is empty.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using System.Xml.Linq;
using System.Resources;
using ArcGIS.Desktop.Framework;
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Threading;

namespace ArcGIS.Desktop.GAWizard
{
  abstract class WPageBaseInW : WPageBase
  {
    protected preview _preview_iw;
    protected bool _loading;
    protected abstract void OnParamsRefresh(XElement model_node);
    protected WPageBaseInW(string view_id = "InW")
    {
      // An empty view id gives a page without a preview; Activate and Dispose both allow for that
      // null.
      _preview_iw = string.IsNullOrEmpty(view_id)?null : new preview(3, view_id);
      _promis_map.Add("params-refresh", paramsRefresh);
    }
    /// <summary>
    /// Any failure during refresh is swallowed, leaving the page as it was; a throw after _loading is
    /// set leaves edits unsent.
    /// </summary>
    void paramsRefresh(XElement root)
    {
      try
      {
        var model_node = root.Element("model");
        if (null!=model_node)
        {
          OnParamsRefresh(model_node);
        }
      }
      catch
      {
      }
    }
    protected void send_new_param(params XElement[] param_xml)
    {
      ThreadPool.QueueUserWorkItem(_=>
      {
        // Runs on a thread-pool thread, so the caller returns at once; with no wizard both calls
        // do nothing. A non-empty reply skips the calculation.
        string result = _wizard?.Command(wizard_vm.make_command("set-param", null, param_xml));
        if (string.IsNullOrEmpty(result))
        {
          _wizard?.Command(wizard_vm.make_command("method-calculate"));
        }
      });
    }
    public override void Activate(WizardAPI.IGAWizard wizard)
    {
      base.Activate(wizard);
      _preview_iw?.Activate(wizard);
      if (null!=wizard)
      {
        ThreadPool.QueueUserWorkItem(_ =>
        {
          // Uses the wizard passed in, not the field; refresh and calculation run in that order on
          // one worker thread.
          wizard?.Command(wizard_vm.make_command("params-refresh", "params-refresh"));
          wizard?.Command(wizard_vm.make_command("method-calculate"));
        });
      }
    }
    public preview Preview
    {
      get
      {
        return _preview_iw;
      }
    }
    protected override void Dispose(bool p)
    {
      if (!_disposed)
      {
        base.Dispose(p);
        if (null != _preview_iw)
        {
          _preview_iw.Dispose();
        }
        _preview_iw = null;
      }
    }
    /// <summary>
    /// Read by the subclasses' static constructors to label their general separators.
    /// </summary>
    public static string general_section_label = ga_res.items["GENERAL_SECTION"].name;
  }
}
