using UnityEngine;

/// <summary>
/// The loading screen's spinner: turns its sprite while it is shown.
/// </summary>
public class SpinnySprite : MonoBehaviour
{
	public float degreesPerSecond = 180.0f;

	void Update()
	{
		transform.Rotate(new Vector3(0, 0, -degreesPerSecond * Time.deltaTime));
	}
}
