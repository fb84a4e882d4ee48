/*
 * ConsumeSpecialKeyService wraps the given key in a SpecialKeyRequest, serializes it to JSON and
 * posts it to the /consumeSpecialKey server page. SpecialKeyValidation holds only a
 * SpecialKeyType.
 */
using UnityEngine;
using System;
using LitJson;


public class ConsumeSpecialKeyService:AbstractService{
	public string specialKey;
	public ConsumeSpecialKeyService(Action _done,Action _error,string _specialKey):base(_done,_error){
		specialKey=_specialKey;
	}
	
	public override string GetServerPage(){
		return "/consumeSpecialKey";
	}
	
	public override string JSONEncode() {
		SpecialKeyRequest specialKeyRequest=new SpecialKeyRequest(specialKey);
		return JsonMapper.ToJson(specialKeyRequest);
	}
}

public class SpecialKeyValidation{
	public SpecialKeyType specialKeyType;
}
