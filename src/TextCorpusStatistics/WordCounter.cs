using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace TextCorpusStatistics
{
    /// <summary>
    /// Counts how often each (lower-cased) word occurs in a corpus
    /// </summary>
    public class WordCounter
    {
        public Dictionary<string, int> WordFrequencies { get; } = new Dictionary<string, int>();

        /// <summary>
        /// The words of a text: runs of letters or digits, joined into one word by ' ’ and -
        /// </summary>
        public static IEnumerable<string> GetWords(string text)
        {
            // A separator may trail or repeat, as in "ta'" or "a--b", but never starts a word.
            // "Il-kelb ta' x-xemx." gives "Il-kelb", "ta'" and "x-xemx".
            return Regex.Matches(text, @"[\p{L}\p{N}]+(?:['’-][\p{L}\p{N}]*)*").Select(match => match.Value);
        }

        public void count(ITextCorpusReader reader)
        {
            foreach (string word in reader.GetTextChunks().SelectMany(GetWords))
            {
                // "Kelb" and "kelb" share one key.
                string key = word.ToLowerInvariant();
                WordFrequencies[key] = WordFrequencies.GetValueOrDefault(key) + 1;
            }

            // Sum counts every occurrence, and Count counts the distinct keys.
            Console.WriteLine("Words counted: {0} ({1} distinct)", WordFrequencies.Values.Sum(), WordFrequencies.Count);
        }
    }
}
