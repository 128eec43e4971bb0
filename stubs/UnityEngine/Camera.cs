// Stand-in for Unity's UnityEngine.Camera (the engine can't be had here): a plain top-down view.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 10f;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Unlike Unity, this ignores rotation and projection mode: it maps world x and z onto the
        /// screen as a straight-down orthographic view would.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var cam = transform.position;
            float ppu = Screen.height / (2f * orthographicSize);
            return new Vector3((position.x - cam.x) * ppu + Screen.width / 2f, (position.z - cam.z) * ppu + Screen.height / 2f, cam.y - position.y);
        }
    }
}
