// Stand-in for Unity's UnityEngine.UI (Text, Image, Button, Scrollbar and the layout parts) and UnityEngine.Canvas.
using UnityEngine.Events;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
        public Sprite disabledSprite;
    }

    public class Selectable : MonoBehaviour
    {
        public enum Transition
        {
            ColorTint,
            SpriteSwap,
        }

        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
        public SpriteState spriteState;
        private Image m_image;

        // The Image it draws with; unset, the Image on its own object.
        public Image image
        {
            // An unset image is filled from the Image on the same object on first read; Unity's
            // getter only returns its target graphic as an Image.
            get
            {
                if (m_image == null)
                {
                    m_image = GetComponent<Image>();
                }
                return m_image;
            }
            set { m_image = value; }
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Scrollbar : Selectable
    {
        private float m_value;

        public float value { get { return m_value; } set { m_value = Mathf.Clamp01(value); } }
    }

    public class ScrollRect : MonoBehaviour
    {
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
        public float matchWidthOrHeight;
    }
}
