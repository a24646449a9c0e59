/*
 * Lets the user define the fields of an inspection configuration: it shows the configuration's
 * fields, adds and removes them, opens the domain editor for one, and lists names reported as
 * unsupported. Fields is read live from InspectionConfig, so it is null until a configuration is
 * set; OnConfigurationSetAsync and AddFieldAsync therefore raise its change notice themselves. A
 * subscription to the symbolized-domain event clears the symbolized flag on every other field when
 * one field becomes symbolized. CanCreate lets the step go ahead only when at least one field
 * exists and every field has a name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuaneniaSoftware.Windows.Input;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders
{
    internal class DefineInspectionFieldsViewModel : DefineInspectionFieldsViewModelBase
    {
        #region Private Members

        /// <summary>
        /// Kept so the finalizer can remove the symbolized-field subscription made in the
        /// constructor.
        /// </summary>
        private SubscriptionToken _inspectionSymbolizedDomainFieldChangedSubscriptionToken = null;

        #endregion Private Members

        #region Public Properties

        public DelegateCommand<InspectionFeatureAttribute> RemoveFieldCommand { get; private set; }
        public DelegateCommand<InspectionFeatureAttribute> ManageDomainsCommand { get; private set; }
        public RelayCommand AddFieldCommand { get; private set; }
        /// <summary>
        /// Null when there is no InspectionConfig; AddFieldAsync and RemoveField return early in
        /// that case.
        /// </summary>
        public IReadOnlyList<InspectionFeatureAttribute> Fields { get => InspectionConfig?.InspectionFields; }
        /// <summary>
        /// Computed from the collection, so changing the collection does not raise this property's
        /// notice; SetUnsupportedFields raises it by hand after refilling.
        /// </summary>
        public bool HasUnsupportedFields { get => UnsupportedFields.Any(); }
        public BulkObservableCollection<string> UnsupportedFields { get; } = new BulkObservableCollection<string>();

        public IReadOnlyList<InspectionFieldAttributeType> FieldTypes => InspectionSchemaUtil.FieldTypes;
        #endregion Public Properties

        #region Constructor

        internal DefineInspectionFieldsViewModel()
        {
            this.AddFieldCommand = new RelayCommand(AddFieldAsync);
            this.RemoveFieldCommand = new DelegateCommand<InspectionFeatureAttribute>(RemoveField);
            this.ManageDomainsCommand = new DelegateCommand<InspectionFeatureAttribute>(ManageDomainAsync);
            // When the event reports a field that is now symbolized, every other field in Fields
            // gets IsSymbolizedField = false, skipping the reported field itself. Example: A is
            // symbolized and the user then marks B, so A is cleared and only B stays set. Events
            // that report a field being unset change nothing here.
            this._inspectionSymbolizedDomainFieldChangedSubscriptionToken = InspectionSymbolizedDomainFieldChangedEvent.Subscribe(args =>
            {
                if (Fields != null)
                {
                    if (args?.InspectionFeatureAttribute.IsSymbolizedField == true)
                    {
                        foreach (var field in Fields)
                        {
                            if (field == args.InspectionFeatureAttribute)
                                continue;
                            field.IsSymbolizedField = false;
                        }
                    }
                }
            });
        }
        /// <summary>
        /// Removes the event subscription when the instance is finalized, and nulls the token so a
        /// second pass does nothing.
        /// </summary>
        ~DefineInspectionFieldsViewModel()
        {
            if (_inspectionSymbolizedDomainFieldChangedSubscriptionToken != null)
            {
                InspectionSymbolizedDomainFieldChangedEvent.Unsubscribe(_inspectionSymbolizedDomainFieldChangedSubscriptionToken);
                _inspectionSymbolizedDomainFieldChangedSubscriptionToken = null;
            }
        }

        #endregion Constructor
        /// <summary>
        /// Replaces the whole list, with notifications suspended around the clear and the refill. A
        /// null argument leaves the list empty. HasUnsupportedFields is raised at the end because
        /// it is derived from the list.
        /// </summary>
        internal void SetUnsupportedFields(IEnumerable<string> unsupportedFields)
        {
            this.UnsupportedFields.IsNotificationSuspended = true;
            this.UnsupportedFields.Clear();
           
            if (unsupportedFields != null)
            {
                this.UnsupportedFields.AddRange_FireReset(unsupportedFields);
            }

            this.UnsupportedFields.IsNotificationSuspended = false;
            this.NotifyPropertyChanged(nameof(HasUnsupportedFields));
        }
        #region Private Members
        private Task AddFieldAsync()
        {
            if (Fields == null)
                return Task.CompletedTask;

            // A new field starts with an empty name and the text type. The empty name makes
            // CanCreate return false until the user names the field.
            var newfield = new InspectionFeatureAttribute()
            {
                Name = string.Empty,
                FieldType = InspectionSchemaUtil.FieldTypeText
            };


            InspectionConfig?.AddField(newfield);
            // Listeners learn of the new field through the Added hint, and the Fields notice makes
            // bound views pick up the new entry.
            InspectionViewerFieldModifiedEvent.Publish(newfield, InspectionFieldModifiedHint.Added);
            NotifyPropertyChanged("Fields");


            return Task.CompletedTask;
        }

        /// <summary>
        /// A null field is ignored. The removal itself is left to InspectionConfig.RemoveField.
        /// </summary>
        private void RemoveField(InspectionFeatureAttribute field)
        {
            if (Fields == null)
                return;
            
            if( field != null)
                InspectionConfig?.RemoveField( field);
        }

        protected override Task OnConfigurationSetAsync()
        {
            // Fields is derived from the configuration just set, so bindings must be told to read
            // it again.
            this.NotifyPropertyChanged(nameof(Fields));

            return Task.CompletedTask;
        }

        private void ManageDomainAsync(InspectionFeatureAttribute inspectionField)
        {
            InspectionController.Instance.ShowManageDomainWindow(inspectionField);
        }

        #endregion Private Members
        /// <summary>
        /// Returns true only for a non-empty field list with no blank or whitespace-only name.
        /// Example: the names "Area" and "  " give false, and an empty or null list also gives
        /// false.
        /// </summary>
        internal override bool CanCreate()
        {
            if (this.Fields != null && this.Fields.Count > 0)
            {
                var invalid = this.Fields.FirstOrDefault(x => string.IsNullOrWhiteSpace(x.Name));
                return invalid == null;
            }
            return false;
        }
    }
}
