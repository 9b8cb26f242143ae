/*
 * Builds static lookup tables from two XML text assets at startup. Start reads each numbered
 * message from the first asset, rewrites its markup into rich-text tags and stores it by id. It
 * then splits several fixed entries into Config arrays, a colour table and the dance list. From
 * the second asset it fills arNewInter with named entries for each stage and counts them in
 * soluongdong. Start must run before any of these statics are read.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;

public class textGame : WorldScene
{
	public struct msgtext
	{
		public string msg;
	}

	/// <summary>
	/// One dance list entry: a bone number and its text, taken from a 'bone;str' item.
	/// </summary>
	public struct dan
	{
		public int bone;

		public bool active;

		public string str;
	}

	/// <summary>
	/// One entry from the second asset; newpos and newsca tell whether pos and scle were given.
	/// </summary>
	public struct ducinter
	{
		public string msg;

		public Vector3 pos;

		public Vector3 scle;

		public string name;

		public bool active;

		public int stage;

		public bool newsca;

		public bool newpos;
	}

	public static dan[] ducdance;

	public static int soluongdong;

	public static msgtext[] arrThongBao;

	public static ducinter[] arNewInter;

	/// <summary>
	/// Drops an optional '0x' or '#' prefix, then reads the first six hex digits as red, green and
	/// blue. For example, '#FF8000' gives (255, 128, 0). Fewer than six digits throws, and extra
	/// digits are ignored.
	/// </summary>
	public static Color32 Parse(string hexstring)
	{
		hexstring = hexstring.Replace("0x", string.Empty);
		hexstring = hexstring.Replace("#", string.Empty);
		byte r = byte.Parse(hexstring.Substring(0, 2), NumberStyles.HexNumber);
		byte g = byte.Parse(hexstring.Substring(2, 2), NumberStyles.HexNumber);
		byte b = byte.Parse(hexstring.Substring(4, 2), NumberStyles.HexNumber);
		// Alpha is the byte 255 out of 255, so the colour comes out fully opaque.
		return new Color32(r, g, b, 255);
	}

	public static void Start()
	{
		// Ids index this array directly, so every id must be below 1000.
		arrThongBao = new msgtext[1000];
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(Config.ductextasset[0]);
		int i;
		for (int nodeIndex = 0; nodeIndex < xmlDocument.DocumentElement.ChildNodes.Count; nodeIndex++)
		{
			if (xmlDocument.DocumentElement.ChildNodes[nodeIndex].Attributes["id"] == null)
			{
				continue;
			}
			i = int.Parse(xmlDocument.DocumentElement.ChildNodes[nodeIndex].Attributes["id"].Value);
			// Order matters: "endfontdam" must be replaced before "fontdam", and both before
			// "font color", which must be replaced before the plain "font" pass.
			string input = Regex.Replace(xmlDocument.DocumentElement.ChildNodes[nodeIndex].Attributes["msg"].Value, "endfontdam", "</b>");
			input = Regex.Replace(input, "fontdam", "<b>");
			// For example, 'font color=red>hi font' becomes '<color=red>hi </color>'.
			input = Regex.Replace(input, "font color", "<color");
			input = Regex.Replace(input, "font", "</color>");
			arrThongBao[i].msg = input;
		}
		int num = 0;
		chatclass.arrayCheckChat = arrThongBao[420].msg.Split('|');
		Config.sometextbutton450 = arrThongBao[450].msg.Split('|');
		Config.sometex456 = arrThongBao[456].msg.Split('|');
		Config.sometex457 = arrThongBao[457].msg.Split('|');
		// Entry 463 holds the item colours as ';'-separated hex strings.
		string[] result = arrThongBao[463].msg.Split(';');
		Config.sometext465 = arrThongBao[465].msg.Split('|');
		string[] result2 = arrThongBao[466].msg.Split('|');
		Config.sometex467 = arrThongBao[467].msg.Split('|');
		ducdance = new dan[result2.Length];
		for (int j = 0; j < result2.Length; j++)
		{
			// Empty items are skipped. ducdance is sized to the item count, so any unused entries
			// at its end stay inactive.
			if (!(result2[j] == string.Empty) && num < ducdance.Length)
			{
				string[] array = result2[j].Split(';');
				ducdance[num].active = true;
				ducdance[num].bone = int.Parse(array[0]);
				ducdance[num].str = array[1];
				num++;
			}
		}
		Config.myColorItem = new Color32[result.Length];
		for (int k = 0; k < result.Length; k++)
		{
			Config.myColorItem[k] = Parse(result[k]);
		}
		arNewInter = new ducinter[200];
		XmlDocument xmlDocument2 = new XmlDocument();
		int num2 = 0;
		soluongdong = 0;
		xmlDocument2.LoadXml(Config.ductextasset[17]);
		for (int l = 0; l < xmlDocument2.DocumentElement.ChildNodes.Count; l++)
		{
			if (xmlDocument2.DocumentElement.ChildNodes[l].Attributes["st"] == null)
			{
				continue;
			}
			int stage = int.Parse(xmlDocument2.DocumentElement.ChildNodes[l].Attributes["st"].Value);
			// Attribute 'd' holds '|'-separated items of the form 'name;transform;msg'.
			string[] array2 = xmlDocument2.DocumentElement.ChildNodes[l].Attributes["d"].Value.Split('|');
			if (array2.Length == 0)
			{
				continue;
			}
			for (int m = 0; m < array2.Length; m++)
			{
				if (!(array2[m] == string.Empty))
				{
					int num3 = num2;
					arNewInter[num3].active = true;
					arNewInter[num3].stage = stage;
					string[] array3 = array2[m].Split(';');
					arNewInter[num3].name = array3[0];
					arNewInter[num3].msg = array3[2];
					// A transform of '0' means none. Otherwise three comma-separated values set
					// pos, and six also set scle; the values are read in the current culture's
					// number format.
					if (array3[1] != "0")
					{
						string[] array4 = array3[1].Split(',');
						if (array4.Length > 2)
						{
							arNewInter[num3].pos = new Vector3(float.Parse(array4[0]), float.Parse(array4[1]), float.Parse(array4[2]));
							arNewInter[num3].newpos = true;
						}
						if (array4.Length > 5)
						{
							arNewInter[num3].scle = new Vector3(float.Parse(array4[3]), float.Parse(array4[4]), float.Parse(array4[5]));
							arNewInter[num3].newsca = true;
						}
					}
					soluongdong++;
					num2++;
				}
			}
		}
	}
}
