// Stand-in for the engine's UI (UnityEngine.UI), events (UnityEngine.Events), pointer events
// (UnityEngine.EventSystems), renderers and audio: state is kept, nothing is drawn or played.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine {
    public class Camera : Behaviour { }

    public class Renderer : Component {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, even for a clip that does not loop, while in
        /// Unity it turns false once such a clip has finished.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) { }
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public class UnityEvent {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.EventSystems {
    public class EventSystem : UIBehaviour { }

    public class PointerEventData {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI {
    public interface ICanvasRaycastFilter {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public class VertexHelper {
        public int currentVertCount { get; private set; }
        public void Clear() { currentVertCount = 0; }
        internal void AddQuad() { currentVertCount += 4; }
    }

    public abstract class Graphic : UIBehaviour {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); vh.AddQuad(); }
        // The mesh this graphic would draw.
        public VertexHelper PopulateMesh() {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            return vh;
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : MaskableGraphic {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Shadow : UIBehaviour {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
    }

    public class Selectable : UIBehaviour {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IEndDragHandler {
        protected virtual void Start() { }
        /// <summary>
        /// Both drag handlers are empty in this stub, so an override that calls the base version
        /// gains nothing, while Unity's ScrollRect begins and ends dragging its content in them.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
