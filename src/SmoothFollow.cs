/*
 * Makes this object a chase camera for the object tagged Player, which GetTarget looks up one
 * second after Start. Each physics step eases yaw and height toward the target's, sets the camera
 * distance units behind along that yaw, and aims it at the target.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;

    public void Start()
    {
        StartCoroutine("GetTarget");
    }

    public void FixedUpdate()
    {
        if (!target)
            return;

        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // Damping times step time is the blend fraction: rotationDamping 3 at a 0.02 step closes
        // 6% of the remaining angle each step.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        transform.position = target.position;
        transform.position -= currentRotation * Vector3.forward * distance;

        Vector3 newPosition = transform.position;
        newPosition.y = currentHeight;
        transform.position = newPosition;

        transform.LookAt(target);
    }

    public IEnumerator GetTarget() 
    { 
        yield return new WaitForSeconds(1);
        target = GameObject.FindGameObjectWithTag("Player").transform; 
    }
}
