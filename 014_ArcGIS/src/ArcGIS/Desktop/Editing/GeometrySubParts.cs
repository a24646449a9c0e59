using ArcGIS.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Editing
{
	#region AllGeometryParts
	internal sealed class AllGeometryParts : GeometryParts
	{
		internal override int FirstVertexID
		{
			get
			{
				return VertexCount <= 0 ? -1 : 0;
			}
		}

		internal override int LastVertexID
		{
			get
			{
				int vertexCount = VertexCount;
				if (vertexCount <= 0) return -1;
				// For polygons LastVertexInRingAnnihilator is -1, so the repeated closing vertex
				// is left out. For example, 5 vertices give a last ID of 3 for a polygon and 4 for
				// a line.
				int lastVertexID = (vertexCount - 1) + LastVertexInRingAnnihilator;
				return lastVertexID >= 0 ? lastVertexID : -1;
			}
		}

		// Expensive computation - precomputes only the number of rows in the grid
		protected internal override void Initialize(bool isPolygon)
		{
			DisplayedRowCount = 0;
			int partCount = PartCount;
			int vertexCount = VertexCount;
			List<int> counts = PartVertexCounts;
			List<int> offsets = PartVertexOffsets;
			// Part tables that disagree with the counts leave DisplayedRowCount at 0, so the grid
			// shows nothing rather than reading outside the lists.
			if (partCount < 0 || vertexCount < 0 || counts.Count != partCount || offsets.Count != partCount) return;

			int expectedVertexCount = counts.Sum();
			EditUtil.Assert(expectedVertexCount == vertexCount, "part counts don't total to the vertex count");
			if (expectedVertexCount != vertexCount) return;
			if (partCount > 0 && vertexCount > 0)
			{
                int last = partCount - 1;
				if (!DynamicArrayUtils.TryGetValue(offsets, last, out int startIndex) ||
					!DynamicArrayUtils.TryGetValue(counts, last, out int count)) return;

				// The last part's offset plus its count must equal the vertex count. For example,
				// offsets [0,4] with counts [4,3] end at 7.
				int lastVertexID = startIndex + count;
				EditUtil.Assert(vertexCount == lastVertexID, "part offsets don't add up");
				if (vertexCount != lastVertexID) return;
			}

			// The main difference with SelGeometryParts is that here no selection implies all vertices must be displayed.
			LastVertexInRingAnnihilator = isPolygon ? -1 : 0;
			UpdateDisplayedRowCount();
		}
		#region Count Management
		protected override int GetCountForParts(bool forVisibleRowCount)
		{
			int partCount = PartCount;
			int count = 0;
			for (int part = 0; part < partCount; part++)
			{
				// If a part count can't be read, the count already stored is returned unchanged.
				if (!DynamicArrayUtils.TryGetValue(PartVertexCounts, part, out int vertexCount)) return DisplayedRowCount;

				// Headers are counted only for visible rows and only when there is more than one
				// part. A collapsed part still costs its one header row.
				if (forVisibleRowCount && partCount > 1)
				{
					count++;
				}

				// if we have a single part, usually a line or a ring, we always need to show all vertices because there are no parts above that we might wish to collapse.
				if (!forVisibleRowCount || partCount == 1 || Expanded[part])
				{
					count += vertexCount + LastVertexInRingAnnihilator;
				}
			}
			return count;
		}

		protected override int GetDisplayedRowIDForSinglePart(int vertexID)
		{
			// A single part has no header, so the row ID equals the vertex ID.
			return vertexID >= VertexCount + LastVertexInRingAnnihilator ? -1 : vertexID;
		}

		protected override int GetDisplayedRowIDForMultiPart(int vertexID, int partIndex, int vertexIndex)
		{
			int count = 0;

			// vertices
			for (int part = 0; part < partIndex; part++)
			{
				count++;
				if (Expanded[part])
				{
					// Each earlier part adds one header row, plus its vertices without the closing
					// one when it is expanded.
					count += PartVertexCounts[part] + LastVertexInRingAnnihilator;
				}
			}

			// part
			count++;
			if (Expanded[partIndex])
			{
				count += vertexIndex;
			}

			return count;
		}
		#endregion
		#region Grid Paging
		internal override GeometryPartsInPage GetPartsInPage(int pageIndex, int pageItems)
		{
			GeometryPartsInPage partsInPage = new GeometryPartsInPage();

			if (IsEmpty)
				return partsInPage;

			if (pageItems != GeometryDataGridViewModel.VirtualPageSize)
			{
				EditUtil.Assert(false, $"GetPartsInPage: pageItems({pageItems}) != GeometryDataGridViewModel.VirtualPageSize({GeometryDataGridViewModel.VirtualPageSize})");
			}

			int pageRowOffset = pageIndex * GeometryDataGridViewModel.VirtualPageSize;
			int nextPageRowOffset = pageRowOffset + pageItems;
			if (PartCount < 2)
			{
				AddSinglePartForPage(pageItems, pageRowOffset, nextPageRowOffset, partsInPage.AddPart);
			}
			else
			{
				AddMultiplePartsForPage(pageRowOffset, nextPageRowOffset, partsInPage.AddPart);
			}
			return partsInPage;
		}

		// This is the simple version of LongPart. Instead of part of interval, this one always starts at part's 0.
		// Its simplicity comes form the fact that no vertex skip needs to be performed
		private void AddSinglePartForPage(int pageItems, int pageRowOffset, int nextPageRowOffset, Action<int, bool, bool, int, int, int> addPart)
		{
			int vertexCount = VertexCount;
			if (pageRowOffset >= vertexCount)
				return;

			int pageVertexCount = pageItems;
			if (nextPageRowOffset >= vertexCount)
			{
				// On the last page the annihilator trims the closing vertex. For example, 10
				// polygon vertices with page rows 8 to 15 give 10-8-1 = 1 row.
				pageVertexCount = vertexCount - pageRowOffset + LastVertexInRingAnnihilator;
				if (pageVertexCount <= 0) return;
			}
			addPart(0, true, false, pageRowOffset, pageVertexCount, pageRowOffset);
		}

		private void AddMultiplePartsForPage(int pageRowOffset, int nextPageRowOffset, Action<int, bool, bool, int, int, int> addPart)
		{
			int nParts = PartCount;
			if (nParts != PartVertexCounts.Count)
				return;

			// Find the parts that cover the interval [rowOffset, nextPageRowOffset)
			int rowCount = 0;
			int tempVertexCount = 0;
			int count = 0;
			for (int partIndex = 0; partIndex < nParts; partIndex++)
			{
				bool partExpanded = Expanded[partIndex];

				if (!DynamicArrayUtils.TryGetValue(PartVertexCounts, partIndex, out int partVertexCount))
					return;

				int nextVertexCount = tempVertexCount + partVertexCount;
				int nParts2Count = partVertexCount + LastVertexInRingAnnihilator;
				int rowsToBeDisplayed = 1;
				if (partExpanded)
					rowsToBeDisplayed += nParts2Count;
				int nextCount = count + rowsToBeDisplayed;

				// [count, nextCount) is the row span of this part, header included, compared
				// against the page span [pageRowOffset, nextPageRowOffset).
				IntervalIntersection ivIntersection = AnalyzeIntervals(count, nextCount, pageRowOffset, nextPageRowOffset);

				// Analize the intersection between the interval to project and the interval assigned to this part
				// Any other because does the job: either we are done with the part or we still need to start, in which case we continue
				if (ivIntersection == IntervalIntersection.GreaterThan)
				{
					// the target interval is done
					break;
				}
				else if (ivIntersection == IntervalIntersection.Overlaps)
				{
					bool rowIncludeStart = true;
					int geoffsetIndex = 0;
					int geoCount = 0;
					int partHeaderIndex = 0;

					if (partExpanded)
					{
						// rowOffset is pageIndex * rows_per_page
						// is the part's starting point contained in the interval?
						rowIncludeStart = count >= pageRowOffset && count < nextPageRowOffset;

						// is the part's ending point contained in the interval?
						bool rowIncludeEnd = nextCount <= nextPageRowOffset;

						// number of rows to be shown
						geoffsetIndex = tempVertexCount;             // begins on vertex instead or header

						// part rows
						geoCount = nParts2Count;                     // includes all non annihilated nodes (without end point)

						partHeaderIndex = rowCount;
						if (!rowIncludeStart)
						{
							// if we don't include start, then we need to adjust the indexes
							int verticesNotNeeded = pageRowOffset - count - 1;
							EditUtil.Assert(verticesNotNeeded >= 0, "verticesNotNeeded(" + verticesNotNeeded + ") should be >= 0");

							geoCount -= verticesNotNeeded;
							geoffsetIndex += verticesNotNeeded;
							partHeaderIndex += verticesNotNeeded;
						}
						if (!rowIncludeEnd)
						{
							// if we don't include rows after end, then why would we need to adjust the row count
							// Example: Due to rows_per_page value, I receive a request for the page that contains part's 
							// last rows plus two(2) extra parts. In this case we need all the rows ([rows_per_page - n, rows_per_page]) values of current page
							// except for the 2 rows of part's end(n - 2)
							// I need to exclude those last two rows of part's end
							int verticesNotNeeded = nextCount - nextPageRowOffset;
							EditUtil.Assert(verticesNotNeeded > 0, "verticesNotNeeded(" + verticesNotNeeded + ") should be > 0");
							geoCount -= verticesNotNeeded;
						}
						if (geoCount < 0)
							geoCount = 0;

						if (geoCount == 0)
						{
							// no vertices will be retrieved, so reset the indexes and counts
							geoffsetIndex = 0;
							partHeaderIndex = 0;
						}
					}
					addPart(partIndex, partExpanded, rowIncludeStart, geoffsetIndex, geoCount, partHeaderIndex);
				}
				count = nextCount;
				tempVertexCount = nextVertexCount;
				// rowCount advances by vertex rows only, not by the header, so partHeaderIndex
				// tracks a row position that leaves out every earlier part's header row.
				rowCount += nParts2Count;               // move to start of parts start row, this is the tricky part.
			}
		}
		#endregion
	}
	#endregion

	#region SelGeometryParts
	internal sealed class SelGeometryParts : GeometryParts
	{
		internal override int FirstVertexID
		{
			get
			{
				// The selection's first set item is used directly. With no selection this depends
				// on what FirstSelectedItem returns.
				return VertexCount <= 0 ? -1 : SelectionHandler.Values.FirstSelectedItem;
			}
		}

		internal override int LastVertexID
		{
			get
			{
				if (VertexCount <= 0) return -1;
				// Polygons skip a selected ring-closing vertex, because that vertex is never given
				// a row.
				int lastVertexID = LastVertexInRingAnnihilator < 0 ?
					LastSelectedItemNotAtPartEnd : SelectionHandler.Values.LastSelectedItem;
				return lastVertexID >= 0 ? lastVertexID : -1;
			}
		}

		private int LastSelectedItemNotAtPartEnd
		{
			get
			{
				foreach (int selectedItem in SelectionHandler.Values.AllSetItemsReverse)
				{
					// Walks the selection from the end, so this finds the highest selected vertex
					// that is not a part end, or returns -1.
					if (!IsVertexIDPartEnd(selectedItem))
						return selectedItem;
				}
				return -1;
			}
		}

		// Expensive computation - precomputes only the number of rows in the grid
		protected internal override void Initialize(bool isPolygon)
		{
			// The main difference with AllGeometryParts is that here no selection implies all vertices are hidden.
			LastVertexInRingAnnihilator = isPolygon ? -1 : 0;
			UpdateDisplayedRowCount();
		}

		#region Count Management
		protected override int GetCountForParts(bool forVisibleRowCount)
		{
			int partCount = PartCount;
			if (partCount != PartVertexCounts.Count || partCount != PartVertexOffsets.Count) return 0;

			int count = 0;
			var sparseBoolArray = SelectionHandler.Values;
			int previousHiPart = -1;
			// Each selected range is split per part. A header is counted once per part even when
			// the selection falls into several ranges within that part.
			sparseBoolArray.VisitRanges(VisitMethod);
			return count;

			bool VisitMethod(int lo, int hi)
			{
				foreach (var subRange in GetSubRanges(lo, hi))
				{
					(int hiPart, int lo_2, int hi_2) = subRange;

					if (forVisibleRowCount && hiPart != previousHiPart && partCount > 1)
					{
						// part header
						count++;
					}
					previousHiPart = hiPart;

					// if we have a single part, usually a line or a ring, we always need to show all vertices because there are no parts above that we might wish to collapse.
					if (!forVisibleRowCount || (partCount == 1 || Expanded[hiPart]))
					{
						count += hi_2 + 1 - lo_2;
					}
				}
				return true;
			}
		}

		protected override int GetDisplayedRowIDForSinglePart(int vertexID)
		{
			return GetDisplayedRowID(vertexID, 0, false);
		}

		protected override int GetDisplayedRowIDForMultiPart(int vertexID, int partIndex, int vertexIndex)
		{
			return GetDisplayedRowID(vertexID, partIndex, true);
		}

		private int GetDisplayedRowID(int vertexID, int partIndex, bool forMultiPart)
		{
			var sparseBoolArray = SelectionHandler.Values;
			if (!sparseBoolArray.Get(vertexID)) return -1;
			int count = 0;
			int previousHiPart = -1;
			sparseBoolArray.VisitRanges(VisitMethod);

			// single part vertices have 0 header rows
			if (count <= 0) return count;

			// we subtract one because the count is actually the index
			return count - 1;

			bool VisitMethod(int lo, int hi)
			{
				// Ranges arrive in ascending order, so once a range starts past vertexID, the
				// vertex has no row.
				if (vertexID < lo)
				{
					// vertexID not found
					count = -1;
					return false;
				}
				foreach (var subRange in GetSubRanges(lo, hi))
				{
					(int hiPart, int lo_2, int hi_2) = subRange;

					if (forMultiPart && hiPart != previousHiPart)
					{
						// part header
						count++;
						previousHiPart = hiPart;
					}
					// Collapsed parts add only their header. Rows past the target part stop the
					// walk.
					if (!forMultiPart || Expanded.Get(hiPart))
					{
						if (hiPart > partIndex) return false;
						if (hiPart == partIndex && lo_2 <= vertexID && vertexID <= hi_2)
						{
							// This counts rows up to and including the vertex, so the count is one
							// past the index. The caller subtracts 1.
							count += (vertexID + 1 - lo_2);
							return false;
						}
						count += (hi_2 + 1 - lo_2);
					}

				}
				return true;
			}
		}
		#endregion
		#region Grid Paging
		internal override GeometryPartsInPage GetPartsInPage(int pageIndex, int pageItems)
		{
			GeometryPartsInPage partsInPage = new GeometryPartsInPage();
			if (pageItems != GeometryDataGridViewModel.VirtualPageSize)
			{
				EditUtil.Assert(false, $"GetSelectedPartsInPage: pageItems({pageItems}) != GeometryViewModel.VirtualPageSize({GeometryDataGridViewModel.VirtualPageSize})");
			}

			int pageRowOffset = pageIndex * GeometryDataGridViewModel.VirtualPageSize;
			int nextPageRowOffset = pageRowOffset + pageItems;
			AddSelectedPartsForPage(pageRowOffset, nextPageRowOffset, partsInPage.AddPart, PartCount >= 2);
			return partsInPage;
		}

		private void AddSelectedPartsForPage(int pageOffset, int nextPageOffset, Action<int, bool, bool, int, int, int> addPart, bool forMultiPart)
		{
			int nParts = PartCount;
			if (nParts != PartVertexCounts.Count || nParts != PartVertexOffsets.Count)
				return;
			int previousHiPart = -1;
			var sparseBoolArray = SelectionHandler.Values;
			int accumulatedCount = 0;
			int accumulatedPageCount = 0;
			int pageSize = nextPageOffset - pageOffset;
			sparseBoolArray.VisitRanges(VisitMethod);
			
			bool VisitMethod(int lo, int hi)
			{
				foreach (var subRange in GetSubRanges(lo, hi))
				{
					(int hiPart, int lo_2, int hi_2) = subRange;
					if (accumulatedPageCount >= pageSize)
					{
						return false;
					}
					// firstHeader is true when no header row is needed: for a single part, or when
					// this sub-range continues the part whose header was already emitted.
					bool firstHeader = !forMultiPart || hiPart == previousHiPart;
					previousHiPart = hiPart;

					if (forMultiPart && !Expanded[hiPart])
					{
						// do we need to add the header for the previous part?
						if (!firstHeader)
						{
							accumulatedCount++;
						}
						// A collapsed part's header is emitted only if it lies past pageOffset and
						// was not already shown.
						if (accumulatedCount <= pageOffset || firstHeader)
							continue;

						addPart(hiPart, false, true, 0, 0, 0);
						accumulatedPageCount++;
						bool pageFilled = accumulatedCount >= nextPageOffset;
						if (!pageFilled)
							continue;
						
						return false;
					}

					// vertices
					int subRangeOffset = lo_2;
					int countInPart = hi_2 + 1 - lo_2;
					int rowCountInPart = (!firstHeader ? 1 : 0) + countInPart;

					// track counts where part header isn't counted
					int roWCountLessOne = accumulatedCount;
					accumulatedCount += rowCountInPart;

					if (accumulatedCount <= pageOffset)
						continue;

					int rowOffset = pageOffset - roWCountLessOne;
					// When a header exists, one of the skipped rows is the header, so one fewer
					// vertex is skipped. After the skip, the header is treated as already shown.
					int skipCount = firstHeader ? rowOffset : rowOffset - 1;
					if (rowOffset > 0)
					{
						countInPart -= skipCount;
						subRangeOffset += skipCount;
						rowCountInPart -= rowOffset;
						firstHeader = true;
					}

					// A positive excess trims vertices that belong to the next page. Zero still
					// marks the page as full.
					int exceedCount = accumulatedCount - nextPageOffset;
					// hit or exceeded the target - vertices will fill page
					bool pageFilled2 = exceedCount >= 0;
					if (exceedCount > 0)
					{
						countInPart -= exceedCount;
						rowCountInPart -= exceedCount;
					}

					addPart(hiPart, true, !firstHeader, subRangeOffset, countInPart, pageOffset);

					if (pageFilled2)
					{
						return false;
					}
					accumulatedPageCount += rowCountInPart;
				}
				return true;
			}
		}

		private List<Tuple<int, int, int>> GetSubRanges(int lo, int hi)
		{
			List<Tuple<int, int, int>> list = new List<Tuple<int, int, int>>();

			int firstHiPart = GetPartIDForVertexID(lo);
			int lastHiPart = GetPartIDForVertexID(hi);

			for (int hiPart = firstHiPart; hiPart <= lastHiPart; hiPart++)
			{
				if (DynamicArrayUtils.TryGetValue(PartVertexOffsets, hiPart, out int partFirstVertexID)
					&& DynamicArrayUtils.TryGetValue(PartVertexCounts, hiPart, out int partTotalVertexCount))
				{
					// The last vertex ID excludes a polygon ring's closing vertex. For example,
					// offset 10 and count 5 give 13 instead of 14.
					int partLastVertexID = partFirstVertexID + partTotalVertexCount + LastVertexInRingAnnihilator - 1;
					int lo_2 = Math.Max(lo, partFirstVertexID);
					int hi_2 = Math.Min(hi, partLastVertexID);
					// Sub-ranges that fall entirely on an annihilated closing vertex come out
					// empty and are dropped.
					if (lo_2 <= hi_2)
						list.Add(new Tuple<int, int, int>(hiPart, lo_2, hi_2));
				}
			}
			return list;
		}
		#endregion
	}
	#endregion
}
