using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using ArcGIS.Desktop.GeoProcessing.SAModels.Translations.ObjectWrappers;
using ArcGIS.Desktop.GeoProcessing.SAModels.Translations.ObjectWrappers.Geoprocessing;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Web;
using System.Windows;
using System.Windows.Controls;


namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    ///<summary>Model Content Comparison Partial Viewmodel</summary>
	internal class CriteriaParametersViewModel : ParametersComparisonViewModel
	{
		///<summary>Gets a Tag indicating this method contains the modelContent comparison for Criteria</summary>
        public override string Tag => "CPC";

		///<summary>Gets a Title indicating this method contains the modelContent comparison for Criteria</summary>
        public override string Title => SaModelsResources.ParametersComparisonCriteriaTab;
	}

    ///<summary>Partial Model Content Comparison Viewmodel</summary>
    internal class TransformParametersViewModel : ParametersComparisonViewModel
	{

		///<summary>Gets a Tag indicating this method contains the modelContent comparison for Transform</summary>
        public override string Tag => "CPT";

		///<summary>Gets a Title indicating this method contains the modelContent comparison for Transform</summary>
        public override string Title => SaModelsResources.ParametersComparisonTransformTab;
    }

	///<summary>Partial Model Content Comparison Viewmodel</summary>
    internal class SuitabilityParametersViewModel : ParametersComparisonViewModel
	{
		///<summary>Gets a Tag indicating this method contains the modelContent comparison for Suitability</summary>
        public override string Tag => "CPS";

		///<summary>Gets a Title indicating this method contains the modelContent comparison for Suitability</summary>
        public override string Title => SaModelsResources.ParametersComparisonSuitabilityTab;
    }

	///<summary>Partial Model Content Comparison Viewmodel</summary>
    internal class LocateParametersViewModel : ParametersComparisonViewModel
	{

		///<summary>Gets a Tag indicating this method contains the modelContent comparison for Locate</summary>
        public override string Tag => "CPL";

		///<summary>Gets a Title indicating this method contains the modelContent comparison for Locate</summary>
        public override string Title => SaModelsResources.ParametersComparisonLocateTab;
    }
}
