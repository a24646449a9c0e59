/*
 * Backs a transformation dialog. It keeps the control properties handed to the constructor,
 * records the transformation names reported through SetSelectedTransformationNamesCmd, and marks
 * the dialog accepted when OnOK runs.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping.Controls;

namespace Geoprocessing.Controls
{
    internal class TransformationViewModel : ViewModelBase
    {
        private bool? _dialogResult;
        private RelayCommand _setSelectedTransformationNamesCmd;

        private TransformationsControlProperties _transformationsControlProps;

        public TransformationViewModel(TransformationsControlProperties properties)
        {
            _transformationsControlProps = properties;
            // The command can always execute. An argument of any other type arrives as null and is
            // ignored by SetSelectedTransformationNames.
            _setSelectedTransformationNamesCmd = new RelayCommand((args) =>
            {
                SetSelectedTransformationNames(args as SelectedTransformationNamesChangedEventArgs);
            },
            () => { return true; },
            true, true);
        }

        public TransformationsControlProperties TransformationsControlProps => _transformationsControlProps;

        public ICommand SetSelectedTransformationNamesCmd => _setSelectedTransformationNamesCmd;

        public bool? DialogResult
        {
            get => _dialogResult;
            // Set through SetProperty so a view bound to DialogResult sees the change; OnOK is the
            // only code here that sets it.
            set => SetProperty(ref _dialogResult, value, () => DialogResult);
        }

        /// <summary>
        /// Stays null until the command first runs with valid arguments, and raises no change
        /// notification when it is replaced.
        /// </summary>
        public IEnumerable<string> TransformationNames { get; private set; }

        public void OnOK()
        {
            DialogResult = true;
        }

        private void SetSelectedTransformationNames(SelectedTransformationNamesChangedEventArgs args)
        {
            if (args == null)
                return;

            TransformationNames = args.TransformationNames;
        }
    }
}
