/*
 * Lists the four outcomes of checking a path against resources.
 */
namespace Assets.CyneTec.Unity3D.NGUI.ResourcesHelpers
{
    public enum PathStatus
    {
        EmptyPath,
        CorrectPath,
        FileDoesNotExist,
        OutsideOfResources
    }
}
