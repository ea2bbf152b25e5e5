/*
 * Lists five pot states, from waiting for a letter to returned.
 */
namespace reading.Scripts.Models.MagicForest
{
    public enum PotStates
    {
        WaitingForLetter,
        HasCorrectLetter,
        ReadyToPouring,
        PouringProcessing,
        Returned
    }
}
