/*
 * Builds a per-character skill effect keyed by id under an anchor GameObject parented to
 * World.arr[index].obj. setupme chooses a branch by id. Some branches add prefabs to the anchor.
 * Others attach one prefab per bone named in skillClass.skillArr[id].e4b below masterBone. Update
 * rebuilds the effect when the anchor or bone root disappears and spins the anchor for some ids.
 * die tears everything down.
 */
using UnityEngine;

public class effmanager : MonoBehaviour
{
	public int ideff;
	GameObject mygo;
	bool isdone;
	/// <summary>
	/// When set, Update spins the anchor about Y at 300 degrees per second.
	/// </summary>
	bool xoayduoi;
	/// <summary>
	/// When set, Update tumbles the anchor at random rates on X and Y.
	/// </summary>
	bool canxoay;
	Transform ptrans;
	/// <summary>
	/// Marks effects that hang off ptrans, so Update rebuilds them once that bone root is
	/// destroyed.
	/// </summary>
	bool needptran;
	/// <summary>
	/// Bone-attached effects sit under the skeleton, not under mygo, so they must be destroyed one
	/// by one.
	/// </summary>
	GameObject[] listgo;
	public int id = -1;
	int index = -1;

	public effmanager(int id1, int index1)
	{
		id = id1;
		index = index1;
		setupme();
	}

	/// <summary>
	/// index must name a World.arr entry whose obj is set, or setupme fails on the parenting step.
	/// </summary>
	public void installll(int id1, int index1)
	{
		id = id1;
		index = index1;
		setupme();
	}

	/// <summary>
	/// Destroying mygo alone would leave the bone-attached effects behind, so each live entry is
	/// destroyed here.
	/// </summary>
	void clearList()
	{
		if (listgo != null)
		{
			for (int i = 0; i < listgo.Length; i++)
			{
				if (listgo[i])
				{
					Destroy(listgo[i]);
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds from scratch on every call by destroying old effects first, which lets Update call
	/// it again after the model changes.
	/// </summary>
	public void setupme()
	{
		clearList();
		if (mygo != null)
		{
			Destroy(mygo);
		}
		mygo = new GameObject();
		mygo.name = "eff:" + id;
		// The anchor follows the model, so it is destroyed with it, and Update then rebuilds.
		mygo.transform.SetParent(World.arr[index].obj.transform);
		mygo.transform.localPosition = Vector3.zero;
		// Ids not matched below get only the empty anchor.
		if (id == 57)
		{
			print("Skill gong mau day ma ?");
			if (World.arr[index].obj.iwing.active == 1)
			{
				// The anchor sits 120 up while iwing.active is 1 and 130 up otherwise.
				mygo.transform.Translate(0f, 120f, 0f);
			}
			else
			{
				mygo.transform.Translate(0f, 130f, 0f);
			}
			ptrans = World.arr[index].obj.masterBone;
			needptran = true;
			// e4b gives bone names and e4bid gives matching effnew indexes, so the two arrays are
			// walked in step.
			listgo = new GameObject[skillClass.skillArr[57].e4b.Length];
			for (int i = 0; i < skillClass.skillArr[57].e4b.Length; i++)
			{
				lorvotro.effchecker(skillClass.skillArr[57].e4bid[i]);
				listgo[i] = Instantiate(Config.effnew[skillClass.skillArr[57].e4bid[i]]) as GameObject;
				listgo[i].name = "Eff 57, id:" + i;
				// Find yields null for an unknown bone name, and SetParent(null) leaves that
				// effect at the scene root.
				listgo[i].transform.SetParent(ptrans.Find(skillClass.skillArr[57].e4b[i]));
				listgo[i].transform.localPosition = Vector3.zero;
				listgo[i].transform.localEulerAngles = new Vector3(0f, 285f, 180f);
			}
		}
		else if (id == 66)
		{
			mygo.transform.Translate(0f, 100f, 0f);
			canxoay = true;
			print("Manashield?");
			// Two trail points sit 100 units apart on either side of the anchor along Z. The
			// canxoay tumble makes them draw trails.
			GameObject ball = new GameObject();
			ball.name = "cau1";
			ball.transform.SetParent(mygo.transform);
			ball.transform.localPosition = Vector3.zero;
			ball.transform.Translate(0f, 0f, 100f);
			TrailRenderer trail = ball.AddComponent<TrailRenderer>();
			trail.material = Instantiate(Config.trailMaterial[1]) as Material;
			trail.materials[0].color = Color.white;
			trail.startWidth = 32f;
			trail.endWidth = 32f;
			trail.time = 0.75f;
			// The clone copies the TrailRenderer setup, so ball2 needs only its own offset.
			GameObject ball2 = Instantiate(ball) as GameObject;
			ball2.transform.SetParent(mygo.transform);
			ball2.transform.localPosition = Vector3.zero;
			ball2.transform.Translate(0f, 0f, -100f);
		}
		else if (id == 103)
		{
			ptrans = World.arr[index].obj.masterBone;
			needptran = true;
			listgo = new GameObject[skillClass.skillArr[103].e4b.Length];
			for (int i = 0; i < skillClass.skillArr[103].e4b.Length; i++)
			{
				lorvotro.effchecker(skillClass.skillArr[103].e4bid[i]);
				listgo[i] = Instantiate(Config.effnew[skillClass.skillArr[103].e4bid[i]]) as GameObject;
				listgo[i].name = "Eff 103, id:" + i;
				listgo[i].transform.SetParent(ptrans.Find(skillClass.skillArr[103].e4b[i]));
				listgo[i].transform.localPosition = Vector3.zero;
			}
		}
		else if (id == 115)
		{
			lorvotro.effchecker(41);
			GameObject fx = Instantiate(Config.effnew[41]) as GameObject;
			fx.transform.SetParent(mygo.transform);
			fx.transform.localPosition = new Vector3(0f, 100f, 0f);
		}
		else if (id == 122)
		{
			xoayduoi = true;
			lorvotro.effchecker(70);
			GameObject fx = Instantiate(Config.effnew[70]) as GameObject;
			fx.transform.SetParent(mygo.transform);
			fx.transform.localScale = new Vector3(100f, 100f, 100f);
			fx.transform.localPosition = new Vector3(0f, 0f, 0f);
			Material[] mats = null;
			// Only children named SMDImport get each material's _alphabase set to 0.5 and
			// _colorBase set to white.
			foreach (Transform child in fx.transform)
			{
				if (child.name == "SMDImport")
				{
					mats = child.gameObject.renderer.materials;
					if (mats != null)
					{
						for (int i = 0; i < mats.Length; i++)
						{
							mats[i].SetFloat("_alphabase", 0.5f);
							mats[i].SetColor("_colorBase", Color.white);
						}
					}
				}
			}
		}
		else if (id == 123)
		{
			if (World.arr[index].obj.iwing.active == 1)
			{
				mygo.transform.Translate(0f, 120f, 0f);
			}
			else
			{
				mygo.transform.Translate(0f, 130f, 0f);
			}
			ptrans = World.arr[index].obj.masterBone;
			needptran = true;
			listgo = new GameObject[skillClass.skillArr[id].e4b.Length];
			print("123 day kaka :" + World.arr[index].obj.iwing.active + "???" + ptrans + " ooo :" + skillClass.skillArr[id].e4b.Length);
			for (int i = 0; i < skillClass.skillArr[id].e4b.Length; i++)
			{
				lorvotro.effchecker(skillClass.skillArr[id].e4bid[i]);
				listgo[i] = Instantiate(Config.effnew[skillClass.skillArr[id].e4bid[i]]) as GameObject;
				listgo[i].name = "Eff 123, id:" + i;
				listgo[i].transform.SetParent(ptrans.Find(skillClass.skillArr[id].e4b[i]));
				// The loop matches skill 57 but nudges each effect -0.2 on X and turns it 280
				// degrees about Y.
				listgo[i].transform.localPosition = new Vector3(-0.2f, 0f, 0f);
				listgo[i].transform.localEulerAngles = new Vector3(0f, 280f, 180f);
				print("Phai tao :" + skillClass.skillArr[123].e4bid[i] + "??tai :" + skillClass.skillArr[123].e4b[i]);
			}
		}
		else if (id == 124)
		{
			// The branch runs the same bone loop as 123 with a prefab 78 on the anchor at scale
			// 30.
			lorvotro.effchecker(78);
			GameObject fx = Instantiate(Config.effnew[78]) as GameObject;
			fx.transform.SetParent(mygo.transform);
			fx.transform.localScale = new Vector3(30f, 30f, 30f);
			fx.transform.localPosition = new Vector3(0f, 0f, 0f);
			ptrans = World.arr[index].obj.masterBone;
			needptran = true;
			listgo = new GameObject[skillClass.skillArr[id].e4b.Length];
			for (int i = 0; i < skillClass.skillArr[id].e4b.Length; i++)
			{
				lorvotro.effchecker(skillClass.skillArr[id].e4bid[i]);
				listgo[i] = Instantiate(Config.effnew[skillClass.skillArr[id].e4bid[i]]) as GameObject;
				listgo[i].name = "Eff 123, id:" + i;
				listgo[i].transform.SetParent(ptrans.Find(skillClass.skillArr[id].e4b[i]));
				listgo[i].transform.localPosition = new Vector3(-0.2f, 0f, 0f);
				// Prefab 80 keeps zero rotation, and every other prefab gets the 280/180 turn.
				if (skillClass.skillArr[id].e4bid[i] != 80)
				{
					listgo[i].transform.localEulerAngles = new Vector3(0f, 280f, 180f);
				}
				else
				{
					listgo[i].transform.localEulerAngles = Vector3.zero;
				}
			}
		}
		else if (id == 55)
		{
			lorvotro.effchecker(55);
			GameObject fx = Instantiate(Config.effnew[55]) as GameObject;
			fx.transform.SetParent(mygo.transform);
			fx.transform.localPosition = new Vector3(0f, 100f, 0f);
		}
		else if (id == 135)
		{
			lorvotro.effchecker(93);
			GameObject fx = Instantiate(Config.effnew[93]) as GameObject;
			fx.transform.SetParent(mygo.transform);
			fx.transform.localEulerAngles = new Vector3(270f, 0f, 0f);
			fx.transform.localPosition = new Vector3(0f, 30f, 0f);
		}
		else if (id == 138)
		{
			ptrans = World.arr[index].obj.masterBone;
			needptran = true;
			listgo = new GameObject[skillClass.skillArr[138].e4b.Length];
			for (int i = 0; i < skillClass.skillArr[138].e4b.Length; i++)
			{
				lorvotro.effchecker(skillClass.skillArr[138].e4bid[i]);
				listgo[i] = Instantiate(Config.effnew[skillClass.skillArr[138].e4bid[i]]) as GameObject;
				listgo[i].name = "Eff 138, id:" + i;
				listgo[i].transform.SetParent(ptrans.Find(skillClass.skillArr[138].e4b[i]));
				listgo[i].transform.localPosition = Vector3.zero;
			}
		}
		else if (id == 136)
		{
			lorvotro.effchecker(139);
			GameObject fx = Instantiate(Config.effnew[139]) as GameObject;
			fx.transform.SetParent(mygo.transform);
			fx.transform.localEulerAngles = new Vector3(270f, 0f, 0f);
			fx.transform.localPosition = new Vector3(0f, 30f, 0f);
		}
		else if (id == 137)
		{
			lorvotro.effchecker(140);
			GameObject fx = Instantiate(Config.effnew[140]) as GameObject;
			fx.transform.SetParent(mygo.transform);
			fx.transform.localEulerAngles = new Vector3(270f, 0f, 0f);
			fx.transform.localPosition = new Vector3(0f, 30f, 0f);
		}
		// isdone lets Update tell a built effect whose anchor vanished apart from one that was
		// never set up.
		isdone = true;
	}

	/// <summary>
	/// Removes the bone effects, the anchor and this component, since Update itself never tears
	/// anything down.
	/// </summary>
	public void die()
	{
		clearList();
		Destroy(mygo);
		Destroy(this);
	}

	void Start()
	{
	}

	void Update()
	{
		// The effect is rebuilt when the anchor vanished after a build, or when a bone-attached
		// effect has lost its bone root, as after a model swap.
		if ((mygo == null && isdone) || (needptran && ptrans == null))
		{
			setupme();
		}
		if (xoayduoi && isdone && mygo != null)
		{
			mygo.transform.Rotate(new Vector3(0f, 300f * Time.deltaTime, 0f));
		}
		if (canxoay && isdone && mygo != null)
		{
			// Random.Range with ints excludes the maximum, so each frame draws new X and Y rates
			// of 100 to 199 degrees per second.
			mygo.transform.Rotate(Time.deltaTime * Random.Range(100, 200), Time.deltaTime * Random.Range(100, 200), 0f);
		}
	}
}
