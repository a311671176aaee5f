/*
 * Spawns prefabs at random surface points inside this object's scaled area while a player exists.
 * Each physics step runs one spawn check. Regular prefabs spawn up to MaxObject, at least 5 units
 * from the player. A copy of the fourth prefab spawns while ObjectsNumberHr is zero, at least 70
 * units away. Spawned objects are added to objs and counted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExpPointsSpawner : MonoBehaviour {
	
	/// <summary>
	/// Set to this instance in Start; CUpdate reads the prefab array through it.
	/// </summary>
	public static ExpPointsSpawner ps;
	public GameObject[] Objectman;
	public List<GameObject> objs;
	
	int indexSpawn;

	public int ObjectsNumber;
	public int ObjectsNumberHr;
	
	public float TimeSpawn=3;
	public int MaxObject=10;
	
	public string PlayerTag="Player";
	public bool PlayerEnter=true;
	
	void Start () {
		ps=this;
		
		// The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
		// Length-2.
		indexSpawn=Random.Range(0,Objectman.Length-1);
		objs = new List<GameObject>();
	}
	
	void FixedUpdate () {
		// Each physics step starts a coroutine whose body runs at once up to its yield, so the
		// spawn check happens every step.
		StartCoroutine(CUpdate());
	}
	
	IEnumerator CUpdate () {
	
	if(PlayerInput.myPlayer!=null)
	{
		if(ObjectsNumber<MaxObject)
		{
			// Offsets are integers: for scale x 7, -(int)7/2 is -3 and the upper bound 3 is
			// excluded, giving -3 to 2.
			Vector3 SpawnPoint=DetectGround(transform.position+new Vector3(Random.Range(-(int)transform.localScale.x/2,(int)transform.localScale.x/2),Random.Range((int)-transform.localScale.y/2,(int)transform.localScale.y/2),0));
			if(Vector3.Distance(SpawnPoint,PlayerInput.thisObj.transform.position)>5)
			{
				// Places the object one unit further along z than the surface that was hit.
				SpawnPoint.z+=1;
				GameObject g=Instantiate(ps.Objectman[indexSpawn],SpawnPoint,Quaternion.identity) as GameObject;
				objs.Add(g);

				ObjectsNumber++;
				indexSpawn=Random.Range(0,Objectman.Length-1);
			}
		}
		
		if(ObjectsNumberHr==0)
		{
			Vector3 SpawnPoint=DetectGround(transform.position+new Vector3(Random.Range(-(int)transform.localScale.x/2,(int)transform.localScale.x/2),Random.Range((int)-transform.localScale.y/2,(int)transform.localScale.y/2),0));
			if(Vector3.Distance(SpawnPoint,PlayerInput.thisObj.transform.position)>70)
			{
				SpawnPoint.z+=1;
				// Needs Objectman to hold at least four prefabs.
				GameObject g=Instantiate(ps.Objectman[3],SpawnPoint,Quaternion.identity) as GameObject;
				objs.Add(g);
				ObjectsNumberHr++;
			}
		}
	}
	
	yield return null;
	}
	
	void OnDrawGizmos() {
		
	}
	
	Vector3 DetectGround(Vector3 position)
	{
		RaycastHit hitInfo;
		// Casts toward negative z for up to 1000 units; without a hit, the unprojected position is
		// returned.
		if(Physics.Raycast(position,-Vector3.forward,out hitInfo,1000))
		{
			return hitInfo.point;
		}
		else
		return position;
	}
}
