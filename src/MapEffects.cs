using UnityEngine;

public class MapEffects : MonoBehaviour
{
}
