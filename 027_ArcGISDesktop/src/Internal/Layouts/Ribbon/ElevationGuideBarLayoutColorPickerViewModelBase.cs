/*
 * A ribbon color picker that reads and writes one color on a layout element style, picked by the
 * sub-style and sub-element given to the constructor. Element and selection events trigger a
 * refresh, and the refresh leads to QueryColor. QueryColor turns the style XML into a CIMColor,
 * and ApplyColor turns a color back into XML and applies it. Dispose must run to release the event
 * subscriptions.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
    internal class ElevationGuideBarLayoutColorPickerViewModelBase : ArcGIS.Desktop.Internal.Mapping.Symbology.ColorPickerViewModel, IDisposable
    {
        private bool _disposed = false;
        private ServiceContracts.SubStyle _subStyle = ServiceContracts.SubStyle.Color;
        private string _subElement = "";

        public ElevationGuideBarLayoutColorPickerViewModelBase(ServiceContracts.SubStyle subStyle, string subElement)
        {
            _subStyle = subStyle;
            _subElement = subElement;

            // These subscriptions stay active until Dispose unsubscribes them.
            ElementEvent.Subscribe(OnElementEvent, false);

            ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged, false);

            base.RefreshAsync();
        }

        /// <summary>
        /// The finalizer calls Dispose, so the subscriptions are released even if Dispose is never
        /// called directly.
        /// </summary>
        ~ElevationGuideBarLayoutColorPickerViewModelBase()
        {
            Dispose();
        }

        public void Dispose()
        {
            // This guard means a second call, such as the finalizer after an explicit Dispose,
            // does nothing.
            if (_disposed)
                return;

            ElementEvent.Unsubscribe(OnElementEvent);

            ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);

            _disposed = true;
        }

        protected override void OnUpdate()
        {
            // re-test enabled state
            base.Enabled = IsColorEnable();
        }

        private async void OnElementEvent(ElementEventArgs args)
        {
            // Only style-change hints refresh the color; other element events are ignored.
            if (args?.Hint == ElementEventHint.StyleChanged)
                await base.RefreshAsync();
        }

        private async void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
        {
            await base.RefreshAsync();
        }

        /// <summary>
        /// The base version returns false, so the picker stays disabled unless a subclass overrides
        /// this.
        /// </summary>
        public virtual bool IsColorEnable() { return false; }

        public override async Task QueryColor()
        {
            // The status and color are reset first, so an early return leaves no stale color
            // behind.
            _status = ColorStatus.None;
            _selectedColor = null;
            base.Enabled = IsColorEnable();

            // Layout view must be active for this to work...
            if (LayoutsModule.ActiveLayoutView == null || !this.Enabled)
                return;

            var styleXml = await Element.QueryStyleAsync(_subStyle, false, _subElement);
            // A null result leaves the status as None, while an empty string marks the color
            // NotApplicable.
            if (styleXml != null)
            {
                if (string.IsNullOrEmpty(styleXml))
                    _status = ColorStatus.NotApplicable;
                else
                {
                    try
                    {
                        // If deserialization fails, the exception is swallowed and _selectedColor
                        // stays null.
                        _selectedColor = await QueuedTask.Run(() => XmlUtil.DeserializeXMLEx<CIMColor>(styleXml, false));
                    }
                    catch { }
                }
            }
        }

        public override async Task ApplyColor(CIMColor color)
        {
            if (color == null)
                return;

            // serialize the color to xml...
            var xml = await QueuedTask.Run(() => XmlUtil.SerializeCartoXObject(color));

            // The color is written to the same sub-style and sub-element that QueryColor reads.
            await Element.ApplyStyleAsync(xml, _subStyle, false, _subElement);
        }
    }
}
