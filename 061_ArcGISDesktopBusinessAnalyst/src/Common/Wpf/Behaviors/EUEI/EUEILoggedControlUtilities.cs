/*
 * Logs a control click as a command event in the user experience improvement log, tagged with the
 * data source environment. The environment value is read on a QueuedTask and awaited
 * synchronously; if it is empty, a data source serialized from the service replaces it. Every
 * exception is swallowed, so logging never fails a click.
 */
using System;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Wpf.Behaviors.EUEI
{
  using ServiceContracts = global::ServiceContracts;
  internal class EUEILoggedControlUtilities
  {
    #region Public Methods
    public static void LogControlClick(string id)
    {
      try
      {
        // The inner try keeps a failing service call from ending the task; the environment then
        // stays empty.
        var temp = ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run<string>(() =>
          {
            string environment = string.Empty;

            ServiceContracts.IDataSourceService dataSourceService = BAServicesManager.Instance.DataSourceService;
            if (dataSourceService != null)
            {
              try
              {
                environment = dataSourceService.GetDataSourceEnvironmentValue();
              }
              catch
              {
              }
            }

            return environment;
          });


        // Blocks the caller until the queued read finishes, so Result is ready on the next line.
        temp.Wait();

        string tempEnvironment = temp.Result;

        // Get the environment from a datasourceinfo if it doesn't exist.
        if (string.IsNullOrEmpty(tempEnvironment) && BAServicesManager.Instance.DataSourceService != null)
        {
          ServiceContracts.DataSourceInfo info = BAServicesManager.Instance.DataSourceService.GetDataSource(tempEnvironment);
          tempEnvironment = BAServicesManager.Instance.DataSourceService.SerializeDataSource(info);
        }

        // For example, id "Run" gives "BACommand:Run".
        string esriCmdName = "BACommand:" + id;
        string esriCmdSpecial = "D:" + DataSourceSettingsTools.EnvironmentStringToEUEIString(tempEnvironment);

        ArcGIS.Desktop.Internal.Framework.UserExperienceImprovementLog.Log(ArcGIS.Desktop.Internal.Framework.UserExperienceEventType.Command, esriCmdName, esriCmdSpecial);
      }
      catch (Exception)
      {
        // Consume any exceptions happening here
      }
    }
    #endregion Public Methods
  }
}
