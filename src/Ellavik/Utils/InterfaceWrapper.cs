/*
 * Lets a field hold an interface-typed reference by serializing a UnityEngine.Object together with
 * the interface type it should implement. The single wrapper checks the object against that type
 * before handing it out. The list wrapper casts its objects to the requested type without that
 * check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ellavik.Utils
{
    [Serializable]
    public class InterfaceWrapper
    {
        [SerializeField]
        private SerializableType interfaceType;

        [SerializeField]
        private UnityEngine.Object source;

        public InterfaceWrapper(Type type)
        {
            // Constructing either wrapper with a class or struct type throws.
            if (!type.IsInterface)
            {
                throw new Exception("For non interface type just use it directly!");
            }

            interfaceType = new SerializableType(type);
        }

        public Type InterfaceType => interfaceType.type;

        public object Get
        {
            get
            {
                // A missing or destroyed object, or one that does not implement the interface,
                // yields null.
                if (source == null)
                {
                    return null;
                }

                if (!interfaceType.type.IsInstanceOfType(source))
                {
                    return null;
                }

                return source;
            }
        }

        public T As<T>()
        {
            // Throws InvalidCastException when the held object is not a T.
            return (T)Get;
        }
    }

    [Serializable]
    public class InterfaceWrapperList
    {
        #region Field(s)

        [SerializeField]
        private SerializableType interfaceType;

        [SerializeField]
        private List<UnityEngine.Object> sources = new List<UnityEngine.Object>();

        #endregion
        #region Constructor(s)

        public InterfaceWrapperList(Type type)
        {
            if (!type.IsInterface)
            {
                throw new Exception("For non interface type just use it directly!");
            }

            interfaceType = new SerializableType(type);
        }

        #endregion
        #region Properties

        public int Count
        {
            get
            {
                return sources?.Count ?? 0;
            }
        }

        #endregion
        #region Method(s)

        public List<T> As<T>()
        {
            // A null list gives null and an empty one gives a new empty list; an element that is
            // not a T throws InvalidCastException.
            if (sources == null)
            {
                return null;
            }

            if (sources.Count == 0)
            {
                return new List<T>();
            }

            return sources.Select(i => (T)(object)i).ToList();
        }

        public void ValidateCollection()
        {
        }

        #endregion
    }
}
