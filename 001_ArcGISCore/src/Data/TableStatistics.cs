using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.Linq;

namespace ArcGIS.Core.Data
{
	/// <summary>
	/// A collection of sort descriptions to apply to a table.
	/// </summary>
	public sealed class TableSortDescription
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly IReadOnlyList<SortDescription> _sortDescriptions;

		/// <summary>
		/// Initializes a new instance of the <see cref="TableSortDescription"/> class.
		/// </summary>
		/// <param name="sortDescriptions">An enumerable object of Sort descriptions for the query. Must have at least one item.</param>
		/// <exception cref="System.ArgumentException">There must be at least one sort description.</exception>
		/// <exception cref="System.ArgumentNullException"><paramref name="sortDescriptions"/> may not be null.</exception>
		public TableSortDescription(IEnumerable<SortDescription> sortDescriptions)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(sortDescriptions, nameof(sortDescriptions));
			// Any is checked first so an empty sequence fails with a clear message before per-item
			// null checks.
			if (sortDescriptions.Any() == false)
			{
				throw new ArgumentException("The TableSortDescription constructor requires at least one SortDescription input.");
			}
			int i = 0;
			foreach (var sortDescription in sortDescriptions)
			{
				// The parameter name passed carries the position, so the error identifies which
				// entry was null, for example index 2.
				GeodatabaseUtil.ThrowIfArgumentIsNull(sortDescription, $"The SortDescription input at index {i}.");
				i++;
			}
			// The input is copied, so later changes to the caller's sequence do not affect this
			// description.
			_sortDescriptions = sortDescriptions.ToList().AsReadOnly();
		}

		/// <summary>
		/// The sort descriptions.
		/// </summary>
		public IReadOnlyList<SortDescription> SortDescriptions
		{
			get
			{
				return _sortDescriptions;
			}
		}

		/// <summary>
		/// A filter determining which rows to include in the sort.
		/// </summary>
		public QueryFilter QueryFilter { get; set; }
	}

	/// <summary>
	/// A description of the sort.
	/// </summary>
	public sealed class SortDescription
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly Field _field;

		/// <summary>
		/// Initializes a new instance of the <see cref="SortDescription"/> class.
		/// </summary>
		/// <param name="field">The field on which to sort.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="field"/> may not be null.</exception>
		public SortDescription(Field field)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(field, nameof(field));
			_field = field;
			// Defaults are ascending and case-insensitive unless the caller sets otherwise.
			SortOrder = SortOrder.Ascending;
			CaseSensitivity = CaseSensitivity.Insensitive;
		}

		/// <summary>
		/// The field of the sort.
		/// </summary>
		public Field Field
		{
			get
			{
				return _field;
			}
		}

		/// <summary>
		/// Defines the order of the sorting.
		/// </summary>
		/// <remarks>
		/// When this property is set to <see cref="SortOrder.Descending"/>, input is sorted greatest to least. When this property is set to <see cref="SortOrder.Ascending"/>, input is sorted least to greatest.
		/// </remarks>
		public SortOrder SortOrder { get; set; }

		/// <summary>
		/// Defines the case sensitive ordering of the sorting.
		/// <remarks>
		/// When the property value is set to <see cref="CaseSensitivity.Insensitive"/>, the upper and lower
		/// case values are interleaved. This is the default. When the property value is set to <see cref="CaseSensitivity.Sensitive"/>, the upper and lower
		/// case values are sorted separately.
		/// </remarks>
		/// </summary>
		public CaseSensitivity CaseSensitivity { get; set; }

	}

	/// <summary>
	/// A collection of descriptions of statistics to calculate.
	/// </summary>
	public sealed class TableStatisticsDescription
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly IReadOnlyList<StatisticsDescription> _statisticsDescriptions;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<Field> _listOfGroupBy;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<SortDescription> _listOfOrderBy;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const int DEFAULT_MAX_SAMPLE_SIZE = 100000;

		/// <summary>
		/// Initializes a new instance of the <see cref="TableStatisticsDescription"/> class.
		/// </summary>
		/// <param name="statisticsDescriptions">An enumerable object of statistics descriptions. Must have at least one item.</param>
		/// <exception cref="System.ArgumentException">There must be at least one statistics description.</exception>
		/// <exception cref="System.ArgumentNullException"><paramref name="statisticsDescriptions"/> may not be null.</exception>
		public TableStatisticsDescription(IEnumerable<StatisticsDescription> statisticsDescriptions)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(statisticsDescriptions, nameof(statisticsDescriptions));
			if (statisticsDescriptions.Any() == false)
			{
				throw new ArgumentException("The TableStatisticsDescription constructor requires at least one StatisticsDescription input.");
			}
			int i = 0;
			foreach (var statisticsDescription in statisticsDescriptions)
			{
				GeodatabaseUtil.ThrowIfArgumentIsNull(statisticsDescription, $"The StatisticsDescription input at index {i}.");
				i++;
			}

			_statisticsDescriptions = statisticsDescriptions.ToList().AsReadOnly();
			// Group-by and order-by start as empty lists, never null, so readers need no null
			// checks.
			_listOfGroupBy = new List<Field>(0).AsReadOnly();
			_listOfOrderBy = new List<SortDescription>(0).AsReadOnly();
			// Sampling is capped at 100000 unless internal code changes MaxSampleSize.
			MaxSampleSize = DEFAULT_MAX_SAMPLE_SIZE;
		}

		/// <summary>
		/// The statistics descriptions.
		/// </summary>
		public IReadOnlyList<StatisticsDescription> StatisticsDescriptions
		{
			get { return _statisticsDescriptions; }
		}

		/// <summary>
		/// A query filter determining which rows to include in the statistics result.
		/// </summary>
		public QueryFilter QueryFilter { get; set; }

		/// <summary>
		/// Gets and sets the group by fields.
		/// </summary>
		public IReadOnlyList<Field> GroupBy
		{
			get { return _listOfGroupBy; }
			set
			{
				if (value == null)
				{
					// Assigning null resets to an empty list instead of storing null.
					_listOfGroupBy = (new List<Field>(0)).AsReadOnly();
				}
				else
				{
					// The caller's list is stored without copying, so later changes to it are
					// visible here; null entries are rejected only at assignment.
					_listOfGroupBy = value;
					for (int i = 0; i < _listOfGroupBy.Count; i++)
					{
						GeodatabaseUtil.ThrowIfArgumentIsNull(_listOfGroupBy[i], $"The GroupBy input at index {i}.");
					}
				}
			}
		}

		/// <summary>
		/// Gets and sets the order by fields.
		/// </summary>
		public IReadOnlyList<SortDescription> OrderBy
		{
			get { return _listOfOrderBy; }
			set
			{
				if (value == null)
				{
					_listOfOrderBy = (new List<SortDescription>(0)).AsReadOnly();
				}
				else
				{
					_listOfOrderBy = value;
					for (int i = 0; i < _listOfOrderBy.Count; i++)
					{
						GeodatabaseUtil.ThrowIfArgumentIsNull(_listOfOrderBy[i], $"The OrderBy input at index {i}.");
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int MaxSampleSize { get; set; }
	}

	/// <summary>
	/// Specifies the fields and the statistics functions to calculate on a table.
	/// </summary>
	public sealed class StatisticsDescription
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly Field _field;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly IReadOnlyList<StatisticsFunction> _statisticsFunctions;

		/// <summary>
		/// Initializes a new instance of the <see cref="StatisticsDescription"/> class.
		/// </summary>
		/// <param name="field">The field to calculate statistics for.</param>
		/// <param name="statisticsFunctions">An enumerable object of statistics functions. Must have at least one item.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="field"/> may not be null.</exception>
		/// <exception cref="System.ArgumentNullException"><paramref name="statisticsFunctions"/> may not be null.</exception>
		/// <exception cref="System.ArgumentException">There must be at least one statistics function.</exception>
		public StatisticsDescription(Field field, IEnumerable<StatisticsFunction> statisticsFunctions)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(field, nameof(field));
			GeodatabaseUtil.ThrowIfArgumentIsNull(statisticsFunctions, nameof(statisticsFunctions));
			if (statisticsFunctions.Any() == false)
			{
				throw new ArgumentException("The StatisticsDescription constructor requires at least one StatisticsFunction input.");
			}
			foreach (StatisticsFunction statisticsFunction in statisticsFunctions)
			{
				// Only values from Count through Stddev are accepted; this relies on those members
				// bounding a contiguous enum range.
				if (statisticsFunction < StatisticsFunction.Count || statisticsFunction > StatisticsFunction.StandardDeviation)
				{
					throw new ArgumentOutOfRangeException(nameof(statisticsFunctions));
				}
			}

			_field = field;
			// Copied after validation, so the stored list matches the checked sequence even if the
			// source changes later.
			_statisticsFunctions = statisticsFunctions.ToList().AsReadOnly();
		}

		/// <summary>
		/// The field to calculate statistics for.
		/// </summary>
		public Field Field
		{
			get { return _field; }
		}

		/// <summary>
		/// The statistics functions to calculate on the field.
		/// </summary>
		public IReadOnlyList<StatisticsFunction> StatisticsFunctions
		{
			get { return _statisticsFunctions; }
		}
	}

	/// <summary>
	/// The result of invoking GetStatistics on a table.
	/// </summary>
	public sealed class TableStatisticsResult
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly List<KeyValuePair<Field, object>> _listOfGroupByFieldValuePair = new List<KeyValuePair<Field, object>>();
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<StatisticsResult> _listOfStatisticsResults = (new List<StatisticsResult>(0)).AsReadOnly();

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TableStatisticsResult()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal List<KeyValuePair<Field, object>> GroupByInternal
		{
			// Internal code fills group-by pairs through this mutable list; the public property
			// exposes only a read-only view.
			get { return _listOfGroupByFieldValuePair; }
		}

		/// <summary>
		/// The group by fields and their values.
		/// </summary>
		public IReadOnlyList<KeyValuePair<Field, object>> GroupBy
		{
			// A new read-only wrapper over the same list is returned on each access, so later
			// internal additions show through it.
			get { return _listOfGroupByFieldValuePair.AsReadOnly(); }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void SetStatisticsResults(IReadOnlyList<StatisticsResult> statisticsResults)
		{
			_listOfStatisticsResults = statisticsResults;
		}

		/// <summary>
		/// The statistics results for the query.
		/// </summary>
		public IReadOnlyList<StatisticsResult> StatisticsResults
		{
			get { return _listOfStatisticsResults; }
		}
	}
}
