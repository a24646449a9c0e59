/*
 * View-model state for the connection file name field: a label taken from
 * ConnFileNamePropertyInfo, a trimmed value, a hint, and visibility and enabled flags. Each of
 * these raises change notifications for bindings. HasValue lets a required field report that no
 * name has been entered yet.
 */
using System;

namespace ArcGIS.Desktop.Internal.Catalog
{
    internal class ConnFileNameProperty : ConnectionPropertyBase
    {
        private string _connFileHint;

        private bool _isEnabled = true;
        private bool _showConnFileName = true;

        public string _connFileNameLabel = string.Empty;
        private string _connFileNameVal = string.Empty;

        /// <summary>
        /// A null info object leaves both the label and the value empty. Otherwise the key becomes
        /// the label, and the default value passes through the setter, so it is trimmed and null
        /// becomes empty.
        /// </summary>
        public ConnFileNameProperty(ConnFileNamePropertyInfo connFileNamePropertyInfo, bool isEnabled = true, bool isRequired = false)
        {
            if (connFileNamePropertyInfo != null)
            {
                this.ConnFileNameLabel = connFileNamePropertyInfo.Key;
                this.ConnFileNameVal = connFileNamePropertyInfo.DefaultValue;
            }

            this.IsEnabled = isEnabled;
            this.IsRequired = isRequired;
            this.ShowConnFileName = true;
        }

        #region Overrides
        public override bool HasValue
        {
            // An optional field always counts as filled. A required field needs a non-empty value
            // after trimming, so an input of "   " is stored as "" and counts as missing.
            get { return !IsRequired || !string.IsNullOrEmpty(_connFileNameVal); }
        }

        public override bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                // This setter notifies only when the value actually changes, while
                // ShowConnFileName notifies on every set, even with the same value.
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    this.NotifyPropertyChanged("IsEnabled");
                }
            }
        }
        #endregion

        public bool ShowConnFileName
        {
            get { return _showConnFileName; }
            set
            {
                _showConnFileName = value;
                this.NotifyPropertyChanged("ShowConnFileName");
            }
        }

        public string ConnFileNameLabel
        {
            get { return _connFileNameLabel; }
            private set
            {
                _connFileNameLabel = value ?? string.Empty;
                this.NotifyPropertyChanged("ConnFileNameLabel");
            }
        }

        public string ConnFileNameVal
        {
            get { return _connFileNameVal; }
            set
            {
                _connFileNameVal = value?.Trim() ?? string.Empty;
                this.NotifyPropertyChanged("ConnFileNameVal");
                // The hint is announced again with every value change, so views bound to it read
                // it again.
                this.NotifyPropertyChanged("ConnFileHint");
            }
        }

        public string ConnFileHint
        {
            get { return _connFileHint; }
            set
            {
                this.SetProperty(ref _connFileHint, value ?? string.Empty, "ConnFileHint");
            }
        }
    }
}
