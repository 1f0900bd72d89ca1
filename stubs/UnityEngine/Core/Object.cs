// Stand-in for the engine's Object: names, the engine's null rule, destruction, cloning and lookup. See README.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int sNextId = 1;
		int mInstanceId = sNextId++;
		string mName = "";
		internal bool mDestroyed;
		internal bool mDontDestroyOnLoad;

		public virtual string name
		{
			get { return mName; }
			set { mName = value; }
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.mDestroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull == bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			return (other == null || o != null) && this == o;
		}

		public override int GetHashCode()
		{
			return mInstanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0.0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
			{
				Engine.ScheduleDestroy(obj, Time.time + t);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			DestroyImmediate(obj, false);
		}

		/// <summary>
		/// allowDestroyingAssets is ignored and every object is destroyed, unlike Unity, which
		/// refuses to destroy an asset unless that argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (!IsNull(obj))
			{
				obj.DestroyNow();
			}
		}

		internal virtual void DestroyNow()
		{
			mDestroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go != null)
			{
				go.transform.root.gameObject.mDontDestroyOnLoad = true;
			}
		}

		// The array's element type is the type asked for, as the engine makes it, so a cast to that array type holds.
		public static Object[] FindObjectsOfType(Type type)
		{
			Object[] found = Engine.AllObjects().Where(o => type.IsInstanceOfType(o)).ToArray();
			Array typed = Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return (Object[])typed;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go)
			{
				return CloneTree(go, null);
			}
			if (original is Component c)
			{
				GameObject clone = CloneTree(c.gameObject, null);
				return clone.GetComponents<Component>()[c.gameObject.GetComponents<Component>().ToList().IndexOf(c)];
			}
			// Other objects get a shallow memberwise copy, so a list or array field is shared with
			// the original, unlike Unity, which copies the object's serialized data into the
			// clone.
			Object copy = (Object)original.MemberwiseClone();
			copy.mInstanceId = sNextId++;
			copy.mName = original.name + "(Clone)";
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate(original);
			Transform t = clone is GameObject go ? go.transform : (clone as Component)?.transform;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return clone;
		}

		// Clones a hierarchy: the components are copied field by field, and references into the copied
		// hierarchy are pointed at the copies, as the engine does.
		static GameObject CloneTree(GameObject original, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> copies = new List<Component>();
			GameObject root = CopyObject(original, map, copies);
			foreach (Component copy in copies)
			{
				for (Type t = copy.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(copy) is Object value && map.TryGetValue(value, out Object mapped))
						{
							f.SetValue(copy, mapped);
						}
						else if (f.IsPublic && !typeof(Object).IsAssignableFrom(f.FieldType))
						{
							f.SetValue(copy, CopyData(f.GetValue(copy), map));
						}
					}
				}
			}
			root.name = original.name + "(Clone)";
			root.transform.SetParentInternal(parent);
			root.ActivateCopies(original.activeSelf);
			return root;
		}

		// A public field's data is the copy's own, as the engine copies what it serializes: lists, arrays and the game's
		// [Serializable] objects are copied, and references in them into the copied hierarchy point at the copies.
		static object CopyData(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			}
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(CopyData(array.GetValue(i), map), i);
				}
				return copy;
			}
			Type type = value?.GetType();
			if (value is System.Collections.IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				System.Collections.IList copy = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (object item in list)
				{
					copy.Add(CopyData(item, map));
				}
				return copy;
			}
			if (type != null && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !type.Assembly.GetName().Name.StartsWith("System"))
			{
				object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					f.SetValue(copy, CopyData(f.GetValue(copy), map));
				}
				return copy;
			}
			return value;
		}

		static GameObject CopyObject(GameObject original, Dictionary<Object, Object> map, List<Component> copies)
		{
			GameObject go = new GameObject(original.name);
			go.tag = original.tag;
			go.layer = original.layer;
			go.mActiveSelf = false;
			map[original] = go;
			Transform t = go.transform;
			t.localPosition = original.transform.localPosition;
			t.localRotation = original.transform.localRotation;
			t.localScale = original.transform.localScale;
			map[original.transform] = t;
			foreach (Component c in original.GetComponents<Component>())
			{
				if (c is Transform)
				{
					continue;
				}
				Component copy = (Component)c.MemberwiseClone();
				copy.mInstanceId = sNextId++;
				copy.ResetEngineState(go);
				go.AddExisting(copy);
				map[c] = copy;
				copies.Add(copy);
			}
			foreach (Transform child in original.transform)
			{
				GameObject childCopy = CopyObject(child.gameObject, map, copies);
				childCopy.mActiveSelf = child.gameObject.activeSelf;
				childCopy.transform.SetParentInternal(t);
			}
			return go;
		}
	}
}
