// Stand-in for Unity (UnityEngine): not the engine, a plain replacement that lets the game's scripts build and run.
namespace UnityEngine
{
    public sealed class GameObject : Object
    {
    }
}
