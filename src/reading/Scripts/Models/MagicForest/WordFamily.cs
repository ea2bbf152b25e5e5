namespace reading.Scripts.Models.MagicForest
{
    /// <summary>A word ending and the first letters that do and do not make words with it.</summary>
    public class WordFamily
    {
        public string FamilySuffix;
        public string[] CorrectLetters;
        public string[] WrongLetters;
    }
}
