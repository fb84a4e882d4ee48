/*
 * Serializable friend entry that adds nothing to its OnlineProfile base.
 */
using System;

[Serializable]
public class Friend : OnlineProfile {

}
