using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	/// <summary>
	/// <para><see cref="And"/> is a combinatory conditional expression within a trace scope or filter. The And operator combines two conditional expressions into 1 so that it evaluates TRUE only if the results of each conditional expression are also TRUE.</para>
	/// </summary>
	public sealed class And : ConditionalExpression, IBinaryExpression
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
		/// Initializes an <see cref="And"/> instance with two conditional expressions combined into 1 so that it evaluates TRUE only if the results of each conditional expression are also TRUE.
		/// </summary>
		/// <param name="leftExpression">An instance of either <see cref="ConditionalExpression"/>, <see cref="And"/>, or <see cref="Or"/> class</param>
		/// <param name="rightExpression">An instance of either <see cref="ConditionalExpression"/>, <see cref="And"/>, or <see cref="Or"/> class</param>
		public And(ConditionalExpression leftExpression, ConditionalExpression rightExpression)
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
					// No parentheses are added. The text of nested And/Or is joined flat, so
					// grouping is not shown in the text.
					_toString = String.Format("{0} {1} {2}", left, "AND", right);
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
			// Order matters. The left side must append first, so the last list item is the left
			// side's final condition. That item gets the AND flag, which links it to what the
			// right side appends next.
			LeftExpression.ConfigureCore(listOfInternalConditionalExpressions);
			var configuredInternalConditional = listOfInternalConditionalExpressions.LastOrDefault();
			// This holds only if the left side appended nothing and the list was empty beforehand.
			if (configuredInternalConditional == null)
				throw new InvalidOperationException("The And expression's Left side did not have the InternalConditionalExpression object configured.");

			configuredInternalConditional.IsCombineUsingOr = false;
			RightExpression.ConfigureCore(listOfInternalConditionalExpressions);
		}
	}
}
