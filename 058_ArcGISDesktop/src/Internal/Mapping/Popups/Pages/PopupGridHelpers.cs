/*
 * Holds shared layout settings for a popup grid and helpers for one-dimensional slices, each a
 * Start–End span along an axis. SliceAtPosition splits the slice holding a position into two. It
 * returns the input unchanged when the position already lies within EdgeSnapEpsilon of a boundary,
 * or when the input cannot be handled. UniqueSlicePositions merges positions that agree to four
 * decimal places and sorts them. GetEdgeIndex reads one edge of an element's cell extent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
    internal class PopupGridHelpers
    {
        /// <summary>
        /// A struct, so reading one from a list yields a copy.
        /// </summary>
        public struct Slice
        {
            public double Start;
            public double End;
        }

        /// <summary>
        /// Built on the first read of AllowedWidthProportions and kept afterwards.
        /// </summary>
        private static List<double> _allowedWidthProportions = null;
        public static IReadOnlyList<double> AllowedWidthProportions
        {
            get
            {
                if (_allowedWidthProportions == null)
                {
                    _allowedWidthProportions = new double[] { 1, 1.0/2, 1.0/3, 2.0/3, 1.0/4, 2.0/4, 3.0/4 }.ToList();
                }
                // Each call wraps the same list read-only, so callers cannot add or remove
                // proportions.
                return _allowedWidthProportions.AsReadOnly();
            }
        }

        public static int MaximumElementsPerRow { get; set; } = 4;
        public static int MinimumColumnProportion { get; set; } = 25;

        /// <summary>
        /// A split position this close to an existing boundary counts as that boundary and causes
        /// no split.
        /// </summary>
        public static double EdgeSnapEpsilon { get; set; }  = 0.00001;

        public static List<Slice> SliceAtPosition(List<Slice> slices, double slicePosition)
        {
            try
            {
                // Holds each Start followed by the last End, so entry i+1 is the right boundary of
                // slice i when slices are contiguous.
                double[] sortedUniqueSlicePositions = new double[slices.Count + 1];

                // Add the start positions and the final end position to the list
                for (int i = 0; i < slices.Count; i++)
                {
                    sortedUniqueSlicePositions[i] = slices[i].Start;
                }
                sortedUniqueSlicePositions[slices.Count] = slices[slices.Count - 1].End;

                // Find the positions of the slice that will be split
                int s1 = -1;
                int s2 = -1;


                // Create a new list to hold the modified slices
                var newSlices = new List<Slice>();

                for (int i = 0; i < slices.Count; i++)
                {
                    // Only the first containing slice counts, and ends are inclusive, so a
                    // position on a shared boundary matches the earlier slice.
                    if (s1 < 0 && slicePosition >= slices[i].Start && slicePosition <= slices[i].End)
                    {
                        s1 = i;
                        s2 = i + 1;
                    }
                    else
                    {
                        newSlices.Add(slices[i]); // Add non-target slices directly
                    }
                }

                // Create new slices and add them to the list of new slices
                int totalSlices = 2;
                bool[] isInserted = new bool[sortedUniqueSlicePositions.Length];
                double[] newSlicePositions = new double[totalSlices+1];
                // Example: slices [0,0.5] and [0.5,1] split at 0.25 give s1 = 0, s2 = 1 and new
                // positions 0, 0.25, 0.5.
                newSlicePositions[0] = sortedUniqueSlicePositions[s1];
                newSlicePositions[1] = slicePosition;
                newSlicePositions[2] = sortedUniqueSlicePositions[s2];

                for(int i = 0; i < sortedUniqueSlicePositions.Length; i++)
                {
                    isInserted[i] = false;
                    // Only the matched slice's two boundaries are checked; splitting the example
                    // at 0.5 matches boundary 1 and returns the original list.
                    if (i >= s1 && i <= s2)
                    {
                        if(Math.Abs(slicePosition - sortedUniqueSlicePositions[i]) <= EdgeSnapEpsilon)
                        {
                            isInserted[i] = true;
                            return slices; // No need to insert, exact match
                        }
                        else if (i == s1  || i == s2 )
                        {
                            isInserted[i] = true;
                        }
                    }
                }

                for (int i = 0; i < totalSlices; i++)
                {
                    var insetVal = newSlicePositions[i];
                    var endVal = newSlicePositions[i + 1];
                    // The second piece ends at the next slice's Start, or at the final End, rather
                    // than at the split slice's own End.
                    newSlices.Add(new Slice() { Start = insetVal, End = endVal });
                }

                // Sort the list of new slices by the Start value in ascending order
                newSlices.Sort((Slice x, Slice y) => x.Start.CompareTo(y.Start));

                return newSlices;
            }
            catch (Exception)
            {
                // Reached when slices is null or empty, or when no slice holds the position, since
                // s1 stays -1 and indexing fails.
                return slices;
            }
        }

        public static List<double> UniqueSlicePositions(List<double> slicePositions)
        {
            if (slicePositions == null) { return new List<double>(); }
            if (slicePositions.Count == 1) { return slicePositions; }

            var distinctPositions = new Dictionary<string, double>();
            foreach (var position in slicePositions)
            {
                // Truncates to four decimals, so 0.33333 and 0.33339 share key 3333 and the later
                // value is kept.
                var key = ((int)(position * 10000)).ToString();
                distinctPositions[key] = position;
            }

            // Refills the caller's list in place, so the returned list is the one passed in.
            slicePositions.Clear();
            foreach (var positionKeyPair in distinctPositions)
            {
                slicePositions.Add(positionKeyPair.Value);
            }

            // Sort the slicePositions in ascending order
            slicePositions.Sort();

            return slicePositions;
        }


        public static int GetEdgeIndex(IGridElement element, EdgeType edgeType)
        {
            switch (edgeType)
            {
                case EdgeType.Top:
                    return element.CellExtent.Top;
                case EdgeType.Bottom:
                    return element.CellExtent.Bottom;
                case EdgeType.Left:
                    return element.CellExtent.Left;
                case EdgeType.Right:
                    return element.CellExtent.Right;
                // Any other edge type falls back to the top edge.
                default:
                    return element.CellExtent.Top;
            }


        }
    }

}
