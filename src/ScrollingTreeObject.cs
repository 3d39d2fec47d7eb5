/*
 * Marks trees so spawned ones go back to the tree pool.
 */
using UnityEngine;

public class ScrollingTreeObject : ScrollingObject
{
	
}
