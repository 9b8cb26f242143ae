/*
 * Draws an item tooltip with Unity's immediate-mode GUI. setupInfo picks an item record from one
 * of five sources according to its flags, condenses it into a myObj snapshot, and passes that to
 * setup, which lays out coloured text rows and context buttons. Rows are placed by the shared
 * counter stt: setup resets it, and each row step advances it before or after addLabel draws at
 * yadd + chieucaoy * stt. The panel background is sized from the row count left by the previous
 * pass, and GUI.Label and GUI.Button are used throughout, so the tooltip has to be redrawn inside
 * OnGUI on every GUI pass. getname builds a coloured rich-text name on its own. checkYeuCau,
 * checkLv and checkMyClass compare item requirements with the current player to decide which rows
 * appear or are highlighted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class toptipItems : WorldScene
{
	/// <summary>
	/// Flattened copy of the item fields that setup reads. setupInfo resets it to default and
	/// refills it on every call, so a field left at zero or null means the item has no such
	/// property and its row is skipped.
	/// </summary>
	private struct myObj
	{
		public string d_sudung;

		/// <summary>
		/// Class-usage entries. setupInfo replaces each non-"0" code with a localized class name,
		/// while objsudung keeps the raw code at the same index.
		/// </summary>
		public string[] _sudung;

		public int _lucchongdo;

		public int _attackSpeed;

		public int damageMin;

		public int damageMax;

		/// <summary>
		/// Damage range text "min~max", set only when both bounds are positive; for example 12 and
		/// 18 give "12~18".
		/// </summary>
		public string _tancong;

		public int _phongthu;

		/// <summary>
		/// Durability as "current/total", or empty when both parts are zero. The slot 10/11 block
		/// splits it on '/' to read the total.
		/// </summary>
		public string _doben;

		public string _tongdoben;

		public int level;

		public int _sucmanh;

		public int _nhanhnhen;

		public int _remana;

		public int _revit;

		public int _recmd;

		public int _mau;

		public string _IName;

		/// <summary>
		/// Copy of the item's exl. A value of 1 selects the arrThongBao[19] name prefix, and 2 or
		/// more indexes ItemsClass._setitems for a set name and set options.
		/// </summary>
		public int _loaivukhi;

		public int idmsg;

		public int _zen;

		public int _skill;

		public int _rate;

		public int _sdRate;

		public int _manalost;

		/// <summary>
		/// Option value: the item's op times 4, except for gr 14 id 201, which keeps op unchanged.
		/// It is 0 when op is not positive.
		/// </summary>
		public int _opition;

		public int _phuchoimau;

		public int _phuchoimana;

		public int _phandon;

		public int _giamsucsatthuong;

		public int _hapthusatthuong;

		public int _tangtocdodichuyen;

		/// <summary>
		/// Set to 1 when either dontrungphat or dontrimang is positive. It adds one header row in
		/// the fallback option group.
		/// </summary>
		public int _ToiThuong;

		public int _tangexp;

		public int _dontrungphat;

		public int _dontrimang;

		public int _khanangtranhdon;

		public int _giaban;

		/// <summary>
		/// 1 when the item template's zenAuto is 1; this adds the arrThongBao[76] row.
		/// </summary>
		public int zenAuto;

		public int id;

		public int gr;

		public int _luck;

		public int _capdoyeucau;

		/// <summary>
		/// Raw codes from the item's Iuse list, aligned by index with _sudung. setup parses them as
		/// the required tier passed to checkMyClass.
		/// </summary>
		public string[] objsudung;
	}

	/// <summary>
	/// One row of an event level table: a row number, an inclusive level range tested as minlv
	/// &lt;= level &lt;= maxlv, and a preformatted zen text.
	/// </summary>
	private struct lvchao
	{
		public int id;

		public int minlv;

		public int maxlv;

		public string zen;

		/// <summary>
		/// Fills all four fields. The tables call it on array elements directly, so each element is
		/// changed in place, because an array element of struct type is a variable rather than a
		/// copy.
		/// </summary>
		public void setup(int idd, int mi, int ma, string ze)
		{
			this.id = idd;
			this.minlv = mi;
			this.maxlv = ma;
			this.zen = ze;
		}
	}

	/// <summary>
	/// Chaos table with 7 rows, built on the first setupInfo call and reused for the life of the
	/// instance.
	/// </summary>
	private toptipItems.lvchao[] arLevel;

	/// <summary>
	/// Seven rows shown for gr 13 id 19 items; only the row number and level range are printed.
	/// </summary>
	private toptipItems.lvchao[] arLevelbl;

	/// <summary>
	/// Four rows shown for gr 14 id 21 items.
	/// </summary>
	private toptipItems.lvchao[] arLeveldv;

	private Color dColor = default(Color);

	/// <summary>
	/// 600x1 texture of Color.red, built in Start. It is the button background and sits behind
	/// highlighted labels.
	/// </summary>
	private Texture2D myTextBg;

	/// <summary>
	/// 600x1 texture in Config.bgcolorfullitem. It is used only for labels drawn with fullthan !=
	/// 0, which here means the set-item name row.
	/// </summary>
	private Texture2D myTextBgdothan;

	/// <summary>
	/// Left x of the panel and of every label row.
	/// </summary>
	private int xadd = 250;

	/// <summary>
	/// Row pitch in pixels. With stt it gives each row's y, and it sizes the background, so 10 rows
	/// give 10*18+30 = 210 px.
	/// </summary>
	private int chieucaoy = 18;

	/// <summary>
	/// Snapshot filled by setupInfo; getname also writes its _IName.
	/// </summary>
	private toptipItems.myObj objx;

	/// <summary>
	/// Row counter shared by setup and addLabel. setup reads it for the background height before
	/// resetting it, so the height always reflects the previous pass.
	/// </summary>
	private int stt;

	/// <summary>
	/// Taken from GUI.skin on every setup call. setup saves and restores the fields it changes,
	/// because other labels drawn with the skin read the same style.
	/// </summary>
	private GUIStyle centerStyle;

	/// <summary>
	/// Top y of the panel; row n is drawn at yadd + 18 * n.
	/// </summary>
	private int yadd;

	/// <summary>
	/// Last shortfall returned by checkYeuCau. A requirement row pair is drawn only while it is
	/// positive.
	/// </summary>
	private int needpoint;

	private Font myFont;

	/// <summary>
	/// Maps a currency code, used as the index, to an arrThongBao message index. Codes 0 and 1 both
	/// give 102, and valid codes are 0 to 8.
	/// </summary>
	private int[] loaitien = new int[]
	{
		102,
		102,
		103,
		104,
		105,
		106,
		107,
		108,
		109
	};

	/// <summary>
	/// Hex RGB strings for addLabel and getname. They are indexed by exl in the name line and by
	/// fixed positions elsewhere.
	/// </summary>
	private string[] arrayColor = new string[]
	{
		"FFFFFF",
		"66FF99",
		"FFCC66",
		"3399CC",
		"CC0000",
		"FFFF33",
		"F8E607",
		"99FF00"
	};

	private static Dictionary<string, int> yb;

	public toptipItems()
	{
	}

	/// <summary>
	/// Coroutine that logs once, runs the inherited InitGlobal and InitWorld, and then ends on its
	/// first step.
	/// </summary>
	public System.Collections.IEnumerator Init()
	{
		MonoBehaviour.print("Show Toptip Install");
		this.InitGlobal();
		this.InitWorld();
		yield break;
	}

	/// <summary>
	/// Unity calls this once before the first frame update. It stores the instance in
	/// Config.showTopTip and builds both background textures here, once, instead of on every draw.
	/// </summary>
	private void Start()
	{
		Config.showTopTip = this;
		this.myTextBg = this.MakeTex(600, 1, Color.red);
		this.myTextBgdothan = this.MakeTex(600, 1, Config.bgcolorfullitem);
	}

	/// <summary>
	/// Returns the name of myArrayItem[pos] as a rich-text &lt;color&gt; string, with a "+level"
	/// suffix when level is positive, and also stores the plain name in objx._IName. The branches
	/// are tried in order: gr 3, level 7, exl 0 fails the first three and yields
	/// "&lt;color='#FFFF00'&gt;name+7&lt;/color&gt;".
	/// </summary>
	public string getname(int pos)
	{
		// Always reads the player's own inventory, unlike setupInfo.
		ItemsClass.arrayMyItems arrayMyItems = ItemsClass.myArrayItem[pos];
		string text = (arrayMyItems.level <= 0) ? string.Empty : ("+" + arrayMyItems.level);
		string text2 = this.objx._IName = ItemsClass.itemAr[arrayMyItems.gr].itGr[arrayMyItems.id].name;
		string text3 = text2;
		// The arrThongBao[19] prefix applies only below gr 12. An exl of 1 at gr 12 or higher
		// falls through to the later branches.
		if (arrayMyItems.exl == 1 && arrayMyItems.gr < 12)
		{
			text3 = string.Concat(new string[]
			{
				"<color='#",
				this.arrayColor[arrayMyItems.exl],
				"'>",
				textGame.arrThongBao[19].msg,
				text2,
				text,
				"</color>"
			});
		}
		else if (arrayMyItems.exl >= 2)
		{
			// An exl of 2 or more indexes ItemsClass._setitems, whose ten goes in front of "'s ".
			text3 = string.Concat(new string[]
			{
				"<color='#00CC66'>",
				ItemsClass._setitems[arrayMyItems.exl].ten,
				"'s ",
				text2,
				text,
				"</color>"
			});
		}
		else if ((arrayMyItems.id == 20 && arrayMyItems.gr == 0) || (arrayMyItems.id == 19 && arrayMyItems.gr == 4) || (arrayMyItems.id == 11 && arrayMyItems.gr == 5))
		{
			// Three fixed id/gr pairs get their own colour whatever their level.
			text3 = string.Concat(new string[]
			{
				"<color='#FF00FF'>",
				text2,
				text,
				"</color>"
			});
		}
		else if (arrayMyItems.level > 5 || arrayMyItems.gr > 11)
		{
			// Reached at level 6 and above or at gr 12 and above; exl 1 at gr 12+ also lands here.
			text3 = string.Concat(new string[]
			{
				"<color='#FFFF00'>",
				text2,
				text,
				"</color>"
			});
		}
		else
		{
			// The remaining case uses arrayColor[exl], which after the earlier branches means exl
			// 0 here.
			text3 = string.Concat(new string[]
			{
				"<color='#",
				this.arrayColor[arrayMyItems.exl],
				"'>",
				text2,
				text,
				"</color>"
			});
		}
		return text3;
	}

	/// <summary>
	/// Entry point for drawing a tooltip. It takes the item at pos from the first true flag in the
	/// order isshop, tradex, personx, chotroi, and otherwise from the player's inventory, fills
	/// objx and calls setup with the same flags. Because setup draws with GUI.Label and GUI.Button,
	/// this must run inside OnGUI and be called again on each GUI event for button clicks to
	/// register.
	/// </summary>
	public void setupInfo(int pos, bool isshop = false, bool tradex = false, bool personx = false, bool chotroi = false)
	{
		newUIByVelvevel.showBgTipTipItems(true);
		// The three level tables are built only once; later calls reuse them.
		if (this.arLevel == null)
		{
			this.arLevel = new toptipItems.lvchao[7];
			for (int i = 0; i < this.arLevel.Length; i++)
			{
				this.arLevel[i] = default(toptipItems.lvchao);
			}
			// Ranges are inclusive and each row starts where the previous one ends, for example 49
			// then 50. The zen column is shown as text and is never parsed.
			this.arLevel[0].setup(1, 15, 49, "25.000");
			this.arLevel[1].setup(2, 50, 119, "80.000");
			this.arLevel[2].setup(3, 120, 179, "150.000");
			this.arLevel[3].setup(4, 180, 239, "250.000");
			this.arLevel[4].setup(5, 240, 299, "400.000");
			this.arLevel[5].setup(6, 300, 400, "650.000");
			this.arLevel[6].setup(7, 400, 1000, "1.000.000");
		}
		if (this.arLevelbl == null)
		{
			this.arLevelbl = new toptipItems.lvchao[7];
			for (int j = 0; j < this.arLevelbl.Length; j++)
			{
				this.arLevelbl[j] = default(toptipItems.lvchao);
			}
			// A player at level 100 matches row 2 (81~130), and that row is drawn highlighted.
			this.arLevelbl[0].setup(1, 15, 80, "25.000");
			this.arLevelbl[1].setup(2, 81, 130, "80.000");
			this.arLevelbl[2].setup(3, 131, 180, "150.000");
			this.arLevelbl[3].setup(4, 181, 230, "250.000");
			this.arLevelbl[4].setup(5, 231, 280, "400.000");
			this.arLevelbl[5].setup(6, 281, 330, "650.000");
			this.arLevelbl[6].setup(7, 331, 1000, "1.000.000");
		}
		if (this.arLeveldv == null)
		{
			this.arLeveldv = new toptipItems.lvchao[4];
			for (int k = 0; k < this.arLeveldv.Length; k++)
			{
				this.arLeveldv[k] = default(toptipItems.lvchao);
			}
			// The last row runs up to 1000, so any level from 231 upward matches row 4.
			this.arLeveldv[0].setup(1, 15, 130, "25.000");
			this.arLeveldv[1].setup(2, 131, 180, "80.000");
			this.arLeveldv[2].setup(3, 181, 230, "150.000");
			this.arLeveldv[3].setup(4, 231, 1000, "250.000");
		}
		ItemsClass.arrayMyItems arrayMyItems;
		// When several flags are true, the first one in this chain picks the source array. setup
		// tests chotroi before isshop when it chooses the buttons.
		if (isshop)
		{
			arrayMyItems = ItemsClass.myShopInGame[pos];
		}
		else if (tradex)
		{
			arrayMyItems = trade.itemsPlayerTrade1[pos];
		}
		else if (personx)
		{
			arrayMyItems = person.itemOtherPerson[pos];
		}
		else if (chotroi)
		{
			arrayMyItems = Config.chotroi.itemchotroi[pos];
		}
		else
		{
			arrayMyItems = ItemsClass.myArrayItem[pos];
		}
		// Iuse is the template's comma-separated list of class codes, one position per class
		// group. A null or empty list means any class may use the item.
		string iuse = ItemsClass.itemAr[arrayMyItems.gr].itGr[arrayMyItems.id].Iuse;
		// Reset so nothing from the previously shown item survives. The stats below overwrite a
		// field only when the source value is positive.
		this.objx = default(toptipItems.myObj);
		this.objx._sudung = new string[10];
		// Holds the raw codes for objsudung, with room for 10 entries.
		string[] array = new string[10];
		this.objx.d_sudung = string.Empty;
		if (iuse == null || iuse == string.Empty)
		{
			this.objx.d_sudung = "all";
		}
		else
		{
			// Split replaces the 10-slot array, so _sudung's length becomes the number of
			// comma-separated entries; "1,0,2" gives three.
			this.objx._sudung = iuse.Split(new char[]
			{
				','
			});
			if (this.objx._sudung.Length > 0)
			{
				for (int l = 0; l < this.objx._sudung.Length; l++)
				{
					array[l] = this.objx._sudung[l];
					// A "0" code stays "0" and later hides that class row. Any other code is
					// turned into text according to its position and value.
					if (this.objx._sudung[l] != "0")
					{
						// Index l selects the class group, and the code picks the name: "2" and
						// "3" give other tier names, anything else the base name. At indexes 3, 4
						// and 6, codes 2 and 3 share one message, and entries past index 6 keep
						// their raw code. Example: "1,0,2" becomes arrThongBao[1].msg, "0",
						// arrThongBao[162].msg.
						if (l == 0)
						{
							if (this.objx._sudung[l] == "2")
							{
								this.objx._sudung[l] = textGame.arrThongBao[160].msg;
							}
							else if (this.objx._sudung[l] == "3")
							{
								this.objx._sudung[l] = textGame.arrThongBao[164].msg;
							}
							else
							{
								this.objx._sudung[l] = textGame.arrThongBao[1].msg;
							}
						}
						else if (l == 1)
						{
							if (this.objx._sudung[l] == "2")
							{
								this.objx._sudung[l] = textGame.arrThongBao[161].msg;
							}
							else if (this.objx._sudung[l] == "3")
							{
								this.objx._sudung[l] = textGame.arrThongBao[165].msg;
							}
							else
							{
								this.objx._sudung[l] = textGame.arrThongBao[2].msg;
							}
						}
						else if (l == 2)
						{
							if (this.objx._sudung[l] == "2")
							{
								this.objx._sudung[l] = textGame.arrThongBao[162].msg;
							}
							else if (this.objx._sudung[l] == "3")
							{
								this.objx._sudung[l] = textGame.arrThongBao[166].msg;
							}
							else
							{
								this.objx._sudung[l] = textGame.arrThongBao[3].msg;
							}
						}
						else if (l == 3)
						{
							if (this.objx._sudung[l] == "2")
							{
								this.objx._sudung[l] = textGame.arrThongBao[169].msg;
							}
							else if (this.objx._sudung[l] == "3")
							{
								this.objx._sudung[l] = textGame.arrThongBao[169].msg;
							}
							else
							{
								this.objx._sudung[l] = textGame.arrThongBao[4].msg;
							}
						}
						else if (l == 4)
						{
							if (this.objx._sudung[l] == "2")
							{
								this.objx._sudung[l] = textGame.arrThongBao[168].msg;
							}
							else if (this.objx._sudung[l] == "3")
							{
								this.objx._sudung[l] = textGame.arrThongBao[168].msg;
							}
							else
							{
								this.objx._sudung[l] = textGame.arrThongBao[5].msg;
							}
						}
						else if (l == 5)
						{
							if (this.objx._sudung[l] == "2")
							{
								this.objx._sudung[l] = textGame.arrThongBao[163].msg;
							}
							else if (this.objx._sudung[l] == "3")
							{
								this.objx._sudung[l] = textGame.arrThongBao[167].msg;
							}
							else
							{
								this.objx._sudung[l] = textGame.arrThongBao[6].msg;
							}
						}
						else if (l == 6)
						{
							if (this.objx._sudung[l] == "2")
							{
								this.objx._sudung[l] = textGame.arrThongBao[170].msg;
							}
							else if (this.objx._sudung[l] == "3")
							{
								this.objx._sudung[l] = textGame.arrThongBao[170].msg;
							}
							else
							{
								this.objx._sudung[l] = textGame.arrThongBao[7].msg;
							}
						}
					}
				}
			}
		}
		// Stats are copied only when positive, so zero or negative source values leave the default
		// 0 and their rows stay hidden.
		if (arrayMyItems.defense > 0)
		{
			this.objx._lucchongdo = arrayMyItems.defense;
		}
		if (arrayMyItems.attackSpeed > 0)
		{
			this.objx._attackSpeed = arrayMyItems.attackSpeed;
		}
		// Both bounds must be positive; a range such as 0~5 produces no attack row.
		if (arrayMyItems.damageMin > 0 && arrayMyItems.damageMax > 0)
		{
			this.objx.damageMin = arrayMyItems.damageMin;
			this.objx.damageMax = arrayMyItems.damageMax;
			this.objx._tancong = string.Concat(new object[]
			{
				this.objx.damageMin,
				"~",
				this.objx.damageMax
			});
		}
		this.objx._doben = "255/255";
		this.objx._doben = arrayMyItems.doben.ToString();
		this.objx._tongdoben = "255";
		this.objx._tongdoben = arrayMyItems.tongdoben.ToString();
		// Final durability text; doben 30 and tongdoben 255 give "30/255".
		this.objx._doben = arrayMyItems.doben.ToString() + "/" + arrayMyItems.tongdoben.ToString();
		// An item with no durability gets an empty string, which setup tests before drawing
		// durability rows.
		if (arrayMyItems.doben == 0 && arrayMyItems.tongdoben == 0)
		{
			this.objx._doben = string.Empty;
		}
		this.objx.level = arrayMyItems.level;
		if (arrayMyItems.restr > 0)
		{
			this.objx._sucmanh = arrayMyItems.restr;
		}
		if (arrayMyItems.reagi > 0)
		{
			this.objx._nhanhnhen = arrayMyItems.reagi;
		}
		if (arrayMyItems.reene > 0)
		{
			this.objx._remana = arrayMyItems.reene;
		}
		if (arrayMyItems.revit > 0)
		{
			this.objx._revit = arrayMyItems.revit;
		}
		if (arrayMyItems.recmd > 0)
		{
			this.objx._recmd = arrayMyItems.recmd;
		}
		// Plain template name. gr 13 id 150 then gets a suffix chosen by its level.
		this.objx._IName = ItemsClass.itemAr[arrayMyItems.gr].itGr[arrayMyItems.id].name;
		if (arrayMyItems.gr == 13 && arrayMyItems.id == 150)
		{
			// Levels map to Config.sometex456 as 2→0, 0→1, 1→2 and 3→3. Any other level keeps the
			// bare name.
			if (this.objx.level == 2)
			{
				this.objx._IName = this.objx._IName + " " + Config.sometex456[0];
			}
			else if (this.objx.level == 0)
			{
				this.objx._IName = this.objx._IName + " " + Config.sometex456[1];
			}
			else if (this.objx.level == 1)
			{
				this.objx._IName = this.objx._IName + " " + Config.sometex456[2];
			}
			else if (this.objx.level == 3)
			{
				this.objx._IName = this.objx._IName + " " + Config.sometex456[3];
			}
		}
		this.objx._loaivukhi = arrayMyItems.exl;
		if (arrayMyItems.exl >= 2)
		{
			this.objx._loaivukhi = arrayMyItems.exl;
		}
		this.objx.idmsg = ItemsClass.itemAr[arrayMyItems.gr].itGr[arrayMyItems.id].idmsg;
		if (arrayMyItems.zen > 0)
		{
			this.objx._zen = arrayMyItems.zen;
		}
		if (arrayMyItems.skill > 0)
		{
			this.objx._skill = arrayMyItems.skill;
		}
		if (arrayMyItems.rate > 0)
		{
			this.objx._rate = arrayMyItems.rate;
		}
		if (arrayMyItems.manalost > 0)
		{
			this.objx._manalost = arrayMyItems.manalost;
		}
		// Most items show op multiplied by 4, so op 3 becomes 12. gr 14 id 201 keeps op as is, and
		// setup prints it beside that item's count.
		if (arrayMyItems.op > 0)
		{
			if (arrayMyItems.id == 201 && arrayMyItems.gr == 14)
			{
				this.objx._opition = arrayMyItems.op;
			}
			else
			{
				this.objx._opition = arrayMyItems.op * 4;
			}
		}
		else
		{
			this.objx._opition = 0;
		}
		if (arrayMyItems.hp > 0)
		{
			this.objx._phuchoimau = arrayMyItems.hp;
		}
		if (arrayMyItems.mana > 0)
		{
			this.objx._phuchoimana = arrayMyItems.mana;
		}
		if (arrayMyItems.refect > 0)
		{
			this.objx._phandon = arrayMyItems.refect;
		}
		if (arrayMyItems.hapthusatthuong > 0)
		{
			this.objx._hapthusatthuong = arrayMyItems.hapthusatthuong;
		}
		// Starts at 0 on every call; either of the next two stats switches it on.
		this.objx._ToiThuong = 0;
		if (arrayMyItems.dontrungphat > 0)
		{
			this.objx._dontrungphat = arrayMyItems.dontrungphat;
			this.objx._ToiThuong = 1;
		}
		if (arrayMyItems.dontrimang > 0)
		{
			this.objx._dontrimang = arrayMyItems.dontrimang;
			this.objx._ToiThuong = 1;
		}
		if (arrayMyItems.khanangtranhdon > 0)
		{
			this.objx._khanangtranhdon = arrayMyItems.khanangtranhdon;
		}
		// Copied even when zero; setup draws the price row only when it is positive.
		this.objx._giaban = arrayMyItems.giaban;
		if (ItemsClass.itemAr[arrayMyItems.gr].itGr[arrayMyItems.id].zenAuto == 1)
		{
			this.objx.zenAuto = 1;
		}
		this.objx.id = arrayMyItems.id;
		this.objx.gr = arrayMyItems.gr;
		this.objx._luck = arrayMyItems.luck;
		this.objx._capdoyeucau = arrayMyItems.relv;
		this.objx.objsudung = array;
		// objx is a struct, so setup receives its own copy of it.
		this.setup(this.objx, arrayMyItems, pos, isshop, tradex, personx, chotroi);
	}

	/// <summary>
	/// Converts one hex digit in either case to 0-15. Any other character yields 0 instead of
	/// failing.
	/// </summary>
	private int HexToInt(char hexChar)
	{
		string text = "" + hexChar;
		switch (text)
		{
			case "0":
				return 0;
			case "1":
				return 1;
			case "2":
				return 2;
			case "3":
				return 3;
			case "4":
				return 4;
			case "5":
				return 5;
			case "6":
				return 6;
			case "7":
				return 7;
			case "8":
				return 8;
			case "9":
				return 9;
			case "A":
				return 10;
			case "B":
				return 11;
			case "C":
				return 12;
			case "D":
				return 13;
			case "E":
				return 14;
			case "F":
				return 15;
			case "a":
				return 10;
			case "b":
				return 11;
			case "c":
				return 12;
			case "d":
				return 13;
			case "e":
				return 14;
			case "f":
				return 15;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Parses "RRGGBB" as high*16+low over 255 per pair, with alpha always 1. For example "3399CC"
	/// gives r 51/255 = 0.2, g 153/255 = 0.6 and b 204/255 = 0.8. The string needs at least six
	/// characters after the optional '#', or indexing throws.
	/// </summary>
	private Color HexToRGB(string color)
	{
		// Accepts both "#FFFF00" and "FFFF00", and setup passes both forms.
		if (color.StartsWith("#"))
		{
			color = color.Substring(1);
		}
		Color result = default(Color);
		result.r = (float)(this.HexToInt(color[1]) + (float)this.HexToInt(color[0]) * 16f) / 255f;
		result.g = (float)(this.HexToInt(color[3]) + (float)this.HexToInt(color[2]) * 16f) / 255f;
		result.b = (float)(this.HexToInt(color[5]) + (float)this.HexToInt(color[4]) * 16f) / 255f;
		result.a = 1f;
		return result;
	}

	/// <summary>
	/// Draws the rows in a fixed order: timer, price and seller, name, one type-specific block
	/// chosen by a chain of id/gr and slot tests, set options, then the context buttons. Each row
	/// is either stt++ then addLabel or the reverse, so the order of those two calls sets the
	/// spacing; a bare stt++ leaves an empty row.
	/// </summary>
	private void setup(toptipItems.myObj obj, ItemsClass.arrayMyItems iObj, int pos, bool isshop = false, bool tradex = false, bool personx = false, bool chotroi = false)
	{
		// The style's state is saved here and put back at the end, because every other GUI.Label
		// using the skin's Label style would otherwise inherit these settings.
		this.centerStyle = GUI.skin.GetStyle("Label");
		TextAnchor prevAlignment = this.centerStyle.alignment;
		int prevFontSize = this.centerStyle.fontSize;
		Color prevTextColor = this.centerStyle.normal.textColor;
		FontStyle prevFontStyle = this.centerStyle.fontStyle;
		this.centerStyle.alignment = TextAnchor.UpperCenter;
		this.centerStyle.fontSize = 12;
		this.centerStyle.normal.textColor = Color.white;
		this.centerStyle.fontStyle = FontStyle.Normal;
		int id = obj.id;
		int gr = obj.gr;
		string name = ItemsClass.itemAr[gr].itGr[id].name;
		// The height uses stt before the reset below, which is the row count reached on the
		// previous pass: 12 rows give 12*18+30 = 246 px. On the first pass stt is 0 and the box is
		// 30 px tall.
		GUI.DrawTexture(new Rect((float)this.xadd, (float)this.yadd, 300f, (float)(this.stt * this.chieucaoy + 30)), Config.velvevelInter.texture_toptip_item_info);
		// Rows restart from the top of the panel on every pass.
		this.stt = 0;
		string text = string.Empty;
		if (iObj.deltime > 0)
		{
			// Seconds left until ketthuctime, measured against Time.time; 90061 seconds shows as
			// "01 days, 01:01:01".
			int num = iObj.ketthuctime - (int)Time.time;
			TimeSpan timeSpan = TimeSpan.FromSeconds((double)num);
			string str = string.Format("{0:D2} days, {1:D2}:{2:D2}:{3:D2}", new object[]
			{
				timeSpan.Days,
				timeSpan.Hours,
				timeSpan.Minutes,
				timeSpan.Seconds
			});
			// Drawn at the current stt and counted afterwards, so the timer takes row 0.
			this.addLabel("#FFFF00", textGame.arrThongBao[82].msg + ": " + str, false, 0);
			this.stt++;
		}
		if (obj._giaban > 0)
		{
			// Currency code 0 is shown like code 1. loaitien then maps the code to its message, so
			// code 3 gives arrThongBao[104].
			if (iObj.loaitien == 0)
			{
				iObj.loaitien = 1;
			}
			// The "0,0" format groups thousands with the current culture's separator; 1234567
			// becomes 1,234,567 in a comma-grouping culture.
			this.addLabel(this.arrayColor[4], textGame.arrThongBao[232].msg + ": " + obj._giaban.ToString("0,0") + " " + textGame.arrThongBao[this.loaitien[iObj.loaitien]].msg, false, 0);
			this.stt++;
		}
		// Market listings carry their own price and currency in Config.chotroi.ducitshop[pos], so
		// they can show a second price row after the item's own.
		if (chotroi && Config.chotroi.ducitshop[pos].giaban > 0)
		{
			iObj.loaitien = Config.chotroi.ducitshop[pos].loaitien;
			if (iObj.loaitien == 0)
			{
				iObj.loaitien = 1;
			}
			this.addLabel(this.arrayColor[4], textGame.arrThongBao[232].msg + ": " + Config.chotroi.ducitshop[pos].giaban.ToString("0,0") + " " + textGame.arrThongBao[this.loaitien[iObj.loaitien]].msg, false, 0);
			this.stt++;
		}
		// Seller row taken from the item. For market listings a second seller row comes from
		// ducitshop.
		if (iObj.nguoiban != null && iObj.nguoiban != string.Empty)
		{
			this.addLabel(this.arrayColor[2], textGame.arrThongBao[233].msg + ": " + iObj.nguoiban, false, 0);
			this.stt++;
		}
		if (chotroi && Config.chotroi.ducitshop[pos].tennv != string.Empty)
		{
			this.addLabel(this.arrayColor[2], textGame.arrThongBao[233].msg + ": " + Config.chotroi.ducitshop[pos].tennv, false, 0);
			this.stt++;
		}
		// Marks items whose name line uses "FF00FF": four fixed id/gr pairs plus any template with
		// dorong == 1. A marked item also never gets the arrThongBao[19] prefix.
		bool flag = false;
		if ((iObj.id == 20 && iObj.gr == 0) || (iObj.id == 19 && iObj.gr == 4) || (iObj.id == 11 && iObj.gr == 5) || (iObj.id == 14 && iObj.gr == 2))
		{
			flag = true;
		}
		if (ItemsClass.itemAr[iObj.gr].itGr[iObj.id].dorong == 1)
		{
			flag = true;
		}
		if (obj._IName != null)
		{
			if (obj.level > 0)
			{
				text = "+" + obj.level;
			}
			else
			{
				text = string.Empty;
			}
			// Branch order sets the name style. First comes the prefix form (exl 1, not marked,
			// below gr 12 or in slot 9, 10 or 11), then the set name, then slot 8 without a level
			// suffix, then marked items, then level over 5 or gr 12+, and finally arrayColor[exl].
			if (obj._loaivukhi == 1 && !flag && (obj.gr < 12 || iObj.slot == 10 || iObj.slot == 11 || iObj.slot == 9))
			{
				this.addLabel(this.arrayColor[obj._loaivukhi], textGame.arrThongBao[19].msg + obj._IName + text, false, 0);
			}
			else if (obj._loaivukhi >= 2)
			{
				// isbackground true with fullthan 1 makes addLabel draw myTextBgdothan behind the
				// set name.
				this.addLabel("00CC66", ItemsClass._setitems[obj._loaivukhi].ten + "'s " + obj._IName + text, true, 1);
			}
			else if (iObj.slot == 8)
			{
				this.addLabel("FFFF00", obj._IName, false, 0);
			}
			else if (flag)
			{
				this.addLabel("FF00FF", obj._IName + text, false, 0);
			}
			else if (iObj.level > 5 || iObj.gr > 11)
			{
				this.addLabel("FFFF00", obj._IName + text, false, 0);
			}
			else
			{
				this.addLabel(this.arrayColor[obj._loaivukhi], obj._IName + text, false, 0);
			}
			this.stt++;
		}
		// gr 14 id 201 shows its level as a count, such as "x5 ...", and its unscaled op in
		// brackets.
		if (iObj.id == 201 && iObj.gr == 14)
		{
			this.stt++;
			this.addLabel(this.arrayColor[0], string.Concat(new object[]
			{
				"x",
				obj.level,
				" ",
				textGame.arrThongBao[81].msg
			}), false, 0);
			this.stt++;
			this.addLabel(this.arrayColor[5], string.Concat(new object[]
			{
				textGame.arrThongBao[83].msg,
				obj.level,
				" ",
				textGame.arrThongBao[84].msg,
				" [",
				obj._opition,
				"]"
			}), false, 0);
		}
		// An idmsg other than -1 shows the template's description and skips every type-specific
		// block below, because they all belong to the same else-if chain.
		if (obj.idmsg != -1)
		{
			this.stt++;
			this.addLabel(this.arrayColor[3], textGame.arrThongBao[obj.idmsg].msg, false, 0);
			// gr 14 items above id 205 get one more fixed line.
			if (iObj.gr == 14 && iObj.id > 205)
			{
				this.stt++;
				this.addLabel("#ffff00", textGame.arrThongBao[80].msg, false, 0);
			}
		}
		else if (iObj.id == 30 && iObj.gr == 13)
		{
			// Each table row is compared with the player's current level. The matching row is
			// drawn in "FF0000" and the others in arrayColor[3], so level 150 highlights row 3
			// (120~179).
			int level = myPlayerStruct._pObject.level;
			this.stt++;
			this.addLabel(this.arrayColor[3], "ChaosCastle Level Cost", false, 0);
			for (int i = 0; i < this.arLevel.Length; i++)
			{
				if (this.arLevel[i].minlv <= level && this.arLevel[i].maxlv >= level)
				{
					this.stt++;
					this.addLabel("FF0000", string.Concat(new object[]
					{
						this.arLevel[i].id,
						" ",
						this.arLevel[i].minlv,
						"~",
						this.arLevel[i].maxlv,
						" ",
						this.arLevel[i].zen
					}), false, 0);
				}
				else
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], string.Concat(new object[]
					{
						this.arLevel[i].id,
						" ",
						this.arLevel[i].minlv,
						"~",
						this.arLevel[i].maxlv,
						" ",
						this.arLevel[i].zen
					}), false, 0);
				}
			}
			this.stt++;
			this.addLabel(this.arrayColor[1], textGame.arrThongBao[95].msg, false, 0);
		}
		else if (iObj.id == 19 && iObj.gr == 13)
		{
			// Same layout as the chaos table, but without the zen column.
			int level2 = myPlayerStruct._pObject.level;
			this.stt++;
			this.addLabel(this.arrayColor[3], "BloodCastle Level", false, 0);
			for (int j = 0; j < this.arLevelbl.Length; j++)
			{
				if (this.arLevelbl[j].minlv <= level2 && this.arLevelbl[j].maxlv >= level2)
				{
					this.stt++;
					this.addLabel("FF0000", string.Concat(new object[]
					{
						this.arLevelbl[j].id,
						" ",
						this.arLevelbl[j].minlv,
						"~",
						this.arLevelbl[j].maxlv
					}), false, 0);
				}
				else
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], string.Concat(new object[]
					{
						this.arLevelbl[j].id,
						" ",
						this.arLevelbl[j].minlv,
						"~",
						this.arLevelbl[j].maxlv
					}), false, 0);
				}
			}
			this.stt++;
			this.addLabel(this.arrayColor[1], textGame.arrThongBao[95].msg, false, 0);
		}
		else if (iObj.id == 21 && iObj.gr == 14)
		{
			// Four-row table; from level 231 upward the last row is the match.
			int level3 = myPlayerStruct._pObject.level;
			this.stt++;
			this.addLabel(this.arrayColor[3], "DevilSquare Level", false, 0);
			for (int k = 0; k < this.arLeveldv.Length; k++)
			{
				if (this.arLeveldv[k].minlv <= level3 && this.arLeveldv[k].maxlv >= level3)
				{
					this.stt++;
					this.addLabel("FF0000", string.Concat(new object[]
					{
						this.arLeveldv[k].id,
						" ",
						this.arLeveldv[k].minlv,
						"~",
						this.arLeveldv[k].maxlv
					}), false, 0);
				}
				else
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], string.Concat(new object[]
					{
						this.arLeveldv[k].id,
						" ",
						this.arLeveldv[k].minlv,
						"~",
						this.arLeveldv[k].maxlv
					}), false, 0);
				}
			}
			this.stt++;
			this.addLabel(this.arrayColor[1], textGame.arrThongBao[95].msg, false, 0);
		}
		else if (iObj.id == 6 && iObj.gr == 13)
		{
			// gr 13 id 6 prints luck/manalost, level, damage range and durability straight from
			// iObj rather than from obj.
			this.stt++;
			this.addLabel(this.arrayColor[0], string.Concat(new object[]
			{
				Config.sometex456[4],
				": ",
				iObj.luck,
				"/",
				iObj.manalost
			}), false, 0);
			this.stt++;
			this.addLabel(this.arrayColor[0], textGame.arrThongBao[44].msg + " : " + iObj.level, false, 0);
			this.stt++;
			this.addLabel(this.arrayColor[0], string.Concat(new object[]
			{
				textGame.arrThongBao[258].msg,
				": ",
				iObj.damageMin,
				"~",
				iObj.damageMax
			}), false, 0);
			this.stt++;
			this.addLabel(this.arrayColor[0], textGame.arrThongBao[42].msg + " : " + iObj.doben, false, 0);
			if (obj._attackSpeed > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[263].msg + " " + obj._attackSpeed, false, 0);
			}
		}
		else if (iObj.id == 5 && iObj.gr == 13)
		{
			// gr 13 id 5 block. The bare stt++ after the durability row leaves one blank row
			// before the skill line.
			this.stt++;
			this.addLabel(this.arrayColor[0], string.Concat(new object[]
			{
				Config.sometex456[4],
				": ",
				iObj.luck,
				"/",
				iObj.manalost
			}), false, 0);
			this.stt++;
			this.addLabel(this.arrayColor[0], textGame.arrThongBao[44].msg + " : " + iObj.level, false, 0);
			this.stt++;
			this.addLabel(this.arrayColor[0], textGame.arrThongBao[42].msg + " : " + iObj.doben, false, 0);
			this.stt++;
			// The skill row appears only when a skill index is set and that skill is active in
			// skillClass.skillArr.
			if (obj._skill > 0 && skillClass.skillArr[obj._skill].active)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], textGame.arrThongBao[298].msg + " " + skillClass.skillArr[obj._skill].name, false, 0);
			}
			this.stt++;
			this.addLabel(this.arrayColor[3], Config.sometex456[5], false, 0);
			if (obj._hapthusatthuong > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], string.Concat(new object[]
				{
					textGame.arrThongBao[267].msg,
					" +",
					obj._hapthusatthuong,
					"% ",
					textGame.arrThongBao[258].msg
				}), false, 0);
			}
			if (obj._opition > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], textGame.arrThongBao[265].msg + " +" + obj._opition, false, 0);
			}
		}
		else if (iObj.id == 11 && iObj.gr == 13)
		{
			// _opition, which is op*4 for this item, is used as a monster index, with 1 as the
			// fallback outside 0..1000. For example op 5 gives 20, which shows arMon[20].name.
			int index = obj._opition;
			if (index < 0 || index > 1000)
			{
				index = 1;
			}
			this.stt++;
			this.addLabel(this.arrayColor[3], textGame.arrThongBao[113].msg + " " + Config.velvevelMonsterClass.arMon[index].name, false, 0);
		}
		else if (iObj.slotsv == 10 || iObj.slotsv == 11 || iObj.slot == 10 || iObj.slot == 11)
		{
			// Block for items in slot or slotsv 10 or 11. Requirement rows add the item level, so
			// relv 20 at level 3 shows 23%.
			if (obj._doben != null && obj._doben != string.Empty)
			{
				string[] array = obj._doben.Split(new char[]
				{
					'/'
				});
				// array[1] is the total part of "current/total". A total below 50 adds a warning
				// row above the durability line.
				if (int.Parse(array[1]) < 50)
				{
					this.stt++;
					this.addLabel(this.arrayColor[4], textGame.arrThongBao[234].msg, false, 0);
				}
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[235].msg + " [" + obj._doben + "]", false, 0);
			}
			if (iObj.relv > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[236].msg + " " + (iObj.relv + iObj.level) + "%", false, 0);
			}
			if (iObj.restr > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[237].msg + " " + (iObj.restr + iObj.level) + "%", false, 0);
			}
			if (iObj.reagi > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[238].msg + " " + (iObj.reagi + iObj.level) + "%", false, 0);
			}
			if (iObj.reene > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[240].msg + " " + (iObj.reene + iObj.level) + "%", false, 0);
			}
			if (iObj.revit > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[242].msg + " " + (iObj.revit + iObj.level) + "%", false, 0);
			}
			if (iObj.recmd > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[239].msg + " " + (iObj.recmd + iObj.level) + "%", false, 0);
			}
			if (iObj.khangbang > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[241].msg + " " + (iObj.khangbang + iObj.level) + "%", false, 0);
			}
			if (obj._phuchoimau > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], textGame.arrThongBao[243].msg + " " + obj._phuchoimau.ToString() + "%", false, 0);
			}
			if (obj._rate > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], textGame.arrThongBao[244].msg + " +" + obj._rate + "%", false, 0);
			}
			if (obj._phuchoimana > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], textGame.arrThongBao[245].msg + " +" + obj._phuchoimana + "%", false, 0);
			}
			if (obj._manalost > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], textGame.arrThongBao[246].msg + " +" + obj._manalost + "%", false, 0);
			}
			if (obj._hapthusatthuong > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], textGame.arrThongBao[247].msg + " +" + obj._hapthusatthuong + "%", false, 0);
			}
			if (obj._phandon > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], textGame.arrThongBao[248].msg + " +" + obj._phandon + "%", false, 0);
			}
			if (obj._zen > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], textGame.arrThongBao[250].msg + " +" + obj._zen + "%", false, 0);
			}
			if (obj._khanangtranhdon > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], textGame.arrThongBao[251].msg + " +" + obj._khanangtranhdon + "%", false, 0);
			}
			if (obj._dontrungphat > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], textGame.arrThongBao[252].msg + " +" + obj._dontrungphat + "%", false, 0);
			}
		}
		else if (iObj.slotsv == 9 || iObj.slot == 9)
		{
			// Slot 9 block: the same requirement rows as slots 10 and 11, then durability, then
			// option rows with fixed texts such as "+level/20".
			if (iObj.relv > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[236].msg + " " + (iObj.relv + iObj.level) + "%", false, 0);
			}
			if (iObj.restr > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[237].msg + " " + (iObj.restr + iObj.level) + "%", false, 0);
			}
			if (iObj.reagi > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[238].msg + " " + (iObj.reagi + iObj.level) + "%", false, 0);
			}
			if (iObj.reene > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[240].msg + " " + (iObj.reene + iObj.level) + "%", false, 0);
			}
			if (iObj.revit > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[242].msg + " " + (iObj.revit + iObj.level) + "%", false, 0);
			}
			if (iObj.recmd > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[239].msg + " " + (iObj.recmd + iObj.level) + "%", false, 0);
			}
			if (iObj.khangbang > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[241].msg + " " + (iObj.khangbang + iObj.level) + "%", false, 0);
			}
			// _doben is empty for items without durability, which hides this row.
			if (obj._doben != string.Empty)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[235].msg + " [" + obj._doben + "]", false, 0);
			}
			if (obj._phuchoimau > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], textGame.arrThongBao[254].msg + " " + obj._phuchoimau + "%", false, 0);
			}
			if (obj._rate > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], textGame.arrThongBao[255].msg + " +" + obj._rate + "%", false, 0);
			}
			if (obj._phuchoimana > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], textGame.arrThongBao[251].msg + " +level/20", false, 0);
			}
			if (obj._manalost > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], string.Concat(new object[]
				{
					textGame.arrThongBao[257].msg,
					" +",
					obj._manalost,
					"% ",
					textGame.arrThongBao[258].msg
				}), false, 0);
			}
			if (obj._hapthusatthuong > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], textGame.arrThongBao[259].msg + " +7", false, 0);
			}
			if (obj._phandon > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], textGame.arrThongBao[260].msg + " +life/8", false, 0);
			}
			if (obj._zen > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[3], textGame.arrThongBao[261].msg + " +mana/8", false, 0);
			}
		}
		else
		{
			// Default block for all other items. The attack row adds " hai tay:" when the
			// template's hands is 2.
			if (obj._tancong != string.Empty && obj._tancong != null)
			{
				this.stt++;
				if (ItemsClass.itemAr[iObj.gr].itGr[iObj.id].hands == 2)
				{
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[262].msg + " hai tay:" + obj._tancong, false, 0);
				}
				else
				{
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[262].msg + " " + obj._tancong, false, 0);
				}
			}
			if (obj._attackSpeed > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[263].msg + " " + obj._attackSpeed, false, 0);
			}
			if (obj._phongthu > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[264].msg + " " + obj._phongthu, false, 0);
			}
			if (obj._lucchongdo > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[265].msg + " " + obj._lucchongdo, false, 0);
			}
			// Slot 7 items show skill and absorb values as percentages right after the defense
			// rows.
			if (iObj.slotsv == 7 || iObj.slot == 7)
			{
				if (obj._skill > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[0], string.Concat(new object[]
					{
						textGame.arrThongBao[257].msg,
						" ",
						obj._skill,
						"% ",
						textGame.arrThongBao[266].msg
					}), false, 0);
				}
				if (obj._hapthusatthuong > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[0], string.Concat(new object[]
					{
						textGame.arrThongBao[267].msg,
						" ",
						obj._hapthusatthuong,
						"% ",
						textGame.arrThongBao[266].msg
					}), false, 0);
				}
			}
			// gr 13 id 2 is tested on its own, so it also reaches the chain below. When _doben is
			// non-empty it gets the generic durability row as well.
			if (obj.id == 2 && obj.gr == 13)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[268].msg, false, 0);
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[269].msg + " " + obj._doben, false, 0);
			}
			if (obj.id == 65 && obj.gr == 13)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[270].msg, false, 0);
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[271].msg, false, 0);
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[269].msg + " " + obj._doben, false, 0);
			}
			else if (obj.id == 1 && obj.gr == 13)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[272].msg, false, 0);
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[269].msg + " " + obj._doben, false, 0);
			}
			else if (obj.id == 66 && obj.gr == 13)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[273].msg, false, 0);
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[244].msg + " + 50", false, 0);
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[269].msg + " " + obj._doben, false, 0);
			}
			else if (obj.id == 81 && obj.gr == 13)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[274].msg + " +50%", false, 0);
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[275].msg, false, 0);
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[276].msg + " +50", false, 0);
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[269].msg + " " + obj._doben, false, 0);
			}
			else if (obj.id == 107 && obj.gr == 13)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[275].msg, false, 0);
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[250].msg + " +50%", false, 0);
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[264].msg + " +50", false, 0);
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[269].msg + " " + obj._doben, false, 0);
			}
			else if (obj.id == 124 && obj.gr == 13)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[277].msg + ": 20%", false, 0);
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[275].msg, false, 0);
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[253].msg + " +10", false, 0);
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[274].msg + " +30%", false, 0);
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[269].msg + " " + obj._doben, false, 0);
			}
			else if (obj._doben != string.Empty)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[235].msg + " [" + obj._doben + "]", false, 0);
			}
			// Each requirement shows two rows only while the player falls short. With 120 str
			// required and 80 owned, needpoint is 40.
			if (obj._sucmanh > 0)
			{
				this.needpoint = this.checkYeuCau(obj._sucmanh, this.stt, "str");
				if (this.needpoint > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[0], textGame.arrThongBao[278].msg + ": " + obj._sucmanh, false, 0);
					this.stt++;
					this.addLabel(this.arrayColor[0], string.Concat(new object[]
					{
						textGame.arrThongBao[279].msg,
						" ",
						this.needpoint,
						" ",
						textGame.arrThongBao[280].msg,
						" str"
					}), false, 0);
				}
			}
			if (obj._nhanhnhen > 0)
			{
				this.needpoint = this.checkYeuCau(obj._nhanhnhen, this.stt, "agi");
				if (this.needpoint > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[0], textGame.arrThongBao[281].msg + ": " + obj._nhanhnhen, false, 0);
					this.stt++;
					this.addLabel(this.arrayColor[0], string.Concat(new object[]
					{
						textGame.arrThongBao[279].msg,
						" ",
						this.needpoint,
						" ",
						textGame.arrThongBao[280].msg,
						" agi"
					}), false, 0);
				}
			}
			if (obj._remana > 0)
			{
				this.needpoint = this.checkYeuCau(obj._remana, this.stt, "ene");
				if (this.needpoint > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[0], textGame.arrThongBao[282].msg + ": " + obj._remana, false, 0);
					this.stt++;
					this.addLabel(this.arrayColor[0], string.Concat(new object[]
					{
						textGame.arrThongBao[279].msg,
						" ",
						this.needpoint,
						" ",
						textGame.arrThongBao[280].msg,
						" agi"
					}), false, 0);
				}
			}
			if (obj._revit > 0)
			{
				this.needpoint = this.checkYeuCau(obj._revit, this.stt, "vit");
				if (this.needpoint > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[0], textGame.arrThongBao[283].msg + ": " + obj._revit, false, 0);
					this.stt++;
					this.addLabel(this.arrayColor[0], string.Concat(new object[]
					{
						textGame.arrThongBao[279].msg,
						" ",
						this.needpoint,
						" ",
						textGame.arrThongBao[280].msg,
						" vit"
					}), false, 0);
				}
			}
			if (obj._recmd > 0)
			{
				this.needpoint = this.checkYeuCau(obj._recmd, this.stt, "cmd");
				if (this.needpoint > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[0], textGame.arrThongBao[284].msg + ": " + obj._recmd, false, 0);
					this.stt++;
					this.addLabel(this.arrayColor[0], string.Concat(new object[]
					{
						textGame.arrThongBao[279].msg,
						" ",
						this.needpoint,
						" ",
						textGame.arrThongBao[280].msg,
						" cmd"
					}), false, 0);
				}
			}
			// _mau is checked against vit and prints one row.
			if (obj._mau > 0)
			{
				this.needpoint = this.checkYeuCau(obj._mau, this.stt, "vit");
				if (this.needpoint > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[0], textGame.arrThongBao[285].msg + ": " + obj._mau, false, 0);
				}
			}
			if (obj._tangtocdodichuyen > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[286].msg, false, 0);
			}
			// The level requirement is shown only while the player's level is below it, and it is
			// drawn with myTextBg behind it.
			if (obj._capdoyeucau > 0 && this.checkLv(this.stt, obj._capdoyeucau))
			{
				this.stt++;
				this.addLabel(this.arrayColor[0], textGame.arrThongBao[287].msg + " " + obj._capdoyeucau, true, 0);
			}
			// Class rows are skipped when Iuse was empty. Each non-"0" entry among the first 7
			// takes a row; checkMyClass decides whether the player's class group and tier meet the
			// raw code, and rows that are not met get the highlight background. stt advances
			// before the try, so a code that fails to parse leaves a blank row.
			if (obj.d_sudung != "all")
			{
				bool flag2 = false;
				bool flag3 = false;
				for (int i = 0; i < 7; i++)
				{
					if (!(obj._sudung[i] == "0") && !(obj._sudung[i] == string.Empty))
					{
						this.stt++;
						try
						{
							flag3 = this.checkMyClass(i, int.Parse(obj.objsudung[i]));
							if (flag3)
							{
								flag2 = false;
							}
							else
							{
								flag2 = true;
							}
							this.addLabel(this.arrayColor[0], textGame.arrThongBao[288].msg + " " + obj._sudung[i], flag2, 0);
						}
						catch
						{
						}
					}
				}
			}
			if (iObj.addstr > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[5], textGame.arrThongBao[289].msg + " (str) " + iObj.addstr, false, 0);
			}
			if (iObj.addagi > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[5], textGame.arrThongBao[289].msg + " (agi) " + iObj.addagi, false, 0);
			}
			if (iObj.addvit > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[5], textGame.arrThongBao[289].msg + " (vit) " + iObj.addvit, false, 0);
			}
			if (iObj.addene > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[5], textGame.arrThongBao[289].msg + " (ene) " + iObj.addene, false, 0);
			}
			if (iObj.addcmd > 0)
			{
				this.stt++;
				this.addLabel(this.arrayColor[5], textGame.arrThongBao[289].msg + " (cmd) " + iObj.addcmd, false, 0);
			}
			// Blank spacer row between the stat additions and the option groups.
			this.stt++;
			if (iObj.giacuong > 0)
			{
				this.stt++;
				// giacuong indexes ItemsClass.txtgiacuong, and sucmanhgiacuong is printed after
				// it.
				this.addLabel("FFCC00", ItemsClass.txtgiacuong[iObj.giacuong] + "+ " + iObj.sucmanhgiacuong, false, 0);
			}
			// This gr-below-5 block runs independently of the chain that follows, so a gr 0-4 item
			// in slot 7 gets both.
			if (iObj.gr < 5)
			{
				if (iObj.op360 > 0)
				{
					this.stt++;
					this.addLabel("CC33FF", Config.sometex457[0], false, 0);
					this.stt++;
					this.addLabel("CC33FF", Config.sometex457[1], false, 0);
				}
				if (iObj._tangphepthuat > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], string.Concat(new object[]
					{
						textGame.arrThongBao[296].msg,
						" ",
						iObj._tangphepthuat,
						"% ",
						textGame.arrThongBao[297].msg
					}), false, 0);
				}
			}
			// One chain picks the option group: slot 7 first, then gr 5, then gr 6-11, then any
			// other gr except 12.
			if (iObj.slotsv == 7 || iObj.slot == 7)
			{
				if (obj._manalost > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], obj._manalost + "% " + textGame.arrThongBao[290].msg, false, 0);
				}
				if (obj._phuchoimau > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[243].msg + " " + obj._phuchoimau + "%", false, 0);
				}
				if (obj._phuchoimana > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[291].msg + " " + obj._phuchoimana + "%", false, 0);
				}
				if (obj._phandon > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], string.Concat(new object[]
					{
						textGame.arrThongBao[248].msg,
						" ",
						obj._phandon,
						"% ",
						textGame.arrThongBao[249].msg
					}), false, 0);
				}
				if (obj._luck > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[292].msg + "(" + textGame.arrThongBao[293].msg + " +25%)", false, 0);
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[292].msg + "(" + textGame.arrThongBao[294].msg + " +5%)", false, 0);
				}
				if (obj._opition > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[295].msg + " " + obj._opition, false, 0);
				}
			}
			else if (iObj.gr == 5)
			{
				if (iObj.op360 > 0)
				{
					this.stt++;
					this.addLabel("CC33FF", Config.sometex457[0], false, 0);
					this.stt++;
					this.addLabel("CC33FF", Config.sometex457[1], false, 0);
				}
				if (iObj._tangphepthuat > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], string.Concat(new object[]
					{
						textGame.arrThongBao[296].msg,
						" ",
						iObj._tangphepthuat,
						"% ",
						textGame.arrThongBao[297].msg
					}), false, 0);
				}
				if (obj._rate > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[255].msg + " +" + obj._rate + "%", false, 0);
				}
				if (obj._phuchoimana > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[256].msg + " + level/20", false, 0);
				}
				if (obj._manalost > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], string.Concat(new object[]
					{
						textGame.arrThongBao[257].msg,
						" +",
						obj._manalost,
						"% ",
						textGame.arrThongBao[258].msg
					}), false, 0);
				}
				if (obj._hapthusatthuong > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[259].msg + " +" + obj._hapthusatthuong, false, 0);
				}
				if (obj._phandon > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[261].msg + " + life/8", false, 0);
				}
				if (obj._zen > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[262].msg + " + mana/8", false, 0);
				}
				if (obj._luck > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[292].msg + "(" + textGame.arrThongBao[293].msg + " +25%)", false, 0);
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[292].msg + "(" + textGame.arrThongBao[294].msg + " +5%)", false, 0);
				}
				if (obj._opition > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[295].msg + " + " + obj._opition, false, 0);
				}
			}
			else if (iObj.gr >= 6 && iObj.gr < 12)
			{
				// The first op360 text index depends on gr (6→0, 7→3, 8→4, 9→5, 10→6, 11→7); the
				// second is always index 2.
				if (iObj.op360 > 0)
				{
					int index2 = 0;
					int index3 = 2;
					if (iObj.gr == 7)
					{
						index2 = 3;
					}
					else if (iObj.gr == 8)
					{
						index2 = 4;
					}
					else if (iObj.gr == 9)
					{
						index2 = 5;
					}
					else if (iObj.gr == 10)
					{
						index2 = 6;
					}
					else if (iObj.gr == 11)
					{
						index2 = 7;
					}
					this.stt++;
					this.addLabel("CC33FF", Config.sometex457[index2], false, 0);
					this.stt++;
					this.addLabel("CC33FF", Config.sometex457[index3], false, 0);
				}
				if (iObj.gr == 6 && obj._skill > 0 && skillClass.skillArr[obj._skill].active)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[298].msg + " " + skillClass.skillArr[obj._skill].name, false, 0);
				}
				if (obj._rate > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[299].msg + " + " + obj._rate + "%", false, 0);
				}
				if (obj._phuchoimau > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[244].msg + " + " + obj._phuchoimau + "%", false, 0);
				}
				if (obj._phuchoimana > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[245].msg + " + " + obj._phuchoimana + "%", false, 0);
				}
				if (obj._manalost > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[246].msg + " + " + obj._manalost + "%", false, 0);
				}
				if (obj._phandon > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], string.Concat(new object[]
					{
						textGame.arrThongBao[248].msg,
						" ",
						obj._phandon,
						"% ",
						textGame.arrThongBao[249].msg
					}), false, 0);
				}
				if (obj._hapthusatthuong > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[300].msg + " + " + obj._hapthusatthuong + "%", false, 0);
				}
				if (obj._zen > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[250].msg + " + " + obj._zen + "%", false, 0);
				}
				if (obj._luck > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[292].msg + " (" + textGame.arrThongBao[293].msg + " +25%)", false, 0);
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[292].msg + " (" + textGame.arrThongBao[294].msg + " +5%)", false, 0);
				}
				if (obj._opition > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[445].msg + " + " + obj._opition, false, 0);
				}
			}
			else if (iObj.gr != 12)
			{
				if (obj._skill > 0 && skillClass.skillArr[obj._skill].active)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[298].msg + " " + skillClass.skillArr[obj._skill].name, false, 0);
				}
				if (obj._rate > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[255].msg + " +" + obj._rate + "%", false, 0);
				}
				if (obj._phuchoimana > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[462].msg, false, 0);
				}
				if (obj._manalost > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], string.Concat(new object[]
					{
						textGame.arrThongBao[296].msg,
						" + ",
						obj._manalost,
						"% ",
						textGame.arrThongBao[258].msg
					}), false, 0);
				}
				if (obj._sdRate > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[5], textGame.arrThongBao[301].msg + " " + obj._sdRate + "% [SD Rate]", false, 0);
				}
				if (obj._opition > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[295].msg + " + " + obj._opition, false, 0);
				}
				if (obj._hapthusatthuong > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[253].msg + " +7", false, 0);
				}
				if (obj._phandon > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[460].msg, false, 0);
				}
				if (obj._zen > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[461].msg, false, 0);
				}
				if (obj._luck > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[292].msg + "(" + textGame.arrThongBao[293].msg + " +25%)", false, 0);
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[292].msg + "(" + textGame.arrThongBao[294].msg + " +5%)", false, 0);
				}
				// _ToiThuong adds one header row, followed by the rows for dontrungphat and
				// dontrimang.
				if (obj._ToiThuong > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[7], textGame.arrThongBao[304].msg, false, 0);
				}
				if (obj._dontrungphat > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[2], textGame.arrThongBao[305].msg, false, 0);
					this.stt++;
					this.addLabel(this.arrayColor[2], string.Concat(new object[]
					{
						textGame.arrThongBao[306].msg,
						" ",
						obj._dontrungphat,
						"% ",
						textGame.arrThongBao[307].msg
					}), false, 0);
				}
				if (obj._dontrimang > 0)
				{
					this.stt++;
					this.addLabel(this.arrayColor[4], obj._dontrimang + "% " + textGame.arrThongBao[308].msg, false, 0);
				}
				if (obj.zenAuto == 1)
				{
					this.stt++;
					this.addLabel(this.arrayColor[3], textGame.arrThongBao[76].msg, false, 0);
				}
			}
		}
		// Set options. The number of pieces of this set the player is wearing comes from
		// seti1/slseti1 or seti2/slseti2. The first that many option lines use arrayColor[3] and
		// the rest "666666", so 2 pieces and 5 options give 2 and 3. Items at pos 20 or above show
		// every option in "666666".
		if (obj._loaivukhi >= 2)
		{
			// Two increments leave one blank row before the header.
			this.stt++;
			this.stt++;
			this.addLabel("FFCC00", "Set Items opition info", false, 0);
			this.stt++;
			int loaivukhi = obj._loaivukhi;
			int num3 = 0;
			int num4 = 0;
			string setColor = this.arrayColor[3];
			if (myPlayerStruct._pObject.seti1 == loaivukhi)
			{
				num4 = myPlayerStruct._pObject.slseti1;
			}
			else if (myPlayerStruct._pObject.seti2 == loaivukhi)
			{
				num4 = myPlayerStruct._pObject.slseti2;
			}
			if (loaivukhi > 0 && ItemsClass._setitems[loaivukhi].active)
			{
				for (int l = 0; l < ItemsClass._setitems[loaivukhi].mytextOp.Length; l++)
				{
					if (num3 >= num4 || iObj.pos >= 20)
					{
						setColor = "666666";
					}
					this.stt++;
					this.addLabel(setColor, ItemsClass._setitems[loaivukhi].mytextOp[l], false, 0);
					num3++;
				}
			}
		}
		// Buttons share the label style, drawn in bold 16 pt over myTextBg.
		this.centerStyle.normal.background = this.myTextBg;
		this.centerStyle.fontSize = 16;
		this.centerStyle.fontStyle = FontStyle.Bold;
		// The button set depends on context. chotroi is tested before isshop here, the reverse of
		// setupInfo's source order, and every branch draws a Close button at (700, 50).
		if (chotroi)
		{
			this.centerStyle.normal.textColor = Color.yellow;
			// isme picks the caption and mode passed to muaitems: caption 1 with mode 0 when true,
			// caption 0 with mode 1 otherwise.
			if (Config.chotroi.isme(pos))
			{
				if (GUI.Button(new Rect(0f, 0f, 96f, 32f), Config.sometextbutton450[1], this.centerStyle))
				{
					Config.velvevelInter.closeTopTip();
					MonoBehaviour.print("Mua items nay :" + pos);
					Config.chotroi.muaitems(pos, 0);
					newUIByVelvevel.closeTopTip();
				}
			}
			else if (GUI.Button(new Rect(0f, 0f, 96f, 32f), Config.sometextbutton450[0], this.centerStyle))
			{
				Config.velvevelInter.closeTopTip();
				MonoBehaviour.print("Mua items nay :" + pos);
				Config.chotroi.muaitems(pos, 1);
				newUIByVelvevel.closeTopTip();
			}
			this.centerStyle.normal.textColor = Color.white;
			if (GUI.Button(new Rect(700f, 50f, 96f, 32f), "Close", this.centerStyle))
			{
				Config.velvevelInter.closeTopTip();
				newUIByVelvevel.closeTopTip();
				MonoBehaviour.print("Close me ");
			}
		}
		else if (isshop)
		{
			this.centerStyle.normal.textColor = Color.yellow;
			if (GUI.Button(new Rect(0f, 0f, 96f, 32f), Config.sometextbutton450[0], this.centerStyle))
			{
				Config.velvevelInter.closeTopTip();
				// The purchase uses the item's own posthatsu and isShop fields, not pos.
				Config.velvevelItemClass.buyItems(iObj.posthatsu, iObj.isShop, iObj.id, iObj.gr);
				newUIByVelvevel.closeTopTip();
			}
			this.centerStyle.normal.textColor = Color.white;
			if (GUI.Button(new Rect(700f, 50f, 96f, 32f), "Close", this.centerStyle))
			{
				Config.velvevelInter.closeTopTip();
				newUIByVelvevel.closeTopTip();
				MonoBehaviour.print("Close me ");
			}
		}
		else if (personx)
		{
			this.centerStyle.normal.textColor = Color.white;
			if (GUI.Button(new Rect(0f, 0f, 96f, 32f), Config.sometextbutton450[0], this.centerStyle))
			{
				Config.velvevelInter.closeTopTip();
				newUIByVelvevel.closeTopTip();
				MonoBehaviour.print("Mua ngay items nay cua person" + iObj.pos);
				person.muaItem(iObj.pos);
			}
			this.centerStyle.normal.textColor = Color.white;
			if (GUI.Button(new Rect(700f, 50f, 96f, 32f), "Close", this.centerStyle))
			{
				Config.velvevelInter.closeTopTip();
				newUIByVelvevel.closeTopTip();
				MonoBehaviour.print("Close me ");
			}
		}
		else if (tradex)
		{
			this.centerStyle.normal.textColor = Color.white;
			if (GUI.Button(new Rect(700f, 50f, 96f, 32f), "Close", this.centerStyle))
			{
				Config.velvevelInter.closeTopTip();
				newUIByVelvevel.closeTopTip();
				MonoBehaviour.print("Close me ");
			}
		}
		else if (iObj.pos >= 84 && iObj.pos < 116)
		{
			// Inventory positions 84 to 115 get the arrThongBao[408] button, which calls
			// datgiabanchoitem with mode 1.
			this.centerStyle.normal.textColor = Color.yellow;
			if (GUI.Button(new Rect(0f, 0f, 96f, 32f), textGame.arrThongBao[408].msg, this.centerStyle))
			{
				Config.velvevelInter.closeTopTip();
				newUIByVelvevel.closeTopTip();
				Config.velvevelInter.datgiabanchoitem(iObj.pos, 1);
			}
			this.centerStyle.normal.textColor = Color.white;
			if (GUI.Button(new Rect(700f, 50f, 96f, 32f), "Close", this.centerStyle))
			{
				Config.velvevelInter.closeTopTip();
				newUIByVelvevel.closeTopTip();
				MonoBehaviour.print("Close me ");
			}
		}
		else
		{
			this.centerStyle.normal.textColor = Color.white;
			// Caption of the first button; gr 14 id 43 uses "BOOMER".
			string text2 = "Right Click";
			if (iObj.gr == 14 && iObj.id == 43)
			{
				text2 = "BOOMER";
			}
			if (GUI.Button(new Rect(0f, 0f, 96f, 32f), text2, this.centerStyle))
			{
				Config.velvevelInter.closeTopTip();
				newUIByVelvevel.BamChuotPhaiVaoItems();
				newUIByVelvevel.closeTopTip();
				MonoBehaviour.print("Close me ");
			}
			this.centerStyle.normal.textColor = Color.white;
			// The repair and checkBanDo buttons appear only for positions below 84.
			if (iObj.pos < 84)
			{
				if (GUI.Button(new Rect(0f, 96f, 96f, 32f), textGame.arrThongBao[409].msg, this.centerStyle))
				{
					Config.velvevelInter.closeTopTip();
					Config.dProtocols.suado(iObj.pos);
					soundmusic.playSound(185);
					newUIByVelvevel.closeTopTip();
					MonoBehaviour.print("Close me ");
				}
				this.centerStyle.normal.textColor = Color.white;
				if (GUI.Button(new Rect(0f, 400f, 96f, 32f), textGame.arrThongBao[410].msg, this.centerStyle))
				{
					Config.velvevelInter.closeTopTip();
					Config.velvevelItemClass.checkBanDo(iObj.pos, 1);
					soundmusic.playSound(185);
					newUIByVelvevel.closeTopTip();
					MonoBehaviour.print("Close me ");
				}
				this.centerStyle.normal.textColor = Color.white;
				// The listing and remove-colour buttons need Config.bandolenchotroi equal to 1 and
				// pos in 20..83.
				if (Config.bandolenchotroi == 1)
				{
					if (pos >= 20 && pos < 84)
					{
						if (GUI.Button(new Rect(0f, 144f, 96f, 48f), textGame.arrThongBao[447].msg, this.centerStyle))
						{
							Config.velvevelInter.closeTopTip();
							soundmusic.playSound(185);
							newUIByVelvevel.closeTopTip();
							Config.velvevelInter.datgiabanchoitem(iObj.pos, 2);
							MonoBehaviour.print("Close me ");
						}
						if (GUI.Button(new Rect(0f, 218f, 96f, 48f), "Remove color", this.centerStyle))
						{
							Config.velvevelInter.closeTopTip();
							soundmusic.playSound(185);
							newUIByVelvevel.closeTopTip();
							Config.dProtocols.removeColor(iObj.pos, 2);
							MonoBehaviour.print("Close me ");
						}
					}
					this.centerStyle.normal.textColor = Color.white;
				}
			}
			if (GUI.Button(new Rect(700f, 50f, 96f, 32f), "Close", this.centerStyle))
			{
				Config.velvevelInter.closeTopTip();
				newUIByVelvevel.closeTopTip();
				MonoBehaviour.print("Close me ");
			}
		}
		// Restores the saved style fields. The background is set to null rather than restored,
		// because setup assigned it above.
		this.centerStyle.fontStyle = prevFontStyle;
		this.centerStyle.fontSize = prevFontSize;
		this.centerStyle.alignment = prevAlignment;
		this.centerStyle.normal.textColor = prevTextColor;
		this.centerStyle.normal.background = null;
	}

	/// <summary>
	/// Returns how many points the player lacks for the stat type "str", "agi", "vit", "ene" or
	/// "cmd". It returns 0 when the requirement is met or the type is unknown; for example,
	/// required 120 against str 80 gives 40.
	/// </summary>
	private int checkYeuCau(int sl, int stt, string type)
	{
		if (type == "str")
		{
			if (myPlayerStruct._pObject.str < sl)
			{
				return sl - myPlayerStruct._pObject.str;
			}
		}
		else if (type == "agi")
		{
			if (myPlayerStruct._pObject.agi < sl)
			{
				return sl - myPlayerStruct._pObject.agi;
			}
		}
		else if (type == "vit")
		{
			if (myPlayerStruct._pObject.vit < sl)
			{
				return sl - myPlayerStruct._pObject.vit;
			}
		}
		else if (type == "ene")
		{
			if (myPlayerStruct._pObject.ene < sl)
			{
				return sl - myPlayerStruct._pObject.ene;
			}
		}
		else if (type == "cmd" && myPlayerStruct._pObject.cmd < sl)
		{
			return sl - myPlayerStruct._pObject.cmd;
		}
		return 0;
	}

	/// <summary>
	/// True when the player's class falls in group xxx and its tier is at least levelclass. cClass
	/// 0-2, 16-18, up to 96-98 give groups 0-6, and the switch assigns tiers 1-3, with 49, 65 and
	/// 97 mapped to 3. Classes not listed get group -1 and fail every check. Example: cClass 17
	/// gives group 1 and tier 2, so xxx 1 with code 2 is true and with code 3 false.
	/// </summary>
	private bool checkMyClass(int xxx, int levelclass)
	{
		int num = 1;
		int cClass = myPlayerStruct._pObject.cClass;
		int num2 = -1;
		if (cClass == 0 || cClass == 1 || cClass == 2)
		{
			num2 = 0;
		}
		else if (cClass == 16 || cClass == 17 || cClass == 18)
		{
			num2 = 1;
		}
		else if (cClass == 32 || cClass == 33 || cClass == 34)
		{
			num2 = 2;
		}
		else if (cClass == 48 || cClass == 49 || cClass == 50)
		{
			num2 = 3;
		}
		else if (cClass == 64 || cClass == 65 || cClass == 66)
		{
			num2 = 4;
		}
		else if (cClass == 80 || cClass == 81 || cClass == 82)
		{
			num2 = 5;
		}
		else if (cClass == 96 || cClass == 97 || cClass == 98)
		{
			num2 = 6;
		}
		switch (cClass)
		{
			case 0:
				num = 1;
				break;
			case 1:
				num = 2;
				break;
			case 2:
				num = 3;
				break;
			case 16:
				num = 1;
				break;
			case 17:
				num = 2;
				break;
			case 18:
				num = 3;
				break;
			case 32:
				num = 1;
				break;
			case 33:
				num = 2;
				break;
			case 34:
				num = 3;
				break;
			case 48:
				num = 1;
				break;
			case 49:
				num = 3;
				break;
			case 50:
				num = 3;
				break;
			case 64:
				num = 1;
				break;
			case 65:
				num = 3;
				break;
			case 66:
				num = 3;
				break;
			case 80:
				num = 1;
				break;
			case 81:
				num = 2;
				break;
			case 82:
				num = 3;
				break;
			case 96:
				num = 1;
				break;
			case 97:
				num = 3;
				break;
			case 98:
				num = 3;
				break;
		}
		return xxx == num2 && num >= levelclass;
	}

	/// <summary>
	/// True when the player's level is below lvlv, which makes the level-requirement row appear.
	/// </summary>
	private bool checkLv(int stt, int lvlv)
	{
		return myPlayerStruct._pObject.level < lvlv;
	}

	/// <summary>
	/// Creates a width×height texture filled with one colour; Apply uploads the pixels so a GUI
	/// style can draw it. A 600×1 texture holds 600 pixels, which the style draws across each
	/// label's rect.
	/// </summary>
	private Texture2D MakeTex(int width, int height, Color col)
	{
		Color[] array = new Color[width * height];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = col;
		}
		Texture2D texture2D = new Texture2D(width, height);
		texture2D.SetPixels(array);
		texture2D.Apply();
		return texture2D;
	}

	/// <summary>
	/// Draws str in row stt at (xadd, yadd + chieucaoy*stt), 300×20, in a colour parsed from a hex
	/// string; stt 4 with yadd 0 draws at y 72. With isbackground false there is no background;
	/// otherwise a non-zero fullthan picks myTextBgdothan and zero picks myTextBg.
	/// </summary>
	private void addLabel(string mausac, string str, bool isbackground = false, int fullthan = 0)
	{
		this.dColor = this.HexToRGB(mausac);
		this.centerStyle.normal.textColor = this.dColor;
		if (!isbackground)
		{
			this.centerStyle.normal.background = null;
		}
		else if (fullthan != 0)
		{
			this.centerStyle.normal.background = this.myTextBgdothan;
		}
		else
		{
			this.centerStyle.normal.background = this.myTextBg;
		}
		GUI.Label(new Rect((float)this.xadd, (float)(this.yadd + this.chieucaoy * this.stt), 300f, 20f), str, this.centerStyle);
		// Cleared after each row so the next label or button does not inherit the background.
		this.centerStyle.normal.background = null;
	}
}
