/*
 * Maps the modifier keys held during a map selection to how the new selection combines with the
 * current one.
 */
using ArcGIS.Desktop.Mapping;
using System.Windows.Input;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    internal static class ExtensionsForModifierKeys
    {
        public static SelectionCombinationMethod GetMapSelectionCombinationMethod(this ModifierKeys keys)
        {
            // The switch matches the whole flags value, so Shift plus Control, or any other
            // combination, yields New.
            switch (keys)
            {
                case ModifierKeys.Shift:
                    return SelectionCombinationMethod.Add;
                case ModifierKeys.Control:
                    return SelectionCombinationMethod.Subtract;
                default:
                    return SelectionCombinationMethod.New;
            }
        }
    }
}
