/*
 * Counts laps as cars pass this trigger, using each car's WaypointsCar lap count. A player
 * crossing advances the lap and updates the turn text; lap 3 calls Finish, after which Update
 * slides the camera away and brakes the player car. Three seconds later, UnlockCircuits saves
 * progress to PlayerPrefs if the player was first and loads circuit selection.
 */
using UnityEngine;

[System.Serializable]
public class ContadorVueltas : MonoBehaviour{

	/// <summary>
	/// Starts at -1 so a first crossing at lap 0 counts; after that, repeat entries carrying the
	/// same lap value are ignored.
	/// </summary>
	int numVuAnt = -1;
	bool finish;
	GameObject cam;
	GameObject car;
	Vector3 actualPos;
	Vector3 wantedPos;
	float speed = 0.3F;
	GameObject enemy;
	float startTime;
	float journeyLength;
	int posicionFinal;
	public bool isReverse;
	float elapsedTime;

	public virtual void Start () {
		GetObjects();
	}
	public virtual void Update (){
		if(cam == null || car == null){
			GetObjects();
		}else{
			if(finish){
				float distCovered = (Time.time - startTime) * speed;
    			// The camera moves 0.3 units per second over about 53.85 units (20 up, 50 along
    			// z), so after 3 s fracJourney is only about 0.017 when UnlockCircuits runs.
    			float fracJourney = distCovered / journeyLength;
   		 		cam.transform.position = Vector3.Lerp(actualPos, wantedPos, fracJourney);
   		 		car.rigidbody.drag = 2;
   		 		elapsedTime += Time.deltaTime;
   		 		if(elapsedTime > 3){
   		 			UnlockCircuits ();
   		 		}
   		 	}
		}
	}
	public virtual void UnlockCircuits(){
		if(posicionFinal == 1){
			int actuallevelminikrts = PlayerPrefs.GetInt("actuallevelminikrts",1);
			int circuitkartsmini = PlayerPrefs.GetInt("actualcircuitkartsmini",1);
			// Circuits below 10 unlock the next one, e.g. level 2 circuit 4 sets
			// circuitkartsmini2.5; circuit 10 unlocks the next level and makes it current.
			if(circuitkartsmini < 10){
				PlayerPrefs.SetInt("circuitkartsmini" + actuallevelminikrts + "." + (circuitkartsmini+1),1);
			}
			else if(circuitkartsmini == 10){
				PlayerPrefs.SetInt("levelkartsminilogic" + (actuallevelminikrts+1),1);
				PlayerPrefs.SetInt("actuallevelminikrts",actuallevelminikrts+1);
			}
		}
		Application.LoadLevel("CircuitSelection");
	}
	public virtual void OnTriggerEnter (Collider other){
		if(other.gameObject.transform.parent != null && other.gameObject.transform.parent.tag == "Player" && ((WaypointsCar)other.gameObject.transform.parent.GetComponent(typeof(WaypointsCar))).total_waypoints > 0){
			int vu = ((WaypointsCar)other.gameObject.transform.parent.GetComponent(typeof(WaypointsCar))).num_vueltas;
			int puesto = ((WaypointsCar)other.gameObject.transform.parent.GetComponent(typeof(WaypointsCar))).position;
			posicionFinal = puesto;
			if(vu != numVuAnt){
				numVuAnt = vu;
				vu++;
				// Going from lap 2 to 3 ends the race without storing lap 3 or updating the text.
				if(vu == 3){
					
					Finish();
				}else{
					((WaypointsCar)other.gameObject.transform.parent.GetComponent(typeof(WaypointsCar))).num_vueltas = vu;
					GameObject.Find("GuiTurns(Clone)").SendMessage("SetText","Turn " + vu +"/3");	
				}
			}
		}else if(other.gameObject.tag == "enemy" && ((WaypointsCar)other.gameObject.GetComponent(typeof(WaypointsCar))).total_waypoints > 0){
			enemy = other.gameObject;
			int vu = ((WaypointsCar)enemy.GetComponent(typeof(WaypointsCar))).num_vueltas;
			vu++;
			((WaypointsCar)enemy.GetComponent(typeof(WaypointsCar))).num_vueltas = vu;
			// Only an enemy's crossing from lap 0 to 1 sets drag 10.
			if(vu == 1){
				enemy.rigidbody.drag = 10;	
			}
		}
	}
	public virtual void Finish(){
		startTime = Time.time;
		cam.SendMessage("FinishTurns");
		car.SendMessage("CloseFlag");
		finish = true;
		actualPos = cam.transform.position;
		if(isReverse){
			wantedPos = new Vector3(actualPos.x, actualPos.y + 20, actualPos.z + 50);	
		}else{
			wantedPos = new Vector3(actualPos.x, actualPos.y + 20, actualPos.z - 50);
		}
		journeyLength = Vector3.Distance(actualPos, wantedPos);
	}
	public virtual void GetObjects(){
		cam = GameObject.Find("Main Camera");
		car = GameObject.FindGameObjectWithTag("Player");
	}
}
