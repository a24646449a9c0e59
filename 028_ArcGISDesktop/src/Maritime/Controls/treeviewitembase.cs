/*
 * Common base for tree-view nodes. It adds notifying IsExpanded and IsSelected flags that start
 * false, which a TreeView item container can bind to.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Maritime.Controls
{
    internal class TreeViewItemBase : PropertyChangedBase
    {
        protected bool _isExpanded = false;
        protected bool _isSelected = false;
        
        /// <summary>
        /// Both properties are virtual with protected backing fields, so a derived node can
        /// override them or set a field directly without raising a notification.
        /// </summary>
        public virtual bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                SetProperty(ref _isExpanded, value, "IsExpanded");
            }
        }

        public virtual bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                SetProperty(ref _isSelected, value, "IsSelected");
            }
        }
    }
}
