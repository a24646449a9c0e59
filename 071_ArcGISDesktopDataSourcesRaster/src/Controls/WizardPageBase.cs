/*
 * Abstract base for wizard pages built on ContentsProviderBase, adding IsValid and Applies flags
 * that raise change notifications, and navigation hooks that by default allow every move.
 * Subclasses react to OnWizardDataChanged and update the flags through the protected setters.
 * Running geoprocessing tools clears IsValid. HostAsWizard gives access to the wizard when the
 * host is one.
 */
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
    internal abstract class WizardPageBase : ContentsProviderBase, IWizardPage
    {
        #region Fields

        private bool _isValid;
        /// <summary>
        /// A new page applies by default, but IsValid starts false, so the page is not valid until
        /// a subclass sets it.
        /// </summary>
        private bool _applies = true;

        #endregion

        #region Constructors

        protected WizardPageBase(IContentsProviderHost host, string uid, string title)
            : base(host, uid, title)
        {
            // The tooltips start empty rather than null; only subclasses can change them.
            Tooltip = string.Empty;
            DisabledTooltip = string.Empty;
        }

        #endregion

        #region IWizardPage

        public abstract void OnWizardDataChanged();

        public bool IsValid
        {
            get { return _isValid; }
            protected set { SetProperty(ref _isValid, value, () => IsValid); }
        }

        public bool Applies
        {
            get { return _applies; }
            protected set { SetProperty(ref _applies, value, () => Applies); }
        }

        public string Tooltip { get; protected set; }
        public string DisabledTooltip { get; protected set; }

        public virtual Task OnBeforeActivateAsync()
        {
            return Task.CompletedTask;
        }

        public virtual Task<bool> OnBeforeWizardMovingToPreviousPageAsync()
        {
            return Task.FromResult(true);
        }

        public virtual Task<bool> OnBeforeWizardMovingToNextPageAsync()
        {
            return Task.FromResult(true);
        }

        public virtual Task<bool> OnBeforeWizardJumpingToAnotherPageAsync()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Once tools start running, the page stays invalid until a subclass sets IsValid again.
        /// </summary>
        protected override void OnBeforeExecuteGPTools()
        {
            IsValid = false;
        }

        #endregion

        #region Properties

        public bool HostIsWizard => Host is IWizard;

        /// <summary>
        /// HostAsWizard is null whenever HostIsWizard is false.
        /// </summary>
        public IWizard HostAsWizard => Host as IWizard;

        #endregion
    }
}
