/*
 * Wraps one association pane type as a bindable item that has a display name, a visible flag and a
 * selected flag. Each setter goes through ViewModelBase.SetProperty, so bound views get a change
 * notification when a value changes.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.ComponentModel.DataAnnotations;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    internal class AssociationType : ViewModelBase
    {
        private string _name;
        private EnumAssociationPaneType _type;
        private bool _isSelected;
       
        private bool _isVisible;
        public string Name
        {
            get { return _name; }
            set
            {
                SetProperty(ref _name, value, () => Name);
            }
        }
        public EnumAssociationPaneType Type
        {
            get { return _type; }
            set
            {
                SetProperty(ref _type, value, () => Type);
            }
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                SetProperty(ref _isSelected, value, () => IsSelected);

            }
        }
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                SetProperty(ref _isVisible, value, () => IsVisible);
            }
        }
        /// <summary>
        /// The fields are written directly, so construction raises no change notifications. Every
        /// new item starts visible and unselected, because IsSelected keeps the bool default of
        /// false.
        /// </summary>
        public AssociationType(string name, EnumAssociationPaneType type)
        {
            _name = name;
            _type = type;
            _isVisible = true;
        }
    }
}
