/*
 * Tracks cell rectangles and boundary positions for laying out nested sub-tables. Regions stores
 * rectangles and finds the one holding a cell, and Region keeps LeftTop inclusive and RightBottom
 * exclusive. Sequence keeps a sorted set of ints, which MainSeq uses to merge a sub-table's
 * relative boundaries into absolute ones while mapping each original boundary to its current
 * index.
 */
using System;
using System.Collections.Generic;
using DocumentFormat.OpenXml;

namespace dalraRa.ReportingCore.Excel.Subtables
{
	
public class Regions
{
	readonly List<Region> regions = new List<Region>();

	public List<Region> AllRegions
	{
		get { return regions; }
	}

	public void AddRegion(Region region)
	{
		if (region.IsCell()) return;
		regions.Add(region);
	}

	/// <summary>
	/// Rejects single cells and any region sharing a cell with a stored one, and returns whether
	/// the region was added.
	/// </summary>
	public bool AddRegionSafe(Region region)
	{
		if (region.IsCell()) return false;
		if (Contains(region.LeftTop)) return false;
		foreach (var cell in region.GetAllCells())
		{
			if (Contains(cell)) return false;
		}
		regions.Add(region);
		return true;
	}

	public bool Contains(Cell cell)
	{
		foreach (var region in regions)
		{
			if (region.Contains(cell)) return true;
		}
		return false;
	}

	public Region? GetExtentRegion(Cell cell)
	{
		foreach (var region in regions)
		{
			if (region.Contains(cell)) return region;
		}
		return null;
	}


	/// <summary>
	/// Removes every region containing the cell, iterating backward so RemoveAt skips no entry.
	/// </summary>
	public void Delete(int col1, int row1)
	{
		var cell = new Cell(col1, row1);
		for (int i = regions.Count - 1; i >= 0; i--)
		{
			if (regions[i].Contains(cell))
				regions.RemoveAt(i);
		}
	}
}

public struct Region
{
	/// <summary> Includes </summary>
	public Cell LeftTop, RightBottom;

	public Region(Cell lt, Cell rb)
	{
		LeftTop = lt;
		RightBottom = rb;
	}

	public Region(int col1, int row1, int col2, int row2)
	{
		LeftTop = new Cell(col1, row1);
		RightBottom = new Cell(col2, row2);
	}

	public bool Contains(Cell cell)
	{
		return LeftTop.Row <= cell.Row && cell.Row < RightBottom.Row
		       && LeftTop.Col <= cell.Col && cell.Col < RightBottom.Col;
	}

	public List<Cell> GetAllCells()
	{
		List<Cell> cell = new List<Cell>();
		for (int i = LeftTop.Col; i < RightBottom.Col; i++)
		{
			for (int j = LeftTop.Row; j < RightBottom.Row; j++)
			{
				cell.Add(new Cell(i,j));
			}
		}
		return cell;
	}

	/// <summary>
	/// Converts to inclusive bounds: Region(1,1,3,2) covers cols 1..2 and row 1 only, so it gives
	/// 1,1,2,1.
	/// </summary>
	public void GetBoundaries(out int col1, out int row1, out int col2, out int row2)
	{
		col1 = LeftTop.Col;
		col2 = RightBottom.Col-1;
		row1 = LeftTop.Row;
		row2 = RightBottom.Row-1;
	}

	public bool IsCell()
	{
		return LeftTop.Col+1 == RightBottom.Col && LeftTop.Row+1 == RightBottom.Row;
	}
}

public struct Cell
{
	public int Col, Row;

	public Cell(int col, int row)
	{
		Col = col;
		Row = row;
	}
}

/// <summary> интересуют только внутренние разрывы, внешние ничего не интересуют </summary>
public class Sequence
{
	private const int IntMin = int.MinValue, IntMax = int.MaxValue;
	/// <summary>
	/// Maps each member to the next larger one; int.MinValue heads the chain and int.MaxValue ends
	/// it, which is why Count subtracts one.
	/// </summary>
	private readonly Dictionary<int,int> seq = new Dictionary<int, int>();
	public Sequence()
	{
		seq[IntMin] = IntMax;
	}

	public Sequence(List<int> list)
	{
		seq[IntMin] = IntMax;
		AddList(list);
	}

	public void AddList(List<int> list)
	{
		foreach (var val in list)
		{
			AddMember(val);
		}
	}

	public int Count{ get{ return seq.Count - 1; }}

	public List<int> GetSequence()
	{
		List<int> result = new List<int>(Count);
		int cur = IntMin;
		while(true)
		{
			cur = seq[cur];

			if (cur == IntMax) break;
			result.Add(cur);
		}
		return result;
	}

	/// <summary>
	/// Walks from the head and splices value in before the first larger member; duplicates and the
	/// two sentinel values are ignored. Adding 5 then 2 gives Min→2→5→Max.
	/// </summary>
	public void AddMember(int value)
	{
		if (value <= IntMin || value >= IntMax) return;
		int cur = IntMin;
		while (true)
		{
			var next = seq[cur];
			if (cur < value && value < next)
			{
				seq[cur] = value;
				seq[value] = next;
				return;
			} else if (value == next)
			{
				return;
			}
			cur = next;
		}
	}
}


class MainSeq
{
	/// <summary> index &lt;= BigDelimeters </summary>
	readonly List<int> mainMap;
	/// <summary> because delimeters are relative to one cell</summary>
	readonly List<int> bigDelimeters;

	/// <summary>
	/// MainMap starts as the identity, with original boundary i at index i.
	/// </summary>
	public MainSeq(List<int> delimeters)
	{
		var n = delimeters.Count;
		bigDelimeters = new List<int>(delimeters);
		mainMap = new List<int>(n);
		for (int i = 0; i < n; i++)
		{
			MainMap.Add(i);
		}
	}

	public List<int> BigDelimeters{get { return bigDelimeters; }}
	public List<int> MainMap{get { return mainMap; }}

	/// <summary>
	/// Fits dels, offsets relative to boundary c1 whose last element is the span needed, between
	/// boundaries c1 and c2. With [0,10,20], c1=0, c2=1 and dels [4,12], delta 2 shifts the list to
	/// [0,12,22], merging gives [0,4,12,22], and MainMap becomes [0,2,3].
	/// </summary>
	public void AddSequence(int c1, int c2, List<int> dels)
	{
		int startIndex = MainMap[c1], endIndex = MainMap[c2];
		int startDelimiter = BigDelimeters[startIndex], endDelimiter = BigDelimeters[endIndex];

		//preparation
		int delta = dels[dels.Count-1] - (endDelimiter-startDelimiter);
		if (delta > 0)
		{
			for (int i = endIndex; i < BigDelimeters.Count; i++)
			{
				BigDelimeters[i] += delta;
			}
		}

		var seq = new Sequence();

		for (int i = startIndex; i <= endIndex; i++)
			seq.AddMember(BigDelimeters[i]);
		foreach(var val in dels)
			seq.AddMember(startDelimiter+val);

		// This is the number of boundaries inserted; when it is zero, the widening from delta
		// stays applied but no indices move.
		var omapCnt = seq.Count - (endIndex - startIndex + 1);
		if (omapCnt == 0) return;

		var oldMap = BigDelimeters.GetRange(startIndex, endIndex-startIndex+1);
		var newMap = seq.GetSequence();
		for (int i = c1+1; i < c2; i++)
		{
			var val = BigDelimeters[MainMap[i]];
			var ind1 = oldMap.IndexOf(val);
			var ind2 = newMap.IndexOf(val);
			if (ind1 != ind2) MainMap[i] += ind2 - ind1;
		}
		BigDelimeters.RemoveRange(startIndex, endIndex-startIndex+1);
		BigDelimeters.InsertRange(startIndex, newMap);
		for (int i = c2; i < MainMap.Count; i++)
		{
			MainMap[i] += omapCnt;
		}
	}

	/// <summary>
	/// Maps each relative offset to its absolute index by scanning forward from c1's index; offsets
	/// must be ascending and present, or the scan runs past the end and throws. After the example
	/// above, GetSubMap(0,[4,12]) gives [1,2].
	/// </summary>
	public List<int> GetSubMap(int c1, List<int> dels)
	{
		List<int> res = new List<int>();
		var i = MainMap[c1];
		var bVal = BigDelimeters[i];
		for (int j = 0; j < dels.Count; j++)
		{
			var val = bVal + dels[j];
			while (BigDelimeters[i] != val) i++;
			res.Add(i);
		}
		return res;
	}
}

} //Subtables
