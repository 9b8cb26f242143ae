/*
 * Holds a character's class, coordinates, facing and swim state, and turns the facing into a
 * target rotation that a coroutine eases a body toward.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Util;

// ReSharper disable CheckNamespace
namespace MuPlayer
{
    public class PlayerData : MonoBehaviour
    {
        public Util.Player.Class Class;
        private float _Dir;
        public MuCoord Coord;
        public Vector3 Position;
        public bool isSwim;
        public Quaternion Rotate;
        public bool isCharacter;

        public float Dir
        {
            get { return _Dir; }
            set
            {
                _Dir = value;
                // Swimming tilts the target 90 degrees about x; isSwim is read only here, so a
                // change to it takes effect on the next Dir assignment.
                Rotate = Quaternion.Euler(isSwim ? 90f : 0f, value, 0f);
            }
        }

        public IEnumerator SmoothRotation(Transform body)
        {
            var Speed = 10f;
            while (Mathf.Abs(Quaternion.Dot(body.localRotation, Rotate)) != 1)
            {
                body.localRotation = Quaternion.Slerp(body.localRotation, Rotate, Time.deltaTime * Speed);
                yield return null;
            }
        }
    }
}
