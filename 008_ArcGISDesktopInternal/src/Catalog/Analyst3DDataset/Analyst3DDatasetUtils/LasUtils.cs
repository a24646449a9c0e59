/*
 * Turns LAS dataset statistics held in an INativePropertySet into display rows and labels for
 * property pages. Each Load method checks for one key and reads its value as a two-dimensional
 * object table, or as a flat list of triplets for extents. It builds one item per row and adds the
 * items to a caller-owned ObservableCollection while holding the caller's lock object. Column 0 of
 * each row is a numeric code that the label helpers turn into a localized name before the item
 * receives it. GetStatsStatus reads two status flags from the same kind of property set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.Analyst3DDataset.Analyst3DDatasetUtils
{
    #region Analyst3DDataset shared class definitions
    /// <summary>
    /// This is a class for display helpers for LAS datasets.
    /// </summary>
    public static class LasUtils
    {
        /// <summary>
        /// Get LAS attribute string for display
        /// </summary>
        /// <param name="attributeType"></param>
        /// <returns></returns>
        public static string GetAttributeString(LasAttributeType attributeType)
        {
            // Compares against each supported attribute in turn; any value not listed, including
            // numbers that LoadAttributesStats casts to this enum without a matching member, falls
            // through to the Unknown label.
            if (attributeType == LasAttributeType.ReturnNumber)
                return LocalResources.LASPropertyPagesRes.ReturnNumber;
            else if (attributeType == LasAttributeType.Intensity)
                return LocalResources.LASPropertyPagesRes.Intensity;
            else if (attributeType == LasAttributeType.ClassCode)
                return LocalResources.LASPropertyPagesRes.ClassCode;
            else if (attributeType == LasAttributeType.ScanAngleDegree)
                return LocalResources.LASPropertyPagesRes.ScanAngle;
            else if (attributeType == LasAttributeType.UserData)
                return LocalResources.LASPropertyPagesRes.UserData;
            else if (attributeType == LasAttributeType.PointSourceID)
                return LocalResources.LASPropertyPagesRes.PointSourceID;
            else if (attributeType == LasAttributeType.ColorRed)
                return LocalResources.LASPropertyPagesRes.Red;
            else if (attributeType == LasAttributeType.ColorGreen)
                return LocalResources.LASPropertyPagesRes.Green;
            else if (attributeType == LasAttributeType.ColorBlue)
                return LocalResources.LASPropertyPagesRes.Blue;
            else if (attributeType == LasAttributeType.ColorNIR)
                return LocalResources.LASPropertyPagesRes.NIR;
            else
                return LocalResources.LASPropertyPagesRes.Unknown;
        }

        /// <summary>
        /// Get classification code label for display
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetClassCodeLabel(long code)
        {
            // Codes 0 through 18 index codeLabel directly, and the array holds exactly 19 entries,
            // so widening this range without extending the array would throw
            // IndexOutOfRangeException. For example, code 2 returns the LasCode2 resource.
            if ((code >= 0) && (code <= 18))
            {
                return codeLabel[code];
            }

            // Codes outside the table are labeled with the number itself followed by a word: 40
            // becomes "40 " plus the reserved text, and 100 becomes "100 " plus the unknown text.
            string label = string.Empty;
            // Only codes above 63 are called unknown; 19 to 63, and also any negative code, take
            // the reserved branch.
            if (code > 63)
                label = String.Format("{0} {1}", code, LocalResources.LASPropertyPagesRes.Unknown);
            else
                label = String.Format("{0} {1}", code, LocalResources.LASPropertyPagesRes.LasCodeReserved);

            return label;
        }

        /// <summary>
        /// Get classification flag label for display
        /// </summary>
        /// <param name="classFlag"></param>
        /// <returns></returns>
        public static string GetClassFlagLabel(LasClassFlag classFlag)
        {
            // Only an exact match with one of the four flags gets a specific label; any other
            // value yields Unknown.
            if (classFlag == LasClassFlag.Key)
                return LocalResources.LASPropertyPagesRes.ModelKeyPoint;
            else if (classFlag == LasClassFlag.Synthetic)
                return LocalResources.LASPropertyPagesRes.SyntheticPoint;
            else if (classFlag == LasClassFlag.Overlap)
                return LocalResources.LASPropertyPagesRes.OverlapPoint;
            else if (classFlag == LasClassFlag.Withheld)
                return LocalResources.LASPropertyPagesRes.WithheldPoint;
            else
                return LocalResources.LASPropertyPagesRes.Unknown;
        }

        /// <summary>
        /// Get return number label for display
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetReturnLabel(TerrainLasReturnType type)
        {
            // Covers returns 1 to 15 plus the grouped selections; LoadReturnsStats casts parsed
            // row codes to this enum, so a number without a matching member ends up as Unknown.
            if (type == TerrainLasReturnType.Return1)
                return LocalResources.LASPropertyPagesRes.Return1;
            else if (type == TerrainLasReturnType.Return2)
                return LocalResources.LASPropertyPagesRes.Return2;
            else if (type == TerrainLasReturnType.Return3)
                return LocalResources.LASPropertyPagesRes.Return3;
            else if (type == TerrainLasReturnType.Return4)
                return LocalResources.LASPropertyPagesRes.Return4;
            else if (type == TerrainLasReturnType.Return5)
                return LocalResources.LASPropertyPagesRes.Return5;
            else if (type == TerrainLasReturnType.Return6)
                return LocalResources.LASPropertyPagesRes.Return6;
            else if (type == TerrainLasReturnType.Return7)
                return LocalResources.LASPropertyPagesRes.Return7;
            else if (type == TerrainLasReturnType.Return8)
                return LocalResources.LASPropertyPagesRes.Return8;
            else if (type == TerrainLasReturnType.Return9)
                return LocalResources.LASPropertyPagesRes.Return9;
            else if (type == TerrainLasReturnType.Return10)
                return LocalResources.LASPropertyPagesRes.Return10;
            else if (type == TerrainLasReturnType.Return11)
                return LocalResources.LASPropertyPagesRes.Return11;
            else if (type == TerrainLasReturnType.Return12)
                return LocalResources.LASPropertyPagesRes.Return12;
            else if (type == TerrainLasReturnType.Return13)
                return LocalResources.LASPropertyPagesRes.Return13;
            else if (type == TerrainLasReturnType.Return14)
                return LocalResources.LASPropertyPagesRes.Return14;
            else if (type == TerrainLasReturnType.Return15)
                return LocalResources.LASPropertyPagesRes.Return15;
            else if (type == TerrainLasReturnType.ReturnLast)
                return LocalResources.LASPropertyPagesRes.ReturnLast;
            else if (type == TerrainLasReturnType.ReturnSingle)
                return LocalResources.LASPropertyPagesRes.ReturnSingle;
            else if (type == TerrainLasReturnType.ReturnFirstOfMany)
                return LocalResources.LASPropertyPagesRes.ReturnFirstOfMany;
            else if (type == TerrainLasReturnType.ReturnLastOfMany)
                return LocalResources.LASPropertyPagesRes.ReturnLastOfMany;
            else if (type == TerrainLasReturnType.ReturnAll)
                return LocalResources.LASPropertyPagesRes.ReturnAll;
            else
                return LocalResources.LASPropertyPagesRes.Unknown;
        }

        /// <summary>
        /// This method extracts LAS class codes stats information from the given INativePropertySet
        /// </summary>
        /// <param name="propertySet"></param>
        /// <param name="classCodesCollection"></param>
        /// <param name="classCodesCollectionLock"></param>
        public static void LoadClassCodesStats(INativePropertySet propertySet, System.Collections.ObjectModel.ObservableCollection<PropertyPages.LASDataset.StatsClassCodeItem> classCodesCollection, object classCodesCollectionLock)
        {
            // Returns silently if any argument is null and leaves the collection untouched; the
            // lock object is required because every add happens inside a lock on it.
            if (propertySet == null || classCodesCollection == null || classCodesCollectionLock == null)
                return;

            // Shared across rows; only its value after a successful parse is used.
            long classCodeVal = 0;
            PropertyPages.LASDataset.StatsClassCodeItem item;
            // A missing CLASS_CODES key adds nothing, and so does a value that is not a
            // two-dimensional object array, because the as cast then yields null.
            if (propertySet.ContainsKey("CLASS_CODES"))
            {
                object[,] classCodes = propertySet.GetValue("CLASS_CODES") as object[,];
                if (classCodes != null)
                {
                    // Adding to Class Code Collection
                    lock (classCodesCollectionLock)
                    {
                        // The lock is held for the whole table, so other code that locks the same
                        // object never sees a half-filled list.
                        string data = null;
                        for (int i = 0; i < classCodes.GetLength(0); i++)
                        {
                            // One item per row, and it is added even when every cell in the row is
                            // null, in which case it keeps its default property values.
                            item = new PropertyPages.LASDataset.StatsClassCodeItem();
                            for (int j = 0; j < classCodes.GetLength(1); j++)
                            {
                                // Null cells are skipped, so the item keeps whatever default it
                                // has for that column.
                                if (classCodes[i, j] != null)
                                {
                                    data = Convert.ToString(classCodes[i, j]);
                                    // class code value
                                    if (j == 0)
                                    {
                                        // Column 0 is the class code; if it parses as a long it is
                                        // replaced by its display label, so "2" becomes the
                                        // LasCode2 text, otherwise the raw string is passed on
                                        // unchanged.
                                        if (long.TryParse(data, out classCodeVal))
                                        {
                                            // create class code label for display
                                            data = GetClassCodeLabel(classCodeVal);
                                        }
                                    }
                                    // The column index selects which property of the item receives
                                    // the text, so the table's column order must match what
                                    // SetPropsFromIndex expects.
                                    item.SetPropsFromIndex(j, data);
                                }
                            }
                            // Add points to displayable list
                            classCodesCollection.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method extracts extent information from the given INativePropertySet
        /// </summary>
        /// <param name="propertySet"></param>
        /// <param name="extentCollection"></param>
        /// <param name="extentCollectionLock"></param>
        /// <param name="xyLinearUnit"></param>
        /// <param name="zUnit"></param>
        public static void LoadExtentStats(INativePropertySet propertySet, System.Collections.ObjectModel.ObservableCollection<PropertyPages.LASDataset.ExtentItem> extentCollection, object extentCollectionLock, out string xyLinearUnit, out string zUnit)
        {
            // Both out values are set before any early return, so callers get empty strings when
            // the property set is null or lacks the unit keys.
            xyLinearUnit = string.Empty;
            zUnit = string.Empty;

            if (propertySet == null || extentCollection == null || extentCollectionLock == null)
                return;

            // Adding to LAS Extents Collection
            if (propertySet.ContainsKey("EXTENT"))
            {
                // The value is enumerated into a flat array, so a multidimensional array arrives
                // in row-major order; the elements are read as repeating min, max, range triplets.
                object[] extent = ((System.Collections.IEnumerable)propertySet.GetValue("EXTENT")).Cast<object>().ToArray();
                if (extent != null)
                {
                    lock (extentCollectionLock)
                    {
                        PropertyPages.LASDataset.ExtentItem extentItem = null;
                        // With the nine values 0,10,10, 5,25,20, -1,3,4, indexes 0 to 2 give an X
                        // row with min 0, max 10 and range 10, indexes 3 to 5 a Y row, and 6 to 8
                        // a Z row. A fourth or later triplet gets a row with no coordinate name,
                        // and a trailing partial triplet is never added.
                        for (int j = 0; j < extent.GetLength(0); j++)
                        {
                            if (j % 3 == 0)
                            {
                                extentItem = new PropertyPages.LASDataset.ExtentItem();
                                extentItem.MinValue = Convert.ToDouble(extent[j]);
                                if (j == 0)
                                    extentItem.CoordinateName = LocalResources.LASPropertyPagesRes.X;
                                else if (j == 3)
                                    extentItem.CoordinateName = LocalResources.LASPropertyPagesRes.Y;
                                else if (j == 6)
                                    extentItem.CoordinateName = LocalResources.LASPropertyPagesRes.Z;

                            }
                            else if (j % 3 == 1)
                            {
                                // Relies on the item created at the preceding j % 3 == 0 step,
                                // which is why the min, max, range order matters.
                                extentItem.MaxValue = Convert.ToDouble(extent[j]);
                            }
                            else if (j % 3 == 2)
                            {
                                // The range is taken as given rather than computed as max minus
                                // min, and only this third element of a triplet adds the row.
                                extentItem.Range = Convert.ToDouble(extent[j]);
                                // Add displayable ranges to the displayable list
                                extentCollection.Add(extentItem);
                            }
                        }
                    }
                }
            }

            // return units
            if (propertySet.ContainsKey("XY_UNIT"))
            {
                // Units are read whenever their keys exist, whether or not EXTENT was present.
                xyLinearUnit = Convert.ToString(propertySet.GetValue("XY_UNIT"));
            }

            if (propertySet.ContainsKey("Z_UNIT"))
            {
                zUnit = Convert.ToString(propertySet.GetValue("Z_UNIT"));
            }
        }

        /// <summary>
        /// This method extracts LAS returns stats information from the given INativePropertySet
        /// </summary>
        /// <param name="propertySet"></param>
        /// <param name="returnsCollection"></param>
        /// <param name="returnsCollectionLock"></param>
        public static void LoadReturnsStats(INativePropertySet propertySet, System.Collections.ObjectModel.ObservableCollection<PropertyPages.LASDataset.StatsReturnItem> returnsCollection, object returnsCollectionLock)
        {
            // Same guard as LoadClassCodesStats: a null argument returns without touching the
            // collection.
            if (propertySet == null || returnsCollection == null || returnsCollectionLock == null)
                return;

            // Adding to Returns Collection
            long returnCodeVal = 0;
            PropertyPages.LASDataset.StatsReturnItem item;
            if (propertySet.ContainsKey("RETURNS"))
            {
                // Rows are processed like the class code table: one item per row, null cells
                // skipped, and each cell routed to the item by its column index.
                object[,] returns = propertySet.GetValue("RETURNS") as object[,];
                if (returns != null)
                {
                    lock (returnsCollectionLock)
                    {
                        string data = null;
                        for (int i = 0; i < returns.GetLength(0); i++)
                        {
                            item = new PropertyPages.LASDataset.StatsReturnItem();
                            for (int j = 0; j < returns.GetLength(1); j++)
                            {
                                if (returns[i, j] != null)
                                {
                                    data = Convert.ToString(returns[i, j]);
                                    // Return code value
                                    if (j == 0)
                                    {
                                        // A parseable column 0 is cast straight to
                                        // TerrainLasReturnType, so a number with no matching case
                                        // in GetReturnLabel shows as Unknown; unparseable text is
                                        // kept as it is.
                                        if (long.TryParse(data, out returnCodeVal))
                                        {
                                            // Adding label for display
                                            data = GetReturnLabel((TerrainLasReturnType)returnCodeVal);
                                        }
                                    }

                                    item.SetPropsFromIndex(j, data);
                                }
                            }

                            // Add point to displayable list
                            returnsCollection.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method extracts LAS attributes stats information from the given INativePropertySet
        /// </summary>
        /// <param name="propertySet"></param>
        /// <param name="attributesCollection"></param>
        /// <param name="attributesCollectionLock"></param>
        public static void LoadAttributesStats(INativePropertySet propertySet, System.Collections.ObjectModel.ObservableCollection<PropertyPages.LASDataset.StatsAttributeItem> attributesCollection, object attributesCollectionLock)
        {
            // Same guard and one-item-per-row pattern as the other loaders, reading the ATTRIBUTES
            // table.
            if (propertySet == null || attributesCollection == null || attributesCollectionLock == null)
                return;

            // Adding to Attributes Collection
            long attributeVal = 0;
            PropertyPages.LASDataset.StatsAttributeItem item;
            if (propertySet.ContainsKey("ATTRIBUTES"))
            {
                object[,] attributes = propertySet.GetValue("ATTRIBUTES") as object[,];
                if (attributes != null)
                {
                    // Adding to Attributes Collection
                    lock (attributesCollectionLock)
                    {
                        string data = null;
                        for (int i = 0; i < attributes.GetLength(0); i++)
                        {
                            item = new PropertyPages.LASDataset.StatsAttributeItem();
                            for (int j = 0; j < attributes.GetLength(1); j++)
                            {
                                if (attributes[i, j] != null)
                                {
                                    data = Convert.ToString(attributes[i, j]);
                                    // attribute value
                                    if (j == 0)
                                    {
                                        // A numeric column 0 is cast to LasAttributeType and
                                        // replaced by its name; a number matching no case in
                                        // GetAttributeString becomes Unknown.
                                        if (long.TryParse(data, out attributeVal))
                                        {
                                            // get attribute name for display
                                            data = GetAttributeString((LasAttributeType)attributeVal);
                                        }
                                    }
                                    item.SetPropsFromIndex(j, data);
                                }
                            }
                            // Add attributes to displayable list
                            attributesCollection.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method extracts has_stats and needs_update flags acting on what's contained in the given INativePropertySet
        /// </summary>
        /// <param name="propertySet"></param>
        /// <param name="bHasStats"></param>
        /// <param name="bNeedsUpdate"></param>
        public static void GetStatsStatus(INativePropertySet propertySet, ref bool bHasStats, ref bool bNeedsUpdate)
        {
            // presume none, until it is proven otherwise
            bHasStats = false;
            // Both refs are cleared before the null check, so a null set or a missing key reports
            // false rather than keeping the caller's earlier values.
            bNeedsUpdate = false;

            if (propertySet == null)
                return;

            // has_stats
            if (propertySet.ContainsKey("HAS_STATS"))
            {
                // Convert.ToBoolean accepts a bool, a number (nonzero is true) or the strings True
                // and False, and returns false for null; any other string throws FormatException.
                bHasStats = Convert.ToBoolean(propertySet.GetValue("HAS_STATS"));
            }

            // needs-update
            if (propertySet.ContainsKey("NEED_UPDATE"))
            {
                // Read independently of HAS_STATS, so both flags can be true at once.
                bNeedsUpdate = Convert.ToBoolean(propertySet.GetValue("NEED_UPDATE"));
            }
        }

        /// <summary>
        /// LAS class code labels
        /// </summary>
        private static String[] codeLabel =
        {
            LocalResources.LASPropertyPagesRes.LasCode0, // 0
            LocalResources.LASPropertyPagesRes.LasCode1, // 1
            LocalResources.LASPropertyPagesRes.LasCode2, // 2
            LocalResources.LASPropertyPagesRes.LasCode3, // 3
            LocalResources.LASPropertyPagesRes.LasCode4, // 4
            LocalResources.LASPropertyPagesRes.LasCode5, // 5
            LocalResources.LASPropertyPagesRes.LasCode6, // 6
            LocalResources.LASPropertyPagesRes.LasCode7, // 7
            LocalResources.LASPropertyPagesRes.LasCode8, // 8
            LocalResources.LASPropertyPagesRes.LasCode9, // 9
            LocalResources.LASPropertyPagesRes.LasCode10, // 10
            LocalResources.LASPropertyPagesRes.LasCode11, // 11
            LocalResources.LASPropertyPagesRes.LasCode12, // 12
            LocalResources.LASPropertyPagesRes.LasCode13, // 13
            LocalResources.LASPropertyPagesRes.LasCode14, // 14
            LocalResources.LASPropertyPagesRes.LasCode15, // 15
            LocalResources.LASPropertyPagesRes.LasCode16, // 16
            LocalResources.LASPropertyPagesRes.LasCode17, // 17
            LocalResources.LASPropertyPagesRes.LasCode18, // 18
        };
    }
    #endregion
}
