using System;
using System.IO;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// A set of named files: a folder, files held in memory, or a file on the web.
    /// </summary>
    [Serializable]
    public abstract class FileContainer
    {
        /// <summary>
        /// Gets the name of the container, such as its folder.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Gets the names of the files.
        /// </summary>
        public abstract string[] Names { get; }

        public abstract FileContainer Clone();

        public abstract bool Contains(string name);

        /// <summary>
        /// Creates a file and returns a writable stream.
        /// </summary>
        public abstract Stream Create(string name);

        public abstract Stream OpenRead(string name);

        public byte[] ReadAllBytes(string name)
        {
            using (Stream stream = OpenRead(name))
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }

        /// <summary>
        /// A name like the given one that no file of the container has yet: "image.bin", then
        /// "image1.bin", "image2.bin"...
        /// </summary>
        public string GetFreeName(string name)
        {
            string baseName = Path.GetFileNameWithoutExtension(name);
            string extension = Path.GetExtension(name);
            string result = name;
            for (int i = 1; Contains(result); i++)
            {
                result = baseName + i.ToString(System.Globalization.CultureInfo.InvariantCulture) + extension;
            }
            return result;
        }

        /// <summary>
        /// Copies a file of another container into this one under a name of its own.
        /// </summary>
        public void Copy(FileContainer source, string sourceName, string targetName)
        {
            using (Stream input = source.OpenRead(sourceName))
            using (Stream output = Create(targetName))
            {
                input.CopyTo(output);
            }
        }

        public void WriteAllBytes(string name, byte[] bytes)
        {
            using (Stream stream = Create(name))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }
    }

    /// <summary>
    /// A file in a <see cref="FileContainer"/>.
    /// </summary>
    [Serializable]
    public class FileSource
    {
        private FileSource(FileContainer directory, string fileName)
        {
            Directory = directory;
            FileName = fileName;
        }

        public FileContainer Directory { get; private set; }

        public string FileName { get; private set; }

        public static FileSource Create(FileContainer directory, string fileName)
        {
            if (directory == null)
                throw new ArgumentNullException(nameof(directory));
            return new FileSource(directory, fileName);
        }

        /// <summary>
        /// A file held in memory, in a frozen container of its own.
        /// </summary>
        public static FileSource Create(string fileName, byte[] content)
        {
            var container = new InMemoryFileContainer();
            container.AddFile(fileName, content);
            container.Freeze();
            return new FileSource(container, fileName);
        }

        public byte[] ReadAllBytes()
        {
            return Directory.ReadAllBytes(FileName);
        }

        public override bool Equals(object obj)
        {
            return obj is FileSource other && Equals(Directory, other.Directory) && string.Equals(FileName, other.FileName, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return (FileName ?? "").ToLowerInvariant().GetHashCode();
        }

        public override string ToString()
        {
            return FileName;
        }
    }

    /// <summary>
    /// A file container that is a folder on disk.
    /// </summary>
    public interface IDirectory
    {
        string Directory { get; }
    }

    /// <summary>
    /// Where a report is written, and in which format.
    /// </summary>
    public interface IReportOutput
    {
        /// <summary>
        /// The format, such as "pdf", "xlsx", "html" or "csv".
        /// </summary>
        string Format { get; }

        /// <summary>
        /// Creates the stream the report is written to; the caller disposes it.
        /// </summary>
        Stream CreateOutput();
    }

    /// <summary>
    /// An output written as files in a folder.
    /// </summary>
    public interface IFileOutput
    {
        string FolderPath { get; }

        string ReportName { get; }

        void AddOutputFile(string fileName);

        System.Collections.Generic.IEnumerable<string> GetAllOutputNames();
    }
}
