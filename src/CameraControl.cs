/*
 * Turns a camera rig about the vertical axis. CameraPivot is the transform the camera hangs from;
 * yawRotationTarget is the heading (degrees about y) the pivot turns toward, by yawRotationSpeed
 * degrees a second, keeping the pivot's tilt; it starts as the heading the pivot has. On Camera2
 * and, through CharacterControls, on every character's own camera rig.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
	public Transform CameraPivot;
	public float yawRotationTarget;
	public float yawRotationSpeed = 180f;

	/// <summary>
	/// Turns the pivot to the heading at once (no turning over the next frames).
	/// </summary>
	public void SetYawRotationImediate(float yaw)
	{
		yawRotationTarget = yaw;
		if (CameraPivot != null)
		{
			Vector3 angles = CameraPivot.eulerAngles;
			CameraPivot.rotation = Quaternion.Euler(angles.x, yaw, angles.z);
		}
	}

	// The pivot starts at the heading it was given.
	protected virtual void Start()
	{
		if (CameraPivot != null)
		{
			yawRotationTarget = CameraPivot.eulerAngles.y;
		}
	}

	protected virtual void LateUpdate()
	{
		TurnPivot();
	}

	protected void TurnPivot()
	{
		if (CameraPivot == null)
		{
			return;
		}
		Vector3 angles = CameraPivot.eulerAngles;
		float diff = DeltaAngle(angles.y, yawRotationTarget);
		if (diff == 0f)
		{
			return;
		}
		float step = yawRotationSpeed * Time.deltaTime;
		float yaw = (Mathf.Abs(diff) <= step) ? yawRotationTarget : angles.y + (diff > 0f ? step : -step);
		CameraPivot.rotation = Quaternion.Euler(angles.x, yaw, angles.z);
	}

	/// <summary>
	/// The shortest turn from one heading to another, in -180..180 degrees.
	/// </summary>
	protected static float DeltaAngle(float from, float to)
	{
		float diff = (to - from) % 360f;
		if (diff > 180f)
		{
			diff -= 360f;
		}
		else if (diff < -180f)
		{
			diff += 360f;
		}
		return diff;
	}
}
