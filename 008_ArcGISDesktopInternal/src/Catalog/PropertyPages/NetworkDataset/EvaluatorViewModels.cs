using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using System;
using System.Linq;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.Internal.CIM;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Text;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Xml;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset {
	/// <summary>
	/// View Model for script network evaluators having ExpressionParser.ILanguageElement type.
	/// </summary>
	public class ElementScriptNetworkEvaluatorViewModel
		: ScriptNetworkEvaluatorViewModelBase
	{
		#region Private Members

		// Regex for finding ".AttributeValueByName(attributeName)" usage in a script.
		private static Regex static_RegExAttributeValueByNameUsage;
		// Regex for finding "ParameterValueByName(parameterName)" usage in a script.
		private static Regex static_RegExParameterValueByNameUsage;

		#endregion Private Members

		#region Constructors

		// Initializes a new view model for the given model and parent view model.
		internal ElementScriptNetworkEvaluatorViewModel(
			ElementScriptNetworkEvaluator evaluatorModel,
			EvaluatorAssignmentViewModel parent)
			: base(evaluatorModel, parent)
		{
			IsInitialized = true;
		}

		// Static constructor initializes static members of ElementScriptNetworkEvaluatorViewModel class.
		static ElementScriptNetworkEvaluatorViewModel()
		{
			// Group 1 captures the opening quote, either an apostrophe or a double quote (\x22),
			// and the backreference \1 requires the same quote to close it. Group 2 is the name
			// between them, matched lazily. The ".*?" alternative matches unquoted arguments but
			// leaves group 2 empty, so callers only ever see quoted names. Because ".*?" is lazy,
			// an unquoted match stops at the first ")" that closes it.
			static_RegExAttributeValueByNameUsage = new Regex(@"\.AttributeValueByName\(\s*(?:([\'\x22])(.+?)\1|.*?)\s*\)");
			// Same shape as the attribute pattern but without the leading dot, so any identifier
			// ending in "ParameterValueByName(" also matches. Group 2 holds the quoted name.
			static_RegExParameterValueByNameUsage = new Regex(@"ParameterValueByName\(\s*(?:([\'\x22])(.+?)\1|.*?)\s*\)");
		}

		#endregion Constructors

		/// <summary>
		/// Gets a friendly type name for the evaluator.
		/// </summary>
		/// <remarks>
		/// Used for the cell value for the evaluator type column in the evaluator grid.
		/// </remarks>
		public override string LocalizedTypeName
		{
			get { return TravelAttributesPropertyPageViewRes.ElementScriptNetworkEvaluatorTypeName; }
		}

		#region Private Static Methods

		/// <summary>
		/// Gets all different attribute names used in the expression of the given search text. For
		/// example, if search text is: "int(.AttributeValueByName(roadGrade)) / 5 + int(.AttributeValueByName("roadClass")) * 5"
		/// the returned result will be "roadGrade", and "roadClass".
		/// </summary>
		/// <param name="search">The search text to find the attribute names.</param>
		/// <returns>Array of attribute names used in the expression associated with the search text passed in.</returns>
		internal static IEnumerable<string> GetSearchTextMatchDependentAttributeNames(
			string search)
		{
			Regex regEx = ElementScriptNetworkEvaluatorViewModel.static_RegExAttributeValueByNameUsage;

			// Group 2 is the quoted name. Group 1 is only the quote character.
			return ElementScriptNetworkEvaluatorViewModel.GetSearchTextMatchNames(
				search, regEx, 2);
		}

		/// <summary>
		/// Gets all different parameter names used in the expression of the given search text. For
		/// example, if search text is: "validSpeedRange < ParameterValueByName("param1") / 5 + int(ParameterValueByName('param2')) * 5"
		/// the returned result will be "param1", and "param2".
		/// </summary>
		/// <param name="search">The search text to find the parameter value names.</param>
		/// <returns>Array of parameter value names used in the expression associated with the search text passed in.</returns>
		internal static IEnumerable<string> GetSearchTextMatchDependentParameterNames(
			string search)
		{
			Regex regEx = ElementScriptNetworkEvaluatorViewModel.static_RegExParameterValueByNameUsage;

			return ElementScriptNetworkEvaluatorViewModel.GetSearchTextMatchNames(
				search, regEx, 2);
		}

		/// <summary>
		/// Gets all different names used in the expression of the given search text using the regEx object, where
		/// g (group) indicates which group to match for the names. For tokenized result from the regular expression
		/// object, the name to match has to be in the specified group.
		/// </summary>
		/// <param name="search">The search string to find the names.</param>
		/// <param name="regEx">The regular expression to be used for finding the names.</param>
		/// <param name="g">The value for the group, where the text rppresenting the name to search is.</param>
		/// <returns>Array of dependent names used in the expression associated with the search text passed in.</returns>
		private static IEnumerable<string> GetSearchTextMatchNames(
			string search,
			Regex regEx,
			int g)
		{
			// The names in the expression.
			List<string> names = new List<string>();

			// A null, empty or whitespace search, a missing regex, or a non-positive group returns
			// an empty list, never null.
			if (string.IsNullOrWhiteSpace(search) || (regEx == null) || (g <= 0))
			{
				return names;
			}

			// Add all the distinct names.
			names.AddRange(
				regEx.Matches(search).Cast<Match>().Select(
					(m) => m.Groups[g].Value).Where(
						(matchName) => !string.IsNullOrWhiteSpace(matchName)).Distinct());

			return names;
		}

		/// <summary>
		/// Substitute attribute name used in the search text. The attribute name used in the search text
		/// will be changed from fromName to toName using the ".AttributeValueByName({attributeName})" expression.
		/// </summary>
		/// <remarks>
		/// Note, the new name is expected to be valid at this point, and both fromName and toName has to be different names.
		/// </remarks>
		/// <param name="search">The search text where the attribute name is to be substituted.</param>
		/// <param name="fromName">The name from which the substitution is to occur.</param>
		/// <param name="toName">The name to which the substitution is to occur.</param>
		/// <returns>The resulting search text with the appropriate substitution, if any.</returns>
		internal static string SubstituteAttributeNameUsage(
			string search,
			string fromName,
			string toName)
		{
			string formatReplaceString = @".AttributeValueByName({0})";

			return ElementScriptNetworkEvaluatorViewModel.SubstituteName(
				search,
				formatReplaceString,
				fromName,
				toName,
				ElementScriptNetworkEvaluatorViewModel.static_RegExAttributeValueByNameUsage,
				2);
		}

		/// <summary>
		/// Substitute parameter name used in the search text. The parameter name used in the search text
		/// will be changed from fromName to toName using the "ParameterValueByName({paramName})" expression.
		/// </summary>
		/// <remarks>
		/// Note, the new name is expected to be valid at this point, and both fromName and toName has to be different names.
		/// </remarks>
		/// <param name="search">The search text where the parameter name is to be substituted.</param>
		/// <param name="fromName">The name from which the substitution is to occur.</param>
		/// <param name="toName">The name to which the substitution is to occur.</param>
		/// <returns>The resulting search text with the appropriate substitution, if any.</returns>
		internal static string SubstituteParameterNameUsage(
			string search,
			string fromName,
			string toName)
		{
			string formatReplaceString = @"ParameterValueByName({0})";

			return ElementScriptNetworkEvaluatorViewModel.SubstituteName(
				search,
				formatReplaceString,
				fromName,
				toName,
				ElementScriptNetworkEvaluatorViewModel.static_RegExParameterValueByNameUsage,
				2);
		}

		/// <summary>
		/// Substitute a given name used in the search text. The substituted name applied to the search text
		/// will be produced using the format replace string already prepared. The regular expression
		/// object will be used for finding the matching occurrences for replacement.
		/// </summary>
		/// <remarks>
		/// Note, the new name is expected to be valid at this point, and both fromName and toName has to be different names.
		/// </remarks>
		/// <param name="search">The search text where the name is to be searched.</param>
		/// <param name="formatReplaceString">The string to be used for substituting the matches.</param>
		/// <param name="fromName">The name from which the substitution is to occur.</param>
		/// <param name="toName">The name to which the substitution is to occur.</param>
		/// <param name="regEx">To be used for finding the matches to the given search text.</param>
		/// <param name="g">The group to be used in the regular expression object for the matched name.</param>
		/// <returns>The resulting search text with the appropriate substitution, if any.</returns>
		private static string SubstituteName(
			string search,
			string formatReplaceString,
			string fromName,
			string toName,
			Regex regEx,
			int g)
		{
			// Null or blank text is returned as-is, so a null Expression or PreLogic stays null.
			if (string.IsNullOrWhiteSpace(search) || string.IsNullOrWhiteSpace(formatReplaceString))
			{
				return search;
			}

			if (string.IsNullOrWhiteSpace(fromName) || string.IsNullOrWhiteSpace(toName) ||
				(regEx == null) || (g <= 0))
			{
				// Insufficient param to do anything.
				return search;
			}

			// Guards against a pointless rewrite, which would also rebuild the text and drop
			// spacing inside the parentheses.
			if (fromName == toName)
			{
				// No substitution name.
				return search;
			}

			// Every occurrence of fromName is replaced in a single pass. Since fromName differs
			// from toName, a replaced name cannot match again within the same call.
			return regEx.Replace(
				search,
				(m) =>
				{
					// The comparison is ordinal and case-sensitive. "RoadClass" does not match
					// "roadClass".
					if (m.Groups[g].Value == fromName)
					{
						// "$1" is the quote that was captured, so the original quote style is
						// kept. For example, 'roadClass' renamed to "cls" becomes 'cls', not "cls"
						// in double quotes. Whitespace that was inside the parentheses in the
						// source is not carried over, because the whole match is rebuilt from
						// formatReplaceString.
						string subName = m.Result(string.Format(@"$1{0}$1", toName));
						return string.Format(formatReplaceString, subName);
					}
					// Matches that name something else, or that have an unquoted argument (empty
					// group 2), are returned unchanged.
					return m.Value;
				});
		}

		#endregion Private Static Methods

		/// <summary>
		/// Only names written as quoted literals inside .AttributeValueByName(...) are reported.
		/// </summary>
		public override IEnumerable<string> DependsOnAttributeNames
		{
			get
			{
				var fromExpression =
					ElementScriptNetworkEvaluatorViewModel.GetSearchTextMatchDependentAttributeNames(this.Expression);

				var fromPreLogic =
					ElementScriptNetworkEvaluatorViewModel.GetSearchTextMatchDependentAttributeNames(this.PreLogic);

				// Names from Expression and PreLogic are merged without duplicates. ToArray takes
				// a snapshot, so later edits to the scripts don't change the returned sequence.
				return fromExpression.Concat(fromPreLogic).Distinct().ToArray();
			}
		}

		public override void SubstituteDependsOnAttributeName(
			string fromName,
			string toName)
		{
			// The checks here repeat the ones in SubstituteName. They return early so Expression
			// and PreLogic are not reassigned when nothing would change.
			if (string.IsNullOrWhiteSpace(fromName) || string.IsNullOrWhiteSpace(toName))
			{
				return;
			}

			if (fromName == toName)
			{
				return;
			}

			// Substitute the Expression text, if it has any references to fromName.
			this.Expression = ElementScriptNetworkEvaluatorViewModel.SubstituteAttributeNameUsage(
				this.Expression, fromName, toName);

			// Substitute the PreLogic text, if it has any references to fromName.
			this.PreLogic = ElementScriptNetworkEvaluatorViewModel.SubstituteAttributeNameUsage(
				this.PreLogic, fromName, toName);
		}

		public override IEnumerable<string> DependsOnGeneralParameterNames
		{
			get
			{
				var fromExpression =
					ElementScriptNetworkEvaluatorViewModel.GetSearchTextMatchDependentParameterNames(this.Expression);

				var fromPreLogic =
					ElementScriptNetworkEvaluatorViewModel.GetSearchTextMatchDependentParameterNames(this.PreLogic);

				// Names are deduplicated across both scripts the same way as the attribute names.
				return fromExpression.Concat(fromPreLogic).Distinct().ToArray();
			}
		}

		public override void SubstituteDependsOnGeneralParameterName(
			string fromName,
			string toName)
		{
			if (string.IsNullOrWhiteSpace(fromName) || string.IsNullOrWhiteSpace(toName))
			{
				return;
			}

			if (fromName == toName)
			{
				return;
			}

			// Substitute the Expression text, if it has any references to fromName.
			this.Expression = ElementScriptNetworkEvaluatorViewModel.SubstituteParameterNameUsage(
				this.Expression, fromName, toName);

			// Substitute the PreLogic text, if it has any references to fromName.
			this.PreLogic = ElementScriptNetworkEvaluatorViewModel.SubstituteParameterNameUsage(
				this.PreLogic, fromName, toName);
		}
	}

	/// <summary>
	/// View model for the turn delay evaluator. It keeps editable copies of the default seconds,
	/// the angle thresholds, the road category limits and the per-category delays, and writes each
	/// edit back to the model.
	/// </summary>
	public class TurnCategoryPenaltyNetworkEvaluatorViewModel
		: NetworkEvaluatorViewModelBase
	{
		#region Private Members

		// The view model list of turn delay categories once expanded.
		private ObservableCollection<NetworkGlobalTurnDelayCategory> _turnDelayCategories;

		// The default seconds as a model value.
		private double _defaultSeconds;

		// The object to synchronize update/read access to _turnDelayCategories.
		private readonly object _turnDelayCategoriesLock = new object();

		// The max heading difference for the angle category to be considered straight.
		private int _maxStraightTurnDeflectionAngle = 30;

		// The max heading difference for the angle category to be considered reverse.
		private int _maxReverseTurnDeflectionAngle = 30;

		// The minimum road category maximum value considered customizable primary (and shared with major) road category.
		private int _minPrimaryRoadCategoryMaxValue = 1;

		// THe minimum road category maximum value considered customizable secondary road category.
		private int _minSecondaryRoadCategoryMaxValue = 2;

		#endregion Private Members

		#region Constructors

		/// <summary>
		/// Create a new evaluator view model instance for an existing turn delay evaluator model.
		/// </summary>
		/// <param name="evaluatorModel">The turn delay evaluator model to have a new view model created for.</param>
		/// <param name="parent">The evaluator assignment view model containing this evaluator.</param>
		internal TurnCategoryPenaltyNetworkEvaluatorViewModel(
			TurnCategoryPenaltyNetworkEvaluator evaluatorModel,
			EvaluatorAssignmentViewModel parent)
			: base(evaluatorModel, parent)
		{
			// Get the turn delay evaluator model.
			TurnCategoryPenaltyNetworkEvaluator turnDelayEvaluator =
				this.TurnCategoryPenaltyEvaluatorModel;

			// When the model is not a TurnCategoryPenaltyNetworkEvaluator, the constructor stops
			// here. _turnDelayCategories then stays null and IsInitialized is never set.
			if (turnDelayEvaluator == null)
			{
				return;
			}

			// Initialize local members.
			_defaultSeconds = turnDelayEvaluator.DefaultSeconds;
			_maxStraightTurnDeflectionAngle = turnDelayEvaluator.MaxStraightTurnDeflectionAngle;
			_maxReverseTurnDeflectionAngle = turnDelayEvaluator.MaxReverseTurnDeflectionAngle;
			_minPrimaryRoadCategoryMaxValue = turnDelayEvaluator.CustomPrimaryRoadCategoryMaxValue;
			_minSecondaryRoadCategoryMaxValue = turnDelayEvaluator.CustomSecondaryRoadCategoryMaxValue;

			// Create the turn delay category view model objects from the value objects in the model.
			_turnDelayCategories = new ObservableCollection<NetworkGlobalTurnDelayCategory>();
			// This lets WPF bindings read the collection while it is changed under
			// _turnDelayCategoriesLock from another thread. Every mutation must take this same
			// lock.
			BindingOperations.EnableCollectionSynchronization(_turnDelayCategories, _turnDelayCategoriesLock);
			// The handler has to be attached before RefreshTurnDelayCategoryObjects adds the
			// items. Otherwise the first items would not get their PropertyChanged hooks.
			this.TurnDelayCategories.CollectionChanged += TurnDelayCategories_CollectionChanged;

			// This model is expected to have an evaluator dialog associated with it.
			this.HasEvaluatorDialog = true;

			// Loads the categories from the model's XML nodes. This also calls SetModified during
			// construction.
			this.RefreshTurnDelayCategoryObjects();

			this.IsInitialized = true;
		}

		/// <summary>
		/// The finalizer only unhooks its own handler. The collection is null when construction
		/// stopped early.
		/// </summary>
		~TurnCategoryPenaltyNetworkEvaluatorViewModel()
		{
			if (_turnDelayCategories != null)
			{
				this.TurnDelayCategories.CollectionChanged -= TurnDelayCategories_CollectionChanged;
			}
		}

		#endregion Constructors

		#region Public Properties

		// Get the model for the turn penalty network evaluator.
		private TurnCategoryPenaltyNetworkEvaluator TurnCategoryPenaltyEvaluatorModel
		{
			get { return Model as TurnCategoryPenaltyNetworkEvaluator; }
		}

		// Gets the localized network evaluator type name.
		public override string LocalizedTypeName
		{
			get
			{
				return TravelAttributesPropertyPageViewRes.TurnCategoryPenaltyNetworkEvaluatorTypeName;
			}
		}

		public override void UpdateDisplayValue()
		{
			string defaultDescription = string.Format(
				TravelAttributesPropertyPageViewRes.TurnCategoryPenaltyNetworkEvaluatorSecondsDescriptionFormat1Arg,
				this.DefaultSeconds);

			// Counts entries whose Seconds differ from DefaultSeconds by exact double comparison.
			// For example, with default 0 and entries of 0, 5 and 5, the count is 2.
			var customEntryCount = this.TurnDelayCategories.Count(
				(tdc) => (tdc.Seconds != this.DefaultSeconds));

			string valueDescription = string.Format(
				TravelAttributesPropertyPageViewRes.TurnCategoryPenaltyNetworkEvaluatorValueDescriptionFormat1Arg,
				customEntryCount);

			string shortDescription =
				defaultDescription + " " + valueDescription;

			// DisplayValue holds only the short text. The long text below starts from it.
			this.DisplayValue = shortDescription;

			string longDescription = this.DisplayValue;

			// Build additional detail for the long description, only if there are any
			// non-default definition entries for turn delays.

			string verboseDetail = string.Empty;

			// The lock keeps the snapshot of custom entries consistent while the detail is built.
			lock (_turnDelayCategoriesLock)
			{
				NetworkGlobalTurnDelayCategory[] customTurnDelayCategories = _turnDelayCategories.Where(
					(tdc) => (tdc.Seconds != this.DefaultSeconds)).ToArray();

				// Without custom entries, DisplayDescription stays equal to the short description.
				if (customTurnDelayCategories.Any())
				{
					// At least one non-default turn delay definition entry is present.

					StringBuilder verboseDetailBuilder = new StringBuilder();

					string verboseLineFormat = @"  {0}";

					ILookup<esriNetworkTurnAngleCategory, NetworkGlobalTurnDelayCategory> angleCategoryCustomTurnDelayCategoriesLookup =
						customTurnDelayCategories.ToLookup((tdc) => tdc.AngleCategory, (tdc) => tdc);

					// Order descriptions by right, left, straight, reverse.
					esriNetworkTurnAngleCategory[] angleCategories = {
						esriNetworkTurnAngleCategory.esriNTACRight,
						esriNetworkTurnAngleCategory.esriNTACLeft,
						esriNetworkTurnAngleCategory.esriNTACStraight,
						esriNetworkTurnAngleCategory.esriNTACReverse
					};

					foreach (esriNetworkTurnAngleCategory angleCategory in angleCategories)
					{
						string angleCategoryDescription = string.Empty;

						angleCategoryDescription = string.Format(
							(angleCategory == esriNetworkTurnAngleCategory.esriNTACStraight)
							? TravelAttributesPropertyPageViewRes.TurnCategoriesEvaluatorVerboseStraightAheadAngleCategoryDescriptionFormat1Arg
							: TravelAttributesPropertyPageViewRes.TurnCategoriesEvaluatorVerboseGeneralAngleCategoryDescriptionFormat1Arg,
							this.GetAngleCategoryDescription(angleCategory));

						string angleCategoryParamsDescription = string.Empty;

						if ((angleCategory == esriNetworkTurnAngleCategory.esriNTACStraight) ||
							(angleCategory == esriNetworkTurnAngleCategory.esriNTACReverse))
						{
							// The threshold is a deviation on either side of the heading, so the
							// shown range is twice it. For example, a threshold of 30 is shown as
							// 60 degrees.
							double angleRange = 2 *
								((angleCategory == esriNetworkTurnAngleCategory.esriNTACStraight)
								? this.MaxStraightTurnDeflectionAngle
								: this.MaxReverseTurnDeflectionAngle);

							angleCategoryParamsDescription = string.Format(
								TravelAttributesPropertyPageViewRes.TurnCategoriesEvaluatorVerboseAngleRangeFormat1Arg,
								angleRange);
						}

						var fullAngleCategoryDescription = string.Empty;

						if (string.IsNullOrWhiteSpace(angleCategoryParamsDescription))
						{
							fullAngleCategoryDescription = angleCategoryDescription;
						}
						else
						{
							fullAngleCategoryDescription =
								string.Format(
									"{0} ({1})",
									angleCategoryDescription,
									angleCategoryParamsDescription);
						}

						verboseDetailBuilder.AppendLine(
							string.Format("{0}:", fullAngleCategoryDescription));

						if (angleCategoryCustomTurnDelayCategoriesLookup.Contains(angleCategory))
						{
							// Order descriptions by from road, to road, cross road
							foreach (NetworkGlobalTurnDelayCategory c in
								angleCategoryCustomTurnDelayCategoriesLookup[angleCategory].OrderBy(
									(c) => c.FromRoadCategory).ThenBy((c) => c.ToRoadCategory).ThenBy((c) => c.CrossRoadCategory))
							{
								string fromRoadCategoryDescription = this.GetRoadCategoryDescription(c.FromRoadCategory);
								string toRoadCategoryDescription = this.GetRoadCategoryDescription(c.ToRoadCategory);
								string fromAndToRoadCategoriesDescription = string.Format(
									TravelAttributesPropertyPageViewRes.TurnCategoriesEvaluatorRoadCategoryFromAndToDescriptionFormat2Arg,
									fromRoadCategoryDescription,
									toRoadCategoryDescription);
								string crossTurnPenaltyCategoryDescription = string.Empty;

								// None and Any are handled differently. None adds the "no cross
								// road" text, while Any adds nothing, so only from and to are
								// shown.
								if (c.CrossRoadCategory == esriNetworkRoadCategory.esriNRCNone)
								{
									crossTurnPenaltyCategoryDescription =
										TravelAttributesPropertyPageViewRes.TurnCategoriesEvaluatorRoadCategoryCrossNoneDescription;
								}
								else if (c.CrossRoadCategory != esriNetworkRoadCategory.esriNRCAny)
								{
									crossTurnPenaltyCategoryDescription = string.Format(
										TravelAttributesPropertyPageViewRes.TurnCategoriesEvaluatorRoadCategoryAcrossDescriptionFormat1Arg,
										this.GetRoadCategoryDescription(c.CrossRoadCategory));
								}

								var roadCategoryDescription = string.Empty;

								if (string.IsNullOrWhiteSpace(crossTurnPenaltyCategoryDescription))
								{
									roadCategoryDescription = fromAndToRoadCategoriesDescription;
								}
								else
								{
									roadCategoryDescription = string.Format(
										"{0} {1}",
										fromAndToRoadCategoriesDescription,
										crossTurnPenaltyCategoryDescription);
								}

								string valueDescription2 = string.Format(
									TravelAttributesPropertyPageViewRes.TurnCategoryPenaltyNetworkEvaluatorSecondsDescriptionFormat1Arg,
									c.Seconds);

								string fullRoadCategoryDescription =
									string.Format("{0} {1}", valueDescription2, roadCategoryDescription);

								verboseDetailBuilder.AppendLine(
									string.Format(verboseLineFormat, fullRoadCategoryDescription));
							}
						}
						else
						{
							string noneConfiguredDescription = string.Format(
								TravelAttributesPropertyPageViewRes.TurnCategoriesEvaluatorNoOverridesForCategoryNameFormat1Arg,
								this.GetAngleCategoryDescription(angleCategory));

							string fullNoneConfiguredDescription =
								string.Format("{0} {1}", "--:", noneConfiguredDescription);

							verboseDetailBuilder.AppendLine(
								string.Format(verboseLineFormat, fullNoneConfiguredDescription));
						}
					}

					verboseDetail = verboseDetailBuilder.ToString();
				}
			}

			// The detail goes on a new line after the short description. The detail already ends
			// with a newline from AppendLine.
			longDescription = string.IsNullOrWhiteSpace(verboseDetail)
				? longDescription
				: string.Format("{0}{1}{2}", longDescription, System.Environment.NewLine, verboseDetail);

			this.DisplayDescription = longDescription;
		}

		/// <summary>
		/// Gets or sets the network evaluator's default seconds value.
		/// </summary>
		public double DefaultSeconds
		{
			get { return _defaultSeconds; }
			set
			{
				// The model and the modified flag are updated only when the value actually
				// changes. The same pattern is used by the setters below.
				if (SetProperty(ref _defaultSeconds, value, () => DefaultSeconds))
				{
					// This assumes the model is a TurnCategoryPenaltyNetworkEvaluator. Otherwise
					// TurnCategoryPenaltyEvaluatorModel is null here.
					this.TurnCategoryPenaltyEvaluatorModel.DefaultSeconds = value;
					this.SetModified();
				}
			}
		}

		/// <summary>
		/// Gets or sets the network evaluator's paramater for max heading deviation angle to be considered straight (in degrees).
		/// </summary>
		public int MaxStraightTurnDeflectionAngle
		{
			get { return _maxStraightTurnDeflectionAngle; }
			set
			{
				if (SetProperty(ref _maxStraightTurnDeflectionAngle, value, () => MaxStraightTurnDeflectionAngle))
				{
					// The value is in degrees. The summary shows twice this value as the
					// straight-ahead range.
					this.TurnCategoryPenaltyEvaluatorModel.MaxStraightTurnDeflectionAngle = value;
					this.SetModified();
				}
			}
		}

		/// <summary>
		/// Gets or sets the network evaluator's paramater for max heading deviation angle to be considered reverse (in degrees).
		/// </summary>
		public int MaxReverseTurnDeflectionAngle
		{
			get { return _maxReverseTurnDeflectionAngle; }
			set
			{
				if (SetProperty(ref _maxReverseTurnDeflectionAngle, value, () => MaxReverseTurnDeflectionAngle))
				{
					this.TurnCategoryPenaltyEvaluatorModel.MaxReverseTurnDeflectionAngle = value;
					this.SetModified();
				}
			}
		}

		/// <summary>
		/// Gets or sets the network evaluator's paramater for minimum customizable primary road category maximum, which
		/// is the lowest category value considered primary, but no higher than the Major road category.
		/// The Major road category also shares this minimum value.
		/// </summary>
		public int MinPrimaryRoadCategoryMaxValue
		{
			get { return _minPrimaryRoadCategoryMaxValue; }
			set
			{
				if (SetProperty(ref _minPrimaryRoadCategoryMaxValue, value, () => MinPrimaryRoadCategoryMaxValue))
				{
					this.TurnCategoryPenaltyEvaluatorModel.CustomPrimaryRoadCategoryMaxValue = value;
					this.SetModified();
				}
			}
		}

		/// <summary>
		/// Gets or sets the network evaluator's paramater for minimum customizable secondary road category maximum, which
		/// is the lowest category value considered secondary, but no higher than the Local road category.
		/// </summary>
		public int MinSecondaryRoadCategoryMaxValue
		{
			get { return _minSecondaryRoadCategoryMaxValue; }
			set
			{
				if (SetProperty(ref _minSecondaryRoadCategoryMaxValue, value, () => MinSecondaryRoadCategoryMaxValue))
				{
					this.TurnCategoryPenaltyEvaluatorModel.CustomSecondaryRoadCategoryMaxValue = value;
					this.SetModified();
				}
			}
		}

		// Gets or sets the turn delay value object collection.
		public ObservableCollection<NetworkGlobalTurnDelayCategory> TurnDelayCategories
		{
			get
			{
				lock (_turnDelayCategoriesLock)
				{
					return _turnDelayCategories;
				}
			}
			set
			{
				lock (_turnDelayCategoriesLock)
				{
					// Replacing the collection does not move the CollectionChanged handler to the
					// new instance, and it does not enable synchronization on it.
					SetProperty(ref _turnDelayCategories, value, () => this.TurnDelayCategories);
					this.SetModified();
				}
			}
		}

		#endregion Public Properties

		#region Private Methods

		/// <summary>
		/// Refreshes the TurnDelayCategories collection from the category definition NetworkGlobalTurnDelayCategories model property.
		/// </summary>
		public void RefreshTurnDelayCategoryObjects()
		{
			// The categories are rebuilt from the model's XML nodes. Edits in the view model that
			// were not pushed back with RefreshTurnDelayCategoryNodes are lost.
			lock (_turnDelayCategoriesLock)
			{
				IEnumerable<NetworkGlobalTurnDelayCategory> viewModelCategories =
					TurnCategoryPenaltyNetworkEvaluator.CreateTurnDelayCategoryObjects(
						this.TurnCategoryPenaltyEvaluatorModel.NetworkGlobalTurnDelayCategories);

				// Clear raises Reset with no OldItems, so the removed items are unhooked
				// here first. AddRange hooks the new items.
				foreach (NetworkGlobalTurnDelayCategory oldCategory in _turnDelayCategories)
				{
					oldCategory.PropertyChanged -= this.TurnDelayCategory_PropertyChanged;
				}
				_turnDelayCategories.Clear();
				_turnDelayCategories.AddRange(viewModelCategories);
				this.SetModified();
			}
		}

		/// <summary>
		/// Refreshes the NetworkGlobalTurnDelayCategories model property from the TurnDelayCategories collection.
		/// </summary>
		public void RefreshTurnDelayCategoryNodes()
		{
			lock (_turnDelayCategoriesLock)
			{
				// This is the reverse of RefreshTurnDelayCategoryObjects. The whole node list in
				// the model is replaced by one built from the current items.
				IEnumerable<XmlNode> nbrcList =
					TurnCategoryPenaltyNetworkEvaluator.CreateTurnDelayCategoryXmlNodes(
						_turnDelayCategories);

				this.TurnCategoryPenaltyEvaluatorModel.NetworkGlobalTurnDelayCategories =
					nbrcList.ToArray();
			}
		}

		/// <summary>
		/// Handle the event for a change on the _turnDelayCategories collection.
		/// </summary>
		private void TurnDelayCategories_CollectionChanged(
			object sender,
			NotifyCollectionChangedEventArgs eargs)
		{
			try
			{
				// Handle added objects.

				if (eargs.NewItems != null)
				{
					// Each added item is hooked so that edits to its fields raise a change on
					// TurnDelayCategories.
					foreach (NetworkGlobalTurnDelayCategory viewModel in eargs.NewItems)
					{
						viewModel.PropertyChanged += this.TurnDelayCategory_PropertyChanged;
					}
				}

				// Handle removed objects.

				if (eargs.OldItems != null)
				{
					foreach (NetworkGlobalTurnDelayCategory viewModel in eargs.OldItems)
					{
						viewModel.PropertyChanged -= this.TurnDelayCategory_PropertyChanged;
					}
				}
			}
			catch (Exception e)
			{
				// Exceptions are logged and swallowed, so a failed hook does not break the
				// collection change.
				ExceptionLogger.Log(
					e,
					"TurnDelayCategories_CollectionChanged",
					@"C:\ArcGIS\ArcGISDesktop\ArcGISCatalog\ArcGIS.Desktop.Catalog\PropertyPages\NetworkDataset\EvaluatorViewModels.cs",
					1942);
			}
		}

		/// <summary>
		/// Handle the event for a change on a TurnDelayCategory object in the
		/// _turnDelayCategories collection.
		/// </summary>
		private void TurnDelayCategory_PropertyChanged(
			object sender,
			PropertyChangedEventArgs eargs)
		{
			// We will refresh the entire collection, because editor order of field values
			// is not predictable, so that many intermediate invalid changes to the object
			// may occur, making it difficult to guarantee any sort of validity constraint.

			NotifyPropertyChanged("TurnDelayCategories");
		}

		/// <summary>
		/// Gets a localized turn penalty category description for the given
		/// angle category.
		/// </summary>
		/// <param name="angleCategory">The angle category.</param>
		/// <returns> the localized string value.</returns>
		private string GetAngleCategoryDescription(
			esriNetworkTurnAngleCategory angleCategory)
		{
			switch (angleCategory)
			{
				case esriNetworkTurnAngleCategory.esriNTACRight:
					return TravelAttributesPropertyPageViewRes.TurnCategoriesEvaluatorRightAngleCategoryDescription;
				case esriNetworkTurnAngleCategory.esriNTACLeft:
					return TravelAttributesPropertyPageViewRes.TurnCategoriesEvaluatorLeftAngleCategoryDescription;
				case esriNetworkTurnAngleCategory.esriNTACStraight:
					return TravelAttributesPropertyPageViewRes.TurnCategoriesEvaluatorStraightAngleCategoryDescription;
				case esriNetworkTurnAngleCategory.esriNTACReverse:
					return TravelAttributesPropertyPageViewRes.TurnCategoriesEvaluatorReverseAngleCategoryDescription;
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Gets a localized turn penalty category description for the given
		/// road category.
		/// </summary>
		/// <param name="roadCategory">The road category.</param>
		/// <returns>The localized string value.</returns>
		private string GetRoadCategoryDescription(
			esriNetworkRoadCategory roadCategory)
		{
			switch (roadCategory)
			{
				case esriNetworkRoadCategory.esriNRCLocalRoad:
					return TravelAttributesPropertyPageViewRes.TurnCategoriesEvaluatorLocalRoadCategoryDescription;
				case esriNetworkRoadCategory.esriNRCSecondaryRoad:
					return TravelAttributesPropertyPageViewRes.TurnCategoriesEvaluatorSecondaryRoadCategoryDescription;
				case esriNetworkRoadCategory.esriNRCPrimaryRoad:
					return TravelAttributesPropertyPageViewRes.TurnCategoriesEvaluatorPrimaryRoadCategoryDescription;
				case esriNetworkRoadCategory.esriNRCMajorRoad:
					return TravelAttributesPropertyPageViewRes.TurnCategoriesEvaluatorMajorRoadCategoryDescription;
				case esriNetworkRoadCategory.esriNRCNone:
					return TravelAttributesPropertyPageViewRes.TurnCategoriesEvaluatorNoneRoadCategoryDescription;
				case esriNetworkRoadCategory.esriNRCAny:
					return TravelAttributesPropertyPageViewRes.TurnCategoriesEvaluatorAnyRoadCategoryDescription;
				default:
					return string.Empty;
			}
		}

		#endregion Private Methods
	}

	public class TrafficNetworkEvaluatorViewModel
		: NetworkEvaluatorViewModelBase
	{
		#region Constructors

		// Initializes a new view model for the given model and parent view model.
		internal TrafficNetworkEvaluatorViewModel(
			TrafficNetworkEvaluator evaluatorModel,
			EvaluatorAssignmentViewModel parent)
			: base(evaluatorModel, parent)
		{
			// A null model gives empty names instead of null.
			this.WeekdayFallbackAttributeName = evaluatorModel?.WeekdayFallbackAttributeName ?? string.Empty;

			this.WeekendFallbackAttributeName = evaluatorModel?.WeekendFallbackAttributeName ?? string.Empty;

			this.TimeNeutralAttributeName = evaluatorModel?.TimeNeutralAttributeName ?? string.Empty;

			this.IsInitialized = true;
		}

		#endregion Constructors

		/// <summary>
		/// Gets a friendly type name for the evaluator.
		/// </summary>
		/// <remarks>
		/// Used for the cell value for the evaluator type column in the evaluator grid.
		/// </remarks>
		public override string LocalizedTypeName
		{
			get { return TravelAttributesPropertyPageViewRes.TrafficNetworkEvaluatorTypeName; }
		}

		public override IEnumerable<string> DependsOnAttributeNames
		{
			get
			{
				// Empty names are included as they are, and duplicates are not removed.
				return new[] {
					this.WeekdayFallbackAttributeName,
					this.WeekendFallbackAttributeName,
					this.TimeNeutralAttributeName
				};
			}
		}

		public override void SubstituteDependsOnAttributeName(
			string fromName,
			string toName)
		{
			// Ignore missing params.

			if (string.IsNullOrWhiteSpace(fromName) || string.IsNullOrWhiteSpace(toName))
			{
				return;
			}

			// Ignore no substitution.

			if (fromName == toName)
			{
				return;
			}

			// Substitute each attribute name in use.

			if (this.WeekdayFallbackAttributeName == fromName)
			{
				this.WeekdayFallbackAttributeName = toName;
			}

			if (this.WeekendFallbackAttributeName == fromName)
			{
				this.WeekendFallbackAttributeName = toName;
			}

			if (this.TimeNeutralAttributeName == fromName)
			{
				this.TimeNeutralAttributeName = toName;
			}
		}

		// Gets or sets the weekday fallback attribute name.
		public string WeekdayFallbackAttributeName { get; set; }

		// Gets or sets the weekend fallback attribute name.
		public string WeekendFallbackAttributeName { get; set; }

		// Gets or sets the time neutral attribute name.
		public string TimeNeutralAttributeName { get; set; }
	}
}
