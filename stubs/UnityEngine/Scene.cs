// Stand-in for the Unity engine's rendering and physics components: cameras, materials, renderers,
// particle systems, rigidbodies and colliders hold their values; nothing is drawn or simulated. A ray
// from the screen hits the active collider that sits on the pressed point.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Matrix4x4 projectionMatrix = Matrix4x4.identity;

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(position, Vector3.forward);
		}

		public void ResetProjectionMatrix()
		{
			projectionMatrix = Matrix4x4.identity;
		}

		public void ResetWorldToCameraMatrix()
		{
			// The camera is not moved here, so there is no view matrix to restore.
		}
	}

	public static class GL
	{
		public static bool invertCulling;

		public static void SetRevertBackfacing(bool revertBackFaces)
		{
			invertCulling = revertBackFaces;
		}
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
		public Color color = new Color(1f, 1f, 1f);
		public Texture mainTexture;
		private System.Collections.Generic.Dictionary<string, float> floats = new System.Collections.Generic.Dictionary<string, float>();

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			floats = new System.Collections.Generic.Dictionary<string, float>(source.floats);
		}

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float value; floats.TryGetValue(propertyName, out value); return value; }

		public void SetColor(string propertyName, Color value)
		{
			if (propertyName == "_Color")
				color = value;
		}
	}

	public class Renderer : Component
	{
		public Material[] materials = new Material[0];
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleSystemRenderer : Renderer
	{
		public Material material;
	}

	public class ParticleSystem : Component
	{
		public float startLifetime;
		private bool playing;

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing; } }
	}

	public enum RigidbodyConstraints
	{
		FreezePositionX = 2,
		FreezePositionZ = 8,
		FreezeRotationY = 32
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public float angularDrag = 0.05f;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force)
		{
			// No physics step runs here: the host moves the bodies as the physics would.
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				Vector3 at = collider.transform.position;
				if (collider.enabled && at.x == ray.origin.x && at.y == ray.origin.y)
				{
					hitInfo.collider = collider;
					return true;
				}
			}
			return false;
		}
	}
}
