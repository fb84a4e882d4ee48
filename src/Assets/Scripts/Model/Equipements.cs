/*
 * Data object derived from LocalDataObject that holds the items placed on characters; the list
 * starts empty, alongside a storage file name.
 */
using UnityEngine;
using System.Collections.Generic;

public class Equipements : LocalDataObject {

	public string STORAGE_FILE = "equipements.json";

	public List<ItemOnChar> itemOnCharList { get; set; }
	
	public Equipements()
	{
		itemOnCharList = new List<ItemOnChar>();
	}

}
