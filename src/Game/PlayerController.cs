/*
 * Pushes one stick figure body part with physics forces taken from player one's or player two's
 * virtual axes, and stops once the figure is dead. Start picks the axis prefix, and FixedUpdate
 * applies the force on each physics step.
 */
using UnityEngine;
using CnControls;

namespace Game
{
	public class PlayerController : MonoBehaviour
	{
		#region PUBLIC_MEMBERS
		public float liftForce = 30;
		public float moveForce = 15;
		public bool secondPlayer;
		public bool active = true;
		#endregion

		#region PRIVATE_MEMBERS
		private Rigidbody2D body;
		private float hAxis;
		private float vAxis;
		private Vector2 upForce;
		private Vector2 sideForce;
		private string playerStringAxis;
		private StickMan stickman;
		#endregion

		#region METHODS_MESSAGES_API
		void Start ()
		{
			body = GetComponent<Rigidbody2D> ();
			stickman = transform.root.GetComponent<StickMan> ();
			if (secondPlayer) {
				playerStringAxis = "P2";
			} else {
				playerStringAxis = "P1";
			}
		}
		
		void FixedUpdate () 
		{
			if (stickman.dead) {
				return;
			}
			if (active) 
			{
				hAxis = CnInputManager.GetAxis (playerStringAxis + "Horizontal");
				vAxis = CnInputManager.GetAxis (playerStringAxis + "Vertical");
				// Axis values under 0.1 in magnitude count as no input.
				if (Mathf.Abs (vAxis) < 0.1f) {
					upForce = Vector2.zero;
				} else {
					upForce = vAxis * liftForce * Vector2.up;
				}
				
				// Downward push is capped: with liftForce 30 and vAxis -0.5 the force is -15,
				// below -6, so it becomes a flat -0.2.
				if (upForce.y < -0.2f * liftForce) {
					upForce = new Vector2 (0, -0.2f);
				}
				
				if (Mathf.Abs (hAxis) < 0.1f) {
					sideForce = Vector2.zero;
				} else {
					sideForce = hAxis * moveForce * Vector2.right;
				}
				body.AddForce (upForce + sideForce);
			}

		}
		#endregion
	}
}
