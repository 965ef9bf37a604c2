using System;
using System.Collections.Generic;
using System.Linq;
using TextCorpusStatistics;

namespace MalteseG2P
{
    /// <summary>
    /// Transcribes Maltese text into phonemes (IPA)
    /// </summary>
    public class DiphoneAnalyser
    {
        /// <summary>
        /// Graphemes and their phonemes, digraphs first; any other letter stands for itself
        /// </summary>
        private static readonly (string Grapheme, string Phoneme)[] Graphemes =
        {
            ("għ", ""), ("ie", "ɪː"), ("h", ""), ("ċ", "tʃ"), ("ġ", "dʒ"), ("e", "ɛ"), ("o", "ɔ"),
            ("q", "ʔ"), ("x", "ʃ"), ("ż", "z"), ("z", "ts"), ("'", ""), ("’", ""), ("-", "")
        };

        /// <summary>
        /// Voiced obstruents and, at the same index, their voiceless counterparts
        /// </summary>
        private static readonly string[] Voiced = { "b", "d", "g", "dʒ", "z", "v" };
        /// <summary>
        /// Must stay aligned with Voiced index by index, so "dʒ" at index 3 devoices to "tʃ".
        /// </summary>
        private static readonly string[] Voiceless = { "p", "t", "k", "tʃ", "s", "f" };

        /// <summary>
        /// Writes the transcription of every text chunk of the reader as one line of the output file
        /// </summary>
        public void process(ITextCorpusReader reader, ITextCorpusWriter writer, string outputFileName)
        {
            int lines = 0;
            writer.Open(outputFileName);
            foreach (string chunk in reader.GetTextChunks())
            {
                // Punctuation is dropped and words are joined by single spaces. A chunk with no
                // words still writes an empty line, which keeps one output line per chunk.
                writer.WriteLine(string.Join(" ", WordCounter.GetWords(chunk).Select(transcribe)));
                lines++;
            }
            writer.Close();

            Console.WriteLine("{0} lines transcribed into [{1}]", lines, outputFileName);
        }

        /// <summary>
        /// Transcribes one word into IPA
        /// </summary>
        public string transcribe(string word)
        {
            // The table holds lower-case graphemes only, so "Għada" must become "għada" to match.
            word = word.ToLowerInvariant();
            List<string> phonemes = new List<string>();
            // Declared outside the loop because its length steps the loop, and afterwards it holds
            // the word's last grapheme. An empty word leaves it "" and returns "".
            string grapheme = "";
            for (int i = 0; i < word.Length; i += grapheme.Length)
            {
                // The first match wins, so a digraph must come before any single grapheme it
                // begins with. A letter matching nothing passes through as one char.
                string letter = word.Substring(i, 1);
                (grapheme, string phoneme) = Graphemes.FirstOrDefault(g => word.AsSpan(i).StartsWith(g.Grapheme), (Grapheme: letter, Phoneme: letter));
                // Silent graphemes add "" too, so the last entry always belongs to the last
                // grapheme.
                phonemes.Add(phoneme);
            }

            // għ and h at the end of the word are heard as ħ
            if (grapheme == "għ" || grapheme == "h")
            {
                phonemes[phonemes.Count - 1] = "ħ";
            }

            // devoicing, backwards: a voiced obstruent at the end of the word or before a voiceless one
            bool voicelessNext = true;
            // Walking backwards lets devoicing spread through clusters. In "ħobż", the final ż
            // becomes s, then b before s becomes p, giving "ħɔps".
            for (int i = phonemes.Count - 1; i >= 0; i--)
            {
                int voiced = Array.IndexOf(Voiced, phonemes[i]);
                if (voiced >= 0 && voicelessNext)
                {
                    phonemes[i] = Voiceless[voiced];
                }
                // Silent entries leave the state unchanged, so the obstruent before them still
                // sees the next sounding phoneme.
                if (phonemes[i] != "")
                {
                    voicelessNext = Array.IndexOf(Voiceless, phonemes[i]) >= 0;
                }
            }

            // Concat drops the empty entries.
            return string.Concat(phonemes);
        }
    }
}
