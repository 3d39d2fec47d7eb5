/*
 * A failure screen that adds nothing of its own and relies on the base class for play-again and
 * quit.
 */
using UnityEngine;

public class DrivingFailurePanel : DrivingBasePanel
{
	public override void Init ()
	{
		base.Init ();
	}
	
	public override void OnBringIn ()
	{
		base.OnBringIn ();
	}
	
	public override void OnDismiss ()
	{
		base.OnDismiss ();
	}
}
