/*
 * Finds the GoogleAnalyticsV4 object in the scene on start, then starts a session and stops it
 * right away.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
	public class Analytics : MonoBehaviour
	{
		public GoogleAnalyticsV4 componentAnalitycs;

		public string sceneName;

		private void Start()
		{
			this.componentAnalitycs = UnityEngine.Object.FindObjectOfType<GoogleAnalyticsV4>();
			this.componentAnalitycs.StartSession();
			this.componentAnalitycs.StopSession();
		}
	}
}
