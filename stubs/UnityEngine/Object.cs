// Stand-in for the Unity engine (no rendering, physics or sound): Object, Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's Object with its fake null, where a destroyed object equals null and tests
    /// false, while Destroy only queues the object with Engine. Instantiate rebuilds the source
    /// hierarchy inactive and records each original-to-copy pair in a map. It then copies the
    /// serialized script fields through that map and activates the clone like its source.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Object
    {
        private string objectName = string.Empty;

        // Set when the object is really destroyed (end of frame); from then on it equals null.
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Copy(original, null, false, Vector3.zero, Quaternion.identity);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original, parent, false, Vector3.zero, Quaternion.identity);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Copy(original, null, true, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Copy(original, parent, true, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        // Deferred to the end of the frame (or of the delay); between frames, to the next Tick.
        public static void Destroy(Object obj, float t)
        {
            if ((object)obj != null)
            {
                Engine.QueueDestroy(obj, t);
            }
        }

        /// <summary>
        /// Unity keeps only root GameObjects this way and warns on a child; this stub sets the flag
        /// on any GameObject without a check.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if ((object)go != null)
            {
                go.dontDestroyOnLoad = true;
            }
        }

        // Live components in creation order; the type may be an interface.
        public static Object[] FindObjectsOfType(Type type, bool includeInactive) =>
            Engine.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed && (includeInactive || c.gameObject.activeInHierarchy)).ToArray();

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object => FindObjectsOfType(typeof(T), includeInactive).Cast<T>().ToArray();

        // Instantiate: copies the whole hierarchy of a GameObject (or of a component's GameObject),
        // then the serialized fields, pointing references inside the hierarchy at the copies.
        private static T Copy<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only a GameObject or Component can be cloned here; Unity also clones other Objects
            // such as a ScriptableObject, where this stub throws.
            if ((object)source == null || source.destroyed)
            {
                throw new ArgumentException("Instantiate needs a live GameObject or Component");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObject(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map, 0);
                }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            if (place)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            // The copy was built inactive; now it takes the original's state and wakes if active.
            copy.SetActive(source.activeSelf);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        private static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.SetActive(false);
            go.layer = source.layer;
            if (source.transform is RectTransform sourceRect)
            {
                go.AddComponent<RectTransform>().sizeDelta = sourceRect.sizeDelta;
            }
            Transform t = go.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if ((object)parent != null)
            {
                t.SetParent(parent, false);
                go.SetActive(source.activeSelf);
            }
            map[source] = go;
            map[source.transform] = t;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    Component added = go.AddComponent(c.GetType());
                    if (c is Behaviour b)
                    {
                        ((Behaviour)added).enabled = b.enabled;
                    }
                    map[c] = added;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyObject(child.gameObject, t, map);
            }
            return go;
        }

        // A script's fields are copied as Unity serializes them; the stand-in's own engine
        // components copy all their fields.
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            for (Type type = from.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                bool engineType = type.Namespace != null && type.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)) || !(engineType || IsSerialized(field)))
                    {
                        continue;
                    }
                    if (TryCopyValue(field.GetValue(from), field.FieldType, map, depth, out object value))
                    {
                        field.SetValue(to, value);
                    }
                }
            }
        }

        internal static bool IsSerialized(FieldInfo field) =>
            (field.IsPublic || field.IsDefined(typeof(SerializeField), true)) && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsLiteral;

        // False when Unity would not serialize the value: the copy then keeps its initialiser.
        private static bool TryCopyValue(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value is Object o && map.TryGetValue(o, out Object mapped))
                {
                    result = mapped;
                }
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return true;
            }
            bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            bool isClass = type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type);
            if (value == null || depth > 10)
            {
                return value == null && (type.IsArray || isList || isClass);
            }
            if (type.IsArray || isList)
            {
                Type itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
                foreach (object element in (IList)value)
                {
                    TryCopyValue(element, itemType, map, depth + 1, out object item);
                    list.Add(item);
                }
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(itemType, list.Count);
                    list.CopyTo(array, 0);
                    list = array;
                }
                result = list;
                return true;
            }
            if (isClass)
            {
                result = Activator.CreateInstance(type, true);
                CopyFields(value, result, map, depth + 1);
                return true;
            }
            return type.IsValueType;
        }
    }
}
