/*
 * Pairs a select-text event with an On-method taking plain EventArgs.
 */
using System;

namespace ArcGIS.Desktop.Internal.Catalog.Behaviors
{
    public interface ITextWatermarkSupport
    {
        event EventHandler SelectTextEvent;
        void OnSelectText(EventArgs e);
    }
}
