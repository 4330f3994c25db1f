/*
 * Lets Unity keep a System.Type in a serialized field by turning it into bytes before
 * serialization and back after. Each type is written as a count byte, an assembly-qualified name,
 * then that many nested entries for generic arguments. A count of 255 stands for null.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class SerializableType : ISerializationCallbackReceiver {
    public Type type;
    public byte[] data;

    public SerializableType(Type aType) {
        type = aType;
    }

    public static Type Read(BinaryReader aReader) {
        var count = aReader.ReadByte();
        if (count == 255)
            return null;

        var typename = aReader.ReadString();
        var type = Type.GetType(typename);
        // Names resolve through Type.GetType, so a type whose assembly is not loaded or whose name
        // changed throws here and stops deserialization.
        if (type == null)
            throw new Exception("Can't find type; '" + typename + "'");
        if (type.IsGenericTypeDefinition && count > 0) {
            var argTypes = new Type[count];
            for (var i = 0; i < count; i++)
                argTypes[i] = Read(aReader);
            type = type.MakeGenericType(argTypes);
        }
        return type;
    }

    public static void Write(BinaryWriter aWriter, Type aType) {
        if (aType == null) {
            aWriter.Write(byte.MaxValue);
            return;
        }
        // Example: List<int> becomes byte 1, the name of List`1, then byte 0 and the name of
        // Int32. Reading it back makes List`1 generic over Int32.
        if (aType.IsGenericType) {
            var typedef = aType.GetGenericTypeDefinition();
            var argTypes = aType.GetGenericArguments();
            aWriter.Write((byte)argTypes.Length);
            aWriter.Write(typedef.AssemblyQualifiedName);
            for (var i = 0; i < argTypes.Length; i++)
                Write(aWriter, argTypes[i]);
        }
        else {
            aWriter.Write((byte)0);
            aWriter.Write(aType.AssemblyQualifiedName);
        }
    }

    public void OnBeforeSerialize() {
        using (var stream = new MemoryStream()) {
            using (var writer = new BinaryWriter(stream)) {
                Write(writer, type);
                data = stream.ToArray();
            }
        }
    }

    public void OnAfterDeserialize() {
        using (var stream = new MemoryStream(data)) {
            using (var reader = new BinaryReader(stream)) {
                type = Read(reader);
            }
        }
    }
}
