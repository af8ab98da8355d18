// Stand-in for the Ricimi UI kit's pop-ups: Open shows the object, Close hides it.
using UnityEngine;

namespace Ricimi
{
	public class Popup : MonoBehaviour
	{
		public void Open()
		{
			gameObject.SetActive(true);
		}

		public void Close()
		{
			gameObject.SetActive(false);
		}
	}

	public class PlayPopup : Popup
	{
	}
}

namespace Ricimi.iOS
{
	// A namespace seen from another assembly needs a type in it.
	internal class Placeholder
	{
	}
}
