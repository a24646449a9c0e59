using System.Threading.Tasks;
using System.Xml.Serialization;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Catalog;
using System.Windows;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Layouts;
using System.Text.Json;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
    internal interface IWizardPage : IContentsProvider
    {
        // will map to visibility - i.e. if none of the wizard pages
        // apply, hide the list box for the pages option
        bool Applies { get; }

        // other relateted to the move navigation buttons, and to show/hide the
        // complete button - i.e. if none of the pages are validate, the complete 
        // button isn't visible.
        bool IsValid { get; }

        // ideally these would be hooked up, to provide proper guidance to the user
        // because we're using a voting mechanism (i.e. no one sole dependency)
        // the exposed tooltips will also represent a vote, and one sole tootip
        // won't necessarily be enough to describe the whole story.
        string Tooltip { get; }
        string DisabledTooltip { get; }

        // technically these ones can be on the provider now.
        void OnWizardDataChanged();
        /// <summary>
        /// Runs before the page becomes active, so it can refresh from wizard data changed by other
        /// pages.
        /// </summary>
        Task OnBeforeActivateAsync();
        /// <summary>
        /// Each move hook can return false to stop the wizard from leaving the current page.
        /// </summary>
        Task<bool> OnBeforeWizardMovingToPreviousPageAsync();
        Task<bool> OnBeforeWizardMovingToNextPageAsync();
        /// <summary>
        /// Used when the user jumps to a page other than the next or the previous one.
        /// </summary>
        Task<bool> OnBeforeWizardJumpingToAnotherPageAsync();

    }
}
