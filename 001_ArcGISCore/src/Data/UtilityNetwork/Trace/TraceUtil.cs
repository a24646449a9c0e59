/*
 * Shared helpers for the utility network tracers. They check trace and export arguments before
 * work starts, turn native result codes into ResultType, and read a native trace configuration
 * handle back into a managed TraceConfiguration. FetchAndSetTraceConfigurationProperties drives
 * the read path by calling one fetcher per group: traversability, filter, functions, output
 * criteria, propagators and scalar settings. Each fetcher pulls parallel arrays from Interop and
 * resolves names and codes against the UtilityNetworkDefinition. When those arrays come back null
 * or of unequal length, most fetchers leave an empty list or null instead of throwing. Condition
 * rows from several native calls share one builder that folds flat rows into an And/Or expression
 * tree.
 */
using System;
using System.Collections.Generic;

using System.Linq;

using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
#pragma warning disable CS1591
	internal static class TraceUtil
	{
		
		/// <summary>
		/// Native result codes that ConvertToResultType turns into ResultType values. The paths and
		/// circuits codes have no branch there, so passing either one to that method throws.
		/// </summary>
		internal const Int32 NATIVE_RESULT_TYPE_FEATURE = 1;
		internal const Int32 NATIVE_RESULT_TYPE_CONNECTIVITY = 6;
		internal const Int32 NATIVE_RESULT_TYPE_ASSOCIATIONS = 7;
		internal const Int32 NATIVE_RESULT_TYPE_ELEMENT = 8;
		internal const Int32 NATIVE_RESULT_TYPE_AGGREGATED_GEOMETRY = 9;
		internal const Int32 NATIVE_RESULT_TYPE_PATHS = 10;
		internal const Int32 NATIVE_RESULT_TYPE_CIRCUITS = 12;
		#region Shared funcationality

		internal const String SHAPE_LENGTH_NETWORK_ATTRIBUTE = "Shape length";
		/// <summary>
		/// Returns true only when GetCustomAttributes, with inheritance on, yields exactly one
		/// instance of the marker attribute declared at the end of this file. A subclass of a
		/// marked tracer therefore also counts. A null type returns false rather than throwing.
		/// </summary>
		internal static Boolean IsEsriProvided(Type tracerType)
		{
			if (tracerType == null)
			{
				return false;
			}

			object[] attributes = tracerType.GetCustomAttributes(typeof(EsriProvidedAttribute), true);
			if (attributes.Length == 1 && attributes[0] is EsriProvidedAttribute)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Backing field for the lazily built operator table. It stays null until the property
		/// below is first read.
		/// </summary>
		private static IReadOnlyDictionary<Operator, String> _comparisonOperatorToStringLookupTable;
		/// <summary>
		/// Maps each comparison Operator to its text form. The relational operators use symbols
		/// such as "&gt;=", and the include/exclude operators use their enum names spelled out. The
		/// dictionary is built the first time the field is null and reused afterwards. Looking up
		/// an operator missing from the table throws KeyNotFoundException.
		/// </summary>
		internal static IReadOnlyDictionary<Operator, String> ComparisonOperatorToStringLookupTable
		{
			get
			{
				if (_comparisonOperatorToStringLookupTable == null)
				{
					_comparisonOperatorToStringLookupTable = new Dictionary<Operator, String>()
					{
						{ Operator.Equal, "=" },
						{ Operator.GreaterThan, ">" },
						{ Operator.GreaterThanEqual, ">=" },
						{ Operator.LessThan, "<"},
						{ Operator.LessThanEqual, "<="},
						{ Operator.NotEqual, "!="},
						{ Operator.IncludesTheValues, "IncludesTheValues" },
						{ Operator.DoesNotIncludeTheValues, "DoesNotIncludeTheValues" },
						{ Operator.IncludesAny, "IncludesAny" },
						{ Operator.DoesNotIncludeAny, "DoesNotIncludeAny" }
					};
				}

				return _comparisonOperatorToStringLookupTable;
			}
		}

		/// <summary>
		/// Backing field for the propagator table. It is filled on first read, as with the operator
		/// table above.
		/// </summary>
		private static IReadOnlyDictionary<PropagatorFunction, String> _propagatorFunctionToStringLookupTable;
		/// <summary>
		/// Maps the three PropagatorFunction values to their names. A value outside BitwiseAnd, Min
		/// and Max has no entry.
		/// </summary>
		internal static IReadOnlyDictionary<PropagatorFunction, String> PropagatorFunctionToStringLookupTable
		{
			get
			{
				if (_propagatorFunctionToStringLookupTable == null)
				{
					_propagatorFunctionToStringLookupTable = new Dictionary<PropagatorFunction, String>()
					{
						{ PropagatorFunction.BitwiseAnd, "BitwiseAnd" },
						{ PropagatorFunction.Min, "Min" },
						{ PropagatorFunction.Max, "Max" }
					};
				}

				return _propagatorFunctionToStringLookupTable;
			}
		}

		#endregion

		#region TraceArgument Validation

		/// <summary>
		/// Runs the general checks first, so a null argument or one that carries a Subnetwork fails
		/// before the configuration is examined. A shortest path trace then needs a configuration
		/// whose ShortestPathNetworkAttribute is set.
		/// </summary>
		internal static void ThrowIfShortestPathTraceArgumentIsInvalid(TraceArgument traceArgument, String tracerName)
		{
			ThrowIfTraceArgumentIsInvalid(traceArgument, tracerName);
			if (traceArgument.Configuration == null || traceArgument.Configuration.ShortestPathNetworkAttribute == null)
			{
				throw new ArgumentException(
					String.Format("The TraceArgument must be set with a TraceConfiguration object with a valid ShortestPathNetworkAttribute for {0}.", tracerName));
			}
		}

		/// <summary>
		/// Checks run in order: general, then subnetwork-based, then barriers. Once the
		/// subnetwork-based check passes, Configuration is non-null. A barrier can then come from
		/// either Configuration.Filter.Barriers or the argument's own FilterBarriers, and the check
		/// only fails when both are null.
		/// </summary>
		internal static void ThrowIfIsolationTraceArgumentIsInvalid(TraceArgument traceArgument, String tracerName, Int32 currentSchemaVersion)
		{
			ThrowIfTraceArgumentIsInvalid(traceArgument, tracerName);
			ThrowIfSubnetworkBasedTraceArgumentIsInvalid(traceArgument, tracerName, currentSchemaVersion);
			if ((traceArgument.Configuration == null || traceArgument.Configuration.Filter.Barriers == null) &&
				traceArgument.FilterBarriers == null)
			{
				throw new ArgumentException(
					String.Format("The TraceArgument must be set with a filter barrier via the TraceConfiguration object or via the FilterBarriers property in the TraceArgument for {0}.", tracerName));
			}
		}

		/// <summary>
		/// Baseline check shared by the other validators. It rejects a null argument and any
		/// argument built with a Subnetwork.
		/// </summary>
		internal static void ThrowIfTraceArgumentIsInvalid(TraceArgument traceArgument, String tracerName)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(traceArgument, "traceArgument");
			if (traceArgument.Subnetwork != null)
			{
				throw new ArgumentException(String.Format("The TraceArgument cannot be constructed with a Subnetwork for {0}.", tracerName));
			}
		}

		/// <summary>
		/// Dereferences traceArgument without a null check, so callers run
		/// ThrowIfTraceArgumentIsInvalid first, as the isolation check does. DomainNetwork may be
		/// null only when UseDigitizedDirection is true. For example, digitized direction with no
		/// domain network passes this first test. With schema version 6 it then fails the version
		/// test, and with version 7 it passes.
		/// </summary>
		internal static void ThrowIfSubnetworkBasedTraceArgumentIsInvalid(TraceArgument traceArgument, String tracerName, Int32 currentSchemaVersion)
		{
			var configuration = traceArgument.Configuration;
			if (configuration == null || (configuration.DomainNetwork == null && !configuration.UseDigitizedDirection))
			{
				throw new ArgumentException(
					String.Format("The TraceArgument must be set with a TraceConfiguration object with a valid DomainNetwork for the subnetwork-based {0}.", tracerName));
			}
			if (configuration.UseDigitizedDirection && currentSchemaVersion < 7)
			{
				throw new ArgumentException("Trace with digitized direction is only supported with utility network versions 7 or higher.");
			}
		}

		/// <summary>
		/// A null configuration counts as not using digitized direction and passes silently.
		/// </summary>
		internal static void ThrowIfUsingDigitizedDirection(TraceArgument traceArgument)
		{
			if(traceArgument.Configuration == null)
			{
				return;
			}
			if(traceArgument.Configuration.UseDigitizedDirection)
			{
				throw new ArgumentException("This type of trace does not support using digitized direction.");
			}
		}

		/// <summary>
		/// A null StoppingLocations list and an empty one both pass. The null-conditional makes the
		/// comparison false in the null case.
		/// </summary>
		internal static void ThrowIfUsingStoppingLocations(TraceArgument traceArgument)
		{
			if(traceArgument.StoppingLocations?.Count>0)
			{
				throw new ArgumentException("This type of trace does not support stopping locations.");
			}
		}

		internal static void ThrowIfUsingCircuitBasedTraceArgument(TraceArgument traceArgument, String tracerName)
		{
			if (traceArgument.Circuit != null)
			{
				throw new ArgumentException("The TraceArgument cannot be constructed with a circuit for " + tracerName);
			}
		}

		/// <summary>
		/// Guards the ResultTypes setter. The list must be non-null and non-empty. Each entry must
		/// also fall numerically between ResultType.Feature and ResultType.Element inclusive, so
		/// the check relies on the enum's declared order.
		/// </summary>
		internal static void ThrowIfResultTypeSetterIsInvalid(IReadOnlyList<ResultType> resultTypes)
		{
			if (resultTypes == null || resultTypes.Count < 1)
			{
				throw new ArgumentException("The 'ResultTypes' must have at least one input element.");
			}

			foreach (var resultType in resultTypes)
			{
				if (resultType < ResultType.Feature || resultType > ResultType.Element)
				{
					throw new ArgumentOutOfRangeException("resultTypes");
				}
			}
		}

		/// <summary>
		/// A null ResultTypes list is allowed here, and so is an empty one. Only the presence of
		/// Connectivity or ContainmentAndAttachment makes a trace throw.
		/// </summary>
		internal static void ThrowIfResultTypeIsNotSupportedForTrace(TraceArgument traceArgument)
		{
			if (traceArgument.ResultTypes == null)
			{
				return;
			}

			if (traceArgument.ResultTypes.Any(rt => rt == ResultType.Connectivity || rt == ResultType.ContainmentAndAttachment))
			{
				throw new NotSupportedException("Trace does not support connectivity or containment and attachment result types.");
			}
		}

		/// <summary>
		/// Export is stricter than trace: a null or empty ResultTypes list throws
		/// InvalidOperationException. FunctionValue and AggregatedGeometry are refused with
		/// NotSupportedException.
		/// </summary>
		internal static void ThrowIfResultTypeIsNotSupportedForExport(TraceArgument traceArgument)
		{
			if (traceArgument.ResultTypes == null || traceArgument.ResultTypes.Count == 0)
			{
				throw new InvalidOperationException("The trace argument must have at least one valid result type.");
			}

			if (traceArgument.ResultTypes.Any(rt => rt == ResultType.FunctionValue || rt == ResultType.AggregatedGeometry))
			{
				throw new NotSupportedException("Export does not support function value or aggregated geometry result types.");
			}
		}

		/// <summary>
		/// Used by tracers whose export cannot carry flow directions. traceExportOptions must be
		/// non-null.
		/// </summary>
		internal static void ThrowIfIncludingFlowDirections(String tracerName, TraceExportOptions traceExportOptions)
		{
			if(traceExportOptions.IncludeFlowDirections)
			{
				throw new NotSupportedException(tracerName + " does not support exporting with flow directions");
			}
		}

		/// <summary>
		/// Companion to the flow direction check for propagated values. It also dereferences
		/// traceExportOptions without a null check.
		/// </summary>
		internal static void ThrowIfIncludingPropagatedValues(String tracerName, TraceExportOptions traceExportOptions)
		{
			if(traceExportOptions.IncludePropagatedValues)
			{
				throw new NotSupportedException(tracerName + " does not support exporting with propagated values");
			}
		}

		/// <summary>
		/// A null sequence is accepted. Otherwise the first null element throws, reported under the
		/// supplied parameter name rather than an index.
		/// </summary>
		internal static void ThrowIfElementIsNull(IEnumerable<Element> elements, String parameterName)
		{
			if (elements == null)
			{
				return;
			}

			foreach (var element in elements)
			{
				GeodatabaseUtil.ThrowIfArgumentIsNull(element, parameterName);
			}
		}

		#endregion

		#region Handling Result Types

		/// <summary>
		/// Converts one native code into a ResultType through a chain of equality tests. For
		/// example, 9 becomes AggregatedGeometry and 1 becomes Feature. Any code without a branch
		/// throws ArgumentException.
		/// </summary>
		internal static ResultType ConvertToResultType(Int32 resultTypeCode)
		{
			if (resultTypeCode == NATIVE_RESULT_TYPE_ELEMENT)
			{
				return ResultType.Element;
			}

			if (resultTypeCode == NATIVE_RESULT_TYPE_AGGREGATED_GEOMETRY)
			{
				return ResultType.AggregatedGeometry;
			}

			if (resultTypeCode == NATIVE_RESULT_TYPE_FEATURE)
			{
				return ResultType.Feature;
			}

			if (resultTypeCode == NATIVE_RESULT_TYPE_CONNECTIVITY)
			{
				return ResultType.Connectivity;
			}

			if (resultTypeCode == NATIVE_RESULT_TYPE_ASSOCIATIONS)
			{
				return ResultType.ContainmentAndAttachment;
			}

			throw new ArgumentException("Invalid ResultType");
		}

		#endregion

		#region TraceConfiguration Helpers

		/// <summary>
		/// Produces the two string arrays handed to the native trace. resultOptions must be
		/// non-null, and a null NetworkAttributes or ResultFields list yields an empty array for
		/// that part.
		/// </summary>
		internal static (String[] NetworkAttributeNames, String[] ResultFields) GetNetworkAttributeNamesAndResultFields(ResultOptions resultOptions, UtilityNetworkDefinition utilityNetworkDefinition)
		{
			String[] networkAttributeNames;
			if (resultOptions.NetworkAttributes == null)
			{
				networkAttributeNames = Array.Empty<String>();
			}
			else
			{
				// Names are copied in order. Each one must match an existing network attribute by
				// exact, case-sensitive ordinal comparison. The first unknown name throws, so no
				// partial array is returned.
				networkAttributeNames = new String[resultOptions.NetworkAttributes.Count];
				var networkAttributes = utilityNetworkDefinition.GetNetworkAttributesInternal();
				for (Int32 i = 0; i < resultOptions.NetworkAttributes.Count; i++)
				{
					networkAttributeNames[i]= resultOptions.NetworkAttributes[i];
					if(!networkAttributes.Any(na=>na.Name.Equals(networkAttributeNames[i], StringComparison.Ordinal)))
					{
						throw new ArgumentException("The network attribute " + networkAttributeNames[i] + " does not exist in the utility network");
					}
				}
			}

			String[] resultFields;
			if (resultOptions.ResultFields == null)
			{
				resultFields = Array.Empty<String>();
			}
			else
			{
				var resultFieldsList = new List<String>();
				// Each entry becomes one string: the source ID alone when no fields are listed,
				// otherwise the ID and the fields joined by commas. For example, source ID 5 with
				// fields A and B gives "5,A,B", and source ID 5 with an empty list gives "5". A
				// null key throws.
				foreach(var kvp in resultOptions.ResultFields)
				{
					if(kvp.Key == null)
					{
						throw new ArgumentException("The ResultFields NetworkSource cannot be null.");
					}
					if(kvp.Value == null || kvp.Value.Count == 0)
					{
						resultFieldsList.Add(kvp.Key.ID.ToString());
					}
					else
					{
						resultFieldsList.Add(kvp.Key.ID + "," + String.Join(",", kvp.Value));
					}
				}
				resultFields = resultFieldsList.ToArray();
			}

			return (networkAttributeNames, resultFields);
		}

		/// <summary>
		/// Fills traceConfiguration from the native handle group by group. The handle, the
		/// definition and the configuration must all be present. The fetchers dereference
		/// configuration.Traversability and configuration.Filter, so those must already exist. Each
		/// fetcher overwrites its own properties, and there is no rollback if a later one throws.
		/// </summary>
		internal static void FetchAndSetTraceConfigurationProperties(IntPtr traceConfigurationHandle, UtilityNetworkDefinition utilityNetworkDefinition, TraceConfiguration traceConfiguration, Tier tier)
		{
			if (traceConfigurationHandle == IntPtr.Zero || utilityNetworkDefinition == null || traceConfiguration == null)
			{
				throw new InvalidOperationException("Could not create a managed trace configuration because a required input is null.");
			}

			FetchAndSetTraversability(traceConfigurationHandle, utilityNetworkDefinition, traceConfiguration);

			FetchAndSetFilter(traceConfigurationHandle, utilityNetworkDefinition, traceConfiguration);

			FetchAndSetFunctions(traceConfigurationHandle, utilityNetworkDefinition, traceConfiguration, tier);

			FetchAndSetOutputCriteria(traceConfigurationHandle, utilityNetworkDefinition, traceConfiguration);

			FetchAndSetPropagators(traceConfigurationHandle, utilityNetworkDefinition, traceConfiguration);

			FetchAndSetOthers(traceConfigurationHandle, utilityNetworkDefinition, traceConfiguration);
		}

		private static void FetchAndSetTraversability(IntPtr traceConfigurationHandle, UtilityNetworkDefinition utilityNetworkDefinition, TraceConfiguration configuration)
		{
			// Plain condition barriers and function barriers come from separate native calls and
			// land on the same Traversability object.
			FetchAndSetTraversabilityBarriers(traceConfigurationHandle, utilityNetworkDefinition, configuration.Traversability);
			FetchAndSetTraversabilityFunctionBarriers(traceConfigurationHandle, utilityNetworkDefinition, configuration.Traversability);
		}

		private static void FetchAndSetTraversabilityBarriers(IntPtr traceConfigurationHandle, UtilityNetworkDefinition utilityNetworkDefinition, Traversability traversability)
		{
			String[] name;
			ConditionType[] _;
			Operator[] __;
			Boolean[] ___;
			Object[] ____;
			Boolean[] _____;
			// The six out arrays are parallel columns of one condition table: names, condition
			// types, operators, specific-value flags, values and or-flags. They go straight into
			// CreateConditionalExpressions.
			Interop.UtilityNetworkTracer.UtilityNetworkTracer_GetTraversabilityBarriers(traceConfigurationHandle, out name, out _, out __, out ___, out ____, out _____);

			traversability.Barriers = CreateConditionalExpressions(name, _, __, ___, ____, _____, utilityNetworkDefinition);
		}

		/// <summary>
		/// Folds flat condition rows into one expression. A row with a false flag in
		/// arrayOfIsUsingOr chains into the next row with And. A true flag closes the current And
		/// group, and the closed groups are then joined left to right with Or. Null or
		/// unequal-length arrays return null, so the caller's property becomes null.
		/// </summary>
		private static ConditionalExpression CreateConditionalExpressions(String[] arrayOfNames, ConditionType[] arrayOfConditionTypes, Operator[] arrayOfOperators, Boolean[] arrayOfIsSpecificValue, Object[] arrayOfValues, Boolean[] arrayOfIsUsingOr, UtilityNetworkDefinition utilityNetworkDefinition)
		{
			if (arrayOfNames != null &&
				arrayOfConditionTypes != null &&
				arrayOfOperators != null &&
				arrayOfIsSpecificValue != null &&
				arrayOfValues != null &&
				arrayOfIsUsingOr != null &&
				arrayOfNames.Length == arrayOfConditionTypes.Length &&
				arrayOfConditionTypes.Length == arrayOfOperators.Length &&
				arrayOfOperators.Length == arrayOfIsSpecificValue.Length &&
				arrayOfIsSpecificValue.Length == arrayOfValues.Length &&
				arrayOfValues.Length == arrayOfIsUsingOr.Length)
			{
				var count = arrayOfConditionTypes.Length;
				var ands = new List<ConditionalExpression>();
				// The loop advances i inside both branches. A row whose flag is true and which
				// starts a group forms a group of one.
				for (var i = 0; i < count;)
				{
					if (arrayOfIsUsingOr[i])
					{
						ands.Add(CreateLeafNode(arrayOfConditionTypes[i], arrayOfNames[i], arrayOfIsSpecificValue[i], arrayOfOperators[i], arrayOfValues[i], utilityNetworkDefinition));
						++i;
					}
					else
					{
						Boolean conditionIsUsingOr;
						ConditionalExpression orExpression = null;
						// This consumes consecutive false-flag rows plus the first true-flag row
						// after them. For flags false,false,true,true on rows A,B,C,D, the first
						// pass yields And(And(A,B),C) and the next yields D. The final result is
						// Or(And(And(A,B),C),D).
						do
						{
							conditionIsUsingOr = arrayOfIsUsingOr[i];
							var leafNode = CreateLeafNode(arrayOfConditionTypes[i], arrayOfNames[i], arrayOfIsSpecificValue[i], arrayOfOperators[i], arrayOfValues[i], utilityNetworkDefinition);
							orExpression = CreateExpressionTree(orExpression, leafNode, false);
							++i;
						} while (!conditionIsUsingOr && i < count);

						ands.Add(orExpression);
					}
				}

				var expression = (ConditionalExpression)null;
				// Passing true selects Or in CreateExpressionTree, so the collected groups are
				// combined as alternatives and nested to the left.
				foreach (var andNode in ands)
				{
					expression = CreateExpressionTree(expression, andNode, true);
				}

				return expression;
			}

			return null;
		}

		/// <summary>
		/// Builds one leaf. A network attribute row compares either against a literal value or,
		/// when isSpecificValue is false, against a second network attribute whose name is carried
		/// in value.
		/// </summary>
		private static ConditionalExpression CreateLeafNode(ConditionType conditionType, String name, Boolean isSpecificValue, Operator op, Object value, UtilityNetworkDefinition utilityNetworkDefinition)
		{
			ConditionalExpression expressionToAdd = null;
			if (conditionType == ConditionType.NetworkAttribute)
			{
				var networkAttribute = utilityNetworkDefinition.GetNetworkAttributeInternal(name, true);
				if (isSpecificValue)
				{
					expressionToAdd = new NetworkAttributeComparison(networkAttribute, op, value);
				}
				else
				{
					// value is read with "as String", so a non-string value gives a null name for
					// this lookup.
					var networkAttribute2 = utilityNetworkDefinition.GetNetworkAttributeInternal(value as String, true);
					expressionToAdd = new NetworkAttributeComparison(networkAttribute, op, networkAttribute2);
				}
			}
			else
			{
				// Any condition that is not a network attribute is treated as a category. Only
				// Equal maps to IsEqual; every other operator becomes IsNotEqual. The value must
				// not be null, because ToString is called on it.
				expressionToAdd = new CategoryComparison(op == Operator.Equal ? CategoryOperator.IsEqual : CategoryOperator.IsNotEqual, value.ToString());
			}

			return expressionToAdd;
		}

		/// <summary>
		/// Returns nodeToAdd when there is no root yet. Otherwise it wraps the existing root and
		/// the new node in Or when isExpressionOfTypeOr is true, and in And when it is false. The
		/// existing root always becomes the left operand.
		/// </summary>
		private static ConditionalExpression CreateExpressionTree(ConditionalExpression rootNode, ConditionalExpression nodeToAdd, Boolean isExpressionOfTypeOr)
		{
			if (rootNode == null)
			{
				rootNode = nodeToAdd;
			}
			else if (isExpressionOfTypeOr)
			{
				rootNode = new Or(rootNode, nodeToAdd);
			}
			else
			{
				rootNode = new And(rootNode, nodeToAdd);
			}

			return rootNode;
		}

		private static void FetchAndSetTraversabilityFunctionBarriers(IntPtr traceConfigurationHandle, UtilityNetworkDefinition utilityNetworkDefinition, Traversability traversability)
		{
			TraceFunctionType[] functionType;
			String[] attribute;
			Operator[] comparisonOperator;
			Object[] barrier;
			Boolean[] isUsingOr;
			Interop.UtilityNetworkTracer.UtilityNetworkTracer_GetTraversabilityFunctionBarriers(traceConfigurationHandle, out functionType, out attribute, out comparisonOperator, out barrier, out isUsingOr);
			// Any null column or length mismatch leaves an empty read-only list instead of null,
			// so callers can enumerate FunctionBarriers without a null check.
			if (functionType == null || attribute == null || comparisonOperator == null || barrier == null || isUsingOr == null ||
				functionType.Length != attribute.Length || attribute.Length != comparisonOperator.Length || comparisonOperator.Length != barrier.Length || barrier.Length != isUsingOr.Length)
			{
				traversability.FunctionBarriers = new List<FunctionBarrier>(0).AsReadOnly();
				return;
			}

			var functionBarriers = new List<FunctionBarrier>(attribute.Length);
			for (Int32 i = 0; i < attribute.Length; ++i)
			{
				// Rows whose attribute name does not resolve are skipped rather than failing, so
				// the result can be shorter than the native arrays.
				var networkAttribute = utilityNetworkDefinition.GetNetworkAttributeInternal(attribute[i], true);
				if (networkAttribute != null)
				{
					var function = CreateFunction(functionType[i], networkAttribute);
					var value = Convert.ToDouble(barrier[i]);
					functionBarriers.Add(new FunctionBarrier(function, comparisonOperator[i], value, isUsingOr[i]));
				}
			}

			traversability.FunctionBarriers = functionBarriers.AsReadOnly();
		}

		private static void FetchAndSetFilter(IntPtr traceConfigurationHandle, UtilityNetworkDefinition utilityNetworkDefinition, TraceConfiguration configuration)
		{
			// Filter barriers, filter function barriers and the nearest neighbor setting are read
			// in turn and written to the same Filter object.
			FetchAndSetFilterBarriers(traceConfigurationHandle, utilityNetworkDefinition, configuration.Filter);
			FetchAndSetFilterFunctionBarriers(traceConfigurationHandle, utilityNetworkDefinition, configuration.Filter);
			FetchAndSetNearestNeighbor(traceConfigurationHandle, utilityNetworkDefinition, configuration.Filter);
		}

		private static void FetchAndSetFilterBarriers(IntPtr traceConfigurationHandle, UtilityNetworkDefinition utilityNetworkDefinition, Filter filter)
		{
			String[] name;
			ConditionType[] _;
			Operator[] __;
			Boolean[] ___;
			Object[] ____;
			Boolean[] _____;
			Interop.UtilityNetworkTracer.UtilityNetworkTracer_GetFilterBarriers(traceConfigurationHandle, out name, out _, out __, out ___, out ____, out _____);          
			filter.Barriers = CreateConditionalExpressions(name, _, __, ___, ____, _____, utilityNetworkDefinition);
		}

		/// <summary>
		/// Same row handling as the traversability function barriers: an empty list on bad arrays,
		/// and rows with unknown attributes skipped.
		/// </summary>
		private static void FetchAndSetFilterFunctionBarriers(IntPtr traceConfigurationHandle, UtilityNetworkDefinition utilityNetworkDefinition, Filter filter)
		{
			TraceFunctionType[] functionType;
		    String[] attribute;
		    Operator[] comparisonOperator;
		    Object[] barrier;
		    Boolean[] isUsingOr;


			Interop.UtilityNetworkTracer.UtilityNetworkTracer_GetFilterFunctionBarriers(traceConfigurationHandle, out functionType, out attribute, out comparisonOperator, out barrier, out isUsingOr);
			if (functionType == null || attribute == null || comparisonOperator == null || barrier == null || isUsingOr == null ||
				functionType.Length != attribute.Length || attribute.Length != comparisonOperator.Length || comparisonOperator.Length != barrier.Length || barrier.Length != isUsingOr.Length)
			{
				filter.FunctionBarriers = new List<FunctionBarrier>(0).AsReadOnly();
				return;
			}

			var functionBarriers = new List<FunctionBarrier>(attribute.Length);
			for (Int32 i = 0; i < attribute.Length; ++i)
			{
				var networkAttribute = utilityNetworkDefinition.GetNetworkAttributeInternal(attribute[i], true);
				if (networkAttribute != null)
				{
					var function = CreateFunction(functionType[i], networkAttribute);
					var value = Convert.ToDouble(barrier[i]);
					functionBarriers.Add(new FunctionBarrier(function, comparisonOperator[i], value, isUsingOr[i]));
				}
			}

			filter.FunctionBarriers = functionBarriers.AsReadOnly();
		}

		/// <summary>
		/// The native call can describe asset types either as coded triples (source ID, asset group
		/// code, asset type code) or as plain strings. Coded triples take precedence.
		/// </summary>
		private static void FetchAndSetNearestNeighbor(IntPtr traceConfigurationHandle, UtilityNetworkDefinition utilityNetworkDefinition, Filter filter)
		{
			String networkAttributeName; // the attribute name
			Int32 maxAssetsToFetch;
			String[] assetTypeStr;
			Int32[] networkSourceId, assetGroupCode, assetTypeCode;
			Interop.UtilityNetworkTracer.UtilityNetworkTracer_GetNearestNeighbor(traceConfigurationHandle, out networkAttributeName, out maxAssetsToFetch, out assetTypeStr, out networkSourceId, out assetGroupCode, out assetTypeCode);

			NearestNeighbor nearestNeighbor = null;

			// Once the three coded arrays are present and the same length, the string branch is
			// never tried. Empty coded arrays therefore leave NearestNeighbor null even when asset
			// type strings were returned.
			if (networkSourceId != null && assetGroupCode != null && assetTypeCode != null && networkSourceId.Length == assetGroupCode.Length && assetGroupCode.Length == assetTypeCode.Length)
			{

				if (networkSourceId.Length != 0)
				{
					var assetTypesList = new List<AssetType>(networkSourceId.Length);
					for (Int32 i = 0; i < networkSourceId.Length; ++i)
					{
						var netSource = utilityNetworkDefinition.GetNetworkSourceInternal(networkSourceId[i]);
						var assetGroup = netSource.GetAssetGroupInternal(assetGroupCode[i]);
						// Triples whose asset group or asset type cannot be resolved are dropped
						// silently. A NearestNeighbor is built only if at least one asset type
						// survives and the attribute name resolves.
						if (assetGroup != null)
						{
							var assetType = assetGroup.GetAssetTypeInternal(assetTypeCode[i]);
							if (assetType != null)
							{
								assetTypesList.Add(assetType);
							}
						}
					}

					if (assetTypesList.Count > 0)
					{
						var networkAttribute = utilityNetworkDefinition.GetNetworkAttributeInternal(networkAttributeName, true);

						if (networkAttribute != null)
						{
							nearestNeighbor = new NearestNeighbor(networkAttribute, maxAssetsToFetch, assetTypesList);
						}
					}
				}
			}
			else if (assetTypeStr != null && assetTypeStr.Length != 0)
			{
				var networkAttribute = utilityNetworkDefinition.GetNetworkAttributeInternal(networkAttributeName, true);
				if (networkAttribute != null)
				{
					nearestNeighbor = new NearestNeighbor(networkAttribute, maxAssetsToFetch, assetTypeStr.ToList());
				}
			}

			filter.NearestNeighbor = nearestNeighbor;
		}

		private static void FetchAndSetFunctions(IntPtr traceConfigurationHandle, UtilityNetworkDefinition utilityNetworkDefinition, TraceConfiguration configuration, Tier tier)
		{
			TraceFunctionType[] functionType;
			String[] attribute;
			IntPtr[] conditionsPointer;
			String[] persistedFieldName;

			// conditionsPointer holds native handles, one per function, and each handle has its
			// own condition table. The finally block below releases them.
			Interop.UtilityNetworkTracer.UtilityNetworkTracer_GetFunctions(traceConfigurationHandle, out functionType, out attribute, out conditionsPointer, out persistedFieldName);
			// The try covers the early return and any exception from resolving or building
			// functions, so the handles are always released.
			try
			{
				if (functionType == null || attribute == null || conditionsPointer == null ||
					functionType.Length != attribute.Length || attribute.Length != conditionsPointer.Length)
				{
					configuration.Functions = new List<Function>(0).AsReadOnly();
					return;
				}

				// The persisted summary field is looked up in the definition of the tier's subnet
				// line network source. When that source or its definition is missing, every
				// function gets a null field.
				var netSource = UtilityNetworkUtil.GetSubnetLineNetworkSource(tier);
				var definition = netSource != null ? utilityNetworkDefinition.GetDefinitionCorrespondingTo(netSource) : null;
				var functions = new List<Function>(attribute.Length);
				for (Int32 i = 0; i < attribute.Length; ++i)
				{
					var networkAttribute = utilityNetworkDefinition.GetNetworkAttributeInternal(attribute[i], true);

					if (networkAttribute != null)
					{
						String[] name;
						ConditionType[] _;
						Operator[] __;
						Boolean[] ___;
						Object[] ____;
						Boolean[] _____;
						// Reads this function's condition rows from its own handle and folds them
						// with the same And/Or builder used for barriers.
						Interop.UtilityNetworkTracer.UtilityNetworkTracer_GetConditions(conditionsPointer[i], out name, out _, out __, out ___, out ____, out _____);

						var conditionalExpression = CreateConditionalExpressions(name, _, __, ___, ____, _____, utilityNetworkDefinition);
						var field = definition != null ? definition.GetField(persistedFieldName[i]) : null;
						functions.Add(CreateFunction(functionType[i], networkAttribute, conditionalExpression, field));
					}
				}
				configuration.Functions = functions.AsReadOnly();
			}
			finally
			{
				if (conditionsPointer != null)
				{
					// Each non-zero handle is decremented exactly once, including handles whose
					// function was skipped because its attribute did not resolve.
					for (var i = 0; i < conditionsPointer.Length; ++i)
					{
						if (conditionsPointer[i] != IntPtr.Zero)
						{
							Interop.DecrementReference(conditionsPointer[i]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Maps the six supported TraceFunctionType values to their function classes, and any other
		/// value throws. The persisted field is attached even when it is null. Barrier callers omit
		/// both optional arguments, so their functions get no condition and no field.
		/// </summary>
		private static Function CreateFunction(TraceFunctionType functionType, NetworkAttribute networkAttribute, Condition condition = null, Field persistedField = null)
		{
			Function function = null;
			if (functionType == TraceFunctionType.Average)
			{
				function = new Average(networkAttribute, condition);
			}
			else if (functionType == TraceFunctionType.Count)
			{
				function = new Count(networkAttribute, condition);
			}
			else if (functionType == TraceFunctionType.Max)
			{
				function = new Max(networkAttribute, condition);
			}
			else if (functionType == TraceFunctionType.Min)
			{
				function = new Min(networkAttribute, condition);
			}
			else if (functionType == TraceFunctionType.Subtract)
			{
				function = new Subtract(networkAttribute, condition);
			}
			else if (functionType == TraceFunctionType.Add)
			{
				function = new Add(networkAttribute, condition);
			}

			if (function == null)
			{
				throw new InvalidOperationException("Unknown function type: " + functionType.ToString());
			}

			function.SetPersistedFieldForSummary(persistedField);
			return function;
		}

		private static void FetchAndSetOutputCriteria(IntPtr traceConfigurationHandle, UtilityNetworkDefinition utilityNetworkDefinition, TraceConfiguration configuration)
		{
			// Output conditions and output asset types are independent native reads. Both write to
			// the configuration's output properties.
			FetchAndSetOutputConditions(traceConfigurationHandle, utilityNetworkDefinition, configuration);
			FetchAndSetOutputAssetTypes(traceConfigurationHandle, utilityNetworkDefinition, configuration);
		}

		private static void FetchAndSetOutputConditions(IntPtr traceConfigurationHandle, UtilityNetworkDefinition utilityNetworkDefinition, TraceConfiguration configuration)
		{
			String[] name;
			ConditionType[] _;
			Operator[] __;
			Boolean[] ___;
			Object[] ____;
			Boolean[] _____;
			Interop.UtilityNetworkTracer.UtilityNetworkTracer_GetOutputConditions(traceConfigurationHandle, out name, out _, out __, out ___, out ____, out _____);
			// A null result from the builder leaves OutputCondition null, which means no output
			// condition.
			configuration.OutputCondition = CreateConditionalExpressions(name, _, __, ___, ____, _____, utilityNetworkDefinition);
		}

		private static void FetchAndSetOutputAssetTypes(IntPtr traceConfigurationHandle, UtilityNetworkDefinition utilityNetworkDefinition, TraceConfiguration configuration)
		{
			Int32[] networkSourceId, assetGroupCode, assetTypeCode;
			Interop.UtilityNetworkTracer.UtilityNetworkTracer_GetOutputAssetTypes(traceConfigurationHandle, out networkSourceId, out assetGroupCode, out assetTypeCode);
			if (networkSourceId == null || assetGroupCode == null || assetTypeCode == null ||
				networkSourceId.Length != assetGroupCode.Length || assetGroupCode.Length != assetTypeCode.Length)
			{
				configuration.OutputAssetTypes = new List<AssetType>(0).AsReadOnly();
				return;
			}

			// Unlike the nearest neighbor read, every triple is added without a resolution check.
			// The group and type objects are produced through CreateAssetGroup and CreateAssetType
			// rather than looked up.
			var assetTypes = new List<AssetType>(networkSourceId.Length);
			for (Int32 i = 0; i < networkSourceId.Length; ++i)
			{
				var networkSource = utilityNetworkDefinition.GetNetworkSourceInternal(networkSourceId[i]);
				var assetGroup = utilityNetworkDefinition.CreateAssetGroup(networkSource, assetGroupCode[i]);
				var assetType = utilityNetworkDefinition.CreateAssetType(assetGroup, assetTypeCode[i]);
				assetTypes.Add(assetType);
			}

			configuration.OutputAssetTypes = assetTypes.AsReadOnly();
		}

		private static void FetchAndSetPropagators(IntPtr traceConfigurationHandle, UtilityNetworkDefinition utilityNetworkDefinition, TraceConfiguration configuration)
		{
			String[] name;
			PropagatorFunction[] propagatorFunction;
			Operator[] op;
			Object[] value;
			String[] conditionAttributeName, conditionPersistedFieldAttribute;
			Interop.UtilityNetworkTracer.UtilityNetworkTracer_GetPropagators(traceConfigurationHandle, out name, out propagatorFunction, out op, out value, out conditionAttributeName, out conditionPersistedFieldAttribute);
			// All six columns must be present and equal in length. Otherwise Propagators becomes
			// an empty read-only list.
			if (name == null || propagatorFunction == null || op == null || value == null || conditionAttributeName == null || conditionPersistedFieldAttribute == null ||
				name.Length != propagatorFunction.Length || propagatorFunction.Length != op.Length || op.Length != value.Length || value.Length != conditionAttributeName.Length || conditionAttributeName.Length != conditionPersistedFieldAttribute.Length)
			{
				configuration.Propagators = new List<Propagator>(0).AsReadOnly();
				return;
			}

			var propagators = new List<Propagator>(name.Length);
			for (Int32 i = 0; i < name.Length; ++i)
			{
				// Propagators whose attribute name does not resolve are skipped. The condition
				// attribute is resolved separately and may itself be null.
				var networkAttribute = utilityNetworkDefinition.GetNetworkAttributeInternal(name[i], true);
				if (networkAttribute != null)
				{
					var propagatorFunctionObj = propagatorFunction[i];
					var opParsed = op[i];
					var valueObj = value[i];
					var conditionNetworkAttribute = utilityNetworkDefinition.GetNetworkAttributeInternal(conditionAttributeName[i], true);
					var conditionPersistedField = GetPersistedFieldIfExists(utilityNetworkDefinition, networkAttribute, conditionPersistedFieldAttribute[i]);
					propagators.Add(new Propagator(networkAttribute, propagatorFunctionObj, opParsed, valueObj, conditionNetworkAttribute, conditionPersistedField));
				}
			}

			configuration.Propagators = propagators.AsReadOnly();
		}

		/// <summary>
		/// Returns null for a null, empty or whitespace name. Otherwise it looks up the field in
		/// the definition of the network source behind the attribute's first assignment only. A
		/// missing assignment or definition also yields null.
		/// </summary>
		private static Field GetPersistedFieldIfExists(UtilityNetworkDefinition utilityNetworkDefinition, NetworkAttribute networkAttribute, String propagatedAttributedName)
		{
			Field field = null;
			if (!String.IsNullOrWhiteSpace(propagatedAttributedName))
			{
				var assignment = networkAttribute.Assignments.FirstOrDefault();
				if (assignment != null)
				{
					var definition = utilityNetworkDefinition.GetDefinitionCorrespondingTo(assignment.NetworkSource);
					if (definition != null)
					{
						field = definition.GetField(propagatedAttributedName);
					}
				}
			}

			return field;
		}

		private static void FetchAndSetOthers(IntPtr traceConfigurationHandle, UtilityNetworkDefinition utilityNetworkDefinition, TraceConfiguration configuration)
		{
			Boolean includeContainers, includeContent, includeStructures, includeBarriersWithResults, validateConsistency, includeIsolatedFeatures, ignoreBarriersAtStartingPoints;
			TraversabilityScope traversabilityScope, filterScope;
			String domainNetworkName, sourceTierName, targetTierName, bitsetNetworkAttributeName, shortestPathNetworkAttributeName, circuitName;
			Boolean allowIndeterminateFlow, includeUpToFirstSpatialContainer, validateLocatability, useDigitizedDirection;
			Int32 numPaths, maxHops;
			Boolean inferConnectivity, synthesizeGeometries;
			// A single native call returns every scalar setting through out parameters, and they
			// are copied one by one below. Names are resolved to definition objects, and enum and
			// numeric values are copied as given.
			Interop.UtilityNetworkTracer.UtilityNetworkTracer_GetOthers(traceConfigurationHandle, out includeContainers, out includeContent, out includeStructures, out includeBarriersWithResults, out traversabilityScope, out filterScope, out domainNetworkName, out sourceTierName, out targetTierName, out bitsetNetworkAttributeName, out shortestPathNetworkAttributeName, out validateConsistency, out includeIsolatedFeatures, out ignoreBarriersAtStartingPoints, out allowIndeterminateFlow, out includeUpToFirstSpatialContainer, out validateLocatability, out useDigitizedDirection, out numPaths, out maxHops, out inferConnectivity, out synthesizeGeometries, out circuitName);

			configuration.IncludeContainers = includeContainers;
			configuration.IncludeContent = includeContent;
			configuration.IncludeStructures = includeStructures;
			configuration.IncludeBarriersWithResults = includeBarriersWithResults;
			configuration.IncludeIsolatedFeatures = includeIsolatedFeatures;
			configuration.IgnoreBarriersAtStartingPoints = ignoreBarriersAtStartingPoints;
			configuration.ValidateConsistency = validateConsistency;
			// Domain network, tiers and the bitset and shortest path attributes are resolved by
			// name through the definition. What comes back for an empty or unknown name depends on
			// those lookups.
			configuration.DomainNetwork = utilityNetworkDefinition.GetDomainNetworkInternal(domainNetworkName);
			configuration.SourceTier = utilityNetworkDefinition.GetTier(sourceTierName);
			configuration.TargetTier = utilityNetworkDefinition.GetTier(targetTierName);
			configuration.Filter.BitsetNetworkAttribute = utilityNetworkDefinition.GetNetworkAttributeInternal(bitsetNetworkAttributeName, true);
			configuration.ShortestPathNetworkAttribute = utilityNetworkDefinition.GetNetworkAttributeInternal(shortestPathNetworkAttributeName, true);
			configuration.Traversability.Scope = traversabilityScope;
			configuration.Filter.Scope = filterScope;
			configuration.AllowIndeterminateFlow = allowIndeterminateFlow;
			configuration.IncludeUpToFirstSpatialContainer = includeUpToFirstSpatialContainer;
			configuration.ValidateLocatability = validateLocatability;
			configuration.UseDigitizedDirection = useDigitizedDirection;
			configuration.NumPaths = numPaths;
			configuration.MaxHops = maxHops;
			configuration.InferConnectivity = inferConnectivity;
			configuration.SynthesizeGeometries = synthesizeGeometries;
			// A null circuit name from the native side is stored as an empty string, so
			// CircuitName is never left null by this method.
			configuration.CircuitName = circuitName ?? String.Empty;
		}

		#endregion
	}

	/// <summary>
	/// Marker attribute that may only be placed on classes. IsEsriProvided checks for it, and
	/// ToString returns its fixed name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	internal sealed class EsriProvidedAttribute : Attribute
	{
		public override String ToString()
		{
			return "EsriProvided";
		}
	}
#pragma warning restore CS1591
}
