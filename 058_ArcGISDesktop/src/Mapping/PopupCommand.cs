/*
 * Wraps a pair of popup delegates, one to run and one to decide whether it may run, as a bindable
 * button with an image, a tooltip and a separator flag. The Command property lazily builds a relay
 * command whose parameter is expected to be an info window item. CanCommand unwraps that item's
 * popup content and asks the can-execute delegate, and OnCommand repeats the check before running
 * the execute delegate. Disconnect releases the relay command, and the next read of Command builds
 * a fresh one.
 */
using System;
using System.Windows.Media;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Identify;

namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// A command associated with a popup content control item. />
    /// </summary>
    public sealed class PopupCommand : PropertyChangedBase
    {

        #region Fields

        ImageSource _image;
        string _tooltip;
        /// <summary>
        /// Both delegates must be non-null for the command to be enabled or to run; if either is
        /// missing, CanCommand returns false.
        /// </summary>
        Action<PopupContent> _executeWithParam;
        Func<PopupContent, bool> _canExecuteWithParam;
        bool _isSeparator = false;

        /// <summary>
        /// Created on the first read of Command and cleared by Disconnect.
        /// </summary>
        RelayCommand _innerCommand;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor - used internally
        /// </summary>		
        public PopupCommand(Action<PopupContent> execute, Func<PopupContent, bool> canExecute, string tooltip, ImageSource image)
        {
            _executeWithParam = execute;
            _canExecuteWithParam = canExecute;
            _tooltip = tooltip;
            _image = image;
        }
        #endregion // Constructor

        #region Properties / ICommands / Events

        /// <summary>
        /// Get or set the image for this button
        /// </summary>
        public ImageSource Image
        {
            get
            {
                return _image;
            }
            set
            {
                // SetProperty raises the change notification so that bound buttons pick up the new
                // image; the tooltip and separator setters work the same way.
                SetProperty(ref _image, value, () => Image);
            }
        }

        /// <summary>
        /// Get or set the tooltip for this button
        /// </summary>
        public string Tooltip
        {
            get
            {
                return _tooltip;
            }
            set
            {
                SetProperty(ref _tooltip, value, () => Tooltip);
            }
        }

        /// <summary>
        /// Flag to choose whether or not to show a separator between buttons
        /// </summary>
        public bool IsSeparator
        {
            get
            {
                return _isSeparator;
            }
            set
            {
                SetProperty(ref _isSeparator, value, () => IsSeparator);
            }
        }

        public string ID { get; internal set; }

        public string Name { get; internal set; }

        /// <summary>
        /// ICommand invokable property
        /// </summary>
        public ICommand Command
        {
            get
            {
                if (_innerCommand is null)
                {
                    _innerCommand = new RelayCommand(parameter => this.OnCommand(parameter),
                                                   parameter => this.CanCommand(parameter), true, true);
                }
                return _innerCommand;
            }
        }

        internal void OnCommand(object paramter)
        {
            // Re-checks before running, so a call made while the command is disabled, or with a
            // parameter of another type, does nothing.
            if (!CanCommand(paramter))
                return;

            if (_canExecuteWithParam != null && _executeWithParam != null)
            {
                _executeWithParam((paramter as InfoWindowItemViewModel).PopupContent);
            }
        }

        internal bool CanCommand(object paramter)
        {
            // Returns the can-execute delegate's answer only for an InfoWindowItemViewModel that
            // carries non-null popup content; any other parameter, including null, gives false.
            if (paramter is InfoWindowItemViewModel pvmi)
            {
                var popupContent = pvmi.PopupContent;
                if (popupContent != null)
                {
                    if (_canExecuteWithParam != null && _executeWithParam != null)
                    {
                        return _canExecuteWithParam(popupContent);
                    }
                }
            }
            return false;
        }
        #endregion // PopupsDockPaneCommands

        internal void Disconnect()
        {
            // After this, reading Command creates a new relay command with the same delegates.
            if (_innerCommand != null)
            {
                _innerCommand.Disconnect();
                _innerCommand = null;
            }
        }
    }
}
