using UnityEngine;

namespace MuGlobal
{
    public class Global : MonoBehaviour
    {
    }
}
