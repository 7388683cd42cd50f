/*
 * On start, keeps this object across scene loads, caches its Moga_Input component and registers
 * the Moga controller.
 */
using System;
using UnityEngine;

[Serializable]
public class Controller : MonoBehaviour
{
	private Moga_Input Input;

	public void  Start()
	{
		DontDestroyOnLoad(this.gameObject);
		Input = (Moga_Input)gameObject.GetComponent(typeof(Moga_Input));
		Moga_Input.RegisterMogaController();
	}
}
