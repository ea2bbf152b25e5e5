/*
 * Serves word-family rounds from ListWords.MagicForestTasks. NextFamily moves to the next family
 * and NextLetterSet to the next correct letter within it, and both refresh Family, CorrectLetter
 * and Letters. NextFamily must be called first, since the family index starts at -1.
 */
using System.Linq;
using Assets.CyneTec.Unity3D.StandardClassesExtended;

namespace reading.Scripts.Models.MagicForest
{
    public class MagicForestDataManager
    {
        #region Property Fields
        private readonly WordFamily[] _wordFamilies = ListWords.MagicForestTasks;
        #endregion Property Fields

        private readonly int _familiesCount;
        private int _familyToSolveIndex;
        private int _correctLetterIndex;

        private const int CorrectLettersCount = 4;

        public MagicForestDataManager()
        {
            _familiesCount = _wordFamilies.Length;
            _familyToSolveIndex = -1;
        }

        public void NextLetterSet()
        {
            // Cycles the correct letter through 0, 1, 2, 3 and back to 0, so CorrectLetters needs
            // at least four entries.
            _correctLetterIndex++;
            if (_correctLetterIndex >= CorrectLettersCount)
                _correctLetterIndex = 0;
            CurrentFamily.WrongLetters.Shuffle();
            LoadLetterSet();
        }

        public string Family { get; private set; }

        public string CorrectLetter { get; private set; }

        public string[] Letters { get; private set; }

        private WordFamily CurrentFamily
        {
            get { return _wordFamilies[_familyToSolveIndex]; }
        }

        public void NextFamily(bool rightLetterFirst = false)
        {
            ++_familyToSolveIndex;
            // Reaching the end, or the first call from -1, applies Shuffle to the family order and
            // restarts at 0.
            if (_familyToSolveIndex == _familiesCount || _familyToSolveIndex == 0)
            {
                _wordFamilies.Shuffle();
                _familyToSolveIndex = 0;
            }
                
            CurrentFamily.CorrectLetters.Shuffle();
            CurrentFamily.WrongLetters.Shuffle();
            _correctLetterIndex = 0;
            LoadLetterSet(rightLetterFirst);
        }

        private void LoadLetterSet(bool rightLetterFirst = false)
        {
            Family = CurrentFamily.FamilySuffix;
            CorrectLetter = CurrentFamily.CorrectLetters[_correctLetterIndex];
            // The four choices are the correct letter and the first three wrong letters, so
            // WrongLetters needs at least three entries. The correct letter stays first only when
            // rightLetterFirst is true.
            var letters = new[]
                              {CorrectLetter, CurrentFamily.WrongLetters[0], CurrentFamily.WrongLetters[1], CurrentFamily.WrongLetters[2]};
            if (!rightLetterFirst)
                letters.Shuffle();
            Letters = letters;
        }
    }
}
