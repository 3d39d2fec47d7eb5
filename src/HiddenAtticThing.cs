/*
 * One tappable item in the attic scene. The attic's items are built, scaled, found and hinted
 * exactly as the hidden-object game's items are, so everything comes from HiddenThing; the attic
 * controller and the appraisal look items up by this type.
 */
using UnityEngine;

public class HiddenAtticThing : HiddenThing {
	
}
