using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
	/// <summary>
	/// The Arcade expression of a popup's expression element (an element whose content the expression
	/// returns), over the fields of a map member.
	/// </summary>
	internal class PopupElementExpressionViewModel : BasicExpressionViewModel
	{
		public PopupElementExpressionViewModel(MapMember mapMember, string expression, string title) : base(mapMember, expression, title)
		{
			LabelExpressionEngine = ArcGIS.Core.CIM.LabelExpressionEngine.Arcade;
			ExpressionType = ExpressionType.PopupElement;
		}
	}
}
