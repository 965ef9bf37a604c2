using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace TextCorpusStatistics
{
    /// <summary>
    /// How the files of a corpus are cut into text chunks
    /// </summary>
    public enum ReadOption
    {
        byInformationLines
    }

    /// <summary>
    /// A source of text chunks; each call reads the corpus anew
    /// </summary>
    public interface ITextCorpusReader
    {
        IEnumerable<string> GetTextChunks();
    }

    /// <summary>
    /// Reads the non-blank lines of the UTF-8 files that match a name (or a wildcard) in a directory
    /// </summary>
    public class TextCorpusReader : ITextCorpusReader
    {
        private readonly string docRegEx;
        private readonly string dirPath;
        private readonly string fileName;
        private readonly SearchOption searchSubDirsOption;
        private readonly char[] lineSeparators;

        /// <summary>
        /// Applied after the blank and regex filters, and to this reader's chunks only.
        /// </summary>
        public int MaxTextChunksToReturn { get; set; } = int.MaxValue;

        /// <summary>
        /// Only chunks matching docRegEx are returned; null lineSeparators means line breaks
        /// </summary>
        public TextCorpusReader(string docRegEx, string dirPath, string fileName, SearchOption searchSubDirsOption, ReadOption fileReadOption, char[] lineSeparators)
        {
            this.docRegEx = docRegEx;
            this.dirPath = dirPath;
            this.fileName = fileName;
            this.searchSubDirsOption = searchSubDirsOption;
            // \r and \n split separately, and the empty piece between them in "\r\n" is dropped as
            // blank.
            this.lineSeparators = lineSeparators ?? new char[] { '\r', '\n' };
        }

        public IEnumerable<string> GetTextChunks()
        {
            string[] files = Directory.GetFiles(dirPath, fileName, searchSubDirsOption);
            // Checked when GetTextChunks is called, not when its result is enumerated, so a
            // missing input fails before anything is read.
            if (files.Length == 0)
            {
                throw new FileNotFoundException("Input file not found: " + Path.Combine(dirPath, fileName));
            }

            // Lazy: each file is read whole only when enumeration reaches it, and Take stops
            // further files being read once the limit is met. IsMatch searches anywhere in a
            // chunk; anchor with ^ to match its start.
            return files
                .SelectMany(file => File.ReadAllText(file, Encoding.UTF8).Split(lineSeparators))
                .Where(chunk => !string.IsNullOrWhiteSpace(chunk) && Regex.IsMatch(chunk, docRegEx))
                .Take(MaxTextChunksToReturn);
        }
    }

    /// <summary>
    /// Concatenates the chunks of several corpora, in the order they were added
    /// </summary>
    public class MultiTextCorpusReader : ITextCorpusReader
    {
        private readonly List<ITextCorpusReader> corpora = new List<ITextCorpusReader>();

        public void AddCorpus(ITextCorpusReader corpus)
        {
            corpora.Add(corpus);
        }

        public IEnumerable<string> GetTextChunks()
        {
            // Each corpus is read only after the previous one is exhausted, and every call reads
            // them all again.
            return corpora.SelectMany(corpus => corpus.GetTextChunks());
        }
    }
}
