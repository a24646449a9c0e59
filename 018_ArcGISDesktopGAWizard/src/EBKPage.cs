/*
 * Sets up the wizard page for Empirical Bayesian Kriging, with two option lists: semivariogram
 * model and transformation. The static constructor builds the key and display-name pairs for both
 * lists from ga_res and loads the page's XAML resources. Each instance then wraps those arrays in
 * fixedList2 and fixedList objects before base.init runs. On every parameter refresh, the chosen
 * transformation decides which of the two semivariogram lists is offered.
 */
using System.Xml.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Collections.Generic;

namespace ArcGIS.Desktop.GAWizard
{
    sealed class EBKPage : EBKPageBase
    {
        public EBKPage()
        {
            init();
        }

        protected override void init()
        {
            _semivariogram_type = new fixedList2("EBK_SEMIVARIOGRAMMODEL_TYPE") 
            { 
                Key = "SemivariogramModelType"
            };

            // Value "EBKSemivariogramModel_Power" is a key in _list1, and _valueX
            // "EBKSemivariogramModel_Exponential" is a key in _list2, so each list has a matching
            // preset key.
            _semivariogram_type._list1 = semivariogram_list;
            _semivariogram_type._list2 = semivariogram_list2;
            _semivariogram_type.Value = "EBKSemivariogramModel_Power";
            _semivariogram_type._valueX = "EBKSemivariogramModel_Exponential";

            // The transformation starts at transformation_list[0], "EBKTransformation_None", so
            // the first refresh passes false to switch_list.
            _transformation_type = new fixedList("EBK_TRANSFORMATION_TYPE", transformation_list) 
            { 
                Key = "TransformationType",
                Value = transformation_list[0].Key
            };

            base.init();
        }

        protected override void OnParamsRefresh(XElement root)
        {
            base.OnParamsRefresh(root);

            // _loading is true only while switch_list runs and is cleared before Params is announced.
            _loading = true;
            // The argument is false only for "EBKTransformation_None". For example, picking
            // "EBKTransformation_Empirical" makes it true.
            _semivariogram_type.switch_list(_transformation_type._value != transformation_list[0].Key);
            _loading = false;
            NotifyPropertyChanged("Params");
        }


        /// <summary>
        /// The static constructor runs before the first instance, so the three arrays exist when
        /// init reads them. Display names are looked up in ga_res by resource key.
        /// </summary>
        static EBKPage()
        {
            // The None entry must stay at index 0, because init and OnParamsRefresh both address
            // it as transformation_list[0].
            transformation_list = new KeyValuePair<string, string>[]
            {
                new KeyValuePair<string, string>("EBKTransformation_None", ga_res.items["EBK_TRANSFORMATION_NONE"].name),
                new KeyValuePair<string, string>("EBKTransformation_Empirical", ga_res.items["EBK_TRANSFORMATION_EMPIRICAL"].name),
                new KeyValuePair<string, string>("EBKTransformation_LogEmpirical", ga_res.items["EBK_TRANSFORMATION_LOGEMPIRICAL"].name),
            };

            semivariogram_list = new KeyValuePair<string, string>[]
            {
                new KeyValuePair<string, string>("EBKSemivariogramModel_Linear", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_LINEAR"].name),
                new KeyValuePair<string, string>("EBKSemivariogramModel_Power", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_POWER"].name),
                new KeyValuePair<string, string>("EBKSemivariogramModel_ThinPlateSpline", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_THIN_PLATE_SPLINE"].name),
            };

            semivariogram_list2 = new KeyValuePair<string, string>[]
            {
                new KeyValuePair<string, string>("EBKSemivariogramModel_Exponential", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_EXPONENTIAL"].name),
                new KeyValuePair<string, string>("EBKSemivariogramModel_Exponential_Detrended", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_EXPONENTIAL_DETRENDED"].name),
                new KeyValuePair<string, string>("EBKSemivariogramModel_Whittle", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_WHITTLE"].name),
                new KeyValuePair<string, string>("EBKSemivariogramModel_Whittle_Detrended", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_WHITTLE_DETRENDED"].name),
                new KeyValuePair<string, string>("EBKSemivariogramModel_Bessel", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_BESSEL"].name),
                new KeyValuePair<string, string>("EBKSemivariogramModel_Bessel_Detrended", ga_res.items["EBK_SEMIVARIOGRAM_MODEL_BESSEL_DETRENDED"].name),
           };

            // Loads the page's XAML resource dictionary once per type rather than once per page.
            wizard_vm.load_rd("ArcGIS.Desktop.GAWizard;component/Pages/EBK.xaml");
        }

        /// <summary>
        /// A page identifier built from a "method:" prefix, returned by ID.
        /// </summary>
        public const string sID = "method:EmpiricalBayesianKriging";

        public override string ID
        { get { return sID; } }

        public override string Title
        { get { return ga_res.items["METHOD_EMPIRICALBAYESIANKRIGING"].name; } }

        private static KeyValuePair<string, string>[] transformation_list;
        private static KeyValuePair<string, string>[] semivariogram_list;
        private static KeyValuePair<string, string>[] semivariogram_list2;
    }

}
