/*
 * Builds paths: a relative path between two entries through file URIs, an absolute path from a
 * relative one and a base, and a free file name with a numbered suffix. GetFullName gives both
 * path methods directories that end in a separator.
 */
using System;
using System.IO;

namespace ArcGIS.Desktop.Workflow.Client.Utilities
{
	internal static class PathUtilities
	{
		private static string GetFullName(FileSystemInfo path)
		{
			string fullName = path.FullName;
			// Without the trailing separator, Uri treats a directory as a file, and relative
			// results would start from its parent.
			if (path is DirectoryInfo && fullName[fullName.Length - 1] != Path.DirectorySeparatorChar)
				fullName += Path.DirectorySeparatorChar.ToString();
			return fullName;
		}

		public static string GetRelativePath(FileSystemInfo from, FileSystemInfo relativeTo)
		{
			if (from == null)
				throw new ArgumentNullException("from");
			if (relativeTo == null)
				throw new ArgumentNullException("relativeTo");

			string fromName = GetFullName(from);
			string toName = GetFullName(relativeTo);

			Uri fromUri = new Uri(fromName);
			Uri toUri = new Uri(toName);

			// Gives from relative to relativeTo: with relativeTo C:\a\b and from C:\a\b\c d.txt,
			// the URI yields c%20d.txt, which is unescaped to c d.txt, and separators come out as
			// forward slashes.
			return Uri.UnescapeDataString(toUri.MakeRelativeUri(fromUri).OriginalString);
		}

		/// <summary>
		/// Makes an absolute path from a relative path.
		/// </summary>
		/// <param name="relativePath">Relative path to make absolute.</param>
		/// <param name="relativeTo">Absolute base path to use when generating the absolute path for <paramref name="relativePath"/>.</param>
		/// <returns>The absolute path of <paramref name="relativePath"/>.</returns>
		public static string MakeAbsolutePath(string relativePath, FileSystemInfo relativeTo)
		{
			if (relativeTo is FileInfo)
				relativeTo = ((FileInfo)relativeTo).Directory!;

			var fi = new FileInfo(Path.GetFullPath(Path.Combine(GetFullName(relativeTo), relativePath)));
			return fi.FullName;
		}

		public static string MakeUniqueName(string absoluteName)
		{
			const int MaxFilenameIndex = short.MaxValue;
			var uniqueName = absoluteName;

			string nameFirstPart = null!;
			string nameExtension = null!;
			string path = null!;

			int fileNameIndex = 0;
			while (File.Exists(uniqueName) && fileNameIndex < MaxFilenameIndex)
			{
				if (nameFirstPart == null)
				{
					var file = new FileInfo(absoluteName);
					path = file.DirectoryName!;
					nameFirstPart = Path.GetFileNameWithoutExtension(file.Name);
					nameExtension = file.Extension;
				}

				// The suffix counts from the original name, so report.txt becomes report (1).txt,
				// then report (2).txt; after 32767 tries the last name built is returned.
				uniqueName = Path.Combine(path, string.Format("{0} ({1}){2}", nameFirstPart, ++fileNameIndex, nameExtension));
			}

			return uniqueName;
		}
	}
}
