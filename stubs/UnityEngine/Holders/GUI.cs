// Stand-in for Unity's immediate-mode GUI, ScriptableObject and the UnityEngine.U2D and
// UnityEngine.Rendering namespaces, for the scripts: nothing is drawn; GUI.Label keeps the last text
// it was given.
namespace UnityEngine
{
    public class GUI
    {
        internal static string lastLabel;

        public static void Label(Rect position, string text, GUIStyle style) { lastLabel = text; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class ScriptableObject : Object
    {
    }
}

namespace UnityEngine.U2D
{
    // src imports this namespace without using a member of it
    public class SpriteAtlas : Object
    {
    }
}

namespace UnityEngine.Rendering
{
    // src imports this namespace without using a member of it
    public class SortingGroup : Behaviour
    {
    }
}
