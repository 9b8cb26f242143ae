/*
 * An on-screen joystick. Pointer down marks it active, and while active Update runs OnDrag with
 * the stored pointer event every frame, so a held stick keeps steering. OnDrag turns the touch
 * into a direction no longer than 1 and moves the knob. Outside a 0.4 dead zone, and at most every
 * 0.15 s, it turns off auto mode, cancels following and sends one of eight step vectors to the
 * player object. Pointer up resets everything and calls needStop.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class joystick : MonoBehaviour, IDragHandler, IEventSystemHandler, IPointerUpHandler, IPointerDownHandler
{
	public joystick()
	{
	}

	public static bool onDr;

	public Vector3 InputDirection { get; set; }

	private void Start()
	{
		this.bgImg = base.GetComponent<RawImage>();
		this.joystickImg = base.transform.GetChild(0).GetComponent<RawImage>();
		this.InputDirection = Vector3.zero;
		this.color1 = Color.white;
		this.color2 = Color.white;
		this.color1.a = 0.3f;
		this.joystickImg.color = this.color1;
	}

	/// <summary>
	/// Maps degrees (0 on +z, 90 on +x) to a sector: 0-22 and 338-359 give 8, 23-67 give 1, 68-112
	/// give 2, and so on in steps of 45 up to 293-337, which gives 7.
	/// </summary>
	private int getDirArrow(int goc)
	{
		if (goc > 337 || goc <= 22)
		{
			return 8;
		}
		if (goc <= 22 || goc > 67)
		{
			if (goc <= 67 || goc > 112)
			{
				if (goc <= 112 || goc > 157)
				{
					if (goc <= 157 || goc > 202)
					{
						if (goc <= 202 || goc > 247)
						{
							if (goc <= 247 || goc > 292)
							{
								return 7;
							}
							return 6;
						}
						else
						{
							return 5;
						}
					}
					else
					{
						return 4;
					}
				}
				else
				{
					return 3;
				}
			}
			else
			{
				return 2;
			}
		}
		else
		{
			return 1;
		}
	}

	/// <summary>
	/// Sector 8 (a push straight up) gives (-1,1), and sector 2 (straight right) gives (1,1). Any
	/// other value gives zero.
	/// </summary>
	public Vector2 getArrow(int huong)
	{
		if (huong == 1)
		{
			return new Vector2(0f, 1f);
		}
		if (huong == 2)
		{
			return new Vector2(1f, 1f);
		}
		if (huong == 3)
		{
			return new Vector2(1f, 0f);
		}
		if (huong == 4)
		{
			return new Vector2(1f, -1f);
		}
		if (huong == 5)
		{
			return new Vector2(0f, -1f);
		}
		if (huong == 6)
		{
			return new Vector2(-1f, -1f);
		}
		if (huong == 7)
		{
			return new Vector2(-1f, 0f);
		}
		if (huong == 8)
		{
			return new Vector2(-1f, 1f);
		}
		return new Vector2(0f, 0f);
	}

	public virtual void OnDrag(PointerEventData ped)
	{
		Vector2 vector2_1 = Vector2.zero;
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle(this.bgImg.rectTransform, ped.position, ped.pressEventCamera, out vector2_1))
		{
			// Divides by the size and then maps by pivot: with pivot 0, a point at 0.5 gives 0;
			// with pivot 1, a point at -0.5 gives 0.
			vector2_1.x = vector2_1.x / this.bgImg.rectTransform.sizeDelta.x;
			vector2_1.y = vector2_1.y / this.bgImg.rectTransform.sizeDelta.y;
			float x = (this.bgImg.rectTransform.pivot.x != 1f) ? (vector2_1.x * 2f - 1f) : (vector2_1.x * 2f + 1f);
			float z = (this.bgImg.rectTransform.pivot.y != 1f) ? (vector2_1.y * 2f - 1f) : (vector2_1.y * 2f + 1f);
			this.InputDirection = new Vector3(x, 0f, z);
			this.InputDirection = ((this.InputDirection.magnitude > 1f) ? this.InputDirection.normalized : this.InputDirection);
			// The knob moves at most a third of the background size from the centre.
			this.joystickImg.rectTransform.anchoredPosition = new Vector3(this.InputDirection.x * (this.bgImg.rectTransform.sizeDelta.x / 3f), this.InputDirection.z * (this.bgImg.rectTransform.sizeDelta.y / 3f));
			float fffxz = this.InputDirection.x;
			float fffzz = this.InputDirection.z;
			if (fffxz < 0f)
			{
				fffxz *= -1f;
			}
			if (fffzz < 0f)
			{
				fffzz *= -1f;
			}
			// If both axes are below 0.4, no move is sent.
			if (fffxz < 0.4f && fffzz < 0.4f)
			{
				return;
			}
			// Converts radians to degrees; a negative value wraps, so -90 becomes 270.
			int goc = (int)(Mathf.Atan2(this.InputDirection.x, this.InputDirection.z) / 0.017453292f);
			if (goc < 0)
			{
				goc = 360 + goc;
			}
			if (Time.time - this._lastClickTerrain > 0.15f)
			{
				Config.isAuto = false;
				newUIByVelvevel.autoenanddis();
				Config.myWorld.myAIProcess.huyFollow();
				this._lastClickTerrain = Time.time;
				// The timer has already been updated, so when checkSleep is true that step is
				// lost.
				if (World.arr[Config._aIndex].obj.checkSleep())
				{
					return;
				}
				World.arr[Config._aIndex].obj.addPosCoord(this.getArrow(this.getDirArrow(goc)));
			}
		}
	}

	public virtual void OnPointerDown(PointerEventData ped)
	{
		Config.dangcanmove = true;
		// The stored event is what Update passes to OnDrag on frames with no drag event.
		this.myped = ped;
		joystick.onDr = true;
		joystick.okekhong = 1;
		this.joystickImg.color = this.color2;
	}

	public virtual void OnPointerUp(PointerEventData ped)
	{
		this.InputDirection = Vector3.zero;
		this.joystickImg.rectTransform.anchoredPosition = Vector3.zero;
		joystick.onDr = false;
		joystick.okekhong = 0;
		Config.dangcanmove = false;
		this.joystickImg.color = this.color1;
		Config.dProtocols.needStop();
	}

	private void Update()
	{
		if (joystick.onDr)
		{
			this.OnDrag(this.myped);
		}
	}

	private RawImage bgImg;

	private RawImage joystickImg;

	private float _lastClickTerrain;

	public static int okekhong;

	private PointerEventData myped;

	private Color color1;

	private Color color2;
}
