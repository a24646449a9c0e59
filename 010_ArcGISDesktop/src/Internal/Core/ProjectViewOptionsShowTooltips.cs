/*
 * Check box that keeps the show item popups option in step with the core module both ways. Clicks
 * push a definite checked state to the module, while each update pulls the module's value back if
 * it changed elsewhere.
 */
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace  ArcGIS.Desktop.Internal.Core
{
	public class ProjectViewOptionsShowTooltips : CheckBox
	{
        /// <summary>
        /// Last value synced, so OnUpdate sets IsChecked only on change.
        /// </summary>
        private bool _isChecked;

		public ProjectViewOptionsShowTooltips()
		{
            _isChecked = CoreModule.Current.ShowItemPopups;
            base.IsChecked = _isChecked;
		}

		protected internal override void OnClick()
		{
            if (base.IsChecked.HasValue)
            {
                _isChecked = base.IsChecked.Value;
                CoreModule.Current.ShowItemPopups = _isChecked;
            }
		}

		protected internal override void OnUpdate()
		{
            if (CoreModule.Current.ShowItemPopups != _isChecked)
            {
                _isChecked = CoreModule.Current.ShowItemPopups;
                base.IsChecked = _isChecked;
            }
        }
    }
}
