/*
 * Spawns NumberOfNPC text objects at the origin, each showing a yellow "@" at size 96. SpawnType 0
 * uses TextMeshPro, and any other value uses a legacy TextMesh with TheFont. The objects all
 * overlap and are not kept or destroyed by this script.
 */
using UnityEngine;
using TMPro;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType;
        public int NumberOfNPC = 12;
        public Font TheFont;


        void Awake()
        {

        }


        // Use this for initialization
        void Start()
        {
            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMeshPro floatingText = go.AddComponent<TextMeshPro>();

                    floatingText.alignment = TextAlignmentOptions.Center;
                    floatingText.fontSize = 96f;

                    floatingText.text = "@";
                    // Opaque yellow.
                    floatingText.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMesh textMesh = go.AddComponent<TextMesh>();
                    // The legacy TextMesh needs the font's material on its renderer to draw
                    // glyphs, so TheFont must be assigned when SpawnType is not 0.
                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;

                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;

                    textMesh.color = new Color32(255, 255, 0, 255);
                    textMesh.text = "@";
                }
            }
        }




    }
}
