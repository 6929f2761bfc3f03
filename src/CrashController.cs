/*
 * Turns a collision into a crash sound strength between 0.5 and 1, scaled by impact speed and how
 * directly the hit lands.
 */
using UnityEngine;

[System.Serializable]
public class CrashController : MonoBehaviour{
	
	public SoundController sound;
	private Car car;
	public virtual void OnCollisionEnter(Collision collInfo){
		if(enabled && collInfo.contacts.Length > 0){
			float impact = Mathf.Clamp01(collInfo.relativeVelocity.magnitude*0.08f);
			// E.g. 10 units/s head-on gives 0.8 times 1, then 0.8*0.5+0.5 gives 0.9.
			impact *= Mathf.Clamp01(0.3f+Mathf.Abs(Vector3.Dot(collInfo.relativeVelocity.normalized, collInfo.contacts[0].normal)));
			impact = impact*0.5f + 0.5f;
			StartCoroutine(sound.Crash(impact));
		}
	}
	public virtual void Main(){
		sound = (SoundController)transform.root.GetComponent(typeof(SoundController));
	        car = (Car)transform.GetComponent(typeof(Car));
	}
}
