/*
 * Holds bindable state for one numbered grid corner: an index, a label, a selection flag and two
 * nullable visibility flags. Every setter goes through SetProperty, so notifications fire only on
 * a real change, and a selection change also runs an optional callback given at construction.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
    public class GridCornerData : PropertyChangedBase
    {
        /// <summary>
        /// Optional, so it may be null; it runs only after IsSelected changes.
        /// </summary>
        private Action _updatePanelAndOverlayControls;
        private int _index;
        private bool _isSelected = true;
        private string _label = "";

        /// <summary>
        /// Both start true; null is also accepted.
        /// </summary>
        private bool? _isVisibleNorthSouth = true;
        private bool? _isVisibleEastWest = true;

        /// <summary>
        /// Index 0 gets label "1"; both go through their setters, so change notifications are
        /// raised.
        /// </summary>
        public GridCornerData(int index, bool visible = true, Action updatePanelAndOverlayControls = null) 
            => (Index, Label, _updatePanelAndOverlayControls) = (index, (index+1).ToString(), updatePanelAndOverlayControls);       

        public int Index
        {
            get { return _index; }
            set
            {
                SetProperty(ref _index, value, () => Index);
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // SetProperty returns false for an unchanged value, so the callback is skipped;
                // since selection starts true, setting true first does nothing.
                if (SetProperty(ref _isSelected, value, () => IsSelected))
                {
                    if (_updatePanelAndOverlayControls != null)
                    {
                        _updatePanelAndOverlayControls?.Invoke();
                    }
                }
            }
        }

        public string Label
        {
            get { return _label; }
            set
            {
                SetProperty(ref _label, value, () => Label);
            }
        }

        /// <summary>
        /// Rebuilt from the current label on each read.
        /// </summary>
        public string Tooltip => string.Format(Properties.Resources.SelectCornerTipFmt, _label);

        public bool? IsVisibleNorthSouth
        {
            get { return _isVisibleNorthSouth; }
            set
            {
                SetProperty(ref _isVisibleNorthSouth, value, () => IsVisibleNorthSouth);
            }
        }

        public bool? IsVisibleEastWest
        {
            get { return _isVisibleEastWest; }
            set
            {
                SetProperty(ref _isVisibleEastWest, value, () => IsVisibleEastWest);
            }
        }
    }
}
