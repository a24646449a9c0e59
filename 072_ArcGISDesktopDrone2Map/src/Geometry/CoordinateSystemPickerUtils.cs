using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace ArcGIS.Desktop.Drone2Map.Geometry
{
    /// <summary>
    /// Lets the user choose a coordinate system in the coordinate system picker.
    /// </summary>
    internal class CoordinateSystemPickerUtils
    {
        public static CoordinateSystemPickerUtils Instance { get; } = new CoordinateSystemPickerUtils();

        /// <summary>
        /// Shows the picker at the current spatial reference (vertical and projected systems as asked)
        /// and answers the one chosen and whether the picker was confirmed; a cancelled picker, or a
        /// geographic choice where none is allowed, answers null. With keepVertical the current
        /// vertical system stays on a chosen horizontal one that has none.
        /// </summary>
        public (SpatialReference, bool) ChooseSpatialReference(SpatialReference current, bool showVcs, bool allowGcs, bool showPcs, bool keepVertical = true)
        {
            var props = new CoordinateSystemPickerProperties { ShowVcs = showVcs, ShowPcs = showPcs };
            props.SetSpatialReference(current);
            var ok = new Button { Content = "OK", IsDefault = true };
            var panel = new DockPanel();
            DockPanel.SetDock(ok, Dock.Bottom);
            panel.Children.Add(ok);
            panel.Children.Add(new CoordinateSystemPicker { Properties = props });
            var window = new ProWindow { Content = panel, Owner = FrameworkApplication.Current?.MainWindow, Width = 400, Height = 500 };
            ok.Click += (s, e) => window.DialogResult = true;
            if (window.ShowDialog() != true)
                return (null, false);
            var sr = props.SpatialReference;
            if (sr == null || (sr.IsGeographic && !allowGcs))
                return (null, true);
            if (keepVertical && current?.VcsWkid > 0 && sr.VcsWkid <= 0)
                sr = SpatialReferenceBuilder.CreateSpatialReference(sr.Wkid, current.VcsWkid);
            return (sr, true);
        }
    }
}
