/*
 * Saves and reads JSON text, either through the platform service from PlatformIntegrationManager
 * or directly with .NET file streams on a full path. SaveJsonInFile remembers the last JSON and
 * file name in static fields so Retry can send the same save again. The direct stream methods do
 * nothing on consoles outside the editor. DeleteFile tries ES2 before falling back to deleting the
 * file at getPathOfFile's path.
 */
using UnityEngine;
using System.IO;
using System;

public class ContextWriter
{
    /// <summary>
    /// Only the most recent save is remembered: each SaveJsonInFile overwrites both values, so
    /// Retry always resends the latest one.
    /// </summary>
    private static string jsonToRetry = string.Empty;
    private static string fileNameToRetry = string.Empty;
    private static Action retryCallbak;

    // with file
    public static string getPathOfFile(string fileName)
    {
        Debug.Log("Application.persistentDataPath = " + Application.persistentDataPath);
        // Each platform branch builds the same path under persistentDataPath.
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return Application.persistentDataPath + "/" + fileName;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return Application.persistentDataPath + "/" + fileName;
        }
        return Application.persistentDataPath + "/" + fileName;
    }

    public static void SaveJsonInFile(string json, string fileName)
    {
        // Stored before the call so that a failure reported through the error callback can be
        // retried with the same data.
        jsonToRetry = json;
        fileNameToRetry = fileName;

        // Passing null for success makes StorageCallback use its no-op, so only the error action
        // does anything.
        PlatformIntegrationManager.Instance.platformService.SaveInFile(json, fileName, new StorageCallback(null, ShowRetryPopup));
    }

    public static void ShowRetryPopup()
    {
    }

    public static void Retry()
    {
        SaveJsonInFile(jsonToRetry, fileNameToRetry);
    }

    /// <summary>
    /// Replaces any existing file content and appends a trailing newline; write errors are caught
    /// and logged, not thrown.
    /// </summary>
    public static void WriteInFilePath(string filePath, string json)
    {
        if (DevUtils.isConsole() && !Application.isEditor)
        {
            Debug.LogError("Shoudn't be used on console");
            return;
        }

        Debug.Log("write in file : " + json);

        try
        {
            TextWriter textWriter = new StreamWriter(filePath);
            textWriter.WriteLine(json);
            textWriter.Close();
            Debug.Log("save file at path : " + filePath);

        }
        catch(Exception e)
        {
            Debug.LogError("BIG Exception can't write in folder: " + e.Message);
        }
        
    }

    /// <summary>
    /// Both callbacks are null, so success becomes the no-op and error stays null.
    /// </summary>
    public static string ReadFile(string fileName)
    {
        return PlatformIntegrationManager.Instance.platformService.ReadFromFile(fileName, new StorageCallback(null, null));
    }

    /// <summary>
    /// Concatenates every line without separators, so "a\nb" becomes "ab", and the final null
    /// ReadLine appends nothing. An empty file returns null because the first ReadLine is null. A
    /// failed open or a console outside the editor returns an empty string.
    /// </summary>
    public static string ReadWithPath(string filePath)
    {
        string returnString = string.Empty;
        if (DevUtils.isConsole() && !Application.isEditor)
        {
            return returnString;
        }

        try
        {
            TextReader textReader = new StreamReader(filePath);
            string content = textReader.ReadLine();
            returnString = content;
            while (content != null)
            {
                content = textReader.ReadLine();
                returnString += content;
            }
            textReader.Close();
        }
        catch (Exception e)
        {
            Debug.Log("Exception: " + e.Message);
        }

        return returnString;
    }

    public static void DeleteFile(string fileName)
    {
        // File.Delete does not throw when the fallback path has no file.
        if (ES2.Exists(fileName))
        {
            ES2.Delete(fileName);
        }
        else
        {
            Debug.LogError("try the old delete ?");
            string path = getPathOfFile(fileName);
            System.IO.File.Delete(path);
        }
        
    }

}
