/*
 * Marks flowers so spawned ones go back to the flower pool.
 */
using UnityEngine;

public class ScrollingFlowerObject : ScrollingObject
{
	
}
