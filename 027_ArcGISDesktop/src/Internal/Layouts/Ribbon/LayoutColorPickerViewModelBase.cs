/*
 * Drives a layout ribbon color picker that reads and writes one color sub-style of the selected
 * layout elements. The constructor subscribes to element style changes and selection changes, and
 * each one triggers a refresh through the base view model. QueryColor turns the style XML into a
 * picker status and a CIMColor. ApplyColor serializes a chosen color and writes it back with the
 * same sub-style and text flag. Subclasses decide availability by overriding IsColorEnable.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
    internal class LayoutColorPickerViewModelBase : ColorPickerViewModel, IDisposable
    {
        /// <summary>
        /// Passed with _subStyle to both QueryStyleAsync and ApplyStyleAsync, so reads and writes
        /// target the same part of the element style.
        /// </summary>
        private bool _isText;
        private ServiceContracts.SubStyle _subStyle = ServiceContracts.SubStyle.Color;
        private bool _disposed;
        private bool _isEnabled=false;

        public LayoutColorPickerViewModelBase(ServiceContracts.SubStyle subStyle, bool isText)
            : base()
        {
            _subStyle = subStyle;
            _isText = isText;

            ElementEvent.Subscribe(OnElementEvent);
            ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
            
            // refresh manually
            RefreshAsync();
        }

        /// <summary>
        /// Unsubscribes from both events if Dispose was never called; the _disposed flag turns a
        /// second call into a no-op.
        /// </summary>
        ~LayoutColorPickerViewModelBase()
        {
            Dispose();
        }

        #region IDisposable Implementation

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            ElementEvent.Unsubscribe(OnElementEvent);
            ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);

            _disposed = true;
        }
        #endregion

        protected override void OnUpdate()
        {
            IsEnabled = Enabled = IsColorEnable();
        }

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                SetProperty(ref _isEnabled, value,  () => IsEnabled);
            }
        }

        #region event subscription
        /// <summary>
        /// Only style changes cause a refresh; other element hints are ignored.
        /// </summary>
        private async void OnElementEvent(ElementEventArgs args)
        {
            if (args?.Hint == ElementEventHint.StyleChanged)
            {
                await RefreshAsync();
            }
        }
        private async void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
        {
            // Update the enable state
            await RefreshAsync();
        }

        #endregion

        virtual public bool IsColorEnable()
        {
            return false;
        }

        /// <summary>
        /// Status and color are reset first, so a disabled picker or a failed parse leaves a
        /// Default status with no color.
        /// </summary>
        public override async Task QueryColor()
        {
            _status = ColorStatus.Default;
            _selectedColor = null;
            
            bool enabled = IsColorEnable();
            Enabled = enabled; 

            if (!Enabled)
                return;

            string styleXml = await ArcGIS.Desktop.Layouts.Element.QueryStyleAsync(_subStyle, _isText);
            // A null style with exactly one selected element is shown as Multiple, and the picker
            // is then locked and disabled. An empty string means NoColor instead.
            if (styleXml == null)
            {
                if ( (ElementUtil.SelectedElements?.Length == 1))
                {
                    _status = ColorStatus.Multiple;
                    IsLocked = true;
                    Enabled = false;
                    NotifyPropertyChanged("IsLocked");
                    NotifyPropertyChanged("Enabled");
                }
            }
            else if (string.IsNullOrEmpty(styleXml))
                _status = ColorStatus.NoColor;
            else
            {
                // A parse failure is swallowed, so the state reset at the top of this method stays
                // in place.
                try
                {
                    _selectedColor = await QueuedTask.Run<CIMColor>(() => XmlUtil.DeserializeXMLEx<CIMColor>(styleXml, false));
                    _status = ColorStatus.Default;
                    Enabled = enabled;
                    NotifyPropertyChanged("Enabled");
                }
                catch
                { }
            }
        }
        /// <summary>
        /// Returns the current color as XML, or null when QueryColor found no color.
        /// </summary>
        internal async Task<string> QueryAsync()
        {
            return await QueuedTask.Run(async () =>
            {
                await QueryColor();
                if (_selectedColor == null)
                    return null;
                return XmlUtil.SerializeCartoXObject(_selectedColor);
            });
        }

        /// <summary>
        /// A null color is ignored, so nothing is written to the elements.
        /// </summary>
        public override async Task ApplyColor(CIMColor color)
        {
            if (color == null)
                return;

            string xml = await QueuedTask.Run(() => XmlUtil.SerializeCartoXObject(color));
            await ArcGIS.Desktop.Layouts.Element.ApplyStyleAsync(xml, _subStyle, _isText);
        }
    }
}
