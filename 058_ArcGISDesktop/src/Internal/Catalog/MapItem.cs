/*
 * Map items set the application state "esri_project_mapSelected" to follow their selection in the
 * project. The explicit IProjectItemSelected Selected and Unselected calls both route to one
 * private helper, which activates the state on selection and deactivates it otherwise, so anything
 * keyed to that state tracks which map item is selected.
 */
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog
{
	/// <summary>
	/// Base class for map projects and templates.
	/// </summary>
   public class MapItem : Item, IProjectItemSelected
    {
		#region Constructors
		
		public MapItem(ItemInfoValue iiv)
			: base(iiv)
        {
        }

		#endregion
        #region IProjectItemSelected Members

        void IProjectItemSelected.Selected()
        {
            Update(true);
        }

        void IProjectItemSelected.Unselected()
        {
            Update(false);
        }

        #endregion IProjectItemSelected Members
        /// <summary>
        /// The state is set from the flag alone, without reading its current value.
        /// </summary>
        private void Update(bool isSelected)
        {
            if (isSelected)
            {
                FrameworkApplication.State.Activate("esri_project_mapSelected");
            }
            else
            {
                FrameworkApplication.State.Deactivate("esri_project_mapSelected");
            }
        }
    }
}
