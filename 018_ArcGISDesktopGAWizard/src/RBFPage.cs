/*
 * Builds the parameter page for radial basis functions, with a kernel type, a kernel parameter and
 * a neighborhood. Parameter_Changed sends each edit. A kernel type change also restores the kernel
 * parameter remembered for that type, or switches it to automatic, and sends both in one
 * set-param. OnParamsRefresh reads the model back and records each non-automatic kernel parameter
 * per kernel type in _kernel_val_saved.
 */
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Xml.Linq;
using System.Windows.Markup;

namespace ArcGIS.Desktop.GAWizard
{
  sealed class RBFPage : WPageBaseInW
  {
    public const string sID = "method:RBF";
    /// <summary>
    /// Engine keys paired with display names; CRS is the default chosen in _kernel_type.
    /// </summary>
    static KeyValuePair<string, string>[] kernel_list = new KeyValuePair<string, string>[] {
      new KeyValuePair<string,string>("CRS", ga_res.items["KERNELF_CRS"].name),
      new KeyValuePair<string,string>("TensionSpline", ga_res.items["KERNELF_TENSIONSPLINE"].name),
      new KeyValuePair<string,string>("Multiquadric", ga_res.items["KERNELF_MULTIQUADRIC"].name),
      new KeyValuePair<string,string>("InverseMultiquadric", ga_res.items["KERNELF_INVMULTIQUADRIC"].name),
      new KeyValuePair<string,string>("ThinPlate", ga_res.items["KERNELF_THINPLATE"].name)};
    static separator _genaral;
    static RBFPage()
    {
      _genaral = new separator("METHOD_RBF") { Key = "-//-", _name = WPageBaseInW.general_section_label };
      wizard_vm.load_rd("ArcGIS.Desktop.GAWizard;component/Pages/RBF.xaml");
    }
    paramRes _kernel_type = new fixedList("RBF_KERNEL_TYPE", kernel_list) { Key = "KernelType", Value = "CRS" };
    param_optimize _kernel_val = new param_optimize("RBF_KERNEL_PARAM") { Key = "KernelParameter" };
    /// <summary>
    /// The neighborhood is shown but disabled; its search type is enabled only for the inverse
    /// multiquadric kernel.
    /// </summary>
    Neighborhood _nb = new Neighborhood(null) { IsEnabled = false };
    Dictionary<string, string> _kernel_val_saved = new Dictionary<string, string>();
    public RBFPage() : base("InW")
    {
      WeakEventManager<paramBase, System.ComponentModel.PropertyChangedEventArgs>.AddHandler(_kernel_type, "PropertyChanged", Parameter_Changed);
      WeakEventManager<paramBase, System.ComponentModel.PropertyChangedEventArgs>.AddHandler(_kernel_val, "PropertyChanged", Parameter_Changed);
      _nb.NSType.IsEnabled = false;
      WeakEventManager<paramBase, System.ComponentModel.PropertyChangedEventArgs>.AddHandler(_nb, "PropertyChanged", Parameter_Changed);
      _params = new List<object> {
        _genaral, //0 - genaral,
        _kernel_type,_kernel_val,_nb };
    }
    void Parameter_Changed(object sender, PropertyChangedEventArgs e)
    {
      if (_loading)
        return;
      paramBase param_base = sender as paramBase;
      switch (e.PropertyName)
      {
        case "Value":
        case "auto_flag":
        case "DisplayValue":
          if (param_base==_kernel_type)
          {
            // _loading suppresses the kernel parameter's own change event, so it goes out together
            // with the kernel type rather than separately.
            _loading = true;
            string val;
            XElement kernel_val_xml = null;
            // _kernel_type.Value already holds the newly chosen type. Example: once TensionSpline
            // with 0.5 has been refreshed, moving to CRS with nothing saved sets auto, and
            // returning to TensionSpline restores 0.5.
            if (_kernel_val_saved.TryGetValue(_kernel_type.Value, out val))
            {
              _kernel_val.Value = val;
            }
            else
            {
              _kernel_val.auto_flag = true;
            }
            kernel_val_xml = _kernel_val.ToXML();
            _loading = false;
            send_new_param(param_base.ToXML(), kernel_val_xml);
          }
          else
            send_new_param(param_base.ToXML());
          break;
      }
    }
    /// <summary>
    /// Single throws when an element is missing or repeated; the base class catches it, leaving
    /// _loading true.
    /// </summary>
    protected override void OnParamsRefresh(XElement root)
    {
      _loading = true;
      _kernel_type.setFromXML(root.Elements("enum").Single(it => it.Attribute("name").Value == _kernel_type.Key).Value);
      var el = root.Elements("value").Single(it => it.Attribute("name").Value == _kernel_val.Key);
      _kernel_val.setFromXML(el);
      //remember the user's KernelParameter for this kernel type
      if (!(bool)el.Attribute("auto"))
      {
        // Keyed by the kernel type read at the start of this refresh.
        _kernel_val_saved[_kernel_type.Value] = _kernel_val.Value;
      }
      _nb.NSType.IsEnabled = _kernel_type.Value == "InverseMultiquadric";
      _nb.update(root.Elements("model").Single(it => it.Attribute("name").Value == "NeighbourSearch"));
      _loading = false;
    }
    public override string ID
    {
      get
      {
        return sID;
      }
    }
    public override string Title
    {
      get
      {
        return ga_res.items["METHOD_RBF"].name;
      }
    }
  }
}
