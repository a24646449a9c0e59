/*
 * Lets the user reorder the rows of the dialog's colour table by dragging them, and defines two
 * models: a wrapper over a map, layout or style project item, and a source-to-target colour pair
 * with display labels. The window's mouse handlers share three pieces of state: isPressed,
 * isDragged and the _selected snapshot. Button-down over the grid fills the snapshot. Moving with
 * the button held starts a drag-and-drop of the selected items. A move seen after release, while
 * isPressed is still set, moves the selected items to just after the row under the pointer. A
 * DropDownColorPicker on the path from the pointer to a row stops the row lookup.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CIM = ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Dialogs
{
    // Core here is the desktop core (the item's Name and Path), not this part's Internal.Core.
    using Core = ArcGIS.Desktop.Core;
    /// <summary>
    /// Interaction logic for ReplaceColorsDialogView.xaml
    /// </summary>
    internal partial class ReplaceColorsDialogView : MetroWindow
    {
        public ReplaceColorsDialogView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the rows that were selected when the button went down on an already-selected row,
        /// and is empty otherwise. MouseMove re-adds these rows to the selection before dragging,
        /// and the reorder branch refills the list with the current selection in display order.
        /// </summary>
        private List<ReplaceColorItem> _selected = new List<ReplaceColorItem>();
        /// <summary>
        /// True from button-down on the grid until button-up on the grid, a press on a colour
        /// picker, or a completed reorder. MouseMove's reorder branch only runs while this is still
        /// true after the button is released.
        /// </summary>
        private bool isPressed;
        /// <summary>
        /// Set by any move with the left button held, and cleared on button-up when that handler
        /// reaches its end.
        /// </summary>
        private bool isDragged;

        /// <summary>
        /// Walks up from the parent of child (child itself is never returned) to the nearest
        /// ancestor of type T. Returns null at the root, or as soon as a DropDownColorPicker is
        /// met, so a press inside a picker is not attributed to the row that hosts it.
        /// </summary>
        private T FindVisualParent<T>(DependencyObject child)
        where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(child);

            if (parent is null || parent is DropDownColorPicker)
                return null;

            T correctlyTyped = parent as T;
            if (correctlyTyped != null)
            {
                return correctlyTyped;
            }

            return FindVisualParent<T>(parent);
        }

        private void ColorTable_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid is null)
                return;
            // Clearing isPressed on every button-up over the grid keeps a normal click from later
            // triggering the reorder branch of ColorTable_MouseMove.
            isPressed = false;
            if (e.LeftButton == MouseButtonState.Released && e.ChangedButton == MouseButton.Left && isDragged)
            {
                if (dataGrid.SelectedItems.Count == 0)
                {
                    return;
                }
                Point position = e.GetPosition(this as IInputElement);
                HitTestResult result = VisualTreeHelper.HitTest(this, position);
                if (result is null)
                {
                    return;
                }

                DependencyObject target = result.VisualHit;
                if (target is null)
                {
                    return;
                }

                while (VisualTreeHelper.GetParent(target) != null && !(target is DataGridRow))
                {
                    target = VisualTreeHelper.GetParent(target);

                }
                if (target is null)
                    return;
                if (!(target is DataGridRow))
                    return;
            }
            isDragged = false;
            isPressed = false;
        }

        private void ColorTable_MouseMove(object sender, MouseEventArgs e)
        {
            if (!(sender is DataGrid dataGrid))
                return;
            base.OnMouseMove(e);
            // With the button held, a drag of the current selection starts only if the pointer is
            // over a row that is already selected.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Set before any of the checks below, so the next button-up sees a drag even when
                // no drag-and-drop was started.
                isDragged = true;
                
                if (dataGrid.SelectedItems.Count == 0)
                {
                    return;
                }
                // Hit-tests in window coordinates, then climbs from the visual hit to the
                // enclosing DataGridRow. Meeting a picker on the way aborts, so pressing and
                // moving inside a picker never drags rows.
                Point position = e.GetPosition(this as IInputElement);
                HitTestResult result = VisualTreeHelper.HitTest(this, position);
                if (result is null)
                {
                    return;
                }

                DependencyObject target = result.VisualHit;

                if (target is null)
                {
                    return;
                }
                while (VisualTreeHelper.GetParent(target) != null && !(target is DataGridRow))
                {
                    if (target is DropDownColorPicker)
                        return;
                    target = VisualTreeHelper.GetParent(target);

                }
                if (target is null)
                    return;
                if (!(target is DataGridRow row))
                    return;
                if (dataGrid.SelectedItems.Contains(row.DataContext))
                {
                    // Restores the rows snapshotted at button-down. Dragging from one row of a
                    // multi-selection then carries the whole earlier selection, even if the click
                    // narrowed it.
                    foreach (var item in _selected)
                    {
                        if (!dataGrid.SelectedItems.Contains(item))
                            dataGrid.SelectedItems.Add(item);
                    }

                    // SetData(object) registers the list under its own type, so a drop target must
                    // ask for List<ReplaceColorItem> to read it. DoDragDrop blocks until the drop
                    // or cancel.
                    DataObject data = new DataObject();
                    data.SetData(dataGrid.SelectedItems.Cast<ReplaceColorItem>().ToList());
                    _ = DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
                    return;
                }
            }
            else if (e.LeftButton == MouseButtonState.Released && isPressed)
            {
                // Reorder branch: reached when the button is up but isPressed was not cleared by
                // the grid's button-up handler.
                if (dataGrid.SelectedItems.Count == 0)
                {
                    return;
                }
                Point position = e.GetPosition(this as IInputElement);
                HitTestResult result = VisualTreeHelper.HitTest(this, position);
                if (result is null)
                {
                    return;
                }

                DependencyObject target = result.VisualHit;

                if (target is null)
                {
                    return;
                }
                while (VisualTreeHelper.GetParent(target) != null && !(target is DataGridRow))
                {
                    if (target is DropDownColorPicker)
                        return;
                    target = VisualTreeHelper.GetParent(target);

                }
                if (target is null)
                    return;
                if (!(target is DataGridRow row))
                    return;
                // The insertion point is the position just after the row under the pointer.
                int newIndex = row.GetIndex() + 1;
                isPressed = false;

                // Rebuilt by walking dataGrid.Items, so the moved items keep their displayed order
                // rather than the order in which they were selected.
                _selected.Clear();
                // The move edits the ItemsSource list directly, through its IList interface.
                IList<ReplaceColorItem> k = dataGrid.ItemsSource as IList<ReplaceColorItem>;

                foreach (var item in dataGrid.Items)
                {
                    if (dataGrid.SelectedItems.Contains(item))
                        _selected.Add((ReplaceColorItem)item);

                }
                // Past the end, each selected item is taken out and appended, so the items end up
                // last in display order. For example, [A,B,C,D,E] with B and D selected, dropped
                // on E, gives [A,C,E,B,D].
                if (newIndex >= k.Count)
                {
                    foreach (var item in _selected)
                    {
                        k.Remove(item);
                        newIndex = k.Count;
                        k.Insert(newIndex, item);

                    }
                }
                else
                {
                    // Otherwise items are placed from last to first at the same index, each one
                    // pushing the previously placed one down. newIndex drops by one when the
                    // removed item sits before it, because the removal shifts later positions
                    // left. Trace with [A,B,C,D,E], B and D selected, dropped on C: newIndex is 3;
                    // D at 3 keeps 3, giving [A,B,C,D,E]; B at 1 makes newIndex 2, giving
                    // [A,C,B,D,E].
                    for (int i = _selected.Count - 1; i > -1; i--)
                    {
                        var item = _selected[i];
                        int idx = k.IndexOf(item);
                        if (newIndex > idx)
                            newIndex--;
                        k.Remove(item);
                        k.Insert(newIndex, item);

                    }
                }
            }
        }

        /// <summary>
        /// Preview events tunnel ahead of the grid's own mouse-down handling, so the snapshot
        /// reflects the selection before the click changes it.
        /// </summary>
        private void ColorTable_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(!(sender is DataGrid dataGrid))
                return;
            isPressed = true;

            // The snapshot is taken only when the press lands on a row that is already selected. A
            // press on an unselected row, or inside a picker, leaves _selected empty.
            _selected.Clear();
            DataGridRow row = FindVisualParent<DataGridRow>(e.OriginalSource as FrameworkElement);

            if (!(row is null) && row.IsSelected)
            {
                _selected.AddRange(dataGrid.SelectedItems.Cast<ReplaceColorItem>());
            }
        }

        /// <summary>
        /// If the picker sits inside the grid, tunnelling runs the grid's
        /// PreviewMouseLeftButtonDown first. Clearing isPressed afterwards stops a picker click
        /// from counting as a row press.
        /// </summary>
        private void DropDownColorPicker_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is DropDownColorPicker dd))
                return;
            isPressed = false;
        }
    }

    /// <summary>
    /// Wraps a map, layout or style project item and chooses Type and file extension from its
    /// runtime type. Any other object leaves Type at its default and Extension null, and ToString
    /// then falls back to the object default.
    /// </summary>
    internal class ProjectItem
    {
        private object _projectItem;
        public ProjectItem(object item)
        {
            if (item is Mapping.MapProjectItem)
            {
                Type = ProjectItemType.map;
                Extension = ".mapx";
            }
            else if (item is Layouts.LayoutProjectItem)
            {
                Type = ProjectItemType.layout;
                Extension = ".pagx";
            }
            else if (item is Mapping.StyleProjectItem)
            {
                Type = ProjectItemType.style;
                Extension = ".stylx";
            }
            _projectItem = item;
            // Must follow the Type assignment, since ToString reads the item's Name through Type.
            AutomationId = "ProjectItem_" + this.ToString();
        }

        public ProjectItemType Type { get; set; }

        public string Extension { get; set; }

        public string AutomationId { get; set; }

        /// <summary>
        /// ChangeExtension replaces anything after the last dot in the name: Map1 gives Map1.mapx,
        /// and Base.v2 gives Base.mapx. With a null Extension the extension is removed instead.
        /// </summary>
        public string FileName
        {
            get
            {
                return System.IO.Path.ChangeExtension(this.ToString(), Extension);

            }
        }
        public override string ToString()
        {
            if (Type == ProjectItemType.layout)
                return ((_projectItem as Layouts.LayoutProjectItem) as Core.Item).Name;
            else if (Type == ProjectItemType.map)
                return ((_projectItem as Mapping.MapProjectItem) as Core.Item).Name;
            else if (Type == ProjectItemType.style)
                return ((_projectItem as Mapping.StyleProjectItem) as Core.Item).Name;
            return base.ToString();
        }

        public string Path
        {
            get
            {
                if (Type == ProjectItemType.layout)
                    return ((_projectItem as Layouts.LayoutProjectItem) as Core.Item).Path;
                else if (Type == ProjectItemType.map)
                    return ((_projectItem as Mapping.MapProjectItem) as Core.Item).Path;
                else if (Type == ProjectItemType.style)
                    return ((_projectItem as Mapping.StyleProjectItem) as Core.Item).Path;
                // Unrecognised items give an empty string, not null.
                return "";
            }
        }
        public object Value
        {
            get
            {
                return _projectItem;
            }
        }
        /// <summary>
        /// Map and layout settings are built from the loaded definition's colour model and RGB/CMYK
        /// profiles, and are null when the definition cannot be obtained. A style's settings are
        /// read from its file path. Any other item gives null.
        /// </summary>
        public ArcGIS.Desktop.Internal.Mapping.ColorManagementSettings GetColorManagementSettings()
        {
            var mp = _projectItem as Mapping.MapProjectItem;
            if (!(mp is null))
            {
                var map = mp.GetMap();
                if (map is null)
                    return null;
                return new ArcGIS.Desktop.Internal.Mapping.ColorManagementSettings(map.ColorModel, map.RGBColorProfile, map.CMYKColorProfile);
            }
            var lp = _projectItem as Layouts.LayoutProjectItem;
            if (!(lp is null))
            {
                var lay = lp.GetLayout();
                if (lay is null)
                    return null;
                return new ArcGIS.Desktop.Internal.Mapping.ColorManagementSettings(lay.ColorModel, lay.RGBColorProfile, lay.CMYKColorProfile);
            }
            var sp = _projectItem as Mapping.StyleProjectItem;
            if (!(sp is null))
            {
                return ArcGIS.Desktop.Internal.Mapping.Utilities.GetColorManagementSettingsFromStylePath(sp.Path);
            }
            return null;
        }
    }
    /// <summary>
    /// One table row: a source colour, its replacement, and display labels built from each colour's
    /// components.
    /// </summary>
    internal class ReplaceColorItem : ViewModelBase, IComparable
    {
        private CIM.CIMColor _sourceColor;
        private CIM.CIMColor _targetColor;

        public ReplaceColorItem(CIM.CIMColor source, CIM.CIMColor target)
        {
            // TargetColor's setter sets Replaced to true, so the Replaced = false below must come
            // after it for a new item to start out unreplaced.
            SourceColor = source;
            TargetColor = target;
            Replaced = false;
            // Spaces in the label become underscores, so RGB 255 0 0 gives ColorItem_RGB_255_0_0.
            AutomationId = "ColorItem_" + SourceColorLabel.Replace(" ", "_");
        }

        /// <summary>
        /// The color to replace.
        /// </summary>
        public CIM.CIMColor SourceColor
        {
            get
            {
                return _sourceColor;
            }
            set
            {
                // Assigning the same value returns without raising any notification and leaves the
                // label untouched.
                if (value == _sourceColor)
                    return;

                _sourceColor = value;
                NotifyPropertyChanged(() => SourceColor);

                // The label is the colour model name followed by each component passed through
                // Convert.ToInt32. A colour of any other type, or null, leaves the previous label
                // in place, though the label change is still announced.
                if (SourceColor is CIM.CIMRGBColor)
                {
                    var c1 = SourceColor as CIM.CIMRGBColor;
                    SourceColorLabel = $"RGB {Convert.ToInt32(c1.R)} {Convert.ToInt32(c1.G)} {Convert.ToInt32(c1.B)}";
                }
                else if (SourceColor is CIM.CIMCMYKColor)
                {
                    var c1 = SourceColor as CIM.CIMCMYKColor;
                    SourceColorLabel = $"CMYK {Convert.ToInt32(c1.C)} {Convert.ToInt32(c1.M)} {Convert.ToInt32(c1.Y)} {Convert.ToInt32(c1.K)}";
                }
                else if (SourceColor is CIM.CIMSpotColor)
                {
                    var c1 = SourceColor as CIM.CIMSpotColor;
                    // Spot colours show their name and tint instead of components, with the tint
                    // word taken from the localised resources.
                    SourceColorLabel = $"SPOT {c1.Name} {Properties.Resources.ReplaceColorsTint}-{Convert.ToInt32(c1.Tint)}";
                }
                else if (SourceColor is CIM.CIMHSVColor)
                {
                    var c1 = SourceColor as CIM.CIMHSVColor;
                    SourceColorLabel = $"HSV {Convert.ToInt32(c1.H)} {Convert.ToInt32(c1.S)} {Convert.ToInt32(c1.V)}";
                }
                else if (SourceColor is CIM.CIMHSLColor)
                {
                    var c1 = SourceColor as CIM.CIMHSLColor;
                    SourceColorLabel = $"HSL {Convert.ToInt32(c1.H)} {Convert.ToInt32(c1.S)} {Convert.ToInt32(c1.L)}";
                }
                else if (SourceColor is CIM.CIMLABColor)
                {
                    var c1 = SourceColor as CIM.CIMLABColor;
                    SourceColorLabel = $"LAB {Convert.ToInt32(c1.L)} {Convert.ToInt32(c1.A)} {Convert.ToInt32(c1.B)}";
                }
                else if (SourceColor is CIM.CIMXYZColor)
                {
                    var c1 = SourceColor as CIM.CIMXYZColor;
                    SourceColorLabel = $"XYZ {Convert.ToInt32(c1.X)} {Convert.ToInt32(c1.Y)} {Convert.ToInt32(c1.Z)}";
                }
                else if (SourceColor is CIM.CIMGrayColor)
                {
                    var c1 = SourceColor as CIM.CIMGrayColor;
                    SourceColorLabel = $"Gray {Convert.ToInt32(Convert.ToInt32(c1.Level))}";
                }
                NotifyPropertyChanged(() => SourceColorLabel);
            }
        }
        /// <summary>
        /// The label for the color to replace.
        /// </summary>
        public string SourceColorLabel { get; set; }
        /// <summary>
        /// Was the color replacement completed
        /// </summary>
        public bool Replaced { get; set; }
        public string AutomationId { get; set; }
        /// <summary>
        /// The replacement color.
        /// </summary>
        public CIM.CIMColor TargetColor
        {
            get
            {
                return _targetColor;
            }
            set
            {
                // Same early return and labelling scheme as SourceColor, applied to the target
                // label.
                if (value == _targetColor)
                    return;

                _targetColor = value;
                NotifyPropertyChanged(() => TargetColor);

                if (TargetColor is CIM.CIMRGBColor)
                {
                    var c1 = TargetColor as CIM.CIMRGBColor;
                    TargetColorLabel = $"RGB {Convert.ToInt32(c1.R)} {Convert.ToInt32(c1.G)} {Convert.ToInt32(c1.B)}";
                }
                else if (TargetColor is CIM.CIMCMYKColor)
                {
                    var c1 = TargetColor as CIM.CIMCMYKColor;
                    TargetColorLabel = $"CMYK {Convert.ToInt32(c1.C)} {Convert.ToInt32(c1.M)} {Convert.ToInt32(c1.Y)} {Convert.ToInt32(c1.K)}";
                }
                else if (TargetColor is CIM.CIMSpotColor)
                {
                    var c1 = TargetColor as CIM.CIMSpotColor;
                    TargetColorLabel = $"SPOT {c1.Name} {Properties.Resources.ReplaceColorsTint}-{Convert.ToInt32(c1.Tint)}";
                }
                else if (TargetColor is CIM.CIMHSVColor)
                {
                    var c1 = TargetColor as CIM.CIMHSVColor;
                    TargetColorLabel = $"HSV {Convert.ToInt32(c1.H)} {Convert.ToInt32(c1.S)} {Convert.ToInt32(c1.V)}";
                }
                else if (TargetColor is CIM.CIMHSLColor)
                {
                    var c1 = TargetColor as CIM.CIMHSLColor;
                    TargetColorLabel = $"HSL {Convert.ToInt32(c1.H)} {Convert.ToInt32(c1.S)} {Convert.ToInt32(c1.L)}";
                }
                else if (TargetColor is CIM.CIMLABColor)
                {
                    var c1 = TargetColor as CIM.CIMLABColor;
                    TargetColorLabel = $"LAB {Convert.ToInt32(c1.L)} {Convert.ToInt32(c1.A)} {Convert.ToInt32(c1.B)}";
                }
                else if (TargetColor is CIM.CIMXYZColor)
                {
                    var c1 = TargetColor as CIM.CIMXYZColor;
                    TargetColorLabel = $"XYZ {Convert.ToInt32(c1.X)} {Convert.ToInt32(c1.Y)} {Convert.ToInt32(c1.Z)}";
                }
                else if (TargetColor is CIM.CIMGrayColor)
                {
                    var c1 = TargetColor as CIM.CIMGrayColor;
                    TargetColorLabel = $"Gray {Convert.ToInt32(c1.Level)}";
                }
                // Any accepted new target marks the item as replaced. No change notification is
                // raised for Replaced itself.
                Replaced = true;
                NotifyPropertyChanged(() => TargetColorLabel);
            }
        }

        /// <summary>
        /// The label for the replacement color.
        /// </summary>
        public string TargetColorLabel { get; set; }

        /// <summary>
        /// Any comparison through IComparable, such as a default sort of these items, throws
        /// NotSupportedException.
        /// </summary>
        public int CompareTo(object obj)
        {
            throw new NotSupportedException();
        }
    }
}
