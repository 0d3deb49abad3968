// Stand-in for the Unity engine: Camera (orthographic only, no rotation). Plain .NET, draws nothing.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        // The first enabled camera tagged MainCamera, else the first enabled camera (on active objects).
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        // Screen (0,0) is the bottom-left corner; the view is 2*size high and 2*size*aspect wide,
        // centred on the camera's position; screen z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / pixelWidth * 2f - 1f) * orthographicSize * aspect,
                               c.y + (p.y / pixelHeight * 2f - 1f) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (orthographicSize * aspect) + 1f) * 0.5f * pixelWidth,
                               ((p.y - c.y) / orthographicSize + 1f) * 0.5f * pixelHeight, p.z - c.z);
        }
    }
}
