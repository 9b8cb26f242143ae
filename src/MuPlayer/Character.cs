using UnityEngine;
using Util;

namespace MuPlayer
{
    public class Character : Player
    {
        public PlayerCamera CurrentCamera;

        /// <summary>
        /// Only the local player in stage 3 takes the main camera, on its own child so that a
        /// screen shake moves the camera and not the character. Its coordinate changes reach the
        /// camera, and the end of each walk reaches the map objects.
        /// </summary>
        public override void Init()
        {
            base.Init();
            if (isMe && Config.stageState == 3)
            {
                CurrentCamera = GO.Create("Camera", base.gameObject.transform).AddComponent<PlayerCamera>();
                CurrentCamera.Init();
                CurrentCamera.Apply();
                EventStartMoveTo += CurrentCamera.ChangeCoords;
                EventEndMove += delegate(PlayerData data)
                {
                    this.world.CharacterMove(data, this.State);
                };
            }
        }

        private void Update()
        {
            this.updateSome();
        }
    }
}
