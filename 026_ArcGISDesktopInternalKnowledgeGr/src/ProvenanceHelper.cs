/*
 * Supports provenance editing in the UI by copying the configured provenance columns under a lock
 * and mapping source-type strings to ProvenanceSourceType. It keeps a source-type combo box in
 * step with its bound property values, backing up and clearing the source when the type changes.
 * It also builds the configure-columns view model together with its initial column set. Cmb_Loaded
 * focuses a PreviewComboBox and opens its drop-down once the box is loaded.
 */
using ArcGIS.Core.CIM;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal static partial class Utilities
	{
		internal static partial class ProvenanceHelper
		{
			/// <summary>
			/// Applies the configured columns to Field Map.
			/// </summary>
			/// <returns>The instance of <see cref="ProvenanceColumnCollection"/> with required columns.</returns>
			internal static ProvenanceColumnCollection ApplyConfiguredColumns(ICustomColumnHelper pdp)
			{
				// The column list is copied under the helper's lock, so later changes to its list
				// don't alter the returned one; the ProvenanceColumn objects themselves are
				// shared.
				lock (pdp.collectionLock)
				{
					var provenanceColumnCollection = new ProvenanceColumnCollection();

					if (pdp?.ProvenanceColumnsCollection != null)
					{
						provenanceColumnCollection.Columns = new List<ProvenanceColumn>(pdp.ProvenanceColumnsCollection.Columns);
					}

					return provenanceColumnCollection;
				}
			}

			private static void Cmb_Loaded(object sender, RoutedEventArgs e)
			{
				if (sender is PreviewComboBox combo)
				{
					combo.Focus();
					if (!combo.IsDropDownOpen)
					{
						combo.IsDropDownOpen = true;
					}
				}
			}

			internal static ProvenanceSourceType? ConvertToProvenanceSourceType(object dynamic)
			{
				// Matches are exact and case-sensitive; any other value, including null or a
				// non-string, gives null.
				switch (dynamic)
				{
					case "Document":
						return ProvenanceSourceType.Document;
					case "URL":
						return ProvenanceSourceType.URL;
					case "String":
						return ProvenanceSourceType.String;
					default:
						return null;
				}
			}
			internal static void MakeComboBoxSelection(object sender)
			{
				// Acts only when the sender is a PreviewComboBox tagged with the property-values
				// holder and bound to a ProvenanceProperty; otherwise nothing happens.
				if (sender is PreviewComboBox selector && selector.Tag is IProvenancePropertyValues ppv && selector.DataContext is ProvenanceProperty cmbProperty)
				{
					bool changed = false;
					if (cmbProperty.CurrentCodedValue is CodedValueInfoModel cmbInfoModel)
					{
						// The coded value's string form is looked up in the data model's
						// source-type table; with no match, or no coded value at all, the source
						// type is reset to default.
						if (ppv.DetailsVM?.DataModelProvenanceSourceTypeValueBehaviourLookup?.ContainsKey(cmbInfoModel.Value.ToString()) == true)
						{
							// changed is true only if the source type actually differs, so
							// choosing a value that maps to the current type leaves the source
							// alone.
							changed = ppv.SelectedSourceType != ppv.DetailsVM.DataModelProvenanceSourceTypeValueBehaviourLookup[cmbInfoModel.Value.ToString()];
							ppv.SelectedSourceType = ppv.DetailsVM.DataModelProvenanceSourceTypeValueBehaviourLookup[cmbInfoModel.Value.ToString()];
						}
						else
						{
						changed = ppv.SelectedSourceType != default;
							ppv.SelectedSourceType = default;
						}
					}
					else
					{
					changed = ppv.SelectedSourceType != default;
						ppv.SelectedSourceType = default;
					}

					// KNOWLEDGEGRAPHSDK-5210: When changing a combo box the source must be preserved
					int sourceIndex = ppv.Values.FindIndex(p => p.Name.Equals(ppv.DetailsVM.GetProvenancePropertyName(ProvenancePropertyNameEnum.Source)));
					if (sourceIndex != -1)
					{
						if (changed)
						{
							// The backup is taken only on the first change, so repeated switches
							// keep the value that existed before any switch.
							if (!ppv.HasSourceBackUpValue)
							{
								ppv.HasSourceBackUpValue = true;
								ppv.SourceBackupValue = ppv.Values[sourceIndex].Value;
							}

							// Clearing the value and its display expression and then refreshing
							// keeps the dependent values consistent with the emptied source.
							ppv.Values[sourceIndex].Value = null;
							ppv.SourceDisplayExpression = null;
							ppv.RefreshSourceExpressionRelatedValues();
						}
					}
				}
			}

			#region Configure Columns Manager
			/// <summary>
			/// Initializes the configure columns manager and the <see cref="ConfigureColumnsManagerViewModel"/>.
			/// </summary>
			internal static Tuple<ConfigureColumnsManagerViewModel, ProvenanceColumnCollection> Init_ConfigureColumnsManager_ProvenanceColumnsCollection(
				List<string> deselectNames,
				List<CIMKnowledgeGraphTypePropertyInfo> propertyInfos,
				List<quaraRel.IGraphProperty> provenanceProperties,
				List<string> alwaysVisibleProperties,
				Dictionary<string, object> timestampOffsetDefaultValues)
			{
				var vm_tup = new
				{
					deselectNames,
					propertyInfos,
					_configureColumnsManager = new ConfigureColumnsManagerViewModel(),
					tup = (Action)(() =>
					{
					})
				};

				// Configure runs first because the column selection below reads the manager's
				// Items.
				vm_tup._configureColumnsManager.Configure(provenanceProperties, vm_tup.propertyInfos, timestampOffsetDefaultValues, alwaysVisibleProperties, showConfigMessageOnDockpane: true);

				// The action is dispatched synchronously on the UI thread only when there are
				// names to deselect.
				if (vm_tup.deselectNames.Count > 0)
				{
					Application.Current.Dispatcher.Invoke(vm_tup.tup);
				}

				var provenanceColumnCollection = new ProvenanceColumnCollection { Columns = [] };

				// With property infos present, columns come from the Items whose Name is in
				// alwaysVisibleProperties; with none, from the Items flagged IsAlwaysVisible.
				foreach (var defn in (vm_tup.propertyInfos?.Any() == true
					? vm_tup._configureColumnsManager.Items.Where(Safe_ICustomColumn => alwaysVisibleProperties.Contains(Safe_ICustomColumn.Name))
					: vm_tup._configureColumnsManager.Items.Where(icc => icc.IsAlwaysVisible == true)).Safe())
				{
					// The header and the property name both take the item's Name, and a null Type
					// defaults to the string field type.
					provenanceColumnCollection.Columns.Add(new ProvenanceColumn { Header = defn.Name, ProvenancePropertyName = defn.Name, IsValueColumn = defn.IsValueColumn, IsReadOnly = defn.IsReadOnly, Type = defn.Type ?? quaraRel.esriFieldType.esriFieldTypeString, IsNullAllowed = defn.IsNullAllowed, IsAlwaysVisible = defn.IsAlwaysVisible, DefaultValue = defn.DefaultValue });
				}

				return new(vm_tup._configureColumnsManager, provenanceColumnCollection);
			}
			#endregion
		}
	}
}
