/*
 * Holds a character's placement data and turns a body smoothly toward the rotation kept in Rotate.
 */
using UnityEngine;
using System.Collections;

public class smonro : MonoBehaviour 
{
	public Util.Player.Class Class;
	public MuCoord Coord;
	public Vector3 Position;
	private float _Dir;
	public bool isSwim = false;
	public Quaternion Rotate;
	public float Dir { 
		get {
			return _Dir;
		}
		set {
			_Dir = value;
			// Rotate is rebuilt only here, so isSwim must be set before Dir to get the 90 degree
			// pitch.
			Rotate = Quaternion.Euler(isSwim ? 90f : 0f, value, 0f);
		}
		
	}
	public bool isCharacter = false;
	
	public IEnumerator SmoothRotation(Transform body)
	{
		float Speed = 10f;
		while( Mathf.Abs(Quaternion.Dot(body.localRotation, Rotate)) != 1)
		{
			body.localRotation = Quaternion.Slerp( body.localRotation, Rotate, Time.deltaTime * Speed);
			yield return null;
		}
	}
}
