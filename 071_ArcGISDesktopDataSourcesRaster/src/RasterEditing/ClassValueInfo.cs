/*
 * Holds one raster class entry (value, class value, name, color) read from a JSON object string,
 * plus a small color swatch for display. FromJSON parses the string with PortalUtils, copies
 * "name" when present and fills each missing integer member with -9999. ItemImage draws the swatch
 * from Color on first read and keeps it, so a later change to Color does not redraw it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterEditing
{
    internal class ClassValueInfo
    {
        private object itemImage;

        public int Value { get; set; }
        public int Color { get; set; }
        public int ClassValue { get; set; }
        public string ClassName { get; set; }
        public CommandInfo CommandInfo { get; set; }
        public object ItemImage
        {
            get
            {
                if (itemImage == null)
                {
                    // A 14 by 12 swatch; a null result leaves the field null, so the next read
                    // tries again.
                    itemImage = GenerateImageFromColor(Color, 14, 12);
                }
                return itemImage;
            }
        }

        internal static ClassValueInfo FromJSON(string classInfoJOStr)
        {
            // Empty input, or text that does not parse to an object, gives null rather than a
            // half-filled entry.
            if (string.IsNullOrEmpty(classInfoJOStr)) return null;
            IDictionary<string, object> classInfoJO = PortalUtils.ToJSONObject(classInfoJOStr);
            if (classInfoJO == null) return null;

            ClassValueInfo classValueInfo = new ClassValueInfo();

            if (PortalUtils.TryGetMemberValue(classInfoJO, "name", out string name))
            {
                classValueInfo.ClassName = name;
            }
            // -9999 marks a member that is absent or can't be read as an int.
            classValueInfo.Value = PortalUtils.TryGetMemberValue(classInfoJO, "value", out int value) ? value : -9999;
            classValueInfo.ClassValue = PortalUtils.TryGetMemberValue(classInfoJO, "classValue", out int classValue) ? classValue : -9999;
            classValueInfo.Color = PortalUtils.TryGetMemberValue(classInfoJO, "color", out int color) ? color : -9999;
            return classValueInfo;
        }
        static BitmapSource GenerateImageFromColor(int color, int width, int height)
        {
            try
            {
                // Create the BitmapSource
                var intConverter = new IntToBrushConverter();
                var brush = intConverter.Convert(color, null, null, CultureInfo.CurrentUICulture) as SolidColorBrush;
                // A color the converter can't turn into a SolidColorBrush falls back to
                // transparent, so the gray border still shows.
                if (brush == null) brush = new SolidColorBrush(Colors.Transparent);

                // At 96 DPI one layout unit is one pixel, so the rectangles match the bitmap size.
                RenderTargetBitmap bmp = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);

                DrawingVisual dVisual = new DrawingVisual();
                using (DrawingContext dc = dVisual.RenderOpen())
                {

                    dc.DrawRectangle(brush, null, new Rect(0, 0, width, height));

                    System.Windows.Media.Pen p = new Pen(new SolidColorBrush(System.Windows.Media.Colors.Gray), 1);
                    double w = 1;
                    // Insetting by half the 1-unit pen width keeps the whole border inside the
                    // bitmap instead of clipping its outer half.
                    dc.DrawRectangle(null, p, new Rect(w / 2, w / 2, width - w, height - w));
                }
                bmp.Render(dVisual);
                return bmp;
            }
            catch
            {
                // Any drawing failure gives null instead of throwing out of the property getter.
                return null;
            }
        }
    }
}
