// Stand-in for Unity's UnityEngine.Object: fake-null after destroy, Destroy, Instantiate, Find.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;
        private string m_Name = "";
        private readonly int m_InstanceId = ++s_NextId;
        internal bool m_Destroyed;

        public virtual string name
        {
            get => m_Name;
            set => m_Name = value ?? "";
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => m_InstanceId;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        /// <summary>Destroys the object at the end of the current (or next) frame.</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            Engine.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target is Component c ? c.gameObject : target as GameObject;
            if (IsNull(go)) return;
            // Moves the object's whole hierarchy by its root, unlike Unity, which applies this
            // only to root objects and warns otherwise.
            Engine.MoveToDontDestroyOnLoad(go.transform.root.gameObject);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, true, position, rotation);

        /// <summary>First active loaded object of type T in the playing scenes.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var o in Engine.FindActive(typeof(T))) return (T)o;
            return null;
        }
    }
}
