namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// Define attribute values of a certain LAS point classification.
	/// See <see href="https://download.osgeo.org/liblas/ASPRS_LAS_Point_Data_Format_v13.pdf">ASPRS - Data Format Standard for LIDAR Data Exchange</see>
	/// for more information about the LAS file classification.
	/// </summary>
	public class LasPointClassificationDescription
	{
		/// <inheritdoc/>
		public LasPointClassificationDescription()
		{ }

		/// <summary>
		/// The LAS point classification code.
		/// Valid values are 0 - 31 (0 - 255 for LAS 1.4 point record formats 6 to 10) where ASPRS defines the following values :
		/// <list type="table">
		/// <item> 0 </item><item> Processed, but unclassified </item>
		/// </list>
		/// The following ASPRS definitions are now deprecated and should be replace with the respective class flags:
		/// <list type="table">
		/// <item> 1 </item><item> Withheld flag</item>
		/// <item> 2 </item><item> Synthetic flag </item>
		/// <item> 8, 12 </item><item> Overlap flag </item>
		/// <item> 11 </item><item> Key Flag </item>
		/// </list>
		/// Note that if this value is set, only the class code is evaluated when searching for selected points.
		/// Other properties like the <see cref="OverlapPoints"/>, <see cref="WithheldPoints"/>, <see cref="SyntheticPoints"/>, or <see cref="KeyPoints"/> are ignored.
		/// </summary>
		public int ClassCode { get; set; } = -1;

		/// <summary>
		/// Change the edit state of the overlap flag.
		/// </summary>
		public LasClassFlagEditType OverlapPoints { get; set; } = LasClassFlagEditType.NoChange;

		/// <summary>
		/// Change the edit state of the withheld flag.
		/// </summary>
		public LasClassFlagEditType WithheldPoints { get; set; } = LasClassFlagEditType.NoChange;

		/// <summary>
		/// Change the edit state of the synthetic flag.
		/// </summary>
		public LasClassFlagEditType SyntheticPoints { get; set; } = LasClassFlagEditType.NoChange;

		/// <summary>
		/// Change the edit state of the key flag.
		/// </summary>
		public LasClassFlagEditType KeyPoints { get; set; } = LasClassFlagEditType.NoChange;

		/// <summary>
		/// Validate object.
		/// </summary>
		/// <returns><c>true</c> if edits on classification properties are possible.</returns>
		internal bool IsValid()
		{
			// -1 is the initial value and means no class code is set. Values below -1 or above 255
			// make the object invalid. LAS 1.4 point record formats 6 to 10 take codes up to 255,
			// older formats up to 31.
			if (ClassCode < -1 || ClassCode > 255)
				return false;
			return true;
		}

		/// <summary>
		/// Check if any edit needs to be made.
		/// </summary>
		/// <returns><c>true</c> if <see cref="ClassCode"/> is set or any flag property differs from <see cref="LasClassFlagEditType.NoChange"/>.</returns>
		internal bool HasEditToPerform()
		{
			// Any code of 0 or more counts as an edit on its own, even when every flag is
			// NoChange. 0 is a real class code here, not "unset".
			if (ClassCode >= 0)
				return true;
			// With ClassCode left at -1, an edit exists only if at least one flag requests a
			// change.
			if (OverlapPoints != LasClassFlagEditType.NoChange ||
				WithheldPoints != LasClassFlagEditType.NoChange ||
				SyntheticPoints != LasClassFlagEditType.NoChange ||
				KeyPoints != LasClassFlagEditType.NoChange)
				return true;
			// A default-constructed description reaches here, so it reports no edit to perform.
			return false;
		}
	}
}
