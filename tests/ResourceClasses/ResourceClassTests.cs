using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.ResourceClasses
{
  // The resource classes of the parts (types with a static ResourceManager property) find their
  // resource files: each manifest that a class's resource manager asks for is embedded in the
  // class's assembly, for every part that this test project references.
  public class ResourceClassTests
  {
    private static IEnumerable<Assembly> ReferencedParts([CallerFilePath] string testFile = "")
    {
      string testsFolder = Path.GetDirectoryName(Path.GetDirectoryName(testFile));
      string project = File.ReadAllText(Path.Combine(testsFolder, "Tests.csproj"));
      foreach (Match reference in Regex.Matches(project, "<ProjectReference Include=\"([^\"]+)\""))
      {
        string partProject = Path.Combine(testsFolder, reference.Groups[1].Value.Replace('\\', Path.DirectorySeparatorChar));
        Match name = Regex.Match(File.ReadAllText(partProject), "<AssemblyName>([^<]+)</AssemblyName>");
        yield return Assembly.Load(new AssemblyName(name.Success ? name.Groups[1].Value : Path.GetFileNameWithoutExtension(partProject)));
      }
    }

    private static IEnumerable<Type> LoadableTypes(Assembly assembly)
    {
      // Types that derive from the WPF classes, which the tests leave out, don't load here; the
      // resource classes derive from none.
      try { return assembly.GetTypes(); }
      catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
    }

    // A resource manager reads its assembly's attributes when it is made, and a WPF part's attributes
    // need the WPF assemblies that the tests leave out; such a class's base name is then read from its
    // getter's code: the string that it hands to the ResourceManager, or else the class's full name.
    private static string BaseName(PropertyInfo property)
    {
      try
      {
        return ((ResourceManager)property.GetValue(null)).BaseName;
      }
      catch (TargetInvocationException e) when (e.InnerException is FileNotFoundException)
      {
        byte[] code = property.GetMethod.GetMethodBody().GetILAsByteArray();
        for (int i = 0; i + 4 < code.Length; i++)
        {
          int token = BitConverter.ToInt32(code, i + 1);
          if (code[i] == 0x72 && token >> 24 == 0x70)   // ldstr of a user string
            return property.Module.ResolveString(token);
        }
        return property.DeclaringType.FullName;
      }
    }

    [Fact]
    public void EveryResourceClassFindsItsManifestInItsPart()
    {
      var missing = new List<string>();
      int classes = 0;
      foreach (Assembly part in ReferencedParts())
      {
        foreach (Type type in LoadableTypes(part).Where(t => !t.ContainsGenericParameters))
        {
          PropertyInfo property = type.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
          if (property == null || !typeof(ResourceManager).IsAssignableFrom(property.PropertyType))
            continue;
          classes++;
          string baseName = BaseName(property);
          if (part.GetManifestResourceInfo(baseName + ".resources") == null)
            missing.Add($"{part.GetName().Name}: {type.FullName} ({baseName})");
        }
      }

      Assert.Empty(missing);
      Assert.True(classes > 100, $"only {classes} resource classes found");
    }
  }
}
