using UnityEngine;
using MuPlayer;

/// <summary>
/// An HP bar attached to this object, whose mask widens as the percentage left falls.
/// </summary>
public class hpClass : MonoBehaviour {
    private GameObject clmau;
    private RectTransform rect,rectmau;
    bool needdone;
    float lastpt = float.NaN;
    float temppt;
	// Use this for initialization
	void Start () {
        clmau = Instantiate(Config.uiHpClass) as GameObject;
        clmau.transform.SetParent(transform);

        clmau.SetActive(true);
        rect = clmau.GetComponent<RectTransform>();
        rect.anchoredPosition3D = new Vector3(-32f, -26f, 0);
        rect.transform.localScale = new Vector3(1f,1f,1f);
        rectmau = clmau.transform.Find("mask").GetComponent<RectTransform>();
        rectmau.sizeDelta = new Vector2(0, 3f);
    }

    /// <summary>
    /// The value pt is the percent left. The mask's width is 69 minus pt times 0.69, so 25 left
    /// gives 51.75. If this is called before Start, the value is saved and applied in Update.
    /// </summary>
    public void updatehpbypt(float pt) {
        if (lastpt == pt) {
            return;
        }
        print("Update pt :"+pt+"/"+rectmau);
        if (rectmau == null) {  
            temppt = pt;
            needdone = true;
            return;
        }
        lastpt = pt;
        float hp = 69 - pt * 0.69f;
        rectmau.sizeDelta = new Vector2(hp, 3f);
    }
    /// <summary>
    /// Here the width is 69 minus sl/tsl times 69. A tsl of 0 makes the ratio infinite or NaN.
    /// </summary>
    public void updatemau(float sl,float tsl) {
        float pt = sl / (float)tsl * 100f;
        if (pt > 100) {
            pt = 100f;
        }
        float hp = 69 - pt * 0.69f;
        rectmau.sizeDelta = new Vector2(hp, 3f);
    }
    public void die() {
        Destroy(clmau);
        Destroy(this);
    }


    void Update() {
        if (needdone) {
            if (rectmau != null) {
                needdone = false;
                updatehpbypt(temppt);
            }
        }
    }
}
