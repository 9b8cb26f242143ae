/*
 * Shows one dropped item or zen pile in the world and handles it each frame. install stores the
 * drop record and starts a coroutine that places the object on the terrain, loads its model, sets
 * up an invisible cube and builds a coloured floating name label. After that, Update claims the
 * shared pickup target slots, plays a short bounce animation, keeps the label over the model and
 * removes the drop once the player is too far away. The Config statics nhatzendi, myIdNhat, poszen
 * and posItemAutonhat are shared by all drops, so die and OnDestroy set the two ids back to -1
 * when they still hold this drop's sid.
 */
using System;
using System.Collections;
using UnityEngine;

public class itemscontent : MonoBehaviour
{
	public itemscontent()
	{
	}

	/// <summary>
	/// Must run before anything else, because Update does nothing until the coroutine sets isDone.
	/// </summary>
	public void install(ItemsClass.arrayMyItems xxooxx)
	{
		this.myObj = xxooxx;
		base.StartCoroutine("installFix");
	}

	/// <summary>
	/// The body never yields before its closing yield break, so StartCoroutine runs all of it
	/// straight away inside install.
	/// </summary>
	private IEnumerator installFix()
	{
		// ydai is the item's y size from the item table; several groups below use it to stretch
		// the cube along one axis.
		int ydai = ItemsClass.itemAr[this.myObj.gr].itGr[this.myObj.id].y;
		int xai = ItemsClass.itemAr[this.myObj.gr].itGr[this.myObj.id].x;
		int typeitems = ItemsClass.itemAr[this.myObj.gr].itGr[this.myObj.id].type;
		base.transform.name = "items_" + this.myObj.sid;
		// The map coordinates are turned into a terrain point, the terrain height there is looked
		// up, and the result is lowered by 10.
		this.myPos = lorvotro.getToado(this.myObj.x, this.myObj.z);
		this.xpos = Config.myWorld.map.terrain.GetHeight(new MuCoord
		{
			x = (int)this.myPos.x,
			y = (int)this.myPos.y
		});
		this.xpos.y = this.xpos.y - 10f;
		base.transform.localPosition = this.xpos;
		// The parent is scaled by 100, so child offsets such as fixPospos and the random scatter
		// below are in units of 100.
		base.transform.localScale = new Vector3(100f, 100f, 100f);
		float range = 1f;
		GameObject myItem;
		if (this.myObj.zen != 0)
		{
			myItem = lorvotro.loadModelFile(base.transform.gameObject, "items", "items/Gold01", 11, -1, -1);
			myItem.name = "Zen:" + this.myObj.zen;
			// Integer division gives one extra gold model per 1000 zen, capped at 50. For example,
			// 23500 zen gives 23 copies and 80000 gives 50; under 1000 leaves only the template
			// model.
			int soluongItem = this.myObj.zen / 1000;
			if (soluongItem > 50)
			{
				soluongItem = 50;
			}
			myItem.isStatic = true;
			int i = 0;
			while (i < soluongItem)
			{
				// The y of the random point is dropped, so copies spread over a flat disc of
				// radius range under the parent.
				Vector3 randompos = UnityEngine.Random.insideUnitSphere * range;
				GameObject gameObject = UnityEngine.Object.Instantiate(myItem) as GameObject;
				gameObject.isStatic = true;
				((GameObject)gameObject).transform.SetParent(base.transform);
				((GameObject)gameObject).transform.localPosition = new Vector3(randompos.x, 0f, randompos.z);
				((GameObject)gameObject).transform.localScale = new Vector3(1f, 1f, 1f);
				i++;
			}
			// Runs after every copy is parented, so static batching covers the whole pile.
			UnityEngine.StaticBatchingUtility.Combine(base.transform.gameObject);
			// Overwrites whatever zen target was set before, so the newest zen drop becomes the
			// current one.
			Config.nhatzendi = this.myObj.sid;
			Config.poszen = new Vector3(this.xpos.x, this.xpos.y, this.xpos.z);
			soundmusic.playSound(6);
			if (Config.autonhatzen)
			{
				Config.posItemAutonhat = new Vector3(this.xpos.x, this.xpos.y, this.xpos.z);
				Config.myIdNhat = this.myObj.sid;
			}
		}
		else
		{
			myItem = lorvotro.loadModelFromClone(base.transform.gameObject, this.myObj.id, this.myObj.gr, 11);
			// A placeholder keeps the transform, rotation and Find calls below from working on
			// null.
			if (myItem == null)
			{
				myItem = new GameObject();
				myItem.transform.SetParent(base.transform);
			}
			if (this.myObj.gr == 14 && (this.myObj.id == 15 || this.myObj.id == 16 || this.myObj.id == 17 || this.myObj.id == 18 || this.myObj.id == 22))
			{
				soundmusic.playSound(5);
			}
			else
			{
				soundmusic.playSound(7);
			}
		}
		if (this.myObj.gr > 6 && this.myObj.gr < 12)
		{
			MuPlayer.PlayerDetail detail = myItem.AddComponent<MuPlayer.PlayerDetail>();
			detail.Init(Config.itemPlayer, 0);
		}
		// Per group table: posbox and scaleBox place the invisible cube, while fixPospos and rote
		// move and turn the model. Groups not listed keep a 0.4 cube at the origin and the model's
		// own rotation.
		Vector3 fixPospos = Vector3.zero;
		Vector3 rote = myItem.transform.localEulerAngles;
		GameObject BoxBox = GameObject.CreatePrimitive(PrimitiveType.Cube);
		BoxBox.transform.parent = base.transform;
		BoxBox.transform.name = base.transform.name;
		BoxBox.GetComponent<Renderer>().enabled = false;
		Vector3 posbox = Vector3.zero;
		Vector3 scaleBox = new Vector3(0.4f, 0.4f, 0.4f);
		if (this.myObj.gr == 3)
		{
			posbox = new Vector3(0f, 0f, 0.3f);
			// The cube's length grows with ydai; for example, ydai 3 gives a z scale of 1.5.
			scaleBox = new Vector3(0.3f, 0.2f, 0.5f * (float)ydai);
			fixPospos.y = 0.05f;
			fixPospos.z = 0f;
			rote.x = 0f;
			rote.y = 0f;
			rote.z = 270f;
		}
		else if (this.myObj.gr == 5)
		{
			posbox = new Vector3(0f, 0.1f, 0.3f);
			scaleBox = new Vector3(0.2f, 0.2f, 0.5f * (float)ydai + 0.5f);
			fixPospos.y = 0.12f;
			fixPospos.z = 0f;
			rote.x = 0f;
			rote.y = 0f;
			rote.z = 270f;
		}
		else if (this.myObj.gr == 1)
		{
			posbox = new Vector3(0f, 0f, 0.3f);
			scaleBox = new Vector3(0.4f, 0.1f, 0.5f * (float)ydai);
			fixPospos.y = 0.1f;
			fixPospos.z = 0f;
			rote.x = 0f;
			rote.y = 0f;
			rote.z = 270f;
		}
		else if (this.myObj.gr == 2)
		{
			posbox = new Vector3(0f, 0f, 0.3f);
			scaleBox = new Vector3(0.4f, 0.1f, 1.2f);
			fixPospos.y = 0.1f;
			fixPospos.z = 0f;
			rote.x = 0f;
			rote.y = 0f;
			rote.z = 0f;
		}
		else if (this.myObj.gr == 14)
		{
			fixPospos.y = 0f;
			fixPospos.z = 0f;
			rote.x = 0f;
			rote.y = 0f;
			rote.z = 0f;
			posbox = new Vector3(0f, 0.1f, 0f);
			scaleBox = new Vector3(0.2f, 0.2f, 0.2f * (float)ydai);
		}
		else if (this.myObj.gr == 6)
		{
			fixPospos.y = 0f;
			fixPospos.z = 0f;
			rote.x = 0f;
			rote.y = 0f;
			rote.z = 270f;
			posbox = new Vector3(0.1f, 0f, 0f);
			// Width grows with ydai from a base of 0.5: ydai 2 gives 0.5 and ydai 4 gives 1.5.
			scaleBox = new Vector3(0.5f + (float)(ydai - 2) * 0.5f, 0.1f, 0.5f);
		}
		else if (this.myObj.gr == 15)
		{
			if (ItemsClass.itemAr[this.myObj.gr].itGr[this.myObj.id].tron == "1")
			{
				posbox = new Vector3(0.15f, 0.05f, 0f);
				scaleBox = new Vector3(0.3f, 0.1f, 0.3f);
			}
			else
			{
				posbox = new Vector3(0f, 0.05f, 0f);
				scaleBox = new Vector3(0.5f, 0.15f, 0.35f);
			}
			fixPospos.y = 0.05f;
			fixPospos.z = 0f;
			rote.x = 0f;
			rote.y = 0f;
			rote.z = 270f;
		}
		else if (this.myObj.gr == 4)
		{
			fixPospos.y = 0f;
			fixPospos.z = 0f;
			rote.x = 270f;
			rote.y = 0f;
			rote.z = 0f;
			// Type 10 turns around z instead of x and keeps the cube centred; other types shift it
			// 0.2 along z.
			if (typeitems == 10)
			{
				rote.x = 0f;
				rote.y = 0f;
				rote.z = 270f;
				posbox = new Vector3(0f, 0f, 0f);
				scaleBox = new Vector3(0.5f, 0.15f, 1f);
			}
			else
			{
				posbox = new Vector3(0f, 0f, 0.2f);
				scaleBox = new Vector3(0.5f, 0.15f, 1f);
			}
		}
		else if (this.myObj.gr == 8)
		{
			posbox = new Vector3(0f, 0f, -0.1f);
			scaleBox = new Vector3(0.5f, 0.5f, 0.6f);
			fixPospos.y = 0.115f;
			fixPospos.z = 1.3f;
			rote.x = 270f;
			rote.y = 0f;
			rote.z = 0f;
		}
		else if (this.myObj.gr == 10)
		{
			posbox = new Vector3(0f, 0.2f, 0f);
			scaleBox = new Vector3(0.5f, 0.2f, 0.5f);
			fixPospos.y = 0.1f;
			fixPospos.z = 0.9f;
			rote.x = 270f;
			rote.y = 0f;
			rote.z = 0f;
		}
		else if (this.myObj.gr == 11)
		{
			posbox = new Vector3(0f, 0.25f, 0f);
			scaleBox = new Vector3(0.4f, 0.6f, 0.4f);
			fixPospos.y = 0f;
		}
		else if (this.myObj.gr == 9)
		{
			posbox = new Vector3(0f, 0.1f, 0.13f);
			scaleBox = new Vector3(0.4f, 0.4f, 0.6f);
			rote.x = 270f;
			rote.y = 0f;
			rote.z = 0f;
			fixPospos.y = 0.1f;
			fixPospos.z = 1f;
		}
		else if (this.myObj.gr == 7)
		{
			posbox = new Vector3(0f, 0.2f, 0f);
			scaleBox = new Vector3(0.3f, 0.3f, 0.3f);
			fixPospos.y = -1.35f;
		}
		// exl 1 gives the literal prefix "Excenllent"; any exl above 1 replaces it with the set
		// name that _setitems holds at index exl.
		string tete = string.Empty;
		string myName = string.Empty;
		if (this.myObj.exl > 0)
		{
			tete = "Excenllent";
		}
		if (this.myObj.exl > 1)
		{
			tete = ItemsClass._setitems[this.myObj.exl].ten;
		}
		if (this.myObj.zen != 0)
		{
			myName = "<color=#FFCC33>Zen " + this.myObj.money + "</color>";
			// A zen drop replaces whatever cube scale the group table chose.
			scaleBox = new Vector3(1f, 0.1f, 1f * (float)ydai);
		}
		else
		{
			string nameTest = string.Empty;
			string xlvvv = string.Empty;
			if (this.myObj.level > 0)
			{
				// For example, exl 1 at level 7 gives "Name Excenllent + 7"; xlvvv keeps the " +
				// 7" for the set form below.
				nameTest = ItemsClass.itemAr[this.myObj.gr].itGr[this.myObj.id].name + " " + tete + " + " + this.myObj.level;
				xlvvv = " + " + this.myObj.level;
			}
			else
			{
				nameTest = ItemsClass.itemAr[this.myObj.gr].itGr[this.myObj.id].name + " " + tete;
			}
			if (this.myObj.exl > 1)
			{
				// Set form, for example "SetName's Name + 7"; it replaces the form built above.
				nameTest = tete + "'s " + ItemsClass.itemAr[this.myObj.gr].itGr[this.myObj.id].name + xlvvv;
			}
			if (this.myObj.luck != 0)
			{
				nameTest = nameTest + " + " + textGame.arrThongBao[292].msg;
			}
			if (this.myObj.op != 0)
			{
				nameTest = nameTest + " + " + textGame.arrThongBao[393].msg;
			}
			// Groups above 12 drop every prefix and suffix and show the plain name.
			if (this.myObj.gr > 12)
			{
				nameTest = ItemsClass.itemAr[this.myObj.gr].itGr[this.myObj.id].name;
			}
			myName = "<color=" + lorvotro.getTextColorItems(this.myObj) + ">" + nameTest + "</color>";
		}
		BoxBox.transform.localScale = scaleBox;
		BoxBox.transform.localPosition = posbox;
		myItem.transform.localEulerAngles = rote;
		myItem.transform.localPosition = fixPospos;
		if (this.myObj.gr == 7)
		{
			// headPos is a bone in the model tree where the label is anchored; Find returns null
			// if the path is missing, and createUIForme then skips moving the label.
			this.headPos = myItem.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 Head/Bip01 Ponytail1");
		}
		else if (this.myObj.gr == 8)
		{
			this.headPos = myItem.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck");
		}
		else if (this.myObj.gr == 9)
		{
			this.headPos = myItem.transform.Find("Bip01");
		}
		else if (this.myObj.gr == 10)
		{
			this.headPos = myItem.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand");
		}
		else if (this.myObj.gr == 11)
		{
			this.headPos = myItem.transform.Find("Bip01/Bip01 Footsteps");
		}
		else
		{
			this.headPos = myItem.transform.Find("SMDImport");
		}
		if (this.myObj.exl > 1)
		{
			this.titleText = lorvotro.CreateTextForItemsDr(Config.itemsTitle.transform, 0f, 0f, 0f, 0f, myName, 0, this.myObj.sid, 1, 2);
		}
		else
		{
			this.titleText = lorvotro.CreateTextForItemsDr(Config.itemsTitle.transform, 0f, 0f, 0f, 0f, myName, 0, this.myObj.sid, 1, 0);
		}
		// Scale is reset after placement, so the model inherits only the parent's scale of 100.
		myItem.transform.localScale = new Vector3(1f, 1f, 1f);
		if (this.myObj.gr < 12)
		{
			lorvotro.setShaderItems(myItem, this.myObj);
		}
		// isDone lets Update start working, and dilen starts the rise phase. The rotation and
		// height are saved so the animation can restore them.
		this.isDone = true;
		this.dilen = true;
		this.myRotate = base.transform.localEulerAngles;
		this.toadoy = base.transform.localPosition.y;
		// The Button on the label's Text child makes clicking the name pick up this drop.
		this.titleText.transform.Find("Text").gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate()
		{
			this.ClickVaoToi();
		});
		if (!Config.hientendo)
		{
			this.titleText.SetActive(false);
		}
		yield break;
	}

	/// <summary>
	/// Asks for pickup of this drop's sid and cancels the AI follow.
	/// </summary>
	private void ClickVaoToi()
	{
		Config.velvevelItemClass.NhatItemsNay(this.myObj.sid);
		Config.myWorld.myAIProcess.huyFollow();
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the lines after it still run; OnDestroy
	/// then repeats the same resets.
	/// </summary>
	public void die()
	{
		if (Config.nhatzendi == this.myObj.sid)
		{
			Config.nhatzendi = -1;
		}
		if (Config.myIdNhat == this.myObj.sid)
		{
			Config.myIdNhat = -1;
		}
		UnityEngine.Object.Destroy(base.gameObject);
		Config.velvevelItemClass.myDrop[this.myObj.sid].active = false;
		lorvotro.checkFreeMemory();
	}

	/// <summary>
	/// Runs both after die and on any other destruction, so the shared ids and the drop slot are
	/// always released. It also removes the label, which does not live under this object.
	/// </summary>
	private void OnDestroy()
	{
		if (Config.nhatzendi == this.myObj.sid)
		{
			Config.nhatzendi = -1;
		}
		if (Config.myIdNhat == this.myObj.sid)
		{
			Config.myIdNhat = -1;
		}
		Config.velvevelItemClass.myDrop[this.myObj.sid].active = false;
		UnityEngine.Object.Destroy(this.titleText);
		UnityEngine.Object.Destroy(this.headPos);
	}

	private void Update()
	{
		if (this.isDone)
		{
			this.checkNhatitemsNay();
			this.createUIForme();
			this.checkMeWithPlayer();
			if (this.titleText != null)
			{
				// The label is toggled only when the setting changed since the last frame, and
				// only if its active state differs.
				if (this.toidanghien != Config.hientendo)
				{
					if (this.titleText.activeSelf != Config.hientendo)
					{
						this.titleText.SetActive(Config.hientendo);
					}
				}
				this.toidanghien = Config.hientendo;
			}
		}
	}

	/// <summary>
	/// A slot that is free (-1) is claimed by whichever drop's Update runs first. The auto-pickup
	/// options are checked in priority order: all items, then zen, then jewels marked jewelAuto 1,
	/// then excellent items. Only the first mode that is on decides.
	/// </summary>
	private void checkNhatitemsNay()
	{
		if (this.myObj.zen != 0 && Config.nhatzendi == -1)
		{
			Config.nhatzendi = this.myObj.sid;
			Config.poszen = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, base.transform.localPosition.z);
		}
		if (Config.myIdNhat == -1)
		{
			if (Config.autonhatdobinhthuong)
			{
				Config.myIdNhat = this.myObj.sid;
				Config.posItemAutonhat = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, base.transform.localPosition.z);
			}
			else if (Config.autonhatzen)
			{
				if (this.myObj.zen != 0)
				{
					Config.myIdNhat = this.myObj.sid;
					Config.posItemAutonhat = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, base.transform.localPosition.z);
				}
			}
			else if (Config.autonhatjewel)
			{
				if (ItemsClass.itemAr[this.myObj.gr].itGr[this.myObj.id].jewelAuto == 1)
				{
					Config.myIdNhat = this.myObj.sid;
					Config.posItemAutonhat = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, base.transform.localPosition.z);
				}
			}
			else if (Config.autonhatitemexl && this.myObj.exl > 0)
			{
				Config.myIdNhat = this.myObj.sid;
				Config.posItemAutonhat = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, base.transform.localPosition.z);
			}
		}
	}

	private void checkMeWithPlayer()
	{
		if (Config.stageState != 3)
		{
			return;
		}
		// Clearing the sign bit keeps the tick value non-negative after TickCount wraps.
		int timecheckme = Environment.TickCount & 2147483647;
		// The first call only schedules a check 2000 ms later; after that the distance is checked
		// at most every 2000 ms.
		if (this.lastTiCheck == 0)
		{
			this.lastTiCheck = timecheckme + 2000;
		}
		else if (timecheckme > this.lastTiCheck)
		{
			this.lastTiCheck = timecheckme + 2000;
			try
			{
				// Distance from the drop's map position to the player object. A result of 11 or
				// more, or any exception, removes the drop.
				float kc = gamerClass.getkhoangcach((int)this.myPos.x, (int)this.myPos.y, World.arr[Config._aIndex].obj.Coord.x, World.arr[Config._aIndex].obj.Coord.y);
				if (kc >= 11f)
				{
					gamerClass.removeDropCustom(this.myObj.sid);
				}
			}
			catch
			{
				print("Loi roi");
				gamerClass.removeDropCustom(this.myObj.sid);
			}
		}
	}

	private void createUIForme()
	{
		if (!this.effectlenxuong)
		{
			if (this.dilen)
			{
				// The rise adds 20, 15, 10, 5, 0, then -5, for a net 45. The fall then subtracts
				// 5, 10, 15 and 20.
				this.toadoy += (float)(20 - this.baonhieu);
				base.transform.localPosition = new Vector3(base.transform.localPosition.x, this.toadoy, base.transform.localPosition.z);
			}
			if (this.myObj.zen == 0)
			{
				// Only non-zen items spin, at 90 degrees per second, and only while the animation
				// runs.
				base.transform.RotateAround(base.transform.position, base.transform.up, Time.deltaTime * 90f);
			}
			if (!this.dilen)
			{
				if (this.baonhieu > 20)
				{
					// When the fall ends, the object snaps back to xpos and myRotate and never
					// animates again. The return skips the label update for that one frame.
					this.effectlenxuong = true;
					base.transform.localPosition = this.xpos;
					base.transform.localEulerAngles = this.myRotate;
					return;
				}
				this.toadoy -= (float)this.baonhieu;
				base.transform.localPosition = new Vector3(base.transform.localPosition.x, this.toadoy, base.transform.localPosition.z);
			}
			if (this.baonhieu > 20)
			{
				this.dilen = false;
				this.baonhieu = 0;
			}
			this.baonhieu += 5;
		}
		if (Config.hientendo)
		{
			if (this.titleText != null)
			{
				if (this.headPos != null)
				{
					// The screen point is turned into percentages of the screen, scaled to the
					// reference layout, and y is flipped against defaultResY.
					Vector3 screenPos = Camera.main.WorldToScreenPoint(this.headPos.position);
					float percentX = screenPos.x / (float)Screen.width * 100f;
					float percentY = screenPos.y / (float)Screen.height * 100f;
					screenPos.x = percentX * Config.macdinhpmtdai;
					screenPos.y = percentY * Config.macdinhpmtcao;
					lorvotro.changePos(this.titleText, screenPos.x, (float)Config.defaultResY - screenPos.y, 0f, false);
				}
			}
		}
	}

	public GameObject titleText;

	public Transform headPos;

	private Vector3 xpos;

	public ItemsClass.arrayMyItems myObj;

	private Vector2 myPos;

	private Vector2 daicao;

	private Vector3 myRotate;

	private bool isDone;

	private int baonhieu;

	private bool effectlenxuong;

	private bool dilen;

	private int lastTiCheck;

	private float toadoy;

	private bool toidanghien = Config.hientendo;
}
