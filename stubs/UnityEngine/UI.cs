// Stand-in of the Unity engine's UI: the values that the scripts set and read. Nothing is drawn.
namespace UnityEngine.UI {

	public class Text : MonoBehaviour {

		public string text = "";
	}

	public class Image : MonoBehaviour {

		public float fillAmount = 1;
		public Color color = Color.white;
	}

	public class Slider : MonoBehaviour {

		public float value;
	}

	public class Toggle : MonoBehaviour {

		public bool isOn;
	}

	public class Button : MonoBehaviour {

		public bool interactable = true;
	}
}
