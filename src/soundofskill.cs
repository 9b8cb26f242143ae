/*
 * Plays a skill's sound once and then removes itself. install starts the clip on a new AudioSource
 * when the skill's sound id is not -1. After that, Update destroys the source and this component
 * once playback ends, or only the component when there was no sound.
 */
using UnityEngine;

public class soundofskill : MonoBehaviour
{
    AudioSource skillaudio;
    bool isdone;



    public void install(int idSkill)
    {
        if (skillClass.skillArr[idSkill].sound != -1)
        {
            skillaudio = this.gameObject.AddComponent<AudioSource>();
            skillaudio.clip = lorvotro.getSound(skillClass.skillArr[idSkill].sound);
            skillaudio.loop = false;
            skillaudio.playOnAwake = false;
            skillaudio.Play();
        }
        this.isdone = true;
    }

    public void playSound()
    {
        if (!isdone)
            return;
        if (skillaudio != null && !skillaudio.isPlaying)
            skillaudio.Play();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!isdone)
            return;
        if (skillaudio == null)
        {
            Destroy(this);
            return;
        }

        if (!skillaudio.isPlaying)
        {
            Destroy(skillaudio);
            Destroy(this);
        }
    }
}
