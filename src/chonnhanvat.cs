using UnityEngine;

public class chonnhanvat : MonoBehaviour
{
}
