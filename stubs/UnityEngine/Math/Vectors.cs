// Stand-in for Unity (UnityEngine): not the engine, a plain replacement that lets the game's scripts build and run.
namespace UnityEngine
{
    public struct Vector2 { }
    public struct Vector3 { }
    public struct Quaternion { }
    public struct Color { }
    public struct Color32 { }
}
