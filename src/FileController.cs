/*
 * Stores any serializable object in PlayerPrefs as a Base64 string of its BinaryFormatter bytes,
 * and Load reads it back with the same key.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// ファイル関連ユーティリティ
/// </summary>
public class FileController
{
    /// <summary>
    /// 任意のオブジェクトをPlayerPrefsへ保存する
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="prefKey"></param>
    /// <param name="serializableObject"></param>
    public static bool Save<T>(string prefKey, T serializableObject)
    {
        MemoryStream stream = new MemoryStream();
        BinaryFormatter formatter = new BinaryFormatter();
        // Serialization runs outside the try, so a non-serializable type throws instead of
        // returning false.
        formatter.Serialize(stream, serializableObject);
        string inputString = System.Convert.ToBase64String(stream.ToArray());
        try
        {
            PlayerPrefs.SetString(prefKey, inputString);
        }
        catch (PlayerPrefsException)
        {
            // False means PlayerPrefs refused the write, and the value was not stored.
            return false;
        }
        return true;
    }

    /// <summary>
    /// 任意のオブジェクトをPlayerPrefsから取得する
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="prefKey"></param>
    /// <returns></returns>
    public static T Load<T>(string prefKey)
    {
        if (!PlayerPrefs.HasKey(prefKey))
        {
            // A missing key yields default(T): null for classes, zeroes for structs.
            return default(T);
        }

        BinaryFormatter formatter = new BinaryFormatter();
        string base64String = PlayerPrefs.GetString(prefKey);
        try
        {
            MemoryStream stream = new MemoryStream((System.Convert.FromBase64String(base64String)));
            T serializableObject = (T)formatter.Deserialize(stream);

            return serializableObject;
        }
        catch (System.Exception e) when (e is System.FormatException || e is System.Runtime.Serialization.SerializationException)
        {
            // Bad Base64 or unreadable data also yields default(T); other exceptions, such as a
            // failed cast to T, still propagate.
            return default(T);
        }
    }
}
