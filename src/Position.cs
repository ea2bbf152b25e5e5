/// <summary>
/// Names the four corners: left or right, top or bottom.
/// </summary>
public enum Position
{
    LeftTop,
    RightTop,
    LeftBottom,
    RightBottom,
}
