/// <summary>
/// Lists four box collider extension choices: none, equal, filling corners, or both.
/// </summary>
public enum BoxColliderExtension
{
    None,
    Equally,
    FillCorner,
    EquallyAndFillCorner
}
