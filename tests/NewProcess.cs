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
    /// and of the stand-ins back as a new process has it: the engine is reset, every static field gets its
    /// first value again, and a collection filled since gets a new empty one.
    /// </summary>
    public static class NewProcess
    {
        private static readonly List<(FieldInfo field, object value)> initial = Snapshot();

        public static void Start()
        {
            Engine.Reset();
            foreach (var (field, value) in initial)
            {
                if (field.IsInitOnly)
                {
                    (field.GetValue(null) as IList)?.Clear();
                    (field.GetValue(null) as IDictionary)?.Clear();
                }
                else
                {
                    bool collection = value is ICollection && !(value is Array);
                    field.SetValue(null, collection ? Activator.CreateInstance(value.GetType()) : value);
                }
            }
        }

        private static List<(FieldInfo, object)> Snapshot()
        {
            var types = new List<Type> { typeof(StaticObject<DefaultsStorage>) };
            foreach (var assembly in new[] { "Dominoes", "MoPub", "Firebase", "HockeyApp", "HBI", "AppsFlyer", "SRDebugger" })
            {
                types.AddRange(Assembly.Load(assembly).GetTypes());
            }

            var fields = new List<(FieldInfo, object)>();
            foreach (var type in types)
            {
                if (type.ContainsGenericParameters)
                {
                    continue;
                }
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral)
                    {
                        fields.Add((field, field.GetValue(null)));
                    }
                }
            }
            return fields;
        }
    }
}
