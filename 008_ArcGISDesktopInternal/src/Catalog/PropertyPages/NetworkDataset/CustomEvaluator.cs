using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Represents a <see cref="CustomEvaluator"/> evaluator that has an <see cref="Guid"/>
	/// type id that isn't recognized by the Property Pages.
	/// </summary>
	public sealed class CustomEvaluator : EvaluatorBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CustomEvaluator"/> class
		/// with the given settings.
		/// </summary>
		/// <param name="evaluatorTypeGuid">A <see cref="CustomEvaluator"/>-type <see cref="Guid"/></param>
		internal CustomEvaluator(Guid evaluatorTypeGuid)
			: base(evaluatorTypeGuid)
		{ }

		/// <summary>
		/// Gets the current version of the <see cref="CustomEvaluator"/> object.
		/// </summary>
		internal static short DefaultVersion
		{
			// Version is always 1; CurrentVersion returns this value.
			get { return 1; }
		}

		/// <summary>
		/// Gets the current version of the evaluator.
		/// </summary>
		protected override short CurrentVersion
		{
			// Kept equal to DefaultVersion so every instance reports the same version.
			get { return CustomEvaluator.DefaultVersion; }
		}
	}
}
