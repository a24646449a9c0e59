/*
 * Base class for quick-launch entries that group child buttons. The constructor builds one child
 * per definition entry by reflection and gives each child Select as its callback. The palette then
 * copies the selected child's label, image and tooltips as its own.
 */
using ArcGIS.Desktop.FullMotionVideo.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.FullMotionVideo.QuickLaunch
{
    internal abstract class QLPaletteModel : QLToggleModel
    {
        #region Properties

        public Collection<QLButtonModel> Buttons { get; } = new Collection<QLButtonModel>();
        public QLButtonModel Selected { get; protected set; }

        #endregion Properties

        #region Constructors

        public QLPaletteModel(VideoPaneViewModel vm, QLPaletteDefinition definition) : base(vm, definition)
        {
            foreach (QLButtonDefinition b in definition.Buttons)
            {
                // Each child type needs a constructor taking a view model, a button definition and
                // an Action of QLButtonModel, or CreateInstance throws. Children that aren't
                // QLToggleModel are dropped.
                if (Activator.CreateInstance(b.Type, vm, b, new Action<QLButtonModel>(Select)) is QLToggleModel button)
                    Buttons.Add(button);
            }
        }

        #endregion Constructors

        #region Methods

        protected virtual void Select(QLButtonModel model)
        {
            // Because Select is virtual, a child's callback reaches the most-derived override,
            // such as the measure palette's.
            Selected = model;
            Label = model.Label;
            ImageSource = model.ImageSource;
            ToolTipHeader = model.ToolTipHeader;
            ToolTipDescription = model.ToolTipDescription;
            // These properties have protected setters without notification, so each change is
            // announced here for bound views.
            NotifyPropertyChanged("Label");
            NotifyPropertyChanged("ImageSource");
            NotifyPropertyChanged("ToolTipHeader");
            NotifyPropertyChanged("ToolTipDescription");
        }
        #endregion Methods
    } //QLPaletteModel
}
