/*
 * Road object whose collision costs the vehicle one life.
 */
using UnityEngine;

public class ScrollingRoadObstacleObject : ScrollingRoadObject
{
	
}
