/*
 * Collects WPF helpers: handler and token unsubscription, color-to-brush conversion through
 * CIMColorCache, screen DPI reads and unit-to-pixel conversion, visual-tree parent searches, and a
 * listener over ObservableCollection elements. The DPI code reads the screen device context
 * through System.Drawing Graphics.FromHwnd(IntPtr.Zero). GetSymbolSizeAsPixelAsync passes a point
 * symbol's envelope extent to ToPixel. OcPropertyChangedListener keeps reference-counted handler
 * registrations in step with the collection's change notifications through WPF weak event
 * managers, and re-raises element changes as its own events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using Graphics = System.Drawing.Graphics;

// ReSharper disable once CheckNamespace
namespace ArcGIS.Desktop.Intelligence.Helpers
{
    internal static class WPFHelper
    {
        /// <summary>
        /// Removes the handler only when a view model is given; a null view model is ignored
        /// instead of throwing.
        /// </summary>
        internal static void DisconnectINotifyPropertyChangedOnPropertyChanged(INotifyPropertyChanged viewModel,
                                                                              PropertyChangedEventHandler viewModelOnPropertyChanged)
        {
            if (viewModel != null)
            {
                viewModel.PropertyChanged -= viewModelOnPropertyChanged;
            }
        }

		/// <summary>
		/// Thin extension over CIMColorCache.GetOrAddBrush; any caching or freezing comes from that
		/// cache, not from this method.
		/// </summary>
		public static SolidColorBrush GetSolidColorBrushAsFrozen(this Color color)
		{
			var brush = ArcGIS.Desktop.Intelligence.Common.Helpers.CIMColorCache.GetOrAddBrush(color);
			return brush;
        }

		public static Color GetColorFromCIMColor(CIMColor CIMColor)
		{
			var color = ArcGIS.Desktop.Intelligence.Common.Helpers.CIMColorCache.GetOrAddColor(CIMColor);
			return color;
        }

		public static SolidColorBrush GetSolidColorBrushAsFrozen(this CIMColor CIMColor)
		{
			var brush = ArcGIS.Desktop.Intelligence.Common.Helpers.CIMColorCache.GetOrAddBrush(CIMColor);
			return brush;
        }

        /// <summary>
        /// Width is |XMin|+|XMax| and height is |YMin|+|YMax| of the symbol envelope, read as
        /// points and converted with the horizontal and vertical DPI. Example: XMin -5 and XMax 5
        /// give 10 pt, which at 96 DPI is round(10*96/72) = round(13.33) = 13 px.
        /// </summary>
        public static async Task<(double widthPixel, double heightPixel)> GetSymbolSizeAsPixelAsync(CIMPointSymbol symbol)
		{
			var envelopeN = await SymbolUtil.QueryPointSymbolEnvelope(symbol) as ArcGIS.Core.Internal.CIM.EnvelopeN;
			double xMinAbs = Math.Abs(envelopeN.XMin);
			double xMaxAbs = Math.Abs(envelopeN.XMax);
			double yMinAbs = Math.Abs(envelopeN.YMin);
			double yMaxAbs = Math.Abs(envelopeN.YMax);

			double w = xMinAbs + xMaxAbs;
			double h = yMinAbs + yMaxAbs;

			var widthPixel = ToPixel(w, "pt", true);
			var heightPixel = ToPixel(h, "pt", false);
			return (widthPixel, heightPixel);
		}

		/// <summary>
		/// Converts pt, mm, in or cm to device pixels using the screen DPI for the chosen axis. Any
		/// other unit string leaves the value unconverted but still rounded. Example: 25.4 mm at
		/// 120 DPI gives (25.4/25.4)*120 = 120 px.
		/// </summary>
		public static double ToPixel(double value, string unit, bool isWidth)
		{
			double dpiX = 96d;
			double dpiY = 96d;
			using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
			{
				dpiX = graphics.DpiX;
				dpiY = graphics.DpiY;
			}

			double result = value;
			double dpiTemp = isWidth ? dpiX : dpiY;

			switch (unit)
			{
				case "pt":
					result = (value * (dpiTemp / 72));
					break;
				case "mm":
					result = ((value / 25.4) * dpiTemp);
					break;
				case "in":
					result = (value * dpiTemp);
					break;
				case "cm":
					result = ((value / 2.54) * dpiTemp);
					break;
			}

			// Math.Round with no mode rounds midpoints to the nearest even number, so 2.5 becomes
			// 2 and 3.5 becomes 4.
			return Math.Round(result);
		}
        /// <summary>
        /// Calls the unsubscribe action only for a non-null token and always returns null. A caller
        /// can therefore write token = token.UnsubscribeToken(SomeEvent.Unsubscribe) and clear its
        /// field in the same statement.
        /// </summary>
        public static SubscriptionToken UnsubscribeToken(this SubscriptionToken subscriptionToken, Action<SubscriptionToken> unsubscribeMethod)
        {
            if (subscriptionToken != null)
            {
                unsubscribeMethod(subscriptionToken);
            }
            return null;
        }

        /// <summary>
        /// Returns 96x96 in test mode or when defaultDpi is set. Otherwise it reads the screen DPI
        /// on the current thread, or on the UI thread through Utilities.RunOnUIThread when
        /// forceUiThread is true.
        /// </summary>
        public static (int dpiX, int dpiY) GetDpi(bool defaultDpi = false, bool forceUiThread = false)
        {
            (int dpiX, int dpiY) defaultValue = (96, 96);

            // The non-short-circuit | evaluates both operands; for bools the result equals that of
            // ||.
            if (FrameworkApplication.TestMode | defaultDpi)
                return defaultValue;

            if (!forceUiThread)
                return GetScreenDpi();

            return Utilities.RunOnUIThread<(int dpiX, int dpiY)>(GetScreenDpi);
        }

        /// <summary>
        /// Find a visual parent from a visual child
        /// </summary>
        /// <typeparam name="T">Type of visual parent to be found</typeparam>
        /// <param name="obj">Visual child</param>
        /// <returns>The first visual parent of type T</returns>
        internal static T FindVisualParentOrSelf<T>(DependencyObject obj) where T : DependencyObject
        {
            // Unlike FindVisualParent, this returns the starting object itself when it is a T,
            // including a subclass of T.
            if (obj is T parent)
                return parent;
            
            var itemsControl = VisualTreeHelper.GetParent(obj);
            // The walk matches only the exact runtime type T, so an ancestor that derives from T
            // is passed over; reaching the root leaves null.
            while (itemsControl != null && itemsControl.GetType() != typeof(T))
            {
                itemsControl = VisualTreeHelper.GetParent(itemsControl);
            }

            return itemsControl as T;
        }

        /// <summary>
        /// Find a visual parent from a visual child
        /// </summary>
        /// <typeparam name="T">Type of visual parent to be found</typeparam>
        /// <param name="obj">Visual child</param>
        /// <returns>The first visual parent of type T</returns>
        internal static T FindVisualParent<T>(DependencyObject obj) where T : DependencyObject
        {
            // Starts at obj's parent, so obj itself is never returned. The walk stops at the first
            // ancestor whose exact type is T, or returns null at the root.
            var itemsControl = VisualTreeHelper.GetParent(obj);
            while (itemsControl != null && itemsControl.GetType() != typeof(T))
            {
                itemsControl = VisualTreeHelper.GetParent(itemsControl);
            }

            return itemsControl as T;
        }

        /// <summary>
        /// Find a parent of a visual child with alternative item to be excluded
        /// </summary>
        /// <typeparam name="T">Type of visual parent to be found</typeparam>
        /// <param name="obj">Visual child</param>
        /// <returns>The first visual parent of type T</returns>
        internal static T FindVisualParent<T, TAlternativeParentToExclude>(DependencyObject obj) where T : DependencyObject
            where TAlternativeParentToExclude : DependencyObject
        {
            // Stops at whichever of T or TAlternativeParentToExclude comes first. If the excluded
            // type is reached first, the as-cast yields null, so a T further up is not found.
            var itemsControl = VisualTreeHelper.GetParent(obj);
            while (itemsControl != null && itemsControl.GetType() != typeof(T) &&
                   itemsControl.GetType() != typeof(TAlternativeParentToExclude))
            {
                itemsControl = VisualTreeHelper.GetParent(itemsControl);
            }

            return itemsControl as T;
        }

		/// <summary>
		/// Rounds the fractional DPI from the screen device context to int, and disposes the
		/// Graphics object before returning.
		/// </summary>
		internal static (int dpiX, int dpiY) GetScreenDpi()
		{
			using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
			{
				int dpix = (int)Math.Round(graphics.DpiX);
				int dpiy = (int)Math.Round(graphics.DpiY);
				return (dpiX: dpix, dpiY: dpiy);
			}
		}

		/// <summary>
		/// PropertyChangedListener of ObservableCollection elements
		/// </summary>
		/// <typeparam name="T"></typeparam>
		internal class OcPropertyChangedListener<T> : INotifyPropertyChanged where T : INotifyPropertyChanged
        {
            private readonly ObservableCollection<T> _collection;
            private readonly string _propertyName;
            /// <summary>
            /// Maps each distinct element, compared by reference, to the number of times it has
            /// been added. Handlers are attached on the first occurrence and removed only when the
            /// last occurrence leaves.
            /// </summary>
            private readonly Dictionary<T, int> _items = new Dictionary<T, int>(new ObjectIdentityComparer());

            /// <summary>
            /// Subscribes to the elements already present before hooking collection changes. A null
            /// propertyName becomes empty, which PropertyChangedEventManager treats as listening to
            /// all properties.
            /// </summary>
            public OcPropertyChangedListener(ObservableCollection<T> collection, string propertyName = "")
            {
                _collection = collection;
                _propertyName = propertyName ?? "";

                AddRange(collection);
                CollectionChangedEventManager.AddHandler(collection, CollectionChanged);
            }

            private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        AddRange(e.NewItems.Cast<T>());
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        RemoveRange(e.OldItems.Cast<T>());
                        break;
                    // Adding before removing stops the count from reaching zero when an element
                    // replaces itself. Example: replacing A with A moves its count 1→2→1, so its
                    // handlers stay attached.
                    case NotifyCollectionChangedAction.Replace:
                        AddRange(e.NewItems.Cast<T>());
                        RemoveRange(e.OldItems.Cast<T>());
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        Reset();
                        break;
                    case NotifyCollectionChangedAction.Move:
                        // nothing to do
                        break;
                    default:
                        // Any action outside the five known ones throws.
                        throw new ArgumentOutOfRangeException();
                }
            }

            private void AddRange(IEnumerable<T> newItems)
            {
                foreach (var item in newItems)
                {
                    if (!_items.TryAdd(item, 1))
                    {
                        // this is a roundabout way of ensuring the same item added multiple times
                        // increments a counter instead so that the exact match should be removed as many
                        // times as it was added.
                        _items[item]++;
                    }
                    else
                    {
                        // Runs only on an element's first occurrence. It attaches a
                        // PropertyChanged listener filtered to _propertyName, plus an
                        // ErrorsChanged listener when the element implements INotifyDataErrorInfo.
                        PropertyChangedEventManager.AddHandler(item, ChildPropertyChanged,
                                                                     _propertyName);
                        if (item is INotifyDataErrorInfo yInfo)
                            ErrorsChangedEventManager.AddHandler(yInfo, ChildErrorsChanged);
                    }
                }
            }

            private void RemoveRange(IEnumerable<T> oldItems)
            {
                foreach (var item in oldItems)
                {
                    // Each removed item must have been added before; for an unknown item the
                    // indexer throws KeyNotFoundException.
                    _items[item]--;

                    if (_items[item] == 0)
                    {
                        _items.Remove(item);
                        PropertyChangedEventManager.RemoveHandler(item, ChildPropertyChanged,
                                                                        _propertyName);
                        if (item is INotifyDataErrorInfo yInfo)
                            ErrorsChangedEventManager.RemoveHandler(yInfo, ChildErrorsChanged);
                    }
                }
            }

            private void Reset()
            {
                // Copies the keys first so the dictionary is not changed while it is being
                // enumerated. AddRange then rebuilds all counts from the collection's current
                // contents.
                var items = _items.Keys.ToList();
                for (var index = 0; index < items.Count; index++)
                {
                    var item = items[index];
                    PropertyChangedEventManager.RemoveHandler(item, ChildPropertyChanged, _propertyName);
                    if (item is INotifyDataErrorInfo yInfo)
                        ErrorsChangedEventManager.RemoveHandler(yInfo, ChildErrorsChanged);
                    _items.Remove(item);
                }

                AddRange(_collection);
            }

            /// <summary>
            /// Raised with the element as sender.
            /// </summary>
            public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

            protected virtual void ChildErrorsChanged(object sender, DataErrorsChangedEventArgs e)
            {
                ErrorsChanged?.Invoke(sender, e);
            }

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Passes the element, not the listener, as sender, so subscribers can tell which
            /// element changed.
            /// </summary>
            protected virtual void ChildPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                PropertyChanged?.Invoke(sender, e);
            }

            private class ObjectIdentityComparer : IEqualityComparer<T>
            {
                /// <summary>
                /// Reference equality and RuntimeHelpers.GetHashCode ignore any Equals or
                /// GetHashCode overrides on T. Two equal but distinct elements are therefore
                /// counted separately, and a hash that changes with element state cannot lose an
                /// entry.
                /// </summary>
                public bool Equals(T x, T y) => ReferenceEquals(x, y);

                public int GetHashCode(T obj) => System.Runtime.CompilerServices.RuntimeHelpers
                                                       .GetHashCode(obj);
            }
        }

        internal static class OcPropertyChangedListener
        {
            /// <summary>
            /// Factory that lets the compiler infer T from the collection argument.
            /// </summary>
            public static OcPropertyChangedListener<T> Create<T>(
               ObservableCollection<T> collection, string propertyName = "") where T : INotifyPropertyChanged =>
               new OcPropertyChangedListener<T>(collection, propertyName);
        }

    }
}
