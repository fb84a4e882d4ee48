/*
 * Builds identifier strings by joining, with hyphens, the system language, whole seconds elapsed
 * since a fixed UTC instant, Time.time in microseconds and a random number, each number written in
 * hexadecimal. GetUniqueID builds a new string on every call. GetUniqueIDForSecretKey builds one
 * the same way, but once a value is saved in PlayerPrefs under "ID" it returns that value, so it
 * stays the same across calls and runs.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

public class UUIDGenerator  {


    public static string GetUniqueID()
    {
        System.Random rd = new System.Random();       
        System.DateTime oldDate = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);        
        double newDate = (System.DateTime.UtcNow - oldDate).TotalSeconds;
        // Convert.ToInt64 rounds the seconds to the nearest whole number. Time.time is seconds
        // since startup, so 1.5 s becomes 1500000, written as 16E360.
        string uid = "" + Application.systemLanguage + "-" + string.Format("{0:X}", Convert.ToInt64(newDate)) + "-" + string.Format("{0:X}", Convert.ToInt64(Time.time * 1000000)) + "-" + string.Format("{0:X}", rd.Next(1000000000));
        return uid;
    }


    public static string GetUniqueIDForSecretKey() {
        string uniqueIdKey = "ID";
        
        byte[] randomBytes = new byte[4];
        RandomNumberGenerator.Create().GetBytes(randomBytes);
        // Four bytes from a cryptographic generator, read as an unsigned int and reduced modulo
        // 1000000000, so the value is 0 to 999999999 and the cast to int cannot overflow.
        int randomValue = (int)(BitConverter.ToUInt32(randomBytes, 0) % 1000000000);
        System.DateTime oldDate = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
        double newDate = (System.DateTime.UtcNow - oldDate).TotalSeconds;
        string uid = "" + Application.systemLanguage + "-" + string.Format("{0:X}", Convert.ToInt64(newDate)) + "-" + string.Format("{0:X}", Convert.ToInt64(Time.time * 1000000)) + "-" + string.Format("{0:X}", randomValue);

        // We check for : do I already calculte an uniqueID?
        if (PlayerPrefs.HasKey(uniqueIdKey))
        {
            // The uid just built is dropped here, so the first saved value is returned on every
            // later call.
            uid = PlayerPrefs.GetString(uniqueIdKey);            
        } else
        {
            // We store this uniqueid
            PlayerPrefs.SetString(uniqueIdKey, uid);
            // Save writes to disk straight away, so the ID survives even if the application stops
            // before PlayerPrefs would save on its own.
            PlayerPrefs.Save();
        }    

        return uid;
    }
}
