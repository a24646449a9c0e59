using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	/// <summary>
	/// <para>Serves as a conditional expression to compare the category of a feature to a specified category.</para>
	/// </summary>
	public sealed class CategoryComparison : ConditionalExpression
	{
		/// <summary>
		/// Used as both the displayed name and the internal condition name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private const string CATEGORY = "Category";
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly CategoryOperator _operator;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly string _category;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string _toString = String.Empty;

		/// <summary>
		/// Initializes a <see cref="CategoryComparison"/> instance.
		/// </summary>
		/// <param name="comparisonOperator"><see cref="CategoryOperator"/> enum value used to evaluate a Category comparison</param>
		/// <param name="category">The category value to be compared to.</param>
		public CategoryComparison(CategoryOperator comparisonOperator, string category)
		{
			// Only IsEqual and IsNotEqual in enum order are accepted.
			if (comparisonOperator < CategoryOperator.IsEqual || comparisonOperator > CategoryOperator.IsNotEqual)
				throw new ArgumentOutOfRangeException("comparisonOperator");

			// A null category becomes empty and surrounding whitespace is trimmed, so a value of
			// only spaces is rejected too.
			_category = (category != null) ? category.Trim() : string.Empty;
			if (_category.Length < 1)
				throw new ArgumentException("The 'category' argument cannot be null or an empty string.");
			_operator = comparisonOperator;
		}

		/// <summary>
		/// The category operator used to compare the network category against.
		/// </summary>
		public CategoryOperator Operator
			=> _operator;

		/// <summary>
		/// The value to compare the category with.
		/// </summary>
		public string Category
			=> _category;

		/// <summary>Returns a string that represents the Condition in ANSI SQL syntax.</summary>
		/// <returns>A string that represents the Condition in ANSI SQL syntax.</returns>
		public override string ToString()
		{
			if (_toString == String.Empty)
			{
				try
				{
					string op = (Operator == CategoryOperator.IsEqual) ? "=" : "!=";
					// The category is written unquoted after the quoted 'Category' name, for
					// example 'Category' = Switch.
					_toString = String.Format("'{0}' {1} {2}", CATEGORY, op, Category);
				}
				catch (Exception)
				{
				}
			}

			return _toString;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ConfigureCore(IList<InternalConditionalExpression> listOfInternalConditionalExpressions)
		{
			// The category operator is mapped onto the general Operator, so category conditions
			// share the same internal condition type as attribute comparisons.
			var op = (_operator == CategoryOperator.IsEqual) ?
				global::ArcGIS.Core.Data.UtilityNetwork.Trace.Operator.Equal : global::ArcGIS.Core.Data.UtilityNetwork.Trace.Operator.NotEqual;

			// The condition is always a literal comparison (isValue true) against the trimmed
			// category.
			listOfInternalConditionalExpressions.Add(new InternalConditionalExpression(CATEGORY, ConditionType.Category, op, true, Category));
		}
	}
}
