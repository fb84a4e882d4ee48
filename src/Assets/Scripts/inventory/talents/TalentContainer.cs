/*
 * Hosts one talent display. Start destroys every existing child, and on the first LateUpdate the
 * talent prefab is instantiated for talentId and placed at the container's origin. Later Load
 * calls reuse the same instance for another talent.
 */
using UnityEngine;
using System.Collections.Generic;


    public class TalentContainer : MonoBehaviour
    {

	GameObject talentDisplayer;
	public int talentId;
	bool loaded;

    // Use this for initialization
	void Start()
	{
		List<GameObject> allChildren = new List<GameObject>();
		// Children are gathered into a list first so the transform is not changed while it is
		// being enumerated.
		foreach ( Transform child in transform ) allChildren.Add ( child.gameObject );
		allChildren.ForEach(child => DestroyImmediate(child));
	}

    // Update is called once per frame
	void Update()
	{

	}

	void LateUpdate()
	{
		// The flag limits the automatic load to the first LateUpdate.
		if (!loaded)
		{
			Load(this.talentId);
			loaded = true;
		}
	}

	public void Load(int talentId)
	{
		// The prefab is instantiated only once, and later loads only relink it to a new talent id.
		if (this.talentDisplayer == null){
			this.talentDisplayer = (GameObject)Instantiate(Resources.Load("prefabs/talents/talentPrefab"));
		}
		    this.talentDisplayer.GetComponent<TalentDisplayer>().LoadForTalentId(talentId);
		    this.talentDisplayer.transform.SetParent(transform);
		    // SetParent keeps the world position by default, so the local position and scale are
		    // reset to sit the displayer at the origin at unit scale.
		    this.talentDisplayer.transform.localPosition = new Vector3(0, 0, 0);
		    this.talentDisplayer.transform.localScale = new Vector3(1, 1,1);
	}
}
