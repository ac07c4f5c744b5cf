// Stand-in for the game engine's Instantiate: clones a hierarchy with its components. Each new
// component runs its field initializers, then takes the original's serialized fields (public or
// [SerializeField]), with references inside the hierarchy pointing at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		internal static GameObject Clone(GameObject source)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			if (root.activeInHierarchy) Engine.ActiveChanged(root, false);
			return root;
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			bool building = Engine.buildingPrefab;
			Engine.buildingPrefab = false;
			GameObject go = new GameObject(source.name);
			Engine.buildingPrefab = building;
			go.activeSelfValue = source.activeSelfValue;
			go.layer = source.layer;
			go.tag = source.tag;
			map[source] = go;
			Transform t = go.transform, st = source.transform;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localScale = st.localScale;
			t.localRotation = st.localRotation;
			foreach (Component c in source.components.Skip(1))
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObjectValue = go;
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)copy).enabledValue = b.enabledValue;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.children)
			{
				GameObject cg = CloneTree(child.gameObject, map);
				Engine.roots.Remove(cg);
				cg.transform.parentValue = t;
				t.children.Add(cg.transform);
			}
			return go;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && !engineBases.Contains(t); t = t.BaseType)
			{
				bool engineType = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					if (!engineType && !Serialized(f)) continue;
					f.SetValue(to, Copy(f.GetValue(from), map));
				}
			}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) return false;
			return SerializedType(f.FieldType);
		}

		static bool SerializedType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializedType(t.GetElementType());
			// Jagged arrays and lists of lists pass this check, so their contents get copied into
			// the clone. Unity does not serialize nested container types, so in a real clone such
			// fields keep their initializer values.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializedType(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsSerializable;
			return t.IsSerializable && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object Copy(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Object o = value as Object;
			if (o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			Array a = value as Array;
			if (a != null)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Copy(item, map));
				return copy;
			}
			Type type = value.GetType();
			if (type.IsValueType || type == typeof(string) || type.GetConstructor(Type.EmptyTypes) == null) return value;
			object clone = Activator.CreateInstance(type);
			CopyFields(value, clone, type, map);
			return clone;
		}
	}
}
