/*
 * Configures the empirical Bayesian kriging regression prediction page on top of EBKPageBase. It
 * supplies its own transformation and semivariogram lists, adds a cumulative variance parameter,
 * and inserts that parameter into the displayed list after base.init(). Each refresh rescales the
 * parameter to a percentage. It also hides the overlap and subset parameters unless the engine
 * marks the subset polygon dataset as optional.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GAWizard
{
    internal sealed class EBKRPPage : EBKPageBase
    {
        public const string sID = "method:EmpiricalBayesianKrigingRegression";
        
        private static KeyValuePair<string, string>[] transformation_list_ebkpr;
        private static KeyValuePair<string, string>[] semivariogram_list3;

        static EBKRPPage()
        {
            // Unlike the 3D page, the first option here is Direct, and it is also the default.
            transformation_list_ebkpr = new[]
            {
                new KeyValuePair<string, string>("EBKTransformation_Direct", ga_res.items["EBK_TRANSFORMATION_DIRECT"].name),
                new KeyValuePair<string, string>("EBKTransformation_Empirical", ga_res.items["EBK_TRANSFORMATION_EMPIRICAL"].name),
                new KeyValuePair<string, string>("EBKTransformation_LogEmpirical", ga_res.items["EBK_TRANSFORMATION_LOGEMPIRICAL"].name),
            };
            // Both semivariogram lists get this same array, so switch_list leaves the same four
            // choices either way.
            semivariogram_list3 = new[]
            {
                new KeyValuePair<string, string>("EBKSemivariogramModel_Exponential", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_EXPONENTIAL"].name),
                new KeyValuePair<string, string>("EBKSemivariogramModel_None", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_NONE"].name),
                new KeyValuePair<string, string>("EBKSemivariogramModel_Whittle", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_WHITTLE"].name),
                new KeyValuePair<string, string>("EBKSemivariogramModel_Bessel", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_BESSEL"].name),
            };
            wizard_vm.load_rd("ArcGIS.Desktop.GAWizard;component/Pages/EBK.xaml");
        }
        /// <summary>
        /// Shown as a percentage and limited to 0 through 99.9.
        /// </summary>
        private paramResNumeric<double> _cumulativeVariance = new paramResNumeric<double>("EBKPR_CUMULATIVEVARIANCE")
        {
            Key = "CumulativeVariance", Value = "0", _min = 0, _max = 99.9,
        };

        public EBKRPPage()
        {
            init();
        }
        protected override void init()
        {
            _genaral = new separator("METHOD_EBK_RP") { Key = "-//-", _name = general_section_label };
            _overlap = new paramResNumeric<double>("EBK_QUALITY_PR") { Key = "Overlapping", Value = "1", _min = 1, _max = 5 };
            _transformation_type = new fixedList("EBKPR_TRANSFORMATION_TYPE", transformation_list_ebkpr) { Key = "TransformationType", Value = transformation_list_ebkpr[0].Key };
            _semivariogram_type = new fixedList2("EBKPR_SEMIVARIOGRAMMODEL_TYPE") { Key = "SemivariogramModelType" };
            _semivariogram_type._list1 = semivariogram_list3;
            _semivariogram_type._list2 = semivariogram_list3;
            _semivariogram_type.Value = "EBKSemivariogramModel_Exponential";
            _semivariogram_type._valueX = "EBKSemivariogramModel_Exponential";

            // Added to _all before base.init() runs. Its place in _params is set by the insert
            // below.
            _all.Add(_cumulativeVariance);
            base.init();
            // Puts the parameter in the third position of the displayed list. List.Insert throws
            // if base.init() left fewer than two entries.
            _params.Insert(2, _cumulativeVariance);
        }
        protected override void OnParamsRefresh(XElement root)
        {
            base.OnParamsRefresh(root);
            _loading = true;
            // Shows the engine's fraction as a percentage: for example, a ValueT of 0.25 becomes
            // "25".
            _cumulativeVariance._value = (_cumulativeVariance.ValueT * 100).ToString();
            // Every dataset element must carry ParamName, and at most one may be named
            // subsetPolygons, otherwise this line throws. If none matches, or the match has no
            // "optional" attribute, overlap and subset are hidden.
            if (root.Elements("dataset").SingleOrDefault(it => it.Attribute("ParamName").Value == "subsetPolygons")?.Attribute("optional") == null)
            {
                _params.Remove(_overlap);
                _params.Remove(_subset);
            }

            _loading = false;
            NotifyPropertyChanged("Params");
        }

        public override string ID { get { return sID; } }
        public override string Title { get { return ga_res.items["METHOD_EBK_RP"].name; } }
    }
}
