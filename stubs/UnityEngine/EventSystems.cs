// Stand-in for the Unity engine's EventSystem: tracks the current one; UI raycasts are not emulated (never over UI).
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }

		protected void OnEnable()
		{
			current = this;
		}

		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}
