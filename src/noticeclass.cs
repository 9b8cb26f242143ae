/*
 * Keeps two HUD countdowns running in Update. runningTimeOut shows a message followed by the time
 * left. setTimeChaosRunning shows a panel with its own countdown while the player is on map ids 30
 * to 39. Each stores an end time as Time.time plus the given seconds, and Update recomputes the
 * remainder every frame. Start must run first, since it finds the text objects both use.
 */
using UnityEngine;
using UnityEngine.UI;


public class noticeclass : MonoBehaviour {
    int idmes;
    string messsss;
    int thoigianconlai;
    GameObject textmesstimeout;
    Text textrunningtimeout;
    bool activetimeout;
    GameObject noticechaos;
    Text monsterconlai;
    Text timeconlai;
    int thoigianchaos;
    bool runtichaoschaos;
    // Use this for initialization
    void Start () {
        textmesstimeout = transform.Find("otherUI/noticerunning").gameObject;
        textrunningtimeout = textmesstimeout.GetComponent<Text>();
        textmesstimeout.SetActive(false);

        noticechaos = transform.Find("chaosinfo").gameObject;
        monsterconlai = transform.Find("chaosinfo/titlequai").gameObject.GetComponent<Text>();
        timeconlai = transform.Find("chaosinfo/time").gameObject.GetComponent<Text>();
        noticechaos.SetActive(false);
    }

    /// <summary>
    /// A numeric id inside arrThongBao picks that message; an out-of-range number keeps idstr as
    /// the text. A string that fails to parse leaves idmes at 0, so it shows entry 0.
    /// </summary>
    public void runningTimeOut(string idstr,int timeout)
    {
        int idmes = 0;
        int.TryParse(idstr, out idmes);
        if (idmes < 0 || idmes >= textGame.arrThongBao.Length)
        {
            messsss = idstr;
        }
        else
        {
            messsss = textGame.arrThongBao[idmes].msg;
        }

        // End time in whole seconds: Time.time 100.7 with timeout 60 gives 160.
        thoigianconlai = (int)Time.time + timeout;

            textmesstimeout.SetActive(true);
        // The first text appends raw seconds; the next Update replaces it with hh:mm:ss.
        textrunningtimeout.text = messsss + timeout;
        activetimeout = true;
    }

    public void setTimeChaosRunning(int titi)
    {
        print("Time chaos running :"+titi);
        thoigianchaos = (int)Time.time + titi;
        noticechaos.SetActive(true);
        runtichaoschaos = true;
    }

    public void setSoluongQuai(int sl1,int sl2)
    {
        monsterconlai.text = "Character: (" + sl1 + "/" + sl2 + ")";
    }
    // Update is called once per frame
    void Update()
    {
        if (activetimeout) { 
            // Example: 3725 seconds left is shown as "01:02:05".
            var tt = thoigianconlai - (int)Time.time;
            if (tt <= 0)
             {
                 activetimeout = false;
                 textmesstimeout.SetActive(false);
                return;
            }
            System.TimeSpan t = System.TimeSpan.FromSeconds(tt);
            string answer = string.Format("{0:D2}:{1:D2}:{2:D2}",
                            t.Hours,
                            t.Minutes,
                            t.Seconds);
            textrunningtimeout.text = messsss +  answer;

        }

        if (runtichaoschaos)
        {
            // Leaving maps 30 to 39 stops this timer and hides its panel.
            if (Config.myMapId < 30 || Config.myMapId > 39)
            {
                runtichaoschaos = false;
                noticechaos.SetActive(false);
            }
            else
            {
                if (!noticechaos.activeSelf)
                {
                    noticechaos.SetActive(true);
                }
                // Remaining time as a float, shown as minutes, seconds and milliseconds.
                float tt = (float)thoigianchaos - Time.time;
                System.TimeSpan t = System.TimeSpan.FromSeconds(tt);
                string answer = string.Format("{0:D2}:{1:D2}:{2:D2}",
                                t.Minutes,
                                t.Seconds,
                                t.Milliseconds);
                timeconlai.text = answer;
            }
        }
    }
}
