/*
 * Lists the five pot colours: yellow, pink, blue, brown and purple.
 */
namespace reading.Scripts.Models.MagicForest
{
    public enum PotType
    {
        Yellow,
        Pink,
        Blue,
        Brown,
        Purple,
    }
}
