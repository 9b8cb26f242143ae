/*
 * Sets up an animated model part under the player and drives its Animator. Init places and scales
 * the part and gives it its own instance of the supplied controller. Play starts a named state,
 * and SleepNow pauses the Animator for a few seconds. Parts flagged as worn in Init also re-enable
 * their Animator each frame once the pause ends, and they are hidden on maps 30 to 39.
 */
using UnityEngine;
using Object = UnityEngine.Object;

// ReSharper disable CheckNamespace

namespace MuPlayer
{
    public class PlayerDetail : MonoBehaviour
    {
        public Animator animator;
        public string bonestr = string.Empty;
        public Animation ani;
        private bool isWornPart;
        bool isShow = false;
        float endSleepTIme;

        public void Init(RuntimeAnimatorController controller, int item = 0)
        {
            if (item == 1) { isWornPart = true; }
            else { isWornPart = false; }
            gameObject.layer = 9;
            gameObject.transform.localPosition = Config.PlayerCenter;
            gameObject.transform.localRotation = Quaternion.identity;
            gameObject.transform.localScale = Config.ScaleObject;
            animator = gameObject.GetComponent<Animator>();
            if (animator != null && controller != null)
            {
                // Each part gets its own instance of the controller rather than the shared asset.
                animator.runtimeAnimatorController = (RuntimeAnimatorController)Object.Instantiate(controller);
                animator.speed = Config.AnimationSpeedWorldObjectsPlayer;
                animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
                animator.applyRootMotion = false;
            }
        }

        void Update()
        {
            if (!isWornPart) { return; }
            if (!animator.enabled)
            {
                if (Time.time > endSleepTIme) { animator.enabled = true; }
            }

            if (Config.myMapId >= 30 && Config.myMapId < 40)
            {
                isShow = false;

            }
            else
            {
                isShow = true;

            }
            // SetActive is called only when visibility has to change, not every frame.
            if (!isShow && gameObject.activeSelf)
            {
                gameObject.SetActive(false);
                print("Hide meeee");

            }
            else if (isShow && !gameObject.activeSelf)
            {
                gameObject.SetActive(true);
                print("Show meeee");
            }


        }

        public void SleepNow(int sleepti = 5)
        {
            // For example, at Time.time 12 with the default 5, the Animator stays off until 17;
            // Update turns it back on only for worn parts.
            endSleepTIme = Time.time + sleepti;           
            animator.enabled = false;


        }

        public void Play(string state, float speed = 1.0f, bool stop = true)
        {
            bonestr = state;
            animator.speed = Config.AnimationSpeedWorldObjectsPlayer * speed;
            // Playback starts on layer 0 at normalized time 0.1, and speed multiplies the
            // configured base speed.
            animator.Play(state, 0, 0.1f);
        }



    }
}
