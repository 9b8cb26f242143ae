// Stand-in for Unity (UnityEngine): not the engine, a plain replacement that lets the game's scripts build and run.
namespace UnityEngine
{
    public class Component : Object
    {
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
