/*
 * Hides itself where Everyplay or recording is unsupported, remembers the file path of the latest
 * recording thumbnail, and on request loads that file onto this renderer's main texture.
 */
using System;
using UnityEngine;

[Serializable]
public class EveryplayTexture : MonoBehaviour
{
	public string thumbnailPath;
	
	public void Start()
	{
		Everyplay.ThumbnailReadyAtFilePath += ThumbnailReady;
		if (!Everyplay.IsSupported() || !Initializer.recordingSupported)
			gameObject.SetActive(false);
	}
	
	public void ThumbnailReady(string filePath)
	{
		Debug.Log("Everyplay Thumbnail ready : " + filePath);
		thumbnailPath = filePath;
	}
	
	public void ThumbnailSuccess(Texture2D texture)
	{
		renderer.material.SetTexture("_MainTex", texture);
	}
	
	public void ThumbnailError(string error)
	{
		Debug.Log("Everyplay thumbnail loading failed : " + error);
	}
	
	public void ShowThumbnailToUser()
	{
		// Nothing loads until ThumbnailReady has reported a path.
		if (thumbnailPath != null)
			Everyplay.LoadThumbnailFromFilePath(thumbnailPath, ThumbnailSuccess, ThumbnailError);
	}
}
