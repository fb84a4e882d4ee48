/*
 * Provides two stat name lists: the property names found on ObjectWithCaract, and a fixed display
 * order of ten stats.
 */
using System.Collections.Generic;
using System.Reflection;

public class StatsListing {

  public static List<string> getCaractList() {
    ObjectWithCaract obj = new ObjectWithCaract();
    List<PropertyInfo> infos = obj.getCaractList();
    List<string> retour = new List<string>();
    foreach(PropertyInfo pInfos in infos) {
      // The check is case-sensitive, so only names containing lowercase max are skipped.
      if (pInfos.Name.Contains("max")) {
        continue;
      }
      retour.Add(pInfos.Name);
    }
    return retour;
  }

  /// <summary>
  /// A new list is built on each call, so callers may reorder it.
  /// </summary>
  public static List<string> orderedStatListForDisplay() {
    List<string> result = new List<string>();
    result.Add("life");
    result.Add("mana");
    result.Add("stamina");
    result.Add("armor");
    result.Add("mr");
    result.Add("str");
    result.Add("mag");
    result.Add("speed");
    result.Add("crit");
    result.Add("parade");
    return result;
  }
}
