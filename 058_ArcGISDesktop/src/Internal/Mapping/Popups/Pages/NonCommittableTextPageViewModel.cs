/*
 * Commits text by rebuilding the media info and text item in memory only. Both Commit and
 * CommitInternal run UpdateCIMDefinition, neither calls CommitDefinition, and the message argument
 * is unused.
 */
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
	internal class NonCommittableTextPageViewModel : TextPageViewModel
	{
		#region Constructors

		public NonCommittableTextPageViewModel(IPopupPageController pageController, IPopupPageEditor pageEditor) : base(pageController, pageEditor)
		{

		}

		#endregion

		#region PageItemViewModel Overrides

		public void Commit(string message = "")
		{
			UpdateCIMDefinition();
		}

		protected override Task CommitInternal(string message = "")
		{
			UpdateCIMDefinition();
			return Task.FromResult(0);
		}

		/// <summary>
		/// The sanitized text goes into both the new instance and the text item so they agree.
		/// _data is replaced, carrying over its cell info, only when it passes IsValidInstance.
		/// </summary>
		private void UpdateCIMDefinition()
		{
			var newInfo = CreateInstance();

			// Post process - TextItem is the source here.
			var text = SanitizeHtml(_textItem.Encoded);
			SetText(newInfo, text);

			_textItem.Encoded = text;
			_textItem.Plain = HtmlConverter.ConvertHtmlToPlainText(text);

			var oldInfo = _data as CIMMediaInfo;
			if (IsValidInstance(oldInfo))
			{
				CopyCellInfo(oldInfo, newInfo);
				_data = newInfo;
			}

			SetDisplayText(_textItem);
		}

		#endregion

	}
}
