using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// Represents combine policy for <see cref="Circuit"/>.
	/// </summary>
	/// <since>1.7</since>
	public sealed class CombinePolicy
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CombinePolicy"/> class.
		/// </summary>
		///
		/// <param name="networkSource">Network Source for <see cref="CombinePolicy"/>.</param>
		/// <param name="fieldName">Field name for <see cref="CombinePolicy"/>.</param>
		/// <param name="policy">Policy for the properties <see cref="CombinePolicy"/>.</param>
		///
		/// <since>1.7</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal CombinePolicy(NetworkSource networkSource, string fieldName, CombinePolicyType policy)
		{
			// Each policy pairs one network source and field with one combine rule.
			NetworkSource = networkSource;
			FieldName = fieldName;
			// The values cannot change after construction.
			Policy = policy;
		}

		/// <summary>
		/// Gets the Network Source for this object.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="NetworkSource"/> and <see cref="CombinePolicy"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public NetworkSource NetworkSource { get; }

		/// <summary>
		/// Gets the field name for this object.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="CombinePolicy"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public string FieldName { get; }

		/// <summary>
		/// Gets the policy for this object.
		/// </summary>
		///
		/// <remarks> For more information, see <see cref="CombinePolicy"/>.</remarks>
		/// <exception cref="System.Exception">System.Exception</exception>
		///
		/// <since>1.7</since>
		public CombinePolicyType Policy { get; }
	}
}
