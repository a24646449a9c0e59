/*
 * Backs the wizard page where the user builds a list of topology rules. The rules live in the
 * shared WizardContent.Rules collection. The add, delete and new-row-template actions edit that
 * collection directly, while load and save move rules between it and a .rul file through a native
 * property set. Loading matches each stored rule to the wizard's feature classes by name and shape
 * type and checks the classes it matches, while saving writes only WizardContent.ValidRules.
 * IsValid prunes rules that have no origin class, and leaving the page drops blank rules.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Behaviors;
using ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Framework;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateTopology.WizardPages
{
	internal class AddRulesViewModel : TopologyWizardPageBase, INewRowTemplateConsumer
	{
		#region Private Fields

		/// <summary>
		/// The currently selected rule; CanDeleteRule enables deletion only while this is set, and
		/// DeleteRule removes exactly this rule.
		/// </summary>
		private TopologyRuleViewModel _selectedRule;
		private bool _isFocused;
		private bool _isEnabled;
		private bool _isEditable;
		private bool _isDropdownOpen;

		private ICommand _addRuleCmd;
		private ICommand _deleteRuleCmd;
		private ICommand _loadRulesCmd;
		private ICommand _saveRulesCmd;

		#endregion Private Fields

		#region Constructors

		private AddRulesViewModel()
		{ }

		#endregion Constructors

		#region Public Properties

		public TopologyRuleViewModel SelectedRule
		{
			get { return _selectedRule; }
			set { SetProperty(ref _selectedRule, value, () => SelectedRule); }
		}

		/// <summary>
		/// The getter has side effects. Rules in InvalidRules that have no origin feature class are
		/// removed from both Rules and InvalidRules, and the page counts as valid only when Rules
		/// and ValidRules have the same count. Change notification is raised only when that result
		/// differs from the cached value.
		/// </summary>
		public override bool IsValid
		{
			get
			{
				if (WizardContent.Rules != null)
				{
					var rules = WizardContent.ValidRules;

					var invalidRules = WizardContent.InvalidRules;
					if (invalidRules != null && invalidRules.Count > 0)
					{
						// ToList takes a snapshot, so InvalidRules can be changed while the loop
						// runs.
						foreach (var invalidRuleFcs in invalidRules.ToList())
						{
							if (invalidRuleFcs.FeatureClass1 == null)
							{
								WizardContent.Rules.Remove(invalidRuleFcs);
								WizardContent.InvalidRules.Remove(invalidRuleFcs);
							}
						}
					}

					if (rules != null)
					{
						var valid = WizardContent.Rules.Count == rules.Count; // All rules in WizardContent.Rules are valid.
						if (valid != _isValid)
						{
							SetProperty(ref _isValid, valid, () => IsValid);
						}
					}
				}

				return _isValid;
			}
		}

		public bool IsFocused
		{
			get { return _isFocused; }
			set { SetProperty(ref _isFocused, value, () => IsFocused); }
		}

		public bool IsEnabled
		{
			get { return _isEnabled; }
			set { SetProperty(ref _isEnabled, value, () => IsEnabled); }
		}

		public bool IsEditable
		{
			get { return _isEditable; }
			set { SetProperty(ref _isEditable, value, () => IsEditable); }
		}

		public bool IsDropdownOpen
		{
			get { return _isDropdownOpen; }
			set { SetProperty(ref _isDropdownOpen, value, () => IsDropdownOpen); }
		}

		#endregion Public Properties
		
		#region Commands

		public ICommand AddRuleCmd
		{
			get
			{
				// Each command is built on first access and then cached, so every binding gets the
				// same instance.
				return _addRuleCmd ?? (_addRuleCmd = new RelayCommand(() => AddRule(), CanAddRule));
			}
		}

		public bool CanAddRule()
		{
			return true;
		}

		public void AddRule()
		{
			var newRule = new TopologyRuleViewModel();
			// Adds an empty rule for the user to fill in; rules left blank are removed again in
			// GetNextPageID.
			WizardContent.Rules.Add(newRule);
		}


		public ICommand DeleteRuleCmd
		{
			get
			{
				return _deleteRuleCmd ?? (_deleteRuleCmd = new RelayCommand(() => DeleteRule(), CanDeleteRule));
			}
		}

		public bool CanDeleteRule()
		{
			if (SelectedRule != null)
				return true;
			return false;
		}

		public void DeleteRule()
		{
			WizardContent.Rules.Remove(SelectedRule);
		}

		public ICommand LoadRulesCmd
		{
			get
			{
				return _loadRulesCmd ?? (_loadRulesCmd = new RelayCommand(() => LoadRules(), CanLoadRules));
			}
		}

		public bool CanLoadRules()
		{
			return true;
		}

		public async Task LoadRules()
		{
			var be = new BrowseEnvironment("esri_browseDialogFilters_rul_file");
			be.Title = PropertyPagesRes.Title_ImportFromFile;
			be.IsSaveMode = false;
			be.SaveLocation = false; // same as old Catalog: ignore any location from the browse filter
			be.IsMultipleSelect = false;
			be.FileExtension = ".rul";

			var res = BrowseDialog.ShowDialog(be);
			if (res != true)
			{
				be.Uninitialize();
				return;
			}

			var rulesPath = string.Empty;
			// The path is the browsed folder joined to the selected name; an invalid name ends the
			// import without any change.
			var name = be.CurrentRootPath + @"\" + be.SelectedText;
			be.Uninitialize();
			if (Util.IsValidName(name, false))
			{
				rulesPath = name;
			}
			else
			{
				return;
			}

			// A null result ends the import with no rules added and no message.
			var topoRules = await ItemInfoHelper.GetTopologyRulesFromFile(rulesPath);
			if (topoRules == null)
				return;

			bool foundNonMatchingRule = false;

			// Parse the rule information (TopologyRuleType, OriginClass, DestinationClass) from the INativePropertySet.
			for (var i = 0; i < topoRules.Count(); i++)
			{
				topoRules.GetKeyValue(i, out string key, out object ruleObj);

				// Entries that are not property sets are skipped.
				if (ruleObj is INativePropertySet rule)
				{
					// class and subtype are separated by ':'.
					var originClass = (rule.GetValue("ORIGIN_CLASS_NAME") as string)?.Split(':');
					var destinationClass = (rule.GetValue("DESTINATION_CLASS_NAME") as string)?.Split(':');

					ShapeType originType;
					ShapeType destinationType;
					try
					{
						// Either key is accepted for the shape, the TYPE key first and then the
						// SHAPETYPE key that SaveRules writes; a rule whose value throws
						// InvalidCastException here is skipped.
						originType = (ShapeType)(rule.GetValue("ORIGIN_CLASS_TYPE") ?? rule.GetValue("ORIGIN_CLASS_SHAPETYPE"));
						destinationType = (ShapeType)(rule.GetValue("DESTINATION_CLASS_TYPE") ?? rule.GetValue("DESTINATION_CLASS_SHAPETYPE"));
					}
					catch (InvalidCastException)
					{
						continue;
					}

					var ruleType = (TopologyRuleType)rule.GetValue("RULETYPE");
					if (originClass != null)
					{
						// Strips any qualifier up to the last dot. For example,
						// "gdb.owner.Parcels:Res" splits into "gdb.owner.Parcels" and "Res", and
						// the name becomes "Parcels" with the subtype "Res".
						if (originClass[0].Contains("."))
						{
							originClass[0] = originClass[0].Substring(originClass[0].LastIndexOf(".") + 1);
						}

						// A feature class matches when its full name or simple name equals the
						// stored name and its shape type is the same, so a class with that name
						// but another geometry is not used.
						var matchingOriginFc = WizardContent.FeatureClasses.FirstOrDefault(fc1 =>
																					 {
																							 var simpleName = GetSimpleNameFromFullyQualifiedName(fc1.Value.FeatureClassName);
																							 bool nameMatch = string.Equals(fc1.Value.FeatureClassName, originClass[0]) || string.Equals(simpleName, originClass[0]);
																							 bool shapeTypeMatch = fc1.Value.ShapeType == originType;
																							 return nameMatch && shapeTypeMatch;
																					 });

						if (matchingOriginFc == null)
						{
							// At least one rule doesn't match the topology
							foundNonMatchingRule = true;
						}
						else
						{
							// Marks the matched class as checked in the wizard's feature class
							// list.
							if (!matchingOriginFc.IsChecked)
							{
								matchingOriginFc.IsChecked = true;
							}

							var newRule = new TopologyRuleViewModel { FeatureClass1 = matchingOriginFc.Value };

							if (originClass.Length > 1)
							{
								newRule.Subtype1 = originClass[1];
							}

							// Looks up the rule type entry whose key equals the stored rule type.
							newRule.SelectedRuleType = TopologyModel.Instance.RuleTypes.FirstOrDefault((r => r.Key == ruleType));

							// Rules on a single class keep no destination, whatever the file
							// stores for it.
							if (RuleIsSingleFeatureClassType(ruleType))
							{
								newRule.FeatureClass2 = null;
							}
							else
							{
								// If the file stores no destination name, the rule is still added,
								// with no second class.
								if (destinationClass != null)
								{
									if (destinationClass[0].Contains("."))
									{
										destinationClass[0] = destinationClass[0].Substring(destinationClass[0].LastIndexOf(".") + 1);
									}

									var matchingDestinationFc = WizardContent.FeatureClasses.FirstOrDefault(fc2 =>
									{
										var simpleName = GetSimpleNameFromFullyQualifiedName(fc2.Value.FeatureClassName);
										bool nameMatch = string.Equals(fc2.Value.FeatureClassName, destinationClass[0]) || string.Equals(simpleName, destinationClass[0]);
										bool shapeTypeMatch = fc2.Value.ShapeType == destinationType;
										return nameMatch && shapeTypeMatch;
									});

									// The origin class stays checked, but this rule is not added.
									if (matchingDestinationFc == null)
									{
										foundNonMatchingRule = true;
										continue;
									}

									if (!matchingDestinationFc.IsChecked)
									{
										matchingDestinationFc.IsChecked = true;
									}

									newRule.FeatureClass2 = matchingDestinationFc.Value;

									if (destinationClass.Length > 1)
									{
										newRule.Subtype2 = destinationClass[1];
									}
								}
							}

							WizardContent.Rules.Add(newRule);
						}
					}
				}
			}

			// One message covers every rule that could not be matched, shown after the matched
			// rules have been added.
			if (foundNonMatchingRule)
			{
				DialogManager.ShowMessageBox(PropertyPagesRes.ImportTopoRules_NonMatching, string.Empty, MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}

		public ICommand SaveRulesCmd
		{
			get
			{
				return _saveRulesCmd ?? (_saveRulesCmd = new RelayCommand(() => SaveRules(), CanSaveRules));
			}
		}

		public bool CanSaveRules()
		{
			// Export is enabled only while at least one rule is valid.
			return WizardContent.ValidRules.Count > 0;
		}

		public async Task SaveRules()
		{
			var be = new BrowseEnvironment("esri_browseDialogFilters_rul_file");
			be.Title = PropertyPagesRes.Title_ExportToFile;
			be.IsSaveMode = true;
			be.SaveLocation = false; // same as old Catalog: ignore any location from the browse filter
			be.IsMultipleSelect = false;
			be.FileExtension = ".rul";

			var res = BrowseDialog.ShowDialog(be);
			if (res != true)
				return;

			var rulesPath = string.Empty;
			// Only the selected text is used as the output path, whereas LoadRules prefixes it
			// with the current root path.
			var fileName = be.SelectedText;
			be.Uninitialize();
			if (Util.IsValidName(fileName, false))
			{
				rulesPath = fileName;
			}
			else
			{
				return;
			}

			var npsRules = GeoDatabaseModule.ItemInfoService.CreateNativePropertySet();

			var topoRulesSet = WizardContent.ValidRules;

			for (var i = 0; i < topoRulesSet.Count; i++)
			{
				var rv = topoRulesSet[i];

				var originClassName = rv.FeatureClass1.FeatureClassName;
				// Class and subtype are joined with ':', the form LoadRules splits again. For
				// example, Parcels with the subtype Res gives "Parcels:Res".
				var originClass = string.IsNullOrWhiteSpace(rv.Subtype1) ? originClassName : originClassName + ":" + rv.Subtype1;

				string destinationClassName = rv.FeatureClass2?.FeatureClassName;
				// When FeatureClass2 is null, the destination is null without a subtype, or ':'
				// followed by the subtype when one is set.
				var destinationClass = string.IsNullOrWhiteSpace(rv.Subtype2) ? destinationClassName : destinationClassName + ":" + rv.Subtype2;

				if (rv.SelectedRuleType != null)
				{
					var rule = GeoDatabaseModule.ItemInfoService.CreateNativePropertySet();

					rule.AddKeyValue("ORIGIN_CLASS_NAME", originClass);    // Origin Class is string
					rule.AddKeyValue("DESTINATION_CLASS_NAME", destinationClass);    // Destination Class is string
					rule.AddKeyValue("RULETYPE", (int)rv.SelectedRuleType.Value.Key);    // Rule type is TopologyRuleType
					rule.AddKeyValue("ORIGIN_CLASS_SHAPETYPE", (int)rv.FeatureClass1.ShapeType);    // Origin Class Shape type is ShapeType
					// A missing second class is written as ShapeType.Unknown.
					rule.AddKeyValue("DESTINATION_CLASS_SHAPETYPE", (int?)rv.FeatureClass2?.ShapeType ?? (int)ShapeType.Unknown);    // Destination Class Shape type is ShapeType 

					// Keys are the list indexes, so rules skipped for having no rule type leave
					// gaps; for example, three rules with the middle one skipped give the keys "0"
					// and "2".
					npsRules.AddKeyValue(((int)i).ToString(), rule);
				}
			}

			if (npsRules.Count() == 0) // No valid rules were found.
			{
				return;
			}

			await ItemInfoHelper.SaveTopologyRulesToFile(rulesPath, npsRules);
			// Refreshes the parent of the written file after saving.
			await CoreModule.InternalCoreModule.RefreshParentAsync(rulesPath);
		}

		#endregion Commands

		protected override string GetNextPageID()
		{
			// Remove all blank rules from WizardContent.Rules. The ItemSource list will stay the same, except for these removed blank rules.
			var blankRules = WizardContent.Rules.Where(r => r.IsEmpty()).ToList();
			blankRules.All(o => WizardContent.Rules.Remove(o));
			
			return base.GetNextPageID();
		}

		/// <summary>
		/// Drops up to two leading dot-separated parts. For example, "db.owner.Parcels" becomes
		/// "owner.Parcels" and then "Parcels". "Parcels" stays unchanged, because IndexOf returns
		/// -1 and Substring(0) keeps the whole string. Null or blank input is returned as it is.
		/// </summary>
		private string GetSimpleNameFromFullyQualifiedName(string tableName)
		{
			if (string.IsNullOrWhiteSpace(tableName))
			{
				return tableName;
			}

			int dotIndex = tableName.IndexOf(".", StringComparison.Ordinal);
			// database
			tableName = tableName.Substring(dotIndex + 1);
			// owner
			dotIndex = tableName.IndexOf(".", StringComparison.Ordinal);
			tableName = tableName.Substring(dotIndex + 1);

			return tableName;
		}

		/// <summary>
		/// Lists the rule types that involve only the origin class; LoadRules uses this to leave
		/// FeatureClass2 empty for them.
		/// </summary>
		private bool RuleIsSingleFeatureClassType(TopologyRuleType type)
		{
			switch (type)
			{
				case TopologyRuleType.Area_MustNotHaveGaps:
				case TopologyRuleType.Area_MustNotOverlap:
				case TopologyRuleType.Line_MustNotOverlap:
				case TopologyRuleType.Line_MustNotIntersect:
				case TopologyRuleType.Line_MustNotHaveDangles:
				case TopologyRuleType.Line_MustNotHavePseudoNodes:
				case TopologyRuleType.Point_MustBeDisjoint:
				case TopologyRuleType.Line_MustNotSelfOverlap:
				case TopologyRuleType.Line_MustNotSelfIntersect:
				case TopologyRuleType.Line_MustNotIntersectOrTouchInterior:
				case TopologyRuleType.Line_MustBeSinglePart:
					return true;
				default:
					return false;
			}
		}

		#region INewRowTemplateConsumer

		/// <summary>
		/// The new-row template delegates to AddRuleCmd, so it follows the same enable rule and
		/// adds the same empty rule.
		/// </summary>
		public bool CanCreateNewRow()
		{
			return AddRuleCmd.CanExecute(null);
		}

		public void CreateNewRow()
		{
			AddRuleCmd.Execute(null);
		}

		#endregion INewRowTemplateConsumer
	}
}
