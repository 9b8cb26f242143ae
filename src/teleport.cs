using UnityEngine;
using System.Security.Cryptography;
public class teleport : MonoBehaviour
{
	bool modelDone;
	skillClass.objSkillForAttack myObj;
	GameObject mygo1;
	GameObject kiem;
	
	// Use this for initialization
	void Start ()
	{
	
	}

	/// <summary>
	/// Only raises the shared flag; nothing is spawned and the skill object stays.
	/// </summary>
	public void Install ( skillClass.objSkillForAttack sobj )
	{

		myObj = sobj;
		Config.isteleport = 1;
	}

	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	
}
