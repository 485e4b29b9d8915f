/*
 * Marks a body part that takes damage. It forwards the damage to the owning StickMan and flashes
 * the part red before fading back to its starting color.
 */
using UnityEngine;
using System.Collections;

namespace Game
{
public class DamageReceiver : MonoBehaviour {

	public enum elements{head,torso,hand,leg};
	public bool onlyForSteelArms = false;
	public elements body_part; 
	public bool active = true;

	private SpriteRenderer sprite;
	private LineRenderer line;
	private Color partColor;

	private StickMan stickMan;

	void Start(){

		if (transform.GetComponent<SpriteRenderer>()!= null)
			sprite = transform.GetComponent<SpriteRenderer>();

		if (transform.GetComponent<LineRenderer>() != null)
			line = transform.GetComponent<LineRenderer>();

		if(sprite!=null)
			partColor = sprite.color;

		if (transform.root.GetComponent<StickMan>() != null)
			stickMan = transform.root.GetComponent<StickMan>();

	}

	public void ReceiveDamage(float damage){
		
		if (stickMan != null)
			stickMan.Hit (damage);
		//change color
		if (sprite != null)
			sprite.color =  new Color(1,0,0);
		if (line != null)
			line.SetColors(new Color(1,0,0), new Color(1,0,0));
	    
		if (sprite != null) {
			// Stopping any running fade first means repeated hits restart the fade from full red.
			StopAllCoroutines ();
			StartCoroutine (SmoothColor (sprite.color, partColor, 5));
		}
	}

	IEnumerator SmoothColor(Color startColor, Color endColor, float time){
		// With time 5, the fade waits 0.5 s, then for about 5 s lerps toward the end color by
		// deltaTime*5 each frame, which gives an exponential approach.
		yield return new WaitForSeconds (time * 0.1f);
		for (float t=0; t<= time; t += Time.deltaTime) {
			sprite.color = Color.Lerp(sprite.color, endColor, Time.deltaTime*time);						
			if (line != null)
				line.SetColors (sprite.color, sprite.color);
			yield return null;
		}
	}

}
}
