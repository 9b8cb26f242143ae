// Stand-in for Unity (UnityEngine): not the engine, a plain replacement that lets the game's scripts build and run.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { }
    public class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic { }
    public class Image : MaskableGraphic { }
    public class RawImage : MaskableGraphic { }
    public class Selectable : MonoBehaviour { }
    public class Button : Selectable { }
    public class InputField : Selectable { }
    public class CanvasScaler : MonoBehaviour { }
    public class GraphicRaycaster : MonoBehaviour { }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { }
    public interface IPointerUpHandler : IEventSystemHandler { }
    public interface IDragHandler : IEventSystemHandler { }
    public class PointerEventData { }
    public class EventSystem : MonoBehaviour { }
    public class StandaloneInputModule : MonoBehaviour { }
    public class TouchInputModule : MonoBehaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.SceneManagement
{
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
