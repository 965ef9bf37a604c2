/*
 * Exercises the program end to end and its parts alone: Run redirects Console.Out and calls the
 * assembly's entry point, Input writes a fixed in.txt into a temporary directory, and the tests
 * check output files, console text, single-word transcriptions, word counts and chunk reading.
 */
using System;
using System.IO;
using MalteseG2P;
using TextCorpusStatistics;
using Xunit;

public class ProgramTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own fresh directory.
    /// </summary>
    private readonly string dir = Directory.CreateTempSubdirectory().FullName;

    /// <summary>
    /// Runs the program through its entry point and returns what it printed
    /// </summary>
    private static string Run(params string[] args)
    {
        StringWriter console = new StringWriter();
        Console.SetOut(console);
        // The args array is wrapped in an object array so it reaches Main as its one string[]
        // parameter instead of being spread as separate arguments.
        typeof(DiphoneAnalyser).Assembly.EntryPoint.Invoke(null, new object[] { args });
        return console.ToString();
    }

    private string Input(params string[] lines)
    {
        string path = Path.Combine(dir, "in.txt");
        File.WriteAllLines(path, lines);
        return path;
    }

    [Fact]
    public void TranscribesEveryLineIntoTheOutputFile()
    {
        string output = Path.Combine(dir, "out.txt");
        // The blank middle line is dropped by the reader, so two output lines are expected; "ħobż"
        // appears twice, giving 6 words but 5 distinct.
        string console = Run(Input("Il-kelb tal-ġar.", "", "Ħobż u ġobon, ħobż!"), output);

        Assert.Equal(new[] { "ilkɛlp taldʒar", "ħɔps u dʒɔbɔn ħɔps" }, File.ReadAllLines(output));
        Assert.Contains("Words counted: 6 (5 distinct)", console);
    }

    [Fact]
    public void WritesTheDefaultOutputFileInTheCurrentDirectory()
    {
        Input("xemx");
        string cwd = Directory.GetCurrentDirectory();
        // The relative "in.txt" and the default output both resolve against the current directory;
        // the finally block restores it for later tests.
        Directory.SetCurrentDirectory(dir);
        try
        {
            Run("in.txt");
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
        }

        Assert.Equal(new[] { "ʃɛmʃ" }, File.ReadAllLines(Path.Combine(dir, "in.g2p.txt")));
    }

    [Fact]
    public void ReportsAWrongCall()
    {
        string console = Run();
        Assert.Contains("Usage:", console);
        Assert.Contains("*** ERROR DETECTED!", console);

        string missing = Path.Combine(dir, "missing.txt");
        string output = Path.Combine(dir, "out.txt");
        // With a missing input the printed error must name the path, and no output file may be
        // left behind.
        console = Run(missing, output);
        Assert.Contains("*** ERROR DETECTED!", console);
        Assert.Contains(missing, console);
        Assert.False(File.Exists(output));
    }

    /// <summary>
    /// Traced examples: "bieb" gives b, ɪː, b, and only the final b devoices to p; in "qiegħ" the
    /// final għ becomes ħ, while an initial għ in "Għada" is silent.
    /// </summary>
    [Theory]
    [InlineData("kelb", "kɛlp")]
    [InlineData("ħobż", "ħɔps")]
    [InlineData("triq", "triʔ")]
    [InlineData("żiemel", "zɪːmɛl")]
    [InlineData("Għada", "ada")]
    [InlineData("qiegħ", "ʔɪːħ")]
    [InlineData("ċaqċiq", "tʃaʔtʃiʔ")]
    [InlineData("Żebbuġ", "zɛbbutʃ")]
    [InlineData("xemx", "ʃɛmʃ")]
    [InlineData("il-kelb", "ilkɛlp")]
    [InlineData("ta'", "ta")]
    [InlineData("fih", "fiħ")]
    [InlineData("zokk", "tsɔkk")]
    [InlineData("bieb", "bɪːp")]
    [InlineData("Xagħra", "ʃara")]
    public void TranscribesAWord(string word, string phonemes)
    {
        Assert.Equal(phonemes, new DiphoneAnalyser().transcribe(word));
    }

    [Fact]
    public void CountsWordsInAnyCaseJoinedByHyphensAndApostrophes()
    {
        // An empty pattern matches every chunk, and null separators cut at line breaks.
        TextCorpusReader reader = new TextCorpusReader("", dir, Path.GetFileName(Input("Kelb, kelb! Il-kelb ta' x-xemx.")), SearchOption.TopDirectoryOnly, ReadOption.byInformationLines, null);
        WordCounter counter = new WordCounter();
        counter.count(reader);

        Assert.Equal(2, counter.WordFrequencies["kelb"]);
        // "Kelb" and "kelb" share one lower-cased key; punctuation is not part of any word.
        Assert.Equal(new[] { "kelb", "il-kelb", "ta'", "x-xemx" }, counter.WordFrequencies.Keys);
    }

    [Fact]
    public void ReadersFilterAndCutTheChunksAndKeepTheOrderOfTheCorpora()
    {
        string fileName = Path.GetFileName(Input("wieħed", "tnejn", "tlieta"));
        TextCorpusReader first = new TextCorpusReader("", dir, fileName, SearchOption.TopDirectoryOnly, ReadOption.byInformationLines, null);
        first.MaxTextChunksToReturn = 2;
        TextCorpusReader second = new TextCorpusReader("^t", dir, fileName, SearchOption.TopDirectoryOnly, ReadOption.byInformationLines, null);
        MultiTextCorpusReader reader = new MultiTextCorpusReader();
        reader.AddCorpus(first);
        reader.AddCorpus(second);

        // The first reader stops after two chunks, the second keeps only lines starting with t,
        // and their chunks follow in the order they were added.
        Assert.Equal(new[] { "wieħed", "tnejn", "tnejn", "tlieta" }, reader.GetTextChunks());
    }
}
