/*
 * Plays a sound and spawns a hit effect at the first contact point when a body whose root is
 * tagged Player, enemy or Conos collides. Further hits are ignored for one second, and each effect
 * is destroyed two seconds after it appears.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class ColisionSoundControl : MonoBehaviour
{
    public AudioSource sound;

    public GameObject hits;

    public bool colision;

    public virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.gameObject.transform.root.tag == "Player" || collision.collider.gameObject.transform.root.tag == "enemy" || collision.collider.gameObject.transform.root.tag == "Conos")
            if (!colision)
            {
                sound.Play();
                ContactPoint contact = collision.contacts[0];
                // Turns the effect so that its up axis lies along the contact normal.
                Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
                Vector3 pos = contact.point;
                var obj = (GameObject)Instantiate(hits, pos, rot);

                StartCoroutine("DeleteParticles", obj);
                // This flag is the cooldown guard that CheckColision clears after one second.
                colision = true;
                StartCoroutine("CheckColision");
            }
    }

    public virtual IEnumerator CheckColision()
    {
        yield return new WaitForSeconds(1);
        colision = false;
    }

    public virtual IEnumerator DeleteParticles(GameObject particles)
    {
        yield return new WaitForSeconds(2);
        Destroy(particles);
    }
}
