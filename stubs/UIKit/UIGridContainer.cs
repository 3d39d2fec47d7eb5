// Stand-in for the UI kit's UIGridContainer (lays its children out in a grid; nothing is laid out or drawn).
using UnityEngine;

public class UIGridContainer : MonoBehaviour
{
}
