using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Ellavik.Interaction.PlayerPrefStorageSys.DefaultsManagement;
using Ellavik.Utils;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dominoes.Tests
{
    /// <summary>
    /// Each start of the player is a new process; the tests share one. Start puts the static state of the game
    /// and of the stand-ins back as a new process has it: the engine is reset, every static field gets its first
    /// value again, so do the fields of an object that a static field first held, and a collection that was empty
    /// then is emptied.
    /// </summary>
    public static class NewProcess
    {
        private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Each field with its holder (null when static), its first value and that value's first count.</summary>
        private static readonly List<(FieldInfo field, object holder, object value, int count)> initial = Snapshot();

        public static void Start()
        {
            Engine.Reset();
            foreach (var (field, holder, value, count) in initial)
            {
                if (count == 0 && value is ICollection && !(value is Array))
                {
                    (value as IList)?.Clear();
                    (value as IDictionary)?.Clear();
                }
                if (!(field.IsStatic && field.IsInitOnly))
                {
                    field.SetValue(holder, value);
                }
            }
        }

        private static List<(FieldInfo, object, object, int)> Snapshot()
        {
            var types = new List<Type> { typeof(StaticObject<DefaultsStorage>) };
            foreach (var assembly in new[] { "Dominoes", "MoPub", "Firebase", "HockeyApp", "HBI", "AppsFlyer", "SRDebugger" })
            {
                types.AddRange(Assembly.Load(assembly).GetTypes());
            }
            types.RemoveAll(type => type.ContainsGenericParameters);

            var fields = new List<(FieldInfo, object, object, int)>();
            void Keep(FieldInfo field, object holder)
            {
                var value = field.GetValue(holder);
                fields.Add((field, holder, value, (value as ICollection)?.Count ?? -1));
            }
            foreach (var type in types)
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (var field in type.GetFields(BindingFlags.Static | All))
                {
                    if (field.IsLiteral)
                    {
                        continue;
                    }
                    Keep(field, null);
                    var value = field.GetValue(null);
                    for (var held = value?.GetType(); held != null && types.Contains(held) && !(value is UnityEngine.Object); held = held.BaseType)
                    {
                        foreach (var inner in held.GetFields(BindingFlags.Instance | All))
                        {
                            Keep(inner, value);
                        }
                    }
                }
            }
            return fields;
        }
    }
}
