namespace ArcGIS.Desktop.Workflow.Client.Models
{
	/// <summary>
	/// Stores one key value pair, which is 'a' in '{} x {}' of the extended properties table.
	/// </summary>
	public class JobProperty
	{
		/// <summary>
		/// Name of the property.
		/// </summary>
		public string PropertyName { get; set; }

		/// <summary>
		/// Value of the property (string format).
		/// </summary>
		public string Value { get; set; }

		internal string PropertyAlias { get; set; }

		internal bool IsInSearch { get; set; }

		internal bool IsVisibleFromTemplate { get; set; }

		internal bool IsVisible { get; set; }

		internal bool CanAssignToSelf { get; set; }

		internal bool IsDomainValue { get; set; }

		internal string CodedValue { get; set; }

		/// <summary>
		/// Parameterless constructor for object-initialiser use inside the assembly. IsVisible
		/// keeps its default of false.
		/// </summary>
		internal JobProperty()
		{

		}

		/// <summary>
		/// The defaults make a property searchable and visible from the template, not a domain
		/// value, with an empty coded value. IsVisible is not set here and stays false.
		/// </summary>
		internal JobProperty(string propertyName, string propertyAlias, string value, bool isInSearch = true,
			bool isVisibleFromTemplate = true, bool canAssignToSelf = false, bool isDomainValue = false, string codedValue = "")
		{
			PropertyName = propertyName;
			PropertyAlias = propertyAlias;
			Value = value;
			IsVisibleFromTemplate = isVisibleFromTemplate;
			IsInSearch = isInSearch;
			CanAssignToSelf = canAssignToSelf;
			IsDomainValue = isDomainValue;
			CodedValue = codedValue;
		}
	}
}
