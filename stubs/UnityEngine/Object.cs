// Stands in for the Unity engine: Object, GameObject, Component and Transform.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// Anything the engine holds; `!obj` is true for null or destroyed.
	/// </summary>
	public class Object {
		
		public string name;
		internal bool destroyed;
		
		public static implicit operator bool(Object obj) {
			return obj != null && !obj.destroyed;
		}
		
		public static Object Instantiate(Object original) {
			return ((GameObject)original).Copy(null);
		}
		
		/// <summary>
		/// The stand-in has no rotation: it is ignored.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			return copy;
		}
		
		/// <summary>
		/// Takes effect at the end of the frame; until then the object is still found and collides.
		/// </summary>
		public static void Destroy(Object obj) {
			PlayerLoop.doomed.Add(obj);
		}
		
		public static Object FindObjectOfType(Type type) {
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}
		
		/// <summary>
		/// The live scene's components of that type, in an array of that element type.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach ( GameObject go in PlayerLoop.objects ) {
				found.AddRange(go.components.FindAll(type.IsInstanceOfType));
			}
			Object[] array = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(array);
			return array;
		}
		
		/// <summary>
		/// Takes the object out of the scene: destroyed, or kept as an asset.
		/// </summary>
		internal virtual void Remove(bool destroy) {
			destroyed = destroyed || destroy;
		}
	}
	
	public class GameObject : Object {
		
		public readonly Transform transform;
		internal List<Component> components = new List<Component>();
		
		/// <summary>
		/// A new object is live in the scene at once.
		/// </summary>
		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			PlayerLoop.objects.Add(this);
		}
		
		public T GetComponent<T>() {
			foreach ( Component component in components ) {
				if ( component is T found ) {
					return found;
				}
			}
			return default(T);
		}
		
		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}
		
		/// <summary>
		/// Makes the component through its constructor, public or not, as the engine does.
		/// </summary>
		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		
		/// <summary>
		/// Copies the object, its components' public fields (arrays copied too) and its children.
		/// </summary>
		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(name);
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			foreach ( Component component in components ) {
				Component made = copy.AddComponent(component.GetType());
				foreach ( FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance) ) {
					object value = field.GetValue(component);
					field.SetValue(made, value is Array array ? array.Clone() : value);
				}
			}
			foreach ( Transform child in transform.children ) {
				child.gameObject.Copy(copy.transform);
			}
			return copy;
		}
		
		internal override void Remove(bool destroy) {
			base.Remove(destroy);
			PlayerLoop.objects.Remove(this);
			foreach ( Component component in components ) {
				component.Remove(destroy);
			}
			foreach ( Transform child in transform.children ) {
				child.gameObject.Remove(destroy);
			}
		}
	}
	
	public class Component : Object {
		
		public GameObject gameObject { get; internal set; }
		
		public Transform transform {
			get { return gameObject.transform; }
		}
		
		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}
		
		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}
	}
	
	/// <summary>
	/// Place and children only: the stand-in has no rotation or scale.
	/// </summary>
	public class Transform : Component {
		
		public Vector3 localPosition;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		
		public Vector3 position {
			get { return parentTransform ? parentTransform.position + localPosition : localPosition; }
			set { localPosition = parentTransform ? value - parentTransform.position : value; }
		}
		
		/// <summary>
		/// Setting it keeps localPosition.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform = value;
				if ( value ) {
					value.children.Add(this);
				}
			}
		}
		
		public Transform Find(string childName) {
			return children.Find(child => child.gameObject.name == childName);
		}
	}
}
