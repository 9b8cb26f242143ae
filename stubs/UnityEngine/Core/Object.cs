// Stand-in for Unity (UnityEngine): not the engine, a plain replacement that lets the game's scripts build and run.
namespace UnityEngine
{
    public class Object
    {
    }

    public static class Debug { }

    public enum LogType { Error, Assert, Warning, Log, Exception }
}
