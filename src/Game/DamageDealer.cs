/*
 * Applies damage, hit effects and knockback when a fighter part or weapon collides with something.
 * OnCollisionEnter2D first filters out contacts with the same tag, walls, weapons, inactive
 * dealers and dead fighters. It then scales hitPower by the receiver's body part, shows effects
 * and a hit label, and pushes both bodies apart. A short IgnoreCollision cooldown disables the
 * receiver and, for most damager types, this dealer too. Hits that involve a Player tag pass the
 * contact point to Camera2DFollow and start SlowMo, which changes the global time scale.
 */
using UnityEngine;
using System.Collections;

namespace Game
{
public class DamageDealer : MonoBehaviour {

	public enum elements{head,torso,hand,leg,stick,nunchaku,spikes,saw,axe,lightsaber};
	        
    public float hitPower = 30;
	public bool active = true;
	public elements damager_type;
	public GameObject hitParticlesPrefab;
	public GameObject bloodParticlesPrefab;
	public GameObject hitTextPrefab;

	private float damage_koef;
	/// <summary>
	/// Indexed by the DamageReceiver body_part: a head takes full hitPower and every other part
	/// takes half, so 30 on a torso deals 15.
	/// </summary>
	private float[] damage_koefs = new float[]{1, 0.5f, 0.5f, 0.5f};
	private float force = 45;
	private Vector2 screenPoint;
	private Camera cam;
	private Camera2DFollow cam_script;
	private EnemyAI ai_script;
	/// <summary>
	/// Indexed by damager_type and combined with parts_names to build labels; for example, a leg
	/// damager on a hand part gives "Arm Kick".
	/// </summary>
	private string[] parts_hits = new string[] {"Butt" , "Butt" , "Punch", "Kick", "Stick", "Nunchaku","Spikes","Saw","Axe","Lightsaber" };
	private string[] parts_names = new string[] {"Head" , "Body" , "Arm", "Leg"};
	private string hitString;

	private Transform tform;
	private Transform coll_tform;
	private Rigidbody2D rbody;
	private Rigidbody2D coll_rbody;
	DamageReceiver coll_dmgr;
	DamageDealer coll_dmgd;
		
	void Start () {
		tform = transform;
		rbody = tform.GetComponent<Rigidbody2D>();
		cam_script = FindObjectOfType<Camera2DFollow> ();
		cam = cam_script.GetComponent<Camera>();
	}

	void Update(){
		if (LevelManager.Instance.completed)
			active = false;
	}

	void OnCollisionEnter2D(Collision2D coll){
		
		coll_tform = coll.transform;
		coll_rbody = coll.transform.GetComponent<Rigidbody2D>();
		coll_dmgr = coll_tform.GetComponent<DamageReceiver> ();
		coll_dmgd = coll_tform.GetComponent<DamageDealer> ();
		Vector2 hitPos = coll.contacts [0].point;

		//conditions for disabling damage
		if (tform.tag == coll_tform.tag || coll_tform.tag == "Wall" || coll_tform.tag == "Weapon" || !active)
			return;

		if (coll_tform.root != null && coll_tform.root.GetComponent<StickMan>() != null) {
			if (coll_tform.root.GetComponent<StickMan> ().dead) {			
				return;
			}
			if (tform.root.GetComponent<StickMan> () != null)
			if (tform.root.GetComponent<StickMan> ().dead) {
				return;
			}
		}
		// A lightsaber meeting another lightsaber only adds a clash effect, and processing
		// continues with the checks below.
		if (damager_type == elements.lightsaber)	
			if (coll_dmgd != null)
				if (coll_dmgd.damager_type == damager_type) {
					GameObject prtcls = Instantiate (hitParticlesPrefab, hitPos, Quaternion.FromToRotation (Vector3.up, coll.contacts [0].normal));
					Destroy (prtcls, 1);
					SoundManager.Instance.PlayNoDamage();
			}

			//dealing damage to damage receiver
			if (coll_dmgr != null && coll_dmgr.active) {

				// Damager types before spikes (head through nunchaku) bounce off steel-only parts
				// with a no-damage effect, while spikes, saw, axe and lightsaber get through.
				if (damager_type < elements.spikes && coll_dmgr.onlyForSteelArms) {
					GameObject prtcls = Instantiate (hitParticlesPrefab, hitPos, Quaternion.FromToRotation (Vector3.up, coll.contacts [0].normal));
					Destroy (prtcls, 1);
					SoundManager.Instance.PlayNoDamage();
				} else {
					coll_dmgr.ReceiveDamage (hitPower * damage_koefs [(int)coll_dmgr.body_part]);

					//blood particles
					GameObject prtcls = Instantiate (bloodParticlesPrefab, hitPos, Quaternion.identity);
					Destroy (prtcls, 1);
					SoundManager.Instance.PlayHit();
                    if (hitTextPrefab)
                    {
                        // Only a head striking a head gets the special label, since both enums
                        // start with head at 0.
                        if ((int)coll_dmgr.body_part == (int)damager_type && damager_type == elements.head)
                        {
                            hitString = "Head Bounce";
                        }
                        else
                        {
                            hitString = parts_names[(int)coll_dmgr.body_part] + " " + parts_hits[(int)damager_type];
                        }
                        ShowHitText(hitPos, hitString);
                    }
                    // A 0.2 s cooldown stops the same contact from dealing damage again on the
                    // following frames.
                    StartCoroutine(IgnoreCollision(coll_dmgr, 0.2f));
				}
			}

			if (coll_dmgd != null && coll_dmgd.active)
				if (coll_dmgd.damager_type == elements.stick) {
					GameObject prtcls = Instantiate (hitParticlesPrefab, hitPos, Quaternion.FromToRotation (Vector3.up, coll.contacts [0].normal));
					Destroy (prtcls, 1);
					SoundManager.Instance.PlayNoDamage();
				}
		Vector2 coll_normal = Vector2.zero;
		Vector2 normal = Vector2.zero;

			//force adding to both objects
			if (coll_rbody != null) {
				// Each body gets a 45-unit impulse pointing from the contact point toward its own
				// position, which pushes the two apart. A dealer that carries a Weapon component
				// is not pushed.
				coll_normal = (coll_rbody.position - hitPos).normalized; 
				coll_rbody.AddForceAtPosition (coll_normal * force, hitPos, ForceMode2D.Impulse);
			}
			if (rbody != null) {
				normal = (rbody.position - hitPos).normalized; 
			if (tform.GetComponent<Weapon> () == null)				
					rbody.AddForceAtPosition (normal * force, hitPos, ForceMode2D.Impulse);

			}

		if(tform.tag == "Player" || coll_tform.tag=="Player")
		{					
			cam_script.hitPosition = hitPos;
			// WaitForSeconds runs on scaled time, so 0.3 s at a scale of 0.35 lasts about 0.86 s
			// of real time.
			StartCoroutine(SlowMo(0.3f, 0.35f));
		}

	}

    void ShowHitText(Vector2 Pos, string Text)
    {
        GameObject PopupText = Instantiate(hitTextPrefab);
        PopupText.GetComponent<GUI.Popup>().collisionPoint = Pos;
        PopupText.GetComponent<GUI.Popup>().popupString = Text;
    }

	IEnumerator SlowMo(float Length, float Scale){

		LevelManager.Instance.slowMoOn = true;
		// In two-player mode the camera does not zoom on the hit, but the slow motion still
		// applies.
		if(!GameData.Instance.TwoPlayersMode)
		cam_script.ZoomIn = true;
		Time.timeScale = Scale;
		yield return new WaitForSeconds(Length);
		Time.timeScale = 1;
		cam_script.ZoomIn = false;
		LevelManager.Instance.slowMoOn = false;
	}



	IEnumerator IgnoreCollision(DamageReceiver DmgRec, float Length){
		DmgRec.active = false;
		// Spikes and saw stay active, so a hazard keeps hurting other parts during the cooldown.
		if (damager_type != elements.spikes && damager_type != elements.saw)
			active = false;
		yield return new WaitForSeconds (Length);

		// Each side is re-enabled only if its root is a StickMan that is still alive; otherwise it
		// stays inactive.
		if (transform.root.GetComponent<StickMan>() != null && !transform.root.GetComponent<StickMan> ().dead)
			active = true;
		if (DmgRec.transform.root.GetComponent<StickMan>() != null && !DmgRec.transform.root.GetComponent<StickMan> ().dead)
			DmgRec.active = true;

	}

}
}
