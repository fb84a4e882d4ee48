/*
 * Static helpers that read and write a string save by file name through ES2's Exists, Load and
 * Save, and report the outcome through a StorageCallback.
 */
using System;
using UnityEngine;

namespace GenericSave
{
    public class GenericSaveUtils{

	    public GenericSaveUtils(){

	    }

        public static string ReadFromFile(string fileName, StorageCallback storageCallback)
        {
            // A missing file returns an empty string without calling either callback; a load that
            // throws calls error and also returns an empty string.
            if (ES2.Exists(fileName))
            {
                try
                {
                    var save = ES2.Load<string>(fileName);
                    storageCallback.success();
                    return save;                    
                }
                catch (System.Exception e)
                {
                    Debug.Log("old version of save ? " + e.StackTrace);
                    storageCallback.error();
                }
            }

            return string.Empty;
        }

        public static void SaveInFile(string json, string fileName, StorageCallback storageCallback)
        {
            try
            {
                ES2.Save(json, fileName);
                storageCallback.success();
            }
            catch(Exception)
            {
                storageCallback.error();
            }
        }
    }
}
