using UnityEngine;

namespace Game
{
	public class SoundManager : MonoBehaviour 
	{
		private static SoundManager instance;
		public static SoundManager Instance 
		{
			get 
			{
				if (instance == null) 
				{
					instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
				}
				if (instance == null) 
				{
					GameObject obj = new GameObject("SoundManager");
					instance = obj.AddComponent(typeof(SoundManager)) as SoundManager;
				} 
				return instance;
			}
			private set { }
		}

		public AudioClip clickClip;
		public AudioClip hitClip;
		public AudioClip noDamageClip;
		public AudioClip explosionClip;

		private AudioSource source;

		void Awake()
		{
			DontDestroyOnLoad(this);
			if( FindObjectsOfType(GetType()).Length > 1 )
			{
				Destroy( gameObject );
			}
			source = GetComponent<AudioSource>();
			if (source == null)
			{
				source = gameObject.AddComponent<AudioSource>();
			}
		}

		public void PlayClick()
		{
			Play(clickClip);
		}

		public void PlayHit()
		{
			Play(hitClip);
		}

		public void PlayNoDamage()
		{
			Play(noDamageClip);
		}

		public void PlayExplosion()
		{
			Play(explosionClip);
		}

		private void Play(AudioClip clip)
		{
			// Silent while sound is off in the options.
			if (GameData.Instance.Sound)
			{
				source.PlayOneShot(clip);
			}
		}
	}
}
