/*
 * A ribbon gallery that lists dynamic text entries for the active layout and, on click, sets up a
 * new text element that will contain the chosen entry's text. Init builds two lists: entries that
 * Fill sends to the layout parser for a live preview, and table text entries that are only listed.
 * Init runs again when the active layout view changes or a map series is refreshed, and also runs
 * on the first drop-down open if it has never run. Each drop-down open calls Fill, which collects
 * tokens, parses them in one batch on the QueuedTask thread, writes each preview into the entry's
 * Text and then hands both lists to AddItems. OnClick builds a prefix/token/suffix string, stores
 * it as the default text for new elements and switches to a text tool.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Dialogs;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class DynamicTextGallery : Gallery
	{
		/// <summary>
		/// Entries whose tokens Fill sends to ParseDynamicTexts, so their Text becomes a resolved
		/// preview. Each Init replaces the list with a new instance.
		/// </summary>
		protected List<DynamicTextItem> _parsedDynamicTexts;
		/// <summary>
		/// Table text entries. Fill never parses these; AddItems appends them after the parsed
		/// entries. Each has an empty token argument, its title as prefix, and a statistic key in
		/// CustomData.
		/// </summary>
		protected List<DynamicTextItem> _unparsedDynamicTexts;

		/// <summary>
		/// Both subscriptions stay live until Uninitialize removes them, so the lists are rebuilt
		/// even while the drop-down is closed.
		/// </summary>
		internal DynamicTextGallery()
		{
			LayoutEvent.Subscribe(OnLayoutEvent);
			ActiveLayoutViewChangedEvent.Subscribe(OnActiveLayoutChanged);
		}

		/// <summary>
		/// Unsubscribes the two handlers added in the constructor, so later layout events no longer
		/// call Init on this gallery.
		/// </summary>
		protected override void Uninitialize()
		{
			base.Uninitialize();
			LayoutEvent.Unsubscribe(OnLayoutEvent);
			ActiveLayoutViewChangedEvent.Unsubscribe(OnActiveLayoutChanged);
		}

		/// <summary>
		/// Init runs only when the newly active view holds a layout; switching to no view keeps the
		/// previous lists. Init does not refill the gallery, so the rebuilt lists appear on the
		/// next drop-down open.
		/// </summary>
		private void OnActiveLayoutChanged(LayoutViewEventArgs args)
		{
			if (args == null || args.LayoutView == null || args.LayoutView.Layout == null)
				return;

			Init();
		}

		/// <summary>
		/// A map series refresh rebuilds the lists because the map series entries in Init depend on
		/// the MapSeries.IsDefined checks at the time of the call.
		/// </summary>
		private void OnLayoutEvent(LayoutEventArgs args)
		{
			if (args?.Hint == LayoutEventHint.MapSeriesRefreshed)
			{
				Init();
			}
		}

		/// <summary>
		/// Rebuilds both lists from nothing, so nothing from a previous call survives, including
		/// Text previews written by Fill. Many tokens keep a literal {0} placeholder that this
		/// class never fills in. The items go in fixed group order: map frame, time, coordinates,
		/// north, system, layout, map series, project.
		/// </summary>
		protected virtual void Init()
		{
			_parsedDynamicTexts = new List<DynamicTextItem>();
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrame, Resources.Camera, Resources.ShowTheMapFrameCamera, Resources.Camera, null, null, true));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrame, Resources.Credits, Resources.ShowTheMapFrameCredits, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"credits\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrame, Resources.Description, Resources.ShowTheMapFrameDescription, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"description\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrame, Resources.MapUnits, Resources.ShowTheMapFrameMapUnits, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"mapUnits\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrame, Resources.Metadata, Resources.ShowTheMapFrameMetadata, (Resources.MapMetadata), null, null, true));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrame, Resources.MapMemberMetadata, Resources.ShowTheMapMemberMetadata, (Resources.MapMemberMetadata), null, null, true));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrame, Resources.Name, Resources.ShowTheMapFrameName, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"name\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrame, Resources.MapName, Resources.ShowTheMapName, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"mapName\"/>"), null, null, false));
			// The doubled braces in {{0}} come out of string.Format as a literal {0}, so the name
			// placeholder survives while OneSep is placed into preStr. The Scale entry below uses
			// the same pattern.
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrame, Resources.ReferenceScale, Resources.ShowTheMapFrameReferenceScale, (string.Format("<dyn type=\"mapFrame\" name=\"{{0}}\" property=\"referenceScale\" preStr=\"{0}\"/>", Resources.OneSep)), null, null, false));
			// Unlike most entries, this one and the next give a prefix and a suffix. OnClick
			// therefore formats them with TitleSuffixFormat, and Fill shows them as "prefix value
			// suffix".
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrame, Resources.RelativeScale_US, Resources.ShowTheMapFrameScale, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"scale\" pageUnits=\"in\" mapUnits=\"mi\" pageValue=\"1\" decimalPlaces=\"0\"/>"), (Resources.RelativeScalePrefix_US), (Resources.RelativeScaleSuffix_US), false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrame, Resources.RelativeScale, Resources.ShowTheMapFrameScale, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"scale\" pageUnits=\"cm\" mapUnits=\"km\" pageValue=\"1\" decimalPlaces=\"0\"/>"), (Resources.RelativeScalePrefix), (Resources.RelativeScaleSuffix), false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrame, Resources.Rotation, Resources.ShowTheMapFrameRotation, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"rotation\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrame, Resources.Scale, Resources.ShowTheMapFrameScale, (string.Format("<dyn type=\"mapFrame\" name=\"{{0}}\" property=\"scale\" preStr=\"{0}\"/>", Resources.OneSep)), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrame, Resources.SpatialReference, Resources.ShowTheMapFrameSpatialReference, (Resources.SpatialReference), null, null, true));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrameTime, Resources.StartTime, Resources.ShowTheMapFrameStartTime, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"startTime\" format=\"short|short\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrameTime, Resources.EndTime, Resources.ShowTheMapFrameEndTime, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"endTime\" format=\"short|short\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrameTime, Resources.Time, Resources.ShowTheMapFrameTime, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"time\" format=\"short|short\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrameCoord, Resources.UpperLeft, Resources.ShowTheUpperLeftCornerOfTheMapFrame, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"upperLeft\" units=\"dms\" decimalPlaces=\"0\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrameCoord, Resources.UpperMiddle, Resources.ShowTheUpperMidpointOfTheMapFrame, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"upperMid\" units=\"dms\" decimalPlaces=\"0\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrameCoord, Resources.UpperRight, Resources.ShowTheUpperRightCornerOfTheMapFrame, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"upperRight\" units=\"dms\" decimalPlaces=\"0\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrameCoord, Resources.MiddleLeft, Resources.ShowTheLeftMidpointOfTheMapFrame, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"midLeft\" units=\"dms\" decimalPlaces=\"0\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrameCoord, Resources.Center, Resources.ShowTheCenterOfTheMapFrame, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"center\" units=\"dms\" decimalPlaces=\"0\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrameCoord, Resources.MiddleRight, Resources.ShowTheRightMidpointOfTheMapFrame, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"midRight\" units=\"dms\" decimalPlaces=\"0\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrameCoord, Resources.LowerLeft, Resources.ShowTheLowerLeftCornerOfTheMapFrame, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"lowerLeft\" units=\"dms\" decimalPlaces=\"0\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrameCoord, Resources.LowerMiddle, Resources.ShowTheLowerMidpointOfTheMapFrame, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"lowerMid\" units=\"dms\" decimalPlaces=\"0\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrameCoord, Resources.LowerRight, Resources.ShowTheLowerRightCornerOfTheMapFrame, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"lowerRight\" units=\"dms\" decimalPlaces=\"0\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrameNorth, Resources.TrueNorthDD, Resources.TrueNorthTip, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"trueNorth\" units=\"dd\" decimalPlaces=\"2\" showDirections=\"true\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrameNorth, Resources.MagneticNorthDD, Resources.MagneticNorthTip, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"magneticNorth\" units=\"dd\" decimalPlaces=\"2\" showDirections=\"true\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrameNorth, Resources.GridNorthDD, Resources.GridNorthTip, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"gridNorth\" units=\"dd\" decimalPlaces=\"2\" showDirections=\"true\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrameNorth, Resources.GridConvergenceDD, Resources.GridConvergenceTip, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"convergence\" units=\"dd\" decimalPlaces=\"2\" showDirections=\"true\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrameNorth, Resources.MagneticDeclinationDD, Resources.MagneticDeclinationTip, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"magneticDeclination\" units=\"dd\" decimalPlaces=\"2\" showDirections=\"true\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapFrameNorth, Resources.GMAngleDD, Resources.GMAngleTip, ("<dyn type=\"mapFrame\" name=\"{0}\" property=\"gmAngle\" units=\"dd\" decimalPlaces=\"2\" showDirections=\"true\"/>"), null, null, false));
			// Spacer joins a date token and a time token into a single entry, so the System Time
			// item inserts both as one piece of text.
			string dateTime = string.Format(Resources.Spacer, "<dyn type=\"date\" format=\"\"/>", "<dyn type=\"time\" format=\"\"/>");
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupSystem, Resources.Time, Resources.TimeTip, dateTime, null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupSystem, Resources.User, Resources.UserTip, ("<dyn type=\"user\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupLayout, Resources.DateExported, Resources.ShowTheDateTheLayoutWasExported, ("<dyn type=\"layout\" name=\"{0}\" property=\"dateExported\" format=\"short|short\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupLayout, Resources.DatePrinted, Resources.ShowTheDateTheLayoutWasPrinted, ("<dyn type=\"layout\" name=\"{0}\" property=\"datePrinted\" format=\"short|short\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupLayout, Resources.Metadata, Resources.ShowTheLayoutMetadata, (Resources.LayoutMetadata), null, null, true));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupLayout, Resources.Name, Resources.ShowTheLayoutName, ("<dyn type=\"layout\" name=\"{0}\" property=\"name\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupLayout, Resources.ServiceLayerCredits, Resources.ShowTheLayoutServiceLayerCredits, ("<dyn type=\"layout\" name=\"{0}\" property=\"serviceLayerCredits\"/>"), null, null, true));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupLayout, Resources.Title, Resources.ShowTheLayoutTitle, ("<dyn type=\"layout\" property=\"metadata\" attribute=\"title\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupLayout, Resources.LayoutPageSize, Resources.ShowTheLayoutPageSizeTitle, (Resources.LayoutPageSize), null, null, true));
			// The map series entries are added only when this call returns true. The nested checks
			// then add entries for specific series types. If both the bookmark check and the
			// thematic check hold, two Description entries with the same token are listed.
			if (MapSeries.IsDefined(MapSeriesType.NoneSeries))
			{
				_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapSeries, Resources.PageName, Resources.ShowTheMapSeriesPageName, ("<dyn type=\"page\" property=\"name\"/>"), null, null, false));
				_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapSeries, Resources.PageNumber, Resources.ShowTheMapSeriesPageNumber, ("<dyn type=\"page\" property=\"number\"/>"), null, null, false));
				// PageCountFormat wraps the page index token and the page count token, so one
				// entry shows both values.
				var pageCountText = string.Format(Resources.PageCountFormat, "<dyn type=\"page\" property=\"index\"/>", "<dyn type=\"page\" property=\"count\"/>");
				// The prefix is an empty string, not null. In OnClick, Prefix ?? Title then yields
				// "" and skips the title fallback. With a null suffix the inserted text is the
				// bare token.
				_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapSeries, Resources.PageCount, Resources.ShowTheMapSeriesPageCount, pageCountText, ""/*prefix*/, null/*suffix*/, false));
				_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapSeries, Resources.PageIndex, Resources.ShowTheMapSeriesPageIndex, ("<dyn type=\"page\" property=\"index\"/>"), null, null, false));
				if (MapSeries.IsDefined(MapSeriesType.SpatialSeries))
				{
					// The empty-string prefix again blocks the Title fallback in OnClick. The
					// field="{0}" placeholder is left unresolved here.
					_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapSeries, Resources.PageAttribute, Resources.ShowTheMapSeriesAttribute, ("<dyn type=\"page\" property=\"attribute\" field=\"{0}\"/>"), (""), null, false));
				}
				if (MapSeries.IsDefined(MapSeriesType.BookmarkSeries))
				{
					_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapSeries, Resources.Description, Resources.ShowTheBookmarkMapSeriesDescription, ("<dyn type=\"page\" property=\"description\"/>"), null, null, false));
				}
				if (MapSeries.IsDefined(MapSeriesType.ThematicSeries))
				{
					_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupMapSeries, Resources.Description, Resources.ShowTheThematicMapSeriesDescription, ("<dyn type=\"page\" property=\"description\"/>"), null, null, false));
				}
			}
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupProject, Resources.DefaultFolder, Resources.ShowTheProjectSDefaultFolder, ("<dyn type=\"project\" property=\"defaultFolder\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupProject, Resources.DefaultGeodatabase, Resources.ShowTheProjectSDefaultGeodatabase, ("<dyn type=\"project\" property=\"defaultGeodatabase\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupProject, Resources.DefaultToolbox, Resources.ShowTheProjectSDefaultToolbox, ("<dyn type=\"project\" property=\"defaultToolbox\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupProject, Resources.Folder, Resources.ShowTheFolderContainingTheProject, ("<dyn type=\"project\" property=\"folder\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupProject, Resources.Metadata, Resources.ShowTheProjectMetadata, (Resources.ProjectMetadata), null, null, true));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupProject, Resources.Name, Resources.ShowTheProjectName, ("<dyn type=\"project\" property=\"name\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupProject, Resources.Path, Resources.ShowTheProjectPath, ("<dyn type=\"project\" property=\"path\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupProject, Resources.DateSaved, Resources.ShowTheDateTheProjectWasSaved, ("<dyn type=\"project\" property=\"dateSaved\" format=\"short|short\"/>"), null, null, false));
			_parsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupProject, Resources.Portal, Resources.ShowPortalInfo, (Resources.PortalInfo), null, null, true));

			// These entries get an empty token argument and their own title as prefix. Fill skips
			// any entry whose token comes back empty, so these are never sent to the parser.
			_unparsedDynamicTexts = new List<DynamicTextItem>();

			// CustomData holds the key for the table value or statistic. The two entries in the
			// GroupTable group pass true as the last argument, while all statistics entries pass
			// false.
			_unparsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupTable, Resources.TableTextValue, Resources.TableTextValueTip, (""), Resources.TableTextValue, null, true) { CustomData = "value" });
			_unparsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupTable, Resources.TableTextDistinctValues, Resources.TableTextDistinctValuesTip, (""), Resources.TableTextDistinctValues, null, true) { CustomData = "distinctValues" });
			_unparsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupTableStats, Resources.TableTextCount, Resources.TableTextCountTip, (""), Resources.TableTextCount, null, false) { CustomData = "count" });
			_unparsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupTableStats, Resources.TableTextDistinctCount, Resources.TableTextDistinctCountTip, (""), Resources.TableTextDistinctCount, null, false) { CustomData = "distinctCount" });
			_unparsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupTableStats, Resources.TableTextNullCount, Resources.TableTextNullCountTip, (""), Resources.TableTextNullCount, null, false) { CustomData = "nullCount" });
			_unparsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupTableStats, Resources.TableTextMin, Resources.TableTextMinTip, (""), Resources.TableTextMin, null, false) { CustomData = "min" });
			_unparsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupTableStats, Resources.TableTextMax, Resources.TableTextMaxTip, (""), Resources.TableTextMax, null, false) { CustomData = "max" });
			_unparsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupTableStats, Resources.TableTextMean, Resources.TableTextMeanTip, (""), Resources.TableTextMean, null, false) { CustomData = "mean" });
			_unparsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupTableStats, Resources.TableTextMedian, Resources.TableTextMedianTip, (""), Resources.TableTextMedian, null, false) { CustomData = "median" });
			_unparsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupTableStats, Resources.TableTextRange, Resources.TableTextRangeTip, (""), Resources.TableTextRange, null, false) { CustomData = "range" });
			_unparsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupTableStats, Resources.TableTextSum, Resources.TableTextSumTip, (""), Resources.TableTextSum, null, false) { CustomData = "sum" });
			_unparsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupTableStats, Resources.TableTextStdDev, Resources.TableTextStdDevTip, (""), Resources.TableTextStdDev, null, false) { CustomData = "stddev" });
			_unparsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupTableStats, Resources.TableTextKurtosis, Resources.TableTextKurtosisTip, (""), Resources.TableTextKurtosis, null, false) { CustomData = "kurtosis" });
			_unparsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupTableStats, Resources.TableTextSkewness, Resources.TableTextSkewnessTip, (""), Resources.TableTextSkewness, null, false) { CustomData = "skewness" });
			_unparsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupTableStats, Resources.TableTextQuantile25, Resources.TableTextQuantile25Tip, (""), Resources.TableTextQuantile25, null, false) { CustomData = "quantile25" });
			_unparsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupTableStats, Resources.TableTextQuantile75, Resources.TableTextQuantile75Tip, (""), Resources.TableTextQuantile75, null, false) { CustomData = "quantile75" });
			_unparsedDynamicTexts.Add(new DynamicTextItem(Resources.GroupTableStats, Resources.TableTextVariance, Resources.TableTextVarianceTip, (""), Resources.TableTextVariance, null, false) { CustomData = "variance" });
		}

		/// <summary>
		/// The lists may still be null if no layout event has fired since construction, so Init
		/// runs lazily here. Fill runs on every open, so previews reflect the current project and
		/// layout.
		/// </summary>
		protected override void OnDropDownOpened()
		{
			base.OnDropDownOpened();

			if (_parsedDynamicTexts == null)
			{
				Init();
			}
			Fill();
		}

		/// <summary>
		/// async void, so exceptions from GetTokenAsync are not seen by the caller. Without an
		/// active layout view, or when the item is not a DynamicTextItem, nothing changes.
		/// </summary>
		protected override async void OnClick(GalleryItem item)
		{
			if (LayoutsModule.ActiveLayoutView == null)
				return;

			var dynTextItem = item as DynamicTextItem;
			if (dynTextItem == null)
				return;

			// Clears the gallery selection before the await.
			SelectedIndex = -1;

			// The title stands in only for a null prefix; an empty-string prefix stays empty.
			// Example: the page count entry has Prefix "", so prefix is "" and not its Title.
			string prefix = dynTextItem.Prefix ?? dynTextItem.Title;

			// Passes true here, while Fill passes false. An empty or null token ends the click
			// without touching the default text or the current tool.
			var token = await dynTextItem.GetTokenAsync(true);
			if (string.IsNullOrEmpty(token))
				return;

			string settings = "";
			// The token is used alone when the entry has columns or has neither a prefix nor a
			// suffix. With a prefix only, TitleFormat combines prefix and token. With a suffix,
			// TitleSuffixFormat adds it as well. Example: the relative scale entries have both, so
			// they take the third branch; page count has "" and null, so it takes the first.
			if (dynTextItem.HasColumns || (string.IsNullOrEmpty(prefix) && string.IsNullOrEmpty(dynTextItem.Suffix)))
			{
				settings = token;
			}
			else if (string.IsNullOrEmpty(dynTextItem.Suffix))
			{
				settings = string.Format(Resources.TitleFormat, prefix, token);
			}
			else
			{
				settings = string.Format(Resources.TitleSuffixFormat, prefix, token, dynTextItem.Suffix);
			}

			// The string becomes the default text for the next new text element, and only after
			// that is a text tool made current to place it.
			LayoutsModule.InsertDefaults.DefaultText = settings;
			SetCurrentTool(item);
		}

		/// <summary>
		/// Uses the last text tool recorded by NewElementToolBase. When that is null or empty, it
		/// falls back to the rectangle paragraph tool ID.
		/// </summary>
		protected virtual void SetCurrentTool(GalleryItem item)
		{
			FrameworkApplication.CurrentTool = string.IsNullOrEmpty(NewElementToolBase.LastTextTool)
				? "esri_layouts_newRectangleParagraphTool"
				: NewElementToolBase.LastTextTool;
		}

		/// <summary>
		/// async void. This must run after Init, because _parsedDynamicTexts is iterated without a
		/// null check; OnDropDownOpened ensures this. Tokens are awaited one at a time, and only
		/// non-empty ones are kept. Each token is added to unparsed and its entry to sent in the
		/// same step, so both lists stay aligned by position.
		/// </summary>
		protected virtual async void Fill()
		{
			var unparsed = new List<string>();
			var sent = new List<DynamicTextItem>();
			foreach (var d in _parsedDynamicTexts)
			{
				var token = await d.GetTokenAsync(false);
				if (!string.IsNullOrEmpty(token))
				{
					unparsed.Add(token);
					sent.Add(d);
				}
			}

			// The parse runs on the QueuedTask worker thread. Any exception inside is caught and
			// logged, so AddItems still runs, and the entries keep whatever Text they had before.
			await QueuedTask.Run(() =>
			{
				try
				{
					if (Project.Current != null)
					{
						// With no project or no active layout the parse is skipped entirely, and
						// entries keep their earlier Text.
						if ((LayoutsModule.ActiveLayoutView?.Layout != null))
						{
							// All tokens go to the parser in one call, together with the project
							// ID and the active layout URI.
							var parsed = LayoutsModule.ElementService.ParseDynamicTexts(Project.Current.GetID(),
								LayoutsModule.ActiveLayoutView.Layout.URI, unparsed.ToArray());
							if (parsed != null && parsed.Length > 0)
							{
								// Results are applied by index, so parsed[i] is written to
								// the entry whose token was sent at position i.
								for (int i = 0; i < parsed.Length; i++)
								{
									var entry = sent[i];
									// Text is rebuilt from scratch, with single spaces around the
									// parsed value. Example: Prefix "P", parsed "V", Suffix "S"
									// gives "P V S"; with a null prefix and a null suffix it gives
									// "V".
									entry.Text = "";
									if (!string.IsNullOrEmpty(entry.Prefix))
									{
										entry.Text += entry.Prefix + " ";
									}
									entry.Text += parsed[i];
									if (!string.IsNullOrEmpty(entry.Suffix))
									{
										entry.Text += " " + entry.Suffix;
									}
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Only the message is logged, under the DynamicTextGallery.Fill label; the
					// stack trace is dropped.
					EventLog.Write(EventLog.EventType.Error, $"DynamicTextGallery.Fill: {ex.Message}");
				}
			});

			AddItems();
		}

		/// <summary>
		/// Combines the parsed entries, then the table entries, into one list, and returns early
		/// when both are missing or empty. An empty gallery gets the items one by one through Add;
		/// a gallery that already has items gets the whole list through CopyFrom.
		/// </summary>
		protected virtual void AddItems()
		{
			var items = new List<DynamicTextItem>();

			if (_parsedDynamicTexts != null)
			{
				items.AddRange(_parsedDynamicTexts);
			}
			if (_unparsedDynamicTexts != null)
			{
				items.AddRange(_unparsedDynamicTexts);
			}
			if (items == null || !items.Any())
				return;

			if (ItemCollection?.Any() == true)
			{
				CopyFrom(items);
			}
			else
			{
				foreach (var i in items)
				{
					Add(i);
				}
			}
		}

		/// <summary>
		/// Display name for a table value entry, built from the map member name and the field name.
		/// cell and cell.mapMember must not be null, because both are dereferenced without a check.
		/// </summary>
		internal static string GetTableValueName(TableTextDefaults cell)
		{
			return string.Format(Resources.TableValue, cell.mapMember.Name, cell.fieldName);
		}

		/// <summary>
		/// Tooltip built from the same map member name and field name with the ShowTableValue
		/// format. The same non-null requirement applies.
		/// </summary>
		internal static string GetTableValueTip(TableTextDefaults cell)
		{
			return string.Format(Resources.ShowTableValue, cell.mapMember.Name, cell.fieldName);
		}

		/// <summary>
		/// The token uses the map member URI instead of its display name, so the token and the name
		/// from GetTableValueName can differ for the same cell.
		/// </summary>
		internal static string GetTableValueToken(TableTextDefaults cell)
		{
			return string.Format(Resources.TableValueFormat, cell.mapMember.URI, cell.fieldName);
		}
	}
}
