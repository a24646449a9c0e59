// Stand-in for the shell library (QuaneniaSoftware.Shell): the program browses folders through the
// desktop shell's objects; here a shell object is a file or folder of the file system, and a shortcut
// (.lnk file, or a symbolic link) is resolved from the file itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace QuaneniaSoftware.Shell
{
	/// <summary>A file or folder as the shell shows it.</summary>
	public interface IShellObject : IDisposable
	{
		string Name { get; }

		string ParsingName { get; }

		string RelativeParsingName { get; }

		string FileSystemPath { get; }

		bool IsFolder { get; }

		bool IsLink { get; }

		bool IsVirtual { get; }

		IEnumerable<IShellObject> Children { get; }
	}

	/// <summary>Creates shell objects from their parsing names (file system paths).</summary>
	public sealed class WindowsShellService : IDisposable
	{
		/// <summary>Throws FileNotFoundException when nothing stands at the path.</summary>
		public IShellObject CreateObjectForParsingName(string parsingName)
		{
			if (string.IsNullOrEmpty(parsingName))
				throw new ArgumentNullException(nameof(parsingName));
			string path = Path.GetFullPath(parsingName);
			if (!Directory.Exists(path) && !File.Exists(path))
				throw new FileNotFoundException("No file or folder at " + parsingName, parsingName);
			return new FileSystemShellObject(path);
		}

		public void Dispose()
		{
		}
	}

	internal sealed class FileSystemShellObject : IShellObject
	{
		private readonly string _path;

		internal FileSystemShellObject(string path)
		{
			_path = Path.TrimEndingDirectorySeparator(path);
		}

		public string ParsingName => _path;

		public string RelativeParsingName => Path.GetFileName(_path);

		public string FileSystemPath => _path;

		public bool IsVirtual => false;

		public bool IsLink => ShortcutResolver.IsShortcut(_path);

		/// <summary>The file name; a shortcut's .lnk extension is not shown.</summary>
		public string Name
		{
			get
			{
				string name = Path.GetFileName(_path);
				if (string.IsNullOrEmpty(name))
					return _path;
				return _path.EndsWith(".lnk", StringComparison.OrdinalIgnoreCase) ? Path.GetFileNameWithoutExtension(name) : name;
			}
		}

		/// <summary>A folder, or a shortcut whose target is a folder.</summary>
		public bool IsFolder => Directory.Exists(IsLink ? ShortcutResolver.GetPath(_path) ?? string.Empty : _path);

		public IEnumerable<IShellObject> Children
		{
			get
			{
				string folder = IsLink ? ShortcutResolver.GetPath(_path) : _path;
				if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
					return Array.Empty<IShellObject>();
				return Directory.EnumerateFileSystemEntries(folder).OrderBy(p => p, StringComparer.OrdinalIgnoreCase)
					.Select(p => (IShellObject)new FileSystemShellObject(p)).ToList();
			}
		}

		public override bool Equals(object obj) => obj is FileSystemShellObject other && string.Equals(other._path, _path, StringComparison.Ordinal);

		public override int GetHashCode() => _path.GetHashCode();

		public void Dispose()
		{
		}
	}

	/// <summary>Resolves shortcuts to the path they point at.</summary>
	public static class ShortcutResolver
	{
		internal static bool IsShortcut(string path)
		{
			if (string.IsNullOrEmpty(path))
				return false;
			if (path.EndsWith(".lnk", StringComparison.OrdinalIgnoreCase) && File.Exists(path))
				return true;
			try
			{
				return new FileInfo(path).LinkTarget != null;
			}
			catch (IOException)
			{
				return false;
			}
		}

		/// <summary>
		/// The target of a shortcut (a .lnk file or a symbolic link); any other path is returned as
		/// it is. Null when a shortcut's target can't be read from it.
		/// </summary>
		public static string GetPath(string path)
		{
			if (!IsShortcut(path))
				return path;
			FileSystemInfo target = new FileInfo(path).ResolveLinkTarget(returnFinalTarget: true);
			if (target != null)
				return target.FullName;
			try
			{
				return ReadLinkTarget(File.ReadAllBytes(path));
			}
			catch (IOException)
			{
				return null;
			}
		}

		/// <summary>
		/// Reads the target from a shell link file: the header, an optional item id list, then the
		/// link info with the local base path (or the network share name) and the common path suffix.
		/// </summary>
		private static string ReadLinkTarget(byte[] data)
		{
			const int HeaderSize = 0x4C;
			if (data.Length < HeaderSize || BitConverter.ToInt32(data, 0) != HeaderSize)
				return null;
			int flags = BitConverter.ToInt32(data, 0x14);
			int offset = HeaderSize;
			if ((flags & 0x1) != 0)
				offset += 2 + BitConverter.ToUInt16(data, offset);
			if ((flags & 0x2) == 0 || offset + 28 > data.Length)
				return null;
			int infoFlags = BitConverter.ToInt32(data, offset + 8);
			string basePath;
			if ((infoFlags & 0x1) != 0)
			{
				basePath = ReadAnsi(data, offset + BitConverter.ToInt32(data, offset + 16));
			}
			else if ((infoFlags & 0x2) != 0)
			{
				int network = offset + BitConverter.ToInt32(data, offset + 20);
				basePath = ReadAnsi(data, network + BitConverter.ToInt32(data, network + 8));
			}
			else
			{
				return null;
			}
			string suffix = ReadAnsi(data, offset + BitConverter.ToInt32(data, offset + 24));
			if (suffix.Length > 0 && !basePath.EndsWith("\\"))
				basePath += "\\";
			return basePath + suffix;
		}

		private static string ReadAnsi(byte[] data, int start)
		{
			int end = start;
			while (end < data.Length && data[end] != 0)
				end++;
			return Encoding.Latin1.GetString(data, start, end - start);
		}
	}
}
