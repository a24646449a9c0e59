/*
 * Tracks a rectangle dragged with the left mouse button over a WPF input element and exposes its
 * top, left, width and height as change-notifying properties, with -1 meaning no box yet. Activate
 * resets the box, picks a mode and returns that mode's cursor, and it records the cursor to
 * restore later. Update treats the first point it gets as the anchor and stretches the box to each
 * later point. OnMouseMove only does that once an anchor exists, so the drag must start with a
 * direct Update call. OnMouseButtonUp takes the final point, returns the resulting Rect and,
 * unless activation was persistent, deactivates and hands back the earlier cursor through
 * PreviousToolCursor.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.FullMotionVideo.Utilities
{
    internal class BoundingBoxUtility : PropertyChangedBase
    {
        private int _top = -1;
        private int _left = -1;
        private int _width = -1;
        private int _height = -1;

        public int Top
        {
            get { return _top; }
            set { SetProperty(ref _top, value, () => Top); }
        }

        public int Left
        {
            get { return _left; }
            set { SetProperty(ref _left, value, () => Left); }
        }

        public int Width
        {
            get { return _width; }
            set { SetProperty(ref _width, value, () => Width); }
        }

        public int Height
        {
            get { return _height; }
            set { SetProperty(ref _height, value, () => Height); }
        }

        /// <summary>
        /// Cursor passed to Activate; Deactivate returns it without clearing it, so it stays
        /// readable until the next Activate.
        /// </summary>
        public Cursor PreviousToolCursor { get; private set; }

        public BoundingBoxType Type
        {
            get { return _type; }
            set
            {
                // SetProperty reports whether the value changed, so the derived mode flags are
                // re-announced only on a real change; they have no fields of their own and would
                // never notify otherwise.
                if (SetProperty(ref _type, value, () => Type))
                {
                    NotifyPropertyChanged("IsActive");
                    NotifyPropertyChanged("IsChipFrameEnabled");
                    NotifyPropertyChanged("IsAddTrackerEnabled");
                    NotifyPropertyChanged("IsMoveTrackerEnabled");
                    NotifyPropertyChanged("IsRemoveTrackerEnabled");
                }
            }
        }
        public bool IsActive
        {
            get { return Type != BoundingBoxType.None; }
        }

        public bool IsChipFrameEnabled
        {
            get { return Type == BoundingBoxType.ChipFrame; }
        }

        public bool IsAddTrackerEnabled
        {
            get { return Type == BoundingBoxType.AddTracker; }
        }

        public bool IsMoveTrackerEnabled
        {
            get { return Type == BoundingBoxType.MoveTracker; }
        }

        public bool IsRemoveTrackerEnabled
        {
            get { return Type == BoundingBoxType.RemoveTracker; }
        }

        /// <summary>
        /// Restores the -1 sentinels and drops the anchor, so the next Update starts a new box
        /// instead of stretching the old one.
        /// </summary>
        private void Reset()
        {
            Top = -1;
            Left = -1;
            Width = -1;
            Height = -1;

            _anchor = null;
        }

        private static System.Windows.Input.Cursor GetCursor(String filename)
        {
            // Loads the .cur file from the application's pack resources through a relative Uri; it
            // throws if the resource cannot be found.
            return new System.Windows.Input.Cursor(System.Windows.Application.GetResourceStream(new Uri(filename, UriKind.Relative)).Stream);
        }

        private const String SelectCursor = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByRectangle.cur";
        /// <summary>
        /// Lazy loads each cursor on first use only and then shares one instance across all
        /// instances of this class.
        /// </summary>
        internal static readonly Lazy<System.Windows.Input.Cursor> CachedSelectCursor =
            new Lazy<System.Windows.Input.Cursor>(() => GetCursor(SelectCursor));

        private const String InsertCursor = "/ArcGIS.Desktop.Resources;component/Cursors/InsertRectangle.cur";
        internal static readonly Lazy<System.Windows.Input.Cursor> CachedInsertCursor =
            new Lazy<System.Windows.Input.Cursor>(() => GetCursor(InsertCursor));

        private const String RemoveCursor = "/ArcGIS.Desktop.Resources;component/Cursors/XOnly.cur";
        internal static readonly Lazy<System.Windows.Input.Cursor> CachedRemoveCursor =
            new Lazy<System.Windows.Input.Cursor>(() => GetCursor(RemoveCursor));

        private Point? _anchor;
        private bool _isPersistant;
        private BoundingBoxType _type;

        internal System.Windows.Input.Cursor Activate(BoundingBoxType type, bool isPersistant = false, System.Windows.Input.Cursor previous = null)
        {
            // Clears any box left from an earlier gesture before the new mode takes effect.
            Reset();

            _isPersistant = isPersistant;

            PreviousToolCursor = previous;

            // Assigns Type, which raises the flag notifications, and switches on the new value;
            // MoveTracker and ChipFrame share the select cursor, and None returns null.
            switch (Type = type)
            {
                case BoundingBoxType.MoveTracker:
                case BoundingBoxType.ChipFrame:
                    return CachedSelectCursor.Value;
                case BoundingBoxType.AddTracker:
                    return CachedInsertCursor.Value;
                case BoundingBoxType.RemoveTracker:
                    return CachedRemoveCursor.Value;
                default:
                    return null;
            }
        }

        internal System.Windows.Input.Cursor Deactivate()
        {
            // Type is set to None before Reset, so bindings see the mode end first; the properties
            // then go back to -1.
            Type = BoundingBoxType.None;
            _isPersistant = false;

            Reset();

            return PreviousToolCursor;
        }

        internal void Update(Point point)
        {
            // The first point only sets the anchor and leaves the box at -1, which is how a click
            // with no second point is told apart from a real box.
            if (_anchor == null)
            {
                _anchor = point;
                return;
            }
            Point anchorValue = (Point)_anchor.GetValueOrDefault();

            // Left is assigned before Width is computed from it, and Top before Height. Example:
            // anchor (10,20) and point (4,50) give Left 4, Top 20, Width 10-4=6, Height 50-20=30,
            // whichever way the drag went.
            Top = (int)Math.Min(anchorValue.Y, point.Y);
            Left = (int)Math.Min(anchorValue.X, point.X);
            Width = (int)Math.Max(anchorValue.X, point.X) - Left;
            Height = (int)Math.Max(anchorValue.Y, point.Y) - Top;
        }

        internal void OnMouseMove(MouseEventArgs args)
        {
            if (args.LeftButton == MouseButtonState.Pressed && _anchor != null)
            {
                // The position is taken relative to the element that raised the event, the same
                // frame Update expects for every point.
                Update(args.GetPosition((IInputElement)args.Source));
            }
        }

        internal void OnMouseEnter(MouseEventArgs args)
        {
            // Entering with the button already released drops a drag that left the element and
            // ended outside it, so it cannot resume when the pointer comes back.
            if (args.LeftButton != MouseButtonState.Pressed)
            {
                Reset();
            }
        }

        /// <summary>
        /// Returns Rect.Empty in ChipFrame mode when the box has no area, and in any mode when no
        /// box was drawn. Other modes return the box even if it has zero size.
        /// </summary>
        internal Rect OnMouseButtonUp(MouseButtonEventArgs args)
        {
            try
            {
                Update(args.GetPosition((IInputElement)args.Source));

                // Width or Height at -1 means Update has only set the anchor, so there is no box
                // to return.
                if (Width >= 0 && Height >= 0 && (!IsChipFrameEnabled || (Width > 0 && Height > 0)))
                {
                    return new Rect(Left, Top, Width, Height);
                }
            }
            finally
            {
                // Runs after the Rect has been built and before the caller receives it, so the
                // properties are already back to -1 when the caller reads the result.
                if (!_isPersistant)
                {
                    Deactivate();
                }

                // In persistent mode the mode stays active and only the box is cleared, ready for
                // the next drag.
                Reset();
            }

            return Rect.Empty;
        }
    }
}
