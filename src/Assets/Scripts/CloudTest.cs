/*
 * Each public test entry point logs its own name and then calls one cloud save or load routine of
 * the mobile cloud manager, for Android or for iOS.
 */
using UnityEngine;

public class CloudTest : MonoBehaviour {
	
	public void Start(){
	}
	
	public void TestSaveAndroid(){
		Debug.Log("TestSaveAndroid");
		MobileCloudManager.SaveInCloudAndroid();
	}
	
	public void TestLoadAndroid(){
		Debug.Log("TestLoadAndroid");
		MobileCloudManager.LoadDRSnapshot();
	}
	
	public void TestSaveiOS(){
		Debug.Log("TestSaveiOS");
		MobileCloudManager.SaveOnIOS();
	}
	
	public void TestLoadiOS(){
		Debug.Log("TestLoadiOS");
		MobileCloudManager.CheckIfWeNeedToLoadInCloudIOS();
	}
	
}
