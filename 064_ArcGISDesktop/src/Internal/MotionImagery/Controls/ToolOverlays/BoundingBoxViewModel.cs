/*
 * Tracks a rectangle dragged from a fixed anchor point to the moving cursor, exposing its position
 * and size as change-notifying properties, alongside a lazily loaded selection cursor. Update
 * records the anchor on its first call after Reset and afterwards spans the box between anchor and
 * cursor. GetBoundingBox runs one Update, returns the result as a Rect and always resets.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Resources;

using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls.ToolOverlays
{
	class BoundingBoxViewModel : ViewModelBase
	{
		private const string SelectCursor =
			"/ArcGIS.Desktop.Resources;component/Cursors/SelectByRectangle.cur";

		#region Fields
		private double _top;
		private double _left;
		private double _width;
		private double _height;
		/// <summary>
		/// Null until the first Update after Reset; a non-null value means a drag is in progress.
		/// </summary>
		private Nullable<Point> _anchor;
		#endregion Fields

		#region Properties
		public double Top
		{
			get { return _top; }
			set { SetProperty(ref _top, value, () => Top); }
		}

		public double Left
		{
			get { return _left; }
			set { SetProperty(ref _left, value, () => Left); }
		}

		public double Width
		{
			get { return _width; }
			set { SetProperty(ref _width, value, () => Width); }
		}

		public double Height
		{
			get { return _height; }
			set { SetProperty(ref _height, value, () => Height); }
		}
		#endregion Properties

		// https://github.com/dotnet/wpf/blob/main/src/Microsoft.DotNet.Wpf/src/PresentationCore/System/Windows/Input/Cursor.cs
		// Constructing a Cursor from an in-memory IImage instance does not preserve custom or animated cursors
		// The original source was a .cur file which can be loaded via the code below
		internal static readonly Lazy<Cursor> CachedSelectCursor =
		  new Lazy<Cursor>(() => GetCursor(BoundingBoxViewModel.SelectCursor));

		private static Cursor GetCursor(string filename)
		{
			StreamResourceInfo info =
			  Application.GetResourceStream(new Uri(filename, UriKind.Relative));

			return new Cursor(info.Stream);
		}

		internal void Reset()
		{
			// NaN marks the position as unset until the next Update places it at the anchor.
			Top = Double.NaN;
			Left = Double.NaN;
			Width = 0.0;
			Height = 0.0;
			_anchor = default;
		}

		internal void Update(Point cursor)
		{
			Point anchor;

			if (_anchor is Point m)
				anchor = m;
			else
			{
				_anchor = cursor;
				Top = cursor.Y;
				Left = cursor.X;
				return;
			}

			// Min and Max normalise the box for any drag direction: anchor (10,20) and cursor
			// (4,30) give Left 4, Top 20, Width 6, Height 10.
			Top = Math.Min(anchor.Y, cursor.Y);
			Left = Math.Min(anchor.X, cursor.X);

			Width = Math.Max(anchor.X, cursor.X) - Left;
			Height = Math.Max(anchor.Y, cursor.Y) - Top;
		}

		internal Rect GetBoundingBox(Point cursor)
		{
			try
			{
				// Without an anchor this only records one, leaving Width and Height at their
				// earlier values, zero after Reset; the finally block clears the anchor either
				// way.
				this.Update(cursor);

				return new(this.Left, this.Top, this.Width, this.Height);
			}
			catch
			{
				return Rect.Empty;
			}
			finally
			{
				this.Reset();
			}
		}
	}
}
