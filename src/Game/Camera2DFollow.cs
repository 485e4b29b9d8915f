/*
 * Moves an orthographic camera each frame to follow either the running mean of all live fighters
 * or, while ZoomIn is set, the last hit point. GetVectorPosition walks LevelManager's enemy and
 * player lists and leaves their spread in curOrthoSize, which LateUpdate clamps and eases the zoom
 * toward. DamageDealer sets hitPosition and ZoomIn from outside, which switches the camera to a
 * faster, tighter zoom on the hit. Both modes share the look-ahead, velocity and last-target
 * state.
 */
using UnityEngine;

namespace Game
{
public class Camera2DFollow : MonoBehaviour
{				
	public Transform target;
	public float damping = 1;
	public float lookAheadFactor = 3;
    public float lookAheadReturnSpeed = 0.5f;
    public float lookAheadMoveThreshold = 0.1f;

    public float ZoomSpeed = 1;
    internal bool ZoomIn;
    internal Vector3 hitPosition;

	private float m_OffsetZ;
    private float curOrthoSize;
	private Vector3 m_LastTargetPosition;	
	private Vector3 m_CurrentVelocity;
	private Vector3 m_LookAheadPos;

    public float minOrthoSize = 4;
    public float maxOrthoSize = 10;

    private Camera cam;

	private void Awake()
	{
        cam = GetComponent<Camera>();
		// The starting z is kept as the fixed depth, and detaching from the parent makes later
		// position writes independent of any parent's movement.
		m_LastTargetPosition = transform.position;
		m_OffsetZ = transform.position.z;
		transform.parent = null;
	}
	
	private void LateUpdate() {
        if (!ZoomIn)
        {
            // only update lookahead pos if accelerating or changed direction
            float xMoveDelta = (GetVectorPosition() - m_LastTargetPosition).x;

            bool updateLookAheadTarget = Mathf.Abs(xMoveDelta) > lookAheadMoveThreshold;

            if (updateLookAheadTarget)
            {
                // Example: a move of 0.3 in x against a 0.1 threshold snaps the look-ahead to
                // (3,0,0). Smaller moves let it drift back to zero at lookAheadReturnSpeed units
                // per second.
                m_LookAheadPos = lookAheadFactor * Vector3.right * Mathf.Sign(xMoveDelta);
            }
            else {
                m_LookAheadPos = Vector3.MoveTowards(m_LookAheadPos, Vector3.zero, Time.deltaTime * lookAheadReturnSpeed);                
            }

            // resultVector was refreshed by the GetVectorPosition call above, so that call must
            // stay ahead of this line.
            Vector3 aheadTargetPos = resultVector + m_LookAheadPos + Vector3.forward;
            
            aheadTargetPos = new Vector3(aheadTargetPos.x, aheadTargetPos.y, m_OffsetZ);

            Vector3 newPos = Vector3.SmoothDamp(transform.position, aheadTargetPos, ref m_CurrentVelocity, damping);

            transform.position = newPos;

            // The zoom target is the spread plus 2, clamped to the size range: a spread of 5 gives
            // 7, and a spread of 12 gives 10. When the level is not active, the zoom eases at 5%
            // of the normal rate.
            if (LevelManager.Instance.active)
                cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, Mathf.Clamp(curOrthoSize, minOrthoSize, maxOrthoSize), Time.deltaTime * ZoomSpeed);
            else
                cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, Mathf.Clamp(curOrthoSize, minOrthoSize, maxOrthoSize), Time.deltaTime * ZoomSpeed * 0.05f);
        }
        else {
            float xMoveDelta = (hitPosition - m_LastTargetPosition).x;
            bool updateLookAheadTarget = Mathf.Abs(xMoveDelta) > lookAheadMoveThreshold;

            if (updateLookAheadTarget)
            {
                m_LookAheadPos = lookAheadFactor * Vector3.right * Mathf.Sign(xMoveDelta);
            }
            else {
                m_LookAheadPos = Vector3.MoveTowards(m_LookAheadPos, Vector3.zero, Time.deltaTime * lookAheadReturnSpeed);                
            }

            Vector3 aheadTargetPos = hitPosition + m_LookAheadPos + Vector3.forward;
            
            aheadTargetPos = new Vector3(aheadTargetPos.x, aheadTargetPos.y, m_OffsetZ);

            // The halved smoothing time makes the camera reach the hit point faster.
            Vector3 newPos = Vector3.SmoothDamp(transform.position, aheadTargetPos, ref m_CurrentVelocity, damping*0.5f);

            transform.position = newPos;

            cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, minOrthoSize, Time.deltaTime * ZoomSpeed);
        }
		
		// Stores the point this frame followed, so next frame's x delta is measured against the
		// same source.
		m_LastTargetPosition = ZoomIn ? hitPosition : resultVector;
	}

    Vector3 resultVector = Vector3.zero;
    float maxDistance = 0;

    /// <summary>
    /// Running mean of the live fighters, enemies and players alike; summ counts the live ones.
    /// </summary>
    private Vector3 GetVectorPosition()
    {
        // Each live fighter moves the mean by (position - mean)/count, so x positions 0, 4 and 8
        // give means of 0, 2 and 4. maxDistance uses the mean as it stands after each addition.
        resultVector = Vector3.zero;
        maxDistance = 0;
        int summ = 0;

        foreach (EnemyAI enemy in LevelManager.Instance.enemies)
        {
            if (enemy == null)
                continue;

            if (!enemy.GetComponentInParent<StickMan>().dead)
            {
                summ++;
                resultVector += ((enemy.transform.position) - (resultVector)) / summ;

                if ((resultVector - (enemy.transform.position)).magnitude > maxDistance)
                {
                    maxDistance = (resultVector - (enemy.transform.position)).magnitude;
                }
            }
        }

        foreach (PlayerController controller in LevelManager.Instance.players)
        {
            if (controller == null)
                continue;

            if (!controller.GetComponentInParent<StickMan>().dead)
            {
                summ++;
                resultVector += ((controller.transform.position) - (resultVector)) / summ;

                if ((resultVector - (controller.transform.position)).magnitude > maxDistance)
                {
                    maxDistance = (resultVector - (controller.transform.position)).magnitude;
                }
            }

            // This is set inside the player loop, so with no players curOrthoSize keeps its
            // previous value.
            curOrthoSize = maxDistance + 2;
        }
        return resultVector;
    }
}
}
