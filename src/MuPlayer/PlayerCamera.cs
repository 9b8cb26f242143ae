/*
 * Attaches the main camera to this object and drives it from touch and mouse input. Apply parents
 * the camera, places it at the configured offset and records the configured position, rotation and
 * field of view, which resetCamera restores. Once 3D control is on, Update turns a two-finger
 * pinch into zoom and a held drag into orbiting around the parent and moving the camera up or
 * down.
 */
using UnityEngine;

namespace MuPlayer
{
    public class PlayerCamera : MonoBehaviour
    {
        public Camera MainCamera;
        private Vector3 defaultCameraPos;
        private Vector3 defaultCameraRo;
        private float defaultFieldView;
        private bool can3D;
        private float lasttouch;

        public void Init()
        {
            MainCamera = Camera.main;
            MainCamera.transform.localEulerAngles = new Vector3(39315f, 0f);
        }
      
        /// <summary>
        /// Restores the values recorded by Apply; before Apply runs, these fields still hold their
        /// unset defaults.
        /// </summary>
        public void resetCamera()
        {
            MainCamera.fieldOfView = defaultFieldView;
            MainCamera.transform.localPosition = defaultCameraPos;
            MainCamera.transform.localEulerAngles = defaultCameraRo;
        }
        public void Apply()
        {
            MainCamera.transform.parent = gameObject.transform;
            MainCamera.transform.localPosition = Config.dfcamerapos;
            MainCamera.transform.LookAt(MainCamera.transform.parent);
            defaultCameraPos = Config.dfcamerapos;
            defaultCameraRo = Config.dfcameraro;
            defaultFieldView = Config.dfview;
            // The defaults must be stored before this call, which also replaces the rotation
            // LookAt just set with the configured one.
            resetCamera();
            print("Camera:" + defaultFieldView + "/" + defaultCameraPos + "//" + defaultCameraRo);
        }
        public void ChangeCoords(PlayerData Data)
        {
        }
        private void Update()
        {
            if (!Config.onoff3D || joystick.onDr)
                return;

            if (Input.touchCount == 2)
            {
                var touch1 = Input.GetTouch(0);
                var touch2 = Input.GetTouch(1);
                var touch1PrevPos = touch1.position - touch1.deltaPosition;
                var touch2PrevPos = touch2.position - touch2.deltaPosition;
                var prevMagnitude = (touch1PrevPos - touch2PrevPos).magnitude;
                var currentMagnitude = (touch1.position - touch2.position).magnitude;
                // Positive when the fingers move together: going from 300 to 200 apart gives 100,
                // which raises the field of view by 50 and zooms out.
                var difference = prevMagnitude - currentMagnitude;
                if (MainCamera.isOrthoGraphic)
                {
                    MainCamera.orthographicSize += difference * orthoZoomSpeed;
                    MainCamera.orthographicSize = Mathf.Max(MainCamera.orthographicSize, 0.1f);
                }
                else
                {
                    MainCamera.fieldOfView += difference * perspectiveZoomSpeed;
                    // The perspective field of view is held between 10 and 70 degrees.
                    if (MainCamera.fieldOfView > 70)
                    {
                        MainCamera.fieldOfView = 70;
                    }
                    else if (MainCamera.fieldOfView < 10)
                    {
                        MainCamera.fieldOfView = 10;
                    }
                    MainCamera.fieldOfView = Mathf.Clamp(MainCamera.fieldOfView, 0.1f, 179.9f);
                }
                // A pinch enables orbiting at once, so a drag in the same frame skips the hold
                // delay.
                can3D = true;
            }

            if (Input.GetMouseButton(0))
            {
                // lasttouch is refreshed every frame the button is up, so this measures how long
                // it has been held; orbiting starts once that passes 3 seconds.
                if (Time.time - lasttouch > 3f)
                {
                    can3D = true;
                }
                if (can3D)
                {
                    MainCamera.transform.LookAt(MainCamera.transform.parent);
                    MainCamera.transform.RotateAround(MainCamera.transform.parent.position, Vector3.up, Input.GetAxis("Mouse X") * speed);
                    Vector3 vec = MainCamera.transform.localPosition;
                    // Each unit of vertical input moves the camera 50 units, and its height
                    // relative to the parent is clamped to the range 100 to 2000.
                    vec.y += Input.GetAxis("Mouse Y") * speed * 10f;
                    if (vec.y < 100f)
                    {
                        vec.y = 100f;
                    }
                    if (vec.y > 2000f)
                    {
                        vec.y = 2000f;
                    }
                    MainCamera.transform.localPosition = vec;
                }
            }
            else
            {
                can3D = false;
                lasttouch = Time.time;
            }
        }
        private float perspectiveZoomSpeed = 0.5f;
        private float orthoZoomSpeed = 0.5f;
        private float speed = 5f;
    }
}
