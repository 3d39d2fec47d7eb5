/*
 * Card showing one grown child: it picks head and hair objects by sex, body type and hair style,
 * writes the name, and sets an icon and message for college, work or marriage. The profile is
 * stored by the first Init call that passes one, and OnEnable calls Init(null) so the card redraws
 * from that stored profile each time it is shown.
 */
using UnityEngine;

public class ChildItem : MonoBehaviour {
	
	// Male/female heads
	[SerializeField] private GameObject femaleHead1;
	[SerializeField] private GameObject femaleHead2;
	[SerializeField] private GameObject maleHead1;
	[SerializeField] private GameObject maleHead2;
	
	// Male/female hair
	[SerializeField] private GameObject femaleHair1;
	[SerializeField] private GameObject femaleHair2;
	[SerializeField] private GameObject maleHair1;
	[SerializeField] private GameObject maleHair2;
	
	// various icons to indicate what the kid did next
	[SerializeField] private GameObject collegeIcon;
	[SerializeField] private GameObject workIcon;
	
	[SerializeField] private SpriteText nameText;
	[SerializeField] private SpriteText text;

	private GlobalDataModel globalDataModel;
	private TeenProfile child;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnEnable() {
		Init(null);
	}
	
	public void Init(TeenProfile achild) {
		// Only the first non-null profile is kept; later calls with another profile still redraw
		// the stored one.
		if(child == null) {
			child = achild;
		}
		
		// fall back in case something bad happens
		if(child == null) {
			return;
		}
		
		// reset everything
		femaleHead1.SetActive(false);
		femaleHead2.SetActive(false);
		maleHead1.SetActive(false);
		maleHead2.SetActive(false);
		femaleHair1.SetActive(false);
		femaleHair2.SetActive(false);
		maleHair1.SetActive(false);
		maleHair2.SetActive(false);
		collegeIcon.SetActive(false);
		workIcon.SetActive(false);
		
		nameText.Text = child.Name;
		
		// turn on the right heads and hair
		if(child.Sex == CharacterAvatarSex.Male) {
			if(child.BodyType == 1) {
				maleHead1.SetActive(true);
			} else {
				maleHead2.SetActive(true);
			}
			
			if(child.HairStyle == 1) {
				maleHair1.SetActive(true);
			} else {
				maleHair2.SetActive(true);
			}
		} else {
			if(child.BodyType == 1) {
				femaleHead1.SetActive(true);
			} else {
				femaleHead2.SetActive(true);
			}
			
			if(child.HairStyle == 1) {
				femaleHair1.SetActive(true);
			} else {
				femaleHair2.SetActive(true);
			}
		}
		
		// turn on the oen last icon, put the text down
		if(child.characterType == 3) {
			collegeIcon.SetActive(true);
			text.Text = child.Name + " went to college!";
		} else if(child.characterType == 4) {
			workIcon.SetActive(true);
			text.Text = child.Name + " went off to work!";
		} else if(child.characterType == 5) {
			if(globalDataModel == null) {
				globalDataModel = GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>();
			}
			
			BraveBexFacebookUser friend = globalDataModel.GetFacebookFriendByFacebookID(child.FriendID);
			string name = string.Empty;
			if(friend != null) {
				name = friend.first_name;
			}
			text.Text = child.Name + " married your friend " + name + "'s child!";
		}
	}
}
