// Stand-in for the Detonator explosion asset: each explosion is written out with its place.
using System;
using UnityEngine;

public class Detonator : MonoBehaviour
{
	public void Explode()
	{
		Console.WriteLine("explosion at " + transform.position);
	}
}
