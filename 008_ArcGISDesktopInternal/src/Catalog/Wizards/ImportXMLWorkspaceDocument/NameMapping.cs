/*
 * Represents one row of the import grid: an item from the XML document with its editable target
 * name, optional configuration keyword and validation state. HasNameError combines the empty-name,
 * database-conflict and grid-conflict errors and is recomputed whenever one of them is set.
 * Tooltip picks its message from these flags. Editing TargetName clears the initial conflict
 * warning, sets the empty-name error and calls NotifyCallback with the old name, so the owner can
 * recheck conflicts across rows.
 */
using System;
using System.Collections.ObjectModel;

using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;


namespace ArcGIS.Desktop.Internal.Catalog.Wizards.ImportXMLWorkspaceDocument
{
	internal class NameMapping : PropertyChangedBase
	{
		private string _targetName;
		private bool _hasNameConflictWarning;
		private bool _hasNameError;
		private bool _hasEmptyNameError;
		private bool _hasDatabaseNameConflictError;
		private bool _hasGridNameConflictError;
		private readonly string _targetGeodatabaseName;

		internal NameMapping(int id, string type, string sourceName, string targetName, bool hasNameConflict, string targetGeodatabaseName,
            ObservableCollection<string> configKeywords, Action<NameMapping, string, bool> callback)
		{
			ID = id;
			Type = type;
			SourceName = sourceName;
			_targetName = targetName;
			// The warning comes from the document's own conflict flag and is cleared by the first
			// target-name change.
			_hasNameConflictWarning = hasNameConflict;
			_hasNameError = false;
			_hasEmptyNameError = false;
			_hasDatabaseNameConflictError = false;
			_hasGridNameConflictError = false;
			_targetGeodatabaseName = targetGeodatabaseName;
			ConfigKeywords = configKeywords;
			NotifyCallback = callback;
		}

		public int ID { get; }
		public string Type { get; set; }
		public string SourceName { get; set; }
		public string TargetName
		{
			get => _targetName;
			set 
			{
				var originalTargetName = _targetName;
				if (SetProperty(ref _targetName, value))
				{ // update validation in block to prevent multiple calls as the update validation method typically invokes more property changes
					bool targetNamesHaveBeenFixed;
					// The callback's bool is true only for the edit that clears the initial
					// warning.
					if (HasNameConflictWarning)
					{
						HasNameConflictWarning = false;
						targetNamesHaveBeenFixed = true;
					}
					else
						targetNamesHaveBeenFixed = false;

					HasEmptyNameError = string.IsNullOrEmpty(value);
					NotifyCallback?.Invoke(this, originalTargetName, targetNamesHaveBeenFixed);
				}
			}
		}
		/// <summary>
		/// Validation pattern: the first character may not be a digit or any listed symbol or
		/// whitespace character. Later characters exclude the same set except digits, so a name has
		/// 1 to 1001 characters.
		/// </summary>
		public static string TableNameMask => @"[^0-9@~""`#$%\^&\*\(\)\+=\|\\,<>\?/\{\}\.!'\]\[:;\s\u1680\u180e\u2000-\u200a\u202f\u205f\u3000\u2028\u2029\u0009-\u000d\u0085\u00a0\-][^@~""`#$%\^&\*\(\)\+=\|\\,<>\?/\{\}\.!'\]\[:;\s\u1680\u180e\u2000-\u200a\u202f\u205f\u3000\u2028\u2029\u0009-\u000d\u0085\u00a0\-]{0,1000}";
		/// <summary>
		/// True for the initial warning or for any error.
		/// </summary>
		public bool HasNameConflict => HasNameConflictWarning || HasNameError;
		public bool HasNameConflictWarning
		{
			get => _hasNameConflictWarning;
			private set
			{
				if (SetProperty(ref _hasNameConflictWarning, value))
				{
					NotifyPropertyChanged(nameof(Tooltip));
				}
			}
		}
		public bool HasNameError
		{
			get => _hasNameError;
			private set
			{
				SetProperty(ref _hasNameError, value);
				// Tooltip is raised on every set, even when the value is unchanged.
				NotifyPropertyChanged(nameof(Tooltip));
			}
		}
		public bool HasEmptyNameError
		{
			get => _hasEmptyNameError;

			set
			{
				if (SetProperty(ref _hasEmptyNameError, value))
				{ // an empty name cannot conflict with other database names
					if (value == true) 
						HasDatabaseNameConflictError = false;

					HasNameError = value;
				}
			}
		}
		public bool HasDatabaseNameConflictError
		{
			get => _hasDatabaseNameConflictError;
			internal set
			{
				SetProperty(ref _hasDatabaseNameConflictError, value);

				// Any error forces HasNameError; clearing one clears HasNameError only when the
				// other two errors are also clear.
				if (value)
					HasNameError = true;
				else
				{ // errors caused by database name conflicts can be resolved by changing the name or already resolved by other name changes
					if (!value && !HasEmptyNameError && !HasGridNameConflictError)
						HasNameError = false;
				}
			}
		}
		public bool HasGridNameConflictError
		{
			get => _hasGridNameConflictError;
			internal set
			{
				SetProperty(ref _hasGridNameConflictError, value);

				if (value)
					HasNameError = true;
				else
				{ // set to false when name conflicts are resolved by changing the name or by other name changes
					if (!value && !HasEmptyNameError && !HasDatabaseNameConflictError)
						HasNameError = false;
				}
			}
		}
		public string Tooltip
		{
			get
			{
				// Checks run in this order: empty name, database conflict, grid conflict, then the
				// initial warning. Domain types are shown with the generic domain label.
				if (HasNameError)
				{
					if (string.IsNullOrEmpty(TargetName))
						return WizardsRes.EmptyTargetNameToolTip;
					else if (HasDatabaseNameConflictError)
						return string.Format(WizardsRes.DatabaseNameConflictToolTip, 
							(Type.Equals(WizardsRes.CodedValueDomainLabel) || Type.Equals(WizardsRes.RangeDomainLabel)) ? WizardsRes.DomainLabel : Type.Trim(), _targetGeodatabaseName);
					else if (HasGridNameConflictError)
						return string.Format(WizardsRes.GridNameConflictToolTip, Type.Trim());
				}
				if (HasNameConflictWarning)
					return string.Format(WizardsRes.ImportNameConflictToolTip, SourceName, _targetGeodatabaseName);
				return string.Empty;
			}
		}
		public ObservableCollection<string> ConfigKeywords { get; }
		/// <summary>
		/// Rows built with a null keyword list do not offer keywords; ConfigKeyword is still passed
		/// to the import for every row.
		/// </summary>
		public bool SupportsConfigKeywords => ConfigKeywords != null;
		public string ConfigKeyword { get; set; }
		public Action<NameMapping, string, bool> NotifyCallback { get; set; }
	}
}
