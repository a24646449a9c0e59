using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.Project.Management.Model
{
    /// <summary>
    /// A product of a project as the project manager shows it: the output types it is made of and
    /// which of them the project has.
    /// </summary>
    internal abstract class ProductModel : PropertyChangedBase
    {
        protected ProductModel(IDroneProject project)
        {
            Project = project;
            // Held weakly: the subscription ends with the model.
            OutputProductSettingUpdatedEvent.Subscribe(HandleOutputProductSettingUpdated);
        }

        public IDroneProject Project { get; }

        public abstract string Label { get; }

        public virtual System.Windows.Media.ImageSource IconSource => null;

        /// <summary>
        /// The output types that this product is made of.
        /// </summary>
        public abstract IReadOnlyList<ProjectProductTypeEnum> OutputsInProductModel { get; }

        /// <summary>
        /// The output types whose files go into the project's backups.
        /// </summary>
        public virtual IReadOnlyList<ProjectProductTypeEnum> OutputsWithBackups => Array.Empty<ProjectProductTypeEnum>();

        /// <summary>
        /// The output types that have settings beyond the product's own.
        /// </summary>
        public virtual IReadOnlyList<ProjectProductTypeEnum> OutputsWithMoreSettings => Array.Empty<ProjectProductTypeEnum>();

        /// <summary>
        /// The output types deleted with the product.
        /// </summary>
        public virtual IReadOnlyList<ProjectProductTypeEnum> OutputsToDelete => OutputsInProductModel;

        /// <summary>
        /// The output types turned on when the product is enabled.
        /// </summary>
        public virtual IReadOnlyList<ProjectProductTypeEnum> OutputsToEnable => OutputsInProductModel;

        /// <summary>
        /// The project's outputs of the product.
        /// </summary>
        public IReadOnlyList<IProjectOutput> ExistingOutputs =>
            Project?.ProjectOutputs?.Where(IsOutputPartOfThisModel).ToList() ?? new List<IProjectOutput>();

        /// <summary>
        /// One output for each type of the product: the project's own where it has one, else a new
        /// output of the engine's kind (none for a type the engine doesn't make).
        /// </summary>
        public IReadOnlyList<IProjectOutput> ReferenceOutputs =>
            OutputsInProductModel
                .Select(type => Project?.ProjectOutputs?.FirstOrDefault(x => x.Type == type)
                                ?? Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(type))
                .Where(x => x != null)
                .ToList();

        /// <summary>
        /// The reference outputs that are made from other outputs of the project, and so can be
        /// made again.
        /// </summary>
        public IReadOnlyList<IProjectOutput> RegenReferenceOutputs => ReferenceOutputs.Where(x => x is IDependencyOutput).ToList();

        public virtual bool ProductExists => ExistingOutputs.Any();

        /// <summary>
        /// True with the advanced licence, or when every output of the product runs at the standard
        /// level.
        /// </summary>
        public virtual bool IsProductLicensed =>
            Drone2MapModule.Instance.D2MService.IsDrone2MapAdvancedLicensed ||
            ReferenceOutputs.All(x => x.MinimumLicenseLevel == Drone2MapLicenseLevelEnum.Standard);

        public virtual bool CanEnableProduct => Project != null && IsProductLicensed;

        /// <summary>
        /// Whether the product shows why it can't be enabled: by default when it lacks the licence.
        /// </summary>
        public virtual bool ShowDisabledTooltip => !IsProductLicensed;

        /// <summary>
        /// 3D products are made only from the images of a standard (RGB, not fisheye) camera.
        /// </summary>
        protected bool Is3DAllowed => Project != null && Project.IsRGBProject && !Project.IsFishEyeProject;

        /// <summary>
        /// True while RefreshAsync loads the settings, so setters don't write them back.
        /// </summary>
        protected bool IsRefreshing { get; private set; }

        protected virtual bool IsOutputPartOfThisModel(IProjectOutput output) =>
            output != null && OutputsInProductModel.Contains(output.Type);

        /// <summary>
        /// The output whose folder on disk is the product's (null when there is none).
        /// </summary>
        protected virtual Task<IProjectOutput> GetOutputProductForOnDiskFolderAsync() =>
            Task.FromResult(ExistingOutputs.FirstOrDefault());

        /// <summary>
        /// Reads the product's settings from the project.
        /// </summary>
        protected virtual void LoadOutputSettings()
        {
        }

        /// <summary>
        /// A setting that a project changed; models that show a setting take its new value.
        /// </summary>
        protected virtual void HandleOutputProductSettingUpdated(OutputProductSettingUpdatedEventArgs args)
        {
        }

        /// <summary>
        /// Runs before the product is made again.
        /// </summary>
        internal virtual Task OnBeforeRegenerateProductAsync() => Task.CompletedTask;

        /// <summary>
        /// Loads the settings again and tells the bindings that the product's outputs may have
        /// changed.
        /// </summary>
        public virtual Task RefreshAsync()
        {
            IsRefreshing = true;
            try
            {
                LoadOutputSettings();
            }
            finally
            {
                IsRefreshing = false;
            }
            NotifyPropertyChanged(nameof(ExistingOutputs));
            NotifyPropertyChanged(nameof(ProductExists));
            NotifyPropertyChanged(nameof(CanEnableProduct));
            return Task.CompletedTask;
        }
    }
}
