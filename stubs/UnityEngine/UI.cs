// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, Canvas) and TextMeshPro (TMPro):
// the controls keep their values; nothing is drawn. The other namespaces that the scripts name,
// and use nothing from, are declared empty.
namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class StandaloneInputModule : MonoBehaviour { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.UIElements { internal static class Empty { } }
namespace UnityEngine.Rendering { internal static class Empty { } }
namespace UnityEngine.Rendering.Universal { internal static class Empty { } }
namespace UnityEngine.AI { internal static class Empty { } }
