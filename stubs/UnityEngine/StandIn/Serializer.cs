// Stand-in for Unity's serializer rules: which fields are serialized, never-null filling, deep copies, callbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050

namespace UnityEngine.StandIn
{
    /// <summary>
    /// Decides by reflection which fields count as serialized, fills null ones with empty arrays,
    /// lists and inline instances, calls the serialization callbacks and deep-copies fields for
    /// cloning, remapping engine objects through a map. Unlike Unity, nothing is ever written to or
    /// read from a stored form; the callbacks are called directly, and CopyFields leaves the
    /// OnAfterDeserialize calls to its caller through the after list.
    /// </summary>
    internal static class Serializer
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                try { return Activator.CreateInstance(t, true); }
                catch (TargetInvocationException e) { throw e.InnerException ?? e; }
            }
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>Serialized fields, most-derived class first: public or [SerializeField], not static/readonly/[NonSerialized].</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                        list.Add(f);
            return s_Fields[type] = list.ToArray();
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsGenericParameter) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
            if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsValueType) return IsEngineStruct(t) || IsMarked(t);
            return t.IsClass && !t.IsAbstract && IsMarked(t);
        }

        private static bool IsEngineStruct(Type t) => t.IsValueType && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

        private static bool IsMarked(Type t)
        {
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            if ((t.Attributes & TypeAttributes.Serializable) != 0) return true;
            for (var b = t; b != null; b = b.BaseType) if (b.Name == "UnityEventBase") return true;
            return false;
        }

        private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>A [Serializable] class or struct stored inline (walked into), not an engine object, string, array or list.</summary>
        private static bool IsInline(Type t) =>
            !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsArray && !IsList(t)
            && !IsEngineStruct(t) && IsSerializable(t);

        internal static object NewEmpty(Type t, int depth)
        {
            if (depth > MaxDepth) return null;
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return New(t);
            if (!t.IsValueType && IsInline(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var o = New(t);
                Fill(o, depth + 1);
                return o;
            }
            return null;
        }

        /// <summary>Unity's "serialized fields are never null": empty arrays, lists and [Serializable] instances.</summary>
        internal static void Fill(object obj, int depth = 0)
        {
            if (obj == null || depth > MaxDepth) return;
            foreach (var f in Fields(obj.GetType()))
            {
                var ft = f.FieldType;
                if (ft.IsValueType)
                {
                    if (!IsInline(ft)) continue;
                    var box = f.GetValue(obj);
                    Fill(box, depth + 1);
                    f.SetValue(obj, box);
                    continue;
                }
                if (typeof(Object).IsAssignableFrom(ft) || ft == typeof(string)) continue;
                var v = f.GetValue(obj);
                if (v == null)
                {
                    v = NewEmpty(ft, depth + 1);
                    if (v != null) f.SetValue(obj, v);
                }
                else if (IsInline(ft)) Fill(v, depth + 1);
            }
        }

        /// <summary>OnBeforeSerialize (before = true) or OnAfterDeserialize on the object and every [Serializable] instance inside it (inner ones first).</summary>
        internal static void Callbacks(object obj, bool before, int depth = 0)
        {
            if (obj == null || depth > MaxDepth) return;
            foreach (var f in Fields(obj.GetType()))
            {
                var ft = f.FieldType;
                if (typeof(Object).IsAssignableFrom(ft) || ft.IsValueType || ft == typeof(string)) continue;
                var v = f.GetValue(obj);
                if (v is IList list)
                {
                    foreach (var e in list) if (e != null && !e.GetType().IsValueType && IsInline(e.GetType())) Callbacks(e, before, depth + 1);
                }
                else if (v != null && IsInline(ft)) Callbacks(v, before, depth + 1);
            }
            if (obj is ISerializationCallbackReceiver r)
            {
                try { if (before) r.OnBeforeSerialize(); else r.OnAfterDeserialize(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>Copies serialized fields deep; engine objects found in map are re-pointed to their clones.</summary>
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, List<ISerializationCallbackReceiver> after, int depth)
        {
            if (src is ISerializationCallbackReceiver before)
            {
                try { before.OnBeforeSerialize(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            foreach (var f in Fields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, after, depth + 1));
            if (dst is ISerializationCallbackReceiver r) after.Add(r);
        }

        private static object CopyValue(object v, Type t, Dictionary<Object, Object> map, List<ISerializationCallbackReceiver> after, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t))
            {
                var o = v as Object;
                if (ReferenceEquals(o, null)) return null;
                return map.TryGetValue(o, out var clone) ? clone : o;
            }
            if (t == typeof(string) || t.IsPrimitive || t.IsEnum || IsEngineStruct(t)) return v;
            if (depth > MaxDepth) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsArray)
            {
                var et = t.GetElementType();
                var src = (Array)v;
                var arr = Array.CreateInstance(et, src?.Length ?? 0);
                for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(src.GetValue(i), et, map, after, depth + 1), i);
                return arr;
            }
            if (IsList(t))
            {
                var et = t.GetGenericArguments()[0];
                var list = (IList)New(t);
                if (v != null) foreach (var e in (IList)v) list.Add(CopyValue(e, et, map, after, depth + 1));
                return list;
            }
            if (v == null) return NewEmpty(t, depth);
            var copy = New(t);
            CopyFields(v, copy, map, after, depth);
            return copy;
        }
    }
}
