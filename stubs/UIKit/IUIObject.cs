// Stand-in for the UI kit's IUIObject (anything that takes pointer input; no engine runs here).
using UnityEngine;

public interface IUIObject
{
	string name { get; set; }
	Transform transform { get; }
	GameObject gameObject { get; }
	// the container (list item, panel, panel manager) the object passes its input on to
	IUIContainer Container { get; set; }
	void OnInput(POINTER_INFO ptr);
}
