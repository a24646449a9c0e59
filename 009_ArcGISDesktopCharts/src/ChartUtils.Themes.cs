/*
 * Collects chart-theme saving and deleting, list-reordering helpers for chart data grids, and
 * field and number-format checks in the shared ChartUtils class. SaveThemeAsync reads the active
 * chart's CIM definition and copies its styling into a ChartTheme. It then writes the theme as a
 * .ctx file under the ApplicationData folder and adds it to the shared _themeItemCollection
 * gallery, which DeleteThemeAsync later removes entries and files from. MoveUpItems, MoveDownItems
 * and DragDropItem reorder an ObservableCollection and, when given a CIM array, apply the same
 * permutation to it, with cimOffset mapping row i to array slot i + cimOffset. The field helpers
 * read dataset metadata through QueuedTask.Run and return empty or unchanged lists when that
 * fails.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using System.Collections.ObjectModel;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Charts
{
    internal static partial class ChartUtils
    {
        /// <summary>
        /// Builds a ChartTheme from the active chart, saves it as a new gallery file and returns
        /// it. A default-constructed ChartTheme comes back when there is no active chart, when its
        /// CIM is null, or when any step throws, and in those cases nothing is written or added to
        /// the gallery. relatedChartTypes falls back to an empty list.
        /// </summary>
        public static async Task<ChartTheme> SaveThemeAsync(List<SeriesType> relatedChartTypes = null, bool useExclude = true)
        {

            Chart chart = GetActiveChart();
            if (chart == null)
            {
                return new ChartTheme();
            }
            try
            {
                // The CIM definition is the single source for every value copied below; the CIM
                // objects are assigned by reference, not cloned here.
                CIMChart cimChart = await chart.getCIMChartAsync();
                if (cimChart == null)
                {
                    return new ChartTheme();
                }

                ChartTheme themeStyle = new ChartTheme();

                themeStyle.Background = cimChart.GeneralProperties.BackgroundSymbolProperties;
                themeStyle.GridLines = cimChart.GeneralProperties.GridLineSymbolProperties;
                themeStyle.VerticalGridLines = cimChart.GeneralProperties.VerticalGridLineSymbolProperties;
                themeStyle.TitleText = cimChart.GeneralProperties.TitleText;
                themeStyle.LegendText = cimChart.Legend.LegendText;
                themeStyle.LegendTitle = cimChart.Legend.LegendTitle;
                //all axes have similar properties
                themeStyle.AxisLines = cimChart.Axes[0].AxisLineSymbolProperties;
                themeStyle.XAxisLine = cimChart.Axes[0].AxisLineSymbolProperties;
                themeStyle.AxisLabels = cimChart.Axes[0].LabelText;
                themeStyle.XAxisLabels = cimChart.Axes[0].LabelText;
                themeStyle.AxisTitles = cimChart.Axes[0].TitleText;
                themeStyle.XAxisTitle = cimChart.Axes[0].TitleText;

                // Axes 1 and 3 are read only when the array is long enough, so on a two-axis chart
                // the right-Y fields stay unset.
                if (cimChart.Axes.Length > 1)
                {
                    themeStyle.YAxisLine = cimChart.Axes[1].AxisLineSymbolProperties;
                    themeStyle.YAxisLabels = cimChart.Axes[1].LabelText;
                    themeStyle.YAxisTitle = cimChart.Axes[1].TitleText;
                }
                if (cimChart.Axes.Length > 3)
                {
                    //the right y axis is axis 3
                    themeStyle.YRightAxisLine = cimChart.Axes[3].AxisLineSymbolProperties;
                    themeStyle.YRightAxisLabels = cimChart.Axes[3].LabelText;
                    themeStyle.YRightAxisTitle = cimChart.Axes[3].TitleText;
                }

                themeStyle.DescriptionText = cimChart.GeneralProperties.FooterText;

                if (cimChart.Series != null && cimChart.Series.Length > 0)
                {
                    // Data labels come from the first series on vertical axis 1; if there is none,
                    // the FirstOrDefault default makes Series[0] the fallback, so the value is
                    // never taken from an empty match.
                    themeStyle.DataLabels = cimChart.Series.FirstOrDefault(s => s.VerticalAxis == 1, cimChart.Series[0]).DataLabelText;
                    //only assign the right y axis text if there is one
                    if (cimChart.Series.Any(s => s.VerticalAxis != 1))
                    {
                        // Only the first series found on an axis other than 1 supplies the
                        // right-axis label style; any further series on that axis are ignored.
                        themeStyle.YRightDataLabels = cimChart.Series.First(s => s.VerticalAxis != 1).DataLabelText;
                    }
                    //series specific props are taken from the first series
                    if (cimChart.Series[0] is CIMChartBarSeries)
                    {
                        themeStyle.MovingAverageLine = (cimChart.Series[0] as CIMChartBarSeries).MovingAverageLineSymbolProperties;
                        themeStyle.DataLabelVisible = cimChart.Series[0].ShowLabels;
                    }
                    else if (cimChart.Series[0] is CIMChartLineSeries)
                    {
                        themeStyle.DataLabelVisible = cimChart.Series[0].ShowLabels;
                    }
                    else if (cimChart.Series[0] is CIMChartHistogramSeries)
                    {
                        themeStyle.HistoMeanLine = (cimChart.Series[0] as CIMChartHistogramSeries).MeanLineSymbolProperties;
                        themeStyle.HistoMedianLine = (cimChart.Series[0] as CIMChartHistogramSeries).MedianLineSymbolProperties;
                        themeStyle.HistoStdDevLine = (cimChart.Series[0] as CIMChartHistogramSeries).StandardDeviationLineSymbolProperties;
                        themeStyle.HistoDistributionLine = (cimChart.Series[0] as CIMChartHistogramSeries).DistributionLineSymbolProperties;
                        themeStyle.DataLabelVisible = cimChart.Series[0].ShowLabels;
                    }
                    else if (cimChart.Series[0] is CIMChartScatterSeries)
                    {
                        themeStyle.ScatterTrendLine = (cimChart.Series[0] as CIMChartScatterSeries).TrendLineSymbolProperties;
                    }
                    else if (cimChart.Series[0] is CIMChartDataClockSeries)
                    {
                        themeStyle.RingLabelVisible = cimChart.Series[0].ShowLabels;
                        themeStyle.WedgeLabelVisible = (cimChart.Series[0] as CIMChartDataClockSeries).ShowWedgeLabel;
                        themeStyle.WedgeLabels = (cimChart.Series[0] as CIMChartDataClockSeries).WedgeLabelText;
                        themeStyle.DataLabelVisible = cimChart.Series[0].ShowLabels;
                    }
                    else if (cimChart.Series[0] is CIMChartScatterPlotMatrixSeries)
                    {
                        themeStyle.ScatterTrendLine = (cimChart.Series[0] as CIMChartScatterPlotMatrixSeries).TrendLineSymbolProperties;
                        themeStyle.RSquareText = (cimChart.Series[0] as CIMChartScatterPlotMatrixSeries).RSquareText;
                        themeStyle.SelectionLine = (cimChart.Series[0] as CIMChartScatterPlotMatrixSeries).SelectionLineSymbolProperties;
                    }
                    else if (cimChart.Series[0] is CIMChartPieSeries)
                    {
                        themeStyle.DataLabelVisible = cimChart.Series[0].ShowLabels;
                    }
                }

                // This runs after the series checks, so for an enabled grid chart its
                // SelectionLine overwrites the one taken from a scatter-plot-matrix series.
                // RSquareText is overwritten only when the grid's scatter properties actually
                // carry one.
                if (cimChart.MultiSeriesChartProperties is CIMGridChartProperties && cimChart.MultiSeriesChartProperties.Enabled)
                {
                    themeStyle.SelectionLine = (cimChart.MultiSeriesChartProperties as CIMGridChartProperties).SelectionLineSymbolProperties;
                    themeStyle.MiniChartOutline = (cimChart.MultiSeriesChartProperties as CIMGridChartProperties).MiniChartOutlineSymbolProperties;
                    themeStyle.MiniChartTitle = (cimChart.MultiSeriesChartProperties as CIMGridChartProperties).MiniChartTitleText;
                    if ((cimChart.MultiSeriesChartProperties as CIMGridChartProperties).ScatterProperties != null &&
                        (cimChart.MultiSeriesChartProperties as CIMGridChartProperties).ScatterProperties.RSquareText != null)
                    {                    
                        themeStyle.RSquareText = (cimChart.MultiSeriesChartProperties as CIMGridChartProperties).ScatterProperties.RSquareText;
                    }                   
                }

                // Guide label style comes from the first guide on axis 0, or, failing that, from
                // the first guide on axis 1; axis 3 is checked separately for the right Y axis.
                if (cimChart.Axes[0].Guides != null && cimChart.Axes[0].Guides.Length > 0)
                {
                    themeStyle.GuideLabels = cimChart.Axes[0].Guides[0].LabelText;
                }
                else if (cimChart.Axes.Length>1 && cimChart.Axes[1].Guides != null && cimChart.Axes[1].Guides.Length > 0)
                {
                    themeStyle.GuideLabels = cimChart.Axes[1].Guides[0].LabelText;
                }
                //the right y axis is axis 3
                if (cimChart.Axes.Length > 3 && cimChart.Axes[3].Guides != null && cimChart.Axes[3].Guides.Length > 0)
                {
                    themeStyle.YRightGuideLabels = cimChart.Axes[3].Guides[0].LabelText;
                }

                themeStyle.LegendVisible = cimChart.Legend.Visible;


                // At most one of the three palette fields is filled, chosen by the ramp's runtime
                // type; other ramp types leave all three unset.
                if (cimChart.GeneralProperties.PaletteColorRamp != null)
                {
                    if(cimChart.GeneralProperties.PaletteColorRamp is CIMFixedColorRamp)
                    {
                        themeStyle.PaletteFixed = cimChart.GeneralProperties.PaletteColorRamp as CIMFixedColorRamp;
                    }
                    else if (cimChart.GeneralProperties.PaletteColorRamp is CIMMultipartColorRamp)
                    {
                        themeStyle.PaletteMultipart = cimChart.GeneralProperties.PaletteColorRamp as CIMMultipartColorRamp;
                    }
                    else if (cimChart.GeneralProperties.PaletteColorRamp is CIMRandomHSVColorRamp)
                    {
                        themeStyle.PaletteRandomHSV = cimChart.GeneralProperties.PaletteColorRamp as CIMRandomHSVColorRamp;
                    }
                }

                themeStyle.RelatedChartTypes = relatedChartTypes != null ? relatedChartTypes : new List<SeriesType>();
                themeStyle.UseExclude = useExclude;

                // The folder is ApplicationData\Esri\<product id>\CustomGallery, and it is created
                // on demand so the first save on a machine works.
                string appName = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID;
                string localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string esriLocalPath = Path.Combine(localAppDataPath, "Esri", appName);
                string CustomGalleryFolderPath = Path.Combine(esriLocalPath, "CustomGallery");
                if (!Directory.Exists(CustomGalleryFolderPath))
                {
                    Directory.CreateDirectory(CustomGalleryFolderPath);
                }

                //get a valid file name not already in the gallery
                string filePath = Path.Combine(CustomGalleryFolderPath, "CustomTheme.ctx");
                // Names are probed in order: CustomTheme.ctx first, then "<CustomTheme text>
                // 2.ctx", "<CustomTheme text> 3.ctx" and so on. If the first two exist, the loop
                // ends with themeNumber 3, and the theme name uses the same number, for example
                // "<CustomTheme text> 3".
                int themeNumber = 1;
                while (File.Exists(filePath))
                {
                    filePath = Path.Combine(CustomGalleryFolderPath, LocalResources.Local.CustomTheme + @" " + ++themeNumber + ".ctx");
                }
                themeStyle.ThemeName = LocalResources.Local.CustomTheme + @" " + themeNumber;
                // With FileOptions.DeleteOnClose, the file created here is removed again by Close.
                // An I/O failure at this point, such as no write access, goes to the catch and
                // returns an empty theme before any serialization work.
                FileStream fs = File.Create(filePath, 1, FileOptions.DeleteOnClose);
                fs.Close();

               
                // Serialization and the file write both run through QueuedTask.Run. The gallery
                // item is added only after the write finishes, so its filePath already exists on
                // disk.
                string xmlstring = await QueuedTask.Run(() => XmlUtil.SerializeCartoXObject(themeStyle));

                await QueuedTask.Run(() =>
                {
                    File.WriteAllText(filePath, xmlstring);
                });

                //insert the theme into the gallery where it can be applied
                _themeItemCollection.Add(new Ribbon.ChartThemeGalleryItem(themeStyle.ThemeName, themeStyle, null, await CreateThemeIcon(themeStyle), LocalResources.ChartPaneRes.CustomGallery, filePath, true));
                return themeStyle;
            }
            catch (Exception)
            {
                return new ChartTheme();
            }
        }

        /// <summary>
        /// Removes a gallery theme and its .ctx file, returning true only when a file was deleted
        /// and the item was dropped from _themeItemCollection. When no collection exists, no file
        /// is found or an exception is traced, it returns false and leaves the collection as it
        /// was.
        /// </summary>
        public static bool DeleteThemeAsync(Ribbon.ChartThemeGalleryItem themeItem)
        {
            if (_themeItemCollection != null)
            {
                try
                {
                    //theme to delete may or may not have a filename (from developer/user gallery) 
                    if (File.Exists(themeItem.FilePath))
                    {
                        File.Delete(themeItem.FilePath);
                        _themeItemCollection.Remove(themeItem);
                        return true;
                    }

                    //or has one manufactured from the theme name and directory path (from map)
                    string dir = Path.GetDirectoryName(themeItem.FilePath);
                    string filePath = Path.Combine(dir, themeItem.Name + ".ctx");
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                        _themeItemCollection.Remove(themeItem);
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("Delete theme: " + ex.Message);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves all selected rows into one block starting one row above the first selected row,
        /// keeping their relative order, and mirrors that move in cimProperties. For example, rows
        /// A,B,C,D with C and D selected become A,C,D,B. It returns false when nothing is selected,
        /// everything is selected, the first selected row is already at the top, or the array
        /// length is not Count + cimOffset.
        /// </summary>
        public static bool MoveUpItems<T, U>(ObservableCollection<T> itemCollection, U[] cimProperties = null, int cimOffset = 0) where T : class, Charts.IDataGridInfo
        {
            var selectedItems = itemCollection.Where(item => item.IsSelected).ToList();
            bool isValid = cimProperties != null;
            if (selectedItems.Count() == 0 || itemCollection.Count(item => !item.IsSelected) == 0
                || (isValid && itemCollection.Count() + cimOffset != cimProperties.Length))
                return false;

            int index = itemCollection.IndexOf(selectedItems.First()) - 1;
            if (index < 0)
                return false;

            // tempArray is a snapshot of the original CIM order. Every assignment below reads from
            // the snapshot, so overwriting cimProperties in place never reads an already-moved
            // value.
            U[] tempArray = null;
            if(isValid)
            {
                tempArray = new U[cimProperties.Length];
                for (int i = 0; i < cimProperties.Length; i++)
                {
                    tempArray[i] = cimProperties[i];
                }
            }
            var originalItems = itemCollection.ToList();
            var unselectedItems = itemCollection.Where(item => !item.IsSelected).ToList();

            foreach (var item in selectedItems)
            {
                // originalItems positions remain valid here because each earlier move only shifts
                // rows lying above the current selected row. In A,B,C,D with B and D selected,
                // moving B to 0 leaves D at 3, and the order ends as B,D,A,C.
                int pos = originalItems.IndexOf(item);
                itemCollection.Move(pos, index);
                if (isValid && tempArray != null)
                    cimProperties[index + cimOffset] = tempArray[pos + cimOffset];
                index++;
            }

            if (isValid && tempArray != null)
            {
                // The unselected rows displaced below the block fill the slots from the last row
                // up to index, taken from the end of the unselected list. In the A,B,C,D example,
                // slot 3 gets B's value, original position 1. Slots above the original index keep
                // their values.
                int tmp = unselectedItems.Count - 1;
                for (int i = originalItems.Count - 1; i >= index; i--)
                {
                    int k = originalItems.IndexOf(unselectedItems[tmp--]) + cimOffset;
                    if (k != -1)
                        cimProperties[i + cimOffset] = tempArray[k];
                }
            }

            return true;
        }

        /// <summary>
        /// Moves all selected rows into one block that ends one row below the last selected row,
        /// and mirrors the move in cimProperties. For example, A,B,C,D with A and B selected
        /// becomes C,A,B,D. It returns false for no selection, an all-selected list, a last
        /// selected row already at the bottom, or an array length other than Count + cimOffset.
        /// </summary>
        public static bool MoveDownItems<T, U>(ObservableCollection<T> itemCollection, U[] cimProperties = null, int cimOffset = 0) where T : class, Charts.IDataGridInfo
        {
            var selectedItems = itemCollection.Where(item => item.IsSelected).ToList();
            bool isValid = cimProperties != null;
            if (selectedItems.Count() == 0 || itemCollection.Count(item => !item.IsSelected) == 0
                || (isValid && itemCollection.Count() + cimOffset != cimProperties.Length))
                return false;

            int index = itemCollection.IndexOf(selectedItems.Last()) + 1;
            if (index >= itemCollection.Count())
                return false;

            U[] tempArray = null;
            if (isValid)
            {
                tempArray = new U[cimProperties.Length];
                for (int i = 0; i < cimProperties.Length; i++)
                {
                    tempArray[i] = cimProperties[i];
                }
            }

            var originalItems = itemCollection.ToList();
            var unselectedItems = itemCollection.Where(item => !item.IsSelected).ToList();

            // count starts one past the block's final slot and counts down as selected values are
            // written. After the first loop it equals the number of unselected rows placed above
            // the block.
            int count = index + 1;
            foreach (var item in selectedItems)
            {
                // The current index is used here rather than originalItems, because moving an
                // earlier selected row down shifts the later ones up by one.
                int pos = itemCollection.IndexOf(item);
                itemCollection.Move(pos, index);
            }

            if (isValid && tempArray != null)
            {
                // Selected values are written from the last one backwards into the slots ending at
                // the target index. In the example, B goes to slot 2 and A to slot 1, leaving
                // count at 1.
                for (int i = selectedItems.Count - 1; i >= 0; i--)
                {
                    int k = originalItems.IndexOf(selectedItems[i]);
                    cimProperties[--count + cimOffset] = tempArray[k + cimOffset];
                }
                // The first count unselected rows fill the slots above the block in their original
                // order, so slot 0 receives C's value from original position 2. Slots after the
                // block are unchanged.
                for (int j = 0; j < count; j++)
                {
                    cimProperties[j + cimOffset] = tempArray[originalItems.IndexOf(unselectedItems[j]) + cimOffset];
                }
            }

            return true;
        }

        /// <summary>
        /// Applies a drag-and-drop move described by sender, a Tuple of the dragged rows and the
        /// insert position, to the rows and to cimProperties. It returns false on a null or wrongly
        /// typed sender, an empty drag list, a null insert position, a length mismatch, or a target
        /// past the row count.
        /// </summary>
        public static bool DragDropItem<T, U>(object sender, ObservableCollection<T> itemCollection, U[] cimProperties = null, int cimOffset = 0) where T : class, Charts.IDataGridInfo
        {
            bool isValid = cimProperties != null;
            if (sender == null || (isValid && itemCollection.Count() + cimOffset != cimProperties.Length))
                return false;

            var dragDropItemsInfo = (sender as Tuple<List<IDataGridInfo>, int?>);
            if (dragDropItemsInfo == null)
                return false;

            var dragDropItems = dragDropItemsInfo.Item1;
            var insertIndex = dragDropItemsInfo.Item2;
            if (dragDropItems == null || dragDropItems.Count == 0 || insertIndex == null)
                return false;

            List<int> indexes = new List<int>();
            foreach (var item in dragDropItems)
                indexes.Add(itemCollection.IndexOf(item as T));
            // Array.Sort with a keys array reorders the dragged items by their current row index.
            // They are then moved from the highest index down, so each move leaves the positions
            // of the items still waiting unchanged.
            int[] indices = indexes.ToArray();
            IDataGridInfo[] srcArray = dragDropItems.ToArray();
            Array.Sort(indices, srcArray);

            U[] tempArray = null;
            if (isValid)
            {
                tempArray = new U[cimProperties.Length];
                for (int i = 0; i < cimProperties.Length; i++)
                    tempArray[i] = cimProperties[i];
            }

            var originalItems = itemCollection.ToList();
            foreach (var item in Enumerable.Reverse(srcArray))
            {
                int index = itemCollection.IndexOf(item as T);
                if (insertIndex == null)
                    return false;

                // The insert position counts slots before removal, so a target after the row loses
                // one. For example, dragging A in A,B,C,D to insert position 3 gives newIndex 2
                // and the order B,C,A,D.
                int newIndex = insertIndex.Value > index ? insertIndex.Value - 1 : insertIndex.Value;
                if (newIndex > itemCollection.Count())
                    return false;

                if (index != newIndex)
                {
                    int newpos = 0, offset = 0;
                    // This walks back from newIndex to the last existing row. When newIndex equals
                    // Count, offset becomes 1 and newpos lands on the last valid position, which
                    // is the array slot that receives the dragged value.
                    for (int i = newIndex; i >= 0; i--)
                    {
                        if (i >= itemCollection.Count)
                            offset = 1;
                        else
                        {
                            newpos = index > i ? i + offset : i;
                            break;
                        }
                    }

                    var start = index > newpos ? newpos : index;
                    var end = index > newpos ? index : newpos;

                    // Only the span between start and end changes. Moving up shifts that span down
                    // by one with the dragged value at newpos; moving down shifts it up by one and
                    // puts the dragged value last. Slots outside the span are copied as they were.
                    if (isValid && tempArray != null)
                    {
                        for (int i = 0; i < start; i++)
                            cimProperties[i + cimOffset] = tempArray[i + cimOffset];

                        if (index > newpos)
                        {
                            cimProperties[newpos + cimOffset] = tempArray[index + cimOffset];
                            for (int i = start + 1; i <= end; i++)
                                cimProperties[i + cimOffset] = tempArray[i - 1 + cimOffset];
                        }
                        else
                        {
                            for (int i = start; i < end; i++)
                                cimProperties[i + cimOffset] = tempArray[i + 1 + cimOffset];
                            cimProperties[newpos + cimOffset] = tempArray[index + cimOffset];
                        }

                        for (int i = end + 1; i < originalItems.Count(); i++)
                            cimProperties[i + cimOffset] = tempArray[i + cimOffset];

                        // The snapshot is refreshed after each item, so the next dragged item is
                        // moved relative to the order the previous move produced.
                        for (int i = 0; i < cimProperties.Length; i++)
                            tempArray[i] = cimProperties[i];
                    }
                }
                itemCollection.Move(index, newIndex);
            }
            return true;
        }

        /// <summary>
        /// Enables Move Up unless the first selected row is already at the top, and Move Down
        /// unless the last selected row is at the bottom. Remove is enabled whenever any row is
        /// selected.
        /// </summary>
        public static void UpdateDataGridToolbarState<T>(ObservableCollection<T> itemCollection, DataGridToolbar toolbar) where T : class, Charts.IDataGridInfo
        {
            var item = itemCollection.FirstOrDefault(state => state.IsSelected);
            toolbar.IsMoveUpEnabled = item != null && (itemCollection.IndexOf(item) != 0);
            item = itemCollection.LastOrDefault(state => state.IsSelected);
            toolbar.IsMoveDownEnabled = item != null && (itemCollection.IndexOf(item) != itemCollection.Count() - 1);
            toolbar.IsRemoveEnabled = item != null;
        }

        /// <summary>
        /// Reads the display table's field descriptions through QueuedTask.Run. Any exception gives
        /// an empty list instead of an error, so callers cannot tell a failure from a table with no
        /// fields.
        /// </summary>
        public static async Task<List<FieldDescription>> GetFieldDescriptions(IDisplayTable dispTable)
        {
            try
            {
                return await QueuedTask.Run(() =>
                {
                    return dispTable.GetFieldDescriptions();
                });
            }
            catch
            {
                return new List<FieldDescription>();
            }
        }

        /// <summary>
        /// Replaces aliases that merely repeat the field name with the dataset's alias. It edits
        /// fdList in place and returns the same list, and it does nothing when no alias equals its
        /// name.
        /// </summary>
        public static async Task<List<FieldDescription>> UpdateAliasFromDataset(List<FieldDescription> fdList, IDisplayTable dispTable)
        {

            if (fdList.Any(fd => fd.Alias == fd.Name))
            {
                try
                {
                    var fields = await QueuedTask.Run(() =>
                    {
                        try
                        {
                            // A failure while reading the table definition yields null here, and
                            // fdList is then returned unchanged.
                            return dispTable.GetTable().GetDefinition().GetFields();
                        }
                        catch (Exception)
                        {
                        }
                        return null;
                    });

                    if (fields != null)
                    {
                        for (int i = 0; i < fdList.Count(); i++)
                        {
                            if (fdList[i].Alias == fdList[i].Name)
                            {
                                // Matching is by exact, case-sensitive name. A dataset alias that
                                // is missing or empty keeps the existing alias.
                                string aliasName = fields.FirstOrDefault(fi => fi.Name == fdList[i].Name)?.AliasName;
                                if (aliasName != null && aliasName.Length > 0)
                                {
                                    fdList[i].Alias = aliasName;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return fdList;
        }


        /// <summary>
        /// Works the same as the display-table overload, but reads the fields directly from the
        /// given Table's definition.
        /// </summary>
        public static async Task<List<FieldDescription>> UpdateAliasFromDataset(List<FieldDescription> fdList, ArcGIS.Core.Data.Table table)
        {

            if (fdList.Any(fd => fd.Alias == fd.Name))
            {
                try
                {
                    var fields = await QueuedTask.Run(() =>
                    {
                        try
                        {
                            return table.GetDefinition().GetFields();
                        }
                        catch (Exception)
                        {
                        }
                        return null;
                    });

                    if (fields != null)
                    {
                        for (int i = 0; i < fdList.Count(); i++)
                        {
                            if (fdList[i].Alias == fdList[i].Name)
                            {
                                // Only fields whose alias still equals their name are looked up,
                                // so aliases that were already customized are never overwritten.
                                string aliasName = fields.FirstOrDefault(fi => fi.Name == fdList[i].Name)?.AliasName;
                                if (aliasName != null && aliasName.Length > 0)
                                {
                                    fdList[i].Alias = aliasName;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return fdList;
        }

        /// <summary>
        /// A field passes if it is visible or if its name matches any entry in ActiveFields,
        /// ignoring case. An empty array accepts only visible fields.
        /// </summary>
        public static bool CheckFieldVisibility(FieldDescription fld, string[] ActiveFields)
        {
            if (fld.IsVisible)
                return true;
            return (ActiveFields.Length == 0) ? false : Array.Exists(ActiveFields, f => f.Equals(fld.Name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Single-field form: a hidden field passes only when its name matches ActiveField,
        /// ignoring case.
        /// </summary>
        public static bool CheckFieldVisibility(FieldDescription fld, string ActiveField)
        {
            if (fld.IsVisible)
                return true;
            return ActiveField.Equals(fld.Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Maps the runtime type of nf to a SupportedNumberFormat category, where the first
        /// matching type check wins. Null or unrecognized formats stay NonCIM.
        /// </summary>
        public static bool IsNumberFormatSupported(CIMNumberFormat nf)
        {
            //can we use the template number format settings in the GUI? 
            SupportedNumberFormat numberFormatType = SupportedNumberFormat.NonCIM;
            if (nf is CIMNumericFormat)
            {
                numberFormatType = SupportedNumberFormat.Numeric;
            }
            else if (nf is CIMPercentageFormat)
            {
                numberFormatType = SupportedNumberFormat.Percentage;
            }
            else if (nf is CIMCurrencyFormat)
            {
                numberFormatType = SupportedNumberFormat.Currency;
            }
            else if (nf is CIMRateFormat)
            {
                numberFormatType = SupportedNumberFormat.Rate;
            }
            else if (nf is CIMFractionFormat)
            {
                numberFormatType = SupportedNumberFormat.Fraction;
            }
            else if (nf is CIMScientificNumberFormat)
            {
                numberFormatType = SupportedNumberFormat.Scientific;
            }
            else if (nf is CIMDirectionFormat)
            {
                numberFormatType = SupportedNumberFormat.Direction;
            }
            else if (nf is CIMAngleFormat)
            {
                numberFormatType = SupportedNumberFormat.Angle;
            }
            else if (nf is CIMCustomNumberFormat)
            {
                numberFormatType = SupportedNumberFormat.Custom;
            }
            else if (nf is CIMDateFormat)
            {
                numberFormatType = SupportedNumberFormat.Date;
            }

            // Number and date categories are checked against both lists, so a format counts as
            // supported if either list contains its category.
            return AvailableNumberFormats.Contains(numberFormatType) || AvailableDateFormats.Contains(numberFormatType);
        }


    }
}
