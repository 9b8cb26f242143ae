using UnityEngine;

public class loginToGame : MonoBehaviour
{
}
