// Stand-in for Unity's EventSystems pointer events: the data and the handler interfaces the game
// implements (the host calls the handlers).
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IDropHandler : IEventSystemHandler
	{
		void OnDrop(PointerEventData eventData);
	}

	public class BaseEventData
	{
		public bool used { get; private set; }

		public void Use() { used = true; }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left = 0,
			Right = 1,
			Middle = 2,
		}

		public Vector2 position;
		public Vector2 delta;
		public Vector2 pressPosition;
		public InputButton button;
		public int clickCount;
		public GameObject pointerEnter;
		public GameObject pointerPress;
		public GameObject pointerDrag;
	}
}
