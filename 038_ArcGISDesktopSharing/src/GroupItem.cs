/*
 * Represents one selectable portal group in a list that is bound to the sharing pane. Each item
 * holds the group's ID and name plus a selection flag. Toggling the flag, through the bound
 * command or the setter, raises change notification. When the item becomes selected, it also calls
 * UpdateEveryOne on the open sharing dock pane.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Input;

namespace ArcGIS.Desktop.Sharing
{
    internal class GroupItem : PropertyChangedBase
    {
        private bool _selected;
        public GroupItem(string groupID, string groupName)
        {
            GroupID = groupID;
            GroupName = groupName;
            _selected = false;
        }
        public string GroupID { get; set; }
        public string GroupName { get; set; }
        public bool Selected
        {
            get { return _selected; }
            set
            {
                // SetProperty runs first so the check below reads the new value; deselecting an
                // item never calls the pane.
                SetProperty(ref _selected, value, () => Selected);

                var sharingPane = FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as SharingPaneViewModel;
                if (Selected == true && sharingPane != null)
                    sharingPane.UpdateEveryOne();
            }
        }

        private ICommand _changeSelectionCmd;
        public ICommand ChangeSelectionCmd
        {
            get
            {
                if (_changeSelectionCmd == null)
                {
                    // Created on first access and cached, so every binding gets the same command
                    // instance.
                    _changeSelectionCmd = new RelayCommand(() =>
                    {
                        this.Selected = !this.Selected;
                    }, true);
                }
                return _changeSelectionCmd;
            }
        }
    }
}
