/*
 * Base type for lane objects, the only ones tested for vehicle collisions.
 */
using UnityEngine;

public class ScrollingRoadObject : ScrollingObject
{
	
}
