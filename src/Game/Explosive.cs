/*
 * When a living player touches this object, it blows up. It spawns an effect and plays a sound,
 * then damages or pushes nearby stick figure parts. It passes the contact point to the camera
 * script and destroys itself. OnCollisionEnter2D stores the contact point and the collided
 * transform, and Explode reads both, so Explode relies on that call having run first.
 * AddExplosionForce is static and needs no instance state.
 */
using UnityEngine;
using System.Collections;

namespace Game
{
	public class Explosive : MonoBehaviour
	{
		#region PUBLIC_MEMBERS
		public float explosionPower = 10f;
		public float explosionRadius = 2f;
		public GameObject bloodParticlesPrefab;
		public GameObject explosionPrefab;
		#endregion
		
		#region PRIVATE_HIDDEN_MEMBERS
		/// <summary>
		/// Bodies whose tag equals this value are left out of the blast.
		/// </summary>
		internal string rootTag;
		private Rigidbody2D coll_rbody;
		internal bool activated;
		private GameObject explosion;
		private Vector2 hitPoint;
		private DamageReceiver coll_dmgr;
		private Camera2DFollow cam_script;
		private Transform coll_tform;
		#endregion
		
		#region METHODS_MESSAGES_API
		
		private void Start ()
		{
			cam_script = FindObjectOfType<Camera2DFollow>();	
		}
		
		void OnCollisionEnter2D(Collision2D coll)
		{
			// trigger only in active scenes
			if (!LevelManager.Instance.active) return;
			// set instance variables
			hitPoint = coll.contacts[0].point;
			coll_tform = coll.transform;
			coll_rbody = coll_tform.GetComponent<Rigidbody2D>();
			coll_dmgr = coll_tform.GetComponent<DamageReceiver>();
			// if is player and player is not dead
			if(coll_tform.CompareTag("Player") && !coll_tform.root.GetComponent<StickMan>().dead)
			{
				Explode(transform.position, explosionRadius);
				
			}
		}
		
		private void Explode(Vector3 center, float radius)
		{
			GameObject boomboom = Instantiate (explosionPrefab, transform.position + new Vector3(0,0,-0.1f), bloodParticlesPrefab.transform.rotation);
			Destroy(boomboom, 1f);

			// play explosion sound
			SoundManager.Instance.PlayExplosion ();

			// get all existent rigidbody on the scenes
			Rigidbody2D[] rbodys = FindObjectsOfType(typeof(Rigidbody2D)) as Rigidbody2D[];
			foreach (Rigidbody2D resp in rbodys) {
					// if is close by the explosion
				if (Vector2.Distance (resp.transform.position, transform.position) < 4 && 
				    resp.transform.tag != rootTag && resp.transform.GetComponent<StickPart>() != null) {
					// then lets give it some damage and explosion force
					GameObject blood = Instantiate (bloodParticlesPrefab, resp.transform.position + new Vector3 (0, 0, -0.1f), bloodParticlesPrefab.transform.rotation);
					// Blood is parented to the collided object so it follows that body for its
					// two-second life.
					blood.transform.parent = coll_tform;
					Destroy (blood, 2);
					// only if the enemies arent dead can get some damage
					if (!resp.transform.root.GetComponent<StickMan> ().dead) {
						if (resp.GetComponent<DamageReceiver> () != null) {
							resp.GetComponent<DamageReceiver> ().ReceiveDamage (25);
						}
					} else {
						resp.isKinematic = false;
						AddExplosionForce (resp, explosionPower, center, radius);
					}
				}
			}
				
			// give shake to camera
			cam_script.hitPosition = hitPoint;

			// destroy this
			Destroy(gameObject);
			
		}

		IEnumerator SlowMo(float Length, float Scale)
		{
			LevelManager.Instance.slowMoOn = true;
			
			// Camera zoom is skipped in two-player mode; WaitForSeconds uses scaled time, so the
			// real pause is Length divided by Scale, e.g. 1 at scale 0.25 lasts 4 real seconds.
			if(!GameData.Instance.TwoPlayersMode) cam_script.ZoomIn = true;
			Time.timeScale = Scale;
			yield return new WaitForSeconds(Length);
			Time.timeScale = 1;
			cam_script.ZoomIn = false;

			LevelManager.Instance.slowMoOn = false;
		}
		
		public static void AddExplosionForce(Rigidbody2D body, float expForce, Vector3 expPosition, float expRadius)
		{
			var dir = (body.transform.position - expPosition);
			// Force falls off linearly and is zero at or beyond the radius; e.g. radius 2 at
			// distance 0.5 gives 0.75 of expForce, and with the default radius of 2, parts 2 to 4
			// units away get no push.
			float calc = 1 - (dir.magnitude / expRadius);
			if (calc <= 0) {
				calc = 0;
			}
			
			// A body exactly at expPosition has a zero direction, and normalized returns zero, so
			// it gets no force.
			body.AddForce(dir.normalized * expForce * calc);
		}
		#endregion
		
	}
}
