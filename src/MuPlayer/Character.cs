using UnityEngine;

namespace MuPlayer
{
    public class Character : Player
    {
    }
}
