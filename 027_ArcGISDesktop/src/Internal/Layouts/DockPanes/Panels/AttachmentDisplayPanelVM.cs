/*
 * Backs the symbology panel for attachment image frames, which holds a border line symbol and a
 * background polygon symbol. Query reads each symbol from the stored "ImageFrame.BorderSymbol" and
 * "ImageFrame.BackgroundSymbol" values. When none is stored, it substitutes the default line or
 * polygon symbol, then runs the base query. Property setters hand off to async set methods, which
 * write the value back under the same key and commit only when it actually changed.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	internal class AttachmentDisplayPanelVM : FrameDecorationPanelVM
	{
		private CIMSymbolReference _imageBorderSymbol;
		private CIMSymbolReference _imageBackgroundSymbol;

		internal override void Create()
		{
			base.Create();
			IsBackgroundExpanded = IsBorderExpanded = IsShadowExpanded = true;
		}

		internal override void Dispose()
		{
			base.Dispose();
		}

		internal override async Task Query()
		{
			if (_elements == null || _elements.Length < 1)
				return;

			if (_view == null)
				return;

			// A fallback default is only held in the field, and nothing is written until the user
			// sets a symbol.
			_imageBorderSymbol = InitialValue("ImageFrame.BorderSymbol", (CIMSymbolReference)null);
			if (_imageBorderSymbol == null)
				_imageBorderSymbol = await LayoutsModule.InsertDefaults.GetDefaultLineSymbolAsync();
			NotifyPropertyChanged(() => this.ImageBorderSymbol);

			_imageBackgroundSymbol = InitialValue("ImageFrame.BackgroundSymbol", (CIMSymbolReference)null);
			if (_imageBackgroundSymbol == null)
				_imageBackgroundSymbol = await LayoutsModule.InsertDefaults.GetDefaultPolygonSymbolAsync();
			NotifyPropertyChanged(() => this.ImageBackgroundSymbol);

			await base.Query();
		}

		internal override string Caption => Resources.Symbology;

		#region Image Border Symbol
		public CIMSymbolReference ImageBorderSymbol
		{
			get
			{
				return _imageBorderSymbol;
			}
			set
			{
				// A setter cannot await, so the set method's task is started and not waited for.
				Util.NonAwaitCall(() => SetImageBorderSymbolAsync(value));
			}
		}
		internal Task SetImageBorderSymbolAsync(CIMSymbolReference value)
		{
			// An unchanged value returns a completed task without writing or committing.
			if (SetProperty(ref _imageBorderSymbol, value, () => ImageBorderSymbol))
			{
				WriteValue("ImageFrame.BorderSymbol", value);
				return CommitAsync(Resources.OperationUpdateAttachments);
			}
			return Task.CompletedTask;
		}
		#endregion
		#region Image Background Symbol
		public CIMSymbolReference ImageBackgroundSymbol
		{
			get
			{
				return _imageBackgroundSymbol;
			}
			set
			{
				Util.NonAwaitCall(() => SetImageBackgroundSymbolAsync(value));
			}
		}
		internal Task SetImageBackgroundSymbolAsync(CIMSymbolReference value)
		{
			if (SetProperty(ref _imageBackgroundSymbol, value, () => ImageBackgroundSymbol))
			{
				WriteValue("ImageFrame.BackgroundSymbol", value);
				return CommitAsync(Resources.OperationUpdateAttachments);
			}
			return Task.CompletedTask;
		}
		#endregion
	}
}
