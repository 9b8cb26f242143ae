// The host's part of the Unity player: loads the first scene and runs frames until Application.Quit.
using UnityEngine.StandIn;

public static class Program
{
    public static void Main()
    {
        PlayerLoop.LoadFirstScene("laucher");
        PlayerLoop.Run();
    }
}
