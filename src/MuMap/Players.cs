/*
 * Creates the parent object for player characters and spawns characters under it. Init or
 * setupParent must run first, since they load the animator controller, create the "Players" object
 * that CreateCharacter parents to, and set two Config flags. Character options come from World.arr
 * when Config.stageState is 3, otherwise from Config.dSelect[who].
 */
using MuGlobal;
using MuMap;
using UnityEngine;
using System.Collections;
using MuPlayer;

namespace MuMap {
	public class Players : WorldScene {
		public MuPlayer.Character me;

		public RuntimeAnimatorController Animations;
		
		public byte[,] zones;
		public MapDataGround.Tile[,] tiles;

		public GameObject go;
		
		public IEnumerator Init() {
			InitGlobal();
			if(me){
			}
			InitWorld();
			
			Animations = (RuntimeAnimatorController)Resources.Load("Player/PlayerController", typeof(RuntimeAnimatorController));
			
			go = Util.GO.Create("Players", scene.transform, Util.GO.Layer.Players);
			
			Config.isReloadChonnhanvat = true;
			Config.buildList = 1;
			
			yield break;
		}
		
		public void setupParent(GameObject par){
						
			InitGlobal();
			InitWorld();
			
			scene = par;
			
			Animations = (RuntimeAnimatorController)Resources.Load("Player/PlayerController", typeof(RuntimeAnimatorController));
			
			go = Util.GO.Create("Players", scene.transform, Util.GO.Layer.Players);
			
			Config.isReloadChonnhanvat = true;
			Config.buildList = 1;
		}
	
		public MuPlayer.Character CreateCharacter(MuCoord coord, int ai, string tennv = "", int myCl = -1, bool isMe = false,int who = 0) {
			GameObject g = Util.Player.CreatePlayersGameObject(@"game_"+ai,go.transform);
			
			Util.GO.SetTag(g, Util.GO.Tag.Character);
			
			// me is overwritten on every call, so it holds the last character created, not
			// necessarily the local player.
			me = g.AddComponent<MuPlayer.Character>();
			me.aIndex = ai;
			me.isMe = isMe;

			if(Config.stageState==3)
				me.myOp = World.arr[ai].myOp;
			else{
				me.myOp = default(myPlayerStruct.pObj);
				me.myOp.guildlevel=Config.dSelect[who].guildlevel;
			
				// An empty guild name overrides the copied guild level with -1.
				if(Config.dSelect[who].guild==string.Empty)
					me.myOp.guildlevel=-1;
			}
			me.Init();

			Util.Player.Class c = Util.Player.Class.DW;
			// Class stays DW when myCl is -1; otherwise returnCl maps the index.
			if(myCl!=-1)
				c=me.returnCl(myCl);

			me.tennv = tennv;

			me.setMyClassName(myCl);
			
			me.State.map = @global.map;
			me.SetClass(c);
			me.SetCoord(coord);
			
			if(me.isMe){
				me.State.isMe = true;
				Config._aIndex=ai;
			}

			me.State.myClass = myCl;

			return me;
		}
	}
}
