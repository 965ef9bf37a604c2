using System.IO;

namespace TextCorpusStatistics
{
    /// <summary>
    /// Writes lines of text to a file
    /// </summary>
    public interface ITextCorpusWriter
    {
        void Open(string fileName);
        void WriteLine(string text);
        void Close();
    }

    /// <summary>
    /// Writes UTF-8 text files into one output directory ("" is the current directory)
    /// </summary>
    public class TextCorpusWriter : ITextCorpusWriter
    {
        private readonly string outputDir;
        private readonly bool append;
        /// <summary>
        /// Null until Open, so WriteLine and Close need Open first.
        /// </summary>
        private StreamWriter stream;

        public TextCorpusWriter(string outputDir, bool append)
        {
            this.outputDir = outputDir;
            this.append = append;
        }

        public void Open(string fileName)
        {
            // GetFileName drops any directory in fileName, so output always lands in outputDir.
            // When append is false, an existing file is overwritten.
            stream = new StreamWriter(Path.Combine(outputDir, Path.GetFileName(fileName)), append);
        }

        public void WriteLine(string text)
        {
            stream.WriteLine(text);
        }

        public void Close()
        {
            // Closing flushes, so lines written without Close may never reach the file.
            stream.Close();
        }
    }
}
