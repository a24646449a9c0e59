/*
 * Toggles the leader on the active layout's map frame extent indicator from a ribbon button.
 * OnUpdate asks MapFrame for the current leader state, caches it in _showLeader and switches the
 * caption and images between add and remove. A click, only with an active layout view, applies the
 * opposite state and then refreshes the button.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Layouts;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
    internal class ShowExtentIndicatorLeaderCheckBox : Button
    {
        #region Fields

        /// <summary>
        /// Null stands for an unknown or mixed state and is treated like false.
        /// </summary>
        private bool? _showLeader = false;

        #endregion Fields

        public ShowExtentIndicatorLeaderCheckBox()
            : base()
        {
        }

        protected override async void OnClick()
        {
            if (LayoutsModule.ActiveLayoutView != null)
            {
                await ApplyAsync();
            }
        }

        protected override void OnUpdate()
        {
            Enabled = true;
            _showLeader = Query();
            Caption = _showLeader.HasValue && _showLeader.Value ? Resources.LeaderRemove : Resources.LeaderAdd;
            var largeImage = _showLeader.HasValue && _showLeader.Value ? System.Windows.Application.Current.Resources["RemoveLeader16"] as System.Windows.Media.ImageSource : System.Windows.Application.Current.Resources["AddLeader16"] as System.Windows.Media.ImageSource;
            SmallImage = LargeImage = largeImage;
        }

        internal async Task ApplyAsync()
        {
            // Null or false turns the leader on; true turns it off.
            await MapFrame.ApplyShowLeaderAsync(_showLeader != null && _showLeader.Value ? false : true);
            // Refreshing right after the await updates the caption and image without waiting for
            // the next update cycle.
            OnUpdate();
        }

        internal bool? Query()
        {
            return MapFrame.GetShowLeader();
        }
    }
}
