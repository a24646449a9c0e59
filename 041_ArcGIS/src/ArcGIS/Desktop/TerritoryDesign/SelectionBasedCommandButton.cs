/*
 * Serves as a base button that is enabled only when a project is open, a territory level is active
 * and the project has no unsaved edits. While edits exist, its disabled tooltip is replaced with a
 * project-edits message, and the earlier tooltip is restored once the edits are gone.
 */
using System;
using ArcGIS.Desktop.Framework;
using System.Collections.Concurrent;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using ServiceContracts;
using TDL = ArcGIS.Desktop.TerritoryDesign.LocalResources;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using System.ServiceModel;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.TerritoryDesign
{
    internal class SelectionBasedCommandButton : TDButton
    {
        internal SelectionBasedCommandButton()
            : base()
        {
            Predicate = PredicateImp;
        }

        /// <summary>
        /// Set while _defaultDisabledTooltip holds the tooltip that was saved before the edits
        /// message replaced it.
        /// </summary>
        bool _disabledTooltipStored = false;
        string _defaultDisabledTooltip;

        protected bool PredicateImp()
        {
            if (Project.Current != null)
            {
                if ((_activeSolution?.ActiveLevel ?? -1) >= 0)
                {
                    return !Project.Current.HasEdits;
                }
            }

            return false;
        }

        protected override void OnUpdate()
        {
            if (Project.Current != null && Project.Current.HasEdits)
            {
                // Saves the original tooltip only on the first update with edits, so later updates
                // do not overwrite it with the edits message.
                if (!_disabledTooltipStored)
                {
                    _defaultDisabledTooltip = DisabledTooltip;
                    _disabledTooltipStored = true;
                }

                DisabledTooltip = TDL.CommandButtonsRes.DisabledDueToProjectEditsDisabledToolTip;
            }
            else if (_disabledTooltipStored)
            {
                DisabledTooltip = _defaultDisabledTooltip;
                _disabledTooltipStored = false;
            }

            base.OnUpdate();
        }
    }
}
