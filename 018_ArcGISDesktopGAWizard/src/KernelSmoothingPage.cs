/*
 * Provides the kernel smoothing page. It keeps five kernel parameters in _all, all wired to one
 * change handler, but shows only the general label, the kernel function and the neighborhood until
 * the engine replies. Each change is sent as XML and clears _ready, so CanGo returns false.
 * OnParamsRefresh then rebuilds the shown list from the parameters named in the reply and checks
 * whether the bandwidth is still being optimized.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GAWizard
{
    internal sealed class KernelSmoothingPage : WPageBaseInW
    {
        public const string sID = "method:LI";
        
        private static separator _genaral = new separator("METHOD_LI")
        {
            Key = "-//-",  _name = general_section_label };
        public static readonly KeyValuePair<string, string>[] kernel_list = new[]{
                new KeyValuePair<string, string>("Exponential", ga_res.items["K_EXP"].name),
                new KeyValuePair<string, string>("Gaussian", ga_res.items["K_GAUS"].name),
                new KeyValuePair<string, string>("Quartic", ga_res.items["K_Q"].name),
                new KeyValuePair<string, string>("Epanechnikov", ga_res.items["K_PAN"].name),
                new KeyValuePair<string, string>("PolynomialOrder5", ga_res.items["K_POLY"].name),
                new KeyValuePair<string, string>("Constant", ga_res.items["K_CONST"].name),
                };
        private static readonly KeyValuePair<string, string>[] output_list = new[]{
                new KeyValuePair<string, string>("Prediction", ga_res.items["RTYPE_PREDICTION"].name),
                new KeyValuePair<string, string>("PredictionStandardError", ga_res.items["RTYPE_PREDICTION_SE"].name),
                };
        private static readonly KeyValuePair<string, string>[] polynomial_list = new[]{
                new KeyValuePair<string, string>("0", "0"),
                new KeyValuePair<string, string>("1", "1"),
                };

        static KernelSmoothingPage()
        {
            wizard_vm.load_rd("ArcGIS.Desktop.GAWizard;component/Pages/KernelSmoothing.xaml");
        }
        
        private Neighborhood _nb = new Neighborhood("Smooth-NOEllipse");
        private paramRes _kernel_function = new fixedList("LI_KERNEL_TYPE", kernel_list) { Key = "KernelType", Value="PolynomialOrder5" };
        private paramRes _output = new fixedList("LI_RES_TYPE", output_list) { Key = "ResultType", Value = output_list[0].Key };
        private paramRes _power = new fixedList("LI_POWER", polynomial_list) { Key = "Power" };
        private paramRes _ridge = new paramResNumeric<int>("LI_RIDGE") { Key = "Ridge", _min = 1, _max = 100 };
        /// <summary>
        /// The bandwidth must be greater than zero; zero itself is excluded.
        /// </summary>
        private paramRes _bandwidth = new param_optimize("LI_BANDWIDTH") { Key = "Bandwidth" , _min = 0, _min_include = false};

        /// <summary>
        /// Holds the parameters that may appear in the rebuilt list. Unlike _params, it never
        /// changes after construction.
        /// </summary>
        private List<paramBase> _all;
        private bool _ready;

        public KernelSmoothingPage() : base("InW")
        {
            WeakEventManager<Neighborhood, PropertyChangedEventArgs>.AddHandler(_nb, "PropertyChanged", Parameter_Changed);

            _all = new List<paramBase> { _kernel_function, _output, _power, _ridge, _bandwidth};
            _all.ForEach(it => WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(it, "PropertyChanged", Parameter_Changed));

            _params = new List<object> { _genaral, _kernel_function, _nb };
        }

        private void Parameter_Changed(object sender, PropertyChangedEventArgs e)
        {
            if (_loading) return;

            var p = sender as paramBase;
            switch (e.PropertyName)
            {
                case "Value":
                case "DisplayValue":
                case "auto_flag":
                    // Cleared before sending, so CanGo stays false until a reply without an error
                    // arrives.
                    _ready = false;
                    send_new_param(p.ToXML());
                    break;
            }
        }
        public bool CanGo() { return _ready; }
        protected override void OnParamsRefresh(XElement root)
        {
            // An error reply leaves the shown parameters as they were and keeps CanGo false.
            if (root.Element("err") != null)
            {
                _ready = false;
                return;
            }

            _loading = true;

            // The join keeps only the reply elements whose name matches a parameter key, in reply
            // order: enum elements first, then value elements. The query is deferred and runs
            // again at the _ready check.
            var ls = from e in root.Elements("enum").Concat(root.Elements("value"))
                     join p in _all on e.Attribute("name").Value equals p.Key
                     select new { p, e };

            // The result type is enabled only while the power is not "0".
            _output.IsEnabled = _power._value != "0";

            // The shown list is rebuilt each time, so a parameter left out of the reply disappears
            // from the page.
            _params = new List<object> { _genaral };
            _params.AddRange(ls.Select(it =>
            {
                it.p.setFromXML(it.e.Value);
                return (object)it.p;
            }));
            _params.Add(_nb);
            // SingleOrDefault passes null when the reply has no NeighbourSearch model, and it
            // throws if there are two.
            _nb.update(root.Elements("model").SingleOrDefault(it => it.Attribute("name").Value == "NeighbourSearch"), null);
            NotifyPropertyChanged("Params");

            // CanGo becomes true unless the bandwidth value is marked auto="true". If the reply
            // has no bandwidth element, the comparison is with null, and _ready is also true.
            _ready = ls.SingleOrDefault(it => it.p == _bandwidth)?.e.Attribute("auto")?.Value != "true";

            _loading = false;
        }
        public override string ID { get { return sID; } }
        public override string Title { get { return ga_res.items["METHOD_LI"].name; } }
    }
}
