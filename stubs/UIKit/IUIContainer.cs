// Stand-in for the UI kit's IUIContainer (an object holding controls; no engine runs here).
using UnityEngine;

public interface IUIContainer : IUIObject
{
	void AddChild(GameObject go);
	void RemoveChild(GameObject go);
}
