/*
 * Pairs a property definition with the field name assigned to it and flattens arrays of such pairs
 * into a delimited string or a list of names. Both static helpers skip entries whose name is null,
 * empty or whitespace.
 */
using System.Linq;
using System.Text;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public abstract class DirectionsPropertyAssignmentBase<T>
		where T : DirectionsPropertyDefinitionBase
	{
		#region Constructor & Static [protected]

		protected DirectionsPropertyAssignmentBase(T propertyDefinition, string assignmentName)
		{
			this.PropertyDefinition = propertyDefinition;
			AssignmentName = assignmentName;
		}

		#endregion Constructor & Static [protected]

		#region Properties [public]

		public T PropertyDefinition { get; }

		public string AssignmentName { get; set; }

		public bool HasAssignment => !string.IsNullOrWhiteSpace(AssignmentName);

		#endregion Properties [public]

		#region Methods [internal, public, static]

		/// <summary>
		/// Each assigned entry appends its key, a U+0010 separator, its name and another separator.
		/// Two entries therefore give "K1 sep A1 sep K2 sep A2 sep", with a trailing separator. A
		/// null or empty array gives an empty string.
		/// </summary>
		internal static string Encode(
			DirectionsPropertyAssignmentBase<T>[] assignments)
		{
			if (assignments == null || !assignments.Any())
				return string.Empty;

			StringBuilder sb = new();
			foreach (DirectionsPropertyAssignmentBase<T> dpaItem in assignments)
				if (dpaItem.HasAssignment)
					sb.Append($@"{dpaItem.PropertyDefinition.KeyName}{'\u0010'}{dpaItem.AssignmentName}{'\u0010'}");

			return sb.ToString();
		}

		/// <summary>
		/// Names are kept in input order; a null or empty array gives an empty array.
		/// </summary>
		internal static string[] AssignmentNames(DirectionsPropertyAssignmentBase<T>[] assignments)
		{
			if (assignments == null || !assignments.Any())
				return new string[0];

			System.Collections.Generic.List<string> alAssignmentNames = new();
			foreach (DirectionsPropertyAssignmentBase<T> dpaItem in assignments)
				if (dpaItem.HasAssignment)
					alAssignmentNames.Add(dpaItem.AssignmentName);

			return alAssignmentNames.ToArray();
		}

		#endregion Methods [internal, public, static]
	}
}
