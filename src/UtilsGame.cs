using UnityEngine;

public class UtilsGame
{
    /// <summary>
    /// SEASON is a static field, not const, so it can change at runtime. It starts at XUAN_HE (1).
    /// </summary>
    public static int SEASON = XUAN_HE;
    public const int XUAN_HE = 1;
    public const int THU = 2;
    public const int DONG = 3;
    public const float SizeBox = 0.72f;
    public const int Width = 16;
    public const int Height = 10;
}
