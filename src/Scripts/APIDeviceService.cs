using System;
using System.Collections;
using LitJson;
using UnityEngine;

public class APIDeviceService : AbstractService
{
	private string deviceId;

	public APIDeviceService(Action _done, Action _error, string _deviceId) : base(_done, _error) {
		this.deviceId = _deviceId;
	}

	public override string GetServerPage() {
		return "/api/device";
	}

	public override string JSONEncode() {
		APIDeviceRequest request = new APIDeviceRequest();
		request.id = deviceId;
		return JsonMapper.ToJson(request);
	}

	// the caller does not poll Update: a coroutine on its object waits for the answer
	public void Start(GameObject caller) {
		Start();
		caller.GetComponent<MonoBehaviour>().StartCoroutine(WaitForAnswer());
	}

	private IEnumerator WaitForAnswer() {
		while (!Update()) {
			yield return null;
		}
	}
}
