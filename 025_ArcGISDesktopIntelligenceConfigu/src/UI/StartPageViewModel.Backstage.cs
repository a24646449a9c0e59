namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
    internal sealed partial class StartPageViewModel
    {
        /// <summary>The backstage tab names the flag isOnBackstage; it is the constructor's isOnBackStage.</summary>
        internal StartPageViewModel(bool isOnBackstage, bool _ = false) : this(isOnBackStage: isOnBackstage)
        {
        }
    }
}
