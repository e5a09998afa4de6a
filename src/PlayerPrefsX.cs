/*
 * Stores arrays and vectors in PlayerPrefs by joining their elements into one string and splitting
 * it again on read. Numbers and booleans use a '|' separator, while strings default to a newline
 * or take a separator the caller chooses. Setters return false on an empty array, and most
 * overloads also delete the key then, so a missing key and an empty array read back the same way.
 * Getters that take a default value and size build that default only when the key is absent.
 */
using System.Text;
using UnityEngine;

public static class PlayerPrefsX {

    /// <summary>
    /// Saved as a three-element float array, e.g. (1, 2, 3) becomes "1|2|3".
    /// </summary>
    public static bool SetVector3(string key, Vector3 vector)
    {
        return PlayerPrefsX.SetFloatArray(key, new float[] { vector.x, vector.y, vector.z });
    }

    public static Vector3 GetVector3(string key)
    {
        float[] floatArray = PlayerPrefsX.GetFloatArray(key);
        // A missing key yields an empty array, and any stored array shorter than three also falls
        // back to the zero vector; extra elements are ignored.
        if (floatArray.Length < 3)
        {
            return Vector3.zero;
        }
        return new Vector3(floatArray[0], floatArray[1], floatArray[2]);
    }

    public static bool SetBoolArray(string key, params bool[] boolArray)
    {
        // An empty array removes the key, so a read returns an empty array instead of parsing an
        // empty string.
        if (boolArray.Length == 0)
        {
            PlayerPrefs.DeleteKey(key);
            return false;
        }
        StringBuilder stringBuilder = new StringBuilder();
        // All but the last element are followed by '|' and the last is appended alone, so there is
        // no trailing separator; bools are written as True or False, which Convert.ToBoolean
        // parses back.
        for (int i = 0; i < boolArray.Length - 1; i++)
        {
            stringBuilder.Append(boolArray[i]).Append("|");
        }
        stringBuilder.Append(boolArray[boolArray.Length - 1]);
        try
        {
            PlayerPrefs.SetString(key, stringBuilder.ToString());
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
            return false;
        }
        return true;
    }

    public static bool[] GetBoolArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] parts = PlayerPrefs.GetString(key).Split("|"[0]);
            bool[] result = new bool[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                result[i] = System.Convert.ToBoolean(parts[i]);
            }
            return result;
        }
        return new bool[0];
    }

    /// <summary>
    /// When the key exists, the stored array is returned as is, whatever its length; defaultSize
    /// only sizes the fallback.
    /// </summary>
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefsX.GetBoolArray(key);
        }
        bool[] array = new bool[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            array[i] = defaultValue;
        }
        return array;
    }

    public static bool SetIntArray(string key, params int[] intArray)
    {
        if (intArray.Length == 0)
        {
            PlayerPrefs.DeleteKey(key);
            return false;
        }
        StringBuilder stringBuilder = new StringBuilder();
        // Example: {3, 5, 8} is stored as "3|5|8", and GetIntArray returns {3, 5, 8}.
        for (int i = 0; i < intArray.Length - 1; i++)
        {
            stringBuilder.Append(intArray[i]).Append("|");
        }
        stringBuilder.Append(intArray[intArray.Length - 1]);
        try
        {
            PlayerPrefs.SetString(key, stringBuilder.ToString());
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
            return false;
        }
        return true;
    }

    public static int[] GetIntArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] parts = PlayerPrefs.GetString(key).Split("|"[0]);
            int[] result = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                // Every element must be an integer string; a non-numeric piece makes
                // Convert.ToInt32 throw.
                result[i] = System.Convert.ToInt32(parts[i]);
            }
            return result;
        }
        return new int[0];
    }

    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefsX.GetIntArray(key);
        }
        int[] array = new int[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            array[i] = defaultValue;
        }
        return array;
    }

    public static bool SetFloatArray(string key, params float[] floatArray)
    {
        if (floatArray.Length == 0)
        {
            PlayerPrefs.DeleteKey(key);
            return false;
        }
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < floatArray.Length - 1; i++)
        {
            // Append and Convert.ToSingle both use the current culture, so writing and reading
            // follow the same number format.
            stringBuilder.Append(floatArray[i]).Append("|");
        }
        stringBuilder.Append(floatArray[floatArray.Length - 1]);
        try
        {
            PlayerPrefs.SetString(key, stringBuilder.ToString());
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
            return false;
        }
        return true;
    }

    public static float[] GetFloatArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] parts = PlayerPrefs.GetString(key).Split("|"[0]);
            float[] result = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                result[i] = System.Convert.ToSingle(parts[i]);
            }
            return result;
        }
        return new float[0];
    }

    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefsX.GetFloatArray(key);
        }
        float[] array = new float[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            array[i] = defaultValue;
        }
        return array;
    }

    /// <summary>
    /// Unlike the overload without a separator, an empty array here returns false and leaves any
    /// existing value in place.
    /// </summary>
    public static bool SetStringArray(string key, char separator, params string[] stringArray)
    {
        if (stringArray.Length == 0)
        {
            return false;
        }
        try
        {
            // The separator must not appear inside any element, since reading splits on it and
            // would return extra pieces.
            PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
            return false;
        }
        return true;
    }

    public static bool SetStringArray(string key, params string[] stringArray)
    {
        if (stringArray.Length == 0)
        {
            PlayerPrefs.DeleteKey(key);
            return false;
        }
        // Delegates with a newline separator, which the getters without a separator also split on.
        if (!PlayerPrefsX.SetStringArray(key, "\n"[0], stringArray))
        {
            return false;
        }
        return true;
    }

    public static string[] GetStringArray(string key, char separator)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split(separator);
        }
        return new string[0];
    }

    public static string[] GetStringArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split("\n"[0]);
        }
        return new string[0];
    }

    public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // Splitting keeps empty pieces, so an empty element comes back as an empty string at
            // the same position.
            return PlayerPrefs.GetString(key).Split(separator);
        }
        string[] array = new string[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            array[i] = defaultValue;
        }
        return array;
    }

    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        return PlayerPrefsX.GetStringArray(key, "\n"[0], defaultValue, defaultSize);
    }
}
