/*
 * Holds one filter entry, with a name, a type string and on, selectable and visible flags, and
 * reports changes through INotifyPropertyChanged.
 */
using MindFusion.Diagramming;
using System;
using System.ComponentModel;

namespace ArcGIS.Desktop.GeoProcessing
{
    class FilterObjects : INotifyPropertyChanged
    {
        string name;
        string type;
        bool isOn;
        bool isSelectable;
        bool isVisible;

        /// <summary>
        /// Name and IsOn raise PropertyChanged on every set, even when the new value equals the old
        /// one.
        /// </summary>
        public string Name
        {
            get { return name; }
            set 
            {
                name = value;
                NotifyPropertyChanged("Name");
            }
        }
        public bool IsOn
        {
            get { return isOn; }
            set
            {
                isOn = value;
                NotifyPropertyChanged("IsOn");
            }
        }
        /// <summary>
        /// Setting Type, IsSelectable or IsVisible raises no PropertyChanged, so listeners learn of
        /// a new value only by reading it again.
        /// </summary>
        public string Type
        {
            get { return type; }
            set
            {
                type = value;
            }
        }
        public bool IsSelectable
        {
            get { return isSelectable; }
            set
            {
                isSelectable = value;
            }
        }
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is subscribed; info must match a property name exactly for
        /// listeners to pick it up.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

    }
}
