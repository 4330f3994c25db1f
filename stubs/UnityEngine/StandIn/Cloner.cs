// Stand-in for Unity's Instantiate: clones a hierarchy with its components and serialized fields.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var after = new List<ISerializationCallbackReceiver>();

            // A ScriptableObject is copied even when hasPose is set, and its parent and pose are
            // ignored, unlike Unity, which throws an ArgumentException when a ScriptableObject is
            // instantiated with a position and rotation.
            if (original is ScriptableObject asset)
            {
                var copy = (ScriptableObject)Serializer.New(asset.GetType());
                map[asset] = copy;
                Serializer.CopyFields(asset, copy, map, after, 0);
                copy.name = asset.name + "(Clone)";
                Engine.s_Others.Add(copy);
                RunAfter(after);
                Engine.Send(copy, "Awake");
                Engine.Send(copy, "OnEnable");
                return copy;
            }

            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Cannot instantiate a " + original.GetType().Name);
            var root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
            {
                if (!(pair.Key is Component from) || from is Transform) continue;
                var to = (Component)pair.Value;
                Serializer.CopyFields(from, to, map, after, 0);
                if (from is Behaviour fb) ((Behaviour)to).m_Enabled = fb.m_Enabled;
                to.m_Deserialized = true;
            }
            RunAfter(after);

            root.m_Scene = parent != null ? Engine.SceneOf(parent.gameObject) : Engine.TargetScene;
            if (parent != null) root.transform.SetParentRaw(parent);
            else if (source.transform.parent != null)
            {
                root.transform.position = source.transform.position;
                root.transform.rotation = source.transform.rotation;
            }
            if (hasPose)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            Engine.Sync(root);
            return map[original];
        }

        private static void RunAfter(List<ISerializationCallbackReceiver> after)
        {
            foreach (var r in after)
            {
                try { r.OnAfterDeserialize(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, Engine.s_Limbo);
            go.SetActiveRaw(source.activeSelf);
            map[source] = go;
            var st = source.transform;
            if (st is RectTransform srt) go.ReplaceTransform(new RectTransform()).CopyRectFrom(srt);
            else go.transform.localPosition = st.localPosition;
            go.transform.localRotation = st.localRotation;
            go.transform.localScale = st.localScale;
            map[st] = go.transform;
            foreach (var c in source.m_Components.ToArray())
                if (!(c is Transform)) map[c] = Engine.CreateComponent(go, c.GetType());
            foreach (var child in st.m_Children.ToArray())
                CloneTree(child.gameObject, map).transform.SetParentRaw(go.transform);
            return go;
        }
    }
}
