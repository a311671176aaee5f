// Stand-in for Unity's UI: the Text and Button that the scripts and the host use.
namespace UnityEngine.UI;

public class Text : MonoBehaviour { public string text = ""; }

public class Button : MonoBehaviour
{
	public bool interactable = true;
	public UnityEvent onClick = new();
}

public class UnityEvent
{
	System.Action listeners;
	public void AddListener(System.Action call) => listeners += call;
	public void Invoke() => listeners?.Invoke();
}
