/*
 * Holds three tween setting enums; Direction and DisableCondition use -1 for reverse, 0 for
 * neutral and 1 for forward.
 */
namespace NGUI.Scripts.Internal
{
    public enum Direction
    {
        Reverse = -1,
        Toggle,
        Forward
    }

    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable,
        DisableAfterForward
    }

    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay
    }
}
