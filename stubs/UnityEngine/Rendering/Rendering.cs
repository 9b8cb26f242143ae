// Stand-in for Unity (UnityEngine): not the engine, a plain replacement that lets the game's scripts build and run.
namespace UnityEngine
{
    public class Renderer : Component { }
    public class LineRenderer : Renderer { }
    public class TrailRenderer : Renderer { }
    public class ParticleSystem : Component { }
    public class CanvasRenderer : Component { }
    public class Material : Object { }
    public class Shader : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Font : Object { }
    public class TextAsset : Object { }
    public class AssetBundle : Object { }
    public class Sprite : Object { }
    public class AudioSource : Behaviour { }
    public class AudioClip : Object { }
    public class Animation : Behaviour { }
    public class AnimationState { }
    public class Animator : Behaviour { }
    public class RuntimeAnimatorController : Object { }
    public class Canvas : Behaviour { }
}
