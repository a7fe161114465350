// Stand-in for UnityEngine's object model: Object (Unity's null for destroyed objects, Instantiate,
// Destroy, DontDestroyOnLoad, FindObjectOfType), GameObject, Component, MonoBehaviour and Transform.
// Nothing is drawn; Engine runs the frames and calls the messages by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destruido;
		public virtual string name { get; set; }

		/// <summary>A destroyed object equals null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool nulaA = (object)a == null || a.destruido, nulaB = (object)b == null || b.destruido;
			return nulaA || nulaB ? nulaA && nulaB : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Deep-copies a GameObject with its children and components into a new root object.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			Engine.construyendo++;
			// Only GameObjects are copied here; a component passed in gives null and the call
			// throws, unlike Unity, which clones the component's object and returns the copied
			// component.
			GameObject copia = GameObject.Copiar(original as GameObject, null);
			Engine.construyendo--;
			copia.name += "(Clone)";
			copia.transform.position = position;
			copia.transform.rotation = rotation;
			Engine.DespertarPendientes();
			return copia as T;
		}

		/// <summary>Takes effect at the end of the frame, after that many scaled seconds.</summary>
		public static void Destroy(Object obj, float t = 0)
		{
			// A component passed in is added as null and not removed, unlike Unity, which removes
			// just that component.
			Engine.porDestruir.Add((obj as GameObject, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).conservar = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Component c in Engine.componentes)
			{
				if (c is T encontrado && c != null && c.gameObject.activeInHierarchy) return encontrado;
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> componentes = new List<Component>();
		internal bool conservar;
		public int layer;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, typeof(Transform)) { }

		/// <summary>Only the transform's type is taken: typeof(RectTransform) for UI objects.</summary>
		public GameObject(string name, Type tipoTransform)
		{
			this.name = name;
			Engine.objetos.Add(this);
			transform = (Transform)Agregar(tipoTransform);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		Component Agregar(Type tipo)
		{
			Component c = (Component)Activator.CreateInstance(tipo, true);
			c.go = this;
			componentes.Add(c);
			Engine.componentes.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Agregar(typeof(T));
			if (c is MonoBehaviour mb) Engine.Despertar(mb);
			return c;
		}

		/// <summary>Also on inactive objects.</summary>
		public T GetComponent<T>()
		{
			foreach (Component c in componentes)
			{
				if (c is T encontrado) return encontrado;
			}
			return default;
		}

		public T[] GetComponents<T>()
		{
			return componentes.OfType<T>().ToArray();
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value) Engine.DespertarArbol(this);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		/// <summary>Active objects only.</summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An undefined tag gives an empty array here, unlike Unity, which throws.
			return Engine.objetos.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}

		/// <summary>Calls that method, public or private, on each MonoBehaviour of the object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool recibido = false;
			foreach (MonoBehaviour mb in componentes.OfType<MonoBehaviour>().ToList())
			{
				recibido |= Engine.Llamar(mb, methodName, value);
			}
			if (!recibido && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal static GameObject Copiar(GameObject original, Transform padre)
		{
			GameObject copia = new GameObject(original.name, original.transform.GetType());
			copia.tag = original.tag;
			copia.layer = original.layer;
			copia.activeSelf = original.activeSelf;
			Transform t = copia.transform, o = original.transform;
			t.parent = padre;
			t.localPosition = o.localPosition;
			t.localRotation = o.localRotation;
			t.localScale = o.localScale;
			foreach (Component c in original.componentes.Where(c => !(c is Transform)))
			{
				Component nuevo = copia.Agregar(c.GetType());
				// Field values are copied; the engine's own fields live in Object, Component and MonoBehaviour.
				for (Type tipo = c.GetType(); tipo != typeof(MonoBehaviour) && tipo != typeof(Component); tipo = tipo.BaseType)
				{
					foreach (FieldInfo f in tipo.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						// Every field is copied, private ones included, and references still point
						// at the originals' targets, unlike Unity, which copies only serialized
						// fields and points references inside the copied hierarchy at the copies.
						f.SetValue(nuevo, f.GetValue(c));
					}
				}
				if (nuevo is MonoBehaviour mb) Engine.Despertar(mb);
			}
			foreach (Transform hijo in o.hijos)
			{
				Copiar(hijo.gameObject, t);
			}
			return copia;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public bool CompareTag(string tag) { return go.tag == tag; }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool despierto, iniciado;

		/// <summary>Runs the coroutine's first step at once.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.IniciarRutina(this, routine, null);
		}

		public void StartCoroutine(string methodName)
		{
			MethodInfo metodo = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Engine.IniciarRutina(this, (IEnumerator)metodo.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.rutinas.RemoveAll(r => r.dueño == (object)this && r.nombre == methodName);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform padre;
		internal readonly List<Transform> hijos = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>Plain: a child's world position is its parent's plus its localPosition.</summary>
		public Vector3 position
		{
			get { return padre == null ? localPosition : padre.position + localPosition; }
			set { localPosition = padre == null ? value : value - padre.position; }
		}

		/// <summary>Plain: rotations are not composed with the parent's.</summary>
		public Quaternion rotation
		{
			get { return localRotation; }
			set { localRotation = value; }
		}

		/// <summary>Setting it keeps the world position.</summary>
		public Transform parent
		{
			get { return padre; }
			set
			{
				Vector3 mundo = position;
				padre?.hijos.Remove(this);
				padre = value;
				value?.hijos.Add(this);
				position = mundo;
			}
		}

		public int childCount { get { return hijos.Count; } }
		public Transform GetChild(int index) { return hijos[index]; }
		public void SetAsLastSibling() { padre?.hijos.Remove(this); padre?.hijos.Add(this); }
		public IEnumerator GetEnumerator() { return hijos.ToList().GetEnumerator(); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public void Translate(Vector3 translation) { position += rotation * translation; }
	}
}
