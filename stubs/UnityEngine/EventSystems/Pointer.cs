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
	}

	public class PointerEventData : BaseEventData
	{
	}
}
