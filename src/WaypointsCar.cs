/*
 * Drives a car around the loop of punto-tagged objects, sorted by Waypoint num. Update advances
 * the next waypoint when close, ranks the car among Player- and enemy-tagged cars by
 * total_waypoints and, for an enemy after Openflag, sets the Car's throttle and steer from the
 * speed FixedUpdate caches. Coroutines check each second for a wall or a car ahead. car is
 * assigned only in Main, which must run before these use it.
 */
using System.Collections;
using UnityEngine;

public class WaypointsCar : MonoBehaviour
{
    [HideInInspector]
    public int position;
    private Transform[] wayPoints;
    private Car car;
    public Transform[] frontDetectors;
    private Transform nextWaypoint;
    private float speedSteer = 20;
    private int velMaxWayPoint= 20;
    private int brakeDistance= 35;
    private float tParam = 0f;
    private float tParamBody = 0f;
    private float valToBeLerped;
    private Vector3 valToBeLerpedBody;
    private int detectChange = 16;
    private Vector3 relativeVelocity;
    private float relativeVel;
    public int aggressiveness;
    /// <summary>
    /// Index in wayPoints of the current next waypoint.
    /// </summary>
    private int cont = 0;
    private int numActualWaypoint = 0;
    private GameObject enemy;
    private Rigidbody enemyRBody;
    private Vector3 enemyVelocity;
    [HideInInspector]
    public int total_waypoints;
    [HideInInspector]
    public int num_vueltas;
    private bool flagOpen = false;
    private bool isEnemy = false;
    private Transform wallDetector;
    public LayerMask wallMask;
    public LayerMask carMasK;

    private float elapsedTimeCheckWall=0;
    private float elapsedTimeCheckCar=0;

    public void Main()
    {
        car = (Car)GetComponent(typeof(Car));
    }

    public void Start( )
    {
        wallDetector = this.gameObject.transform.FindChild("WallDetector");

        GameObject[] wpOb = GameObject.FindGameObjectsWithTag("punto");
        SortWaypoints(wpOb);
        wayPoints = new Transform[wpOb.Length];
        for(int i = 0; i < wpOb.Length; i++)
        {
            wayPoints[i] = (Transform)wpOb[i].GetComponent(typeof(Transform));
        }
        nextWaypoint = wayPoints[0];
        if(transform.tag == "enemy")
            isEnemy = true;
        if(isEnemy)
            StartCoroutine("CheckAnotherCarFront");
        StartCoroutine("CheckWall");
    }

    public void Update()
    {
        ChangueWaypoint();
        // The place among the cars: 1 for the most waypoint progress.
        position = 1;
        // Ties share a place, and this car never counts itself; each tagged object needs a
        // WaypointsCar.
        foreach (string carTag in new string[] { "Player", "enemy" })
            foreach (GameObject other in GameObject.FindGameObjectsWithTag(carTag))
                if (((WaypointsCar)other.GetComponent(typeof(WaypointsCar))).total_waypoints > total_waypoints)
                    position++;
        if(isEnemy)
        {
            if(flagOpen)
            {
                CheckPositionNextWayPoint();
                SetSteer();
            }
        }
    }

    public void FixedUpdate()
    {
        // Local-space velocity has the same length as world velocity, so relativeVel is the car's
        // speed.
        relativeVelocity = transform.InverseTransformDirection(rigidbody.velocity);
        relativeVel = Vector3.Magnitude(relativeVelocity);
    }

    public void SortWaypoints(GameObject[] wpOb)
    {
        // Swaps whenever the entry at i has a larger num than the one at x; after every pair is
        // compared the array is ascending by num.
        for (var x = 0; x < wpOb.Length; x++)
        {
            for (var i = 0; i < wpOb.Length; i++)
            {
                Waypoint prevP = (Waypoint)wpOb[i].GetComponent(typeof(Waypoint));
                Waypoint actualp = (Waypoint)wpOb[x].GetComponent(typeof(Waypoint));
                if (prevP.num > actualp.num)
                {
                    GameObject temp = wpOb[i];
                    wpOb[i] = wpOb[x];
                    wpOb[x] = temp;
                }
            }
        }
    }

    public void CheckPositionNextWayPoint()
    {
        var distance = Vector3.Distance(this.transform.position, nextWaypoint.position);
        // Within brakeDistance the car holds at most velMaxWayPoint plus aggressiveness, e.g. 20
        // plus 5 brakes above 25.
        if (distance < this.brakeDistance)
        {
                if (relativeVel <= this.velMaxWayPoint + this.aggressiveness)
                    this.car.throttle = 1;
                else
                    this.car.throttle = -1;
        }else
            this.car.throttle = 1;
    }

    public void SetSteer()
    {
        var relativePos = this.transform.InverseTransformPoint(nextWaypoint.position);
        // A waypoint within 2 units to either side in local space counts as straight ahead and
        // restarts the steering ramp.
        if (relativePos.x > -2 && relativePos.x < 2)
        {
            this.car.steer = 0;
            tParam = 0;
        }
        else if (relativePos.x > 0)
            TurnRight(1);
        else
            TurnLeft(1);

    }

    public void TurnRight(float max)
    {
        // At speedSteer 20 and a 0.02 step tParam goes 0.4, 0.8, 1.2 (Lerp clamps to full), then
        // the next call resets it to 0 without changing steer.
        if (tParam < 1)
        {
            tParam += speedSteer * Time.deltaTime;
            valToBeLerped = Mathf.Lerp(0, max, tParam);
            this.car.steer = valToBeLerped;
        }
        else if (tParam >= 1)
            tParam = 0;
    }

    public void TurnLeft(float max)
    {

        if (tParam < 1)
        {
            tParam += speedSteer * Time.deltaTime;
            valToBeLerped = Mathf.Lerp(0, max, tParam);
            this.car.steer = -valToBeLerped;
        }
        else if (tParam >= 1)
            tParam = 0;
    }

    public void ChangueWaypoint()
    {
        var distance = Vector3.Distance(this.transform.position, nextWaypoint.position);
        if (distance < detectChange)
        {
            Waypoint cWaypoint = null;
            // Wraps to index 0 after the last waypoint; otherwise cont is taken from the next
            // waypoint's num, so nums must equal their sorted indexes.
            if (cont + 1 == wayPoints.Length)
            {
                cWaypoint = (Waypoint)wayPoints[cont].GetComponent(typeof(Waypoint));
                nextWaypoint = wayPoints[0];
                cont = 0;
            }
            else
            {
                cWaypoint = (Waypoint)wayPoints[cont + 1].GetComponent(typeof(Waypoint));
                cont = cWaypoint.num;
                nextWaypoint = wayPoints[cont];
            }
            // Progress grows by the chosen waypoint's num, not by one: moving from cont 1 adds 2,
            // and wrapping from the last of four adds 3.
            total_waypoints +=cWaypoint.num;
            if (isEnemy)
            {
                // Each reached waypoint sets the enemy's speed limit and steering ramp rate for
                // the stretch ahead.
                velMaxWayPoint = cWaypoint.vel;
                speedSteer = cWaypoint.velCurbe;
            }
        }
    }
  
  
    public IEnumerator CheckWall()
    {
        while(true)
        {
            RaycastHit hit;
            
          
            if (Physics.Raycast(wallDetector.position, wallDetector.forward,
                out hit, 4f, wallMask))
            {
                if(isEnemy)
                    car.velocityTurn = 50;
                else
                    car.velocityTurn = 10;
                
            }else
            {            
                car.velocityTurn = 0;
            }

             yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Started only for cars tagged enemy at Start, so a later IsEnemy call does not start it.
    /// </summary>
    public IEnumerator CheckAnotherCarFront()
    {
        while(true)
        {
            // Hits from several detectors compound: two hits in one pass scale velocity by 0.9025.
            foreach (Transform detector in frontDetectors)
            {    
                RaycastHit hit;
                if (Physics.Raycast(detector.position, detector.forward,
                    out hit, 3f, carMasK))
                {
                    rigidbody.velocity = rigidbody.velocity * 0.95f;
                    
                    Debug.DrawLine(detector.position, hit.point);

                }
            }
            yield return new WaitForSeconds(1);
        }
    }


    public void Openflag()
    {
        flagOpen = true;

    }

    public void IsEnemy()
    {
        isEnemy = true;
    }
}
