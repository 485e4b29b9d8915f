/*
 * Persistent singleton that plays one background clip per scene, muted according to the Music
 * option in GameData. Start plays the first clip, and OnLevelWasLoaded picks and plays a new clip
 * after each scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
	public class MusicManager : MonoBehaviour 
	{
		private static MusicManager instance;
		public static MusicManager Instance 
		{
			get 
			{
				if (instance == null) 
				{
					instance = FindObjectOfType(typeof(MusicManager)) as MusicManager;
				}
				if (instance == null) 
				{
					GameObject obj = new GameObject("MusicManager");
					instance = obj.AddComponent(typeof(MusicManager)) as MusicManager;
					Debug.Log("Could not locate an MusicManager object. MusicManager was generated automatically.");
				} 
				return instance;
			}
			private set { }
		}

		public AudioClip[] musicClip;

		private AudioSource source;
		int curClip;
		int level;

		private void OnLevelWasLoaded()
		{
			source = GetComponent<AudioSource>();
			level = SceneManager.GetActiveScene().buildIndex;
			// Build index 1 always plays clip 0. Other scenes pick clip 1, 2 or 3, because the
			// integer Random.Range excludes its upper bound, so musicClip needs at least four
			// entries.
			if(level == 1)
			{
				curClip = 0;
			}else
			{
				curClip = Random.Range(1,4);
			}
			SetVolume();
			PlayAudio();
		}

		void Start ()
		{
			DontDestroyOnLoad(this);
			
			if( FindObjectsOfType(GetType()).Length > 1 )
			{
				Destroy( gameObject );
			}
			source = GetComponent<AudioSource>();
			SetVolume();
			PlayAudio();

			

		}

		public void PlayAudio()
		{
			source.clip = musicClip[curClip];
			source.Play();
		}

		public void SetVolume()
		{
			if(GameData.Instance.Music)
			{
				source.mute = false;
			}
			else
			{
				source.mute = true;
			}
		}
	}
}
