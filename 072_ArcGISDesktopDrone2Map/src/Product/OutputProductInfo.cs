/*
 * Serializable record of an output's type and data type, written under the keys "type" and
 * "dType". The full output object is created from Type on first access and is excluded from JSON.
 */
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
	internal class OutputProductInfo
	{
		private IProjectOutput _outputReference;

		[JsonProperty(PropertyName = "dType")]
		internal ProjectProductDataTypeEnum DataType;

		[JsonProperty(PropertyName = "type")]
		internal ProjectProductTypeEnum Type;

		internal OutputProductInfo(IProjectOutput output)
		{
			Type = output.Type;
			DataType = output.DataType;
		}

		internal OutputProductInfo()
		{
		}

		[JsonIgnore]
		internal IProjectOutput ReferenceOutput
			=> _outputReference ??= Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(Type);

		/// <summary>
		/// When no reference output can be created, HasFlag returns false and ToString returns an
		/// empty label.
		/// </summary>
		internal bool HasFlag(ProjectOutputFlags flag) => ReferenceOutput?.HasFlag(flag) ?? false;

		public override string ToString() => ReferenceOutput?.Label ?? string.Empty;
	}
}
