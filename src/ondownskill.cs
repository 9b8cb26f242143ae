/*
 * Skill button that fires its slot every frame while pressed, and switches to auto-repeat after a
 * hold longer than two seconds. A press records the slot in Config.camchuotskill along with the
 * press time. Auto mode continues after release until camchuotskill moves to another slot, becomes
 * -1, or the player is in a safe zone; a new press also ends it. Nothing runs while
 * disconnectfromserver.disconnectint is non-zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ondownskill : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    bool isautome;
    int sola = -1;
    bool isis;
    float lastTimeDown;
    PointerEventData myped;
    // Use this for initialization
    void Start () {
		
	}

    /// <summary>
    /// Sets the slot index; until called it stays -1.
    /// </summary>
    public void Install(int ssoo) {
        sola = ssoo; 
    }
	
	// Update is called once per frame
	void Update () {
        if(disconnectfromserver.disconnectint != 0)
        {
            return;
        }
       if (isautome)
        {

            if (Config.camchuotskill != sola || Config.camchuotskill == -1 || World.arr[Config._aIndex].obj.State.isSafe)
            {
                isautome = false;
                isis = false;
                lastTimeDown = 0;
                return;
            }
            newUIByVelvevel.clickSkillSlot(Config.camchuotskill);
        }
        else
        {
            if (isis)
            {
                // lastTimeDown 0 means no hold is in progress.
                if (lastTimeDown != 0 && Time.time - lastTimeDown > 2)
                {
                    print("Auto me");
                    isautome = true;
                }
                newUIByVelvevel.clickSkillSlot(sola);
               
            }

        }

   
    }

    public virtual void OnPointerDown(PointerEventData ped)
    {
        if (isautome)
        {
            isautome = false;
        }
        if (World.arr[Config._aIndex].obj.State.isSafe)
        {
            print("Dang trong vung an toan. Khong the attack");
            isis = false;
            isautome = false;
            return;
        }
        isis = true;
        myped = ped;
        Config.camchuotskill = sola;
        lastTimeDown = Time.time;
    }

    /// <summary>
    /// While in auto mode, release leaves the repeat running.
    /// </summary>
    public virtual void OnPointerUp(PointerEventData ped)
    {
        if (isautome)
        {
            return;
        }

        isis = false;
        lastTimeDown = 0;
    }
}
