/*
 * Keeps a monster's tile, position and yaw; the Dir setter keeps Rotate in step with the yaw.
 */
using UnityEngine;
using System.Collections;

public class MonsterData : MonoBehaviour
{
    private float _Dir;
    public MuCoord Coord;
    public Vector3 Position;
    public Quaternion Rotate;

    public float Dir
    {
        get { return _Dir; }
        set
        {
            _Dir = value;
            Rotate = Quaternion.Euler(0f, value, 0f);
        }
    }

    public IEnumerator SmoothRotation(Transform body)
    {
        var Speed = 10f;
        // Each frame slerps a fraction deltaTime*10 of the remaining angle, about 0.17 at 60 fps;
        // it stops once |dot| is exactly 1, which q and -q both give.
        while (Mathf.Abs(Quaternion.Dot(body.localRotation, Rotate)) != 1)
        {
            body.localRotation = Quaternion.Slerp(body.localRotation, Rotate, Time.deltaTime * Speed);
            yield return null;
        }
    }
}
