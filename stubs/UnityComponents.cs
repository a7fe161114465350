// Stand-in for UnityEngine's physics, camera and the components that Unity would draw or play:
// they hold plain state (colours, triggers, clips, texts) and draw or play nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
	}

	/// <summary>An axis-aligned box: the transform's position plus center, size in world units.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		Vector3 Minimo() { return transform.position + center - size * 0.5f; }
		Vector3 Maximo() { return transform.position + center + size * 0.5f; }
		static float Eje(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		internal bool Solapa(BoxCollider otro)
		{
			Vector3 min = Minimo(), max = Maximo(), otroMin = otro.Minimo(), otroMax = otro.Maximo();
			return Enumerable.Range(0, 3).All(i => Eje(min, i) < Eje(otroMax, i) && Eje(max, i) > Eje(otroMin, i));
		}

		/// <summary>Slab test: the distance along the (unit) direction at which the ray enters the box.</summary>
		internal bool Corta(Vector3 origen, Vector3 direccion, out float distancia)
		{
			float entrada = 0, salida = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = Eje(origen, i), d = Eje(direccion, i), min = Eje(Minimo(), i), max = Eje(Maximo(), i);
				if (d == 0)
				{
					if (o < min || o > max) salida = -1;
					continue;
				}
				float a = (min - o) / d, b = (max - o) / d;
				entrada = System.Math.Max(entrada, System.Math.Min(a, b));
				salida = System.Math.Min(salida, System.Math.Max(a, b));
			}
			distancia = entrada;
			return entrada <= salida;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public float distance;
		public Vector3 point;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		/// <summary>The nearest active BoxCollider on the mask's layers.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			float largo = (float)System.Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
			Vector3 unitaria = direction * (1 / largo);
			hitInfo = default;
			bool tocado = false;
			foreach (BoxCollider caja in Engine.componentes.OfType<BoxCollider>())
			{
				if (caja != null && caja.gameObject.activeInHierarchy && (layerMask & (1 << caja.gameObject.layer)) != 0
					&& caja.Corta(origin, unitaria, out float d) && d <= maxDistance && (!tocado || d < hitInfo.distance))
				{
					tocado = true;
					hitInfo = new RaycastHit { distance = d, point = origin + unitaria * d, collider = caja };
				}
			}
			return tocado;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}
	}

	/// <summary>Orthographic only.</summary>
	public class Camera : Component
	{
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public Matrix4x4 projectionMatrix;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return Engine.componentes.OfType<Camera>().FirstOrDefault(c => c != null && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")); }
		}

		/// <summary>The screen spans 2 x size x (width/height) by 2 x size around the camera; the ray goes along its forward.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float alto = 2 * orthographicSize, ancho = alto * Screen.width / Screen.height;
			Vector3 local = new Vector3((position.x / Screen.width - 0.5f) * ancho, (position.y / Screen.height - 0.5f) * alto, 0);
			return new Ray(transform.position + transform.rotation * local, transform.rotation * Vector3.forward);
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colores = new Dictionary<string, Color>();
		public Material() { }
		public Material(Material source) { colores = new Dictionary<string, Color>(source.colores); }
		public Color GetColor(string name) { return colores.TryGetValue(name, out Color c) ? c : default; }
		public void SetColor(string name, Color value) { colores[name] = value; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		Material propio;

		/// <summary>The renderer's own copy of its sharedMaterial, made on first use.</summary>
		public Material material
		{
			get { return propio ?? (propio = sharedMaterial == null ? new Material() : new Material(sharedMaterial)); }
		}
	}

	public class Light : Component
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class Animator : Component
	{
		internal string ultimoTrigger;
		public void SetTrigger(string name) { ultimoTrigger = name; }
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, playOnAwake = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}

	public class RectTransform : Transform
	{
		public Vector2 offsetMax;
	}

	public static class Gizmos
	{
		/// <summary>An editor drawing: does nothing.</summary>
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Component
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Button : Component
	{
		public bool interactable = true;
	}
}
