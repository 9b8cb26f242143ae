/*
 * Drives the local player's automatic play each frame. Nothing runs while the client is
 * disconnected or the player is asleep. Walking to and picking up a flagged item comes first.
 * Then, when auto is on in the UI, the player either strikes back at the monster that attacked it
 * or hunts a free monster and uses skills on it. State is shared through Config statics and the
 * field idQuaiForAuto, which checkAuto must set before calling Tancongskill. Following another
 * player runs apart, as a coroutine that restarts itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MuGlobal;

/// <summary>
/// Ai process.
/// </summary>
public class AiProcess : World {
	/// <summary>
	/// -1 means no target; any other value is an index into velvevelMonster.
	/// </summary>
	private int idQuaiForAuto = -1;
	/// <summary>
	/// Overwritten from newUIByVelvevel.autois at the start of every checkAuto, so the value set in
	/// Start only lasts until the first check.
	/// </summary>
	private bool auto;
	/// <summary>
	/// Time of the last monster search pass; the search branch runs at most once per second.
	/// </summary>
	private float timeLastCheckAuto;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		this.auto = true;
		this.timeLastCheckAuto = Time.time;
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		// Any nonzero disconnectint skips all automatic actions for this frame.
		if(disconnectfromserver.disconnectint != 0) {
			return;
		}
		checkAuto ();
	}
	/// <summary>
	/// Dangtimquai this instance.
	/// </summary>
	private int dangtimquai = 0;
	/// <summary>
	/// Index into World.arr of the followed player; huyFollow sets -1, which makes the next
	/// checkTheoSau pass stop the chain.
	/// </summary>
	private int theosauPlayer = 0;
	public void huyFollow(){
		this.theosauPlayer = -1;
	}
	public void theoSauPlayerFun(){
		if(Config.lockPlayer == -1) {
			return;
		}
		this.theosauPlayer = Config.lockPlayer;
		this.StartCoroutine("checkTheoSau");
	}
	/// <summary>
	/// Runs one follow pass, then starts itself again after one second. Any failed guard ends the
	/// chain with yield break: stage below 3, index out of range, or target missing or dead.
	/// Following then stays off until theoSauPlayerFun runs again.
	/// </summary>
	IEnumerator checkTheoSau(){
		if(Config.stageState < 3) yield break;
		if(theosauPlayer < 0 || theosauPlayer >= Config.maxPlayer) yield break;
		if(World.arr[theosauPlayer].obj == null) yield break;
		if(World.arr[theosauPlayer].obj.isDie) yield break;
		int kc = gamerClass.getkhoangcachINT(myPlayerStruct._pObject.pX, myPlayerStruct._pObject.pY, World.arr[theosauPlayer].obj.Coord.x, World.arr[theosauPlayer].obj.Coord.y);
				// Moves only when the target is more than one tile away and the local player is
				// idle, heading to the target's lastPos.
				if(kc > 1 && !World.arr[Config._aIndex].obj.State.isMove) {
					World.arr[Config._aIndex].obj.moveToPos(World.arr[theosauPlayer].obj.lastPos);
					
				}
		yield return new WaitForSeconds(1f);
		this.StartCoroutine("checkTheoSau");
		yield break;
	}
	/// <summary>
	/// dangnhatzen marks that the first move toward the item was issued. dangsendnhatzen and
	/// dangnhatitemidnay mark that a pickup request for that id was sent.
	/// </summary>
	bool dangsendnhatzen = false;
	bool dangnhatzen = false;
	int dangnhatitemidnay = -1;
	float lasttimenhatitem = 0;
	/// <summary>
	/// Returns true when item pickup owns this frame, so checkAuto skips combat. Within one second
	/// of lasttimenhatitem it returns false. The timestamp is only stamped on paths that reach the
	/// end, not on the early returns.
	/// </summary>
	private bool checknhatzen(){
		bool ketquacuocnhaytrave = false;
		if(Time.time - this.lasttimenhatitem < 1f) {
			return ketquacuocnhaytrave;
		}
		if(Config.myIdNhat == -1) {
			this.dangnhatzen = false;
			this.dangsendnhatzen = false;
			this.dangnhatitemidnay = -1;
		}else {
			if(!this.dangnhatzen) {
				this.dangnhatzen = true; //chi di tung item thoi
				// The item's world x and z are converted to tile coordinates for gotoPos.
				Vector2 toado = lorvotro.getSimpleToaDo(Config.posItemAutonhat.x, Config.posItemAutonhat.z);
				World.arr[Config._aIndex].obj.gotoPos(new MuCoord(){x =(int) toado.x,y=(int)toado.y});
				return true;
			}
			
			if(this.dangsendnhatzen) {
				// If the same id is flagged again after its request was sent, keep blocking combat
				// without sending again.
				if(Config.myIdNhat == this.dangnhatitemidnay) {
					if(this.dangnhatitemidnay != -1) {
						return true;
					}
				}
			}
			if(!World.arr[Config._aIndex].obj.State.isMove) {
				Vector2 toado1 = lorvotro.getSimpleToaDo(Config.posItemAutonhat.x, Config.posItemAutonhat.z);
				float dkcc2 = gamerClass.getkhoangcach(toado1.x, toado1.y, World.arr[Config._aIndex].obj.Coord.x, World.arr[Config._aIndex].obj.Coord.y);
				// At a distance of 1 or less the request is sent and myIdNhat cleared, so the next
				// call takes the reset branch.
				if(dkcc2 <=1) {
					//neu gan roi
					this.dangsendnhatzen = true;
					this.dangnhatzen = false;
					this.dangnhatitemidnay = Config.myIdNhat;
					Config.velvevelItemClass.NhatItemsNay(Config.myIdNhat);
					Config.myIdNhat = -1;
					return true;
				}
				World.arr[Config._aIndex].obj.gotoPos(new MuCoord(){x =(int) toado1.x,y=(int)toado1.y});
				return true;
			}else {
				// Still walking: report busy and stamp the time, so the next pickup check waits a
				// second.
				ketquacuocnhaytrave = true;	
			}
		}
		this.lasttimenhatitem = Time.time;
		return ketquacuocnhaytrave;
	}
	/// <summary>
	/// Slot index where the next rotation scan starts.
	/// </summary>
	int lastskill = 0;
	/// <summary>
	/// Fires at most one configured skill per call, rotating over bangskillauto. A slot value of 0
	/// is empty; other values are 1-based indexes into dShotCutSkill. Example: slots {3,0,5,0} with
	/// lastskill 0 use dShotCutSkill[2], then lastskill is 1. The next call skips slot 1 and uses
	/// skill 5, leaving lastskill 3. A call with no hit bumps lastskill to 4, which resets to 0
	/// next time.
	/// </summary>
	void Tancongskill(){
		if(World.arr[Config._aIndex].obj.State.isMove) return;
		if(this.lastskill > 3) this.lastskill = 0;
		
		for(int i=this.lastskill;i < Config.bangskillauto.Length;i++) {
			if(Config.bangskillauto[i] != 0) {
				this.lastskill = i +1;
				if(!World.arr[Config._aIndex].obj.State.isMove) {
					
								
					// In range: face the monster and press the slot; otherwise walk to it.
					// idQuaiForAuto is used unchecked here.
					if(Config.velvevelMonsterClass.checkKhoangCachMonsterSkill(idQuaiForAuto, Config.velvevelSkillClass.dShotCutSkill[Config.bangskillauto[i] - 1].sID)) {
						World.arr[Config._aIndex].obj.chuyenHuongTheoPos(Config.velvevelMonsterClass.velvevelMonster[idQuaiForAuto].obj.myCord.x, Config.velvevelMonsterClass.velvevelMonster[idQuaiForAuto].obj.myCord.y);
						newUIByVelvevel.clickSkillSlot(Config.bangskillauto[i]);
					}else {
						World.arr[Config._aIndex].obj.gotoPos(Config.velvevelMonsterClass.velvevelMonster[idQuaiForAuto].obj.myCord);
					}
				}
				return;
			}
		}
		this.lastskill ++;
	}
	void checkAuto() {
		if(Config._aIndex != -1 && World.arr[Config._aIndex].obj != null) {
			if(World.arr[Config._aIndex].obj.checkSleep()) return;
		}
		
		this.auto = newUIByVelvevel.autois;
		// Pickup takes priority over combat.
		if(checknhatzen()) {
			return;
		}
		if(this.auto) {
			
			// Retaliation mode. With no lock, a ready attacker from idQuaiTanCong becomes
			// lockMonster. Once locked and ready, the lock is attacked through Tancongskill.
			if(!Config.autoDanhQuai) {
				//khong bat auto quai, ta se danh quai bi tan cong
				if(Config.autoDanhQuaiKhiBiTanCong) {
					//danh khi bi tan cong
					if(Config.lockMonster == -1) {
						if(Config.idQuaiTanCong >=0 && Config.idQuaiTanCong < Config.velvevelMonsterClass.velvevelMonster.Length) {
							if(Config.velvevelMonsterClass.velvevelMonster[Config.idQuaiTanCong].obj != null && Config.velvevelMonsterClass.velvevelMonster[Config.idQuaiTanCong].obj.getReady()) {
								Config.lockMonster = Config.idQuaiTanCong;
							}
						}
					}else {
						if(Config.lockMonster != -1) {
							//dang danh quai
							if(Config.velvevelMonsterClass.velvevelMonster[Config.lockMonster].obj != null && Config.velvevelMonsterClass.velvevelMonster[Config.lockMonster].obj.getReady()) {
									if(!World.arr[Config._aIndex].obj.State.isMove) {
										idQuaiForAuto = Config.lockMonster;
										Tancongskill();
									}
									return;
							}
							
						}
					}
					
					
				}
			}else {
				// A ready current target is attacked on every idle frame, without waiting for the
				// once-per-second search.
				if(idQuaiForAuto != -1 && Config.velvevelMonsterClass.velvevelMonster[idQuaiForAuto].obj != null && Config.velvevelMonsterClass.velvevelMonster[idQuaiForAuto].obj.getReady()) {
					if(!World.arr[Config._aIndex].obj.State.isMove) {
							
						Tancongskill();
						
					}
					return;
				}
			
				if(Time.time - this.timeLastCheckAuto > 1f) { //1 giay 1 lan
				    if(World.arr[Config._aIndex].obj != null) {
						if(idQuaiForAuto != -1) {
							if(!Config.velvevelMonsterClass.velvevelMonster[idQuaiForAuto].obj.getReady()) {
								//tim thang khac thang nay
								idQuaiForAuto = -1;
								this.dangtimquai = 0;
							}
						}
						
						if(!World.arr[Config._aIndex].obj.getTanCong()) {
								// dangtimquai is 0 when a search is needed and 2 when a target is
								// held; 1 only lasts during the search call.
								if(this.dangtimquai == 0) {
									this.dangtimquai = 1;
									// Returns -1 when no free monster is found, which resets
									// dangtimquai to 0.
									idQuaiForAuto = Config.velvevelMonsterClass.findMonsterFreeForAttack(0);
									if(idQuaiForAuto != -1) {
										this.dangtimquai = 2;
										
									}else {
										this.dangtimquai = 0;
									}
								} else if(this.dangtimquai == 2) {
									
									if(Config.velvevelMonsterClass.velvevelMonster[idQuaiForAuto].obj == null) {
										this.dangtimquai = 0;
										idQuaiForAuto = -1;
									}else {
										// On death the target is cleared, auto is turned off
										// through the UI, and dieByMonster runs.
										if(World.arr[Config._aIndex].obj.isDie) {
											//ngay tu vua chet
											this.dangtimquai = 0;
											idQuaiForAuto = -1;
											Config.isAuto = false;
											newUIByVelvevel.autoenanddis();
											World.arr[Config._aIndex].obj.dieByMonster();
											return;
										}
										if(!World.arr[Config._aIndex].obj.State.isMove) {
											
											if(Config.velvevelMonsterClass.checkKhoangCachMonster(idQuaiForAuto)) {
												
												// This phase presses skill slot 1 directly instead
												// of using the rotation.
												newUIByVelvevel.clickSkillSlot(1);
											}else {
												World.arr[Config._aIndex].obj.gotoPos(Config.velvevelMonsterClass.velvevelMonster[idQuaiForAuto].obj.myCord);
											}
										}
									}
								}
						}
				    }
				    //Wait for next Update...
				    this.timeLastCheckAuto = Time.time;
				}
			}
		}
		
		
	}
}
