// Stand-in for TextMesh Pro's text components (namespace TMPro, outside code): text, colour, size and
// alignment are held; ForceMeshUpdate lays one quad per character, line by line, into textInfo and the
// mesh and raises TEXT_CHANGED_EVENT. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Center
    }

    public abstract class TMP_Text : MonoBehaviour
    {
        public Color color = Color.white;
        public float fontSize = 36;
        public TextAlignmentOptions alignment;

        string m_text = "";
        [System.NonSerialized]
        TMP_TextInfo m_textInfo;

        public string text
        {
            get { return m_text; }
            set
            {
                if (m_text == (value ?? ""))
                    return;
                m_text = value ?? "";
                ForceMeshUpdate();
            }
        }

        public TMP_TextInfo textInfo
        {
            get
            {
                if (m_textInfo == null)
                {
                    m_textInfo = new TMP_TextInfo();
                    m_textInfo.meshInfo[0].mesh = new Mesh();
                }
                return m_textInfo;
            }
        }

        // Each character is a quad fontSize high and half as wide; a line feed ends its line.
        // Vertices go bottom-left, top-left, top-right, bottom-right.
        public void ForceMeshUpdate()
        {
            TMP_TextInfo info = textInfo;
            int count = m_text.Length;
            float width = fontSize / 2;
            Vector3[] vertices = new Vector3[count * 4];
            info.characterInfo = new TMP_CharacterInfo[count];
            info.lineInfo = new TMP_LineInfo[count];
            info.characterCount = count;
            info.lineCount = 0;

            float x = 0;
            int first = 0;
            for (int i = 0; i < count; i++)
            {
                bool lineFeed = m_text[i] == '\n';
                float y = -info.lineCount * fontSize;
                float w = lineFeed ? 0 : width;
                vertices[i * 4] = new Vector3(x, y, 0);
                vertices[i * 4 + 1] = new Vector3(x, y + fontSize, 0);
                vertices[i * 4 + 2] = new Vector3(x + w, y + fontSize, 0);
                vertices[i * 4 + 3] = new Vector3(x + w, y, 0);
                info.characterInfo[i] = new TMP_CharacterInfo
                {
                    isVisible = !char.IsWhiteSpace(m_text[i]),
                    vertexIndex = i * 4,
                    bottomLeft = vertices[i * 4],
                    topRight = vertices[i * 4 + 2]
                };
                x += w;
                if (lineFeed || i == count - 1)
                {
                    info.lineInfo[info.lineCount++] = new TMP_LineInfo { firstCharacterIndex = first, lastCharacterIndex = i };
                    first = i + 1;
                    x = 0;
                }
            }

            info.meshInfo[0].vertices = vertices;
            info.meshInfo[0].mesh.vertices = (Vector3[])vertices.Clone();
            TMPro_EventManager.TEXT_CHANGED_EVENT.Call(this);
        }

        // The mesh already holds the vertices given to it; there is no renderer to hand it to.
        public void UpdateGeometry(Mesh mesh, int index)
        {
        }
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public int lineCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[1];
    }

    public struct TMP_CharacterInfo
    {
        public bool isVisible;
        public int materialReferenceIndex;
        public int vertexIndex;
        public Vector3 bottomLeft;
        public Vector3 topRight;
    }

    public struct TMP_LineInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
    }

    public struct TMP_MeshInfo
    {
        public Mesh mesh;
        public Vector3[] vertices;
    }
}
