/*
 * Creates the time and range playback commands stored on Settings: one pair each for playing,
 * choosing direction and stepping slice by slice. Each command is built only when its Settings
 * slot is null. Play commands are enabled through CanPlayTime or CanPlayRange. Direction and step
 * commands are enabled only while the matching playback is off.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Mapping.Events;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
    internal partial class CurrentDisplaySliceViewModel:
        CustomControl,
        IMultidimensionalExtentSync, IDisposable
    {
        #region Setup

        private void SetupPlaybackCommands()
        {
            // Because of this null check, a later call keeps the stored command, and its lambdas
            // still refer to the instance that created it.
            if (Settings.PlayTimeCmd == null)
            {
                Settings.PlayTimeCmd = new RelayCommand(
                () => OnPlayTimeAsync(),
                () => CanPlayTime, true, true);
            }

            if (Settings.PlayRangeCmd == null)
            {
                Settings.PlayRangeCmd = new RelayCommand(
                () => OnPlayRangeAsync(),
                () => CanPlayRange, true, true);
            }

            if (Settings.PlayTimeDirectionCmd == null)
            {
                // The direction command gets a lambda reading IsTimePlaybackOff as its can-execute
                // check.
                Settings.PlayTimeDirectionCmd = new RelayCommand(
                () => OnSetPlayTimeDirection(), () => IsTimePlaybackOff
                );
            }

            if (Settings.PlayRangeDirectionCmd == null)
            {

                Settings.PlayRangeDirectionCmd = new RelayCommand(
                () => OnSetPlayRangeDirection(), () => IsRangePlaybackOff
                );
            }

            if (Settings.StepThruTimeSliceCmd == null)
            {
                // The command parameter must be a boxed bool, passed on as isNext. A null or
                // non-bool parameter makes the unboxing cast throw.
                Settings.StepThruTimeSliceCmd = new RelayCommand(
                    (isNext) => OnStepThruTimeSlice((bool)isNext),
                  () => (IsTimePlaybackOff), true, true);
            }

            if (Settings.StepThruRangeSliceCmd == null)
            {
                // The parameter follows the same boxed bool rule as the time step command.
                Settings.StepThruRangeSliceCmd = new RelayCommand(
                    (isNext) => OnStepThruRangeSlice((bool)isNext),
                    () => (IsRangePlaybackOff), true, true);
            }            
        }
        #endregion
    }
}
