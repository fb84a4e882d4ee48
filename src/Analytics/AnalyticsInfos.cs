using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// This class contain all information that should be saved to analytics stuff
/// </summary>
public class AnalyticsInfos : LocalDataObject
{
    public string STORAGE_FILE = "analyticsInfos.json";
    public List<string> alreadySentAnalytics;
    public List<int> alreadySentQuestFinished;

    /// <summary>
    /// Both lists start empty rather than null, so callers can call Contains or Add at once.
    /// </summary>
    public AnalyticsInfos()
    {
        alreadySentAnalytics = new List<string>();
        alreadySentQuestFinished = new List<int>();
    }

}
