// Stand-in for Unity (UnityEngine): not the engine, a plain replacement that lets the game's scripts build and run.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;

        public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }

        public static Camera main
        {
            get
            {
                // Only the object FindWithTag returns is checked, so a missing or disabled camera
                // there gives null; Unity looks for the first enabled camera tagged MainCamera.
                GameObject go = GameObject.FindWithTag("MainCamera");
                Camera cam = go != null ? go.GetComponent<Camera>() : null;
                return cam != null && cam.enabled ? cam : null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float w = Screen.width, h = Screen.height;
            float halfH = orthographic ? orthographicSize : p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * w / h;
            return new Vector3((p.x / halfW + 1f) * 0.5f * w, (p.y / halfH + 1f) * 0.5f * h, p.z);
        }
    }
}
