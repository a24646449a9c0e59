/*
 * Builds the parameter page for local polynomial interpolation and keeps its parameter objects in
 * step with the engine's model XML. Parameter_Changed and advanced_Changed turn user edits into
 * set-param messages. OnParamsRefresh rebuilds the visible list from the model the engine returns,
 * with _loading set so those updates are not echoed back. Built with a flag, the page runs in
 * trend mode: powers are limited to 0–3 and locked, and the output type row is hidden; otherwise
 * powers 0–10 are offered.
 */
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using System.Xml.Linq;
using System.Windows.Threading;

namespace ArcGIS.Desktop.GAWizard
{
  internal sealed class LPIPage : WPageBaseInW
  {
    public const string sID = "method:LPI";
    static private separator _genaral;
    private param_button _optimize_param;
    #region lists
    readonly static KeyValuePair<string, string>[] output_list = new KeyValuePair<string, string>[] {
      new KeyValuePair<string,string>("Prediction",ga_res.items["RTYPE_PREDICTION"].name),
      new KeyValuePair<string,string>("PredictionStandardError",ga_res.items["RTYPE_PREDICTION_SE"].name),
      new KeyValuePair<string,string>("ConditionNumber",ga_res.items["RTYPE_CONDITIONNUMBER"].name)};
    /// <summary>
    /// Output choices without the condition number, used when simple settings are active with the
    /// slider at 0.
    /// </summary>
    readonly static KeyValuePair<string, string>[] output_list2 = new KeyValuePair<string, string>[] {
      output_list[0], output_list[1]};
    readonly static KeyValuePair<string, string>[] polynomial_list = new KeyValuePair<string, string>[] {
      new KeyValuePair<string,string>("0","0"),
      new KeyValuePair<string,string>("1","1"),
      new KeyValuePair<string,string>("2","2"),
      new KeyValuePair<string,string>("3","3")};
    readonly static KeyValuePair<string, string>[] full_polynomial_list = new KeyValuePair<string, string>[] {
      new KeyValuePair<string,string>("0","0"),
      new KeyValuePair<string,string>("1","1"),
      new KeyValuePair<string,string>("2","2"),
      new KeyValuePair<string,string>("3","3"),
      new KeyValuePair<string,string>("4","4"),
      new KeyValuePair<string,string>("5","5"),
      new KeyValuePair<string,string>("6","6"),
      new KeyValuePair<string,string>("7","7"),
      new KeyValuePair<string,string>("8","8"),
      new KeyValuePair<string,string>("9","9"),
      new KeyValuePair<string,string>("10","10")
    };
    #endregion
    static LPIPage()
    {
      // Static, so one separator is shared by every LPI page, and the resource dictionary loads
      // once per type.
      _genaral = new separator("METHOD_LPI") { Key = "-//-", _name = WPageBaseInW.general_section_label };
      wizard_vm.load_rd("ArcGIS.Desktop.GAWizard;component/Pages/LPI.xaml");
    }
    fixedList2 _output_type = new fixedList2("LPI_RES_TYPE", output_list) { Key = "ResultType", Value = output_list[0].Key };
    paramRes _polynomial;
    paramRes _kernel_function = new fixedList("LPI_KERNEL_TYPE", KernelSmoothingPage.kernel_list) { Key = "KernelType", Value = KernelSmoothingPage.kernel_list[0].Key };
    simple_param _simple_settings = new simple_param();
    /// <summary>
    /// Slider value captured when advanced mode is switched on; it is sent as the simple_settings
    /// attribute of each advance message.
    /// </summary>
    int _simple_settingsV;
    advanced_param _advance = new advanced_param();
    Neighborhood _nb = new Neighborhood(null);
    goodness_fit_param _goodness =new goodness_fit_param();
    paramRes _bandwith = new param_optimize("LPI_BANDWIDTH") { IsEnabled = false, Key = "Weight", _min = 0, _min_include = false };
    true_false_param _use_scnt = new true_false_param("LPI_USE_SCN", false) { Key = "USE-SCNT" };
    paramRes _scnt = new scntreshold();
    List<paramBase> _all;
    bool _as_trend;
    public LPIPage(bool a) : base("InW")
    {
      construct(true);
    }
    public LPIPage() : base("InW")
    {
      construct(false);
    }
    void construct(bool trend)
    {
      _as_trend = trend;
      _polynomial = new fixedList("LPI_POWER", _as_trend ? polynomial_list : full_polynomial_list) { Key = "Power", Value = "1", AllowEdit = true };
      _optimize_param = new param_button("LPI_OPTIMIZE", new RelayCommand(onOptimize, false)) { Key = "optimize-global" };
      _optimize_param.BtnInfo = ga_res.items["LPI_OPTIMIZE_TT"].name;
      // Goodness-of-fit values arrive in their own message, not through the model refresh, so
      // _goodness is not in _all.
      _promis_map.Add("GoodnessOfFit", (xml) => _goodness.setFromXML(xml));
      if (trend)
      {
        _polynomial.IsEnabled = false;
      }
      // _all holds the parameters matched by engine key in OnParamsRefresh; its order sets their
      // order on the page.
      _all = new List<paramBase> { _simple_settings, _polynomial, _kernel_function, _output_type, _bandwith, _use_scnt, _scnt };
      _all.ForEach(it => WeakEventManager<paramBase, System.ComponentModel.PropertyChangedEventArgs>.AddHandler(it, "PropertyChanged", Parameter_Changed));
      WeakEventManager<paramBase, System.ComponentModel.PropertyChangedEventArgs>.AddHandler(_advance, "PropertyChanged", advanced_Changed);
      WeakEventManager<Neighborhood, System.ComponentModel.PropertyChangedEventArgs>.AddHandler(_nb, "PropertyChanged", Parameter_Changed);
      _params = new List<object> { _genaral, _optimize_param,  _simple_settings, _kernel_function, _output_type };
    }
    void advanced_Changed(object sender, PropertyChangedEventArgs e)
    {
      if (_loading)
        return;
      if (e.PropertyName == "Value")
      {
        if (_advance.Value == "true")
        {
          // Example: with the slider at 2, turning advanced on sends simple_settings=2 with true.
          // Turning it off later sends the same 2 with false, because the value is captured only
          // on the switch to true.
          _simple_settingsV = _simple_settings.ValueT;
        }
        send_new_param(new XElement("param", new XAttribute("name", "advance"), new XAttribute("simple_settings", _simple_settingsV), _advance.Value));
      }
    }
    /// <summary>
    /// Every user edit is pushed to the engine; changes made during a refresh are ignored through
    /// _loading.
    /// </summary>
    void Parameter_Changed(object sender, PropertyChangedEventArgs e)
    {
      if (_loading)
        return;
      paramBase param_base = sender as paramBase;
      switch (e.PropertyName)
      {
        case "Value":
        case "DisplayValue":
        case "auto_flag":
          send_new_param(param_base.ToXML());
          break;
      }
    }
    void onOptimize()
    {
      send_new_param(_optimize_param.ToXML());
    }
    /// <summary>
    /// Rebuilds the visible list from the engine model. _loading stays true throughout so that setting
    /// values here sends nothing back.
    /// </summary>
    protected override void OnParamsRefresh(XElement root)
    {
      _loading = true;
      // Inner join: a parameter whose key has no enum or value element in the model is left off
      // the page, and results follow the order of _all. The query is deferred and runs again at
      // ToDictionary below.
      var query = from p in _all
                  join xml in root.Elements("enum").Concat(root.Elements("value")) on p.Key equals xml.Attribute("name").Value
                  select new ParamElement<paramBase, XElement>(p, xml);
      _params = new List<object> { _genaral, _optimize_param };
      _params.AddRange(query.Select(it => { it.Param.setFromXML(it.Element.Value); return (object)it.Param; }));
      if (_params.IndexOf(_kernel_function) < 0)
      {
        // The kernel function stays listed even when the model lacks it, with its earlier value.
        // It is then placed just ahead of the power row.
        _params.Insert(_params.IndexOf(_polynomial), _kernel_function);
      }
      // A slider value of -1 ends the refresh early: the value is cleared, and the advanced
      // switch, neighborhood and goodness rows are not added.
      if (_simple_settings.ValueT == -1)
      {
        _simple_settings.clenV();
        NotifyPropertyChanged("Params");
        _loading = false;
        return;
      }
      var xtable = query.ToDictionary(it => it.Param.Key, it => it.Element);
      // Advanced mode is signalled by the engine disabling the simple-settings element.
      bool advanced = !(bool)xtable[_simple_settings.Key].Attribute("enable");
      // Example: enable true and slider 0 give output_result true, so two output types, no
      // neighborhood row, and the preview's weights dropped. Slider 2 gives all three types, with
      // the output row enabled only when the threshold element is present and enabled.
      bool output_result = !advanced && _simple_settings.ValueT == 0;
      _advance.Value = advanced ? "true" : "false";
      // Inserted before the trend-mode removal below, so in trend mode it takes the output row's
      // place.
      _params.Insert(_params.IndexOf(_output_type) + 1, _advance);
      _output_type.set_list(output_result ? output_list2 : output_list);
      _output_type.IsEnabled = output_result || (xtable.ContainsKey(_scnt.Key) && (bool)xtable[_scnt.Key].Attribute("enable"));
      if (_as_trend)
      {
        _params.Remove(_output_type);
      }
      _bandwith.IsEnabled = advanced;
      _use_scnt.IsEnabled = advanced;
      if (advanced)
      {
        _params.Remove(_simple_settings);
      }
      if (xtable.ContainsKey(_scnt.Key))
      {
        // The threshold checkbox mirrors the threshold element's enable attribute; when it is
        // false, the threshold row is hidden.
        _use_scnt.Value = xtable[_scnt.Key].Attribute("enable").Value;
        if (_use_scnt.Value == "false")
        {
          _params.Remove(_scnt);
        }
        else
        {
          _scnt.IsEnabled = true;
        }
        _params.Insert(_params.IndexOf(_bandwith) + 1, _use_scnt);
      }
      _nb.setEnabled(advanced);
      if (!output_result)
      {
        // SingleOrDefault gives null when no NeighbourSearch model exists and throws if there are
        // several.
        _nb.update(root.Elements("model").SingleOrDefault(it => it.Attribute("name").Value == "NeighbourSearch"));
        _params.Add(_nb);
      }
      else
      {
        _preview_iw.drop_weights();
      }
      _params.Add(_goodness);
      NotifyPropertyChanged("Params");
      _loading = false;
    }
    public override string ID
    {
      get { return sID; }
    }
    public override string Title
    {
      get
      {
        return ga_res.items["METHOD_LPI"].name;
      }
    }
    internal sealed class fixedList2 : fixedList
    {
      public fixedList2(string res_key, IEnumerable<KeyValuePair<string, string>> items) : base(res_key, items)
      {
      }
      public void set_list(IEnumerable<KeyValuePair<string, string>> items)
      {
        // Reference comparison: passing the same static array again raises no Items change.
        if (_items == items)
        {
          return;
        }
        _items = items;
        NotifyPropertyChanged("Items");
      }
    }
    internal sealed class scntreshold : param_optimize
    {
      public scntreshold() : base("LPI_SCNTRESHOLD")
      {
        IsEnabled = false;
        Key = "SpatialConditionNumberThreshold";
        // Threshold range is 1.01 to 10000; it stays disabled until a refresh finds it in use.
        _min = 1.01;
        _max = 10000;
      }
    }
    internal sealed class advanced_param : true_false_param
    {
      public advanced_param() : base("LPI_ADVANCED", false)
      {
      }
    }
    internal sealed class goodness_fit_param : paramResNumeric<double>
    {
      public goodness_fit_param():base("LPI_GOODNESS_FIT")
      {
        IsEnabled = false;
      }
    }
    internal sealed class simple_param : paramResNumeric<int>
    {
      public simple_param() : base("LPI_SLIDER")
      {
        Key = "SimpleSettings";
      }
      internal void clenV()
      {
        // Called while _loading is true, so the raised Value change is not sent to the engine.
        _value = null;
        NotifyPropertyChanged("Value");
      }
    }
  }
}
