/*
 * Attaches a Config.effnew[34] effect to the head bone of World.arr entry index. When that entry's
 * object or master bone is missing, install sets needbone and Update retries every frame. Update
 * also reinstalls the effect if the head bone later disappears. If the bone path finds nothing,
 * the component destroys itself.
 */
using System;
using UnityEngine;

public class tocdlclass : MonoBehaviour
{
	private int aiai;

	private bool alldone;

	private bool needbone;

	private Transform bonetocdl;

	public void install(int index)
	{
		aiai = index;
		if (World.arr[aiai].obj == null)
		{
			needbone = true;
			return;
		}
		if (World.arr[aiai].obj.masterBone == null)
		{
			needbone = true;
			return;
		}
		bonetocdl = World.arr[aiai].obj.masterBone.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 Head");
		if (bonetocdl == null)
		{
			UnityEngine.Object.Destroy(this);
			return;
		}
		alldone = true;
		lorvotro.effchecker(34);
		GameObject gameObject = UnityEngine.Object.Instantiate(Config.effnew[34]) as GameObject;
		gameObject.transform.SetParent(bonetocdl);
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.transform.localEulerAngles = Vector3.zero;
		needbone = false;
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (needbone)
		{
			install(aiai);
		}
		else if (alldone && bonetocdl == null)
		{
			install(aiai);
		}
	}
}
