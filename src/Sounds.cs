/*
 * Groups sound kinds into enums; every player sound except Swim counts as a short step.
 */
using UnityEngine;

public static class Sounds {
	public enum Area{
		Wind,
		Rain,
		Water,
		Dungeon,
		Tower,
		Desert,
		Forest,
		Door
	}
	public enum Player{
		Swim,
		WalkGrass,
		WalkSnow,
		WalkSoil,
		Energy
	}
	
	public static bool isShortSoundStep(Player sound){
		return sound != Player.Swim;
	}
}
