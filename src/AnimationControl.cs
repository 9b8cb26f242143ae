/*
 * Feeds the horizontal and vertical input axes into the Animator's Direction and Speed floats on
 * every physics step.
 */
using UnityEngine;

public class AnimationControl : MonoBehaviour {
	private Animator anim;

	void Start ()
	{
		anim = gameObject.GetComponent<Animator>();
	}
	
	void FixedUpdate ()
	{
		float direc = Input.GetAxis("Horizontal");
		float action = Input.GetAxis("Vertical");
		anim.SetFloat("Speed", action);
		anim.SetFloat("Direction", direc);

	}
}
