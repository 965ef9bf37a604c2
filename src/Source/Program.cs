/*
 * Console entry point that reads one input text file, counts its word frequencies and passes the
 * same corpus to a diphone analyser that writes its result to an output file. Main first
 * normalises the arguments: a lone input path gets a default output path, and any other count
 * except two shows usage and aborts. PrepareTextCorpusReader then wraps the input file in a
 * single-corpus multi-reader. That reader goes first to WordCounter and then to DiphoneAnalyser,
 * so both work over the same reader object. Every error is caught and printed in red, and the
 * elapsed time is reported whether or not the run succeeded.
 */
using System;

using System.Diagnostics;
using System.IO;
using TextCorpusStatistics;

namespace MalteseG2P
{
    class Program
    {

        /// <summary>
        /// Specify the source corpus(ora) 
        /// </summary>
        public static MultiTextCorpusReader PrepareTextCorpusReader(string[] args)
        {
            // create an empty text corpus reader
            MultiTextCorpusReader reader = new MultiTextCorpusReader();

            // concatenate multiple text corpora by adding them to the reader

            string docRegEx = "";
            // Only args[0] is read here, so Main must already have ensured there are two
            // arguments; a relative path is resolved against the current working directory.
            string filePathInput = args[0];
            if (!Path.IsPathRooted(filePathInput))
            {
                filePathInput = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + filePathInput;
            }

            // The reader takes a directory and a file name separately, so the absolute path is
            // split. For example, a path ending in "test\maltese.txt" gives the file name
            // "maltese.txt" and the directory up to "test".
            string fileName = Path.GetFileName(filePathInput);
            string dirPath = Path.GetDirectoryName(filePathInput);

            Console.WriteLine("Input file is [{0}]", filePathInput);
            Console.WriteLine("Output file is [{0}]", args[1]);
            Console.WriteLine();

            // Only the named file in that one directory is searched, with no subfolders, and lines
            // are read as information lines with no custom separators.
            SearchOption searchSubDirsOption = SearchOption.TopDirectoryOnly;
            ReadOption fileReadOption = ReadOption.byInformationLines;
            char[] lineSeparators = null;
            // This cap on returned text chunks is set high so that, in practice, the whole file is
            // read rather than a sample.
            int maxLines = 99999999;

            TextCorpusReader inputCorpus =
                new TextCorpusReader(
                docRegEx, dirPath, fileName, searchSubDirsOption, fileReadOption, lineSeparators);
            // read all data
            inputCorpus.MaxTextChunksToReturn = maxLines;

            // The multi-reader holds just this one corpus, though more could be added before it is
            // returned.
            reader.AddCorpus(inputCorpus);

            Console.WriteLine();

            return reader;

        }

        public static void showBanner()
        {
            // The colour is reset at the end so that later output is not printed in magenta.
            Console.ForegroundColor = ConsoleColor.Magenta;
            Console.WriteLine("------------------------------------------------");
            Console.WriteLine(" MalteseG2P");
            Console.WriteLine(" v0.2 (27-2-2013)");
            Console.WriteLine(" (c) Jane Doe, Example Labs Ltd.");
            Console.WriteLine();
            Console.WriteLine(" 1 Sample Street, Exampletown EX 1234.");
            Console.WriteLine(" Email:  research@examplelabs.example");
            Console.WriteLine();
            Console.WriteLine("------------------------------------------------");
            Console.WriteLine();
            Console.ResetColor();
        }

        /// <summary>
        /// Shown only when the argument count is wrong, just before Main throws.
        /// </summary>
        public static void showHelp()
        {
            Console.WriteLine();
            Console.WriteLine("  Usage:");
            Console.WriteLine();
            Console.WriteLine("     MalteseG2P.exe  <input file>");
            Console.WriteLine("     MalteseG2P.exe  <input file> <output file>");
            Console.WriteLine();
            Console.WriteLine("  where:");
            Console.WriteLine();
            Console.WriteLine("     <input file> is the input text file containing Maltese text in Unicode format (UTF-8).");
            Console.WriteLine("         If no path is specified, the program looks for the input file within the current");
            Console.WriteLine("         working directory.");
            Console.WriteLine("     <output file> is the generated output text file containing the phonemic transcription.");
            Console.WriteLine("         If no output file is specified, then the program will use the name of the input file,");
            Console.WriteLine("         and save the output file in the current working directory.");
            Console.WriteLine();
            Console.WriteLine("  Example:");
            Console.WriteLine();
            Console.WriteLine("     MalteseG2P.exe  c:\\test\\maltese.txt  c:\\output\\output.txt");
            Console.WriteLine("     MalteseG2P.exe  \"c:\\test\\San Dimitri.txt\"  \"c:\\output\\San Dimitri g2p.txt\" ");
            Console.WriteLine("     MalteseG2P.exe  c:\\test\\maltese.txt");
            Console.WriteLine();
            Console.WriteLine("   In the third example, an output file is generated with filename \"maltese.g2p.txt\".");
            Console.WriteLine("   If a filename or path contains a space, then it needs to be enclosed in \"...\" as in the 2nd example.");
            Console.WriteLine();
            Console.WriteLine();

        }

        static void Main(string[] args)
        {
            Stopwatch stopWatch = new Stopwatch();
            // Timing starts before argument checks, so the reported time covers failed runs too.
            stopWatch.Start();

            try
            {

                showBanner();

                // process cmd-line args
                if (args.Length == 1)
                {
                    // default name if no output file is specified
                    Console.WriteLine("No output file specified. Using name of input file...");
                    Console.WriteLine();

                    // The output goes to the current working directory, not the input's directory.
                    // For example, the input "c:\test\maltese.txt" gives "<cwd>\maltese.g2p.txt",
                    // with ".g2p" placed before the original extension.
                    string defaultOutputFileName =
                        Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(args[0]) + ".g2p" + Path.GetExtension(args[0]);

                    // Replacing args lets the two-argument check and all later code treat this
                    // case like an explicit output path.
                    args = new string[] {
                    args[0],
                    defaultOutputFileName
                };
                }

                // Zero arguments, or three or more, end up here; the exception is caught below and
                // its message is printed as an error.
                if (args.Length != 2)
                {
                    showHelp();
                    throw new Exception("No input file specified. See the program usage instructions above.");
                }
                Console.WriteLine("Current working directory is [{0}].", Directory.GetCurrentDirectory());

                // (A) create text corpora reader

                // get the text corpora
                ITextCorpusReader reader = PrepareTextCorpusReader(args);

                // (B) run word counter
                //     Count all word frequencies
                WordCounter counter = new WordCounter();
                // The same reader instance is later handed to the analyser.
                counter.count(reader);

                Console.WriteLine();

                // (C) do classification using DiphoneAnalyser test class
                
                // text corpus writer
                ITextCorpusWriter writer = new TextCorpusWriter(Path.GetDirectoryName(args[1]), false);


                // create analyzer
                DiphoneAnalyser analyser = new DiphoneAnalyser();

                // process entire corpus
                analyser.process(reader, writer, args[1]);

                Console.WriteLine();

            }
            catch (Exception e)
            {
                // Only the exception message is shown, and control then falls through to the
                // finally block.
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine();
                Console.WriteLine("*** ERROR DETECTED!");
                Console.WriteLine(e.Message);
                Console.WriteLine();
                Console.ResetColor();
            }
            finally
            {

                // Because this runs in finally, the execution time and exit message print after
                // both success and error.
                stopWatch.Stop();

                // Get the elapsed time as a TimeSpan value.
                TimeSpan ts = stopWatch.Elapsed;

                // The TimeSpan is written in its default hours:minutes:seconds format with
                // fractional seconds.
                Console.WriteLine("Execution time: {0}  (hh:mm:ss.sss)", ts);


                // all finished
                Console.WriteLine("Program exiting.");
            }
        }
    }
}
