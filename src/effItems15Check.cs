/*
 * Attaches glow pieces to a character model when Config.effectOn is set. install maps group gr 7
 * to 11 to one or two slots. Each slot instantiates a Config.arclass15go prefab under a named
 * bone, posed from Config.duceff15, with an effnew[39] glow child. A pos of 1 also puts a single
 * glow under the Bip01 bone.
 */
using UnityEngine;

public class effItems15Check : MonoBehaviour
{
	/// <summary>
	/// Hold the one or two pieces made by the latest install; groups with a single slot set only
	/// effgo.
	/// </summary>
	GameObject effgo;
	GameObject effgo1;

	public void install(int level, int gr, int id, int pos = -1)
	{
		if (!Config.effectOn)
		{
			return;
		}
		// Groups outside 7 to 11 attach no pieces, but the pos check below still runs.
		if (gr == 7)
		{
			addEffectForHelm();
		}
		else if (gr == 8)
		{
			addEffectForArmor();
		}
		else if (gr == 9)
		{
			addEffectForPant();
		}
		else if (gr == 10)
		{
			addEffectForGloves();
		}
		else if (gr == 11)
		{
			addEffectForBoots();
		}
		// The default pos of -1 adds no extra glow.
		if (pos == 1)
		{
			addEffVukhiphai();
		}
		else if (pos == 0)
		{
			addEffVukhitrai();
		}
	}

	/// <summary>
	/// Slot indexes both Config.arclass15go and Config.duceff15, so the two arrays must stay
	/// aligned. The bone name must exist under this transform, otherwise the piece ends up
	/// unparented.
	/// </summary>
	GameObject attachPiece(int slot)
	{
		GameObject piece = Instantiate(Config.arclass15go[slot]) as GameObject;
		piece.transform.SetParent(transform.Find(Config.duceff15[slot].bonestr));
		piece.transform.localScale = new Vector3(1f, 1f, 1f);
		piece.transform.localEulerAngles = Config.duceff15[slot].ro;
		piece.transform.localPosition = Config.duceff15[slot].pos;
		lorvotro.effchecker(39);
		GameObject glow = Instantiate(Config.effnew[39]) as GameObject;
		glow.transform.SetParent(piece.transform);
		glow.transform.localPosition = Vector3.zero;
		glow.transform.localScale = new Vector3(1f, 1f, 1f);
		return piece;
	}

	void addEffectForHelm()
	{
		effgo = attachPiece(6);
	}

	void addEffectForArmor()
	{
		effgo = attachPiece(2);
		effgo1 = attachPiece(3);
	}

	void addEffVukhiphai()
	{
		lorvotro.effchecker(39);
		GameObject glow = Instantiate(Config.effnew[39]) as GameObject;
		glow.transform.SetParent(transform.Find("Bip01"));
		glow.transform.localPosition = Vector3.zero;
		glow.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	void addEffVukhitrai()
	{
	}

	void addEffectForPant()
	{
		effgo = attachPiece(7);
		effgo1 = attachPiece(8);
	}

	void addEffectForGloves()
	{
		effgo = attachPiece(0);
		effgo1 = attachPiece(1);
	}

	void addEffectForBoots()
	{
		effgo = attachPiece(4);
		effgo1 = attachPiece(5);
	}
}
