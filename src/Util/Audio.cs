/*
 * Loads audio clips through Storage by joining a directory constant with an enum member name, and
 * attaches looping AudioSource components to GameObjects. GetTileWalk picks a footstep sound from
 * the character's swim state, the ground tile and the map location.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using MuMap;

namespace Util
{
    public class Audio
    {
        /// <summary>
        /// Get loop source for specify target (gameobject only)
        /// </summary>
        public static AudioSource GetLoopSource(GameObject target, Sounds.Area sound)
        {
            // A new AudioSource is added on every call, even when the clip is null or not ready.
            // The caller then gets a source that is not playing.
            AudioSource src = target.AddComponent<AudioSource>();
            AudioClip clip = Get(sound);

            if (clip != null)
            {
                if(clip.isReadyToPlay)
                {
                    src.clip = clip;
                    src.loop = true;
                    src.Play();
                }
            }

            return src;
        }
        /// <summary>
        /// Follows the same steps as GetLoopSource and also adds another component each call.
        /// </summary>
        public static AudioSource GetLoopSourceAgain(GameObject target, Sounds.Area sound)
        {
            AudioSource src = target.AddComponent<AudioSource>();
            AudioClip clip = Get(sound);

            if (clip != null)
            {
                if(clip.isReadyToPlay){
                    src.clip = clip;
                    src.loop = true;
                    src.Play();
                }
            }

            return src;
        }
        /// <summary>
        /// Get Audio Clip
        /// </summary>
        /// <param name="sound">Sound area</param>
        /// <returns>Audio Clip</returns>
        public static AudioClip Get(Sounds.Area sound)
        {
            // The enum member name becomes the file name, so renaming a member changes the
            // resource path loaded.
            return Storage.LoadAudioFromResources(File.DIRECTORY_SOUND_AREA + sound.ToString());
        }
        public static AudioClip GetFile(string file)
        {
            return Storage.LoadAudioFromResources(file);
        }

        /// <summary>
        /// Get Audio Clip
        /// </summary>
        /// <param name="sound">Sound player</param>
        /// <returns>Audio Clip</returns>
        public static AudioClip Get(Sounds.Player sound)
        {
            return Storage.LoadAudioFromResources(File.DIRECTORY_SOUND_PLAYER + sound.ToString());
        }

        /// <summary>
        /// Get sound type from tile
        /// </summary>
        /// <param name="state">State</param>
        /// <param name="grasses">Grass tiles</param>
        /// <param name="tile">Tile</param>
        /// <returns>Sound type</returns>
        public static Sounds.Player GetTileWalk(MuPlayer.PlayerState state, MuMap.Grass[] grasses, MuMap.MapDataGround.Tile tile)
        {
            // Soil is used unless swimming or a grass tile matches.
            Sounds.Player sound = Sounds.Player.WalkSoil;

            // The tile blends two ids. Alpha above 0.5 uses id1, so an alpha of exactly 0.5 uses
            // id2.
            byte tid = tile.alpha > 0.5f ? tile.id1 : tile.id2;

            // Swimming is checked first and wins over any tile type.
            if (state.isSwim)
            {
                sound = Sounds.Player.Swim;
            }
            else
                if (Map.isGrass(grasses,tid))
                {
                    // Grass in Devias maps to snow steps, and grass elsewhere to grass steps.
                    if (state.map == Map.Location.Devias)
                    {
                        sound = Sounds.Player.WalkSnow;
                    }
                    else
                    {
                        sound = Sounds.Player.WalkGrass;
                    }

                }
            return sound;
        }
    }
}
