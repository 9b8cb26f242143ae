/*
 * An empty MonoBehaviour with no fields and empty Start and Update hooks.
 */
using UnityEngine;

public class effclass : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
}
