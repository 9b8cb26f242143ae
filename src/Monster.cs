/*
 * Keeps the client's monster state: Start reads monster definitions from an XML text asset into
 * arMon by id, and handlers for server messages create, move, damage and remove MonsterToken
 * objects held in velvevelMonster by server slot (sid). CreateMonster records each new sid in
 * arrIndexLive through insertToLiveFree, and removeToFreeLive takes it out again. Target searches,
 * skill hit tests and removeAll walk that short list instead of all 10000 slots. Selection is
 * shared through Config.lockMonster and Config.lockPlayer: Update compares them each frame with
 * the last applied values, moves the marker objects under the selected token and shows or hides a
 * name title. Several handlers, and CreateMonster itself, do nothing unless Config.stageState is
 * 3.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Xml;

public class Monster : WorldScene
{
	/// <summary>
	/// One monster type as read by Start, stored at arMon[id]. Fields whose attribute is missing
	/// keep the default given in Start, or the struct default where Start sets none.
	/// </summary>
	public struct MonsterClass
	{
		/// <summary>
		/// Parsed from the "E4B" attribute as ";"-separated "id,str[,forMove]" entries. The array
		/// is as long as the entry count, so an empty entry leaves a default element.
		/// </summary>
		public e4bstr[] e4b;
		/// <summary>
		/// First ";" field of "goldmonster", or 0 when that attribute is absent. The colour and
		/// alpha below are only set when the attribute is present, with yellow and 1 as defaults.
		/// </summary>
		public int goldenMonster;
		public Color glodenMonsterColor;
		public float glodenMonsterColorAlpha;
		public short id;
		public short lv;
		public string name;
		public string file;
		public short type;
		/// <summary>
		/// Attribute value times 100 on every axis. For example, "1.5" gives (150, 150, 150), and a
		/// missing attribute gives (100, 100, 100).
		/// </summary>
		public Vector3 scale;
		public string[] mesh;
		/// <summary>
		/// -1 when the "idClone" attribute is absent.
		/// </summary>
		public int idclone;
		public string meshHead;
		public string[] skill;
		public string[] items;
		/// <summary>
		/// Five fixed slots, indexed by the first field of each sound entry. Slots no entry names
		/// keep active = false.
		/// </summary>
		public mysound[] sound;
		public string effect;
	}

	/// <summary>
	/// Holds the live token for one server slot; a null obj means the slot is empty.
	/// </summary>
	public struct velvevelMon
	{
		public MonsterToken obj;
	}

	public struct e4bstr
	{
		public int id;
		public string str;
		public int forMove;
	}

	public struct mysound
	{
		public int id;
		public float timeOut;
		public bool loop;
		public bool active;
	}

	/// <summary>
	/// Allocated with 1000 entries in Start, and XML ids outside 0..999 are skipped.
	/// </summary>
	public MonsterClass[] arMon;
	public GameObject go;
	/// <summary>
	/// Indexed by server slot id (sid), not by monster type. Type data is reached through the
	/// token's idmon.
	/// </summary>
	public velvevelMon[] velvevelMonster = new velvevelMon[10000];
	/// <summary>
	/// Up to 100 sids of live monsters, with -1 marking a free entry; Init fills it with -1. When
	/// all 100 entries are taken, insertToLiveFree leaves the new sid out, and searches over this
	/// list do not see that monster.
	/// </summary>
	public int[] arrIndexLive = new int[100];
	/// <summary>
	/// Start replaces this value with chatclass.HexToRGB output.
	/// </summary>
	public static Color colorNPC = new Color(0f, 102f, 53f);
	private GameObject _selectMonster;
	private GameObject titlemonstertext;
	private GameObject titlemonster;
	/// <summary>
	/// Slot the monster marker was last attached for. A difference from Config.lockMonster makes
	/// checkSelectMonster attach it again.
	/// </summary>
	private int lastSelect = -1;
	/// <summary>
	/// True while the monster title is visible; Update uses it to hide the title once the lock is
	/// cleared.
	/// </summary>
	private bool dangshow = false;
	public GameObject titlePlayer;
	public GameObject titlePlayertext;
	/// <summary>
	/// Player counterpart of lastSelect, compared with Config.lockPlayer in checkSelectPlayer.
	/// </summary>
	private int lastselectplayer;
	private bool dangshowPlayer = false;
	private GameObject _selectPlayer;
	
	/// <summary>
	/// Coroutine that runs the base initialisers and marks every live-list entry free. It finishes
	/// in its first step, because it ends with yield break.
	/// </summary>
	public IEnumerator Init ()
	{
		this.InitGlobal ();
		this.InitWorld ();
		int i = 0;
		while (i < this.arrIndexLive.Length) {
			
			this.arrIndexLive [i] = -1;
			i++;
		}
		yield break;
	}
	
	/// <summary>
	/// Registers this instance in Config.velvevelMonsterClass and parses Config.ductextasset[9].
	/// Nodes without attributes, such as comments, are skipped. So are elements with an empty or
	/// missing id and ids outside arMon. On a duplicate id, the later element replaces fields, but
	/// mesh, name, items and e4b keep the earlier values when the later element lacks them.
	/// </summary>
	private void Start ()
	{
		Config.velvevelMonsterClass = this;
		Monster.colorNPC = chatclass.HexToRGB ("00CC99");
		this.arMon = new Monster.MonsterClass[1000];
		XmlDocument parentNode = new XmlDocument ();
		
		parentNode.LoadXml (Config.ductextasset [9]);
		char[] separator = new char[]{';'};
		char[] itemSeparator = new char[]{'|'};
		for (int i = 0; i < parentNode.DocumentElement.ChildNodes.Count; i++) {
			
			if (parentNode.DocumentElement.ChildNodes [i] != null) {
				if (parentNode.DocumentElement.ChildNodes [i].Attributes != null) {
					
					if (parentNode.DocumentElement.ChildNodes [i].Attributes ["id"] != null && parentNode.DocumentElement.ChildNodes [i].Attributes ["id"].Value != string.Empty) {
						int monsterId = int.Parse (parentNode.DocumentElement.ChildNodes [i].Attributes ["id"].Value);
						if (monsterId >= 0 && monsterId < this.arMon.Length) {
							this.arMon [monsterId].file = parentNode.DocumentElement.ChildNodes [i].Attributes ["file"].Value;
							// Level is always 0 here, whatever the XML holds.
							this.arMon [monsterId].lv = 0;
							
							if (parentNode.DocumentElement.ChildNodes [i].Attributes ["mesh"] != null) {
								this.arMon [monsterId].mesh = parentNode.DocumentElement.ChildNodes [i].Attributes ["mesh"].Value.Split (separator);
								
							}
							if (parentNode.DocumentElement.ChildNodes [i].Attributes ["idClone"] != null) {
								this.arMon [monsterId].idclone = int.Parse (parentNode.DocumentElement.ChildNodes [i].Attributes ["idClone"].Value);
							} else {
								this.arMon [monsterId].idclone = -1;
							}
							
							if (parentNode.DocumentElement.ChildNodes [i].Attributes ["head"] != null) {
								this.arMon [monsterId].meshHead = parentNode.DocumentElement.ChildNodes [i].Attributes ["head"].Value;
								
							} else {
								this.arMon [monsterId].meshHead = string.Empty;
							}
							if (parentNode.DocumentElement.ChildNodes [i].Attributes ["name"] != null) {
								this.arMon [monsterId].name = parentNode.DocumentElement.ChildNodes [i].Attributes ["name"].Value;
							}
							if (parentNode.DocumentElement.ChildNodes [i].Attributes ["scale"] != null) {
								// The same scale string is parsed three times, once per axis.
								this.arMon [monsterId].scale = new Vector3 (float.Parse (parentNode.DocumentElement.ChildNodes [i].Attributes ["scale"].Value) * 100f, float.Parse (parentNode.DocumentElement.ChildNodes [i].Attributes ["scale"].Value) * 100f, float.Parse (parentNode.DocumentElement.ChildNodes [i].Attributes ["scale"].Value) * 100f);
								
							} else {
								this.arMon [monsterId].scale = new Vector3 (100f, 100f, 100f);
								
							}
							if (parentNode.DocumentElement.ChildNodes [i].Attributes ["items"] != null) {
								this.arMon [monsterId].items = parentNode.DocumentElement.ChildNodes [i].Attributes ["items"].Value.Split (itemSeparator);
							}
							if (parentNode.DocumentElement.ChildNodes [i].Attributes ["effect"] != null) {
								this.arMon [monsterId].effect = parentNode.DocumentElement.ChildNodes [i].Attributes ["effect"].Value;
							} else {
								this.arMon [monsterId].effect = string.Empty;
							}
							if (parentNode.DocumentElement.ChildNodes [i].Attributes ["skill"] != null) {
								this.arMon [monsterId].skill = parentNode.DocumentElement.ChildNodes [i].Attributes ["skill"].Value.Split (new char[]{';'});
								
							} else {
								this.arMon [monsterId].skill = null;
								
							}
							// Each ";" entry is "slot,id,x,timeOut": fields 0, 1 and 3 are read
							// and field 2 is not. For example, "2,15,x,0.5" sets sound[2] active,
							// with id 15 and timeOut 0.5. The slot number must be 0..4, because
							// only five slots exist.
							if (parentNode.DocumentElement.ChildNodes [i].Attributes ["sound"] != null) {
								string[] soundParts = parentNode.DocumentElement.ChildNodes [i].Attributes ["sound"].Value.Split (new char[]{';'});
								this.arMon [monsterId].sound = new mysound[5];
								int index = 0;
								if (soundParts != null) {
									for (int j = 0; j < soundParts.Length; j++) {
										if (soundParts [j] != string.Empty) {
											string[] soundFields = soundParts [j].Split (new char[]{','});
											if (soundFields.Length > 2) {
												
												index = int.Parse (soundFields [0]);
												
												this.arMon [monsterId].sound [index].active = true;
												this.arMon [monsterId].sound [index].id = int.Parse (soundFields [1]);
												this.arMon [monsterId].sound [index].timeOut = float.Parse (soundFields [3]);
											}
										}
									}
								}
								
							} else {
								this.arMon [monsterId].sound = null;
							}
							// Format is "flag[;colour[;alpha]]". The colour goes through
							// lorvotro.ParseColor and the alpha through float.Parse.
							if (parentNode.DocumentElement.ChildNodes [i].Attributes ["goldmonster"] != null) {
								string[] goldParts = parentNode.DocumentElement.ChildNodes [i].Attributes ["goldmonster"].Value.Split (new char[]{';'});
								this.arMon [monsterId].goldenMonster = int.Parse (goldParts [0]);
								
								this.arMon [monsterId].glodenMonsterColor = Color.yellow;
								this.arMon [monsterId].glodenMonsterColorAlpha = 1f;
								if (goldParts.Length > 1) {
									this.arMon [monsterId].glodenMonsterColor = (Color)lorvotro.ParseColor (goldParts [1]);
								}
								if (goldParts.Length > 2) {
									this.arMon [monsterId].glodenMonsterColorAlpha = float.Parse (goldParts [2]);
								}
							} else {
								this.arMon [monsterId].goldenMonster = 0;
							}
							
							// Example: "3,abc;5,def,1" gives two entries, (3, "abc", forMove 0)
							// and (5, "def", forMove 1).
							if (parentNode.DocumentElement.ChildNodes [i].Attributes ["E4B"] != null) {
								string[] e4bParts = parentNode.DocumentElement.ChildNodes [i].Attributes ["E4B"].Value.Split (new char[]{';'});
								this.arMon [monsterId].e4b = new e4bstr[e4bParts.Length];
								
								for (int j = 0; j < e4bParts.Length; j++) {
									
									if (e4bParts [j] != string.Empty) {
										
										string[] e4bFields = e4bParts [j].Split (new char[]{','});
										this.arMon [monsterId].e4b [j].id = int.Parse (e4bFields [0]);
										this.arMon [monsterId].e4b [j].str = e4bFields [1];
										
										this.arMon [monsterId].e4b [j].forMove = 0;
										if (e4bFields.Length > 2) {
											
											this.arMon [monsterId].e4b [j].forMove = int.Parse (e4bFields [2]);
										}
										
									}
								}
							}
							
						}
					}
					
				}
			}
		}
	}
	
	
	/// <summary>
	/// Ignores slots out of range or without a token. Setting Config.lockMonster makes the next
	/// Update attach the selection marker and title.
	/// </summary>
	public void xulyClickMonsterNay (int idMon)
	{
		if (idMon < 0 || idMon > this.velvevelMonster.Length - 1)
			return;
		
		if (this.velvevelMonster [idMon].obj == null)
			return;
		this.velvevelMonster [idMon].obj.clickThisMonster ();
		Config.lockMonster = idMon;
	}
	
	/// <summary>
	/// Spawns a monster of type idmon at a fixed coordinate (136, 127) under sid 0, so sid 0 is
	/// also entered in the live list.
	/// </summary>
	public void createTestMonster (int idmon = 0)
	{
		MuCoord mcoord = new MuCoord ();
		mcoord.x = 136;
		mcoord.y = 127;
		this.velvevelMonster [0].obj = CreateMonster (mcoord, idmon, 0, 0, 0, 0, 500, 1);
	}
	
	/// <summary>
	/// Puts idmon in the first free entry. It does not check whether idmon is already listed, so
	/// two calls for one sid leave two entries, and removeToFreeLive clears only the first one.
	/// </summary>
	void insertToLiveFree (int idmon, int x = -1, int y = -1)
	{
		for (int i = 0; i < this.arrIndexLive.Length; i++) {
			if (this.arrIndexLive [i] == -1) {
				this.arrIndexLive [i] = idmon;
				
				return;
			}
		}
	}
	
	/// <summary>
	/// When the removed sid is the locked target, the shared marker is moved back under the "World"
	/// object and hidden, so it is not left in the monster's hierarchy. The lock is only cleared
	/// when the marker exists.
	/// </summary>
	public void removeToFreeLive (int idmon, int x = -1, int y = -1)
	{
		if (idmon == Config.lockMonster) {
			if (_selectMonster != null) {
				_selectMonster.transform.SetParent (GameObject.Find ("World").transform);
				_selectMonster.SetActive (false);
				Config.lockMonster = -1;
				lastSelect = -1;
			}
		}
		// Clears the first entry matching idmon and stops.
		for (int i = 0; i < this.arrIndexLive.Length; i++) {
			if (this.arrIndexLive [i] != -1) {
				if (this.arrIndexLive [i] == idmon) {
					this.arrIndexLive [i] = -1;
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns null outside stage 3. Type 0 forces direction 0. The sid enters the live list before
	/// the GameObject is built, and MonsterToken.install receives all remaining arguments.
	/// </summary>
	public  MonsterToken CreateMonster (MuCoord cord, int idmon, int dir = 0, int type = 0, int sid = 0, int isPet = 0, int timeMove = 500, int level = 1)
	{
		if(Config.stageState != 3) {
			return null;
		}
		if (type == 0) {
			dir = 0;
		}
		insertToLiveFree (sid);
		// Object name is "velvevelMons" followed by the sid, for example "velvevelMons42".
		GameObject gameObject = new GameObject ("velvevelMons" + sid);
		Util.GO.SetParent (gameObject.transform, World.goMonster.transform);
		Util.GO.SetLayer (gameObject, Util.GO.Layer.Monster);
		MonsterToken mytoken = gameObject.AddComponent<MonsterToken> ();
		mytoken.install (cord, idmon, dir, type, isPet, timeMove, level, sid);
		return mytoken;
	}
	
	/// <summary>
	/// "data" holds ","-separated entries, each with " "-separated fields: 0 sid, 1 state, 2 type,
	/// 3 monster id, 4-5 x and y, 6 direction, 8 isPet, 9 timeMove, 10 level, 11-12 hp values.
	/// State 1 spawns only into an empty slot, state 0 deletes, and other states are ignored.
	/// </summary>
	public void checkMonsterActive (XmlAttributeCollection pObj)
	{
		if(Config.stageState != 3) {
			return;
		}
		string[] entries = pObj ["data"].Value.Split (new string[]{","}, StringSplitOptions.None);
		
		
		// One coordinate object is reused for every entry; x and y are overwritten before each
		// spawn.
		MuCoord cord = new MuCoord ();
		for (int i = 0; i < entries.Length; i++) {
			if (!(entries [i] == string.Empty)) {
				string[] fields = entries [i].Split (new string[]{" "}, StringSplitOptions.None);
				
				int sid = int.Parse (fields [0]);
				if (sid >= 0 && sid < this.velvevelMonster.Length) {
					int state = int.Parse (fields [1]);
					
					
					
					if (this.velvevelMonster [sid].obj == null && state == 1) {
						int idmon = int.Parse (fields [3]);
						int dir = int.Parse (fields [6]);
						
						// Optional trailing fields keep these defaults when they are missing or
						// not numbers, because each parse's exception is swallowed.
						int isPet = 0;
						int timeMove = 500;
						int level = 1;
						int minhp = 100;
						int maxhp = 100;
						try {
							isPet = int.Parse (fields [8]);
						} catch {
						}
						try {
							timeMove = int.Parse (fields [9]);
						} catch {
						}
						try {
							level = int.Parse (fields [10]);
						} catch {
						}
						try {
							minhp = int.Parse (fields [11]);
						} catch {
						}
						try {
							maxhp = int.Parse (fields [12]);
						} catch {
						}
						
						
						
						cord.x = int.Parse (fields [4]);
						cord.y = int.Parse (fields [5]);
						if (this.velvevelMonster [sid].obj != null) {
							this.velvevelMonster [sid].obj.deleteFocus ();
						}
						this.velvevelMonster [sid].obj = CreateMonster (cord, idmon, dir, int.Parse (fields [2]), sid, isPet, timeMove, level);
						// The sid is stored on the token after install. The hp values are applied
						// next, through updateMyHPFIRST.
						this.velvevelMonster [sid].obj.myOp.sidMon = sid;
						this.velvevelMonster [sid].obj.updateMyHPFIRST (minhp, maxhp);
						
					} else if (state == 0) {
						if (this.velvevelMonster [sid].obj != null) {
							this.velvevelMonster [sid].obj.deleteme (-1);
						}
					}
					
					
				}
				
			}
		}
		
	}
	/// <summary>
	/// "dt" fields are " "-separated: 0 sid, 1-2 target position handed to moveToPos. An
	/// out-of-range sid returns before anything else.
	/// </summary>
	public void MonsterMoveTele (XmlAttributeCollection pObj)
	{
		
		string[] data1 = pObj ["dt"].Value.Split (new char[]{' '});
		int id = int.Parse (data1 [0]);
		if (id < 0 || id >= velvevelMonster.Length)
			return;
		if (this.velvevelMonster [id].obj != null) {
			this.velvevelMonster [id].obj.moveToPos (int.Parse (data1 [1]), int.Parse (data1 [2]));
			
		}
		
		print ("Ru ngu la :" + data1 [5]);
	}
	
	/// <summary>
	/// Deletes the token in the slot named by attribute "d", passing -1 to deleteme like the other
	/// removal paths.
	/// </summary>
	public void removeMonsterMonTeo (XmlAttributeCollection pObj)
	{
		int d = int.Parse (pObj ["d"].Value);
		if (d < 0 || d >= velvevelMonster.Length)
			return;
		
		if (this.velvevelMonster [d].obj != null) {
			this.velvevelMonster [d].obj.deleteme (-1);
		}
	}
	/// <summary>
	/// Same as removeMonsterMonTeo, but the slot comes from attribute "id".
	/// </summary>
	public void removeMonster (XmlAttributeCollection pObj)
	{
		int d = int.Parse (pObj ["id"].Value);
		if (d < 0 || d >= velvevelMonster.Length)
			return;
		
		if (this.velvevelMonster [d].obj != null) {
			this.velvevelMonster [d].obj.deleteme (-1);
		}
		
	}
	
	/// <summary>
	/// "dt" fields: 0 sid, 1-2 x and y, 3-4 path arguments, 5 monster id, 8-10 optional isPet,
	/// timeMove, level. An existing token follows the "path" attribute, and any failure there is
	/// swallowed. A move for an empty slot spawns the monster at x, y with direction 0 and type 0.
	/// </summary>
	public void monsterMove (XmlAttributeCollection pObj)
	{
		if(Config.stageState != 3) {
			return;
		}
		
		string[] data1 = pObj ["dt"].Value.Split (new string[]{" "}, StringSplitOptions.None);
		int sid = int.Parse (data1 [0]);
		int pathArg1 = int.Parse (data1 [3]);
		int pathArg2 = int.Parse (data1 [4]);
		int x = int.Parse (data1 [1]);
		int y = int.Parse (data1 [2]);
		MuCoord cord = new MuCoord ();
		cord.x = x;
		cord.y = y;
		if (this.velvevelMonster [sid].obj != null) {
			
			
			try { 
				this.velvevelMonster [sid].obj.gotoWithPath (x, y, pathArg1, pathArg2, -1, -1, pObj ["path"].Value);
			} catch
			{
				
			}
		} else {
			int isPet = 0;
			int timeMove = 500;
			int level = 1;
			try {
				
				isPet = int.Parse (data1 [8]);
			} catch {
			}
			try {
				timeMove = int.Parse (data1 [9]);
			} catch {
			}
			try {
				level = int.Parse (data1 [10]);
			} catch {
			}
			this.velvevelMonster [sid].obj = CreateMonster (cord, int.Parse (data1 [5]), 0, 0, sid, isPet, timeMove, level);
			
			this.velvevelMonster [sid].obj.myOp.sidMon = sid;
		}
		
	}
	
	/// <summary>
	/// "dt" fields: 0 monster slot, 1-3 hp values (3 is the damage), 4 attacker, 5 "1" when killed,
	/// 6-11 hit details (11 optional), 12 optional skill, 13 optional sleep time, which is 0 when
	/// left out.
	/// </summary>
	public void PlayerAttackTrungMonster (XmlAttributeCollection p)
	{
		if (p ["dt"] == null) {
			return;
		}
		string[] data = p ["dt"].Value.Split (new string[]{" "}, StringSplitOptions.None);
		int monIndex = int.Parse (data [0]);
		int attackerIndex = int.Parse (data [4]);
		if (this.velvevelMonster [monIndex].obj == null) {
			return;
		}
		gamerClass.hpobj item = new gamerClass.hpobj ();
		item.indexPlayer = -1;
		item.indexMon = -1;
		// Field 13 is optional, so the sleep time is 0 when it is missing.
		int sleepTime = data.Length > 13 ? int.Parse (data [13]) : 0;
		int luongmau = int.Parse (data [3]);
		
		// A hit by the local player fills the hpobj with the hit details and queues it via
		// addHpContent. A hit by anyone else only updates HP, or shows a miss when the damage is 0
		// or less, and queues nothing.
		if (attackerIndex == Config._aIndex) {
			
			item.luongmau = luongmau;
			item.rate = short.Parse (data [6]);
			item.manalost = short.Parse (data [7]);
			item.dontrungphat = short.Parse (data [8]);
			item.dontrimang = short.Parse (data [9]);
			item.rateluck = short.Parse (data [10]);
			if (data.Length > 11) {
				item.combo = short.Parse (data [11]);
			}
			
			item.indexMon = monIndex;
			this.velvevelMonster [monIndex].obj.updateHP (int.Parse (data [1]), int.Parse (data [2]), int.Parse (data [3]), data [5], item);
			gamerClass.addHpContent (item);
		} else {
			if (luongmau > 0) {
				this.velvevelMonster [monIndex].obj.updateHP (int.Parse (data [1]), int.Parse (data [2]), int.Parse (data [3]), data [5], item);
			} else {
				this.velvevelMonster [monIndex].obj.isMiss ();
			}
			
		}
		// Hit effects of the local player's attacks show only when Config.hienskillme is set, and
		// other attackers' effects only when Config.hienskill is set.
		if ((Config.hienskillme || attackerIndex != Config._aIndex) && (Config.hienskill || attackerIndex == Config._aIndex)) {
			if (data.Length > 12) {
				int skillId = int.Parse (data [12]);
				// Skills 126, 127 and 134 each add their own effect component to Config.effMc.
				// Other positive skill ids use the skill's efftrung, drawn 70 units above the
				// monster, and efftrung 89 gets different AddEff arguments.
				if (skillId == 126) {
					
					Config.effMc.AddComponent<Effectskill126> ().install (this.velvevelMonster [monIndex].obj.transform.localPosition, attackerIndex);
				} else if (skillId == 127) {
					
					Config.effMc.AddComponent<Effectskill127> ().install (this.velvevelMonster [monIndex].obj.transform.localPosition, attackerIndex);
				} else if (skillId == 134) {
					
					Config.effMc.AddComponent<effecttrungskill134> ().install (this.velvevelMonster [monIndex].obj.transform.localPosition, attackerIndex);
				} else {
					
					if (skillId > 0) {
						
						if (skillClass.skillArr [skillId].efftrung != -1) {
							
							Vector3 pos = new Vector3 (this.velvevelMonster [monIndex].obj.transform.localPosition.x, this.velvevelMonster [monIndex].obj.transform.localPosition.y + 70f, this.velvevelMonster [monIndex].obj.transform.localPosition.z);
							if (skillClass.skillArr [skillId].efftrung == 89) {
								lorvotro.AddEff (pos, skillClass.skillArr [skillId].efftrung, 4, 1f);
							} else {
								lorvotro.AddEff (pos, skillClass.skillArr [skillId].efftrung, 2, 100f);
							}
						}
					}
				}
			}
		}
		// A kill removes the token, passing the attacker index from field 4. Sleep is applied only
		// to a monster that survived and got a positive sleep time.
		if (data [5] == "1") {
			
			this.velvevelMonster [monIndex].obj.deleteme (int.Parse (data [4]));
		} else {
			if (sleepTime > 0) {
				this.velvevelMonster [monIndex].obj.sleepSkill (sleepTime);
			}
		}
		
		
	}
	/// <summary>
	/// "dt": 0 monster slot, 1 target player, 2 damage, 3 the target's hp left, 5 "1" for a
	/// dodge. Only cuaai == -1 is handled.
	/// </summary>
	public void showResultMonsterAttack (XmlAttributeCollection p, int cuaai = -1)
	{
		if(Config.stageState != 3) {
			return;
		}
		
		
		string[] data = p ["dt"].Value.Split (new string[]{" "}, StringSplitOptions.None);
		int index = int.Parse (data [0]);
		int mindex = int.Parse (data [1]);
		gamerClass.hpobj item = new gamerClass.hpobj ();
		item.indexPlayer = -1;
		item.indexMon = -1;
		item.indexPlayer = mindex;
		// Remembers which monster is attacking the local player.
		if (Config._aIndex == mindex) {
			Config.idQuaiTanCong = index;
		}
		// The hpobj is queued only when both the monster token and the target player object exist.
		if (cuaai == -1) {
			if (this.velvevelMonster [index].obj != null && World.arr [mindex].obj != null) {
				
				if (data [5] == "1") {
					
					// A dodge queues the entry with netranh = 1 and no damage amount.
					item.netranh = 1;
					
				} else {
					// A damage of 0 or less is queued as 0 and skips the hp update below.
					if (int.Parse (data [2]) <= 0) {
						item.luongmau = 0;
					} else {
						item.luongmau = int.Parse (data [2]);
						// The hp in field 3 is written to the local player only when it is the target.
						// A negative value clamps to 0 and kills the local player.
						if (Config._aIndex == mindex) {
							myPlayerStruct._pObject.lm1 = int.Parse (data [3]);
							if (myPlayerStruct._pObject.lm1 < 0) {
								myPlayerStruct._pObject.lm1 = 0;
								World.arr [Config._aIndex].obj.dieByMonster ();
							}
							newUIByVelvevel.loadDataForUIMauMana ();
						}
					}
				}
				
				gamerClass.addHpContent (item);
			}
		}
	}
	
	/// <summary>
	/// True when lorvotro.getKhoangCachVoiMonster returns at most 1 for the monster's cell. The
	/// slot must hold a token.
	/// </summary>
	public bool checkKhoangCachMonster (int idmon)
	{
		float distance = lorvotro.getKhoangCachVoiMonster (this.velvevelMonster [idmon].obj.myCord.x, this.velvevelMonster [idmon].obj.myCord.y);
		if (distance > 1f) {
			return false;
		} else {
			return true;
		}
	}
	
	/// <summary>
	/// Returns false for a skill id outside skillArr; otherwise it compares the same distance with
	/// the skill's dist. Example: dist 3 and distance 2.5 give true.
	/// </summary>
	public bool checkKhoangCachMonsterSkill (int idmon, int skill)
	{
		if (skill < 0 || skill >= skillClass.skillArr.Length) {
			return false;
		}
		
		int dist = skillClass.skillArr [skill].dist;
		float distance = lorvotro.getKhoangCachVoiMonster (this.velvevelMonster [idmon].obj.myCord.x, this.velvevelMonster [idmon].obj.myCord.y);
		if (distance > dist) {
			return false;
		} else {
			return true;
		}
	}
	
	/// <summary>
	/// Calls deleteFaster on every listed monster and frees its entry. This method clears only
	/// arrIndexLive.
	/// </summary>
	public void removeAll ()
	{
		for (int i = 0; i < this.arrIndexLive.Length; i++) {
			if (this.arrIndexLive [i] != -1) {
				this.velvevelMonster [this.arrIndexLive [i]].obj.deleteFaster ();
				this.arrIndexLive [i] = -1;
			}
		}
	}
	
	/// <summary>
	/// Skips type 3 monsters. With kcx 0 it returns the nearest sid; otherwise it returns the first
	/// sid in list order within kcx. Example: distances 4, 2, 3 give the 2 for kcx 0, and the 4 for
	/// kcx 5. It returns -1 when nothing qualifies, and bestDistance -1 is the "nothing found"
	/// marker.
	/// </summary>
	public int findMonsterFreeForAttack (int kcx = 0)
	{
		float bestDistance = -1f;
		int bestSlot = -1;
		float distance = 0f;
		for (int i = 0; i < this.arrIndexLive.Length; i++) {
			if (this.arrIndexLive [i] != -1) {
				
				if (this.velvevelMonster [this.arrIndexLive [i]].obj.myOp.type == 3) {
					continue;
				}
				
				distance = lorvotro.getKhoangCachVoiMonster (this.velvevelMonster [this.arrIndexLive [i]].obj.myCord.x, this.velvevelMonster [this.arrIndexLive [i]].obj.myCord.y);
				if (kcx == 0) {
					if (bestDistance == -1f) {
						bestDistance = distance;
						bestSlot = i;
					} else if (bestDistance > distance) {
						bestDistance = distance;
						bestSlot = i;
					}
				} else {
					if (distance <= (float)kcx) {
						bestDistance = distance;
						bestSlot = i;
						break;
					}
				}
			}
		}
		if (bestDistance != -1f) {
			return this.arrIndexLive [bestSlot];
		}
		return -1;
	}
	
	/// <summary>
	/// Works only while no monster is locked. It returns the first sid in list order within kc, not
	/// the nearest one, and skips empty slots and type 3 monsters.
	/// </summary>
	public int getMonster (int kc = 1)
	{
		float distance = 0f;
		if (Config.lockMonster == -1) {
			for (int i = 0; i < this.arrIndexLive.Length; i++) {
				if (this.arrIndexLive [i] != -1) {
					if (this.velvevelMonster [this.arrIndexLive [i]].obj != null) {
						
						if (this.velvevelMonster [this.arrIndexLive [i]].obj.myOp.type != 3)
						{
							distance = lorvotro.getKhoangCachVoiMonster (this.velvevelMonster [this.arrIndexLive [i]].obj.myCord.x, this.velvevelMonster [this.arrIndexLive [i]].obj.myCord.y);
							
							if (distance <= kc) {
								
								return this.arrIndexLive [i];
							}
						}
					}
				}
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// "dt" fields: 0 sid, 1 and 5 passed to attack, 3-4 the cell the token is then sent to.
	/// </summary>
	public void monsterAttack (XmlAttributeCollection pObj)
	{
		string[] data = pObj ["dt"].Value.Split (new string[]{" "}, StringSplitOptions.None);
		int monIndex = int.Parse (data [0]);
		if (this.velvevelMonster [monIndex].obj != null) {
			this.velvevelMonster [monIndex].obj.attack (int.Parse (data [1]), int.Parse (data [5]));
			this.velvevelMonster [monIndex].obj.gotoPos (new MuCoord{x = int.Parse (data [3]), y = int.Parse (data [4])});
		}
	}
	
	/// <summary>
	/// Runs the hit test synchronously on the calling thread and returns its result.
	/// </summary>
	public bool checkSkillVsAllMonster (skillClass.objSkillForAttack xobj, bool xuyenkhong = false, bool quatinh = false)
	{
		bool retn = false;
		retn = this.OnThreadcheckSkillVsAllMonster (xobj, xuyenkhong, quatinh);
		
		
		return retn;
	}
	
	/// <summary>
	/// Only the local caster's skills (isMe 1) are tested. Each target must be within distxx of the
	/// caster position bod. Then a skill with range &gt; 0 hits targets within range of the impact
	/// cell, and a skill with range 0 hits only a target on exactly that cell. Example: dist 5 and
	/// range 2 hit a monster 4 from the caster and 1.5 from the impact, but never one 6 from the
	/// caster.
	/// </summary>
	public bool OnThreadcheckSkillVsAllMonster (skillClass.objSkillForAttack xobj, bool xuyenkhong = false, bool skillqua = false)
	{
		if (xobj.isMe != 1) {
			return false;
		}
		Vector2 simpletoado = lorvotro.getSimpleToaDo (xobj.x, xobj.z);
		if (xobj.arTrung == null) {
			xobj.arTrung = new int[10];
		}
		float distance = 0f;
		int distxx = skillClass.skillArr [xobj.loaiSkill].dist;
		Vector2 bod = new Vector2 (myPlayerStruct._pObject.pX, myPlayerStruct._pObject.pY);
		// With skillqua set, reach is measured from posQuaTinh with a fixed distance of 6 instead
		// of the caster and the skill's dist.
		if (skillqua == true) {
			
			distxx = 6;
			bod = myPlayerStruct._pObject.posQuaTinh;
		}
		// Without xuyenkhong the first hit sends its packet and returns true. With xuyenkhong
		// every hit is sent and counted, and the result is true when the count is above 0.
		int hitCount = 0;
		float now = Time.time;
		// Maps 30-39 treat every other living player as a target. Elsewhere players are tested
		// only when the local player's nonpkStatus is not 1: all non-protected players with
		// pkstatus 1, or else the Config.arcothepk list when tudongphancong is on.
		if (Config.myMapId >= 30 && Config.myMapId < 40) {
			for (int i = 0; i < World.arr.Length; i++) {
				
				if (World.arr [i].obj != null) {
					if (Config._aIndex == i) {
						continue;
					}
					if (World.arr [i].obj.isDie) {
						continue;
					}
					distance = gamerClass.getkhoangcach (bod.x, bod.y, (float)World.arr [i].obj.Coord.x, (float)World.arr [i].obj.Coord.y);
					
					if (distance > (float)distxx) {
						continue;
					}
					
					if (skillClass.skillArr [xobj.loaiSkill].range > 0) {
						distance = gamerClass.getkhoangcach (simpletoado.x, simpletoado.y, (float)World.arr [i].obj.Coord.x, (float)World.arr [i].obj.Coord.y);
						if (distance <= (float)skillClass.skillArr [xobj.loaiSkill].range) {
							Config.dProtocols.pktrungroi (i, xobj.loaiSkill, xobj.isMe, xobj.loaiSkill);
							
							if (xuyenkhong == false) {
								
								return true;
							} else {
								hitCount++;
							}
						}
						
					} else {
						if (simpletoado.x == (float)World.arr [i].obj.Coord.x && simpletoado.y == (float)World.arr [i].obj.Coord.y) {
							Config.dProtocols.pktrungroi (i, xobj.loaiSkill, xobj.isMe, xobj.loaiSkill);
							if (xuyenkhong == false) {
								return true;
							} else {
								
								hitCount++;
							}
						}
					}
				}
			}
		} else if (World.arr [Config._aIndex].obj.nonpkStatus != 1) {
			
			if (World.arr [Config._aIndex].obj.pkstatus == 1) {
				for (int i = 0; i < World.arr.Length; i++) {
					
					if (World.arr [i].obj != null) {
						if (Config._aIndex == i) {
							continue;
						}
						if (World.arr [i].obj.isDie) {
							continue;
						}
						if (World.arr [i].obj.nonpkStatus == 1) {
							continue;
						}
						distance = gamerClass.getkhoangcach (bod.x, bod.y, (float)World.arr [i].obj.Coord.x, (float)World.arr [i].obj.Coord.y);
						if (distance > (float)distxx) {
							
							continue;
						}
						
						if (skillClass.skillArr [xobj.loaiSkill].range > 0) {
							distance = gamerClass.getkhoangcach (simpletoado.x, simpletoado.y, (float)World.arr [i].obj.Coord.x, (float)World.arr [i].obj.Coord.y);
							if (distance <= (float)skillClass.skillArr [xobj.loaiSkill].range) {
								Config.dProtocols.pktrungroi (i, xobj.loaiSkill, xobj.isMe, xobj.loaiSkill);
								
								if (xuyenkhong == false) {
									
									return true;
								} else {
									hitCount++;
								}
							}
							
						} else {
							if (simpletoado.x == (float)World.arr [i].obj.Coord.x && simpletoado.y == (float)World.arr [i].obj.Coord.y) {
								Config.dProtocols.pktrungroi (i, xobj.loaiSkill, xobj.isMe, xobj.loaiSkill);
								if (xuyenkhong == false) {
									return true;
								} else {
									
									hitCount++;
								}
							}
							
							
						}
						
					}
				}
				
			} else {
				if (Config.tudongphancong) {
					for (int i = 0; i < Config.arcothepk.Length; i++) {
						
						if (Config.arcothepk [i] != -1) {
							// Out-of-range entries in arcothepk are reset to -1 here, so later
							// passes skip them.
							if (Config.arcothepk [i] < 0 || Config.arcothepk [i] >= Config.maxPlayer) {
								Config.arcothepk [i] = -1;
							} else {
								if (Config.arcothepk [i] == Config._aIndex) {
									continue;
								}
								if (World.arr [Config.arcothepk [i]].obj != null) {
									if (!World.arr [Config.arcothepk [i]].obj.checkPK ()) {
										continue;
									}
									if (World.arr [Config.arcothepk [i]].obj.nonpkStatus == 1) {
										continue;
									}
									distance = gamerClass.getkhoangcach (bod.x, bod.y, (float)World.arr [Config.arcothepk [i]].obj.Coord.x, (float)World.arr [Config.arcothepk [i]].obj.Coord.y);
									if (distance > (float)distxx) {
										
										continue;
									}
									
									if (skillClass.skillArr [xobj.loaiSkill].range > 0) {
										distance = gamerClass.getkhoangcach (simpletoado.x, simpletoado.y, (float)World.arr [Config.arcothepk [i]].obj.Coord.x, (float)World.arr [Config.arcothepk [i]].obj.Coord.y);
										if (distance <= (float)skillClass.skillArr [xobj.loaiSkill].range) {
											Config.dProtocols.pktrungroi (Config.arcothepk [i], xobj.loaiSkill, xobj.isMe, xobj.loaiSkill);
											
											if (xuyenkhong == false) {
												
												return true;
											} else {
												hitCount++;
											}
										}
										
									} else {
										if (simpletoado.x == (float)World.arr [Config.arcothepk [i]].obj.Coord.x && simpletoado.y == (float)World.arr [Config.arcothepk [i]].obj.Coord.y) {
											Config.dProtocols.pktrungroi (Config.arcothepk [i], xobj.loaiSkill, xobj.isMe, xobj.loaiSkill);
											if (xuyenkhong == false) {
												return true;
											} else {
												
												hitCount++;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		
		
		// Players are tested before monsters, so a non-piercing skill that hits a player never
		// reaches this loop. Monsters that fail checkOkeDamage, are type 3 or are not ready are
		// skipped.
		for (int i = 0; i < this.arrIndexLive.Length; i++) {
			if (this.arrIndexLive [i] != -1 && this.velvevelMonster [this.arrIndexLive [i]].obj != null) {
				
				if (!this.velvevelMonster [this.arrIndexLive [i]].obj.checkOkeDamage ()) {
					continue;
				}
				
				if (this.velvevelMonster [this.arrIndexLive [i]].obj.myOp.type == 3 || !this.velvevelMonster [this.arrIndexLive [i]].obj.getReady ()) {
					continue;
				}
				
				distance = gamerClass.getkhoangcach (bod.x, bod.y, (float)this.velvevelMonster [this.arrIndexLive [i]].obj.myCord.x, (float)this.velvevelMonster [this.arrIndexLive [i]].obj.myCord.y);
				
				if (distance > (float)distxx) {
					continue;
				}
				
				if (skillClass.skillArr [xobj.loaiSkill].range > 0) {
					distance = gamerClass.getkhoangcach (simpletoado.x, simpletoado.y, (float)this.velvevelMonster [this.arrIndexLive [i]].obj.myCord.x, (float)this.velvevelMonster [this.arrIndexLive [i]].obj.myCord.y);
					if (distance <= (float)skillClass.skillArr [xobj.loaiSkill].range) {
						// lastdamage is stamped with this call's Time.time before the hit is
						// reported to the server.
						this.velvevelMonster [this.arrIndexLive [i]].obj.lastdamage = now;
						
						
						Config.dProtocols.sendMonsterBiPlayerAttackTrung (this.arrIndexLive [i], xobj.loaiSkill, xobj.isMe, xobj.loaiSkill);
						
						
						
						if (xuyenkhong == false) {
							
							return true;
						} else {
							hitCount++;
						}
					}
					
				} else {
					if (simpletoado.x == (float)this.velvevelMonster [this.arrIndexLive [i]].obj.myCord.x && simpletoado.y == (float)this.velvevelMonster [this.arrIndexLive [i]].obj.myCord.y) {
						this.velvevelMonster [this.arrIndexLive [i]].obj.lastdamage = now;
						
						
						
						Config.dProtocols.sendMonsterBiPlayerAttackTrung (this.arrIndexLive [i], xobj.loaiSkill, xobj.isMe, xobj.loaiSkill);
						
						
						
						if (xuyenkhong == false) {
							
							return true;
						} else {
							hitCount++;
						}
					}
					
				}
			}
		}
		
		if (hitCount > 0) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Same deletion as removeMonster, but with the slot given directly.
	/// </summary>
	public void deleteMonster (int mid)
	{
		if (this.velvevelMonster [mid].obj != null) {
			this.velvevelMonster [mid].obj.deleteme (-1);
		}
	}
	
	/// <summary>
	/// Plays an attack on the token with both arguments -1.
	/// </summary>
	public void monsterAttack (int aix)
	{
		if (this.velvevelMonster [aix].obj != null) {
			this.velvevelMonster [aix].obj.attack (-1, -1);
		}
	}
	
	
	
	/// <summary>
	/// Finds the title objects on first use. Showing reads the name from arMon via the locked
	/// token's idmon, so Config.lockMonster must hold a live slot. The box is sized to the text and
	/// centred on x 400; for example, a width of 120 gives x 340. Hiding also moves the marker back
	/// under "World".
	/// </summary>
	public void showthongtin (bool show)
	{
		if (titlemonster == null) {
			titlemonster = GameObject.Find ("newUIByVelvevel/otherUI/titlemonster");
			titlemonstertext = GameObject.Find ("newUIByVelvevel/otherUI/titlemonster/Text");
		}
		// Reset first, so dangshow stays false when the title object was not found.
		dangshow = false;
		if (titlemonster != null) {
			
			if (show) {
				dangshow = true;
				Text txt = titlemonstertext.GetComponent<Text> ();
				RectTransform rect = titlemonster.GetComponent<RectTransform> ();
				txt.text = arMon [velvevelMonster [Config.lockMonster].obj.idmon].name;
				float wid = txt.preferredWidth;
				float hei = txt.preferredHeight;
				rect.sizeDelta = new Vector2 (wid, hei);
				rect.anchoredPosition = new Vector2 (400f - (wid / 2), -5f);
			} else {
				if (_selectMonster != null) {
					_selectMonster.transform.SetParent (GameObject.Find ("World").transform);
					_selectMonster.SetActive (false);
				}
			}
			titlemonster.SetActive (show);
		}
	}
	
	
	void hidecommandwindow ()
	{
		newUIByVelvevel.commandwindow.SetActive (false);
	}
	
	/// <summary>
	/// Toggles the command window; the player title button is wired to this.
	/// </summary>
	public void showhidecommand ()
	{
		print ("Show me command :" + newUIByVelvevel.commandwindow.activeSelf);
		newUIByVelvevel.commandwindow.SetActive (!newUIByVelvevel.commandwindow.activeSelf);
	}
	
	/// <summary>
	/// On first use it finds the title objects, hooks the button to showhidecommand and hides the
	/// title. Showing sets the locked player's tennv at a fixed position and activates the marker.
	/// Hiding clears Config.lockPlayer, closes the command window and moves the marker back under
	/// "World".
	/// </summary>
	public void showthongtinPlayer (bool show)
	{
		if (titlePlayer == null) {
			
			titlePlayer = GameObject.Find ("newUIByVelvevel/otherUI/titleplayer");
			titlePlayertext = GameObject.Find ("newUIByVelvevel/otherUI/titleplayer/Text");
			Button __btnclick = titlePlayer.GetComponent<Button> ();
			__btnclick.onClick.AddListener (delegate() {
				
				
				showhidecommand ();
			});
			titlePlayer.SetActive (false);
			print ("Ok setup here???");
		}
		
		
		
		dangshowPlayer = false;
		if (titlePlayer != null) {
			
			if (show) {
				dangshowPlayer = true;
				Text txt = titlePlayertext.GetComponent<Text> ();
				RectTransform rect = titlePlayer.GetComponent<RectTransform> ();
				txt.text = World.arr [Config.lockPlayer].obj.tennv;
				
				
				
				
				rect.anchoredPosition = new Vector2 (325f, 0f);
				
				_selectPlayer.SetActive (true);
				
			} else {
				if (_selectPlayer != null) {
					Config.lockPlayer = -1;
					hidecommandwindow ();
					_selectPlayer.transform.SetParent (GameObject.Find ("World").transform);
					
					_selectPlayer.SetActive (false);
					
				}
			}
			titlePlayer.SetActive (show);
		}
	}
	
	
	/// <summary>
	/// "id" holds "sid;a;b", and a and b are passed to the token's addEffect.
	/// </summary>
	public void effectMonsterSkill (XmlAttributeCollection xxx)
	{
		string[] par = xxx ["id"].Value.Split (new char[]{';'});
		int id = int.Parse (par [0]);
		if (id < 0 || id >= velvevelMonster.Length)
			return;
		if (this.velvevelMonster [id].obj != null) {
			this.velvevelMonster [id].obj.addEffect (int.Parse (par [1]), int.Parse (par [2]));
		}
		
	}
	
	
	/// <summary>
	/// Resets a remembered selection whose marker object is gone, so that the next check finds it
	/// again. Titles are hidden once their lock is cleared, and only then are both selections
	/// reconciled.
	/// </summary>
	public  void Update ()
	{
		
		if (lastSelect != -1) {
			if (_selectMonster == null) {
				lastSelect = -1;
			}
		}
		if (lastselectplayer != -1) {
			if (_selectPlayer == null) {
				lastselectplayer = -1;
			}
		}
		if (dangshow == true) {
			if (Config.lockMonster == -1) {
				
				showthongtin (false);
				
			}
		}
		if (dangshowPlayer == true) {
			if (Config.lockPlayer == -1) {
				showthongtinPlayer (false);
				
			}
		}
		checkSelectPlayer ();
		checkSelectMonster ();
		
		
	}
	
	/// <summary>
	/// When the lock moves to a living player, the marker is found once at "World/selectPlayer" and
	/// parented under the player's body 100 units down, and the title is shown. Any exception there
	/// is swallowed, and lastselectplayer then keeps its old value, so the attempt repeats next
	/// frame.
	/// </summary>
	void checkSelectPlayer ()
	{
		if (Config.lockPlayer != -1) {
			if (lastselectplayer != Config.lockPlayer) {
				if (World.arr [Config.lockPlayer].obj != null && World.arr [Config.lockPlayer].obj.isDie == false) {
					if (_selectPlayer == null) {
						_selectPlayer = GameObject.Find ("World/selectPlayer");
					}
					try {
						if (_selectPlayer != null) {
							
							_selectPlayer.transform.SetParent (World.arr [Config.lockPlayer].obj.body.transform);
	
							_selectPlayer.SetActive (true);
							lastselectplayer = Config.lockPlayer;
							
							_selectPlayer.transform.localPosition = new Vector3 (0, -100, 0);
							print ("Here roi ");
							
							showthongtinPlayer (true);
							
						} else {
							lastselectplayer = 1;
						}
					} catch {
					}
				}
				
			}
		} else {
			// After the lock is cleared, the marker and title are hidden once; lastselectplayer =
			// -1 stops this from repeating.
			if (lastselectplayer != -1) {
				if (_selectPlayer != null) {
					_selectPlayer.SetActive (false);
					showthongtinPlayer (false);

				}
			}
			lastselectplayer = -1;
		}
	}
	
	/// <summary>
	/// Same flow for monsters: it needs a ready token, finds "World/selectMon" once and parents it
	/// under the token's gotken at local zero. Clearing the lock hides the marker and title.
	/// </summary>
	void checkSelectMonster ()
	{
		if (Config.lockMonster != -1) {
			if (lastSelect != Config.lockMonster) {
				if (velvevelMonster [Config.lockMonster].obj != null && velvevelMonster [Config.lockMonster].obj.getReady() ) {
					
					if (_selectMonster == null) {
						_selectMonster = GameObject.Find ("World/selectMon");
					}
					try {
						if (_selectMonster != null) {
							_selectMonster.transform.SetParent (velvevelMonster [Config.lockMonster].obj.gotken.transform);
	
							_selectMonster.SetActive (true);
							lastSelect = Config.lockMonster;
							_selectMonster.transform.localPosition = Vector3.zero;
							
							
							
							showthongtin (true);
							
						} else {
							lastSelect = 1;
						}
					} catch {
					}
				}
				
			}
		} else {
			if (lastSelect != -1) {
				if (_selectMonster != null) {
					_selectMonster.SetActive (false);
					showthongtin (false);
				}
			}
			lastSelect = -1;
		}
	}
}
