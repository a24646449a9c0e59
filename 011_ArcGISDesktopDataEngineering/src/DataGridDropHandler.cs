/*
 * Drop handler for a grid bound to a StatisticsViewModel. A drag is accepted only when its data is
 * a DEFieldDragSource carrying at least one field name. On drop, every field of the view model
 * whose name matches a dragged name is flagged ToCalculate, and ConfigUpdate(true) is then called
 * once if anything matched.
 */
using System;
using System.Collections;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using Button = ArcGIS.Desktop.Framework.Contracts.Button;


namespace ArcGIS.Desktop.DataEngineering
{
    public class DataGridDropHandler : DropHandlerBase
    {

        /// <summary>
        /// View model whose Fields are marked on drop; it is set only by the constructor.
        /// </summary>
        private StatisticsViewModel _statMV;
        public DataGridDropHandler(StatisticsViewModel statMV)
        {
            _statMV = statMV;
        }

        public override void OnDragOver(DropInfo dropInfo)
        {
            // When DragInfo is null, Effects is left unchanged, but the event is still marked
            // handled below.
            if (dropInfo.DragInfo != null)
            {
                if (dropInfo.Data is DEFieldDragSource dragSource)
                {
                    if (dragSource.ListFieldsNames.Count == 0)
                    {
                        dropInfo.Effects = System.Windows.DragDropEffects.None;
                    }
                    else
                    {
                        dropInfo.Effects = System.Windows.DragDropEffects.Move;
                    }
                }
                else
                {
                    dropInfo.Effects = System.Windows.DragDropEffects.None;
                }
            }
            dropInfo.Handled = true;
        }

        public override void OnDrop(DropInfo dropInfo)
        {
            if (dropInfo.DragInfo != null)
            {
                if (dropInfo.Data is DEFieldDragSource dragSource)
                {
                    // Names are copied into a list so that matching compares FieldName strings.
                    // For example, dragged names A and B against fields A and C mark only A.
                    var list = new ArrayList(dragSource.ListFieldsNames.Count);
                    foreach (IDEFieldName iDEfield in dragSource.ListFieldsNames)
                    {
                        list.Add(iDEfield.FieldName);
                    }
                    var something = false;
                    foreach (DEField originField in _statMV.Fields)
                    {
                        if (list.Contains(originField.FieldName))
                        {
                            originField.ToCalculate = true;
                            something = true;
                        }
                    }
                    // ConfigUpdate runs once after the loop rather than per field, and it does not
                    // run when no name matched.
                    if (something)
                        _statMV.ConfigUpdate(true);
                }
            }
        }

    }

}
