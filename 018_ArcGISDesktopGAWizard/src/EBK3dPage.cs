/*
 * Configures the three-dimensional empirical Bayesian kriging page on top of EBKPageBase. A static
 * constructor builds the option lists, and init() creates the page's parameters and adds an
 * elevation slider to the preview. Activate asks the engine, on a thread-pool thread, for
 * "is-me-dataset" and "elevation-minmax". A "true" answer disables the transformation choice and
 * hides the trend order for the Linear, Power and ThinPlateSpline models, and OnParamsRefresh
 * applies this again after every refresh. Moving the elevation slider sends an "elevation-set"
 * command from a worker thread.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Xml.Linq;
using System.Xml.XPath;
using WizardAPI;


namespace ArcGIS.Desktop.GAWizard
{
    internal sealed class EBK3dPage : EBKPageBase
    {
        public const string sID = "method:EmpiricalBayesianKriging3D";
        
        /// <summary>
        /// Each list pairs the key sent to the engine with the display name looked up in ga_res.
        /// </summary>
        private static KeyValuePair<string, string>[] transformation_list_3d;
        private static KeyValuePair<string, string>[] semivariogram_list;
        private static KeyValuePair<string, string>[] semivariogram_list2;
        private static KeyValuePair<string, string>[] trend_list;

        static EBK3dPage()
        {
            transformation_list_3d = new[]{
                new KeyValuePair<string, string>("EBKTransformation_None", ga_res.items["EBK_TRANSFORMATION_NONE"].name),
                new KeyValuePair<string, string>("EBKTransformation_Empirical", ga_res.items["EBK_TRANSFORMATION_EMPIRICAL"].name),
                new KeyValuePair<string, string>("EBKTransformation_LogEmpirical", ga_res.items["EBK_TRANSFORMATION_LOGEMPIRICAL"].name),
            };
            semivariogram_list = new[]{
                new KeyValuePair<string, string>("EBKSemivariogramModel_Linear", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_LINEAR"].name),
                new KeyValuePair<string, string>("EBKSemivariogramModel_Power", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_POWER"].name),
                new KeyValuePair<string, string>("EBKSemivariogramModel_ThinPlateSpline", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_THIN_PLATE_SPLINE"].name),
                new KeyValuePair<string, string>("EBKSemivariogramModel_Exponential", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_EXPONENTIAL"].name),
                new KeyValuePair<string, string>("EBKSemivariogramModel_Whittle", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_WHITTLE"].name),
                new KeyValuePair<string, string>("EBKSemivariogramModel_Bessel", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_BESSEL"].name),
            };
            trend_list = new[]{
                new KeyValuePair<string, string>("Const", ga_res.items["KRIGING_TREND_NONE"].name),
                new KeyValuePair<string, string>("First", ga_res.items["KRIGING_TREND_FIRST"].name),
            };
            wizard_vm.load_rd("ArcGIS.Desktop.GAWizard;component/Pages/EBK.xaml");
            // Holds only the last three models (Exponential, Whittle and Bessel), so it has to be
            // built after semivariogram_list and depends on that list's order.
            semivariogram_list2 = new[]{
                semivariogram_list[3],
                semivariogram_list[4],
                semivariogram_list[5],
            };
        }

        private fixedList _trends;
        private bool _is_me_dataset;

        /// <summary>
        /// The accepted range runs from 0.01 to 1,000,000, with both ends included.
        /// </summary>
        private param_optimize _elev_inflation_factor = new param_optimize("EBK_ELEV_INFLATION_FACTOR") {
            Key = "ElevationInflationFactor",
            Value="0",
            _min = 0.01, _min_include=true,
            _max=1000000, _max_include=true,
        };
        private elevation_slider_ctrl _elevation_ctrl = new elevation_slider_ctrl();

        public EBK3dPage()
        {
            // Set before init(), so the flag is already in place when init() and base.init() run.
            _noPolygons = true;
            init();
        }
        protected override void init()
        {
            _preview_iw.add_elevation(_elevation_ctrl);
            WeakEventManager<paramRes, PropertyChangedEventArgs>.AddHandler(_elevation_ctrl, "PropertyChanged", elevation_Changed);

            _genaral = new separator("METHOD_EBK_3D") { Key = "-//-", _name = general_section_label };
            _overlap = new paramResNumeric<double>("EBK_QUALITY_3D") { Key = "Overlapping", Value = "1", _min = 1, _max = 5 };
            _nb = new Neighborhood(new[] { "Standard3D" });
            _trends = new fixedList("KRIGING_TREND_ORDER", trend_list) { Key = "TrendType", Value = trend_list[0].Key };
            _transformation_type = new fixedList("EBKPR_TRANSFORMATION_TYPE", transformation_list_3d) { Key = "TransformationType", Value = transformation_list_3d[0].Key };
            // The semivariogram choice carries two lists, and OnParamsRefresh picks one through
            // switch_list. The starting value, Power, appears only in _list1.
            _semivariogram_type = new fixedList2("EBKPR_SEMIVARIOGRAMMODEL_TYPE") { Key = "SemivariogramModelType"};
            _semivariogram_type._list1 = semivariogram_list;
            _semivariogram_type._list2 = semivariogram_list2;
            _semivariogram_type.Value = "EBKSemivariogramModel_Power";
            _semivariogram_type._valueX = "EBKSemivariogramModel_Exponential";

            _all.Add(_trends);
            _all.Add(_elev_inflation_factor);

            base.init();
            // Removing and re-adding moves both entries to the end of _all, after anything
            // base.init() appended. Remove drops only the first occurrence of each.
            _all.Remove(_trends);
            _all.Remove(_elev_inflation_factor);
            _all.Add(_trends);
            _all.Add(_elev_inflation_factor);
        }
        public override void Activate(IGAWizard wizard)
        {
            base.Activate(wizard);
            // The engine is queried off the UI thread, so the synchronous Command calls don't hold
            // it up. The calls go through _wizard, not through the argument.
            if (wizard != null)
                ThreadPool.QueueUserWorkItem(_ =>
                  {
                      var s = _wizard?.Command(wizard_vm.make_command("is-me-dataset"));
                      if (s == "true")
                      {
                          // Page state and the Params list are changed on the UI thread.
                          // Dispatcher.Invoke is synchronous, so this block finishes before the
                          // elevation query below starts.
                          Application.Current.Dispatcher.Invoke(() =>
                          {
                              _is_me_dataset = true;
                              _transformation_type.IsEnabled = false;
                              // Only these three models drop the trend order. With Exponential,
                              // Whittle or Bessel it stays listed.
                              switch (_semivariogram_type.Value)
                              {
                                  case "EBKSemivariogramModel_Linear":
                                  case "EBKSemivariogramModel_Power":
                                  case "EBKSemivariogramModel_ThinPlateSpline":
                                      _params.Remove(_trends);
                                      NotifyPropertyChanged("Params");
                                      break;
                              }
                          });
                      }

                      s = _wizard?.Command(wizard_vm.make_command("elevation-minmax"));
                      // Skipped once the page is disposed, or when the engine returns null or an
                      // empty string.
                      if (!_disposed && !string.IsNullOrEmpty(s))
                      {
                          _elevation_ctrl.setFromText(s);
                      }
                  });
        }
        protected override void OnParamsRefresh(XElement root)
        {
            base.OnParamsRefresh(root);
            _loading = true;
            // switch_list gets false only while the transformation is the first 3D entry,
            // EBKTransformation_None. Empirical or LogEmpirical passes true.
            _semivariogram_type.switch_list(_transformation_type._value != transformation_list_3d[0].Key);
            // Activate applies the same removal once. Repeating it here keeps the trend order
            // hidden after each refresh while _is_me_dataset is set.
            if (_is_me_dataset)
            {
                switch (_semivariogram_type.Value)
                {
                    case "EBKSemivariogramModel_Linear":
                    case "EBKSemivariogramModel_Power":
                    case "EBKSemivariogramModel_ThinPlateSpline":
                        _params.Remove(_trends);
                        break;
                }
            }

            _loading = false;
            // One notification covers both the list switch and any removal made above.
            NotifyPropertyChanged("Params");
        }
        public paramBase ElevationCtrl { get { return _elevation_ctrl; } }
        void elevation_Changed(object sender, PropertyChangedEventArgs e)
        {
            // Only Value changes are forwarded. The command runs on a thread-pool thread and its
            // result is discarded.
            if (e.PropertyName == "Value")
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    _ = _wizard?.Command(wizard_vm.make_command("elevation-set", null, _elevation_ctrl.Value));
                });
            }
        }
        public override string ID { get { return sID; } }
        public override string Title { get { return ga_res.items["METHOD_EBK_3D"].name; } }
    }
}
