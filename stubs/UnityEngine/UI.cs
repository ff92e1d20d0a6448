// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems), not the engine
// itself: plain data that records what the scripts set, for the host to read. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Button : Behaviour
    {
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

// The scripts only import this namespace; nothing in it is called.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}
