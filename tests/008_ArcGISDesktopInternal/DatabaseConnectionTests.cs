/*
 * Tests the connection dialog's derived property, whose value list is loaded through its model
 * container only once the container reports the connection complete. The test Model counts loads,
 * records the resource it was asked for and can throw a set failure, so both the enabled check and
 * the load path are visible. Two saved-connection readers are also fed an entry that has no equals
 * sign.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using Xunit;

namespace Tests.Catalog
{
  public class DatabaseConnectionTests
  {
    private sealed class Model : IDatabaseConnectionModelContainer
    {
      public bool Complete;
      public int Loads;
      public string Resource;
      public Exception Failure;

      /// <summary>
      /// Only Complete decides; the arguments are ignored, and the tests set Complete before
      /// calling CheckEnabled.
      /// </summary>
      public bool IsDerivedEnabled(string isEnabledParameter, IDictionary<string, ConnectionPropertyBase> connectionProperties) => Complete;

      public Task<ObservableCollection<string>> LoadDerived(string loadFuncParameter, IDictionary<string, ConnectionPropertyBase> connectionProperties)
      {
        Loads++;
        Resource = loadFuncParameter;
        // Thrown directly rather than as a faulted task, and the property still has to turn it
        // into its error message.
        if (Failure != null) throw Failure;
        // Returned unsorted; the property shows them as "gis", "sales".
        return Task.FromResult(new ObservableCollection<string> { "sales", "gis" });
      }
    }

    [Fact]
    public async Task DatabaseListIsFetchedOnceTheConnectionIsComplete()
    {
      var model = new Model();
      // The arguments are the name, the message shown while the connection is incomplete, and the
      // resource passed to LoadDerived.
      var database = new DerivedProperty(model, new DerivedPropertyInfo("Database", "Fill in the instance first", "databases"));
      var properties = new Dictionary<string, ConnectionPropertyBase> { ["Database"] = database };

      // Before CheckEnabled, loading only shows the incomplete message and never calls the model.
      await database.LoadDerived();
      Assert.Equal("Fill in the instance first", database.DerivedErrorMessage);
      Assert.Equal(0, model.Loads);

      model.Complete = true;
      database.CheckEnabled(properties);
      await database.LoadDerived();
      Assert.Equal(new[] { "gis", "sales" }, database.DerivedValues);
      Assert.False(database.IsDerivedError);
      Assert.True(database.IsDropDownOpen);
      Assert.Equal("databases", model.Resource);

      // A second load after a successful one does not fetch again, so Loads stays at 1.
      await database.LoadDerived();
      Assert.Equal(1, model.Loads);
    }

    [Fact]
    public async Task FailedFetchShowsItsMessageAndStopsLoading()
    {
      var model = new Model { Complete = true, Failure = new InvalidOperationException("server not found") };
      var database = new DerivedProperty(model, new DerivedPropertyInfo("Database", "incomplete", "databases"));
      // An empty dictionary is enough because the Model ignores it.
      database.CheckEnabled(new Dictionary<string, ConnectionPropertyBase>());

      await database.LoadDerived();

      // The exception's message becomes the error text, the loading flag is cleared and the list
      // stays empty.
      Assert.Equal("server not found", database.DerivedErrorMessage);
      Assert.False(database.IsLoading);
      Assert.Empty(database.DerivedValues);
    }

    [Fact]
    public void SavedHanaConnectionWithAnEntryLackingEqualsStillFillsTheDataSource()
    {
      var dataSource = new TextBoxProperty(new TextBoxPropertyInfo(DatabaseConnectionViewRes.DataSourceLabel, string.Empty, true));
      var properties = new Dictionary<string, ConnectionPropertyBase> { [DatabaseConnectionViewRes.DataSourceLabel] = dataSource };

      // "IS_GEODATABASE" has no '=', yet the DB_CONNECTION_PROPERTIES value still reaches the data
      // source box.
      new HanaDatabaseConnectionModel().PopulateConnectionProperties(
        new[] { "IS_GEODATABASE", "DB_CONNECTION_PROPERTIES=hana1:30015", "USER=gis" }, properties);

      Assert.Equal("hana1:30015", dataSource.TextBoxVal);
    }

    [Fact]
    public void ElasticsearchSavedCredentialsSkipAnEntryLackingEquals()
    {
      var model = new ElasticSearchDatabaseConnectionModel();

      // The entry without '=' does not prevent "USER=elastic" from giving true.
      Assert.True(model.GetSaveCredentials(new[] { "IS_GEODATABASE", "USER=elastic" }));
    }
  }
}
