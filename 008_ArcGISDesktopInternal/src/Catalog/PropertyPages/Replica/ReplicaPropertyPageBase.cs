using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Editing;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    /// <summary>
    /// <para>This class defines the common functionality of a replica's property page.</para>
    /// </summary>
    internal class ReplicaPropertyPageBase : ProjectItemPropertyPage
    {
        protected ReplicaViewModel _replicaVM;

        #region Constructor

        /// <summary>
        /// <para>Initializes a new instance of the ReplicaPropertyPageBase class.</para>
        /// </summary>
        public ReplicaPropertyPageBase() : base()
        {
          
        }
        
        
        #endregion

        #region Public Methods

        /// <summary>
        /// Initialization for the user interface.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // Uses the first ReplicaViewModel found in the page data. If there is none, _replicaVM
            // is not changed and may stay null.
            for (int i = 0; i < Data.Length; i++)
            {
                if (Data[i] is ReplicaViewModel)
                {
                    _replicaVM = Data[i] as ReplicaViewModel;
                    break;
                }
            }
        }

        #endregion
    }
}
