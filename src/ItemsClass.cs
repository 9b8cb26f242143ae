/*
 * Loads the item catalogue from XML text assets into static per-group tables, then turns server
 * item strings into item records that are placed in the bag, warehouse and shop grids. Start
 * allocates the 16 groups of 256 catalogue entries and parses slot 5 of Config.ductextasset.
 * loadNewItems then overlays slot 18, sets World.isloadnv, and chains set-item, mix and tooltip
 * loading; every lookup by gr and id depends on this having run. Three parsers split
 * space-separated sections and comma field lists into arrayMyItems values, reading hands and slot
 * from the catalogue. Placement is a first-fit scan over grids eight cells wide, and pickup,
 * purchase and move requests go out through Config.dProtocols.
 */
using System.Xml;
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The tables below are static and shared by every instance, while myDrop and isok belong to the
/// instance that Start registers as Config.velvevelItemClass.
/// </summary>
public class ItemsClass : World
{
	/// <summary>
	/// One-shot guard for copyxyz; once it is true, later calls return at once.
	/// </summary>
	private bool isok;
	/// <summary>
	/// Item records indexed by their pos value. The code here uses slots below 20 in
	/// changePosItems, 20 to 83 in the bag scan of checkPos, and 250 to 377 in buildItemsWarehouse.
	/// </summary>
	public static ItemsClass.arrayMyItems[] myArrayItem = new ItemsClass.arrayMyItems[1000];
	/// <summary>
	/// Shop records indexed by shop grid cell; getPositionitemSlot hands out cells 0 to 111, and
	/// buildTestItemsInventoryshop resets the active flag of all 200 entries.
	/// </summary>
	public static ItemsClass.arrayMyItems[] myShopInGame = new ItemsClass.arrayMyItems[200];
	/// <summary>
	/// Dropped items indexed by the id that NhatItemsNay receives; that method checks indices
	/// against this array's length before use.
	/// </summary>
	public ItemsClass.itemDrop[] myDrop = new ItemsClass.itemDrop[1000];
	/// <summary>
	/// Set definitions indexed by the set id from loadSetItems, so ids must lie in 0 to 199.
	/// </summary>
	public static ItemsClass.setopItems[] _setitems = new ItemsClass.setopItems[200];
	/// <summary>
	/// Catalogue with 16 groups; each itGr array stays null until Start allocates it, so any lookup
	/// before Start throws.
	/// </summary>
	public static ItemsClass.totalItem[] itemAr = new ItemsClass.totalItem[16];
	/// <summary>
	/// Tooltip strings indexed by the id attribute read in loadxmltoptipitems.
	/// </summary>
	public static string[] txtgiacuong = new string[200];

	/// <summary>
	/// Expects six hex digits after an optional "0x" or '#' prefix. Alpha is forced to byte 255 of
	/// 255. Example: "#0077CC" gives (0,119,204,255).
	/// </summary>
	public Color32 Parse(string hexstring)
	{
		hexstring = hexstring.Replace("0x", string.Empty);
		hexstring = hexstring.Replace("#", string.Empty);
		// Substring needs at least six hex digits once the prefixes are removed, otherwise it
		// throws; characters after the sixth are ignored.
		byte r = Byte.Parse(hexstring.Substring(0, 2), NumberStyles.HexNumber);
		byte g = Byte.Parse(hexstring.Substring(2, 2), NumberStyles.HexNumber);
		byte b = Byte.Parse(hexstring.Substring(4, 2), NumberStyles.HexNumber);
		Color32 color = new Color32(r, g, b, 0xFF);
		return color;
	}

	/// <summary>
	/// The catalogue entry is a struct, so the caller receives a copy, and writes to it do not
	/// reach itemAr.
	/// </summary>
	public ItemsClass.objectItemRe getItem(int gr, int id)
	{
		return itemAr[gr].itGr[id];
	}

	/// <summary>
	/// The body runs when the enumerator is first advanced: it calls the two inherited initialisers
	/// and ends on that same step without waiting on anything.
	/// </summary>
	public IEnumerator Init()
	{
		InitGlobal();
		InitWorld();
		yield break;
	}

	/// <summary>
	/// Order matters here: the group arrays must be allocated before the XML rows are written into
	/// them, and loadNewItems at the end depends on the same arrays and continues the loading
	/// chain.
	/// </summary>
	private void Start()
	{
		Config.velvevelItemClass = this;
		// Config.colorExp is the parsed colour with alpha lowered to 1 of 255; loadNewItems sets
		// the same value again.
		Config.colorExp = Parse("#0077CC");
		Config.colorExp.a = 0x01;
		// Allocates 256 entries for each of the 16 groups, so every id in the XML must be in 0 to
		// 255 and every group in 0 to 15.
		for (int i = 0; i < 0x10; i++)
		{
			itemAr[i].itGr = new ItemsClass.objectItemRe[0x100];
		}
		XmlDocument xmlDocument = new XmlDocument();
		// The catalogue text is read from slot 5 of Config.ductextasset; LoadXml throws if the
		// text is not well-formed XML.
		xmlDocument.LoadXml(Config.ductextasset[5]);
		char[] separator = new char[]
		{
			';'
		};
		char[] separator2 = new char[]
		{
			' '
		};
		// Loaded once for the whole catalogue, independent of any row.
		Config.wingswordrf = Util.Storage.LoadPrefab("items/Sword36wing");
		for (int j = 0; j < xmlDocument.DocumentElement.ChildNodes.Count; j++)
		{
			// Rows with an empty id are skipped. A row without an id attribute throws, because the
			// indexer returns null before .Value is read.
			if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["id"].Value != string.Empty)
			{
				// id and group are required. A value outside the ranges allocated above throws
				// IndexOutOfRangeException and aborts the rest of Start, including loadNewItems.
				int id = int.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["id"].Value);
				int gr = int.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["group"].Value);
				// name and file are required attributes for each row that has an id.
				itemAr[gr].itGr[id].name = xmlDocument.DocumentElement.ChildNodes[j].Attributes["name"].Value;
				itemAr[gr].itGr[id].file = xmlDocument.DocumentElement.ChildNodes[j].Attributes["file"].Value;
				// The right and left prefabs are loaded eagerly here, while the main prefab named
				// by file is loaded lazily by loadFileChecker.
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["rfile"] != null)
				{
					string path = xmlDocument.DocumentElement.ChildNodes[j].Attributes["rfile"].Value;
					itemAr[gr].itGr[id].rgo = Util.Storage.LoadPrefab(path);
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["lfile"] != null)
				{
					string path2 = xmlDocument.DocumentElement.ChildNodes[j].Attributes["lfile"].Value;
					itemAr[gr].itGr[id].lgo = Util.Storage.LoadPrefab(path2);
				}
				// An isload of 0 marks the prefab as not yet loaded, so the first loadFileChecker
				// call for this entry loads it.
				if (itemAr[gr].itGr[id].file != string.Empty)
				{
					itemAr[gr].itGr[id].isload = 0;
				}
				// ncl holds up to three hex colours separated by ';' and sets newcolor, newcolor1
				// and newcolor2.
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["ncl"] != null)
				{
					string[] array = xmlDocument.DocumentElement.ChildNodes[j].Attributes["ncl"].Value.Split(separator);
					// With one colour the given value goes to newcolor1 and newcolor2, and
					// newcolor becomes white. Example: "#FF0000" gives newcolor (255,255,255,255)
					// and newcolor1 = newcolor2 = (255,0,0,255).
					if (array.Length == 1)
					{
						itemAr[gr].itGr[id].newcolor = this.Parse(array[0]);
						itemAr[gr].itGr[id].newcolor1 = itemAr[gr].itGr[id].newcolor;
						itemAr[gr].itGr[id].newcolor2 = itemAr[gr].itGr[id].newcolor;
						itemAr[gr].itGr[id].newcolor = Color.white;
					}
					else if (array.Length == 2)
					{
						// With two colours, the second is also used for newcolor2. Example:
						// "#112233;#445566" gives newcolor2 equal to newcolor1 = (68,85,102,255).
						itemAr[gr].itGr[id].newcolor = this.Parse(array[0]);
						itemAr[gr].itGr[id].newcolor1 = this.Parse(array[1]);
						itemAr[gr].itGr[id].newcolor2 = itemAr[gr].itGr[id].newcolor1;
					}
					else if (array.Length == 3)
					{
						itemAr[gr].itGr[id].newcolor = this.Parse(array[0]);
						itemAr[gr].itGr[id].newcolor1 = this.Parse(array[1]);
						itemAr[gr].itGr[id].newcolor2 = this.Parse(array[2]);
					}
					else if (gr < 12)
					{
						// Split returns at least one piece, so this branch handles four or more
						// pieces. These fall back to the same group-based defaults used when ncl
						// is absent.
						itemAr[gr].itGr[id].newcolor = new Color(1f, 1f, 1f);
						itemAr[gr].itGr[id].newcolor1 = new Color(1f, 1f, 1f);
						itemAr[gr].itGr[id].newcolor2 = new Color(1f, 1f, 1f);
					}
					else
					{
						itemAr[gr].itGr[id].newcolor = new Color(1f, 1f, 0f);
						itemAr[gr].itGr[id].newcolor1 = new Color(1f, 1f, 0f);
						itemAr[gr].itGr[id].newcolor2 = new Color(1f, 1f, 0f);
					}
				}
				else if (gr < 12)
				{
					// Without ncl, groups below 12 get white and groups 12 and up get yellow;
					// Color converts to Color32 as (255,255,0,255).
					itemAr[gr].itGr[id].newcolor = new Color(1f, 1f, 1f);
					itemAr[gr].itGr[id].newcolor1 = new Color(1f, 1f, 1f);
					itemAr[gr].itGr[id].newcolor2 = new Color(1f, 1f, 1f);
				}
				else
				{
					itemAr[gr].itGr[id].newcolor = new Color(1f, 1f, 0f);
					itemAr[gr].itGr[id].newcolor1 = new Color(1f, 1f, 0f);
					itemAr[gr].itGr[id].newcolor2 = new Color(1f, 1f, 0f);
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["color"] != null)
				{
					// The colour name is kept as raw text, with "white" as the default when the
					// attribute is missing.
					itemAr[gr].itGr[id].color = xmlDocument.DocumentElement.ChildNodes[j].Attributes["color"].Value;
				}
				else
				{
					itemAr[gr].itGr[id].color = "white";
				}
				// Unlike most attributes, slot, nw, model, pack and type are not reset when
				// absent, so a row parsed later for the same gr and id keeps the earlier values.
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["slot"] != null)
				{
					itemAr[gr].itGr[id].slot = int.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["slot"].Value);
				}
				// dorong depends only on whether a dotim attribute is present; its value is never
				// read.
				itemAr[gr].itGr[id].dorong = 0;
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["dotim"] != null)
				{
					itemAr[gr].itGr[id].dorong = 1;
				}
				itemAr[gr].itGr[id].jewelAuto = 0;
				// apick is parsed as an integer into jewelAuto, which defaults to 0.
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["apick"] != null)
				{
					itemAr[gr].itGr[id].jewelAuto = int.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["apick"].Value);
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["nw"] != null)
				{
					itemAr[gr].itGr[id].nw = int.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["nw"].Value);
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["skill"] != null)
				{
					// skill and effalone default to -1 when the attribute is missing.
					itemAr[gr].itGr[id].skill = int.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["skill"].Value);
				}
				else
				{
					itemAr[gr].itGr[id].skill = -1;
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["effalone"] != null)
				{
					itemAr[gr].itGr[id].effalone = int.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["effalone"].Value);
				}
				else
				{
					itemAr[gr].itGr[id].effalone = -1;
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["scale"] != null)
				{
					// Scale is stored multiplied by 100 and defaults to 100. Example: scale="1.5"
					// stores 150. float.Parse uses the current culture's decimal separator.
					itemAr[gr].itGr[id].scale = 100f * float.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["scale"].Value);
				}
				else
				{
					itemAr[gr].itGr[id].scale = 100f;
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["scaleUI"] != null)
				{
					// scaleUI is stored as written, with 0 when absent.
					itemAr[gr].itGr[id].scaleUI = float.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["scaleUI"].Value);
				}
				else
				{
					itemAr[gr].itGr[id].scaleUI = 0f;
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["model"] != null)
				{
					itemAr[gr].itGr[id].model = int.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["model"].Value);
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["pack"] != null)
				{
					itemAr[gr].itGr[id].pack = int.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["pack"].Value);
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["type"] != null)
				{
					itemAr[gr].itGr[id].type = int.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["type"].Value);
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["fixpos"] != null)
				{
					// fixpos and rekiem stay raw strings and default to empty.
					itemAr[gr].itGr[id].fixpos = xmlDocument.DocumentElement.ChildNodes[j].Attributes["fixpos"].Value;
				}
				else
				{
					itemAr[gr].itGr[id].fixpos = string.Empty;
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["rekiem"] != null)
				{
					itemAr[gr].itGr[id].rekiem = xmlDocument.DocumentElement.ChildNodes[j].Attributes["rekiem"].Value;
				}
				else
				{
					itemAr[gr].itGr[id].rekiem = string.Empty;
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["ydown"] != null)
				{
					// ydown and xdown are offsets read as floats, with 0 when absent.
					itemAr[gr].itGr[id].ydown = float.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["ydown"].Value);
				}
				else
				{
					itemAr[gr].itGr[id].ydown = 0f;
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["needshader"] != null)
				{
					// needshader defaults to 0.
					itemAr[gr].itGr[id].needshader = int.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["needshader"].Value);
				}
				else
				{
					itemAr[gr].itGr[id].needshader = 0;
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["xdown"] != null)
				{
					itemAr[gr].itGr[id].xdown = float.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["xdown"].Value);
				}
				else
				{
					itemAr[gr].itGr[id].xdown = 0f;
				}
				// The effect is reset before parsing, so a row without effnew ends with active
				// false and id -1 even if an earlier row for the same entry set it.
				itemAr[gr].itGr[id].itemeff = default(ItemsClass.effnew);
				itemAr[gr].itGr[id].itemeff.active = false;
				itemAr[gr].itGr[id].itemeff.id = -1;
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["effnew"] != null)
				{
					string[] array;
					string[] array2 = array = xmlDocument.DocumentElement.ChildNodes[j].Attributes["effnew"].Value.Split(new char[]
					{
						';'
					});
					if (array != null)
					{
						// Any effnew attribute turns the effect on, even an empty one. An empty
						// value then makes the id parse throw.
						itemAr[gr].itGr[id].itemeff.active = true;
						if (array2.Length > 0)
						{
							itemAr[gr].itGr[id].itemeff.id = int.Parse(array2[0]);
						}
						if (array2.Length > 1)
						{
							// The second field must be an integer and is divided by 100. Example:
							// "12;250;move" gives id 12, khoangcach 2.5 and showwhenmove true.
							itemAr[gr].itGr[id].itemeff.khoangcach = (float)int.Parse(array2[1]) / 100f;
						}
						if (array2.Length > 2 && array2[2] == "move")
						{
							itemAr[gr].itGr[id].itemeff.showwhenmove = true;
						}
					}
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["nem"] != null)
				{
					// nem and tron stay strings and default to "0".
					itemAr[gr].itGr[id].nem = xmlDocument.DocumentElement.ChildNodes[j].Attributes["nem"].Value;
				}
				else
				{
					itemAr[gr].itGr[id].nem = "0";
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["rotateUI"] != null)
				{
					string[] array3 = xmlDocument.DocumentElement.ChildNodes[j].Attributes["rotateUI"].Value.Split(new char[]
					{
						';'
					});
					itemAr[gr].itGr[id].rotateUIEnable = true;
					// rotateUI needs at least three integer fields separated by ';'. Example:
					// "0;90;0" gives (0,90,0), and fewer fields throw.
					itemAr[gr].itGr[id].rotateUI = new Vector3((float)int.Parse(array3[0]), (float)int.Parse(array3[1]), (float)int.Parse(array3[2]));
				}
				else
				{
					itemAr[gr].itGr[id].rotateUIEnable = false;
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["materialAdd"] != null)
				{
					// materialAdd defaults to 0.
					itemAr[gr].itGr[id].materialAdd = int.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["materialAdd"].Value);
				}
				else
				{
					itemAr[gr].itGr[id].materialAdd = 0;
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["tron"] != null)
				{
					itemAr[gr].itGr[id].tron = xmlDocument.DocumentElement.ChildNodes[j].Attributes["tron"].Value;
				}
				else
				{
					itemAr[gr].itGr[id].tron = "0";
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["hands"] != null)
				{
					// hands defaults to 1; the record parsers copy it into each item's hand field.
					itemAr[gr].itGr[id].hands = int.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["hands"].Value);
				}
				else
				{
					itemAr[gr].itGr[id].hands = 1;
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["x"] != null)
				{
					// x and y are the item's footprint in grid cells, used by the fit checks
					// further down. When x is present, y must be too, and the default footprint is
					// 1 by 1.
					itemAr[gr].itGr[id].x = int.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["x"].Value);
					itemAr[gr].itGr[id].y = int.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["y"].Value);
				}
				else
				{
					itemAr[gr].itGr[id].x = 1;
					itemAr[gr].itGr[id].y = 1;
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["shcustom"] != null)
				{
					string[] array4 = xmlDocument.DocumentElement.ChildNodes[j].Attributes["shcustom"].Value.Split(new char[]
					{
						';'
					});
					// The array is sized by the number of ';' pieces but filled compactly through
					// num. Pieces that are empty or have no comma leave default entries at the
					// end. Example: "matA,2;;matB,1" gives length 3, with [0]=(matA,2),
					// [1]=(matB,1) and [2] left default.
					itemAr[gr].itGr[id].cshader = new ItemsClass.shadercustom[array4.Length];
					int num = 0;
					for (int k = 0; k < array4.Length; k++)
					{
						if (array4[k] != string.Empty)
						{
							string[] array5 = array4[k].Split(new char[]
							{
								','
							});
							if (array5.Length > 1)
							{
								// Each piece is "material,typeNumber": field 0 is the material
								// name and field 1 an integer.
								itemAr[gr].itGr[id].cshader[num].loaishader = int.Parse(array5[1]);
								itemAr[gr].itGr[id].cshader[num].tenmaterial = array5[0];
								num++;
							}
						}
					}
				}
				else
				{
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["scrollshader"] != null)
				{
					string[] array6 = xmlDocument.DocumentElement.ChildNodes[j].Attributes["scrollshader"].Value.Split(new char[]
					{
						';'
					});
					// Filled compactly like cshader, but only pieces with exactly five comma
					// fields count: material name, then xx, yy, xx1 and yy1 as floats.
					itemAr[gr].itGr[id].scrollShader = new ItemsClass.scrollShaderCustom[array6.Length];
					int num2 = 0;
					for (int l = 0; l < array6.Length; l++)
					{
						if (array6[l] != string.Empty)
						{
							string[] array7 = array6[l].Split(new char[]
							{
								','
							});
							if (array7.Length == 5)
							{
								itemAr[gr].itGr[id].scrollShader[num2].xx = float.Parse(array7[1]);
								itemAr[gr].itGr[id].scrollShader[num2].tenmaterial = array7[0];
								itemAr[gr].itGr[id].scrollShader[num2].yy = float.Parse(array7[2]);
								itemAr[gr].itGr[id].scrollShader[num2].xx1 = float.Parse(array7[3]);
								itemAr[gr].itGr[id].scrollShader[num2].yy1 = float.Parse(array7[4]);
								num2++;
							}
						}
					}
				}
				else
				{
				}
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["E4B"] != null)
				{
					// coe4b = 1 marks that an E4B list exists, and the raw text is kept in e4bstr.
					itemAr[gr].itGr[id].coe4b = 1;
					itemAr[gr].itGr[id].e4bstr = xmlDocument.DocumentElement.ChildNodes[j].Attributes["E4B"].Value;
					string[] array8 = itemAr[gr].itGr[id].e4bstr.Split(new char[]
					{
						';'
					});
					// Unlike cshader, entries here keep the index of their ';' piece, so skipped
					// pieces leave default entries in place.
					itemAr[gr].itGr[id].e4b = new ItemsClass.eff4b[array8.Length];
					for (int m = 0; m < array8.Length; m++)
					{
						if (array8[m] != string.Empty)
						{
							string[] array9 = array8[m].Split(new char[]
							{
								','
							});
							if (array9.Length > 1)
							{
								// Each piece needs at least "id,name"; with exactly two fields
								// zpos is 0.
								itemAr[gr].itGr[id].e4b[m].id = int.Parse(array9[0]);
								itemAr[gr].itGr[id].e4b[m].e4bstr = array9[1];
								if (array9.Length == 3)
								{
									// A third field shorter than 10 characters is a single z
									// value. A longer one is split on '|' into a position and an
									// optional rotation. Example: "3,glow,0|1.2|0|0|90|0" gives
									// position (0,1.2,0) and rotation (0,90,0), while "3,glow,0.5"
									// gives zpos 0.5.
									if (array9[2].Length < 10)
									{
										itemAr[gr].itGr[id].e4b[m].zpos = float.Parse(array9[2]);
									}
									else
									{
										string[] array10 = array9[2].Split(new char[]
										{
											'|'
										});
										if (array10.Length > 2)
										{
											itemAr[gr].itGr[id].e4b[m]._postion = new Vector3(float.Parse(array10[0]), float.Parse(array10[1]), float.Parse(array10[2]));
										}
										if (array10.Length > 5)
										{
											itemAr[gr].itGr[id].e4b[m]._rotate = new Vector3(float.Parse(array10[3]), float.Parse(array10[4]), float.Parse(array10[5]));
										}
									}
								}
								else
								{
									itemAr[gr].itGr[id].e4b[m].zpos = 0f;
								}
							}
						}
					}
				}
				else
				{
					itemAr[gr].itGr[id].coe4b = 0;
					itemAr[gr].itGr[id].e4bstr = string.Empty;
				}
				// idmsg defaults to -1 when the attribute is missing.
				itemAr[gr].itGr[id].idmsg = -1;
				if (xmlDocument.DocumentElement.ChildNodes[j].Attributes["idmsg"] != null)
				{
					itemAr[gr].itGr[id].idmsg = int.Parse(xmlDocument.DocumentElement.ChildNodes[j].Attributes["idmsg"].Value);
				}
			}
		}
		// Runs only after every row of the first table has been parsed, so the second table
		// overrides entries that share a gr and id.
		this.loadNewItems();
	}

	/// <summary>
	/// isload works as a latch: an entry is loaded only when isload is neither 1 nor 2. Start sets
	/// it to 0 for entries that have a file.
	/// </summary>
	public static void loadFileChecker(int _gr, int _id)
	{
		if (ItemsClass.itemAr[_gr].itGr[_id].isload == 2)
		{
			return;
		}
		if (ItemsClass.itemAr[_gr].itGr[_id].isload == 1)
		{
			return;
		}
		// The flag is set before the load, so a failing LoadPrefab is not retried on later calls.
		ItemsClass.itemAr[_gr].itGr[_id].isload = 1;
		if (ItemsClass.itemAr[_gr].itGr[_id].file != string.Empty)
		{
			ItemsClass.itemAr[_gr].itGr[_id].go = Util.Storage.LoadPrefab(ItemsClass.itemAr[_gr].itGr[_id].file);
		}
	}

	/// <summary>
	/// Parses slot 18 of Config.ductextasset with the same attribute rules as Start, except that
	/// dorong is neither reset nor read. It then finishes the loading chain.
	/// </summary>
	private void loadNewItems()
	{
		Config.colorExp = Parse("#0077CC");
		Config.colorExp.a = 0x01;
		XmlDocument xmlDocument = new XmlDocument();
		// An empty slot 18 skips the overlay, but the flag and the chained loaders below still
		// run.
		if (Config.ductextasset[18] != string.Empty)
		{
			xmlDocument.LoadXml(Config.ductextasset[18]);
			char[] separator = new char[]
			{
				';'
			};
			char[] separator2 = new char[]
			{
				' '
			};
			for (int i = 0; i < xmlDocument.DocumentElement.ChildNodes.Count; i++)
			{
				// Same per-row rules as Start: empty ids are skipped, and gr and id must be in
				// range or the method throws before the chain below.
				if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["id"].Value != string.Empty)
				{
					int id = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["id"].Value);
					int gr = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["group"].Value);
					itemAr[gr].itGr[id].name = xmlDocument.DocumentElement.ChildNodes[i].Attributes["name"].Value;
					itemAr[gr].itGr[id].file = xmlDocument.DocumentElement.ChildNodes[i].Attributes["file"].Value;
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["rfile"] != null)
					{
						string path = xmlDocument.DocumentElement.ChildNodes[i].Attributes["rfile"].Value;
						itemAr[gr].itGr[id].rgo = Util.Storage.LoadPrefab(path);
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["lfile"] != null)
					{
						string path2 = xmlDocument.DocumentElement.ChildNodes[i].Attributes["lfile"].Value;
						itemAr[gr].itGr[id].lgo = Util.Storage.LoadPrefab(path2);
					}
					if (itemAr[gr].itGr[id].file != string.Empty)
					{
						itemAr[gr].itGr[id].isload = 0;
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["ncl"] != null)
					{
						string[] array = xmlDocument.DocumentElement.ChildNodes[i].Attributes["ncl"].Value.Split(separator);
						if (array.Length == 1)
						{
							itemAr[gr].itGr[id].newcolor = this.Parse(array[0]);
							itemAr[gr].itGr[id].newcolor1 = itemAr[gr].itGr[id].newcolor;
							itemAr[gr].itGr[id].newcolor2 = itemAr[gr].itGr[id].newcolor;
							itemAr[gr].itGr[id].newcolor = Color.white;
						}
						else if (array.Length == 2)
						{
							itemAr[gr].itGr[id].newcolor = this.Parse(array[0]);
							itemAr[gr].itGr[id].newcolor1 = this.Parse(array[1]);
							itemAr[gr].itGr[id].newcolor2 = itemAr[gr].itGr[id].newcolor1;
						}
						else if (array.Length == 3)
						{
							itemAr[gr].itGr[id].newcolor = this.Parse(array[0]);
							itemAr[gr].itGr[id].newcolor1 = this.Parse(array[1]);
							itemAr[gr].itGr[id].newcolor2 = this.Parse(array[2]);
						}
						else if (gr < 12)
						{
							itemAr[gr].itGr[id].newcolor = new Color(1f, 1f, 1f);
							itemAr[gr].itGr[id].newcolor1 = new Color(1f, 1f, 1f);
							itemAr[gr].itGr[id].newcolor2 = new Color(1f, 1f, 1f);
						}
						else
						{
							itemAr[gr].itGr[id].newcolor = new Color(1f, 1f, 0f);
							itemAr[gr].itGr[id].newcolor1 = new Color(1f, 1f, 0f);
							itemAr[gr].itGr[id].newcolor2 = new Color(1f, 1f, 0f);
						}
					}
					else if (gr < 12)
					{
						itemAr[gr].itGr[id].newcolor = new Color(1f, 1f, 1f);
						itemAr[gr].itGr[id].newcolor1 = new Color(1f, 1f, 1f);
						itemAr[gr].itGr[id].newcolor2 = new Color(1f, 1f, 1f);
					}
					else
					{
						itemAr[gr].itGr[id].newcolor = new Color(1f, 1f, 0f);
						itemAr[gr].itGr[id].newcolor1 = new Color(1f, 1f, 0f);
						itemAr[gr].itGr[id].newcolor2 = new Color(1f, 1f, 0f);
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["color"] != null)
					{
						itemAr[gr].itGr[id].color = xmlDocument.DocumentElement.ChildNodes[i].Attributes["color"].Value;
					}
					else
					{
						itemAr[gr].itGr[id].color = "white";
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["slot"] != null)
					{
						itemAr[gr].itGr[id].slot = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["slot"].Value);
					}
					itemAr[gr].itGr[id].jewelAuto = 0;
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["apick"] != null)
					{
						itemAr[gr].itGr[id].jewelAuto = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["apick"].Value);
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["nw"] != null)
					{
						itemAr[gr].itGr[id].nw = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["nw"].Value);
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["skill"] != null)
					{
						itemAr[gr].itGr[id].skill = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["skill"].Value);
					}
					else
					{
						itemAr[gr].itGr[id].skill = -1;
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["effalone"] != null)
					{
						itemAr[gr].itGr[id].effalone = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["effalone"].Value);
					}
					else
					{
						itemAr[gr].itGr[id].effalone = -1;
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["scale"] != null)
					{
						itemAr[gr].itGr[id].scale = 100f * float.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["scale"].Value);
					}
					else
					{
						itemAr[gr].itGr[id].scale = 100f;
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["scaleUI"] != null)
					{
						itemAr[gr].itGr[id].scaleUI = float.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["scaleUI"].Value);
					}
					else
					{
						itemAr[gr].itGr[id].scaleUI = 0f;
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["model"] != null)
					{
						itemAr[gr].itGr[id].model = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["model"].Value);
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["pack"] != null)
					{
						itemAr[gr].itGr[id].pack = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["pack"].Value);
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["type"] != null)
					{
						itemAr[gr].itGr[id].type = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["type"].Value);
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["fixpos"] != null)
					{
						itemAr[gr].itGr[id].fixpos = xmlDocument.DocumentElement.ChildNodes[i].Attributes["fixpos"].Value;
					}
					else
					{
						itemAr[gr].itGr[id].fixpos = string.Empty;
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["rekiem"] != null)
					{
						itemAr[gr].itGr[id].rekiem = xmlDocument.DocumentElement.ChildNodes[i].Attributes["rekiem"].Value;
					}
					else
					{
						itemAr[gr].itGr[id].rekiem = string.Empty;
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["ydown"] != null)
					{
						itemAr[gr].itGr[id].ydown = float.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["ydown"].Value);
					}
					else
					{
						itemAr[gr].itGr[id].ydown = 0f;
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["needshader"] != null)
					{
						itemAr[gr].itGr[id].needshader = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["needshader"].Value);
					}
					else
					{
						itemAr[gr].itGr[id].needshader = 0;
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["xdown"] != null)
					{
						itemAr[gr].itGr[id].xdown = float.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["xdown"].Value);
					}
					else
					{
						itemAr[gr].itGr[id].xdown = 0f;
					}
					itemAr[gr].itGr[id].itemeff = default(ItemsClass.effnew);
					itemAr[gr].itGr[id].itemeff.id = -1;
					itemAr[gr].itGr[id].itemeff.active = false;
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["effnew"] != null)
					{
						string[] array;
						string[] array2 = array = xmlDocument.DocumentElement.ChildNodes[i].Attributes["effnew"].Value.Split(new char[]
						{
							';'
						});
						if (array != null)
						{
							itemAr[gr].itGr[id].itemeff.active = true;
							if (array2.Length > 0)
							{
								itemAr[gr].itGr[id].itemeff.id = int.Parse(array2[0]);
							}
							if (array2.Length > 1)
							{
								itemAr[gr].itGr[id].itemeff.khoangcach = (float)int.Parse(array2[1]) / 100f;
							}
							if (array2.Length > 2 && array2[2] == "move")
							{
								itemAr[gr].itGr[id].itemeff.showwhenmove = true;
							}
						}
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["nem"] != null)
					{
						itemAr[gr].itGr[id].nem = xmlDocument.DocumentElement.ChildNodes[i].Attributes["nem"].Value;
					}
					else
					{
						itemAr[gr].itGr[id].nem = "0";
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["rotateUI"] != null)
					{
						string[] array3 = xmlDocument.DocumentElement.ChildNodes[i].Attributes["rotateUI"].Value.Split(new char[]
						{
							';'
						});
						itemAr[gr].itGr[id].rotateUIEnable = true;
						itemAr[gr].itGr[id].rotateUI = new Vector3((float)int.Parse(array3[0]), (float)int.Parse(array3[1]), (float)int.Parse(array3[2]));
					}
					else
					{
						itemAr[gr].itGr[id].rotateUIEnable = false;
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["materialAdd"] != null)
					{
						itemAr[gr].itGr[id].materialAdd = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["materialAdd"].Value);
					}
					else
					{
						itemAr[gr].itGr[id].materialAdd = 0;
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["tron"] != null)
					{
						itemAr[gr].itGr[id].tron = xmlDocument.DocumentElement.ChildNodes[i].Attributes["tron"].Value;
					}
					else
					{
						itemAr[gr].itGr[id].tron = "0";
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["hands"] != null)
					{
						itemAr[gr].itGr[id].hands = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["hands"].Value);
					}
					else
					{
						itemAr[gr].itGr[id].hands = 1;
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["x"] != null)
					{
						itemAr[gr].itGr[id].x = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["x"].Value);
						itemAr[gr].itGr[id].y = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["y"].Value);
					}
					else
					{
						itemAr[gr].itGr[id].x = 1;
						itemAr[gr].itGr[id].y = 1;
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["shcustom"] != null)
					{
						string[] array4 = xmlDocument.DocumentElement.ChildNodes[i].Attributes["shcustom"].Value.Split(new char[]
						{
							';'
						});
						itemAr[gr].itGr[id].cshader = new ItemsClass.shadercustom[array4.Length];
						int num = 0;
						for (int j = 0; j < array4.Length; j++)
						{
							if (array4[j] != string.Empty)
							{
								string[] array5 = array4[j].Split(new char[]
								{
									','
								});
								if (array5.Length > 1)
								{
									itemAr[gr].itGr[id].cshader[num].loaishader = int.Parse(array5[1]);
									itemAr[gr].itGr[id].cshader[num].tenmaterial = array5[0];
									num++;
								}
							}
						}
					}
					else
					{
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["scrollshader"] != null)
					{
						string[] array6 = xmlDocument.DocumentElement.ChildNodes[i].Attributes["scrollshader"].Value.Split(new char[]
						{
							';'
						});
						itemAr[gr].itGr[id].scrollShader = new ItemsClass.scrollShaderCustom[array6.Length];
						int num2 = 0;
						for (int k = 0; k < array6.Length; k++)
						{
							if (array6[k] != string.Empty)
							{
								string[] array7 = array6[k].Split(new char[]
								{
									','
								});
								if (array7.Length == 5)
								{
									itemAr[gr].itGr[id].scrollShader[num2].xx = float.Parse(array7[1]);
									itemAr[gr].itGr[id].scrollShader[num2].tenmaterial = array7[0];
									itemAr[gr].itGr[id].scrollShader[num2].yy = float.Parse(array7[2]);
									itemAr[gr].itGr[id].scrollShader[num2].xx1 = float.Parse(array7[3]);
									itemAr[gr].itGr[id].scrollShader[num2].yy1 = float.Parse(array7[4]);
									num2++;
								}
							}
						}
					}
					else
					{
					}
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["E4B"] != null)
					{
						itemAr[gr].itGr[id].coe4b = 1;
						itemAr[gr].itGr[id].e4bstr = xmlDocument.DocumentElement.ChildNodes[i].Attributes["E4B"].Value;
						string[] array8 = itemAr[gr].itGr[id].e4bstr.Split(new char[]
						{
							';'
						});
						itemAr[gr].itGr[id].e4b = new ItemsClass.eff4b[array8.Length];
						for (int l = 0; l < array8.Length; l++)
						{
							if (array8[l] != string.Empty)
							{
								string[] array9 = array8[l].Split(new char[]
								{
									','
								});
								if (array9.Length > 1)
								{
									itemAr[gr].itGr[id].e4b[l].id = int.Parse(array9[0]);
									itemAr[gr].itGr[id].e4b[l].e4bstr = array9[1];
									if (array9.Length == 3)
									{
										if (array9[2].Length < 10)
										{
											itemAr[gr].itGr[id].e4b[l].zpos = float.Parse(array9[2]);
										}
										else
										{
											string[] array10 = array9[2].Split(new char[]
											{
												'|'
											});
											if (array10.Length > 2)
											{
												itemAr[gr].itGr[id].e4b[l]._postion = new Vector3(float.Parse(array10[0]), float.Parse(array10[1]), float.Parse(array10[2]));
											}
											if (array10.Length > 5)
											{
												itemAr[gr].itGr[id].e4b[l]._rotate = new Vector3(float.Parse(array10[3]), float.Parse(array10[4]), float.Parse(array10[5]));
											}
										}
									}
									else
									{
										itemAr[gr].itGr[id].e4b[l].zpos = 0f;
									}
								}
							}
						}
					}
					else
					{
						itemAr[gr].itGr[id].coe4b = 0;
						itemAr[gr].itGr[id].e4bstr = string.Empty;
					}
					itemAr[gr].itGr[id].idmsg = -1;
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["idmsg"] != null)
					{
						itemAr[gr].itGr[id].idmsg = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["idmsg"].Value);
					}
				}
			}
		}
		// Set after the overlay and before the chained loaders, whether or not the overlay table
		// was empty.
		World.isloadnv = 1;
		// loadSetItems writes into itemAr entries, so it depends on the group arrays allocated in
		// Start.
		this.loadSetItems();
		chaosGolbin.loadMix();
		this.loadxmltoptipitems();
	}

	public void updatee4b(int gr, int id)
	{
		if (ItemsClass.itemAr[gr].itGr[id].coe4b == 1)
		{
		}
	}

	/// <summary>
	/// Reads slot 12 of Config.ductextasset. A row with sub = 1 defines a set, and any other sub
	/// value links one catalogue entry to a set.
	/// </summary>
	private void loadSetItems()
	{
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(Config.ductextasset[12]);
		char[] separator = new char[]
		{
			';'
		};
		char[] separator2 = new char[]
		{
			' '
		};
		for (int i = 0; i < xmlDocument.DocumentElement.ChildNodes.Count; i++)
		{
			if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["id"].Value != string.Empty)
			{
				int id = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["id"].Value);
				// Rows with an empty sub are skipped; a missing sub attribute throws.
				if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["sub"].Value != string.Empty)
				{
					int num = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["sub"].Value);
					if (num == 1)
					{
						// Set definitions need slitem, ten and op attributes; op is split on ';'
						// into mytextOp, and the set is stored at _setitems[id].
						ItemsClass._setitems[id].slitem = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["slitem"].Value);
						ItemsClass._setitems[id].ten = xmlDocument.DocumentElement.ChildNodes[i].Attributes["ten"].Value;
						ItemsClass._setitems[id].sub = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["sub"].Value);
						ItemsClass._setitems[id].id = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["id"].Value);
						ItemsClass._setitems[id].mytextOp = xmlDocument.DocumentElement.ChildNodes[i].Attributes["op"].Value.Split(separator);
						ItemsClass._setitems[id].active = true;
					}
					else
					{
						// For a link row, id and gr name the catalogue entry, and set is stored in
						// its setItems field.
						int gr = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["gr"].Value);
						ItemsClass.itemAr[gr].itGr[id].setItems = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["set"].Value);
					}
				}
			}
		}
	}

	/// <summary>
	/// Replaces the warehouse contents: the old records in slots 250 to 377 are destroyed, then
	/// each '|'-separated entry is parsed and stored at its own pos.
	/// </summary>
	public void buildItemsWarehouse(string itemsstr)
	{
		for (int i = 250; i < 378; i++)
		{
			if (ItemsClass.myArrayItem[i].active)
			{
				ItemsClass.myArrayItem[i].active = false;
				// Destroys the scene object tied to the old record before its slot can be
				// overwritten.
				Object.Destroy(ItemsClass.myArrayItem[i].go);
			}
		}
		string[] array = itemsstr.Split(new string[]
		{
			"|"
		}, StringSplitOptions.None);
		for (int j = 0; j < array.Length; j++)
		{
			if (array[j] != string.Empty && array[j] != null)
			{
				// The parser throws on malformed numeric fields, which stops this loop and leaves
				// the remaining entries unbuilt.
				ItemsClass.arrayMyItems arrayMyItems = this.taodoituongwarehouse(array[j]);
				// The record goes wherever its pos field points; this method does not check that
				// pos lies in the warehouse range.
				ItemsClass.myArrayItem[arrayMyItems.pos] = arrayMyItems;
				Config.velvevelInter.insertItem(arrayMyItems.pos, arrayMyItems.id, arrayMyItems.gr, false, 0);
				newUIByVelvevel.checkTitleIconItems(arrayMyItems.pos, 0);
			}
		}
	}

	/// <summary>
	/// Rebuilds the shop grid from a ';'-separated list: all shop records are deactivated, cell
	/// labels are cleared and positions reset, then each entry is placed in the first cell where
	/// its footprint fits.
	/// </summary>
	public void buildTestItemsInventoryshop(string itemstest = "")
	{
		Config.velvevelInter.setupGUIFIST();
		for (int i = 0; i < ItemsClass.myShopInGame.Length; i++)
		{
			ItemsClass.myShopInGame[i].active = false;
		}
		for (int j = 0; j < newUIByVelvevel.shopitem.Length; j++)
		{
			newUIByVelvevel.shopitem[j].go.transform.Find("text").gameObject.GetComponent<Text>().text = string.Empty;
		}
		// The reset has to happen before placement, because getPositionitemSlot reads
		// dInventoryPosShop occupancy.
		Config.velvevelInter.resetInventoryPosShop();
		string[] array = itemstest.Split(new string[]
		{
			";"
		}, StringSplitOptions.None);
		for (int k = 0; k < array.Length; k++)
		{
			if (array[k] != string.Empty && array[k] != null)
			{
				ItemsClass.arrayMyItems arrayMyItems;
				try
				{
					// Entries that throw while parsing are skipped, so one bad entry does not stop
					// the rest.
					arrayMyItems = this.taodoituongshop(array[k]);
				}
				catch
				{
					continue;
				}
				// posthatsu keeps the entry's index in the original list, with empty pieces
				// counted. Example: "a;;b" gives a index 0 and b index 2.
				arrayMyItems.posthatsu = k;
				arrayMyItems.isShop = 1;
				// Entries whose footprint fits nowhere in the 112-cell grid are dropped without
				// notice.
				int positionitemSlot = this.getPositionitemSlot(arrayMyItems.gr, arrayMyItems.id);
				if (positionitemSlot != -1)
				{
					arrayMyItems.active = true;
					arrayMyItems.pos = positionitemSlot;
					// pos and slot both become the grid cell, replacing the catalogue slot that
					// taodoituongshop set.
					arrayMyItems.slot = positionitemSlot;
					ItemsClass.myShopInGame[positionitemSlot] = arrayMyItems;
					Config.velvevelInter.insertItem(positionitemSlot, arrayMyItems.id, arrayMyItems.gr, false, 1);
					newUIByVelvevel.checkTitleIconItems(positionitemSlot, 1);
				}
			}
		}
	}

	/// <summary>
	/// Handles a pickup: finds a bag cell from 20 to 83 where the dropped item's footprint fits,
	/// then asks the server to pick it up into that cell.
	/// </summary>
	public void NhatItemsNay(int idit)
	{
		if (idit >= 0 && idit < this.myDrop.Length)
		{
			itemscontent component = this.myDrop[idit].go.GetComponent<itemscontent>();
			if (component != null)
			{
				// A full bag posts the chat notice and sends nothing. The record itself is not
				// stored here; this method only sends the request.
				int num = this.checkPos(component.myObj.gr, component.myObj.id, 20, 84, 1);
				if (num == -1)
				{
					UnityEngine.Debug.Log("hom do full ");
					chatclass.addTextChat(textGame.arrThongBao[126].msg, 1, 5);
					return;
				}
				// The chosen cell goes to the server along with the drop index.
				Config.dProtocols.nhatItems(idit, num);
				UnityEngine.Debug.Log(string.Concat(new object[]
				{
					"Nhat items nao :",
					component.myObj.id,
					"/",
					component.myObj.gr,
					" pos:",
					num
				}));
			}
		}
	}

	/// <summary>
	/// The "d" attribute needs at least three ';' fields: field 1 is an integer, and -1 means no
	/// popup; field 2 is passed as text to the popup.
	/// </summary>
	public void showNoticeBanDo(XmlAttributeCollection xxx)
	{
		string[] array = xxx["d"].Value.Split(new char[]
		{
			';'
		});
		int num = int.Parse(array[1]);
		if (num == -1)
		{
			return;
		}
		// The popup component is added to the scene object named "newUIByVelvevel";
		// GameObject.Find returns null if it is absent, which makes this line throw.
		GameObject.Find("newUIByVelvevel").AddComponent<clPop>().install(6, num, array[2]);
	}

	public void checkBanDo(int idd, int state = 1)
	{
		// Records with exl 0, group below 12 and level below 5 always send state 2. Example: gr 3
		// level 4 exl 0 sends 2, while the same item at level 7 sends the caller's state.
		if (ItemsClass.myArrayItem[idd].exl == 0 && ItemsClass.myArrayItem[idd].gr < 12 && ItemsClass.myArrayItem[idd].level < 5)
		{
			state = 2;
		}
		Config.dProtocols.bando(idd, state);
	}

	/// <summary>
	/// Only shop purchases (isshop 1) are handled: the bag must have room for the item's footprint,
	/// and the server gets the shop cell and the chosen bag cell.
	/// </summary>
	public void buyItems(int pos, int isshop, int id, int gr)
	{
		if (isshop == 1)
		{
			int num = this.checkPos(gr, id, 20, 84, 1);
			if (num == -1)
			{
				chatclass.addTextChat(textGame.arrThongBao[126].msg, 1, 5);
				return;
			}
			Config.dProtocols.buyItemsShop(pos, num);
		}
	}

	/// <summary>
	/// First-fit search over cells fr to to-1 (20 to 83 by default). It passes a grid of 8 columns
	/// by 8 rows to the footprint check and returns -1 when nothing fits.
	/// </summary>
	public int checkPos(int gr, int id, int fr = 20, int to = 84, int loainao = 1)
	{
		for (int i = fr; i < to; i++)
		{
			// The anchor cell must itself be empty before the footprint check runs.
			if (InterFace.dInventoryPos[i].posgoc == -1 && this.checkXemDatDuocKhongForInventoryCharacter(i, id, gr, 8, 8, 1, -1))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Reads tooltip strings from slot 16 of Config.ductextasset into txtgiacuong. Rows without
	/// attributes or without an id are skipped, and msg is required otherwise.
	/// </summary>
	private void loadxmltoptipitems()
	{
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(Config.ductextasset[16]);
		int num = 0;
		for (int i = 0; i < xmlDocument.DocumentElement.ChildNodes.Count; i++)
		{
			if (xmlDocument.DocumentElement.ChildNodes[i] != null)
			{
				if (xmlDocument.DocumentElement.ChildNodes[i].Attributes != null)
				{
					if (xmlDocument.DocumentElement.ChildNodes[i].Attributes["id"] != null)
					{
						// ids outside 0 to 199 throw and stop the loop.
						int id = int.Parse(xmlDocument.DocumentElement.ChildNodes[i].Attributes["id"].Value);
						ItemsClass.txtgiacuong[id] = xmlDocument.DocumentElement.ChildNodes[i].Attributes["msg"].Value;
					}
				}
			}
		}
	}

	/// <summary>
	/// First-fit search over the 112 shop cells, an 8 by 14 grid, returning the first empty anchor
	/// where the footprint fits, or -1.
	/// </summary>
	public int getPositionitemSlot(int gr, int id)
	{
		for (int i = 0; i < 112; i++)
		{
			if (InterFace.dInventoryPosShop[i].posgoc == -1 && this.checkXemDatDuocKhong(i, id, gr, 8, 14))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Checks whether a footprint of x columns by y rows fits with its top-left at shop cell pos.
	/// The cell's own grid coordinates come from shopitem[pos].
	/// </summary>
	private bool checkXemDatDuocKhong(int pos, int id, int gr, int daic = 8, int caoc = 14)
	{
		int x = ItemsClass.itemAr[gr].itGr[id].x;
		int y = ItemsClass.itemAr[gr].itGr[id].y;
		int x2 = newUIByVelvevel.shopitem[pos].x;
		int y2 = newUIByVelvevel.shopitem[pos].y;
		// Bounds check on the coordinates. Example: on an 8-wide grid, column 6 with width 2
		// reaches 8 and fits, while column 7 reaches 9 and is rejected.
		if (x2 + x > daic || y2 + y > caoc)
		{
			return false;
		}
		int num = 0;
		int num2 = 0;
		int num3 = pos;
		// Cells are scanned column by column, with a stride of 8 per row. Example: x=2, y=3 at pos
		// 10 checks 10, 18, 26, then 11, 19, 27, and any occupied cell returns false.
		for (int i = 0; i < x; i++)
		{
			num++;
			for (int j = 0; j < y; j++)
			{
				num3 = pos + num2;
				if (InterFace.dInventoryPosShop[num3].posgoc != -1)
				{
					return false;
				}
				num2 += 8;
			}
			num2 = num;
		}
		return true;
	}

	/// <summary>
	/// Same footprint walk as checkXemDatDuocKhong, but over the bag grid dInventoryPos, with
	/// coordinates taken from homcanhanpos.
	/// </summary>
	public bool checkXemDatDuocKhongForInventoryCharacter(int pos, int id, int gr, int daic = 8, int caoc = 14, int shop = 0, int postitem = -1)
	{
		int x = ItemsClass.itemAr[gr].itGr[id].x;
		int y = ItemsClass.itemAr[gr].itGr[id].y;
		int num = 0;
		int num2 = 0;
		num = newUIByVelvevel.homcanhanpos[pos].x;
		num2 = newUIByVelvevel.homcanhanpos[pos].y;
		if (num + x > daic || num2 + y > caoc)
		{
			return false;
		}
		int num3 = 0;
		int num4 = 0;
		int num5 = pos;
		for (int i = 0; i < x; i++)
		{
			num3++;
			for (int j = 0; j < y; j++)
			{
				num5 = pos + num4;
				// A cell counts as free when it is empty, already belongs to the item anchored at
				// pos, or belongs to postitem. This lets an item be checked against a spot that
				// overlaps its own current cells.
				if (InterFace.dInventoryPos[num5].posgoc != -1 && InterFace.dInventoryPos[num5].posgoc != pos && postitem != InterFace.dInventoryPos[num5].posgoc)
				{
					return false;
				}
				num4 += 8;
			}
			num4 = num3;
		}
		return true;
	}

	/// <summary>
	/// True only for group 14 with id 1, 2 or 3, the same ids that trigger updateMauManaSD
	/// elsewhere in this class.
	/// </summary>
	public bool checkIsNumshow(int pos)
	{
		return ItemsClass.myArrayItem[pos].gr == 14 && ItemsClass.myArrayItem[pos].id > 0 && ItemsClass.myArrayItem[pos].id < 4;
	}

	/// <summary>
	/// An index of -1 does nothing; any other index passes the string to that World.arr entry's
	/// parser.
	/// </summary>
	public void buildTestItemsInventoryOther(string itemstest = "", int ai = -1)
	{
		if (ai == -1)
		{
			return;
		}
		World.arr[ai].obj.praseMyItems(itemstest);
	}

	/// <summary>
	/// Inactive slots are left untouched. For active ones, the background, the active flag, the
	/// cell label and the scene object are cleared, but the other record fields stay in the struct.
	/// </summary>
	public void removeItems(int pos)
	{
		if (ItemsClass.myArrayItem[pos].active)
		{
			newUIByVelvevel.removebgcolor(pos, 0);
			ItemsClass.myArrayItem[pos].active = false;
			newUIByVelvevel.homcanhanpos[pos].go.transform.Find("text").gameObject.GetComponent<Text>().text = string.Empty;
			Object.Destroy(ItemsClass.myArrayItem[pos].go);
		}
	}

	public void additemwithtimeoutchaosGolbin(string str)
	{
	}

	/// <summary>
	/// Waits one second, then adds the item with no further delay.
	/// </summary>
	private IEnumerator runme(string xxx)
	{
		UnityEngine.Debug.Log("Cho 1 s, tao hieu ung ");
		yield return new WaitForSeconds(1f);
		this.addThisItemsForBag(xxx, 0f);
		yield break;
	}

	/// <summary>
	/// Same steps as addThisItemsForBag, run after waiting timeout seconds.
	/// </summary>
	private IEnumerator taoitemsnao(string str, float timeout)
	{
		yield return new WaitForSeconds(timeout);
		ItemsClass.arrayMyItems mySt = this.buildStructItem(str);
		ItemsClass.myArrayItem[mySt.pos] = mySt;
		newUIByVelvevel.insertItem(mySt.pos);
		if (mySt.gr == 14)
		{
			if (mySt.id == 1 || mySt.id == 2 || mySt.id == 3)
			{
				newUIByVelvevel.updateMauManaSD();
			}
		}
		yield break;
	}

	/// <summary>
	/// Parses one server item string and stores it at its own pos. It refreshes the potion display
	/// when the item is group 14 with id 1 to 3.
	/// </summary>
	public void addThisItemsForBag(string str, float timeout = 0f)
	{
		ItemsClass.arrayMyItems arrayMyItems = this.buildStructItem(str);
		ItemsClass.myArrayItem[arrayMyItems.pos] = arrayMyItems;
		newUIByVelvevel.insertItem(arrayMyItems.pos);
		if (arrayMyItems.gr == 14)
		{
			if (arrayMyItems.id == 1 || arrayMyItems.id == 2 || arrayMyItems.id == 3)
			{
				newUIByVelvevel.updateMauManaSD();
			}
		}
	}

	/// <summary>
	/// Rebuilds the whole bag from a '|'-separated list. Every one of the 1000 records is reset and
	/// inventory positions are cleared before parsing.
	/// </summary>
	public void buildTestItemsInventory(string itemstest = "", int ai = -1)
	{
		// With -1 nothing is cleared or built.
		if (ai == -1)
		{
			return;
		}
		for (int i = 0; i < ItemsClass.myArrayItem.Length; i++)
		{
			ItemsClass.myArrayItem[i] = default(ItemsClass.arrayMyItems);
		}
		Config.velvevelInter.resetInventoryPos();
		// An empty list leaves the bag cleared and returns before buildItems and showInventory.
		if (itemstest == string.Empty)
		{
			return;
		}
		string[] array = itemstest.Split(new string[]
		{
			"|"
		}, StringSplitOptions.None);
		string[] array2 = array;
		for (int j = 0; j < array2.Length; j++)
		{
			string str = array2[j];
			if (str != string.Empty)
			{
				// buildStructItem throws on malformed numbers, which stops the loop and skips the
				// final refresh below.
				ItemsClass.arrayMyItems arrayMyItems = this.buildStructItem(str);
				ItemsClass.myArrayItem[arrayMyItems.pos] = arrayMyItems;
				Config.velvevelInter.insertItem(arrayMyItems.pos, arrayMyItems.id, arrayMyItems.gr, false, 0);
				newUIByVelvevel.checkTitleIconItems(arrayMyItems.pos, 0);
			}
		}
		// The character's items and the inventory view are refreshed once, after all records are
		// in place.
		World.arr[ai].obj.buildItems();
		newUIByVelvevel.showInventory();
	}

	/// <summary>
	/// Refreshes the stats of an existing record from a field list in the buildStructItem layout;
	/// inactive slots are ignored. id, gr, type, exl, attack speed, durability and stat bonuses are
	/// not updated here.
	/// </summary>
	public void updateItems(string[] mytk, ItemsClass.arrayMyItems objx, int pos)
	{
		int id = int.Parse(mytk[0]);
		if (ItemsClass.myArrayItem[pos].active)
		{
			int mycolor = ItemsClass.myArrayItem[pos].mycolor;
			ItemsClass.myArrayItem[pos].level = int.Parse(mytk[2]);
			ItemsClass.myArrayItem[pos].op = int.Parse(mytk[3]);
			ItemsClass.myArrayItem[pos].luck = int.Parse(mytk[4]);
			ItemsClass.myArrayItem[pos].rate = int.Parse(mytk[7]);
			ItemsClass.myArrayItem[pos].manalost = int.Parse(mytk[9]);
			ItemsClass.myArrayItem[pos].hp = int.Parse(mytk[10]);
			ItemsClass.myArrayItem[pos].mana = int.Parse(mytk[11]);
			ItemsClass.myArrayItem[pos].refect = int.Parse(mytk[12]);
			ItemsClass.myArrayItem[pos].hapthusatthuong = int.Parse(mytk[13]);
			ItemsClass.myArrayItem[pos].tangexp = int.Parse(mytk[14]);
			ItemsClass.myArrayItem[pos].dontrungphat = int.Parse(mytk[15]);
			ItemsClass.myArrayItem[pos].dontrimang = int.Parse(mytk[16]);
			ItemsClass.myArrayItem[pos].khanangtranhdon = int.Parse(mytk[17]);
			ItemsClass.myArrayItem[pos].skill = int.Parse(mytk[18]);
			ItemsClass.myArrayItem[pos].defense = int.Parse(mytk[19]);
			ItemsClass.myArrayItem[pos].damageMin = int.Parse(mytk[20]);
			ItemsClass.myArrayItem[pos].damageMax = int.Parse(mytk[21]);
			// Fields 33 to 35 are optional, and a missing or malformed value resets the stat to 0.
			try
			{
				ItemsClass.myArrayItem[pos].op360 = int.Parse(mytk[33]);
			}
			catch
			{
				ItemsClass.myArrayItem[pos].op360 = 0;
			}
			try
			{
				ItemsClass.myArrayItem[pos].giacuong = int.Parse(mytk[34]);
			}
			catch
			{
				ItemsClass.myArrayItem[pos].giacuong = 0;
			}
			try
			{
				ItemsClass.myArrayItem[pos].sucmanhgiacuong = int.Parse(mytk[35]);
			}
			catch
			{
				ItemsClass.myArrayItem[pos].sucmanhgiacuong = 0;
			}
			// mycolor changes only when field 36 is present; otherwise the earlier value is kept.
			if (mytk.Length > 36)
			{
				ItemsClass.myArrayItem[pos].mycolor = int.Parse(mytk[36]);
			}
			if (mycolor != ItemsClass.myArrayItem[pos].mycolor)
			{
			}
			// Pet data is copied from objx only when objx carries an active pet, so a plain update
			// keeps the stored pet values.
			if (objx.petActive != 0)
			{
				ItemsClass.myArrayItem[pos].petActive = objx.petActive;
				ItemsClass.myArrayItem[pos].petLv = objx.petLv;
				ItemsClass.myArrayItem[pos].petVit = objx.petVit;
				ItemsClass.myArrayItem[pos].petStr = objx.petStr;
				ItemsClass.myArrayItem[pos].petMana = objx.petMana;
				ItemsClass.myArrayItem[pos].petAgi = objx.petAgi;
				ItemsClass.myArrayItem[pos].petMonId = objx.petMonId;
				ItemsClass.myArrayItem[pos].petExp = objx.petExp;
			}
			if (ItemsClass.myArrayItem[pos].gr == 14)
			{
				if (ItemsClass.myArrayItem[pos].id == 1 || ItemsClass.myArrayItem[pos].id == 2 || ItemsClass.myArrayItem[pos].id == 3)
				{
					newUIByVelvevel.updateMauManaSD();
				}
			}
			newUIByVelvevel.checkTitleIconItems(pos, 0);
			// The record's scene object must have a child named "items", because the shader update
			// reads it through Find.
			lorvotro.editShaderItems(ItemsClass.myArrayItem[pos].go.transform.Find("items").gameObject, ItemsClass.myArrayItem[pos]);
		}
	}

	/// <summary>
	/// Parses a warehouse entry of space-separated sections: pos, a comma stat list, and optional
	/// requirement, pet and use sections. An empty stat section returns a default record with
	/// active false.
	/// </summary>
	private ItemsClass.arrayMyItems taodoituongwarehouse(string tokenstr)
	{
		string[] array = tokenstr.Split(new string[]
		{
			" "
		}, StringSplitOptions.None);
		int pos = int.Parse(array[0]);
		ItemsClass.arrayMyItems result;
		result = default(ItemsClass.arrayMyItems);
		if (array[1] != string.Empty)
		{
			string[] array2 = array[1].Split(new string[]
			{
				","
			}, StringSplitOptions.None);
			result.id = int.Parse(array2[0]);
			result.active = true;
			result.gr = int.Parse(array2[1]);
			result.level = int.Parse(array2[2]);
			result.type = int.Parse(array2[5]);
			result.exl = int.Parse(array2[6]);
			result.pos = pos;
			// A gr or id outside the catalogue only logs here, but the slot lookup further down
			// reads the same entry again.
			try
			{
				result.hand = ItemsClass.itemAr[result.gr].itGr[result.id].hands;
			}
			catch
			{
				UnityEngine.Debug.Log(string.Concat(new object[]
				{
					"Loi ",
					result.gr,
					"/",
					result.id
				}));
			}
			// Fields up to index 30 are read without a guard, so a list shorter than 31 fields
			// throws.
			result.luck = int.Parse(array2[4]);
			result.rate = int.Parse(array2[7]);
			result.manalost = int.Parse(array2[9]);
			result.op = int.Parse(array2[3]);
			result.hp = int.Parse(array2[10]);
			result.mana = int.Parse(array2[11]);
			result.refect = int.Parse(array2[12]);
			result.hapthusatthuong = int.Parse(array2[13]);
			result.tangexp = int.Parse(array2[14]);
			result.dontrungphat = int.Parse(array2[15]);
			result.dontrimang = int.Parse(array2[16]);
			result.khanangtranhdon = int.Parse(array2[17]);
			result.skill = int.Parse(array2[18]);
			result.defense = int.Parse(array2[19]);
			result.damageMin = int.Parse(array2[20]);
			result.damageMax = int.Parse(array2[21]);
			result.attackSpeed = int.Parse(array2[22]);
			result.doben = int.Parse(array2[23]);
			// Fields 32 to 35 are optional and default to 0 when missing or malformed.
			try
			{
				result.tongdoben = int.Parse(array2[32]);
			}
			catch
			{
				result.tongdoben = 0;
			}
			try
			{
				result.op360 = int.Parse(array2[33]);
			}
			catch
			{
				result.op360 = 0;
			}
			try
			{
				result.giacuong = int.Parse(array2[34]);
			}
			catch
			{
				result.giacuong = 0;
			}
			try
			{
				result.sucmanhgiacuong = int.Parse(array2[35]);
			}
			catch
			{
				result.sucmanhgiacuong = 0;
			}
			// mycolor is read only when a 37th field exists.
			if (array2.Length > 36)
			{
				result.mycolor = int.Parse(array2[36]);
			}
			result.slotsv = int.Parse(array2[24]);
			result._tangphepthuat = int.Parse(array2[25]);
			result.zen = int.Parse(array2[8]);
			result.addstr = int.Parse(array2[26]);
			result.addagi = int.Parse(array2[27]);
			result.addvit = int.Parse(array2[28]);
			result.addene = int.Parse(array2[29]);
			result.addcmd = int.Parse(array2[30]);
			try
			{
				if (int.Parse(array2[31]) <= 0)
				{
					result.deltimeOri = 0;
				}
			}
			catch
			{
				result.deltimeOri = 0;
			}
			if (array2.Length > 31)
			{
				result.deltime = int.Parse(array2[31]);
				// The end time is the truncated game clock plus the field. Example: Time.time
				// 125.7 with deltime 3600 gives ketthuctime 3725.
				result.ketthuctime = (int)Time.time + result.deltime;
			}
			if (array.Length > 2 && array[2] != string.Empty)
			{
				string[] array3 = array[2].Split(new string[]
				{
					" "
				}, StringSplitOptions.None);
				// The token was already split on spaces, so this split gives a single piece. The
				// ';' split and then the ',' split decide the layout. Example: "400;0;0;0;0;0"
				// yields six requirement values.
				if (array3.Length <= 2)
				{
					array3 = array[2].Split(new string[]
					{
						";"
					}, StringSplitOptions.None);
					if (array3.Length <= 2)
					{
						array3 = array[2].Split(new string[]
						{
							","
						}, StringSplitOptions.None);
					}
				}
				// Six or more values are needed: level, then strength, agility, energy, vitality
				// and command requirements in that order.
				if (array3.Length > 5)
				{
					result.relv = int.Parse(array3[0]);
					result.restr = int.Parse(array3[1]);
					result.reagi = int.Parse(array3[2]);
					result.reene = int.Parse(array3[3]);
					result.revit = int.Parse(array3[4]);
					result.recmd = int.Parse(array3[5]);
				}
			}
			if (array.Length > 3 && array[3] != string.Empty)
			{
				UnityEngine.Debug.Log("ee:" + array[3]);
				string[] array4 = array[3].Split(new string[]
				{
					","
				}, StringSplitOptions.None);
				// The pet data is a comma list of at least eight values read up to index 7. A '0' at
				// index 7 clears the monster id.
				if (array4.Length > 7 && array4 != null)
				{
					result.petActive = 1;
					result.petLv = int.Parse(array4[0]);
					result.petVit = int.Parse(array4[1]);
					result.petStr = int.Parse(array4[2]);
					result.petMana = int.Parse(array4[3]);
					result.petAgi = int.Parse(array4[4]);
					result.petMonId = int.Parse(array4[5]);
					result.petExp = int.Parse(array4[6]);
					if (array4[7] == "0")
					{
						result.petMonId = 0;
					}
				}
				else
				{
					string text = array[3];
					if (text.Length > 6)
					{
						result.petActive = 1;
						result.petLv = (int)text[0];
						result.petVit = (int)text[1];
						result.petStr = (int)text[2];
						result.petMana = (int)text[3];
						result.petAgi = (int)text[4];
						result.petMonId = (int)text[5];
						result.petExp = (int)text[6];
						if (text.Length > 7 && text[7] == '0')
						{
							result.petMonId = 0;
						}
					}
				}
			}
			// slot comes from the catalogue entry, not from the server string.
			result.slot = ItemsClass.itemAr[result.gr].itGr[result.id].slot;
			if (result.type == 8)
			{
				result.petInfo = 1;
			}
			if (array.Length > 4 && array[4] != string.Empty)
			{
				// updateUse must run before checkSuDungItemsNay, since it fills the catalogue use
				// data that the check reads.
				this.updateUse(result.id, result.gr, array[4]);
			}
			result.sudung = this.checkSuDungItemsNay(result.id, result.gr);
		}
		return result;
	}

	/// <summary>
	/// Bag variant of the warehouse parser with the same section and field layout, except that
	/// section 3 carries a price instead of pet data, and fields 21 to 23 are optional.
	/// </summary>
	public ItemsClass.arrayMyItems buildStructItem(string tokenstr)
	{
		string[] array = tokenstr.Split(new string[]
		{
			" "
		}, StringSplitOptions.None);
		int pos = int.Parse(array[0]);
		ItemsClass.arrayMyItems result;
		result = default(ItemsClass.arrayMyItems);
		if (array[1] != string.Empty)
		{
			string[] array2 = array[1].Split(new string[]
			{
				","
			}, StringSplitOptions.None);
			result.id = int.Parse(array2[0]);
			result.active = true;
			result.gr = int.Parse(array2[1]);
			result.level = int.Parse(array2[2]);
			result.type = int.Parse(array2[5]);
			result.exl = int.Parse(array2[6]);
			result.pos = pos;
			// A gr or id outside the catalogue is ignored here and leaves hand at 0.
			try
			{
				result.hand = ItemsClass.itemAr[result.gr].itGr[result.id].hands;
			}
			catch
			{
			}
			result.luck = int.Parse(array2[4]);
			result.rate = int.Parse(array2[7]);
			result.manalost = int.Parse(array2[9]);
			result.op = int.Parse(array2[3]);
			result.hp = int.Parse(array2[10]);
			result.mana = int.Parse(array2[11]);
			result.refect = int.Parse(array2[12]);
			result.hapthusatthuong = int.Parse(array2[13]);
			result.tangexp = int.Parse(array2[14]);
			result.dontrungphat = int.Parse(array2[15]);
			result.dontrimang = int.Parse(array2[16]);
			result.khanangtranhdon = int.Parse(array2[17]);
			result.skill = int.Parse(array2[18]);
			result.defense = int.Parse(array2[19]);
			result.damageMin = int.Parse(array2[20]);
			// If one of fields 21 to 23 is missing or malformed, that field and the ones after it
			// in this block stay 0, with no error.
			try
			{
				result.damageMax = int.Parse(array2[21]);
				result.attackSpeed = int.Parse(array2[22]);
				result.doben = int.Parse(array2[23]);
			}
			catch
			{
			}
			try
			{
				result.tongdoben = int.Parse(array2[32]);
			}
			catch
			{
				result.tongdoben = 0;
			}
			try
			{
				result.op360 = int.Parse(array2[33]);
			}
			catch
			{
				result.op360 = 0;
			}
			try
			{
				result.giacuong = int.Parse(array2[34]);
			}
			catch
			{
				result.giacuong = 0;
			}
			try
			{
				result.sucmanhgiacuong = int.Parse(array2[35]);
			}
			catch
			{
				result.sucmanhgiacuong = 0;
			}
			if (array2.Length > 36)
			{
				result.mycolor = int.Parse(array2[36]);
			}
			result.slotsv = int.Parse(array2[24]);
			result._tangphepthuat = int.Parse(array2[25]);
			result.zen = int.Parse(array2[8]);
			result.addstr = int.Parse(array2[26]);
			result.addagi = int.Parse(array2[27]);
			result.addvit = int.Parse(array2[28]);
			result.addene = int.Parse(array2[29]);
			result.addcmd = int.Parse(array2[30]);
			try
			{
				if (int.Parse(array2[31]) <= 0)
				{
					result.deltimeOri = 0;
				}
			}
			catch
			{
				result.deltimeOri = 0;
			}
			if (array2.Length > 31)
			{
				result.deltime = int.Parse(array2[31]);
				result.ketthuctime = (int)Time.time + result.deltime;
			}
			if (array.Length > 2 && array[2] != string.Empty)
			{
				string[] array3 = array[2].Split(new string[]
				{
					" "
				}, StringSplitOptions.None);
				if (array3.Length <= 2)
				{
					array3 = array[2].Split(new string[]
					{
						";"
					}, StringSplitOptions.None);
					if (array3.Length <= 2)
					{
						array3 = array[2].Split(new string[]
						{
							","
						}, StringSplitOptions.None);
					}
				}
				if (array3.Length > 5)
				{
					result.relv = int.Parse(array3[0]);
					result.restr = int.Parse(array3[1]);
					result.reagi = int.Parse(array3[2]);
					result.reene = int.Parse(array3[3]);
					result.revit = int.Parse(array3[4]);
					result.recmd = int.Parse(array3[5]);
				}
			}
			if (array.Length > 3 && array[3] != string.Empty)
			{
				string[] array4 = array[3].Split(new char[]
				{
					';'
				});
				// The price section is "price;currency", with exactly two ';' fields; any other
				// shape leaves both at 0.
				if (array4.Length == 2)
				{
					result.giaban = int.Parse(array4[0]);
					result.loaitien = int.Parse(array4[1]);
					UnityEngine.Debug.Log(string.Concat(new object[]
					{
						"Tien :",
						result.giaban,
						"/",
						result.loaitien
					}));
				}
			}
			result.slot = ItemsClass.itemAr[result.gr].itGr[result.id].slot;
			if (result.type == 8)
			{
				result.petInfo = 1;
			}
			if (array.Length > 4 && array[4] != string.Empty)
			{
				this.updateUse(result.id, result.gr, array[4]);
			}
			result.sudung = this.checkSuDungItemsNay(result.id, result.gr);
		}
		return result;
	}

	/// <summary>
	/// Parses a shop entry: section 0 is a comma stat list without a position, section 1 is the use
	/// string and section 2 the requirements. active is left for the caller to set.
	/// </summary>
	private ItemsClass.arrayMyItems taodoituongshop(string tokenstr)
	{
		string[] array = tokenstr.Split(new string[]
		{
			" "
		}, StringSplitOptions.None);
		string[] array2 = array[0].Split(new string[]
		{
			","
		}, StringSplitOptions.None);
		ItemsClass.arrayMyItems result;
		result = default(ItemsClass.arrayMyItems);
		// Lists with fewer than 23 fields return a default record without reading anything else.
		if (array2.Length < 23)
		{
			return result;
		}
		// Empty fields are replaced with "0" so they parse as zero. Example: "5,2,,0" reads level
		// as 0.
		for (int i = 0; i < array2.Length; i++)
		{
			if (array2[i] == null || array2[i] == string.Empty)
			{
				array2[i] = "0";
			}
		}
		// This layout differs from the bag one: 14 is _tangphepthuat, 15 hapthusatthuong, 16
		// skill, 17 defense, 18 and 19 damage, 20 price, 21 currency and 22 deltime. Fields 13 and
		// 14 are not used for the bag stats.
		result.id = int.Parse(array2[0]);
		result.gr = int.Parse(array2[1]);
		result.level = int.Parse(array2[2]);
		result.type = int.Parse(array2[5]);
		result.exl = int.Parse(array2[6]);
		// This lookup is not guarded, so an unknown gr or id throws, and
		// buildTestItemsInventoryshop catches that and skips the entry.
		result.hand = ItemsClass.itemAr[result.gr].itGr[result.id].hands;
		result.slot = 0;
		result.luck = int.Parse(array2[4]);
		result.rate = int.Parse(array2[7]);
		result.manalost = int.Parse(array2[9]);
		result.op = int.Parse(array2[3]);
		result.hp = int.Parse(array2[10]);
		result.mana = int.Parse(array2[11]);
		result.refect = int.Parse(array2[12]);
		result.hapthusatthuong = int.Parse(array2[15]);
		result.skill = int.Parse(array2[16]);
		result.defense = int.Parse(array2[17]);
		result.damageMin = int.Parse(array2[18]);
		result.damageMax = int.Parse(array2[19]);
		result.giaban = int.Parse(array2[20]);
		result.loaitien = int.Parse(array2[21]);
		result._tangphepthuat = int.Parse(array2[14]);
		result.zen = int.Parse(array2[8]);
		int num = 0;
		// A positive deltime is also kept as deltimeOri; zero or negative values store deltimeOri
		// 0.
		num = int.Parse(array2[22]);
		result.deltime = num;
		result.ketthuctime = (int)Time.time + result.deltime;
		if (num <= 0)
		{
			result.deltimeOri = 0;
		}
		else
		{
			result.deltimeOri = num;
		}
		if (array.Length > 1 && array[1] != string.Empty)
		{
			this.updateUse(result.id, result.gr, array[1]);
		}
		if (array.Length > 2 && array[2] != string.Empty)
		{
			string[] array3 = array[2].Split(new string[]
			{
				" "
			}, StringSplitOptions.None);
			if (array3.Length <= 2)
			{
				array3 = array[2].Split(new string[]
				{
					";"
				}, StringSplitOptions.None);
				if (array3.Length <= 2)
				{
					array3 = array[2].Split(new string[]
					{
						","
					}, StringSplitOptions.None);
				}
			}
			if (array3.Length > 5)
			{
				result.relv = int.Parse(array3[0]);
				result.restr = int.Parse(array3[1]);
				result.reagi = int.Parse(array3[2]);
				result.reene = int.Parse(array3[3]);
				result.revit = int.Parse(array3[4]);
				result.recmd = int.Parse(array3[5]);
			}
		}
		// The 0 set earlier is replaced by the catalogue slot; the shop placement later overwrites
		// it with the grid cell.
		result.slot = ItemsClass.itemAr[result.gr].itGr[result.id].slot;
		if (result.type == 8)
		{
			result.petInfo = 1;
		}
		return result;
	}

	/// <summary>
	/// Moves a record locally when the source is filled and the target is empty. It always reports
	/// the move to the server and updates the character for slots below 20.
	/// </summary>
	public void changePosItems(int from, int to)
	{
		if (ItemsClass.myArrayItem[from].active && !ItemsClass.myArrayItem[to].active)
		{
			// The source cell is redrawn with the flag set to true before the struct is copied,
			// and the target is redrawn after it.
			Config.velvevelInter.insertItem(from, ItemsClass.myArrayItem[from].id, ItemsClass.myArrayItem[from].gr, true, 0);
			ItemsClass.myArrayItem[to] = ItemsClass.myArrayItem[from];
			ItemsClass.myArrayItem[from] = default(ItemsClass.arrayMyItems);
			Config.velvevelInter.insertItem(to, ItemsClass.myArrayItem[to].id, ItemsClass.myArrayItem[to].gr, false, 0);
		}
		// The request is sent even when the local move was skipped because the source was empty or
		// the target was taken.
		Config.dProtocols.sendChangeSlotItems(from, to);
		// Slots below 20 lie outside the bag range scanned by checkPos; moving into one calls
		// sudungitemSlot, and moving out calls removeitemSlot.
		if (to < 20)
		{
			World.arr[Config._aIndex].obj.sudungitemSlot(to);
		}
		if (from < 20)
		{
			World.arr[Config._aIndex].obj.removeitemSlot(from);
		}
	}

	/// <summary>
	/// Decides whether the current player class may use a catalogue entry: class 0 always fails,
	/// Iuse "all" always passes, and otherwise the class must appear in sudung.
	/// </summary>
	private bool checkSuDungItemsNay(int id, int gr)
	{
		if (myPlayerStruct._playerClass == 0)
		{
			return false;
		}
		if (ItemsClass.itemAr[gr].itGr[id].Iuse == "all")
		{
			return true;
		}
		if (ItemsClass.itemAr[gr].itGr[id].sudung != null)
		{
			for (int i = 0; i < ItemsClass.itemAr[gr].itGr[id].sudung.Length; i++)
			{
				// Example: sudung {1,0,3,0,0,0,0,0} accepts classes 1 and 3 and rejects class 2.
				if (ItemsClass.itemAr[gr].itGr[id].sudung[i] == myPlayerStruct._playerClass)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Records the use restriction on the shared catalogue entry from a per-character flag string;
	/// groups above 13 are ignored.
	/// </summary>
	private void updateUse(int id, int gr, string iuse = "")
	{
		if (gr > 13)
		{
			return;
		}
		// The first call for an entry wins: isFixUse is stored on the shared catalogue entry, so
		// later items with the same gr and id cannot change it.
		if (ItemsClass.itemAr[gr].itGr[id].isFixUse)
		{
			return;
		}
		int[] array = new int[8];
		ItemsClass.itemAr[gr].itGr[id].isFixUse = true;
		string iuse2 = string.Empty;
		// A missing use string means any class may use the item.
		if (iuse == null || iuse == string.Empty)
		{
			iuse2 = "all";
		}
		else
		{
			string text = iuse;
			// Only strings of seven or more characters are decoded; a shorter non-empty string
			// leaves Iuse empty and all flags 0, so no class passes.
			if (text.Length > 6)
			{
				iuse2 = string.Concat(new object[]
				{
					text[0],
					",",
					text[1],
					",",
					text[2],
					",",
					text[3],
					",",
					text[4],
					",",
					text[5],
					",",
					text[6]
				});
				// A non-'0' character at index i stores class i+1. Example: "1010000" gives Iuse
				// "1,0,1,0,0,0,0" and sudung {1,0,3,0,0,0,0,0}. Characters past index 6 change
				// nothing.
				for (int i = 0; i < text.Length; i++)
				{
					if (text[i] != '0')
					{
						if (i == 0)
						{
							array[i] = 1;
						}
						else if (i == 1)
						{
							array[i] = 2;
						}
						else if (i == 2)
						{
							array[i] = 3;
						}
						else if (i == 3)
						{
							array[i] = 4;
						}
						else if (i == 4)
						{
							array[i] = 5;
						}
						else if (i == 5)
						{
							array[i] = 6;
						}
						else if (i == 6)
						{
							array[i] = 7;
						}
					}
				}
			}
		}
		ItemsClass.itemAr[gr].itGr[id].Iuse = iuse2;
		ItemsClass.itemAr[gr].itGr[id].sudung = array;
	}

	/// <summary>
	/// Moves the record in slot 22 to slot 24 and clears slot 22, at most once per instance because
	/// of isok.
	/// </summary>
	public void copyxyz()
	{
		if (this.isok)
		{
			return;
		}
		this.isok = true;
		ItemsClass.myArrayItem[24] = ItemsClass.myArrayItem[22];
		ItemsClass.myArrayItem[22] = default(ItemsClass.arrayMyItems);
	}

	private void Update()
	{
	}

	/// <summary>
	/// Per-item record built from server strings; pos is the slot in myArrayItem or the shop cell,
	/// and active marks an occupied slot.
	/// </summary>
	public struct arrayMyItems
	{
		public GameObject go;
		public int isNew;
		public int old;
		public int x;
		public int z;
		public int money;
		public int posthatsu;
		public int isShop;
		public int id;
		public string nguoiban;
		public int loaitien;
		public int gr;
		public int level;
		public int map;
		public int an;
		public int pos;
		public int op;
		public int sid;
		public int luck;
		public bool active;
		public int type;
		public int exl;
		public int slot;
		public int hand;
		public string code;
		public int rate;
		public int manalost;
		public int hp;
		public int mana;
		public int refect;
		public int hapthusatthuong;
		public int tangexp;
		public int dontrungphat;
		public int dontrimang;
		public int khanangtranhdon;
		public int giaban;
		public int skill;
		public int defense;
		public int damageMin;
		public int damageMax;
		public int attackSpeed;
		public int doben;
		public int tongdoben;
		public int op360;
		public int mycolor;
		public int sucmanhgiacuong;
		public int giacuong;
		public int slotsv;
		public int _tangphepthuat;
		public int zen;
		public int addstr;
		public int addagi;
		public int addvit;
		public int addene;
		public int addcmd;
		public int deltimeOri;
		public int deltime;
		/// <summary>
		/// End time in whole seconds of the game clock, set as Time.time plus deltime when the
		/// record is parsed.
		/// </summary>
		public int ketthuctime;
		public int relv;
		public int restr;
		public int reagi;
		public int reene;
		public int revit;
		public int recmd;
		public int khangbang;
		public int petActive;
		public int petLv;
		public int petVit;
		public int petStr;
		public int petMana;
		public int petAgi;
		public int petMonId;
		public int petExp;
		public int petInfo;
		public bool sudung;
		public int sttplayer;
	}

	/// <summary>
	/// One E4B effect of a catalogue entry: either a z offset or a position with an optional
	/// rotation, chosen by the length of the third field.
	/// </summary>
	public struct eff4b
	{
		public int id;
		public string e4bstr;
		public float zpos;
		public Vector3 _rotate;
		public Vector3 _postion;
	}

	/// <summary>
	/// Item effect from the effnew attribute; an id of -1 with active false means no effect.
	/// </summary>
	public struct effnew
	{
		public int id;
		/// <summary>
		/// Second effnew field divided by 100, so 250 is stored as 2.5.
		/// </summary>
		public float khoangcach;
		public bool showwhenmove;
		public bool active;
	}

	/// <summary>
	/// Dropped item slot; NhatItemsNay reads the itemscontent component of go.
	/// </summary>
	public struct itemDrop
	{
		public bool active;
		public GameObject go;
	}

	/// <summary>
	/// Catalogue entry for one gr and id, filled from the XML rows and read through
	/// itemAr[gr].itGr[id].
	/// </summary>
	public struct objectItemRe
	{
		public int jewelAuto;
		public GameObject go;
		public GameObject rgo;
		public GameObject lgo;
		public int dorong;
		public float scale;
		public float scaleUI;
		public int effalone;
		public Vector3 rotateUI;
		public bool rotateUIEnable;
		public int materialAdd;
		private bool active;
		public int nw;
		public int setItems;
		public string e4bstr;
		/// <summary>
		/// Load latch used by loadFileChecker: 0 means not yet loaded, while 1 and 2 both stop any
		/// further load.
		/// </summary>
		public int isload;
		public int coe4b;
		public Texture IconText;
		public string file;
		/// <summary>
		/// Set by the first updateUse call so the use data is fixed from then on.
		/// </summary>
		public bool isFixUse;
		public int slot;
		/// <summary>
		/// Eight flags where a nonzero value at index i is class i+1.
		/// </summary>
		public int[] sudung;
		public string Iuse;
		public int model;
		public int pack;
		/// <summary>
		/// Footprint width and height in grid cells; both default to 1.
		/// </summary>
		public int x;
		public int y;
		public string tron;
		public int type;
		public string fixpos;
		public string name;
		public int idmsg;
		public ItemsClass.eff4b[] e4b;
		public ItemsClass.shadercustom[] cshader;
		public ItemsClass.scrollShaderCustom[] scrollShader;
		public int zenAuto;
		public int skill;
		public int hands;
		public string rekiem;
		public ItemsClass.effnew itemeff;
		public string nem;
		public Color32 newcolor;
		public Color32 newcolor1;
		public Color32 newcolor2;
		public string color;
		public float ydown;
		public float xdown;
		public int needshader;
	}

	/// <summary>
	/// Scrolling material entry parsed from five comma fields, with the name first.
	/// </summary>
	public struct scrollShaderCustom
	{
		public string tenmaterial;
		public float xx;
		public float yy;
		public float xx1;
		public float yy1;
	}

	/// <summary>
	/// Set definition from loadSetItems; mytextOp holds the ';'-split op text.
	/// </summary>
	public struct setopItems
	{
		public int id;
		public int slitem;
		public int sub;
		public string ten;
		public bool active;
		public string[] mytextOp;
		public int set;
		public int gr;
	}

	/// <summary>
	/// Custom shader entry: material name plus an integer shader number.
	/// </summary>
	public struct shadercustom
	{
		public int loaishader;
		public string tenmaterial;
	}

	/// <summary>
	/// One catalogue group, whose array Start sizes to 256 entries.
	/// </summary>
	public struct totalItem
	{
		public ItemsClass.objectItemRe[] itGr;
	}
}
