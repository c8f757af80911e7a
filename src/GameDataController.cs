/*
 * Stores game data in PlayerPrefs as base64 text of a BinaryFormatter stream, and reads or writes
 * PNG images on disk. Save and Load go through the nested serializer. Its binder rejects any type
 * outside a fixed set during deserialization, so Load throws SerializationException for such data.
 * Exists and Delete act on the same PlayerPrefs keys.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;

public static class GameDataController
{
    public static void Save<T>(T obj, string identifier)
    {
        PlayerPrefsSerializer.Save(identifier, obj);
    }

    public static T Load<T>(string identifier)
    {
        return PlayerPrefsSerializer.Load<T>(identifier);
    }

    public static bool Exists(string identifier)
    {
        return PlayerPrefs.HasKey(identifier);
    }

    public static void Delete(string identifier)
    {
        PlayerPrefs.DeleteKey(identifier);
    }

    /// <summary>
    /// Returns null for a missing file; otherwise LoadImage resizes the 2x2 placeholder texture to
    /// the decoded image.
    /// </summary>
    public static Texture2D LoadImage(string path)
    {
        if (!File.Exists(path))
            return null;
        byte[] bytes = File.ReadAllBytes(path);
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(bytes);
        return texture;
    }

    public static void SaveImage(Texture2D wwwTexture, string path)
    {
        File.WriteAllBytes(path, wwwTexture.EncodeToPNG());
    }

    public static bool FileExists(string path)
    {
        return File.Exists(path);
    }

    private static class PlayerPrefsSerializer
    {
        private static BinaryFormatter bf = new BinaryFormatter { Binder = new SaveDataBinder() };

        public static void Save(string prefKey, object serializableObject)
        {
            MemoryStream memoryStream = new MemoryStream();
            bf.Serialize(memoryStream, serializableObject);
            string serializedData = Convert.ToBase64String(memoryStream.ToArray());
            PlayerPrefs.SetString(prefKey, serializedData);
        }

        /// <summary>
        /// Returns default(T) both for a missing key and for an empty stored string; malformed
        /// base64 makes Convert throw.
        /// </summary>
        public static T Load<T>(string prefKey)
        {
            if (!PlayerPrefs.HasKey(prefKey))
                return default(T);

            string serializedData = PlayerPrefs.GetString(prefKey, string.Empty);
            if (serializedData == string.Empty)
                return default(T);

            MemoryStream dataStream = new MemoryStream(Convert.FromBase64String(serializedData));
            return (T)bf.Deserialize(dataStream);
        }
    }

    private sealed class SaveDataBinder : SerializationBinder
    {
        /// <summary>
        /// Resolves the named type and throws unless the type exists and passes IsAllowed.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
                throw new SerializationException("Type not allowed in save data: " + typeName);
            return type;
        }

        /// <summary>
        /// Arrays are judged by their element type and generic types by every argument, so
        /// List&lt;int&gt; passes. Delegates are refused. Primitives, enums, string, decimal,
        /// DateTime and TimeSpan pass. Any other type must come from this assembly or the
        /// System.Collections.Generic namespace.
        /// </summary>
        private static bool IsAllowed(Type type)
        {
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            if (typeof(Delegate).IsAssignableFrom(type))
                return false;
            if (type.IsGenericType && !type.GetGenericArguments().All(IsAllowed))
                return false;
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(TimeSpan))
                return true;
            return type.Assembly == typeof(GameDataController).Assembly || type.Namespace == "System.Collections.Generic";
        }
    }
}
