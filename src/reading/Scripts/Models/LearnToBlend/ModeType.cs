/*
 * Lists the three learn-to-blend modes: cane, sneakers and skateboard.
 */
namespace reading.Scripts.Models.LearnToBlend
{
    public enum ModeType
    {
        Cane,
        Sneakers,
        Skateboard
    }
}
