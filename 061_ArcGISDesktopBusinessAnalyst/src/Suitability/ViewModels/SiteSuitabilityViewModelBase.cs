/*
 * Abstract base for the site suitability tool's child view models, passing the owning
 * SiteSuitabilityViewModel to ViewModelBase as their root view model.
 */
using ArcGIS.Desktop.BusinessAnalyst.Common;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.View;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.Interfaces;

namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.ViewModels
{
	internal abstract class SiteSuitabilityViewModelBase : ViewModelBase<SiteSuitabilityViewModel>
	{
		protected SiteSuitabilityViewModelBase(SiteSuitabilityViewModel rootViewModel) : 
            base(rootViewModel)
		{
		}
	}
}
