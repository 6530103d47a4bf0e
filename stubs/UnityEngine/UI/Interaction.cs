// Stand-in for Unity's UI Button and GraphicRaycaster (UnityEngine.UI): no event routing here.
namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
	}

	public class GraphicRaycaster : Behaviour
	{
	}
}
