/*
 * Creates an Android Java bridge object on Awake, and in Start calls its Init only if guiObject
 * has a GUIStuff component. Any exception the call throws is ignored.
 */
using UnityEngine;
using System;

public class GoogleServicesController : MonoBehaviour 
{
	private static GoogleServicesController s_Controller;
	private static AndroidJavaObject jo;
	public GameObject guiObject;
	private static GUIStuff guiControl;
	
	// Use this for initialization
	void Awake ()
	{
		s_Controller = this;
		jo = new AndroidJavaObject("com.dravenix.googleplugin.AdsPlayer");
	}
	
	void Start()
	{
		guiControl = guiObject.GetComponent<GUIStuff>();
		if(guiControl != null)
		{
			try
			{
				if(jo != null)
				{
					jo.Call("Init");
				}
			}
			catch(Exception)
			{
			}
		}
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
