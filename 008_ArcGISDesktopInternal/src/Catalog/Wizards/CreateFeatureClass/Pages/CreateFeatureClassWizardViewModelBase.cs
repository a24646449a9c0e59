/*
 * A base view model for the create-feature-class wizard pages that exposes the shared wizard
 * model, which is stored in the page's Data, along with a validity flag. Subclasses override
 * SetValidationToolTip, which runs only when IsValid actually changes, and bind to the unit and
 * Z/M properties, which read straight through to the model.
 */
using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Linq.Expressions;

using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass.Pages
{
    internal class CreateFeatureClassWizardViewModelBase : WizardPage
    {
        #region Properties

        public CreateFeatureClassWizardModel WizardContent
        {
            // Data holds the wizard model; if Data holds any other type, this cast throws.
            get { return (CreateFeatureClassWizardModel)Data; }
            set
            {
                Data = value;
                NotifyPropertyChanged(() => WizardContent);
            }
        }

        bool _isPageValid = false;
        public override bool IsValid
        {
            get
            {
                return _isPageValid;
            }
            set
            {
                // SetValidationToolTip runs only when SetProperty reports a changed value, so
                // setting the same validity twice does not refresh the tool tip.
                if (SetProperty(ref this._isPageValid, value, () => IsValid))
                {
                    SetValidationToolTip();
                }
            }
        }

        #endregion Properties

        #region Constructors

        public CreateFeatureClassWizardViewModelBase()
            : base()
        {
        }

        #endregion Constructors

        protected virtual void SetValidationToolTip()
        { }

        public String XYUnits
        {
            // These four properties read straight from WizardContent and raise no notification of
            // their own, so a view sees model changes only when it re-reads them.
            get { return WizardContent.XYUnits; }
        }

        public String ZUnits
        {
            get { return WizardContent.ZUnits; }
        }

        public bool ShowMValueContent
        {
            get { return WizardContent.HasMValues; }
        }

        public bool ShowZValueContent
        {
            get { return WizardContent.HasZValues; }
        }
    }
}
