// Stand-in for Unity's Camera (renders nothing): its settings and real orthographic and
// perspective projections from its transform (looking along +z) and the screen size.
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Depth = 3,
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				GameObject[] tagged = GameObject.FindGameObjectsWithTag("MainCamera");
				foreach (GameObject go in tagged)
				{
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled)
					{
						return cam;
					}
				}
				return null;
			}
		}

		// Pixel area drawn to: the viewport rect of the target texture, or else of the screen.
		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}

		public float aspect
		{
			get
			{
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
		}

		public void Render()
		{
		}

		// Half the view's height in world units at distance z in front of the camera.
		float HalfHeight(float z)
		{
			return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			float hh = HalfHeight(p.z);
			Vector3 local = new Vector3((p.x * 2f - 1f) * hh * aspect, (p.y * 2f - 1f) * hh, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float hh = HalfHeight(local.z);
			if (hh == 0f)
			{
				return new Vector3(0.5f, 0.5f, local.z);
			}
			return new Vector3(local.x / (hh * aspect) * 0.5f + 0.5f, local.y / hh * 0.5f + 0.5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 p)
		{
			Rect r = pixelRect;
			return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 p)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(p));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(p));
		}

		// Starts on the near plane; orthographic rays run along the camera's forward.
		public Ray ViewportPointToRay(Vector3 p)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			Vector3 dir = orthographic
				? transform.rotation * Vector3.forward
				: (ViewportToWorldPoint(new Vector3(p.x, p.y, 1f)) - transform.position).normalized;
			return new Ray(origin, dir);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return ViewportPointToRay(ScreenToViewportPoint(p));
		}
	}
}
