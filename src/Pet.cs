/*
 * The household's dog or cat (ePetType: dog 0, cat 1). CreatePet makes it and registers it with
 * PetController; AddToScene puts its model ("GameItems/Dog" or "GameItems/Cat", named after the
 * store's pet data names) at the pet start spot of the house, beside the pet bowl it sets up. Once a
 * character has filled the bowl (petsFed), each pet walks to the bowl and eats; the bowl is empty
 * again when the last pet has eaten.
 */
using UnityEngine;

public class Pet : MonoBehaviour
{
	// Seconds a pet eats at the bowl.
	private const float EAT_TIME = 3f;

	public static bool petsFed;

	// Pets eating at the bowl now.
	private static int _eating;

	public float walkSpeed = 150f;

	private GlobalDataModel _globalDataModel;
	private int _petType;
	private GameObject _model;
	private bool _inScene;
	private bool _placed;
	private bool _hasEaten;
	private bool _goingToBowl;
	private float _eatTimeLeft;

	public static Pet CreatePet(GlobalDataModel gdm, int petType)
	{
		GameObject go = new GameObject(petType == 0 ? "Dog" : "Cat");
		Pet pet = go.AddComponent<Pet>();
		pet._globalDataModel = gdm;
		pet._petType = petType;
		if (petType == 0)
		{
			PetController.instance.Dog = pet;
		}
		else
		{
			PetController.instance.Cat = pet;
		}
		return pet;
	}

	public int petType
	{
		get { return _petType; }
	}

	/// <summary>
	/// Puts the pet in the house as soon as the house layout is read (its start spot comes from it).
	/// </summary>
	public void AddToScene()
	{
		_inScene = true;
		if (XMLData.staticItems.Count > 0)
		{
			Place();
		}
	}

	private void Place()
	{
		if (_placed)
		{
			return;
		}
		_placed = true;
		_eating = 0;
		PetController.instance.SetPetBowl();

		// the dog starts at the pet start spot, the cat a cell further along z
		Vector3 start = PetController.instance.GetPetStartReference();
		if (_petType != 0)
		{
			start.z += TileGrid.TILE_SIZE;
		}
		transform.position = start;

		GameObject prefab = Resources.Load("GameItems/" + gameObject.name, typeof(GameObject)) as GameObject;
		if (prefab != null)
		{
			_model = Instantiate(prefab, start, Quaternion.identity) as GameObject;
			_model.name = prefab.name;
			_model.transform.parent = transform;
		}
		else
		{
			Debug.Log("Could not find GameItems/" + gameObject.name);
		}
		Play("idle");
	}

	private void Update()
	{
		if (_inScene && !_placed && XMLData.staticItems.Count > 0)
		{
			Place();
		}
		if (!petsFed)
		{
			_hasEaten = false;
			_goingToBowl = false;
			return;
		}
		if (!_placed || _hasEaten || PetController.instance.PetBowl == null)
		{
			return;
		}

		if (_eatTimeLeft > 0f)
		{
			_eatTimeLeft -= Time.deltaTime;
			if (_eatTimeLeft <= 0f)
			{
				FinishEating();
			}
			return;
		}

		if (!_goingToBowl)
		{
			_goingToBowl = true;
			Play("walk");
		}
		// stand beside the bowl, the dog on one side and the cat on the other
		Vector3 bowl = PetController.instance.PetBowl.transform.position;
		Vector3 spot = new Vector3(bowl.x + (_petType == 0 ? -40f : 40f), 0f, bowl.z);
		if (WalkToward(spot))
		{
			_goingToBowl = false;
			_eatTimeLeft = EAT_TIME;
			_eating++;
			Play("eat");
		}
	}

	private void FinishEating()
	{
		_hasEaten = true;
		_eating--;
		Play("idle");
		if (_eating <= 0)
		{
			_eating = 0;
			PetController.instance.EmptyPetBowl();
		}
	}

	// Steps toward the point; true once there.
	private bool WalkToward(Vector3 point)
	{
		Vector3 position = transform.position;
		float dx = point.x - position.x;
		float dz = point.z - position.z;
		float distance = Mathf.Sqrt(dx * dx + dz * dz);
		float step = walkSpeed * Time.deltaTime;
		if (distance <= step)
		{
			transform.position = new Vector3(point.x, position.y, point.z);
			return true;
		}
		transform.rotation = Quaternion.Euler(0f, Mathf.Atan2(dx, dz) * 180f / Mathf.PI, 0f);
		transform.position = new Vector3(position.x + dx * step / distance, position.y, position.z + dz * step / distance);
		return false;
	}

	private void Play(string clip)
	{
		if (_model == null)
		{
			return;
		}
		Animation anim = _model.GetComponent<Animation>();
		if (anim != null && anim[clip] != null)
		{
			anim[clip].wrapMode = WrapMode.Loop;
			anim.Play(clip);
		}
	}

	private void OnDestroy()
	{
		if (PetController.instance.Dog == this)
		{
			PetController.instance.Dog = null;
		}
		if (PetController.instance.Cat == this)
		{
			PetController.instance.Cat = null;
		}
	}
}
