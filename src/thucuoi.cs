/*
 * Stores the index passed to install in ai and logs the setup and install calls.
 */
using UnityEngine;

public class thucuoi : MonoBehaviour
{
	private int ai;

	private void Start()
	{
		MonoBehaviour.print("Setup thu cuoi kaka");
	}

	public void install(int id, int gr, int aIndex_)
	{
		ai = aIndex_;
		MonoBehaviour.print("Install thu cuoi deeeeee" + id + "/" + gr + "///" + ai);
	}

	private void Update()
	{
	}
}
