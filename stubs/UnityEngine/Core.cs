// Stands in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal string nameValue;
        [NonSerialized] internal bool destroyed;

        internal virtual Object NameOwner => this;

        public string name
        {
            get { return NameOwner.nameValue; }
            set { NameOwner.nameValue = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : (other == null && destroyed);

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// The rotation is ignored, and only a GameObject original can be copied here; Unity
        /// applies the rotation and also accepts a component, cloning its GameObject.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Instantiate(original, position);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            EngineLoop.QueueDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // Unity applies this only to root objects and warns otherwise; this stub marks the
            // topmost ancestor instead.
            Transform root = go.transform;
            while (root.parentT != null) root = root.parentT;
            root.gameObject.dontDestroy = true;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        internal override Object NameOwner => go;

        public GameObject gameObject => go;

        public Transform transform => go.transform;

        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                bool wasOn = isActiveAndEnabled;
                enabledValue = value;
                // Only OnDisable is sent here; setting enabled back to true sends no OnEnable,
                // unlike Unity.
                if (wasOn && !value && this is MonoBehaviour mb && mb.awoken) EngineLoop.SendMessage(mb, "OnDisable");
            }
        }

        public bool isActiveAndEnabled => enabledValue && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time);
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfValue = true;
        [NonSerialized] internal bool isPrefab;
        [NonSerialized] internal bool dontDestroy;
        [NonSerialized] private Transform transformValue;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            nameValue = name;
            // Of the listed types only RectTransform is used, to choose the transform; Unity adds
            // every listed component.
            transformValue = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transformValue);
            EngineLoop.Register(this);
        }

        public Transform transform => transformValue;

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy => activeSelfValue && (transformValue.parentT == null || transformValue.parentT.gameObject.activeInHierarchy);

        internal bool InScene => !destroyed && !isPrefab;

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour mb && !EngineLoop.building && InScene && activeInHierarchy) EngineLoop.RunAwake(mb);
            return c;
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            if (value)
            {
                activeSelfValue = true;
                EngineLoop.AwakeTree(this);
                return;
            }
            List<MonoBehaviour> wereOn = new List<MonoBehaviour>();
            EngineLoop.CollectBehaviours(this, wereOn);
            activeSelfValue = false;
            foreach (MonoBehaviour mb in wereOn)
            {
                if (mb.awoken && mb.enabledValue) EngineLoop.SendMessage(mb, "OnDisable");
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.AllObjects)
            {
                if (go.InScene && go.nameValue == name && go.activeInHierarchy) return go;
            }
            return null;
        }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionValue;

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); }
        }

        internal virtual Vector3 GetLocalPosition() => localPositionValue;

        internal virtual void SetLocalPosition(Vector3 value) => localPositionValue = value;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }

        /// <summary>
        /// Adds the point to this position, with no rotation and localScale unused; Unity scales
        /// and rotates the point first. Example: with a parent at (2,0,0) and scale 2, the child
        /// point (1,0,0) maps to (3,0,0) here and (4,0,0) in Unity.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) => position + point;

        public Transform parent => parentT;

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPos = position;
            parentT?.children.Remove(this);
            parentT = parent;
            parent?.children.Add(this);
            if (!worldPositionStays) return;
            position = worldPos;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                current = current.children.Find(c => c.gameObject.nameValue == part);
                if (current == null) return null;
            }
            return current;
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray()) child.SetParent(null, true);
        }

        public int GetSiblingIndex()
        {
            if (parentT != null) return parentT.children.IndexOf(this);
            int index = 0;
            foreach (GameObject root in EngineLoop.RootObjects)
            {
                if (root == gameObject) return index;
                index++;
            }
            return 0;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    /// <summary>Unity's anchor model; a RectTransform without a RectTransform parent is the canvas (Screen.width x Screen.height, bottom-left at 0,0).</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        private RectTransform ParentRect => parentT as RectTransform;

        private Vector2 Size
        {
            get
            {
                RectTransform p = ParentRect;
                if (p == null) return new Vector2(Screen.width, Screen.height);
                Vector2 ps = p.Size;
                return new Vector2((anchorMax.x - anchorMin.x) * ps.x + sizeDelta.x, (anchorMax.y - anchorMin.y) * ps.y + sizeDelta.y);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 s = Size;
                return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
            }
        }

        // Point of the parent's local space that anchoredPosition (0,0) puts the pivot on.
        private Vector2 AnchorReference()
        {
            Rect pr = ParentRect.rect;
            float minX = pr.x + anchorMin.x * pr.width, maxX = pr.x + anchorMax.x * pr.width;
            float minY = pr.y + anchorMin.y * pr.height, maxY = pr.y + anchorMax.y * pr.height;
            return new Vector2(minX + (maxX - minX) * pivot.x, minY + (maxY - minY) * pivot.y);
        }

        internal override Vector3 GetLocalPosition()
        {
            if (ParentRect == null) return new Vector3(Screen.width * pivot.x, Screen.height * pivot.y, localPositionValue.z);
            Vector2 a = AnchorReference();
            return new Vector3(a.x + anchoredPosition.x, a.y + anchoredPosition.y, localPositionValue.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            localPositionValue = value;
            if (ParentRect == null) return;
            Vector2 a = AnchorReference();
            anchoredPosition = new Vector2(value.x - a.x, value.y - a.y);
        }

        /// <summary>
        /// The corners come in Unity's order, clockwise from bottom-left, but because they go
        /// through TransformPoint they ignore scale.
        /// </summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    /// <summary>Instantiate: deep copy of a GameObject tree; serialized fields copied, references into the tree remapped to the copies.</summary>
    internal static class Cloner
    {
        internal static T Instantiate<T>(T original, Vector3 position) where T : Object
        {
            GameObject sourceRoot = original as GameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(sourceRoot, null, map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            }
            copy.nameValue = sourceRoot.nameValue + "(Clone)";
            copy.transform.position = position;
            EngineLoop.AwakeTree(copy);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.nameValue, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent, false);
            for (int i = 1; i < source.components.Count; i++)
            {
                Component c = (Component)Activator.CreateInstance(source.components[i].GetType(), true);
                copy.Attach(c);
                map[source.components[i]] = c;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        private static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        private static bool IsMarkedSerializable(Type t) => t.IsDefined(typeof(SerializableAttribute), false);

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    // Non-public script fields are never copied here, even where Unity would copy
                    // one marked SerializeField.
                    if (!IsEngineType(t) && (f.IsInitOnly || !f.IsPublic || !IsSerializable(f.FieldType))) continue;
                    f.SetValue(target, CloneValue(f.GetValue(source), map));
                }
            }
        }

        // The field types Unity's serializer keeps for a script.
        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (IsEngineType(t)) return t.IsValueType || IsMarkedSerializable(t);
            return IsMarkedSerializable(t) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        private static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object || value is Delegate) return Remap(value, map);
            Type t = value.GetType();
            if (t.IsValueType || value is string) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(CloneValue(item, map));
                return list;
            }
            if (IsMarkedSerializable(t) && t.Assembly != typeof(object).Assembly)
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object) return map.TryGetValue(value, out object mapped) ? mapped : value;
            Delegate result = null;
            foreach (Delegate d in ((Delegate)value).GetInvocationList())
            {
                Delegate call = d;
                if (d.Target != null && map.TryGetValue(d.Target, out object target)) call = Delegate.CreateDelegate(d.GetType(), target, d.Method);
                result = Delegate.Combine(result, call);
            }
            return result;
        }
    }
}
