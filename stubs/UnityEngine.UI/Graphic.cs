// Stand-in for UnityEngine.UI graphics, scroll view and layout: Graphic, Image, RawImage, Text, ScrollRect, layout components (no drawing, no layout pass).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum CanvasUpdate { }

    public interface ICanvasElement
    {
        Transform transform { get; }
    }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual Material material { get; set; }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }

    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] Scrollbar m_HorizontalScrollbar;

        /// <summary>
        /// Creates and parents a new Content child when none is set, where Unity returns null.
        /// </summary>
        public RectTransform content
        {
            get { return m_Content ? m_Content : (m_Content = UIUtil.Child(this, "Content", null)); }
            set { m_Content = value; }
        }

        /// <summary>
        /// Likewise creates a Scrollbar child instead of returning null.
        /// </summary>
        public Scrollbar horizontalScrollbar
        {
            get { return m_HorizontalScrollbar ? m_HorizontalScrollbar : (m_HorizontalScrollbar = UIUtil.Child(this, "Scrollbar Horizontal", typeof(Scrollbar)).GetComponent<Scrollbar>()); }
            set { m_HorizontalScrollbar = value; }
        }

    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredHeight { get; set; } = -1f;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Does nothing here; Unity recalculates the layout at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }

    }

}
