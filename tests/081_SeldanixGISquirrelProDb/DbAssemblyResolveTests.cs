using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using Seldanix.GISquirrel.Pro.Db;
using Xunit;

namespace Tests.SeldanixGISquirrelProDb
{
  public class DbAssemblyResolveTests
  {
    // Job: a dependency that stands only in a plugin folder of the database classes (a folder the
    // runtime does not probe, as the add-in folder in the program) is loaded by the resolve
    // handler that the SQL Server class hooks when it starts, without the runtime asking the
    // handlers again for the same assembly.
    [Fact]
    public void DependencyInAPluginFolderIsResolved()
    {
      string name = "GisquirrelDependency" + Guid.NewGuid().ToString("N");
      string folder = Path.Combine(Path.GetTempPath(), name);
      Directory.CreateDirectory(folder);
      var builder = new PersistedAssemblyBuilder(new AssemblyName(name), typeof(object).Assembly);
      builder.DefineDynamicModule(name).DefineType(name + ".Marker", TypeAttributes.Public).CreateType();
      builder.Save(Path.Combine(folder, name + ".dll"));

      RuntimeHelpers.RunClassConstructor(typeof(DbMssql).TypeHandle);
      Type database = typeof(DbMssql).BaseType;
      MethodInfo handler = database.GetMethod("OnAssemblyResolve", BindingFlags.NonPublic | BindingFlags.Static);
      var pluginPaths = (HashSet<string>)database.GetField("_pluginPaths", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
      var hooked = (ResolveEventHandler)Delegate.CreateDelegate(typeof(ResolveEventHandler), handler);
      // While the handler runs, a second request for the same assembly is counted and refused
      // (the hooked handler is unhooked meanwhile, so such a request cannot loop).
      int askedAgain = 0;
      ResolveEventHandler again = (sender, args) =>
      {
        if (args.Name.StartsWith(name + ",", StringComparison.Ordinal))
        {
          askedAgain++;
          throw new FileNotFoundException(args.Name);
        }
        return null;
      };
      AppDomain.CurrentDomain.AssemblyResolve -= hooked;
      AppDomain.CurrentDomain.AssemblyResolve += again;
      pluginPaths.Add(folder);
      try
      {
        var loaded = (Assembly)handler.Invoke(null, new object[] { AppDomain.CurrentDomain, new ResolveEventArgs(name + ", Version=0.0.0.0, Culture=neutral, PublicKeyToken=null") });

        Assert.Equal(0, askedAgain);
        Assert.NotNull(loaded);
        Assert.NotNull(loaded.GetType(name + ".Marker"));
      }
      finally
      {
        pluginPaths.Remove(folder);
        AppDomain.CurrentDomain.AssemblyResolve -= again;
        AppDomain.CurrentDomain.AssemblyResolve += hooked;
        Directory.Delete(folder, true);
      }
    }
  }
}
