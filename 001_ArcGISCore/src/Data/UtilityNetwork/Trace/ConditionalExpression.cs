using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	/// <summary>
	/// <para>Serves as the base class for conditional expression components of a utility network trace, such as those defining the scope of the trace or filtering the results.</para>
	/// </summary>
	public abstract class ConditionalExpression : Condition
	{
		/// <summary>
		/// This is the single entry point that turns an expression tree into a flat list. Nested
		/// nodes call ConfigureCore directly, so the null check runs only once, at the root.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void Configure(IList<InternalConditionalExpression> networkAttributeConditions)
		{
			if (networkAttributeConditions == null)
				throw new ArgumentNullException("networkAttributeConditions");

			ConfigureCore(networkAttributeConditions);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal virtual void ConfigureCore(IList<InternalConditionalExpression> listOfInternalConditionalExpressions)
		{
		}

		/// <summary>
		/// Set by And/Or when they take a child, so each node knows its combining parent.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ConditionalExpression Parent { get; set; }
	}
}
