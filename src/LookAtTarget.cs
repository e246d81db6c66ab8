/*
 * Each frame after other updates, turns this object smoothly toward the target's position.
 */
using UnityEngine;

/// <summary>
/// in LateUpdate, camera must focus on target!
/// </summary>
[AddComponentMenu("NGUI/Examples/Look At Target")]
public class LookAtTarget : MonoBehaviour {
	public int level;
	public Transform target;
	Transform		mTrans;
	public float speed = 8.0f;

	void Start () { mTrans = transform; }
	void LateUpdate ()
	{
		if (target != null) {
            Vector3 dir = target.position - mTrans.position;
            float dirMag = dir.magnitude;
            // Skips near-zero offsets, where LookRotation has no usable direction.
            if (dirMag > 0.001f) {
                Quaternion lookRot = Quaternion.LookRotation(dir);
                // Moves a fraction of the remaining turn, speed × frame time capped at 1; e.g. 8 ×
                // 0.016 s ≈ 0.13, so turning eases as it nears the target.
                mTrans.localRotation = Quaternion.Slerp(mTrans.localRotation, lookRot, Mathf.Clamp01(speed * Time.deltaTime));
            }
		}
	}
}
