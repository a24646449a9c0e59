/*
 * Editor callbacks for popup expression items: add a new one, or edit or remove a given
 * ExpressionViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages;

internal interface IExpressionsPageItemEditor
{
    void EditExpression(ExpressionViewModel expressionVM);

    void RemoveExpression(ExpressionViewModel expressionVM);

    void AddNewExpression();
}
