/*
 * Follows the car tagged "Player" from a fixed height above it, easing the X and Z offsets
 * according to the car's velocity. Start hides the waypoints, finds the car, sets the rotation and
 * far clip plane, and attaches the HUD prefabs to the camera as children. FixedUpdate moves the
 * camera each physics step and keeps searching for the car until one exists or FinishTurns stops
 * the search.
 */
using UnityEngine;
[System.Serializable]
public class CamScriptCH : MonoBehaviour
{
	private GameObject car;	
	public float altura = 22f;
	public float velocityLerp = 1f;
	public Vector3 rotacion;
	private float distanceToZ = 13;
	private float distanceToX;
	public float maxZ = 38f;
	public float minZ = 12f;
	public float middleZ = 22f;
	public Transform target;
	private bool finishTurns;
	private int timeLimit = 10;
	private int currentTime;

	public virtual void Start()
	{
		HideWayPoints();
		GetPlayerCar();

		Quaternion rotation = this.transform.rotation;
		rotation.eulerAngles = rotacion;
		this.transform.rotation = rotation;
		Camera.main.farClipPlane = 150;

		Instantiate(Resources.Load("GuiPrefabs/GuiChangueCam"), new Vector3(0.92f, 0.74f, 0), Quaternion.identity);
		Instantiate(Resources.Load("GuiPrefabs/GuiPause"), new Vector3(0.68f, 0.92f, 0), this.transform.rotation);

		GameObject instantiatedKm = Instantiate(Resources.Load("GuiPrefabs/GuiKm"), this.transform.position, this.transform.rotation) as GameObject;
		GameObject instantiatedPosition = Instantiate(Resources.Load("GuiPrefabs/GuiPositionEasy"), this.transform.position, this.transform.rotation) as GameObject;
		GameObject instantiatedTurns = Instantiate(Resources.Load("GuiPrefabs/GuiTurns"), this.transform.position, this.transform.rotation) as GameObject;
		GameObject instantiatedTimer = Instantiate(Resources.Load("GuiPrefabs/CuentaAtrasEasy"), this.transform.position, this.transform.rotation) as GameObject;

		GuiPosEasyText(instantiatedKm, new Vector3(8.47f, 7.110009f, 14.61f));
		GuiPosEasyText(instantiatedPosition, new Vector3(-8.460004f, 7.110009f, 14.61001f));
		GuiPosEasyText(instantiatedTurns, new Vector3(-9.17f, 4.81f, 14.61001f));
		GuiPosEasyText(instantiatedTimer, new Vector3(0.49f, 2.67f, 30.62f));

		// Runs last, so the inspector values of maxZ, minZ and middleZ are always replaced by the
		// presets chosen from the rotation.
		SetTops();
	}

	//Move the camera to the position of the target, (player) just in axisX and axisZ
	public virtual void FixedUpdate()
	{
		if (target != null)
		{
			Vector3 camPosition = Camera.main.transform.position;
			// The camera sits distanceToZ behind the car on the Z axis; the negative presets used
			// for a 180 degree rotation put it ahead instead, e.g. middleZ -20 gives target.z +
			// 20.
			camPosition.x = target.position.x + distanceToX;
			camPosition.z = target.position.z - distanceToZ;
			Camera.main.transform.position = camPosition;
			SetCamDistance();
		}
		else if (!finishTurns)
		{
			// Retried every fixed step until an object tagged "Player" exists, and not after the finish.
			GetPlayerCar();
		}
		// car stays null until a Player is found, and the easing below reads its rigidbody.
		if (car == null)
			return;

		// Moving forward in Z eases the offset toward minZ and moving back toward maxZ; between -5
		// and 5 it settles on middleZ.
		if (car.rigidbody.velocity.z > 5)
		{
			ChangueZDistance(minZ);
		}
		else if (car.rigidbody.velocity.z < -5)
		{
			ChangueZDistance(maxZ);
		}
		else
		{
			ChangueZDistance(middleZ);
		}

		if (car.rigidbody.velocity.x > 2)
		{
			ChangueXDistance(3f);
		}
		else if (car.rigidbody.velocity.x < -2)
		{
			ChangueXDistance(-3f);
		}
		else
		{
			ChangueXDistance(0);
		}
	}

	//Change the distanceToX to the given position and smooth it delta time
	public virtual void ChangueXDistance(float position)
	{
		// Covers the fraction velocityLerp * Time.deltaTime of the remaining gap each call; with
		// velocityLerp 1 and a 0.02 s step, distanceToX heading for 3 goes 0, 0.06, 0.1188.
		distanceToX = Mathf.Lerp(distanceToX, position, velocityLerp * Time.deltaTime);
	}

	//Change the distanceToZ to the given position and smooth it delta time
	public virtual void ChangueZDistance(float position)
	{
		distanceToZ = Mathf.Lerp(distanceToZ, position, velocityLerp * Time.deltaTime);
	}

	//Get the player to follow him
	public virtual void GetPlayerCar()
	{
		car = GameObject.FindGameObjectWithTag("Player");
		if(car != null)
		target = car.transform;
	}

	//Set the camera position in y axis
	public virtual void SetCamDistance()
	{
		Vector3 position = this.transform.position;
		position.y = target.position.y + altura;
		this.transform.position = position;
	}

	//Hide the Waypoints
	public virtual void HideWayPoints()
	{
		GameObject[] wayPoints = GameObject.FindGameObjectsWithTag("punto");

		for (int i = 0; i < wayPoints.Length; i++)
		{
			// Only the renderers are turned off; the waypoint objects stay in the scene.
			wayPoints[i].GetComponent<Renderer>().enabled = false;
		}
	}

	public virtual void FinishTurns()
	{
		// The car reference stays set, so the offsets keep easing, but the camera no longer moves
		// and GetPlayerCar is not retried.
		finishTurns = true;
		target = null;
	}

	public virtual void SetTops()
	{
		if (rotacion.y == 180)
		{
			maxZ = -15;
			minZ = -35;
			middleZ = -20;
		}
		else
		{
			maxZ = 38f;
			minZ = 12f;
			middleZ = 22f;
		}
	}

	public virtual void GuiPosEasyText(GameObject gameObject, Vector3 position)
	{
		gameObject.transform.parent = this.transform;
		gameObject.transform.localPosition = position;
	}
}
