// Stand-in for the Easy Save 2 plug-in (ES2): each save is a plain file under Application.persistentDataPath.
using System.IO;
using UnityEngine;

public static class ES2
{
    static string PathOf(string identifier) { return Path.Combine(Application.persistentDataPath, identifier); }

    public static bool Exists(string identifier) { return File.Exists(PathOf(identifier)); }

    public static void Delete(string identifier) { File.Delete(PathOf(identifier)); }

    public static void Save(string data, string identifier) {
        string path = PathOf(identifier);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, data);
    }

    public static T Load<T>(string identifier) { return (T)(object)File.ReadAllText(PathOf(identifier)); }
}
