namespace ArcGIS.Desktop.NationalImagery
{
	/// <summary>
	/// Instance of this class represents a single valid pair of ModelState and its correspondent
	/// data layer path
	/// </summary>
	class modelIsdPair
	{
		/// <summary>
		/// ModelState and LayerURI together make up one pair.
		/// </summary>
		public string ModelState { get; set; }

		public string LayerURI { get; set; }
	}
}
