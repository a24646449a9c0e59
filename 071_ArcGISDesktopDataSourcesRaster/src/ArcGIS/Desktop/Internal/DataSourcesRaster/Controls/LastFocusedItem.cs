/*
 * Picks the input element that should receive focus inside a WPF element and hands it to the
 * property the extension is applied to. ProvideValue either returns the element at once, when the
 * target is already loaded, or waits for the target's Loaded event. In that handler it either
 * moves keyboard focus or stores the element in the target property. GetLastFocusedElement walks
 * the visual tree, passing a predicate that rejects focus scopes. It prefers a search text box
 * that has text, then a selected list box item whose DataContext is a RasterFunctionItemViewModel.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Controls
{
    /// <summary>
    /// Markup extension that will return the focused input element
    /// that is to be bound to a dependency object. This extension looks into the visual 
    /// tree to find the descendant that is focused.
    /// </summary>
    internal sealed class LastFocusedItem : MarkupExtension
    {
        public LastFocusedItem()
        { }

        /// <see cref="MarkupExtension.ProvideValue"/>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // A missing service, or one of another type, gives null through the as-cast, so no
            // value is provided.
            IProvideValueTarget valTarget
                = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            if (valTarget == null)
                return null;

            // Targets that are not FrameworkElements get no lookup and fall through to null.
            FrameworkElement fe = valTarget.TargetObject as DependencyObject as FrameworkElement;
            // Captured before the Loaded handler is attached, because the handler reads it later
            // through the closure.
            object targetProperty = valTarget.TargetProperty;
            if (fe != null)
            {
                // Until the element is loaded there is no visual tree to search, so null is
                // returned now and the value is applied from the Loaded handler, which stays
                // attached for any later Loaded events.
                if (!fe.IsLoaded)
                    fe.Loaded += delegate (object sender, RoutedEventArgs e)
                    {
                        // Hidden elements are skipped.
                        if (!fe.IsVisible)
                            return;
                        IInputElement el = GetLastFocusedElement(fe);
                        if (targetProperty is DependencyProperty && el != null)
                        {
                            // For FocusedElement, keyboard focus is moved rather than the property
                            // being set.
                            if (targetProperty == FocusManager.FocusedElementProperty)
                            {
                                Keyboard.Focus(el);
                            }
                            else
                            {
                                fe.SetValue((DependencyProperty)targetProperty, el);
                            }
                        }
                    };
                else
                    return GetLastFocusedElement(fe);
            }
            return null;
        }
        
        /// <summary>
        /// Also used as a static helper; callers get null when nothing qualifies.
        /// </summary>
        public static IInputElement GetLastFocusedElement(IInputElement fe)
        {
            // Any exception during the walk is swallowed and yields null.
            try
            {
                DependencyObject parent = fe as DependencyObject;
                if (parent == null)
                    return null;


                // first look for any searchtextboxes that have text
                SearchTextBox sb = DataSourcesRasterUtils.EnumerateVisualTree(parent, c => !FocusManager.GetIsFocusScope(c))
                                   .Select(elem => new
                                   {
                                       elem,
                                       sb = elem as SearchTextBox
                                   })
                                   .Where(a => a.sb != null && !string.IsNullOrEmpty(a.sb.Text))
                                   .Select(a => a.sb)
                                   .FirstOrDefault();

                // The first search box found that has text is used.
                if (sb != null && !string.IsNullOrEmpty(sb.Text))
                {
                    // The caret goes after the last character, so text "abc" gives CaretIndex 3
                    // and further typing appends.
                    sb.CaretIndex = sb.Text.Length;
                    return sb;
                }
                // then look for selected raster functions
                return DataSourcesRasterUtils.EnumerateVisualTree(parent, c => !FocusManager.GetIsFocusScope(c))
                                       .Select(vc => new
                                       {
                                           vc,
                                           lbi = vc as ListBoxItem
                                       })
                                       .Where(a => a.lbi != null && a.lbi.IsSelected && a.lbi.DataContext is RasterFunctionItemViewModel)
                                       .Select(a => a.lbi).FirstOrDefault();
            }
            catch { }

            return null;
        }
    }
}
