/*
 * Base for server calls: a subclass gives the page and the JSON body, Start sends a POST to the
 * server address, and Update is polled until the answer comes. On an answer, Update runs the done
 * or error action and shows content or retry through the optional loader and container manager.
 * The server address comes from an environment variable and can be replaced at runtime.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

public abstract class AbstractService {
	private static string serverUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8080";

	protected Action done;
	protected Action error;
	protected string hash;
	public string response;
	public ServerError serverError;
	public AsyncContainerManager containersManager;
	public GameObject onlyLoader;
	public bool ignoreDungeonNotFound;
	private WWW www;

	public AbstractService(Action _done, Action _error) {
		this.done = _done;
		this.error = _error;
	}

	public abstract string GetServerPage();

	public abstract string JSONEncode();

	public static bool isPreprod() {
		// Only a substring test on the current address.
		return serverUrl.Contains("preprod");
	}

	public static void switchUrlTo(string url) {
		serverUrl = url;
	}

	public void Start() {
		byte[] body = Encoding.UTF8.GetBytes(JSONEncode());
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");
		// The hash header is sent only when a subclass has set one.
		if (hash != null) {
			headers.Add("hash", hash);
		}
		if (containersManager != null) {
			containersManager.displayLoader();
		}
		if (onlyLoader != null) {
			onlyLoader.SetActive(true);
		}
		www = new WWW(serverUrl + GetServerPage(), body, headers);
	}

	// true once the server has answered; the done or error action has then been called
	public bool Update() {
		// Before Start, www is null, so Update returns false however often it is called.
		if (www == null || !www.isDone) {
			return false;
		}
		response = www.text;
		if (onlyLoader != null) {
			onlyLoader.SetActive(false);
		}
		// Once done, www stays finished, so a caller that keeps polling gets the callbacks again;
		// callers stop after the first true.
		if (www.error == null) {
			if (containersManager != null) {
				containersManager.displayContent();
			}
			if (done != null) {
				done();
			}
			return true;
		}
		Debug.LogError("server error on " + GetServerPage() + " : " + www.error);
		try {
			// The error body is read as a ServerError; if it isn't that JSON, or has no message,
			// the transport error text is used instead.
			serverError = JsonMapper.ToObject<ServerError>(response);
		} catch (Exception) {
			serverError = null;
		}
		if (serverError == null || serverError.errorMessage == null) {
			serverError = new ServerError();
			serverError.errorMessage = www.error;
		}
		// With ignoreDungeonNotFound set, that one error counts as success and runs done.
		if (ignoreDungeonNotFound && serverError.errorMessage == "ERROR_DUNGEON_NOT_FOUND") {
			if (done != null) {
				done();
			}
			return true;
		}
		if (containersManager != null) {
			containersManager.displayRetry();
		}
		if (error != null) {
			error();
		}
		return true;
	}
}

public class ServerError {
	public string errorMessage;
}
