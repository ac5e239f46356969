// Stand-in for the Unity engine: the UI components the game uses. Their values are stored; each frame
// the loop lays out active LayoutGroups and rebuilds dirty Graphics (OnPopulateMesh). Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    /// <summary>Collects the vertices and triangles a Graphic produces.</summary>
    public class VertexHelper
    {
        readonly List<UIVertex> _vertices = new List<UIVertex>();
        readonly List<int> _indices = new List<int>();

        public void Clear() { _vertices.Clear(); _indices.Clear(); }
        public int currentVertCount => _vertices.Count;
        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = _vertices[i]; }

        /// <summary>Appends four vertices and the triangles 0-1-2 and 2-3-0.</summary>
        public void AddUIVertexQuad(UIVertex[] verts)
        {
            var start = _vertices.Count;
            for (var i = 0; i < 4; i++) _vertices.Add(verts[i]);
            foreach (var i in new[] { 0, 1, 2, 2, 3, 0 }) _indices.Add(start + i);
        }
    }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        readonly VertexHelper _mesh = new VertexHelper();
        bool _dirty = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; SetAllDirty(); } }
        public virtual Texture mainTexture => null;

        /// <summary>Marks the graphic for a mesh rebuild at the end of the frame.</summary>
        public virtual void SetAllDirty() { _dirty = true; }

        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }

        internal override void Tick(float deltaTime)
        {
            if (!_dirty) return;
            _dirty = false;
            OnPopulateMesh(_mesh);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        /// <summary>
        /// Image keeps Graphic's null mainTexture here. Unity's Image returns the texture of its
        /// sprite when one is set.
        /// </summary>
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; SetAllDirty(); } }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value; SetAllDirty(); } }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        /// <summary>
        /// The value is only stored. Unity's setter also updates the selectable's transition state.
        /// </summary>
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;

        /// <summary>Setting a different value raises onValueChanged with it.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] int m_NumberOfSteps;
        public int numberOfSteps { get { return m_NumberOfSteps; } set { m_NumberOfSteps = value; } }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] Scrollbar m_VerticalScrollbar;
        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutVertical();

        internal override void Tick(float deltaTime)
        {
            CalculateLayoutInputVertical();
            SetLayoutVertical();
        }
    }

    /// <summary>Places the children on a grid of cells, row by row from the top left.</summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] protected int m_ConstraintCount = 2;

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Math.Max(1, value); } }

        public override void CalculateLayoutInputVertical() { }

        /// <summary>Columns: the fixed count, enough for the fixed rows, or one row when flexible.</summary>
        public override void SetLayoutVertical()
        {
            var n = transform.childCount;
            var count = Math.Max(1, m_ConstraintCount);
            // With Flexible, Unity fits as many columns as the group's width can hold.
            var columns = m_Constraint == Constraint.FixedColumnCount ? count
                : m_Constraint == Constraint.FixedRowCount ? (n + count - 1) / count : Math.Max(1, n);
            for (var i = 0; i < n; i++)
            {
                var child = transform.GetChild(i);
                // Only localPosition is set: children keep their size, and padding, child
                // alignment and start corner play no part. Unity resizes each child to cellSize
                // and lays the cells out from the padded start corner.
                child.localPosition = new Vector3((i % columns) * (m_CellSize.x + m_Spacing.x),
                    -(i / columns) * (m_CellSize.y + m_Spacing.y), child.localPosition.z);
            }
        }
    }
}
