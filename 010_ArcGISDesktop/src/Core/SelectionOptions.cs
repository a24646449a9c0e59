using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using static ArcGIS.Desktop.Internal.Core.SettingsHelper;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Methods related to the ArcGIS Pro Selection settings that are found in the Mapping options
	/// </summary>
	public class SelectionOptions
	{
		/// <summary>
		/// Created only within this assembly.
		/// </summary>
		internal SelectionOptions() { }


		/// <summary>
		/// Gets (get only) the default selection color. 
		/// </summary>
		public CIMColor DefaultSelectionColor
		{
			get { return MappingSettings.DefaultSelectionColor; }
		}

		/// <summary>
		/// Gets (get only) the selection color. 
		/// </summary>
		public CIMColor SelectionColor
		{
			get { return MappingSettings.SelectionColor; }
		}

		/// <summary>
		/// Sets the selection color.
		///</summary> 
		///<param name="color">Color to be used as selection color.</param>
		public void SetSelectionColor(CIMColor color)
		{
			// Every setter in this class checks the calling thread first and throws on the wrong
			// one, before any setting changes.
			Interop.ThrowOnWrongThread();

			// The color is passed through unchecked; any handling of null is left to the settings
			// layer.
			MappingSettings.SetSelectionColor(color);
		}

		/// <summary>
		/// Gets (get only) the default selection fill color. 
		/// </summary>
		public CIMColor DefaultSelectionFillColor
		{
			get { return MappingSettings.DefaultSelectionFillColor; }
		}

		/// <summary>
		/// Gets (get only) the selection fill color. 
		/// </summary>
		public CIMColor SelectionFillColor
		{
			get { return MappingSettings.SelectionFillColor; }
		}

		/// <summary>
		/// Sets the selection fill color.
		///</summary> 
		///<param name="color">Color to be used as selection fill color.</param>
		public void SetSelectionFillColor(CIMColor color)
		{
			Interop.ThrowOnWrongThread();

			MappingSettings.SetSelectionFillColor(color);
		}

		/// <summary>
		/// Gets (get only) if the selection fill color is hatched. 
		/// </summary>
		public bool IsSelectionFillHatched
		{
			get { return MappingSettings.IsSelectionFillHatched; }
		}

		/// <summary>
		/// Sets the selection fill color to hatched.
		///</summary> 
		///<param name="isHhatched">If selection fill color is to be hatched or not.</param>
		public void SetSelectionFillIsHatched(bool isHhatched)
		{
			// The parameter name is kept as declared; it is part of the public signature.
			Interop.ThrowOnWrongThread();

			MappingSettings.SetSelectionFillIsHatched(isHhatched);
		}

		/// <summary>
		/// Gets (get only) whether the selection is saved when closing and re-opening the layer.. 
		/// </summary>
		public bool SaveSelection
		{
			get { return MappingSettings.SaveSelection; }
		}

		/// <summary>
		/// Sets whether the selection is saved when closing and re-opening the layer. 
		///</summary> 
		///<param name="saveSelection">If selection is to be saved when re-opening the layer.</param>
		public void SetSaveSelection(bool saveSelection)
		{
			Interop.ThrowOnWrongThread();

			MappingSettings.SetSaveSelection(saveSelection);
		}

		/// <summary>
		/// Gets (get only) whether the selection are drawn or not when selecting features in the map. If true, this is the equivalent of setting Selection Color to Clear. 
		/// </summary>
		public bool ShowSelectionGraphic
		{
			// True here corresponds to a clear selection color, so it interacts with
			// SelectionColor.
			get { return MappingSettings.ShowSelectionGraphic; }
		}

		/// <summary>
		/// Sets whether the selection are drawn or not when selecting features in the map. If true, this is the equivalent of setting Selection Color to Clear. 
		///</summary> 
		///<param name="showSelectionGraphic">If selection is to be drawn on the map.</param>
		public void SetShowSelectionGraphic(bool showSelectionGraphic)
		{
			Interop.ThrowOnWrongThread();

			MappingSettings.SetShowSelectionGraphic(showSelectionGraphic);
		}

		/// <summary>
		/// Gets (get only) whether to show the count of selected features.
		/// </summary>
		public bool ShowSelectionChip
		{
			get { return MappingSettings.ShowSelectionChip; }
		}

		/// <summary>
		/// Sets whether to show the count of selected features. 
		///</summary> 
		///<param name="showSelectionChip">If the count of selected features is to be shown or not.</param>
		public void SetShowSelectionChip(bool showSelectionChip)
		{
			Interop.ThrowOnWrongThread();

			MappingSettings.SetShowSelectionChip(showSelectionChip);
		}

		/// <summary>
		/// Gets (get only) whether the feature should stay selected when turning the visibility off on
		/// a layer or when zoomed/panned out of scale of the layer visibility range.
		/// </summary>
		public bool KeepInvisibleFeaturesSelected
		{
			get { return MappingSettings.KeepInvisibleFeaturesSelected; }
		}

		/// <summary>
		/// Sets whether the feature should stay selected when turning the visibility off on
		/// a layer or when zoomed/panned out of scale of the layer visibility range.
		///</summary> 
		///<param name="keepInvisibleFeaturesSelected">If the feature should stay selected when turning the visibility off.</param>
		public void SetKeepInvisibleFeaturesSelected(bool keepInvisibleFeaturesSelected)
		{
			Interop.ThrowOnWrongThread();

			MappingSettings.SetKeepInvisibleFeaturesSelected(keepInvisibleFeaturesSelected);
		}


		/// <summary>
		/// Gets (get only) whether click tolerance is used to select features in the map. 
		/// </summary>
		public bool EnableClickTolerance
		{
			get { return MappingSettings.EnableClickTolerance; }
		}

		/// <summary>
		/// Sets whether to use click tolerance to select features in the map. 
		///</summary> 
		///<param name="enable">If to enbale click tolerance.</param>
		public void SetEnableClickTolerance(bool enable)
		{
			Interop.ThrowOnWrongThread();

			MappingSettings.SetEnableClickTolerance(enable);
		}

		/// <summary>
		/// Gets (get only) the default click tolerance used to select features in the map. 
		/// </summary>
		public int DefaultSelectionTolerance
		{
			get { return MappingSettings.DefaultSelectionTolerance; }
		}

		/// <summary>
		/// Gets (get only) the click tolerance used to select features in the map. 
		/// </summary>
		public int SelectionTolerance
		{
			get { return MappingSettings.SelectionTolerance; }
		}

		/// <summary>
		/// Sets the click tolerance (in pixels) to use when selecting features in the map. 
		///</summary> 
		///<param name="tolerance">Click Tolerance to use when selecting features in the map.</param>
		public void SetSelectionTolerance(int tolerance)
		{
			// Tolerance is in pixels and is passed through with no range check here.
			Interop.ThrowOnWrongThread();

			MappingSettings.SetSelectionTolerance(tolerance);
		}
	}
}
