using System.Collections.Generic;
using System.Linq;
using reading.Scripts.Models.MagicForest;
using reading.Scripts.Models.MakeWords;
using reading.Scripts.Models.Rocket;
using reading.Scripts.Models.TryReading;

namespace reading.Scripts.Models
{
    /// <summary>The game's word lists, one for each activity.</summary>
    public static class ListWords
    {
        /// <summary>Three-letter words, one for each crossing of the bridge.</summary>
        public static readonly List<string> LearnToBlendWordList = new List<string>
        {
            "cat", "dog", "sun", "hat", "pig", "bus", "fox", "cup", "bed", "map"
        };

        /// <summary>Names of at most three letters, none repeating a letter.</summary>
        public static readonly SkateAnimal[] Animals =
        {
            new SkateAnimal("cat"), new SkateAnimal("dog"), new SkateAnimal("pig"), new SkateAnimal("fox"),
            new SkateAnimal("hen"), new SkateAnimal("cow")
        };

        /// <summary>One task for every word of the make-words rounds.</summary>
        public static readonly List<MakeWordTask> MakeWordTasks = new[]
        {
            "fan", "hat", "man", "pen", "map", "bag", "leg", "bed", "ten", "nut", "rug", "mug", "bus", "bug", "hut",
            "log", "top", "box", "hand", "crab", "sand", "mask", "lamp", "flag", "nest", "desk", "vest", "melt",
            "belt", "sled", "jump", "plum", "drum", "stop", "drop", "frog", "mint", "crib", "grin", "gift", "milk"
        }.Select(MakeWordTask).ToList();

        /// <summary>
        /// Each cube's side faces hold its letter and two letters after it, so a cube with an
        /// unknown front can be turned to the letter; the side that holds it changes along the word.
        /// </summary>
        private static MakeWordTask MakeWordTask(string word)
        {
            return new MakeWordTask {Word = word, Cubes = word.Select((letter, i) => Cube(letter, i % 3)).ToList()};
        }

        private static MakeWordCube Cube(char answer, int answerSide)
        {
            var sides = new[] {NextLetter(answer, 1), NextLetter(answer, 2), NextLetter(answer, 3)};
            sides[answerSide] = answer;
            return new MakeWordCube {Answer = answer, Right = sides[0], Left = sides[1], Back = sides[2]};
        }

        private static char NextLetter(char letter, int step)
        {
            return (char) ('a' + (letter - 'a' + step) % 26);
        }

        /// <summary>Groups of look-alike words for the baseball balls.</summary>
        public static readonly List<string[]> BaseballWordTasks = new List<string[]>
        {
            new[] {"cat", "hat", "bat"},
            new[] {"pig", "big", "dig"},
            new[] {"sun", "run", "fun"},
            new[] {"dog", "log", "fog"}
        };

        public static readonly WordFamily[] MagicForestTasks =
        {
            new WordFamily {FamilySuffix = "at", CorrectLetters = new[] {"c", "h", "b", "m"}, WrongLetters = new[] {"x", "q", "z"}},
            new WordFamily {FamilySuffix = "ig", CorrectLetters = new[] {"p", "b", "d", "w"}, WrongLetters = new[] {"x", "k", "v"}},
            new WordFamily {FamilySuffix = "un", CorrectLetters = new[] {"s", "r", "f", "b"}, WrongLetters = new[] {"x", "q", "z"}},
            new WordFamily {FamilySuffix = "og", CorrectLetters = new[] {"d", "l", "f", "h"}, WrongLetters = new[] {"x", "q", "v"}}
        };

        /// <summary>Rounds of word endings with their first letters; no letter fits another ending of its round.</summary>
        public static readonly List<List<SuffixPrefixPair>> RocketTaskList = new List<List<SuffixPrefixPair>>
        {
            new List<SuffixPrefixPair> {new SuffixPrefixPair("c", "at"), new SuffixPrefixPair("p", "ig"), new SuffixPrefixPair("s", "un")},
            new List<SuffixPrefixPair> {new SuffixPrefixPair("d", "og"), new SuffixPrefixPair("b", "ed"), new SuffixPrefixPair("c", "up")},
            new List<SuffixPrefixPair> {new SuffixPrefixPair("h", "en"), new SuffixPrefixPair("f", "ox"), new SuffixPrefixPair("m", "ap")}
        };
    }
}
