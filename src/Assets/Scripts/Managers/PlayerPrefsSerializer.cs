/*
 * Turns serializable objects into Base64 text through one shared BinaryFormatter, then either
 * stores that text under a PlayerPrefs key or returns it. Load and Decode reverse these steps and
 * cast the result to T.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class PlayerPrefsSerializer
{
    public static BinaryFormatter bf = new BinaryFormatter();

    public static void Save(string prefKey, object serializableObject)
    {
        MemoryStream memoryStream = new MemoryStream();
        bf.Serialize(memoryStream, serializableObject);
        string serializedObject = Convert.ToBase64String(memoryStream.ToArray());
        // Only sets the key; nothing here calls PlayerPrefs.Save.
        PlayerPrefs.SetString(prefKey, serializedObject);
    }

    public static T Load<T>(string prefKey)
    {
        if (!PlayerPrefs.HasKey(prefKey))
        {
            // A missing key gives default(T), which is null for reference types, rather than an
            // exception.
            return default(T);
        }

        MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(PlayerPrefs.GetString(prefKey)));
        return (T)bf.Deserialize(memoryStream);
    }

    public static string Encode(object serializableObject)
    {
        MemoryStream memoryStream = new MemoryStream();
        bf.Serialize(memoryStream, serializableObject);
        return Convert.ToBase64String(memoryStream.ToArray());
    }

    public static T Decode<T>(string serialized)
    {
        MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(serialized));
        return (T)bf.Deserialize(memoryStream);
    }
}
