/*
 * Extends IStandaloneTableContainer with internal access to the table collection, lookup by table
 * ID, and add, insert, remove and move operations.
 */
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IStandaloneTableContainerInternal : IStandaloneTableContainer
	{
		BulkObservableCollection<StandaloneTable> InternalStandaloneTables { get; }

		StandaloneTable FindStandaloneTable(int tableID);

		void Add(StandaloneTable table);
		void Insert(int index, StandaloneTable table);
		/// <summary>
		/// The batch insert takes lists of indices, tables and current indices together.
		/// </summary>
		void Insert(IList<int> indices, IList<StandaloneTable> tables, IList<int> currentIndices);
		void Remove(IEnumerable<StandaloneTable> tables);
		void Move(IList<StandaloneTable> tables, IList<int> indices);
	}
}
