/*
 * Shows one floating text label for a gamerClass.hpobj. install runs installxxx, which picks the
 * text, rich-text color and scale from the hpobj flags. It creates the label with
 * lorvotro.createTextSimple at the screen position of the referenced player or monster, then sets
 * isdone. From then on each Update runs newupdate, which raises and shrinks the label until it
 * destroys both the label and this component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MuPlayer;

public class hpscore : MonoBehaviour {

    /// <summary>
    /// soluot rises about one per frame at 60 fps, and the label ends once it passes 30, roughly
    /// half a second.
    /// </summary>
    private float scalesize=1, soluot;
    private string coloorr = "#FFFFFF";
    GameObject mygo;
    private float somau=255;
    private string str = "m";
    gamerClass.hpobj mobj;
    bool isdes,isdone;
    Vector3 posScreen;
    bool isdacbiet;
    void Start() {
        
    }

    // Update is called once per frame
    void Update () {
        StartCoroutine("newupdate");
    }

    IEnumerator newupdate() {
        // Nothing moves before installxxx sets isdone. This coroutine never yields, so each
        // frame's call runs immediately.
        if (isdone) {
            if (soluot > 30) {
                Destroy(mygo);
                Destroy(this);
                yield break;
            } else {
                soluot += Time.deltaTime * 60;
                // Rise speed falls from 210 a second at the start to about 9 at soluot 30, since
                // 30 times 6.7 is 201.
                posScreen.y -= (210f - soluot * 6.7f) * Time.deltaTime;
                scalesize -= Time.deltaTime * 2f;
                // Scale snaps to 1 and isdacbiet clears only while soluot is at most 20. After
                // that, scale keeps falling by 2 a second, to about 0.67 by the end.
                if (scalesize <= 1 && soluot<=20) {
                    scalesize = 1f;
                    isdacbiet = false;
                }
                lorvotro.changePos(mygo, posScreen.x, posScreen.y, scalesize, isdacbiet);
            }
        }
        yield break;
   }
    void OnDestroy() {
    }
    public void installx(gamerClass.hpobj xobj) {
        Loom.RunAsync(() => {
            Loom.QueueOnMainThread(() => {
            });
        });
    }

    public void install(gamerClass.hpobj xobj) {
        StartCoroutine(installxxx(xobj));
    }

    private static Action qh;
    private static Action qi;
    IEnumerator installxxx(gamerClass.hpobj xobj) {
        // Text starts as "m", or "MISS" when Config.oldFont is 1; the checks below may replace it.
        if (Config.oldFont == 1) {
            str = "MISS";
        }
        mobj = xobj;
        Color dColor = Color.white;
        int size = 20;
        // Checks run in order, and later ones overwrite color, size and scale. For example, a
        // positive luongmau with combo set ends in #4DFF00 with scale 2.5.
        if (mobj.netranh == 1) {
            str = "-avoid-";
            dColor = Color.yellow;
            coloorr = "#FFFF00";
        }
        if (mobj.luongmau > 0) {

            dColor = Color.red;
            coloorr = "#FF0000";
            str = mobj.luongmau.ToString();
            size = 25;
            if (mobj.indexMon > 0) {
                coloorr = "#F5B800";
            }
                
        }
        if (mobj.rateluck == 1) {
            coloorr = "#00CCFF";
            size = 25;
            isdacbiet = true;
        }
        if (mobj.rate == 1) {
            coloorr = "#66FF99";
            size = 30;
            isdacbiet = true;
        }
        if (mobj.manalost == 1) {
            coloorr = "#E0E0E0";
            size = 35;
            isdacbiet = true;
        }
        if (mobj.dontrungphat == 1) {
            coloorr = "#FFFF00";
            size = 30;
            isdacbiet = true;
        }
        if (mobj.dontrimang == 1) {
            coloorr = "#FF9900";
            size = 35;
            isdacbiet = true;
        }
        if (mobj.bitrumau == 1) {
            coloorr = "#FF0000";
            size = 25;
        }

        if (mobj.trungdoc == 1) {
            coloorr = "#00E070";
            size = 20;
        }
        if (mobj.combo == 1) {
            coloorr = "#4DFF00";
            size = 30;
            isdacbiet = true;
        }
        if (isdacbiet) {
            scalesize = 2f;
        }
        // This reset applies only while the text is still MISS, that is, oldFont is 1 and neither
        // netranh nor luongmau replaced it.
        if (str == "MISS") {
            isdacbiet = false;
            scalesize = 1f;
            coloorr = "#ffffff";
            size = 20;
        }
        if (mobj.combo == 1) {
            scalesize = 2.5f;
        }
        // refect is applied last, so its color overrides every earlier one, but the scale stays.
        if (mobj.refect == 1) {
            coloorr = "#CC33FF";
            size = 20;
        }
        str = "<color=" + coloorr + ">" + str + "</color>";
        mygo = lorvotro.createTextSimple(transform.gameObject, str, dColor, scalesize);
        mygo.name = "hp" + xobj.id;

        posScreen = new Vector3();
        // A player index takes precedence over a monster index. If neither object exists, the
        // label starts at the zero vector.
        if (xobj.indexPlayer != -1) {
            if (World.arr[xobj.indexPlayer].obj != null) {
                posScreen = World.arr[xobj.indexPlayer].obj.getPosScreen();
            }
        } else if(xobj.indexMon!=-1 && Config.velvevelMonsterClass.velvevelMonster[xobj.indexMon].obj!=null) {
           posScreen = Config.velvevelMonsterClass.velvevelMonster[xobj.indexMon].obj.getPosScreen();
        }
        lorvotro.changePos(mygo, posScreen.x, posScreen.y, scalesize, isdacbiet);

        isdone = true;
        yield break;
    }
}
