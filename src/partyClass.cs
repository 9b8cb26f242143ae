/*
 * Holds the static party panel of five member slots. install finds the slot objects and wires
 * their close buttons to kick requests. buildListParty fills the slots from a server list,
 * updateMemParty refreshes one member, deleteParty clears them all, and updateBarHp draws a
 * member's health bar and passes the percentage to that player's world object. Members are matched
 * by aIndex, an index into World.arr that is checked against Config.maxPlayer before use.
 */
using UnityEngine;
using UnityEngine.UI;

public class partyClass : MonoBehaviour {

    [System.Serializable]
    public struct strpt
    {
        public GameObject go;
        public int level;
        public Vector2 pos;
        public int luongmau;
        public int tongluongmau;
        public int aIndex;
        public string name;
        public int mapNum;

        public bool active;

    }

    public static strpt[] velvevelParty;

    /// <summary>
    /// Must run before any other static method here, since they all index velvevelParty; the slot
    /// objects must exist in the scene.
    /// </summary>
    public static void install() {
        velvevelParty = new strpt[5];
        for (int i = 0; i < velvevelParty.Length; i++)
        {
            velvevelParty[i].go = GameObject.Find("newUIByVelvevel/otherUI/party/char" + (i+1));
            velvevelParty[i].active = false;
            velvevelParty[i].go.SetActive(false);
            // Copying the index gives each close button its own slot number.
            int i78 = i;
            velvevelParty[i].go.transform.Find("nutclose").gameObject.GetComponent<Button>().onClick.AddListener(() => { clickClose(i78); });
        }
    }

    /// <summary>
    /// Sends a kick request for the player held in slot gi.
    /// </summary>
    public static void clickClose(int gi) {
        Config.dProtocols.kickOutParty(velvevelParty[gi].aIndex);
    }

    /// <summary>
    /// "dt" is a comma list: kq[0] goes to the popup and kq[1] is the player index. The notice is
    /// ignored if the index is out of range or has no object.
    /// </summary>
    public static void noticeParty(System.Xml.XmlAttributeCollection xxx) {
        string[] kq = xxx["dt"].Value.Split(',');

        int ai = int.Parse(kq[1]);
        if (ai < 0 || ai >= Config.maxPlayer)
        {
            return;
        }
        if (World.arr[ai].obj == null)
        {
            return;
        }
        GameObject.Find("newUIByVelvevel").AddComponent<clPop>().install(1, ai, kq[0]);
    }

    public static void updateBarHp(int id)
    {
        // Health percent capped at 100: 450 of 900 gives 50.
        float luongconlai = (float)velvevelParty[id].luongmau/(float)velvevelParty[id].tongluongmau*100f;
        if (luongconlai > 100f)
        {
            luongconlai = 100;
        }
        // 0.69 maps 100% to a bar 69 units wide; 50% gives 34.5.
        float ttt = 0.69f * luongconlai ;
        RectTransform tt = velvevelParty[id].go.transform.Find("mask").GetComponent<RectTransform>();

        tt.sizeDelta = new Vector2(ttt, 3f);
        velvevelParty[id].go.transform.Find("map").GetComponent<Text>().text  = Config.ducmapsettings[velvevelParty[id].mapNum].name+" "+velvevelParty[id].pos.x+":"+velvevelParty[id].pos.y;

        int ai = velvevelParty[id].aIndex;
        if (ai >= 0 && ai < Config.maxPlayer)
        {
            if (World.arr[ai].obj != null) {
                if (World.arr[ai].obj.ptClas != null) {
                    World.arr[ai].obj.ptClas.updatehpbypt(luongconlai);
                }
            }
        }
    }

    /// <summary>
    /// The attribute is not read; every slot is hidden and each member's party marker is told to
    /// die.
    /// </summary>
    public static void deleteParty(System.Xml.XmlAttributeCollection ccc)
    {
        print("Delete party di");
        for (int i = 0; i < velvevelParty.Length; i++)
        {
            velvevelParty[i].active = false;
            velvevelParty[i].go.SetActive(false);
            int ai = velvevelParty[i].aIndex;
            if (ai >= 0 && ai < Config.maxPlayer)
            {
                if (World.arr[ai].obj != null)
                {
                    World.arr[ai].obj.needshowparty = false;
                    if (World.arr[ai].obj.ptClas != null)
                    {
                        World.arr[ai].obj.ptClas.die();
                    }
                }
            }
        }
    }
    /// <summary>
    /// "dt" fields are player index, x, y, map, health, max health and level. Only the first active
    /// matching slot is updated; with no match nothing changes.
    /// </summary>
    public static void updateMemParty(System.Xml.XmlAttributeCollection ccc)
    {
        string[] kq = ccc["dt"].Value.Split(',');
        int ai = int.Parse(kq[0]);
        for (int i = 0; i < velvevelParty.Length; i++)
        {
            if (velvevelParty[i].active && velvevelParty[i].aIndex == ai)
            {
                velvevelParty[i].pos.x = int.Parse(kq[1]);
                velvevelParty[i].pos.y = int.Parse(kq[2]);
                velvevelParty[i].mapNum = int.Parse(kq[3]);
                velvevelParty[i].luongmau = int.Parse(kq[4]);
                velvevelParty[i].tongluongmau = int.Parse(kq[5]);
                velvevelParty[i].level = int.Parse(kq[6]);
                int ai2 = velvevelParty[i].aIndex;
                if (ai2 >= 0 && ai2 < Config.maxPlayer)
                {
                    if (World.arr[ai2].obj != null)
                    {
                        // Creates the member's party marker if it does not exist yet.
                        if (World.arr[ai2].obj.ptClas == null)
                        {
                            World.arr[ai2].obj.checkparty();
                        }

                    }
                }
                updateBarHp(i);
                return;
            }

        }
    }
    /// <summary>
    /// Returns the slot holding player ai, or -1 if none is active for it.
    /// </summary>
    public static int getIsParty(int ai)
    {
        for (int i = 0; i < velvevelParty.Length; i++)
        {
            if (velvevelParty[i].active && velvevelParty[i].aIndex == ai)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// "dt" is a ';' list whose first field is the leader's index. Each later field is a comma
    /// record: x, y, level, health, max health, player index, name and map. Empty fields are
    /// skipped, and members past the fifth are dropped.
    /// </summary>
    public static void buildListParty(System.Xml.XmlAttributeCollection xxx)
    {
        for (int i = 0; i < velvevelParty.Length; i++)
        {
            velvevelParty[i].go.SetActive(false);
            velvevelParty[i].active = false;
        }
        string[] kq = xxx["dt"].Value.Split(';');
        int leaderId = int.Parse(kq[0]);
        int isLead = 0;
        // If the local player leads, every slot gets a close button; otherwise only the player's
        // own slot does.
        if (leaderId == Config._aIndex)
        {
            isLead = 1;
        }
       
        int v2 = 0;
        for (int i = 1; i < kq.Length; i++)
        {
            if (kq[i] != string.Empty)
            {
               
                string[] ss = kq[i].Split(new char[] { ',' });
                print("Day nay :"+kq[i]);
                if (v2 < velvevelParty.Length)
                {
                    int ai = int.Parse(ss[5]);
                    velvevelParty[v2].go.SetActive(true);
                    velvevelParty[v2].active = true;
                    velvevelParty[v2].go.transform.Find("Text").GetComponent<Text>().text = ss[6] + " lv." + ss[2];
                    velvevelParty[v2].aIndex = ai;
                    velvevelParty[v2].name = ss[6];
                    velvevelParty[v2].level = int.Parse(ss[2]);
                    velvevelParty[v2].luongmau = int.Parse(ss[3]);
                    velvevelParty[v2].tongluongmau = int.Parse(ss[4]);
                    velvevelParty[v2].mapNum = int.Parse(ss[7]);
                    velvevelParty[v2].pos = new Vector2(int.Parse(ss[0]), int.Parse(ss[1]));
                    if (ai >= 0 && ai < Config.maxPlayer)
                    {
                        if (World.arr[ai].obj != null)
                        {
                            World.arr[ai].obj.checkparty();
                        }
                    }
                    else
                    {
                        print("Shitko dc");
                    }
                    // The flag marks the leader's slot.
                    if (velvevelParty[v2].aIndex == leaderId)
                    {
                        velvevelParty[v2].go.transform.Find("flag").gameObject.SetActive(true);
                    }
                    else
                    {
                        velvevelParty[v2].go.transform.Find("flag").gameObject.SetActive(false);
                    }
                    if (isLead == 1 || velvevelParty[v2].aIndex == Config._aIndex)
                    {
                        velvevelParty[v2].go.transform.Find("nutclose").gameObject.SetActive(true);
                    }
                    else
                    {
                        velvevelParty[v2].go.transform.Find("nutclose").gameObject.SetActive(false);
                    }
                 updateBarHp(v2);
                }
               
               v2++;
            }
        }
      
    }

  
            // Use this for initialization
            void Start () {

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
