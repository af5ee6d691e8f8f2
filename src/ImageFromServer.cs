/*
 * Shows on this Image a sprite named by the remote setting varMessageImage, loaded from Resources
 * under ServerMessageImages. It re-reads the setting at start and on each remote settings update
 * until destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(Image))]
public class ImageFromServer : MonoBehaviour
{
	private void Start()
	{
		OnRemoteSettingsUpdated();
		RemoteSettings.Updated += OnRemoteSettingsUpdated;
	}

	private void OnDestroy()
	{
		RemoteSettings.Updated -= OnRemoteSettingsUpdated;
	}
	
	private void OnRemoteSettingsUpdated()
	{
		string imageName = RemoteSettings.GetString("varMessageImage");

		// Empty names and names starting with "http" leave the sprite as it is.
		if (string.IsNullOrEmpty(imageName) == false &&
			imageName.StartsWith("http", StringComparison.Ordinal) == false)
		{
			string path = "ServerMessageImages/" + imageName;
			showImage(path);
		}
	}

	private void showImage(string path)
	{
		var sprite = Resources.Load<Sprite>(path);

		if (sprite != null)
		{
			GetComponent<Image>().sprite = sprite;
		}
		else
		{
			Debug.LogError("Server message image not found: " + path);
		}
	}
}
