// Stand-in for the Unity engine: UnityEngine.UI (graphics, controls, mesh effects); nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        /// <summary>The mesh's vertex colours after the mesh effects, from the last time the graphic became active.</summary>
        public Color32[] vertexColors;

        /// <summary>Rebuilds the mesh: one quad of the default 100 x 100 rect around the pivot, handed to each mesh effect on the object.</summary>
        protected virtual void OnEnable()
        {
            var vh = new VertexHelper();
            foreach (Vector3 corner in new[] { new Vector3(-50f, -50f, 0f), new Vector3(-50f, 50f, 0f), new Vector3(50f, 50f, 0f), new Vector3(50f, -50f, 0f) })
                vh.AddVert(new UIVertex { position = corner, color = color });
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
            foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>())
                effect.ModifyMesh(vh);
            vertexColors = new Color32[vh.currentVertCount];
            var v = new UIVertex();
            for (int i = 0; i < vertexColors.Length; i++)
            {
                vh.PopulateUIVertex(ref v, i);
                vertexColors[i] = v.color;
            }
        }
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;
        public Sprite sprite;

        /// <summary>Clamped to 0..1 as in Unity.</summary>
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Button : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Scrollbar : UIBehaviour
    {
        float m_Value;

        /// <summary>Clamped to 0..1 as in Unity.</summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class ScrollRect : UIBehaviour { }

    public class GraphicRaycaster : UIBehaviour { }

    /// <summary>A mesh modifier of the Graphic on the same object.</summary>
    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    /// <summary>Indexed vertices and triangles of one UI mesh.</summary>
    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public int currentVertCount { get { return verts.Count; } }

        public void AddVert(UIVertex v) { verts.Add(v); }
        public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }

        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = verts[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { verts[i] = vertex; }

        /// <summary>The triangle stream: one vertex per index.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices)
                stream.Add(verts[i]);
        }

    }
}

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
