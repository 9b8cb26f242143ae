/// <summary>
/// Holds one named integer constant, LoadMap, set to 3.
/// </summary>
public static class eStageState
{
    public const int LoadMap = 3;
}
