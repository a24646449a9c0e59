/*
 * Models an evaluator the editor cannot edit and judges equivalence by its data dictionary. It
 * also wraps the evaluator in a view model that shows only a fixed type name and a not-supported
 * warning.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping.Locate;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Network dataset evaluator editor.
	/// </summary>
	public sealed class UnsupportedEvaluator : EvaluatorBase
	{
		#region Constructors

		internal UnsupportedEvaluator(Guid evaluatorGuidValue)
			: base(evaluatorGuidValue)
		{
		}

		#endregion

		#region Overridden Methods

		internal static short DefaultVersion
		{
			get { return 1; }
		}

		protected override short CurrentVersion
		{
			get { return DefaultVersion; }
		}

		/// <inheritdoc />
		public override bool IsEquivalent(esriNetworkAttributeDataType dataType, EvaluatorBase other)
		{
			if (!base.IsEquivalent(dataType, other))
				return false;
			if (ReferenceEquals(this, other))
				return true;
			var otherAsUnsupportedEvaluator = other as UnsupportedEvaluator;
			if (otherAsUnsupportedEvaluator == null)
				return false;

			var thisDataDict = EvaluatorDataDictionary;
			var otherDataDict = otherAsUnsupportedEvaluator.EvaluatorDataDictionary;
			// Two missing dictionaries are equivalent, and a single missing one is not.
			if (thisDataDict == null || otherDataDict == null)
				return thisDataDict == null && otherDataDict == null;

			// Sequence equality includes comparing key names and order, as well as element values.
			// Need to OrderBy the key-names to get non-stupid sorting, then do elementwise comparison.
			bool result = false;
			try
			{
				// Sorting both by key makes insertion order irrelevant: {b:2, a:1} and {a:1, b:2}
				// both become (a,1),(b,2) and compare equal pair by pair. Any exception during the
				// comparison yields false.
				result = (thisDataDict).OrderBy(kvp => kvp.Key).SequenceEqual((otherDataDict).OrderBy(kvp => kvp.Key));
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		#endregion
	}

	public sealed class UnsupportedEvaluatorViewModel : EvaluatorViewModelBase
	{
		#region Constructors

		internal UnsupportedEvaluatorViewModel(UnsupportedEvaluator evaluatorModel, EvaluatorAssignmentViewModel parent)
			: base(evaluatorModel, parent, false, /*eargsTemp*/ null)
		{
			// IsInitialized is set only after the base constructor has taken the model and parent.
			IsInitialized = true;
		}

		#endregion

		#region Overridden Methods

		public override string LocalizedTypeName
		{
			get { return Res.TravelAttributesPropertyPageViewRes.Evaluator_Unsupported_TypeName; }
		}

		public override string GetWarningMessage()
		{
			return Res.TravelAttributesPropertyPageViewRes.Evaluator_Unsupported_Warning_NotSupported;
		}

		#endregion
	}
}
