/*
 * Character class holding spell, skill and sound lists on top of the pl_ stats it inherits. The
 * constructor starts every list empty. has2form is true as soon as otherFormSpellList holds any
 * spell.
 */
using System.Collections.Generic;

public class Classe : ObjectWithPLCaract
{
	public int classeId;
	public string name;
	public bool lockInEditor;
	public List<int> spellList;
	public List<int> otherFormSpellList;
	public List<int> initialLockedSpellList;
	public List<int> skillList;
	public List<CustomSound> customSoundList;

	public Classe ()
	{
		spellList = new List<int>();
		otherFormSpellList = new List<int>();
		initialLockedSpellList = new List<int>();
		skillList = new List<int>();
		customSoundList = new List<CustomSound>();
	}

	public bool has2form(){
		return otherFormSpellList.Count > 0;
	}

	/// <summary>
	/// A skin suffix is added only for a skin above 0: classeId 3 with skin 2 ends in
	/// char_3_face_skin_2, and with skin 0 in char_3_face.
	/// </summary>
	public string getFaceName(int skin){
		string faceName = "sprites/fight/characters/faces/char_" + classeId + "_face";
		if (skin > 0) {
			faceName += "_skin_" + skin;
		}
		return faceName;
	}
}
