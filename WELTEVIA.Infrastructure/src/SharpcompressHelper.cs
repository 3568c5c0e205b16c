/*
 * Packs files or a whole directory tree into an uncompressed tar archive, and extracts archives
 * with SharpCompress, overwriting existing files.
 */
using SharpCompress.Common;
using SharpCompress.Readers;
using SharpCompress.Writers;
using System.Collections.Generic;
using System.IO;

namespace WELTEVIA.Infrastructure
{
    public static class SharpcompressHelper
    {
        /// <summary>
        /// Each file is stored under its bare file name, so directory structure is dropped and two
        /// inputs with the same name become two entries with that name.
        /// </summary>
        public static void CompressFiles(List<string> files, string tarFile)
        {
            using (Stream stream = File.OpenWrite(tarFile))
            {
                using (var writer = WriterFactory.Open(stream, ArchiveType.Tar, new WriterOptions(CompressionType.None)))
                {
                    foreach (string file in files)
                    {
                        string fileName = Path.GetFileName(file);
                        writer.Write(fileName, file);
                    }
                }
            }
        }
        /// <summary>
        /// Adds every file matching * under sourcePath, including all subdirectories.
        /// </summary>
        public static void CompressDir(string sourcePath, string tarFile)
        {
            using (Stream stream = File.OpenWrite(tarFile))
            {
                using (var writer = WriterFactory.Open(stream, ArchiveType.Tar, new WriterOptions(CompressionType.None)))
                {
                    writer.WriteAll(sourcePath, "*", SearchOption.AllDirectories);
                }
            }
        }
        public static void Decompress(string tarFile, string destinationPath)
        {
            using (Stream stream = File.OpenRead(tarFile))
            {
                // ReaderFactory detects the archive format from the stream, so reading is not
                // limited to tar.
                var reader = ReaderFactory.Open(stream);
                while (reader.MoveToNextEntry())
                {
                    // Directory entries are skipped. ExtractFullPath keeps each entry's path below
                    // destinationPath, and Overwrite replaces files already there.
                    if (!reader.Entry.IsDirectory)
                    {

                        reader.WriteEntryToDirectory(destinationPath, new ExtractionOptions()
                        {
                            ExtractFullPath = true,
                            Overwrite = true
                        });
                    }
                }
            }
        }
    }
}
