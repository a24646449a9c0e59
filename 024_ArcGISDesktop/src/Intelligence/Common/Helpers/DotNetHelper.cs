/*
 * Computes which part of an image section lies inside an element's bounds. The section is placed
 * by its top-left and bottom-right corners in element coordinates, and the visible part is
 * returned as a pixel rectangle relative to the section's own top-left.
 */
using System;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Intelligence.Common.Helpers
{
    internal static class DotNetHelper
    {
        public static Int32Rect GetCropRect(Point translatePointTopLeft, Point translatePointBottomRight, int elementWidth, int elementHeight)
        {

            int height;
            int width;
            int x;
            int y;

            int right;
            int bottom;
            int right2;
            int bottom2;
            int width2;
            int height2;

            var widthImgSection = (int)(translatePointBottomRight.X - translatePointTopLeft.X);
            var heightImgSection = (int)(translatePointBottomRight.Y - translatePointTopLeft.Y);

            x = translatePointTopLeft.X < 0 ? -(int)translatePointTopLeft.X : 0;
            y = translatePointTopLeft.Y < 0 ? -(int)translatePointTopLeft.Y : 0;
            right = (int)translatePointBottomRight.X;
            right2 = Math.Max(right, elementWidth);

            width2 = right2 - elementWidth;

            var left = Math.Min((int)translatePointTopLeft.X, 0);
            bottom = (int)translatePointBottomRight.Y;
            bottom2 = Math.Max(bottom, elementHeight);

            height2 = bottom2 - elementHeight;

            var top = Math.Min((int)translatePointTopLeft.Y, 0);

            // The overflow past the right edge is subtracted, and left is zero or negative. For
            // example, corners (-10,5) and (110,55) on a 100x50 element give x 10, y 0, width
            // 120-10-10=100 and height 50-5+0=45.
            width = widthImgSection - width2 + left;

            height = heightImgSection - height2 + top;

            return new Int32Rect(x, y, width, height);
        }
    }
}
