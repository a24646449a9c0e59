/*
 * Takes a snapshot of an evaluator assignment's context by walking from an evaluator view model to
 * its parent assignment and that assignment's evaluated attribute, and stores the values in
 * protected fields that subclasses and internal callers read through getters. InitializeContext
 * first resets every field to a read-only, empty default. It then stops early if the parent or
 * attribute is missing, or else fills in the names, data types, element and direction kinds, and
 * the lookup tables drawn from the network dataset schema. QueryContextInfo packs part of that
 * snapshot into an EvaluatorAssignmentContextInfo, and the static QueryAssignmentSourceDisplayName
 * overloads turn such values into text naming the assignment's source.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;
using NDSourceSchema = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.NDSchemaSource;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Base view model holding the assignment context an evaluator is edited in; the constructor
	/// fills it at once from the given evaluator view model.
	/// </summary>
	public class BasicEvaluator : ViewModelBase
	{
			protected bool _canApply;
			protected bool _canUpdateIfValid;
			protected bool _evaluatorInfoChanged;
			/// <summary>
			/// Only ever reset to null in the code here.
			/// </summary>
			protected ItemInfoValue? _iivSchemaDataset;

			/// <summary>
			/// Starts true so a context that never reaches its full initialization stays
			/// non-editable.
			/// </summary>
			protected bool _isReadOnly = true;
			protected EvaluatorType _profile;
			protected string _netAttributeName;
			protected string _netSourceName;
			protected esriNetworkAttributeDataType _resultDataType;
			/// <summary>
			/// Stays 0 until initialization reads the assignment's element type.
			/// </summary>
			protected esriNetworkElementType _eltType;        // element type of network source
			protected bool _isDefaultOfElementType;
			protected esriNetworkEdgeDirection _edgeDirectionType;
			/// <summary>
			/// Fields of the network source the assignment is bound to; empty for a default
			/// assignment or when no schema table matches the source name.
			/// </summary>
			protected (string fieldName, esriFieldType fieldType)[] _netSourceFieldInfos;
			protected string _auxAttributeTimeZoneName;    // name of associated attribute that provides time zone info
			protected string _auxAttributeHierarchyName;   // name of associated attribute that provides hierarchy-rank info

			// the following set of data members are only for junction evaluators
			protected (string attrName, esriNetworkAttributeDataType attrDataType)[] _netAttributeInfos;

			// the following set of data members are only for written javascript (type = 4) evaluators
			protected (string paramName, VarEnum paramDataType)[] _netParameterInfos;
			private INetworkEvaluatorBuilderServiceSync _sync;

			#region Constructor/Initialization

			internal BasicEvaluator(EvaluatorViewModelBase evalVM, bool isEditable)
			{
				InitializeContext(evalVM, isEditable);
			}

			protected void InitializeContext(EvaluatorViewModelBase evalVM, bool isEditable)
			{
				// Reset everything first so a repeated call leaves no values from an earlier
				// evaluator, and so each early return below leaves consistent empty defaults.
				_isReadOnly = true;
				_evaluatorInfoChanged = false;
				_sync = null;
				_iivSchemaDataset = null;

				_profile = EvaluatorType.None;
				_netAttributeName = string.Empty;
				_netSourceName = string.Empty;
				_resultDataType = 0;
				_eltType = 0;
				_isDefaultOfElementType = true;
				_edgeDirectionType = 0;
				_netSourceFieldInfos = Array.Empty<(string, esriFieldType)>();
				_auxAttributeTimeZoneName = string.Empty;
				_auxAttributeHierarchyName = string.Empty;

				_netAttributeInfos = Array.Empty<(string, esriNetworkAttributeDataType)>();
				_netParameterInfos = Array.Empty<(string, VarEnum)>();

				var assignVM = evalVM?.Parent;
				if (assignVM is null) return;

				EvaluatedNetworkAttributeViewModel attrVM = assignVM.Attribute;
				if (attrVM is null) return;

				// Editing needs both the caller's permission and an assignment that holds its own
				// evaluator (one that refers to the default or the other direction has none to edit);
				// either one alone leaves the context read-only.
				_isReadOnly = !isEditable || (assignVM.CategoryDescriptor.ReferenceType != EvaluatorRefType.RefNone);
				// The evaluator type falls back to None when the evaluator model or its type is
				// missing, even though the assignment and attribute exist.
				_profile = evalVM?.EvaluatorModel?.EvaluatorType ?? EvaluatorType.None;
				_netAttributeName = attrVM.Name;
				_netSourceName = assignVM.NetworkSourceSubModel?.Name ?? string.Empty;
				_resultDataType = attrVM.DataType;
				_eltType = assignVM.NetworkElementType;
				_isDefaultOfElementType = assignVM.IsDefault;
				_edgeDirectionType = assignVM.DirectionType;
				// Must follow the assignments of _isDefaultOfElementType and _netSourceName,
				// because QueryNetSourceFieldInfos reads them through IsDefaultOfElementType and
				// SourceName.
				_netSourceFieldInfos = QueryNetSourceFieldInfos(evalVM);
				QueryAuxAttributeNames(evalVM, out _auxAttributeTimeZoneName, out _auxAttributeHierarchyName);

				_netAttributeInfos = QueryNetAttributeInfos(evalVM);
				_netParameterInfos = QueryNetParameterInfos(evalVM);
			}

			/// <summary>
			/// The returned object carries only the profile, attribute name, result type, default
			/// flag, source name, element type and edge direction; the field, attribute and
			/// parameter tables are left out.
			/// </summary>
			internal EvaluatorAssignmentContextInfo QueryContextInfo()
			{
				return new EvaluatorAssignmentContextInfo(Profile, AttributeName, ResultDataType, IsDefaultOfElementType, SourceName, ElementType, EdgeDirectionType);
			}
			#endregion

			#region Properties
			/// <summary>
			/// These setters go through SetProperty so bound views are notified when the value
			/// changes.
			/// </summary>
			public bool EvaluatorInfoChanged { get => _evaluatorInfoChanged; set => SetProperty(ref _evaluatorInfoChanged, value, () => EvaluatorInfoChanged); }
			public bool CanApply { get => _canApply; set => SetProperty(ref _canApply, value, () => CanApply); }
			internal INetworkEvaluatorBuilderServiceSync EvaluatorBuilderServiceSync { get => _sync; set => SetProperty(ref _sync, value, () => EvaluatorBuilderServiceSync); }
			#endregion

			#region Internal Properties
			// access values saved during initialization/context mgmt/validation

			internal bool IsReadOnly { get => _isReadOnly; }
			/// <summary>
			/// Each getter returns the value captured at initialization; later changes to the view
			/// models are not reflected until InitializeContext runs again.
			/// </summary>
			internal EvaluatorType Profile { get => _profile; }
			internal string AttributeName { get => _netAttributeName; }
			internal string SourceName { get => _netSourceName; }
			internal esriNetworkElementType ElementType { get => _eltType; }
			internal bool IsDefaultOfElementType { get => _isDefaultOfElementType; }
			internal esriNetworkAttributeDataType ResultDataType { get => _resultDataType; }
			internal esriNetworkEdgeDirection EdgeDirectionType { get => _edgeDirectionType; }
			internal (string fieldName, esriFieldType fieldType)[] NetSourceFieldInfos { get => _netSourceFieldInfos; }
			internal string AuxAttributeTimeZoneName { get => _auxAttributeTimeZoneName; }
			internal string AuxAttributeHierarchyName { get => _auxAttributeHierarchyName; }

			// the following set of data members are only for junction evaluators
			internal (string attrName, esriNetworkAttributeDataType attrDataType)[] NetAttributeInfos { get => _netAttributeInfos; }

			// the following set of data members are only for written javascript (type = 4) evaluators
			internal (string paramName, VarEnum paramDataType)[] NetParameterInfos { get => _netParameterInfos; }

			#endregion Internal Properties

			#region Static methods
			// query display name of Assignment's Network Source according to Evaluator type, default, ...
			internal static string QueryAssignmentSourceDisplayName(bool isVerbose, EvaluatorAssignmentContextInfo ctxtInfo)
			{
				// Unpacks the context info into the detailed overload, so both overloads give the
				// same text for the same values.
				return QueryAssignmentSourceDisplayName(isVerbose, ctxtInfo.isDefaultOfElementType, ctxtInfo.sourceName, ctxtInfo.eltType, ctxtInfo.edgeDirType);
			}

			internal static string QueryAssignmentSourceDisplayName(bool isVerbose, bool isDefaultOfElementType, string sourceName, esriNetworkElementType eltType, esriNetworkEdgeDirection edgeDirType = 0)
			{
				if (isDefaultOfElementType)
				{
					// The short form ignores the element type and always gives the generic default
					// text.
					if(!isVerbose) return Res.TravelAttributesPropertyPageViewRes.AssignmentSourceDefault;

					// Element types other than junction, edge or turn fall back to the generic
					// default text.
					var descriptor = eltType switch
					{
						esriNetworkElementType.JunctionOnly => Res.TravelAttributesPropertyPageViewRes.AssignmentSourceJunctionDefault,
						esriNetworkElementType.EdgeOnly => Res.TravelAttributesPropertyPageViewRes.AssignmentSourceEdgeDefault,
						esriNetworkElementType.TurnOnly => Res.TravelAttributesPropertyPageViewRes.AssignmentSourceTurnDefault,
						_ => Res.TravelAttributesPropertyPageViewRes.AssignmentSourceDefault
					};
					return descriptor;
				}
				// A null source name is treated as empty, so the result is never built from null.
				string sourceName_ = sourceName ?? string.Empty;
				if (eltType == esriNetworkElementType.EdgeOnly)
				{
					// Only Along gets the along-digitized text; any other value, including the
					// default 0, gets the against-digitized text. For example, a non-default edge
					// source "Streets" with Along becomes "Streets (" + along text + ")" before it
					// is passed to AdornBidirectionalPunctuation.
					string dirDesc = edgeDirType == esriNetworkEdgeDirection.Along ? Res.TravelAttributesPropertyPageViewRes.DirectionTypeAlongDigitized : Res.TravelAttributesPropertyPageViewRes.DirectionTypeAgainstDigitized;
					return StringUtility.AdornBidirectionalPunctuation(sourceName_ + " ("+dirDesc+")", false);
				}
				// Non-default junction and turn sources, or those of any other element type, show
				// the bare source name.
				return sourceName_;
			}
			#endregion

			#region Private methods
			private (string,ArcGIS.Core.CIM.esriFieldType)[] QueryNetSourceFieldInfos(EvaluatorViewModelBase evalVM)
			{
				var assignVM = evalVM?.Parent;
				if (assignVM is null) return Array.Empty<(string, esriFieldType)>();

				// A default assignment is not bound to a single source, so it has no source fields
				// to offer.
				if (IsDefaultOfElementType) return Array.Empty<(string, esriFieldType)>();
				NDSourceSchema[] sourceSchemas = assignVM.Attribute?.NetworkDatasetSchemaProps?.DataSourceSchemaItemStructs ?? Array.Empty<NDSourceSchema>();
				// The source is matched to a schema table by name, ignoring case under the current
				// culture; when several tables match, the first one wins.
				int sourceIndex = Array.FindIndex(sourceSchemas, s => string.Equals(SourceName, s.TableName, StringComparison.CurrentCultureIgnoreCase));
				if (sourceIndex < 0) return Array.Empty<(string, esriFieldType)>();

				NDSourceSchema sourceSchema = sourceSchemas[sourceIndex];
				string[] sourceFieldNames = sourceSchema.FieldNames;
				// The schema holds field types as values that are cast one by one to
				// esriFieldType.
				esriFieldType[] sourceFieldTypes = sourceSchema.FieldTypes.Select(i => (esriFieldType)i).ToArray();
				// Zip pairs names and types by position and stops at the shorter array, so a
				// surplus of names or types is dropped.
				return sourceFieldNames.Zip(sourceFieldTypes).ToArray();
			}

			private void QueryAuxAttributeNames(EvaluatorViewModelBase evalVM, out string auxAttributeTimeZoneName, out string auxAttributeHierarchyName)
			{
				// The outputs are set before any check, so every early return yields empty
				// strings.
				auxAttributeTimeZoneName = string.Empty;
				auxAttributeHierarchyName = string.Empty;
				
				var assignVM = evalVM?.Parent;
				if (assignVM is null) return;

				EvaluatedNetworkAttributeViewModel attrVM = assignVM.Attribute;
				if (attrVM is null) return;

				AuxiliaryNetworkAttributesSchemaProps auxSchemaProps = attrVM.NetworkDatasetSchemaProps?.AuxiliaryNetworkAttributesSchemaProps;
				if (auxSchemaProps is not null)
				{
					// The names are copied as the schema gives them, with no fallback to empty.
					auxAttributeTimeZoneName = auxSchemaProps.TimeZoneAttributeName;
					auxAttributeHierarchyName = auxSchemaProps.HierarchyAttributeName;
				}
			}

			private (string, esriNetworkAttributeDataType)[] QueryNetAttributeInfos(EvaluatorViewModelBase evalVM)
			{
				var assignVM = evalVM?.Parent;
				if (assignVM is null) return Array.Empty<(string, esriNetworkAttributeDataType)>();

				EvaluatedNetworkAttributeViewModel attrVM = assignVM.Attribute;
				if (attrVM is null) return Array.Empty<(string, esriNetworkAttributeDataType)>();

				// Lists every network attribute in the dataset schema, not only those tied to this
				// assignment.
				return attrVM.NetworkDatasetSchemaProps.NetworkAttributeModels.Select(a => (a.Name, a.DataType)).ToArray();
			}

			private (string, VarEnum)[] QueryNetParameterInfos(EvaluatorViewModelBase evalVM)
			{
				var assignVM = evalVM?.Parent;
				if (assignVM is null) return Array.Empty<(string, VarEnum)>();

				EvaluatedNetworkAttributeViewModel attrVM = assignVM.Attribute;
				if (attrVM is null) return Array.Empty<(string, VarEnum)>();

				// A null parameter collection yields an empty array rather than null.
				return attrVM.GeneralParameters?.Select(p => (p.Name, p.DataTypeVarEnum)).ToArray() ?? Array.Empty<(string, VarEnum)>();
			}
			#endregion
	}
}
