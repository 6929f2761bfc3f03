/*
 * Launches any car whose collider touches this trigger: it plays the sound, sets the car's
 * velocity along its facing, and shows a particle text above the car that is destroyed two seconds
 * later.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class BarrelTurbo : MonoBehaviour
{
    private AudioSource sound;
    private bool destroyed = true;
    public GameObject particlesText;
    public int impulse = 100;
    
    public virtual void Start()
    {
        sound = (AudioSource)GetComponent(typeof(AudioSource));
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.transform.parent != null && (other.transform.parent.tag == "Player" || other.transform.parent.tag == "enemy"))
        {        
            sound.Play();

            // The collider belongs to a child object, so the root is taken as the car whose
            // rigidbody and transform are used below.
            GameObject refParentObject = other.gameObject.transform.root.gameObject;
            // Velocity is replaced, not added, so the car leaves at 50 units along its facing
            // whatever its speed was before.
            refParentObject.rigidbody.velocity = refParentObject.transform.forward * 50;
            
            Vector3 position = new Vector3(refParentObject.transform.position.x, refParentObject.transform.position.y + 5, refParentObject.transform.position.z);

            GameObject instantiatedTurbo = Instantiate(particlesText, position, other.transform.rotation) as GameObject;
            // Parenting makes the effect follow the car until the coroutine destroys it.
            instantiatedTurbo.transform.parent = refParentObject.transform;
            StartCoroutine("DeleteParticles", instantiatedTurbo);
        }
    }

    // Destroys the turbo particles after two seconds
    public virtual IEnumerator  DeleteParticles(GameObject particles)
    {
        yield return new WaitForSeconds(2f);
        Destroy(particles);
    }
}
