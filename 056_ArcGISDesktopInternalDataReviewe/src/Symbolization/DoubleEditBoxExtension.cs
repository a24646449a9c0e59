/*
 * Subclass of DoubleEditBox that adds no members; its constructor only calls the base constructor.
 */
using QuaneniaSoftware.Windows.Controls.Editors;
using System.Windows;

namespace ArcGIS.Desktop.Internal.DataReviewer.Symbolization
{
    class DoubleEditBoxExtension : DoubleEditBox
    {
        public DoubleEditBoxExtension() : base() { }
    }
}
