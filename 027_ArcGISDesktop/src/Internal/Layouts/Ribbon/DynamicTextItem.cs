using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Dialogs;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class DynamicTextItem : GalleryItem
	{
		/// <summary>
		/// Create a gallery item representing a dynamic text token with prompts and options
		/// </summary>
		/// <param name="group">the group to which we belong</param>
		/// <param name="title">the title of the token (as shown in the gallery)</param>
		/// <param name="tooltip">the tooltip (shown when hovering over the gallery item)</param>
		/// <param name="token">the dynamic text token to be inserted</param>
		/// <param name="prefix">the value of prefix text box field</param>
		/// <param name="suffix">the value of suffix text box field</param>
		/// <param name="hasColumns">True if items in table</param>
		public DynamicTextItem(string group, string title, string tooltip, string token, string prefix = null, string suffix = null, bool hasColumns = false)
			: base(default(string), default(string), tooltip, group)
		{
			Title = title;
			Token = token;
			HasColumns = hasColumns;
			Prefix = prefix;
			Suffix = suffix;
			ElementType = hasColumns ? ServiceContracts.LayoutElementType.TableDynamicText : ServiceContracts.LayoutElementType.DynamicText;

			// If Token is null/empty then this item is a special case - show the tooltip in the text box
			if (string.IsNullOrEmpty(Token))
				Text = tooltip;
		}

		/// <summary>
		/// the title of the token (as shown in the gallery)
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// the dynamic text token to be inserted
		/// </summary>
		internal string Token { get; set; }

		/// <summary>
		/// Is this item a table element rather than a layout element
		/// </summary>
		internal bool HasColumns { get; set; }

		internal string Prefix { get; set; }

		internal string Suffix { get; set; }

		internal string CustomData { get; set; }

		/// <summary>
		/// the layout element type
		/// </summary>
		internal ServiceContracts.LayoutElementType ElementType { get; set; }

		/// <summary>
		/// Items with no token only show their tooltip text and insert nothing.
		/// </summary>
		internal bool IsReadOnly => string.IsNullOrEmpty(Token);

		public override string ToString()
		{
			return Title;
		}

		/// <summary>
		/// Get the token for this gallery entry - in some cases will prompt for extra information
		/// </summary>
		public async Task<string> GetTokenAsync(bool queryUser = false)
		{
			// Page attributes for a spatial map series use a field of the series index layer; the
			// token is a format string that takes that field name.
			if (Title == Resources.PageAttribute && MapSeries.IsDefined(MapSeriesType.SpatialSeries))
			{
				var layout = LayoutsModule.ActiveLayoutView?.Layout;

				if (layout != null)
				{
					if (layout.MapSeries is SpatialMapSeries spatialMapSeries)
					{
						var mf = layout.FindElement(spatialMapSeries.MapFrame?.Name) as MapFrame;

						if (mf?.FindLayer((spatialMapSeries.CIMMapSeries as ArcGIS.Core.CIM.CIMSpatialMapSeries).IndexLayerURI) is BasicFeatureLayer bfl)
						{
							if (queryUser)
							{
								FieldsPickerProperties properties = new FieldsPickerProperties(bfl) { ShowNone = false };
								FieldsPickerDialogViewModel dlg = new FieldsPickerDialogViewModel(Resources.InsertDynamicText, Resources.MapSeriesField, properties);

								DialogManager.ShowDialog(dlg);
								if (dlg.DialogResult == true)
									return string.Format(Token, dlg.Properties.SelectedFieldName);

								// A cancelled field pick gives an empty token, which means nothing
								// is inserted.
								return string.Empty;
							}
						}
					}

					// Without a query, or when the index layer is not found, the raw token is
					// returned and the later group handling is skipped.
					return Token;
				}
			}

			// These dialogs build the whole token themselves, so their result is returned as is.
			if (queryUser)
			{
				if (Group == Resources.GroupProject)
				{
					if (Title == Resources.Metadata)
						return MetadataTextDialog.ShowProject();

					if (Title == Resources.Portal)
						return PortalTextDialog.Show();
				}
				else if (Group == Resources.GroupLayout)
				{
					if (Title == Resources.Metadata)
						return MetadataTextDialog.ShowLayout();

					if (Title == Resources.LayoutPageSize)
						return LayoutPagSizeTextDialog.Show();
				}
				else if (Group == Resources.GroupMapFrame)
				{
					if (Title == Resources.Metadata)
						return MetadataTextDialog.ShowMap();

					if (Title == Resources.MapMemberMetadata)
						return MetadataTextDialog.ShowMapMember();

					if (Title == Resources.Camera)
						return CameraTextDialog.Show();

					if (Title == Resources.SpatialReference)
						return SpatialReferenceTextDialog.Show();
				}
			}

			if (Group == Resources.GroupTable || Group == Resources.GroupTableStats)
			{
				TableTextDefaults props = await TableTextDialogViewModel.GetDefaultsAsync(
					LayoutsModule.ActiveLayoutView?.DefaultMapFrame?.Map, null, CustomData);

				TableTextDialogViewModel dlg = new TableTextDialogViewModel(props, CustomData);

				// With no map member to read from, the user is told to add data and no token is
				// made.
				if (props.mapMember == null)
				{
					DialogManager.ShowDialog(new TextDialogViewModel(dlg.Title, dlg.Caption, Resources.TableTextAddData));
					dlg.Dispose();
					return string.Empty;
				}

				// The dialog model is disposed once the dialog closes; a cancelled dialog falls
				// through to the raw token.
				DialogManager.ShowDialog(dlg, null, (s, args) => { dlg.Dispose(); });

				if (dlg.DialogResult == true)
					return dlg.Token;
			}
			else if (Group == Resources.GroupLayout)
			{
				// We might need to substitute the layout name token
				if (LayoutsModule.ActiveLayoutView?.Layout != null)
					return string.Format(Token, LayoutsModule.ActiveLayoutView.Layout.Name);
			}
			else if (Group == Resources.GroupMapFrame || Group == Resources.GroupMapFrameTime || Group == Resources.GroupMapFrameCoord || Group == Resources.GroupMapFrameNorth)
			{
				// We might need to substitute the data frame name token
				if (LayoutsModule.ActiveLayoutView?.DefaultMapFrame != null)
					return string.Format(Token, LayoutsModule.ActiveLayoutView.DefaultMapFrame.Name);
			}

			return Token;
		}
	}
}
