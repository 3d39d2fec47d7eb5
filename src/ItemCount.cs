/*
 * An empty subclass of SpriteText, used as the HUD's placed-item count label.
 */
using UnityEngine;

public class ItemCount : SpriteText
{
}
