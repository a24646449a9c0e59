using System.Linq;
using System.Collections.Generic;
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	/// <summary>
	/// <para><see cref="Or"/> is a combinatory conditional expression within a trace scope or filter. The Or operator combines two conditional expressions into 1 so that it evaluates TRUE only if the results of at least one conditional expression is also TRUE.</para>
	/// </summary>
	public sealed class Or : ConditionalExpression, IBinaryExpression
	{
		/// <summary>
		/// Children are fixed at construction, so the cached text in _toString never goes stale.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly ConditionalExpression _leftExpression;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly ConditionalExpression _rightExpression;
		/// <summary>
		/// An empty string means not yet formatted. The first successful formatting is cached for
		/// later calls.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string _toString = String.Empty;

		/// <summary>
		/// Initializes an <see cref="Or"/> instance with two conditional expressions combined into 1 so that it evaluates TRUE only if the results of at least one conditional expression is also TRUE.
		/// </summary>
		/// <param name="leftExpression">An instance of either <see cref="ConditionalExpression"/>, <see cref="And"/>, or <see cref="Or"/> class</param>
		/// <param name="rightExpression">An instance of either <see cref="ConditionalExpression"/>, <see cref="And"/>, or <see cref="Or"/> class</param>
		public Or(ConditionalExpression leftExpression, ConditionalExpression rightExpression)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(leftExpression, "leftExpression");
			GeodatabaseUtil.ThrowIfArgumentIsNull(rightExpression, "rightExpression");

			_leftExpression = leftExpression;
			_rightExpression = rightExpression;
			// Reusing a child in a second And/Or overwrites its Parent with the newer combiner.
			_leftExpression.Parent = this;
			_rightExpression.Parent = this;
		}

		/// <summary>
		/// An instance of either <see cref="ConditionalExpression"/>, <see cref="And"/>, or <see cref="Or"/> class.
		/// </summary>
		public ConditionalExpression LeftExpression
			=> _leftExpression;

		/// <summary>
		/// An instance of either <see cref="ConditionalExpression"/>, <see cref="And"/>, or <see cref="Or"/> class.
		/// </summary>
		public ConditionalExpression RightExpression
			=> _rightExpression;

		/// <summary>Returns a string that represents the Condition in ANSI SQL syntax.</summary>
		/// <returns>A string that represents the Condition in ANSI SQL syntax.</returns>
		public override string ToString()
		{
			if (_toString == String.Empty)
			{
				try
				{
					string left = LeftExpression.ToString();
					string right = RightExpression.ToString();
					// No parentheses are added. Nested expressions appear flat, so for example "A
					// AND B OR C" does not show its grouping.
					_toString = String.Format("{0} {1} {2}", left, "OR", right);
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
			// The left side appends first. Its last appended condition is then marked to combine
			// with the next one using OR.
			LeftExpression.ConfigureCore(listOfInternalConditionalExpressions);
			var configuredInternalConditional = listOfInternalConditionalExpressions.LastOrDefault();
			// This holds only if the left side appended nothing and the list was empty beforehand.
			if (configuredInternalConditional == null)
				throw new InvalidOperationException("The Or expression's Left side did not have the InternalConditionalExpression object configured.");

			configuredInternalConditional.IsCombineUsingOr = true;
			RightExpression.ConfigureCore(listOfInternalConditionalExpressions);
		}
	}
}
