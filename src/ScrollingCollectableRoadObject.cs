/*
 * Road object that adds a safety point when the vehicle hits it.
 */
using UnityEngine;

public class ScrollingCollectableRoadObject : ScrollingRoadObject
{
	
}
