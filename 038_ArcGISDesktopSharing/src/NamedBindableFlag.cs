using System;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Helper class to bind to the ListBox in the cofig tab
    /// </summary>
    internal class NamedBindableFlag
    {
        private Action<string, bool> _OnEnable = null;
        private Func<string, bool> _OnIsEnabled = null;

        /// <summary>
        /// Both callbacks are required: Enabled invokes them without a null check. The checked
        /// state is never stored here; each read and write goes through the callbacks keyed by
        /// Name.
        /// </summary>
        public NamedBindableFlag(string name, string title, string tooltip, bool canModify, Func<string, bool> OnIsEnabled, Action<string, bool> OnEnable, string automationID = "")
        {
            _OnEnable = OnEnable;
            _OnIsEnabled = OnIsEnabled;
            this.Name = name;
            this.Title = title;
            this.Tooltip = tooltip;
            this.CanModify = canModify;
            this.AutomationID = automationID;
        }

        /// <summary>The check box enabled state</summary>
        public bool Enabled
        {
            get
            {
                // Each read calls the callback, so the check box always shows the current state
                // held by the owner of the callbacks.
                return _OnIsEnabled.Invoke(this.Name);
            }
            set
            {
                _OnEnable.Invoke(this.Name, value);
            }
        }

        /// <summary>Name of the check box</summary>
        public string Name { get; private set; }

        /// <summary>Text to display besides the check box</summary>
        public string Title { get; private set; }

        /// <summary>The check box tooltip</summary>
        public string Tooltip { get; private set; }

        /// <summary>Whether or not the option can be modified</summary>
        public Boolean CanModify { get; private set; }

        /// <summary>Control UI Automation Element Property</summary>
        public String AutomationID { get; private set; }
    }

    /// <summary>
    /// string helper class to bind to GUI input field
    /// </summary>
    internal class DgBindableString
    {
        /// <summary>
        /// Callback for checking/validating the value when changed
        /// </summary>
        public Action OnValueChanged { get; set; }

        private string _value = string.Empty;

        public string Value
        {
            get { return _value; }
            set
            {
                // The new value is stored before the callback runs, so the validator reads the
                // updated value. The callback fires even when the value is unchanged.
                _value = value;
                if (OnValueChanged != null)
                    OnValueChanged();
            }
        }
    }
    /// <summary>
    /// Holds a directory together with its virtual directory; a change to either one fires the same
    /// OnValueChanged callback.
    /// </summary>
    internal class DownloadDirs
    {
        /// <summary>
        /// Callback for checking/validating the value when changed
        /// </summary>
        public Action OnValueChanged { get; set; }

        private string _dir = string.Empty;
        private string _virtualDir = string.Empty;

        public string Dir
        {
            get { return _dir; }
            set
            {
                _dir = value;
                if (OnValueChanged != null)
                    OnValueChanged();
            }
        }

        public string VirtualDir
        {
            get { return _virtualDir; }
            set
            {
                _virtualDir = value;
                if (OnValueChanged != null)
                    OnValueChanged();
            }
        }
    }
}
