/*
 * Holds the state of a script builder window for one evaluator definition: a fixed list of
 * queryable items taken once at construction, and a list of code inserters that follows the
 * definition's language. Inserters are queried from the definition once and kept by language. When
 * the definition reports a change of its language type, the list is rebuilt from that map, which
 * also clears the active inserter. The two HasAnySubset methods pass the current lists and a
 * filter to a utility.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// The script builder window's view model: the items the script may read (fields, attributes,
	/// parameters) and the code inserters of the definition's current language, each list with its
	/// active entry.
	/// </summary>
	internal class ScriptEvaluatorBuilderViewModel : ViewModelBase
	{
		/// <summary>
		/// The inserters per language as the definition returned them at construction; a language
		/// change only looks up this map and does not query the definition again.
		/// </summary>
		private readonly Dictionary<ScriptingLanguageType, ScriptEvaluatorCodeInserter[]> _codeInsertersByLanguage;
		private List<ScriptEvaluatorCodeInserter> _codeInserters;
		private ScriptEvaluatorQueryableItem _activeQueryableItem;
		private ScriptEvaluatorCodeInserter _activeCodeInserter;

		public ScriptEvaluatorBuilderViewModel(ScriptEvaluatorDefinition definition)
		{
			Definition = definition;
			QueryableItems = definition.GetQueryableItems().ToList();
			_codeInsertersByLanguage = definition.QueryCodeInserters();
			// Assigns the field rather than the property, so construction raises no notification
			// and the active inserter stays null.
			_codeInserters = QueryLanguageCodeInserters();
			definition.PropertyChanged += (s, e) =>
			{
				// Only a LanguageType change rebuilds the inserters; other property changes of the
				// definition are ignored.
				if (e.PropertyName == nameof(ScriptEvaluatorDefinition.LanguageType))
					CodeInserters = QueryLanguageCodeInserters();
			};
		}

		public ScriptEvaluatorDefinition Definition { get; }

		public List<ScriptEvaluatorQueryableItem> QueryableItems { get; }

		public ScriptEvaluatorQueryableItem ActiveQueryableItem
		{
			get => _activeQueryableItem;
			set => SetProperty(ref _activeQueryableItem, value, () => ActiveQueryableItem);
		}

		/// <summary>
		/// The code inserters of the definition's current language.
		/// </summary>
		public List<ScriptEvaluatorCodeInserter> CodeInserters
		{
			get => _codeInserters;
			private set
			{
				// When the list is replaced, the active inserter belongs to the previous
				// language's list, so it is cleared.
				if (SetProperty(ref _codeInserters, value, () => CodeInserters))
					ActiveCodeInserter = null;
			}
		}

		public ScriptEvaluatorCodeInserter ActiveCodeInserter
		{
			get => _activeCodeInserter;
			set => SetProperty(ref _activeCodeInserter, value, () => ActiveCodeInserter);
		}

		public bool HasAnySubsetQueryableItems(QueryableItemDataType dataTypeFilter)
			=> ScriptEvaluatorBuilderUtility.HasAnySubsetQueryableItems(QueryableItems, dataTypeFilter);

		public bool HasAnySubsetCodeInserters(CodeInserterCategory catFilter)
			=> ScriptEvaluatorBuilderUtility.HasAnySubsetCodeInserters(CodeInserters, catFilter);

		/// <summary>
		/// A language with no entry gives an empty list rather than null, and ToList copies the
		/// array so the cached one is left as it is.
		/// </summary>
		private List<ScriptEvaluatorCodeInserter> QueryLanguageCodeInserters()
			=> _codeInsertersByLanguage.TryGetValue(Definition.LanguageType, out var inserters) ? inserters.ToList() : new List<ScriptEvaluatorCodeInserter>();
	}
}
