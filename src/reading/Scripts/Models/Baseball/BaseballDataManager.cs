using System;
using System.Linq;

namespace reading.Scripts.Models.Baseball
{
    /// <summary>
    /// The words for the balls: a task is a group of look-alike words from ListWords, one of which
    /// is the word to find; each ball carries the right word or another word of the group.
    /// </summary>
    public class BaseballDataManager
    {
        private static readonly Random Random = new Random();
        private string[] _task;

        public string RightWord { get; private set; }

        public void GenerateWordTask()
        {
            _task = ListWords.BaseballWordTasks[Random.Next(ListWords.BaseballWordTasks.Count)];
            RightWord = _task[Random.Next(_task.Length)];
        }

        /// <summary>Every other ball on average carries the right word.</summary>
        public string GetWord()
        {
            if (Random.Next(2) == 0) return RightWord;
            var others = _task.Where(word => word != RightWord).ToArray();
            return others[Random.Next(others.Length)];
        }
    }
}
