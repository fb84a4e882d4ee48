/*
 * Declares an empty service class with only a parameterless constructor.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;
using System.Xml.Serialization;

public class AchievementService
{

    public AchievementService()
    {}
}
