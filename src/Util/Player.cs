using UnityEngine;

namespace Util
{
    public class Player
    {
        public enum Class { DW, SM, SM3, DK, BK, BK3, ELF, MELF, MELF3, MG, MG2, DL, DL2, SUM, SUM2, SUM3, RF, RF2 }
    }
}
