/*
 * Drives the player each physics step. It recharges the shot timer, aims the turret from the look
 * axes and sets velocity from the move axes. It fires when Space is held and the timer is full,
 * then eases the main camera toward the player. Start publishes this object and its PlayerStats
 * through statics that the spawner reads.
 */
using UnityEngine;
using System.Collections;

public class PlayerInput : MonoBehaviour {
	public static GameObject thisObj;
	
	public bool control;
	
	ExpPointsSpawner expSpawner;
	
	public Transform towerObj;
	
	public Transform towerPistol;
	public float MoveSpeed;
	
	public static PlayerStats myPlayer;
	
	private Rigidbody2D rb2;
	
	void Start () {
		expSpawner=GameObject.Find("ExpPointerSpawner").GetComponent<ExpPointsSpawner>();
		thisObj=gameObject;
		myPlayer=gameObject.GetComponent<PlayerStats>();
		// Starting at the full value lets the first shot fire immediately.
		myPlayer.ShootCurrentSpeed=myPlayer.ShootSpeed;
		control=true;
		
		rb2 = GetComponent<Rigidbody2D>();
	}
	
	void FixedUpdate () {
		
		StartCoroutine(CUpdate());
		
	}
	
	IEnumerator CUpdate () {
		
		if(GetComponent<PlayerStats>().ShootCurrentSpeed<GetComponent<PlayerStats>().ShootSpeed)
		{
			// In FixedUpdate, deltaTime is the fixed step, so at 0.02 s the timer gains 2 per
			// step.
			GetComponent<PlayerStats>().ShootCurrentSpeed+=Time.deltaTime*100;
		}
		
		if(control)
		{
			var mousePos=new Vector3(-ControlFreak2.CF2Input.GetAxis("Mouse X"),-ControlFreak2.CF2Input.GetAxis("Mouse Y"),0);
			// Example: axes X -1 and Y 0 give mousePos (1,0), an angle of 0 and a z rotation of 90
			// degrees.
			float angle = Mathf.Atan2 (mousePos.y, mousePos.x) * Mathf.Rad2Deg;
			towerObj.rotation = Quaternion.Euler(new Vector3(0, 0, -angle+90));
			
			Vector3 np=Vector3.left * ControlFreak2.CF2Input.GetAxis("Horizontal")*MoveSpeed*Time.deltaTime+Vector3.up * ControlFreak2.CF2Input.GetAxis("Vertical")*MoveSpeed*Time.deltaTime;
			
			// Velocity equals axis times MoveSpeed times deltaTime times 50, so with a 0.02 s step
			// it is axis times MoveSpeed; Vector3.left inverts Horizontal.
			rb2.velocity = new Vector2(np.x*50, np.y*50);
			
			if(ControlFreak2.CF2Input.GetKey(KeyCode.Space) && myPlayer.ShootCurrentSpeed>=myPlayer.ShootSpeed)
			{
				// Resetting to zero starts the recharge counted above.
				myPlayer.ShootCurrentSpeed=0;
				StartCoroutine(myPlayer.Shoot(towerPistol,towerObj));
			}	
			
			StartCoroutine(cameraControl());
		}
		
		yield return null;
	}
	
	IEnumerator cameraControl()
	{
		// Moves the camera a fraction Time.deltaTime*10 of the way toward a point 25 units along z
		// from the player.
		Camera.main.transform.position=Vector3.Slerp(Camera.main.transform.position,new Vector3(transform.position.x,transform.position.y,transform.position.z+25),Time.deltaTime*10);
		yield return null;
	}
}
