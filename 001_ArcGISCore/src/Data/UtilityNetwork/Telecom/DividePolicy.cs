using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// Represents a <see cref="Subcircuit"/>'s divide policy for an individual property.
	/// </summary>
	///
	/// <since>1.7</since>
	public sealed class DividePolicy
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DividePolicy"/> class.
		/// </summary>
		///
		/// <param name="networkSource">Network Source for <see cref="DividePolicy"/>.</param>
		/// <param name="fieldName">Field name for <see cref="DividePolicy"/>.</param>
		/// <param name="policy">Policy for the properties <see cref="DividePolicy"/>.</param>
		///
		/// <since>1.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DividePolicy(NetworkSource networkSource, string fieldName, DividePolicyType policy)
		{
			// Each policy pairs one network source and field with one divide rule.
			NetworkSource = networkSource;
			FieldName = fieldName;
			// The values cannot change after construction.
			Policy = policy;
		}

		/// <summary>
		/// Gets the Network Source for this object.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="NetworkSource"/> and <see cref="DividePolicy"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public NetworkSource NetworkSource { get; }

		/// <summary>
		/// Gets the field name for this object.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="DividePolicy"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public string FieldName { get; }

		/// <summary>
		/// Gets the policy for this object.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="DividePolicy"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public DividePolicyType Policy { get; }
	}
}
