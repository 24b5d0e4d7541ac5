/*
 * Groups calls whose results depend on Application.platform: building a file path beside the app's
 * data, a vibrate call that returns its argument on mobile, and reading the battery level. Each
 * platform without support gets a negative code, which the info panel reads as unknown.
 */
using System.IO;
using System;
using UnityEngine;

// A set of platform dependent methods.
static class PlatformDependent
{

    public static String PathForDocumentsFile(string filename) {

           if (Application.platform == RuntimePlatform.IPhonePlayer) {
               // Drops the last five characters of dataPath and then the last path segment, so
               // /a/b/App.app/Data becomes /a/b, which gets Documents and the file name appended.
               string path = Application.dataPath.Substring(0,Application.dataPath.Length - 5);
               path = path.Substring(0, path.LastIndexOf('/'));
               return Path.Combine(Path.Combine(path, "Documents"), filename);
           }
           else if(Application.platform == RuntimePlatform.Android){
              string path = Application.persistentDataPath;
              // Android and the remaining platforms both keep only the parent directory of their
              // base path and put the file there.
              path = path.Substring(0, path.LastIndexOf('/'));
               return Path.Combine(path, filename);

           }
           else{
           string path = Application.dataPath;
               path = path.Substring(0, path.LastIndexOf('/'));
           return Path.Combine(path, filename);
           }
       }
    public static void OpenWebShop()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
        }
    }
    public static float Vibrate(float seconds)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return seconds;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return seconds;
        }
        else
        {
            // -3 on other platforms, the same code GetBattery returns for them.
            return -3;
        }
    }

    // get info about battery; returns value [0;1] on Android and a negative value when unknown
    public static float GetBattery()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return -1;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                var batteryLevel = System.IO.File.ReadAllText("/sys/class/power_supply/battery/capacity");
                // The file holds a percentage such as 85, returned here as 0.85; an unreadable or
                // unparsable file returns -2 instead.
                return float.Parse(batteryLevel) / 100;
            }
            catch( System.Exception e )
            {
                Debug.Log("Failed to read battery power; " + e.Message);
                return -2;
            }
        }
        else
        {
            return -3;
        }
    }
}
