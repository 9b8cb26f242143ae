/*
 * Loads per-animation timing from the XML in Config.ductextasset[1] into the static dBoneAnimation
 * table and registers this instance as Config.bonePlayInfo in Start.
 */
using UnityEngine;
using System.Xml;
public class playBoneInfo : MonoBehaviour {
	public static boneAnimation[] dBoneAnimation;
	public struct boneAnimation
	{
		public float frame;
		public float cliplength;
		public float timeneed;
		public float timeStop;
		public bool active;
	}
	// Use this for initialization
	void Start () {
		Config.bonePlayInfo = this;
		dBoneAnimation=new boneAnimation[500];
		XmlDocument x=new XmlDocument();
		x.LoadXml(Config.ductextasset[1]);
		int index;
		float tgg=(1.0f/Config.AnimationSpeedWorldObjectsPlayer);
		for(int i=0;i<x.DocumentElement.ChildNodes.Count;i++)
		{
			// Children without an id are skipped. Ids must lie within 0 to 499.
			if(x.DocumentElement.ChildNodes[i].Attributes["id"]==null)
			continue;
			
			index=int.Parse(x.DocumentElement.ChildNodes[i].Attributes["id"].Value);
			
			dBoneAnimation[index].active=true;

			if(x.DocumentElement.ChildNodes[i].Attributes["frame"]!=null)
			{
				dBoneAnimation[index].frame=float.Parse(x.DocumentElement.ChildNodes[i].Attributes["frame"].Value);
			}
			else
			{
				// Missing frame defaults to 6 and missing cliplength to 0.2.
				dBoneAnimation[index].frame=6.0f;
			}
			
			if(x.DocumentElement.ChildNodes[i].Attributes["cliplength"]!=null)
			{
				dBoneAnimation[index].cliplength=float.Parse(x.DocumentElement.ChildNodes[i].Attributes["cliplength"].Value);
			}
			else
			{
				dBoneAnimation[index].cliplength=0.2f;
			}
			// With AnimationSpeedWorldObjectsPlayer 1 and cliplength 0.2, timeneed is 0.1.
			// timeStop is then 0.1 - 0.1/6, about 0.083.
			dBoneAnimation[index].timeneed=tgg*dBoneAnimation[index].cliplength-0.1f;	
			dBoneAnimation[index].timeStop=dBoneAnimation[index].timeneed-dBoneAnimation[index].timeneed/dBoneAnimation[index].frame;	
			
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
