/*
 * Lists the four timer colours: gray, green, orange and red.
 */
namespace reading.Scripts.Models.Rocket
{
    public enum TimerState
    {
        Gray,
        Green,
        Orange,
        Red
    }
}
