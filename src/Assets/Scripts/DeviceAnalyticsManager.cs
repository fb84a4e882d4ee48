/*
 * Each call sends two analytics events. The first is the form factor, Tablet or Phone, under a
 * single key. The second is a hardware snapshot whose key and fields depend on the platform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.Unity;

public class DeviceAnalyticsManager
{
    
    public static void SendDeviceAnalytics()
    {
        Dictionary<string, object> dic;
        // Both branches send under the same event key and differ only in the type value.
        if (DevUtils.isTablet())
        {
            String analyticKey = "DEVICE_TYPE";
            dic = new Dictionary<string, object>();
            dic.Add("type", "Tablet");
            DRAnalyticsUtils.SendAnalytics(analyticKey, dic);
        }
        else
        {
            String analyticKey = "DEVICE_TYPE";
            dic = new Dictionary<string, object>();
            dic.Add("type", "Phone");
            DRAnalyticsUtils.SendAnalytics(analyticKey, dic);
        }

        // This test is independent of the tablet test, so every call sends exactly two events.
        if (DevUtils.isAndroid())
        {
            String analyticKey = "ANDROID_DEVICE_INFOS";
            dic = new Dictionary<string, object>();
            dic.Add("model", SystemInfo.deviceModel);
            dic.Add("name", SystemInfo.deviceName);
            dic.Add("core", SystemInfo.processorCount);
            dic.Add("shaderLevel", SystemInfo.graphicsShaderLevel);
            dic.Add("graphicMemory", SystemInfo.graphicsMemorySize);
            dic.Add("graphicMultiThreaded", SystemInfo.graphicsMultiThreaded);
            DRAnalyticsUtils.SendAnalytics(analyticKey, dic);
        }
        else
        {
            // This branch runs for every device where isAndroid is false, not only iOS. Only here
            // is the operating system string added next to the same hardware fields.
            String analyticKey = "IOS_DEVICE_INFOS";
            dic = new Dictionary<string, object>();
            dic.Add("iosVersion", SystemInfo.operatingSystem);
            dic.Add("model", SystemInfo.deviceModel);
            dic.Add("name", SystemInfo.deviceName);
            dic.Add("core", SystemInfo.processorCount);
            dic.Add("shaderLevel", SystemInfo.graphicsShaderLevel);
            dic.Add("graphicMemory", SystemInfo.graphicsMemorySize);
            dic.Add("graphicMultiThreaded", SystemInfo.graphicsMultiThreaded);
            DRAnalyticsUtils.SendAnalytics(analyticKey, dic);
        }
    }

}
