/*
 * Wraps a list of strings; the constructor leaves usablePNJList null.
 */
using UnityEngine;
using System.Collections.Generic;

public class UsablePNJList{

    public List<string> usablePNJList;

    public UsablePNJList()
    {

    }
}
