using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Represents a relationship type- and its associated relationship and entity counts- in a KnowledgeGraph.
	/// </summary>
	internal class RelationshipCountItem : ViewModelBase
	{
		private string _entityCountLabel;
		private string _newCountLabel;
		private string _relationshipTypeName;
		private long _entityCount;
		private long _relationshipCount;
		private bool _countsAreLimited;
		private bool _isSelected;

		/// <summary>
		/// Construct a new RelationshipCountItem.
		/// </summary>
		/// <param name="relationshipTypeName">The name of a relationship type.</param>
		/// <param name="relationshipCount">The number of relationships of the type.</param>
		/// <param name="entityCount">The number of entities connected by the relationships.</param>
		/// <param name="countIsLimited">Whether the counts are limited. Limited values can
		/// not be compared directly to other unconstrained values.</param>
		public RelationshipCountItem(string relationshipTypeName, long relationshipCount, long entityCount, bool countIsLimited)
		{
			// Must be set before the count setters run, because they read it to choose the plural
			// form and the "+" suffix.
			_countsAreLimited = countIsLimited;
			RelationshipTypeName = relationshipTypeName;
			RelationshipCount = relationshipCount;
			EntityCount = entityCount;
		}

		/// <summary>
		/// Retrieve or update the number of entities within <see cref="RelationshipCountItem"/>.
		/// </summary>
		public long EntityCount
		{
			get { return _entityCount; }
			set
			{
				SetProperty(ref _entityCount, value, () => EntityCount);
				// The label is rebuilt on every set, even when the value is unchanged. Plural is
				// used above one or when limited. Example: 5 limited gives "5+" with the plural
				// text, while 1 or 0 unlimited use the singular text.
				EntityCountLabel = string.Format(
					_entityCount > 1 || _countsAreLimited ?
					ExpandPaneViewRes.Entities :
					ExpandPaneViewRes.Entity,
					_entityCount.ToString() + (_countsAreLimited ? "+" : ""));
			}
		}

		/// <summary>
		/// Retrieve or update the number of relationships within <see cref="RelationshipCountItem"/>.
		/// </summary>
		public long RelationshipCount
		{
			get { return _relationshipCount; }
			set
			{
				SetProperty(ref _relationshipCount, value, () => RelationshipCount);
				// Same rule as EntityCountLabel, but for relationships. The result goes to
				// NewCountLabel.
				NewCountLabel = string.Format(
					_relationshipCount > 1 || _countsAreLimited ?
					ExpandPaneViewRes.Relationships :
					ExpandPaneViewRes.Relationship,
					_relationshipCount.ToString() + (_countsAreLimited ? "+" : ""));
			}
		}

		/// <summary>
		/// Retrieve or update the relationship type associated with <see cref="RelationshipCountItem"/>.
		/// </summary>
		public string RelationshipTypeName
		{
			get { return _relationshipTypeName; }
			set { SetProperty(ref _relationshipTypeName, value, () => RelationshipTypeName); }
		}

		/// <summary>
		/// Provides a user-readable description of the number of entities present.
		/// </summary>
		public string EntityCountLabel
		{
			get { return _entityCountLabel; }
			set { SetProperty(ref _entityCountLabel, value, () => EntityCountLabel); }
		}

		/// <summary>
		/// Provides a user-readable description of the number of relationships present.
		/// </summary>
		public string NewCountLabel
		{
			get { return _newCountLabel; }
			set { SetProperty(ref _newCountLabel, value, () => NewCountLabel); }
		}

		/// <summary>
		/// Used to flag the relationship type as selected or unselected.
		/// </summary>
		public bool IsSelected
		{
			get { return _isSelected; }
			set { SetProperty(ref _isSelected, value, () => IsSelected); }
		}

		/// <summary>
		/// Whether the counts associated with the relationship type are limited or accurate.
		/// Limited values can not generally be compared to accurate values of the same type.
		/// </summary>
		public bool CountsAreLimited
		{
			// Read-only after construction. The labels are built from it only when a count is set.
			get { return _countsAreLimited; }
		}

		/// <summary>
		/// Toggles the IsSelected flag.
		/// </summary>
		internal void Select_UnSelect()
		{
			IsSelected = !_isSelected;
		}
	}

	/// <summary>
	/// A simple comparer that sorts relationship type items in descending order of
	/// their entity counts and then by relationship type name.
	/// </summary>
	internal sealed class CountDescendingComparer : IComparer<RelationshipCountItem>
	{
		/// <summary>
		/// Compare two <see cref="RelationshipCountItem"/> items.
		/// A RelationshipCountItem with a higher entity count sorts first.
		/// If the entity counts are the same, they are compared by type name.
		/// </summary>
		/// <param name="x">A RelationshipCountItem.</param>
		/// <param name="y">Another RelationshipCountItem.</param>
		/// <returns>A negative value if x sorts before y, zero if they sort equally,
		/// otherwise a positive value.</returns>
		public int Compare(RelationshipCountItem x, RelationshipCountItem y)
		{
			// Limited counts are compared as plain numbers, so a limited 10 ranks equal to an
			// exact 10. Items must not be null.
			int compareCountValue = x.EntityCount.CompareTo(y.EntityCount);
			if (compareCountValue == 0)
			{
				// Ties sort by name ascending, case-insensitive, using the current UI culture, so
				// the order of equal counts can differ by culture.
				return string.Compare(x.RelationshipTypeName, y.RelationshipTypeName, true, CultureInfo.CurrentCulture);
			}
			// Negating gives descending order. Int64.CompareTo returns only -1, 0 or 1, so
			// negation cannot overflow. Example: counts 3 and 7 put 7 first.
			return -compareCountValue;
		}
	}
}
