/*
 * Base class for layout style buttons with two modes. Normally it reads and writes the style of
 * the current Element, using the sub-style, text flag and sub-element part. When built with
 * setDefault, it keeps the style string in DefaultStyle instead and calls SetCurrentTool after
 * each apply.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal abstract class LayoutStyleButtonBase : StyleButtonBase
	{
		protected string _subElementPart;

		protected SubStyle _subStyle;

		protected bool _isText;

		protected bool _setDefault;

		protected virtual string DefaultStyle { get; set; }

		public LayoutStyleButtonBase(StyleItemType type, bool setDefault = false)
			: base(type)
		{
			_forceNonMapContext = true;
			_setDefault = setDefault;
		}

		public override async Task<string> QueryAsync()
		{
			if (!_setDefault)
			{
				return await Element.QueryStyleAsync(_subStyle, _isText, _subElementPart);
			}
			return DefaultStyle;
		}

		public override async Task ApplyAsync(string styleXml)
		{
			if (_setDefault)
			{
				DefaultStyle = styleXml;
				SetCurrentTool();
			}
			else
			{
				await Element.ApplyStyleAsync(styleXml, _subStyle, _isText, _subElementPart);
			}
		}

		/// <summary>
		/// Runs only after a default style has been stored. It is empty here so that subclasses can
		/// react to the new default.
		/// </summary>
		protected virtual void SetCurrentTool()
		{
		}
	}
}
