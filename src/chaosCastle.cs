/*
 * Shows the chaos castle overlay while the map id is 30 to 39 and edits the shared grid
 * Config.myWorld.players.zones for each round. Update toggles the overlay by map id. updatestate
 * shows one of four round objects and calls updatesafe. updatesafe turns the 0 cells of a fixed
 * rectangle into 3, then sets 1 and 3 cells inside a shrinking inner rectangle back to 0. Server
 * messages arrive through updatemeState, setupInfo and updateMon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class chaosCastle : MonoBehaviour
{
    GameObject chaosgo;
    GameObject vong1go;
    GameObject vong2go;
    GameObject vong3go;
    GameObject vong4go;
    bool active;
    void Awake()
    {
        // Registered in Awake so Config.chaosCastleClass exists before any Start runs.
        Config.chaosCastleClass = this;
    }
    void Start()
    {
        chaosgo = transform.Find("mapchaos").gameObject;
        vong1go = transform.Find("mapchaos/vong1").gameObject;
        vong2go = transform.Find("mapchaos/vong2").gameObject;
        vong3go = transform.Find("mapchaos/vong3").gameObject;
        vong4go = transform.Find("mapchaos/vong4").gameObject;
        updatesafe(0);
        active = false;
        chaosgo.SetActive(false);
    }
    IEnumerator testxxx()
    {
        yield return new WaitForSeconds(3);
        showdl();
    }

    /// <summary>
    /// Waits one second, then resets the grid with round 0; round 0 changes no round object.
    /// </summary>
    public void installMe()
    {
        StartCoroutine("fixafter1second");
    }
    /// <summary>
    /// The first comma field is passed as the monster count, with 100 as the second value.
    /// </summary>
    public void updateMon(XmlAttributeCollection xxx)
    {
        string[] lt = xxx["dat"].Value.Split(',');
        int huha = int.Parse(lt[0]);
        int cuocxx = 100;
        Config.noticecl.setSoluongQuai(huha, cuocxx);
    }
    /// <summary>
    /// The time field is in minutes; for example, 5 becomes 300 seconds. The count is passed as
    /// both values.
    /// </summary>
    public void setupInfo(XmlAttributeCollection xxx)
    {
        string[] lt = xxx["dat"].Value.Split(';');
        int sothoigian = int.Parse(lt[0]);
        int cuoc = int.Parse(lt[1]);
        Config.noticecl.setTimeChaosRunning(sothoigian * 60);
        Config.noticecl.setSoluongQuai(cuoc, cuoc);

    }

    IEnumerator fixafter1second()
    {
        yield return new WaitForSeconds(1);
        updatesafe(0);
        updatestate(0);
    }
    public void updatemeState(XmlAttributeCollection xxx)
    {
        int hihi = int.Parse(xxx["st"].Value);
        updatestate(hihi);
    }

    /// <summary>
    /// The inner margin cong depends on st: 0 and 1 give 0, 2 gives 1, 3 gives 3 and 4 gives 5. For
    /// st 4, rows 29 to 38 and columns 81 to 102 are reset, while the outer band of rows 24 to 43
    /// and columns 76 to 107 keeps its 3s.
    /// </summary>
    public void updatesafe(int st)
    {
        int cong = st - 1;
        if (cong < 0) cong = 0;
        if (st == 3)
        {
            cong++;
        }
        else if (st == 4)
        {
            cong += 2;
        }

        for (int i = 24; i < 44; i++)
        {
            for (int j = 76; j < 108; j++)
            {
                if (Config.myWorld.players.zones[i, j] == 0)
                {
                    Config.myWorld.players.zones[i, j] = 3;
                }
            }
        }

        for (int i = 24 + cong; i < 44 - cong; i++)
        {
            for (int j = 76 + cong; j < 108 - cong; j++)
            {
                if (Config.myWorld.players.zones[i, j] == 1 || Config.myWorld.players.zones[i, j] == 3)
                {
                    Config.myWorld.players.zones[i, j] = 0;
                }
                fixchaos(i, j);
            }
        }
    }
    /// <summary>
    /// Forces listed cells inside the inner area to 0. These are rows 32 to 35 at columns 83, 88,
    /// 95 and 100, and rows 31 and 36 at columns 84 to 87 and 96 to 99.
    /// </summary>
    void fixchaos(int i, int j)
    {
        if (i == 32 || i == 33 || i == 34 || i == 35)
        {
            if (j == 83 || j == 88 | j == 95 || j == 100)
            {
                Config.myWorld.players.zones[i, j] = 0;
            }
        }
        else if (j == 99 || j == 96 || j == 97 || j == 98)
        {
            if (i == 31 || i == 36)
            {
                Config.myWorld.players.zones[i, j] = 0;
            }
        }
        else if (j == 84 || j == 85 || j == 86 || j == 87)
        {
            if (i == 31 || i == 36)
            {
                Config.myWorld.players.zones[i, j] = 0;
            }
        }
    }
    /// <summary>
    /// Prints the whole 256 by 256 grid, one row per line, with values above 10 written as 9.
    /// </summary>
    void showdl()
    {
        string chay = string.Empty;
        for (int i = 0; i < 256; i++)
        {
            chay += "<plane>";
            for (int j = 0; j < 256; j++)
            {
                int vt = Config.myWorld.players.zones[i, j];
                if (vt > 10)
                {
                    vt = 9;
                }
                chay += vt;
            }
            chay += "</plane>\n";
        }
        print(chay);
    }
    public void activeme()
    {
        updatestate(1);
        active = true;
        chaosgo.SetActive(true);
    }
    /// <summary>
    /// Leaving the map range hides the overlay. Entering it while inactive calls activeme, which
    /// resets to round 1.
    /// </summary>
    void Update()
    {
        if ((Config.myMapId < 30 || Config.myMapId > 39) && chaosgo.activeSelf)
        {
            chaosgo.SetActive(false);
            active = false;
        }
        else if (Config.myMapId >= 30 && Config.myMapId < 40 && !active)
        {
            activeme();
        }
    }

    /// <summary>
    /// Values outside 1 to 4 leave the round objects unchanged but still update the grid.
    /// </summary>
    public void updatestate(int st)
    {

        if (st == 1)
        {
            vong1go.SetActive(true); vong2go.SetActive(false); vong3go.SetActive(false); vong4go.SetActive(false);
        }
        else if (st == 2)
        {
            vong1go.SetActive(false); vong2go.SetActive(true); vong3go.SetActive(false); vong4go.SetActive(false);
        }
        else if (st == 3)
        {
            vong1go.SetActive(false); vong2go.SetActive(false); vong3go.SetActive(true); vong4go.SetActive(false);
        }
        else if (st == 4)
        {
            vong1go.SetActive(false); vong2go.SetActive(false); vong3go.SetActive(false); vong4go.SetActive(true);
        }
        updatesafe(st);
    }
}
