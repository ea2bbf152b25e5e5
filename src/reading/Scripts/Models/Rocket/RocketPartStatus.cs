/*
 * Lists five rocket part states, from awaiting a prefix to installed.
 */
namespace reading.Scripts.Models.Rocket
{
    public enum RocketPartStatus
    {
        ReadyToAttachPrefix,
        HasCorrectLetter,
        ReadyToDrag,
        IsAnimating,
        Installed
    }
}
