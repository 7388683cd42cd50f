/*
 * Each time it is enabled, shows a random texture from the array on this object's UITexture.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadingScreens : MonoBehaviour
{
	public Texture2D[] textures;
	
	public void  OnEnable()
	{
		var uiTexture = (UITexture)GetComponent(typeof(UITexture));
		uiTexture.mainTexture = textures[UnityEngine.Random.Range(0, textures.Length)];
	}
}
