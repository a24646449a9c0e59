/*
 * Base for ribbon buttons that act on the map pane: a click or a call to GetMapPane caches the
 * active pane as a MapPaneViewModel for subclasses to use.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
    internal class MapPaneButtonBase : ArcGIS.Desktop.Framework.Contracts.Button
    {               
        /// <summary>
        /// Stays null until a click or a GetMapPane call, and becomes null again whenever the
        /// active pane is not a map pane.
        /// </summary>
        protected MapPaneViewModel _mapPaneViewModel;            

        public MapPaneButtonBase()
        {          
        }

        protected override void OnClick()
        {          
            this._mapPaneViewModel = FrameworkApplication.Panes.ActivePane as MapPaneViewModel;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        protected void GetMapPane()
        {            
            this._mapPaneViewModel = FrameworkApplication.Panes.ActivePane as MapPaneViewModel;
        }
 
    }
}
