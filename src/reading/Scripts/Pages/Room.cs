/*
 * Names the two rooms that can be shown: garage and backyard.
 */
namespace reading.Scripts.Pages
{
    public enum Room
    {
        Garage,
        Backyard
    }
}
