using UnityEngine;

public class MonsterData : MonoBehaviour
{
}
