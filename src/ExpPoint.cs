/*
 * Gives a spawned object health that players wear down by bumping into it. Each frame it shows a
 * health bar only while damaged, and at zero health it lowers a counter on ExpPointsSpawner.ps and
 * destroys itself. Contact with a Player briefly tints both sides and trades damage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ExpPoint : MonoBehaviour {



	public float health;
	private float maxHealth;
	public Transform HealthBar;

	public int AddExp,AddHealth;

	private SpriteRenderer sr;
	private Color lC;
	void Start()
	{
		sr = GetComponent<SpriteRenderer>();
		lC = sr.color;
		// The Inspector value of health becomes the full amount, so the bar stays hidden until the
		// first hit.
		maxHealth = health;
	}
	// Update is called once per frame
	void Update() {
		StartCoroutine(CUpdate());
	}

	IEnumerator CUpdate()
	{
		if(maxHealth <= health)
		{
			if(HealthBar.parent.gameObject.activeSelf)
				HealthBar.parent.gameObject.SetActive(false);
		}
		else
		{
			if(!HealthBar.parent.gameObject.activeSelf)
				HealthBar.parent.gameObject.SetActive(true);

			// This works out to health / maxHealth; for example, 30 of 120 gives 30 / 1.2 / 100 =
			// 0.25 of full width.
			HealthBar.localScale = new Vector3((health / (maxHealth / 100)) / 100,1,1);
		}
		if(gameObject && health <= 0)
		{
			// An AddExp of exactly 1000 lowers ObjectsNumberHr, and any other value lowers
			// ObjectsNumber.
			if(AddExp == 1000)
				ExpPointsSpawner.ps.ObjectsNumberHr--;
			else
				ExpPointsSpawner.ps.ObjectsNumber--;


			Destroy(gameObject);
		}
		yield return null;
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.tag.Equals("Player"))
		{
			colorchange();
			coll.gameObject.GetComponent<PlayerStats>().colorchange();
			coll.gameObject.GetComponent<PlayerStats>().health-=2;
			health-=coll.gameObject.GetComponent<PlayerStats>().BodyDamage/2;
		}
	}

	public GameObject tObj;
	void OnTriggerEnter2D(Collider2D coll)
	{
		GameObject go = coll.transform.gameObject;
		if(go.tag.Equals("Player") )
		{
			tObj = go;
		}
	}
	public void colorchange()
	{
		StartCoroutine(colorOnDamage(sr, lC));
	}
	public static IEnumerator colorOnDamage(SpriteRenderer sr, Color lC)
	{
		if(sr != null)
			sr.color = new Color(lC.r*0.8f,lC.g*0.8f,lC.b*0.8f);
		// lC is the colour saved in Start, so overlapping hits restore the original tint, not a
		// darkened one.
		yield return new WaitForSeconds(0.12f);
		if(sr != null)
			sr.color = lC;
	}
}
