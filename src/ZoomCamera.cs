/*
 * Zooms a camera by moving it along the line from the rig point it hangs from (its parent) to where
 * it stands, keeping its direction: zoom is the camera's distance from that point, kept between
 * minZoom and maxZoom. The pinch gesture lowers zoom by zoomRate a second per pixel of spread. On
 * Camera2 and on each character's "Main Camera".
 */
using UnityEngine;

public class ZoomCamera : MonoBehaviour
{
	public float zoom;
	public float zoomRate = 30f;
	public float minZoom = 60f;
	public float maxZoom = 2000f;
	public float mainCameraZoomOffset = 310f;

	private Vector3 _direction = new Vector3(0f, 0f, -1f);

	private void Awake()
	{
		Vector3 local = transform.localPosition;
		float distance = Length(local);
		if (distance > 0.001f)
		{
			_direction = local * (1f / distance);
		}
		if (zoom <= 0f)
		{
			zoom = distance;
		}
		Apply();
	}

	private void LateUpdate()
	{
		Apply();
	}

	/// <summary>
	/// Takes the zoom from where the camera stands now.
	/// </summary>
	public void SetZoomFromPosition()
	{
		zoom = Length(transform.localPosition);
		Apply();
	}

	/// <summary>
	/// Sets a character camera's zoom from the figure HouseGame passes when it switches characters:
	/// the last character's zoom plus mainCameraZoomOffset, so the new character's camera keeps that
	/// distance. Kept in range, applied at once.
	/// </summary>
	public void SetZoomForMainCamera(float newZoom)
	{
		zoom = newZoom - mainCameraZoomOffset;
		Apply();
	}

	private void Apply()
	{
		if (zoom < minZoom)
		{
			zoom = minZoom;
		}
		if (zoom > maxZoom)
		{
			zoom = maxZoom;
		}
		transform.localPosition = _direction * zoom;
	}

	private static float Length(Vector3 v)
	{
		return Mathf.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
	}
}
