// Stand-in for the Unity engine's Instantiate: copies a whole hierarchy with its components and
// their serialized fields (public or [SerializeField]; [Serializable] classes by value), and points
// references that lead inside the copied hierarchy at the copies, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		const int MaxDepth = 10;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyStructure(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			Transform t = copy.transform;
			if (parent != null) { t.parentValue = parent; parent.children.Add(t); }
			if (parent != null && position == null)
			{
				t.localPosition = source.transform.localPosition;
				t.localRotation = source.transform.localRotation;
			}
			else
			{
				t.position = position ?? source.transform.position;
				t.rotation = rotation ?? source.transform.rotation;
			}
			if (copy.activeInHierarchy) Engine.Activate(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyStructure(GameObject source, Dictionary<Object, Object> map)
		{
			Transform st = source.transform;
			Transform tt = (Transform)Activator.CreateInstance(st.GetType());
			GameObject copy = new GameObject(source.name, tt);
			copy.activeSelfValue = source.activeSelfValue;
			copy.tag = source.tag;
			copy.layer = source.layer;
			tt.localPosition = st.localPosition;
			tt.localRotation = st.localRotation;
			tt.localScale = st.localScale;
			// In this stub only anchoredPosition and sizeDelta carry over from a RectTransform.
			// Unity's Instantiate copies the whole RectTransform, anchors and pivot included.
			if (st is RectTransform sr) { ((RectTransform)tt).anchoredPosition = sr.anchoredPosition; ((RectTransform)tt).sizeDelta = sr.sizeDelta; }
			map[source] = copy;
			map[st] = tt;
			foreach (Component c in source.components.Skip(1))
			{
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				cc.gameObjectValue = copy;
				if (c is Behaviour b) ((Behaviour)cc).enabledValue = b.enabledValue;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in st.children)
			{
				GameObject childCopy = CopyStructure(child.gameObjectValue, map);
				childCopy.transform.parentValue = tt;
				tt.children.Add(childCopy.transform);
			}
			return copy;
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth = 0)
		{
			for (Type t = source.GetType(); t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					// Readonly fields pass this filter and are copied here, while Unity's
					// serializer skips readonly fields.
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object value = f.GetValue(source);
					object copied;
					if (TryCopy(value, f.FieldType, map, depth, engineType, out copied)) f.SetValue(target, copied);
				}
			}
		}

		static bool TryCopy(object value, Type declared, Dictionary<Object, Object> map, int depth, bool engineType, out object copied)
		{
			copied = value;
			// A null field of a [Serializable] class stays null in this stub, whereas Unity's
			// serialization gives such a field a new default instance.
			if (value == null) return true;
			Type type = value.GetType();
			if (value is Object o)
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped)) copied = mapped;
				return true;
			}
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return true;
			if (depth >= MaxDepth) return false;
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array array = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object element;
					if (TryCopy(source.GetValue(i), type.GetElementType(), map, depth + 1, engineType, out element)) array.SetValue(element, i);
				}
				copied = array;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object element;
					TryCopy(item, type.GetGenericArguments()[0], map, depth + 1, engineType, out element);
					list.Add(element);
				}
				copied = list;
				return true;
			}
			if (type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null && !(value is IEnumerable))
			{
				object instance = Activator.CreateInstance(type);
				CopyFields(value, instance, map, depth + 1);
				copied = instance;
				return true;
			}
			return engineType;
		}
	}
}
