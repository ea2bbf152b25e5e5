/*
 * Names the three pointer actions: down, up and move.
 */
namespace Assets.CyneTec.Unity3D.Input
{
    public enum PointerActionEnum
    {
        Down,
        Up,
        Move
    }
}
