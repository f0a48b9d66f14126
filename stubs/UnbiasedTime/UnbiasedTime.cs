// Stand-in for UnbiasedTime (plugin giving a clock that a changed phone clock cannot fool): here the system clock.
using System;
using UnityEngine;

public class UnbiasedTime : MonoBehaviour
{
	static UnbiasedTime instance;

	public static UnbiasedTime Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("UnbiasedTime");
				instance = go.AddComponent<UnbiasedTime>();
				DontDestroyOnLoad(go);
			}
			return instance;
		}
	}

	public DateTime Now() => DateTime.Now;
}
