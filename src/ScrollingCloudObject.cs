/*
 * Marks clouds so the game returns them to the cloud pool.
 */
using UnityEngine;

public class ScrollingCloudObject : ScrollingObject
{
	
}
