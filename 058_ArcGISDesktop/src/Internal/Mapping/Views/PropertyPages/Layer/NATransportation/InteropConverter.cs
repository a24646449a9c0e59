/*
 * Copies network travel mode data from interop objects into plain data classes for the
 * transportation property page. The travel mode overload converts its parameter values, and the
 * attribute overload converts its parameters, through the matching overloads that Select(Convert)
 * picks by element type. Every overload accepts a null interop object and then falls back to empty
 * strings, empty arrays, zero-valued enums or fixed defaults.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using System;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer.NATransportation
{
	internal static class InteropConverter
	{
		internal static NetworkTravelModeParameterValue Convert(INetworkTravelModeParameterValueInterop interop)
		{
			NetworkTravelModeParameterValue parameterValue = new NetworkTravelModeParameterValue();
			parameterValue.AttributeName = interop?.GetAttributeName() ?? string.Empty;
			parameterValue.ParameterName = interop?.GetParameterName() ?? string.Empty;
			parameterValue.Value = interop?.GetValue();
			return parameterValue;
		}

		internal static NetworkAttributeParameter Convert(INetworkAttributeParameterInterop interop)
		{
			NetworkAttributeParameter parameter = new NetworkAttributeParameter();
			parameter.Name = interop?.GetName() ?? string.Empty;
			parameter.ParameterUsageType = (esriNetworkAttributeParameterUsageType)(interop?.GetUsageType() ?? 0);
			parameter.VarType = interop?.GetVarType() ?? 5;
			parameter.DefaultValue = interop?.GetDefaultValue();
			// Value and DefaultValue both read GetDefaultValue, so a new parameter starts out at
			// its default value.
			parameter.Value = interop?.GetDefaultValue();

			return parameter;
		}

		internal static NetworkAttribute Convert(INetworkAttributeInterop interop)
		{
			var attributeParametersInterop = interop?.GetParameters();
			// Select(Convert) resolves to the parameter overload above. A null parameter list
			// gives an empty array, not null.
			var attributeParameters = attributeParametersInterop?.Select(Convert)?.ToArray() ?? new NetworkAttributeParameter[0];

			NetworkAttribute attribute = new NetworkAttribute();
			attribute.Name = interop?.GetName() ?? string.Empty;
			attribute.UsageType = (esriNetworkAttributeUsageType)(interop?.GetUsageType() ?? 0);
			attribute.Units = (esriNetworkAttributeUnits2)(interop?.GetUnits() ?? 0);
			attribute.AttributeParameters = attributeParameters;

			// fill in max
			attribute.ID = -1;
			// These fields are set to fixed values rather than read from the interop object, so ID
			// is always -1 and DataType is always double.
			attribute.UseByDefault = false;
			attribute.DataType = esriNetworkAttributeDataType.esriNADTDouble;
			attribute.TimeAware = false;
			attribute.UserData = null;

			return attribute;
		}

		internal static NetworkTravelMode Convert(INetworkTravelModeInterop interop)
		{
			string[] restrictionAttributeNames = interop?.GetRestrictionAttributeNames()?.ToArray() ?? new string[0];
			var parameterValuesInterop = interop?.GetParameterValues();
			var parameterValues = parameterValuesInterop?.Select(Convert)?.ToArray() ?? new NetworkTravelModeParameterValue[0];
			bool geometryPrecisionUsed = false;
			double geometryPrecision = 10;
			esriUnits geometryPrecisionUnits = esriUnits.esriMeters;
			// The locals hold defaults that apply only when interop is null and the call is
			// skipped. Otherwise the call overwrites all three out arguments.
			interop?.GetSimplificationTolerance(out geometryPrecisionUsed, out geometryPrecision, out geometryPrecisionUnits);

			NetworkTravelMode mode = new NetworkTravelMode();
			mode.Name = interop?.GetName() ?? string.Empty;
			mode.Description = interop?.GetDescription() ?? string.Empty;
			mode.Type = interop?.GetTypeKeyword() ?? string.Empty;
			mode.ImpedanceAttributeName = interop?.GetImpedanceAttributeName() ?? string.Empty;
			mode.TimeAttributeName = interop?.GetTimeAttributeName() ?? string.Empty;
			mode.DistanceAttributeName = interop?.GetDistanceAttributeName() ?? string.Empty;
			mode.RestrictionAttributeNames = restrictionAttributeNames;
			mode.AttributeParameterValues = parameterValues;
			mode.RestrictUTurns = (esriNetworkForwardStarBacktrack)(interop?.GetAllowedUTurnType() ?? 0);
			mode.UseHierarchy = interop?.GetUseHierarchy() ?? false;
			// Precision stays null unless the tolerance is reported as used, while the units are
			// copied in every case. With a null interop object this gives a null precision and
			// meters.
			mode.OutputGeometryPrecision = geometryPrecisionUsed
				? geometryPrecision
				: (double?)null;
			mode.OutputGeometryPrecisionUnits = geometryPrecisionUnits;

			return mode;
		}
	}
}
