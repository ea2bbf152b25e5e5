/*
 * Tracks which round the game is on and which word within that round. Init reads the saved round
 * index, then copies and shuffles that round's words. NextRound advances and saves the index,
 * wrapping back to the first round, and shuffles again. GetCurrentTaks looks up the current word
 * in the shared task list. Init or NextRound must run before the other methods, because the word
 * list is built there.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using UnityEngine;

namespace reading.Scripts.Models.MakeWords
{  
	public class MakeWordsDataManager
	{        
	    private class MakeWordsRound
	    {
	        /// <summary>
	        /// Fixed table of rounds. Each row gives the words to play, how many leading cubes
	        /// start hidden, and how many words are played before the word index wraps.
	        /// </summary>
	        public static MakeWordsRound[] Rounds = new[]
	        {
				new MakeWordsRound() { Words = new[] { "fan", "hat", "man" }, UnknownLetters = 1, PassedLevelsToRewards = 3 },
				new MakeWordsRound() { Words = new[] { "pen", "map", "bag" }, UnknownLetters = 1, PassedLevelsToRewards = 3 },
				new MakeWordsRound() { Words = new[] { "leg", "bed", "ten" }, UnknownLetters = 2, PassedLevelsToRewards = 3 },
				new MakeWordsRound() { Words = new[] { "nut", "rug", "mug" }, UnknownLetters = 2, PassedLevelsToRewards = 3 },
				new MakeWordsRound() { Words = new[] { "bus", "bug", "hut" }, UnknownLetters = 3, PassedLevelsToRewards = 3 },
				new MakeWordsRound() { Words = new[] { "log", "top", "box" }, UnknownLetters = 3, PassedLevelsToRewards = 3 },
				new MakeWordsRound() { Words = new[] { "hand", "crab", "sand" }, UnknownLetters = 2, PassedLevelsToRewards = 3 },
				new MakeWordsRound() { Words = new[] { "mask", "lamp", "flag", "nest" }, UnknownLetters = 2, PassedLevelsToRewards = 4 },
				new MakeWordsRound() { Words = new[] { "desk", "vest", "melt", "belt" }, UnknownLetters = 3, PassedLevelsToRewards = 4 },
				new MakeWordsRound() { Words = new[] { "sled", "jump", "plum", "drum" }, UnknownLetters = 3, PassedLevelsToRewards = 4 },
				new MakeWordsRound() { Words = new[] { "stop", "drop", "frog", "mint" }, UnknownLetters = 4, PassedLevelsToRewards = 4 },
				new MakeWordsRound() { Words = new[] { "crib", "grin", "gift", "milk" }, UnknownLetters = 4, PassedLevelsToRewards = 4 }
	        };

	        public string[] Words { get; private set; }
            public ushort PassedLevelsToRewards { get; private set; }
            public ushort UnknownLetters { get; private set; }
	    }

	    List<MakeWordTask> _tasksList = ListWords.MakeWordTasks;

        private int _currentRoundIndex;
	    private List<string> _currentRoundTasks;
	    private int _currentWordIndexInRound;

	    public void Init() {
	        // The saved index must lie within the twelve rounds of the table.
	        _currentRoundIndex = Application.AppOptions.MakeWords_CurrentRound;
            _currentRoundTasks = MakeWordsRound.Rounds[_currentRoundIndex].Words.ToList();
            // Shuffling a copy leaves the table's own word order untouched.
            _currentRoundTasks.Shuffle();
	        _currentWordIndexInRound = 0;
	    }

	    public void NextWordInRound() {
	        _currentWordIndexInRound++;
	        // Wraps to 0 after PassedLevelsToRewards words. In every round this equals the word
	        // count, so the index stays inside _currentRoundTasks. Example: in a four-word round
	        // the index goes 3, then 4, then back to 0.
	        if (_currentWordIndexInRound >= GetPassedLevelsForReward()) {
                _currentWordIndexInRound = 0;
	        }
	    }

	    public void NextRound() {
	        _currentRoundIndex++;
	        if (_currentRoundIndex >= MakeWordsRound.Rounds.Length) {
	            _currentRoundIndex = 0;
	        }
            // Saved so that Init resumes at this round next time.
            Application.AppOptions.MakeWords_CurrentRound = _currentRoundIndex;
            _currentRoundTasks = MakeWordsRound.Rounds[_currentRoundIndex].Words.ToList();
            _currentRoundTasks.Shuffle();
            _currentWordIndexInRound = 0;
	    }

		public int GetPassedLevelsForReward() {
			return MakeWordsRound.Rounds[_currentRoundIndex].PassedLevelsToRewards;
		}

        public int GetUnknownLetters() {
            return MakeWordsRound.Rounds[_currentRoundIndex].UnknownLetters;
        }

	    public MakeWordTask GetCurrentTaks() {
	        string currentWord = _currentRoundTasks[_currentWordIndexInRound];
            // Returns null when the word has no task in ListWords.MakeWordTasks.
            return _tasksList.FirstOrDefault(a => a.Word == currentWord);
	    }
	}
}
