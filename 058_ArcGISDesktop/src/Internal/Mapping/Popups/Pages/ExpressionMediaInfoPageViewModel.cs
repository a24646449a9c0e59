using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
	/// <summary>
	/// The page of an expression element: its content is what its Arcade expression returns. The text
	/// the page edits is the expression (Properties), which the element's CIM expression info holds.
	/// </summary>
	internal class ExpressionMediaInfoPageViewModel : TextPageViewModel
	{
		private PopupElementExpressionViewModel _properties;

		public ExpressionMediaInfoPageViewModel(IPopupPageController pageController, IPopupPageEditor pageEditor) : base(pageController, pageEditor)
		{
			_isRichText = false;
		}

		/// <summary>The element's expression as the expression builder edits it.</summary>
		public PopupElementExpressionViewModel Properties
		{
			get => _properties;
			set => SetProperty(ref _properties, value);
		}

		public override PopupItemTypes Type => PopupItemTypes.TextExpression;

		public override void Initialize(object data)
		{
			base.Initialize(data);
			var info = (_data as CIMExpressionMediaInfo)?.Expression;
			Properties = new PopupElementExpressionViewModel(_pageController?.ActiveMapMember, info?.Expression, info?.Title);
		}

		protected override CIMMediaInfo CreateInstance()
		{
			return new CIMExpressionMediaInfo { Expression = new CIMExpressionInfo { ReturnType = ExpressionReturnType.Default } };
		}

		protected override bool IsValidInstance(object mediaInfo)
		{
			return mediaInfo is CIMExpressionMediaInfo;
		}

		protected override string GetText(object mediaInfo)
		{
			return (mediaInfo as CIMExpressionMediaInfo)?.Expression?.Expression;
		}

		protected override void SetText(object mediaInfo, string text)
		{
			var expressionMediaInfo = mediaInfo as CIMExpressionMediaInfo;
			if (expressionMediaInfo != null)
			{
				expressionMediaInfo.Expression ??= new CIMExpressionInfo { ReturnType = ExpressionReturnType.Default };
				expressionMediaInfo.Expression.Expression = text;
			}
		}
	}
}
