using UnityEngine;

/// <summary>
/// Moves its Rigidbody: throttle (-1..1) pushes along the car's forward, steer (-1..1) turns it about y,
/// faster by velocityTurn, and the velocity turns with the car. The car tagged "Player" takes its
/// throttle from the touch controls until the race closes.
/// </summary>
[System.Serializable]
public class Car : MonoBehaviour
{
    public float throttle;
    public float steer;
    [HideInInspector]
    public float velocityTurn;
    private float acceleration = 20f;
    private float turnRate = 90f;
    private bool closeFlag = false;

    public virtual void Update()
    {
        if (transform.tag == "Player")
            throttle = closeFlag ? 0 : TouchDriveControls.GetAceleration();
    }

    public virtual void FixedUpdate()
    {
        Quaternion turn = Quaternion.Euler(0, steer * (turnRate + velocityTurn) * Time.deltaTime, 0);
        transform.rotation = turn * transform.rotation;
        rigidbody.velocity = turn * rigidbody.velocity + transform.forward * (throttle * acceleration * Time.deltaTime);
    }

    public virtual void CloseFlag()
    {
        closeFlag = true;
    }
}
