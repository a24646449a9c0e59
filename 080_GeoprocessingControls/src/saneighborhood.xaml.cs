/*
 * Filters keystrokes in the neighborhood parameter inputs according to which kind of neighborhood
 * they describe. The kind is recognized from the names of the first three parameters and the
 * parameter count, and each kind allows its own set of keys. Ctrl and the key right after it
 * always pass, which needs _prevKey to persist between calls. Keys that are neither allowed nor
 * navigational are marked handled.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.TextFormatting;
using System.Windows.Input;


using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core.Utilities;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace Geoprocessing.Controls
{
    /// <summary>
    /// Interaction logic for saneighborhood.xaml
    /// </summary>
    internal partial class NbdEventHandler : ResourceDictionary
    {
        /// <summary>
        /// Remembers whether the last key was Ctrl, so a following shortcut key such as V is let
        /// through.
        /// </summary>
        private Key _prevKey;
        private void Param_KeyDown(object sender, KeyEventArgs e)
        {
            // Acts only when the sender is an ItemsControl bound to a paramBase array; otherwise
            // every key passes untouched.
            if (sender is ItemsControl itemsControl && itemsControl.ItemsSource is paramBase[] parameterArray)
            {
                var parameterCount = parameterArray.Count();
                if (parameterCount > 0)
                {
                    // Starts as accepted, so a neighborhood kind that no rule below recognizes
                    // accepts any key.
                    var isEventKeyHandled = true;
                    var isEventKeyMinus = e.Key == Key.OemMinus || e.Key == Key.Subtract;
                    bool isEventKeyControl = e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl;
                    var isEventKeyDecimal = e.Key == Key.Decimal || e.Key == Key.OemPeriod;
                    var isEventKeyEditAction = e.Key == Key.Delete || e.Key == Key.Back;
                    var isEventKeyNumericalInput = e.Key >= Key.D0 && e.Key <= Key.D9 || e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9;
                    var isEventKeyNavigational = e.Key == Key.Tab || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down;
                    string param1 = null; 
                    string param2 = null; 
                    string param3 = null;
                    var parameterCountLong = parameterArray.Count();
                    if (parameterCountLong > 0)
                    {
                        param1 = parameterArray[0].Name;
                    }
                    if (parameterCountLong > 1)
                    {
                        param2 = parameterArray[1].Name;
                    }
                    if (parameterCountLong > 2)
                    {
                        param3 = parameterArray[2].Name;
                    }
                    //Radius Parameter type is a double which may need to be restricted
                    if (param1 != null && param1.Equals(Properties.Resources.saNeighborhood_RADIUS) && parameterCountLong == 3 || (param1 != null && param1.Equals(Properties.Resources.saNeighborhood_INNER_RADIUS) || param2 != null && param2.Equals(Properties.Resources.saNeighborhood_OUTER_RADIUS)))
                    {
                        isEventKeyHandled = isEventKeyEditAction || isEventKeyDecimal || isEventKeyNumericalInput || isEventKeyMinus;
					}
                    //Height and Width parameter type is a double which may need to be restricted
                    if (param1 != null && param1.Equals(Properties.Resources.saNeighborhood_WIDTH) || param2 != null && param2.Equals(Properties.Resources.saNeighborhood_HEIGHT))
                    {
                        // The third parameter holds the units; cell units allow only whole
                        // numbers, map units also allow a decimal point, and any other unit text
                        // keeps the earlier result.
                        if (parameterArray[2].Value.Equals(Properties.Resources.saNeighborhood_UNITS_CELL, StringComparison.CurrentCultureIgnoreCase))
                        {
                        isEventKeyHandled = !isEventKeyMinus && (isEventKeyEditAction || isEventKeyNumericalInput);
                        }
                        else if (parameterArray[2].Value.Equals(Properties.Resources.saNeighborhood_UNITS_MAP, StringComparison.CurrentCultureIgnoreCase))
                        {
                            isEventKeyHandled = !isEventKeyMinus && (isEventKeyEditAction || isEventKeyNumericalInput || isEventKeyDecimal);
                        }
                    }
                    //Wedge Parameter type is a double which may need to be restricted
                    if (parameterCountLong == 5 && param1 != null && param1.Equals(Properties.Resources.saNeighborhood_RADIUS) && param2 != null && param2.Equals(Properties.Resources.saNeighborhood_START_ANGLE) && param3 != null && param3.Equals(Properties.Resources.saNeighborhood_END_ANGLE))
                    {
                        isEventKeyHandled = isEventKeyEditAction || isEventKeyDecimal || isEventKeyNumericalInput || isEventKeyMinus;
                    }

                    //	A Ctrl key, and the key right after it, are always let through.
                    if ((isEventKeyControl))
                    {
                        isEventKeyHandled = true;
                        _prevKey = e.Key;               // remember for the next key
                    }
                    else if ((_prevKey == Key.LeftCtrl) || (_prevKey == Key.RightCtrl))
                        isEventKeyHandled = true;
                    // Any key other than Ctrl clears the memory, so only the single key directly
                    // after Ctrl is exempt; for example Ctrl, V, X lets V through but filters X.
                    if (!(isEventKeyControl))
                        _prevKey = Key.None;                // forget if the current key is not Ctrl

                    // swallow keys that are neither accepted nor navigation
                    if (!isEventKeyHandled && !isEventKeyNavigational)
                    {
                        // Marking the event handled keeps later handlers along the event route
                        // from processing the key.
                        e.Handled = true;
                    }
                }
            }
        }
	}
} // Geoprocessing.Controls
