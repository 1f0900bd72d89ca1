// Stand-in for the engine's Camera: keeps what the game sets, renders nothing, maps screen and world points with perspective math. See README.
using System;
using System.Linq;

namespace UnityEngine
{
	public sealed class Camera : Behaviour, IFrameTick
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public RenderTexture targetTexture { get; set; }

		public float fov
		{
			get { return fieldOfView; }
			set { fieldOfView = value; }
		}

		public int pixelWidth
		{
			get { return targetTexture != null ? targetTexture.width : Screen.width; }
		}

		public int pixelHeight
		{
			get { return targetTexture != null ? targetTexture.height : Screen.height; }
		}

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get { return allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
		}

		public static Camera[] allCameras
		{
			get { return FindObjectsOfType<Camera>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray(); }
		}

		public void Render()
		{
		}

		// Each frame the camera "renders", so scripts on it get OnPostRender (the storybook snapshot waits for it).
		void IFrameTick.FrameTick(float deltaTime)
		{
			gameObject.SendMessageArgs("OnPostRender");
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			float aspect = (float)pixelWidth / pixelHeight;
			return new Vector3((p.x / (p.z * tan * aspect) + 1f) * 0.5f * pixelWidth, (p.y / (p.z * tan) + 1f) * 0.5f * pixelHeight, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}

		// A viewport point (0..1 on each axis) at distance z in front of the camera.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			float aspect = (float)pixelWidth / pixelHeight;
			Vector3 local = new Vector3((position.x * 2f - 1f) * tan * aspect * position.z, (position.y * 2f - 1f) * tan * position.z, position.z);
			return transform.position + transform.rotation * local;
		}

		// Starts on the near plane and points away from the camera's position.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(origin, origin - transform.position);
		}
	}
}
