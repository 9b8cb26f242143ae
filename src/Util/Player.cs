using UnityEngine;

namespace Util
{
    public class Player
    {
        public enum Class { DW, SM, SM3, DK, BK, BK3, ELF, MELF, MELF3, MG, MG2, DL, DL2, SUM, SUM2, SUM3, RF, RF2 }

        /// <summary>
        /// The default body parts every class wears, in the order CreateBody builds them.
        /// </summary>
        public static string[] BodyConsist = { "Armor", "Boot", "Glove", "Helm", "Pant" };

        /// <summary>
        /// The root object of one player on the Players layer; the player's scripts are added to it
        /// afterwards.
        /// </summary>
        public static GameObject CreatePlayersGameObject(string name, Transform parent)
        {
            return GO.Create(name, parent, GO.Layer.Players);
        }
    }
}
