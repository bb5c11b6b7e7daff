/*
 * Static pass-through wrappers over Unity's PlayerPrefs, giving one place where saved settings are
 * read, written, deleted and flushed. Each method forwards its arguments to the PlayerPrefs call
 * of the same name. Getters without a default argument return PlayerPrefs' own default for missing
 * keys.
 */
using UnityEngine;
using UnityEngine.Internal;

public class ConsolPlayerPrefs : MonoBehaviour
{

    static ConsolPlayerPrefs()
    {
    }

    void Awake()
    {
        // The component removes itself on creation; the static methods need no instance.
        Destroy(this);
    }

    void Start()
    {

        DontDestroyOnLoad(gameObject);
    }

    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static float GetFloat(string key, [DefaultValue("0.0F")] float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static int GetInt(string key, [DefaultValue("0")] int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }

    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static string GetString(string key, [DefaultValue("\"\"")] string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }
    /// <summary>
    /// Set calls may stay only in memory until Save writes them out or the application quits.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.Save();
    }

    public static void Load()
    {
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);

    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
