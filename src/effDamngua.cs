/*
 * Plays a shrinking effect over a World.arr entry. install places effect prefab 35 there at scale
 * 5. Update shrinks it by 6 per second, chains a fresh copy on World/effmc once the scale passes
 * 3, and destroys the effect and this component below 0.3.
 */
using System;
using UnityEngine;

public class effDamngua : MonoBehaviour
{
	Boolean alldone;
	GameObject eff;
	int aiaiai;
	bool isnew;
	int maycaicai = 1;
	float sca = 5;

	public void install(int aiai, int maycai = 1)
	{
		if (World.arr[aiai].obj != null)
		{
			lorvotro.effchecker(35);
			eff = Instantiate(Config.effnew[35]) as GameObject;
			eff.transform.SetParent(transform);
			eff.transform.localPosition = World.arr[aiai].obj.transform.localPosition;
			eff.transform.localScale = new Vector3(5f, 5f, 5f);
		}
		else
		{
			eff = new GameObject();
		}
		aiaiai = aiai;
		alldone = true;
		maycaicai = maycai;
		// maycai counts this copy, so the default of 1 leaves 0 and chains nothing.
		maycaicai--;
	}

	void Start()
	{
	}

	void Update()
	{
		sca -= 6f * Time.deltaTime;
		eff.transform.localScale = new Vector3(sca, sca, sca);
		if (sca <= 3f && !isnew && maycaicai > 0)
		{
			isnew = true;
			maycaicai--;
			GameObject.Find("World/effmc").AddComponent<effDamngua>().install(aiaiai, maycaicai);
		}
		if (sca <= 0.3f)
		{
			Destroy(eff);
			Destroy(this);
		}
	}
}
