/// <summary>
/// Five string constants naming layers, giving callers one shared spelling for each.
/// </summary>
public static class LayerNames
{
    public const string Spike = "Spike";
    public const string WinForceZone = "WinForceZone";
    public const string Bubble = "Bubble";
    public const string Obstacle = "Obstacle";
    public const string GoingUpZone = "GoingUpZone";
}
