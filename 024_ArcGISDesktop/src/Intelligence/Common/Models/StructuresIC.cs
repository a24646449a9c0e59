/*
 * Pairs cached image values with an integer System.Drawing.Size, as record structs compared by
 * value.
 */
using System.Drawing;
using System.Windows.Media;

namespace ArcGIS.Desktop.Intelligence.Common.Models;

internal record struct ImageSourceCacheItemWithSize(ImageSourceCacheItem ImageSourceCacheItem, Size Size);

/// <summary>
/// ImageSource is nullable, so this pair can hold a Size with no image.
/// </summary>
internal record struct SingleImageSourceCacheItemWithSize(ImageSource? ImageSource, Size Size);
