/*
 * Makes a TextMeshPro text jitter. Each line of text tilts by a small random angle, and each
 * visible character grows or shrinks slightly, with fresh random values about ten times a second.
 * A coroutine started in Start reads the text's generated mesh data, builds transformed copies of
 * every character quad in per-mesh vertex buffers, and uploads those copies to the meshes. The
 * source vertices in textInfo are left untouched, so each pass starts from the original layout and
 * the jitter never accumulates. Subscribing to the text-changed event with the component's enable
 * state raises a flag that makes the coroutine rebuild its buffers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TMPro.Examples
{

    public class VertexShakeB : MonoBehaviour
    {

        private TMP_Text m_TextComponent;

        /// <summary>
        /// Raised at coroutine start and by the text-changed handler; while true, the next pass
        /// reallocates the vertex buffers before transforming anything.
        /// </summary>
        private bool hasTextChanged;

        public float AngleMultiplier = 1.0f;
        public float SpeedMultiplier = 1.0f;
        public float CurveScale = 1.0f;

        void Awake()
        {
            // Fetched in Awake so the reference exists before OnEnable subscribes and Start
            // launches the coroutine.
            m_TextComponent = GetComponent<TMP_Text>();
        }

        void OnEnable()
        {
            // Subscribe to event fired when text object has been regenerated.
            TMPro_EventManager.TEXT_CHANGED_EVENT.Add(ON_TEXT_CHANGED);
        }


        void OnDisable()
        {
            // UnSubscribe to event fired when text object has been regenerated.
            TMPro_EventManager.TEXT_CHANGED_EVENT.Remove(ON_TEXT_CHANGED);
        }

        void Start()
        {
            // The coroutine loops forever and ends only when the object is deactivated or
            // destroyed; Start runs once, so it is not restarted after reactivation.
            StartCoroutine(AnimateVertexColors());
        }

        void ON_TEXT_CHANGED(Object obj)
        {
            if (obj == m_TextComponent)
                hasTextChanged = true;
        }

        /// <summary>
        /// Method to animate the vertices of a TMP Text object.
        /// </summary>
        IEnumerator AnimateVertexColors()
        {

            // Force an update of the mesh to get valid information.
            m_TextComponent.ForceMeshUpdate();


            // Read once here; the loop keeps using this reference for character, line and mesh
            // data.
            TMP_TextInfo textInfo = m_TextComponent.textInfo;

            // Starts empty so that the first pass, with hasTextChanged forced true, sizes it to
            // the number of meshes.
            Vector3[][] copyOfVertices = new Vector3[0][];

            hasTextChanged = true; // Set Flag to get the initial state of the mesh.

            while (true)
            {
                // Allocate new vertices
                if (hasTextChanged)
                {
                    // The outer array only grows: going from 3 meshes to 2 keeps length 3, and the
                    // extra slot is simply not uploaded.
                    if (copyOfVertices.Length < textInfo.meshInfo.Length)
                        copyOfVertices = new Vector3[textInfo.meshInfo.Length][];

                    for (int i = 0; i < textInfo.meshInfo.Length; i++)
                    {
                        int length = textInfo.meshInfo[i].vertices.Length;
                        // Inner buffers are always reallocated to match each mesh's current vertex
                        // count, and a fresh array is zero-filled.
                        copyOfVertices[i] = new Vector3[length];
                    }

                    hasTextChanged = false;
                }

                int characterCount = textInfo.characterCount;

                // If No Characters then just yield and wait for some text to be added
                if (characterCount == 0)
                {
                    // For empty text, poll four times a second instead of every 0.1 s until
                    // characters appear.
                    yield return new WaitForSeconds(0.25f);
                    continue;
                }

                // Iterate through each line of the text.
                int lineCount = textInfo.lineCount;

                for (int i = 0; i < lineCount; i++)
                {
                    // Character index range for this line, inclusive at both ends.
                    int firstCharacterOfLine = textInfo.lineInfo[i].firstCharacterIndex;
                    int lastCharacterOfLine = textInfo.lineInfo[i].lastCharacterIndex;

                    // Compute the center of each line
                    Vector3 centerOfLine = (textInfo.characterInfo[firstCharacterOfLine].bottomLeft + textInfo.characterInfo[lastCharacterOfLine].topRight) / 2;

                    // One angle per line, in degrees between -0.25 and 0.25, so every character of
                    // a line tilts together.
                    Quaternion rotation = Quaternion.Euler(0, 0, Random.Range(-0.25f, 0.25f));

                    for (int characterCounter = firstCharacterOfLine; characterCounter <= lastCharacterOfLine; characterCounter++)
                    {
                        // Skip characters that are not visible
                        if (!textInfo.characterInfo[characterCounter].isVisible)
                            continue;

                        // Get the index of the material / sub text object used by this character.
                        int meshIndex = textInfo.characterInfo[characterCounter].materialReferenceIndex;

                        // Get the index of the first vertex of this character.
                        int vertexIndex = textInfo.characterInfo[characterCounter].vertexIndex;

                        // Determine the center point of each character.
                        Vector3 charMidBasline = (textInfo.meshInfo[meshIndex].vertices[vertexIndex + 0] + textInfo.meshInfo[meshIndex].vertices[vertexIndex + 2]) / 2;

                        // Need to translate all 4 vertices of the character to aligned with the middle of the character so this can be used as the pivot point for the scale operation.
                        Vector3 offset = charMidBasline;

                        // Vertices are read from textInfo on every pass, never from the buffer, so
                        // the previous frame's jitter is discarded.
                        copyOfVertices[meshIndex][vertexIndex + 0] = textInfo.meshInfo[meshIndex].vertices[vertexIndex + 0] - offset;
                        copyOfVertices[meshIndex][vertexIndex + 1] = textInfo.meshInfo[meshIndex].vertices[vertexIndex + 1] - offset;
                        copyOfVertices[meshIndex][vertexIndex + 2] = textInfo.meshInfo[meshIndex].vertices[vertexIndex + 2] - offset;
                        copyOfVertices[meshIndex][vertexIndex + 3] = textInfo.meshInfo[meshIndex].vertices[vertexIndex + 3] - offset;

                        // Per-character factor from 0.95 to 1.05; a glyph 20 units tall ends up
                        // between 19 and 21 units.
                        float randomScale = Random.Range(0.95f, 1.05f);

                        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one * randomScale);

                        copyOfVertices[meshIndex][vertexIndex + 0] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 0]);
                        copyOfVertices[meshIndex][vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 1]);
                        copyOfVertices[meshIndex][vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 2]);
                        copyOfVertices[meshIndex][vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 3]);

                        // Returns the quad to its place now that scaling about the character's own
                        // middle is done.
                        copyOfVertices[meshIndex][vertexIndex + 0] += offset;
                        copyOfVertices[meshIndex][vertexIndex + 1] += offset;
                        copyOfVertices[meshIndex][vertexIndex + 2] += offset;
                        copyOfVertices[meshIndex][vertexIndex + 3] += offset;

                        // Second pivot: the line center, so the rotation below turns the whole
                        // line around its middle rather than each glyph around itself.
                        copyOfVertices[meshIndex][vertexIndex + 0] -= centerOfLine;
                        copyOfVertices[meshIndex][vertexIndex + 1] -= centerOfLine;
                        copyOfVertices[meshIndex][vertexIndex + 2] -= centerOfLine;
                        copyOfVertices[meshIndex][vertexIndex + 3] -= centerOfLine;

                        // The same per-line rotation value is reused for every character on that
                        // line.
                        matrix = Matrix4x4.TRS(Vector3.zero, rotation, Vector3.one);

                        copyOfVertices[meshIndex][vertexIndex + 0] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 0]);
                        copyOfVertices[meshIndex][vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 1]);
                        copyOfVertices[meshIndex][vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 2]);
                        copyOfVertices[meshIndex][vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[meshIndex][vertexIndex + 3]);

                        copyOfVertices[meshIndex][vertexIndex + 0] += centerOfLine;
                        copyOfVertices[meshIndex][vertexIndex + 1] += centerOfLine;
                        copyOfVertices[meshIndex][vertexIndex + 2] += centerOfLine;
                        copyOfVertices[meshIndex][vertexIndex + 3] += centerOfLine;
                    }
                }

                // Upload the mesh with the revised information
                for (int i = 0; i < textInfo.meshInfo.Length; i++)
                {
                    // Assigning mesh.vertices copies the buffer into the mesh, leaving textInfo's
                    // vertices as the unchanged source for the next pass.
                    textInfo.meshInfo[i].mesh.vertices = copyOfVertices[i];
                    // Hands mesh i back to the text component so the changed vertices are drawn.
                    m_TextComponent.UpdateGeometry(textInfo.meshInfo[i].mesh, i);
                }

                // Gives about ten reshuffles per second.
                yield return new WaitForSeconds(0.1f);
            }
        }

    }
}
