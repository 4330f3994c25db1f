// Stand-in for Unity's persistent (editor-wired) UnityEvent call.
using System;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>
    /// Unity records a listener mode and caches the resolved call. This stub resolves the method by
    /// name through reflection on every Invoke. A fixed argument is rebuilt from its stored type
    /// and an invariant-culture string. With no fixed argument, the event's own signature is tried
    /// first and then a parameterless method.
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        [SerializeField] private Object target;
        [SerializeField] private string methodName;
        // Assembly-qualified type of the fixed argument; null when the call has none.
        [SerializeField] private string argumentType;
        [SerializeField] private Object objectArgument;
        [SerializeField] private string valueArgument;

        public PersistentCall()
        {
        }

        public PersistentCall(Object target, string methodName, object argument)
        {
            this.target = target;
            this.methodName = methodName;
            if (argument != null)
            {
                argumentType = argument.GetType().AssemblyQualifiedName;
                if (argument is Object obj)
                {
                    objectArgument = obj;
                }
                else
                {
                    valueArgument = Convert.ToString(argument, CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>Resolves the method by reflection and calls it; a destroyed target is skipped.</summary>
        public void Invoke(Type[] eventTypes, object[] eventArgs)
        {
            if (target == null)
            {
                return;
            }
            MethodInfo method;
            object[] args;
            if (argumentType != null)
            {
                var type = Type.GetType(argumentType, true);
                object argument = typeof(Object).IsAssignableFrom(type) ? objectArgument
                    : type.IsEnum ? Enum.Parse(type, valueArgument)
                    : Convert.ChangeType(valueArgument, type, CultureInfo.InvariantCulture);
                args = new[] { argument };
                method = Find(new[] { type });
            }
            else
            {
                args = eventArgs;
                method = Find(eventTypes);
                if (method == null)
                {
                    args = Array.Empty<object>();
                    method = Find(Type.EmptyTypes);
                }
            }
            if (method == null)
            {
                throw new MissingMethodException(target.GetType().FullName, methodName);
            }
            method.Invoke(method.IsStatic ? null : target, BindingFlags.DoNotWrapExceptions, null, args, CultureInfo.InvariantCulture);
        }

        private MethodInfo Find(Type[] types)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance
                | BindingFlags.Static | BindingFlags.DeclaredOnly;
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (var method in type.GetMethods(flags))
                {
                    if (method.Name == methodName && Fits(method.GetParameters(), types))
                    {
                        return method;
                    }
                }
            }
            return null;
        }

        private static bool Fits(ParameterInfo[] parameters, Type[] types)
        {
            if (parameters.Length != types.Length)
            {
                return false;
            }
            for (int i = 0; i < types.Length; i++)
            {
                if (!parameters[i].ParameterType.IsAssignableFrom(types[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
