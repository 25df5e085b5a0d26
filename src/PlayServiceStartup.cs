/*
 * Connects to Google Play services at startup when the device has network access, and logs
 * connection events. Handlers are attached in OnEnable and detached in OnDestroy, so the static
 * events stop calling this component once it is destroyed.
 */
using UnityEngine;

public class PlayServiceStartup : MonoBehaviour {
	public PlayServiceStartup()
	{
	}

	void  OnEnable () {
		GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
	}

	void Start()
	{
		// Connect is skipped entirely when offline, and nothing here retries later.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			SA_Singleton<GooglePlayConnection>.Instance.Connect();

		}
	}

	void Update () {
	}

	void OnDestroy() {
		GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
	}

	void OnPlayerDisconnected() {
		Debug.Log("Connection Failed");
	
	}

	void OnPlayerConnected(){
		Debug.Log("Connection Succeeded");
	}

	private void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
		if(result.IsSuccess) {
			Debug.Log("Connected!");
		} else {
			Debug.Log("C0nnection failed with code: " + result.code);
		}
	}
}
