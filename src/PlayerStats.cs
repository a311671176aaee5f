using UnityEngine;
using System.Collections;

/// <summary>
/// A tank's stats, the player's or a bot's.
/// </summary>
public class PlayerStats : MonoBehaviour {

	public string Name;
	public float health = 100, ShootCurrentSpeed;
	public int maxHealth = 100, healthReg = 1, ShootDMG = 10, ShootSpeed = 60, BodyDamage = 2;
	public int exp, lvl, updates, Skin, kils;

	private SpriteRenderer sr;
	private Color lC;
	void Awake()
	{
		sr = GetComponent<SpriteRenderer>();
		lC = sr.color;
		// Only the local player's tank takes the name saved by the main menu.
		if(GetComponent<PlayerInput>() != null)
			Name = PlayerPrefs.GetString("Name");
	}

	void Update()
	{
		// One level, and so one upgrade point, per 100 exp.
		lvl = exp / 100;
		if(health <= 0)
		{
			if(GetComponent<PlayerInput>() != null)
				Application.LoadLevel(0);
			else
				PlayerSpawner.ps.NPCCount--;
			Destroy(gameObject);
		}
		else
			health = Mathf.Min(health + healthReg * Time.deltaTime, maxHealth);
	}

	/// <summary>
	/// Spends a point on stat i (regen, max health, damage, reload, body damage) up to 10/10.
	/// </summary>
	public void UpdateStats(int i)
	{
		if(updates >= lvl)
			return;
		if(i == 0 && healthReg < 11)
			healthReg++;
		else if(i == 1 && maxHealth < 600)
			maxHealth += 50;
		else if(i == 2 && ShootDMG < 50)
			ShootDMG += 4;
		else if(i == 3 && ShootSpeed > 30)
			ShootSpeed -= 3;
		else if(i == 4 && BodyDamage < 12)
			BodyDamage++;
		else
			return;
		updates++;
	}

	public void UpdateSkin(int i)
	{
		Skin = i;
	}

	public IEnumerator Shoot(Transform pistol, Transform tower)
	{
		RaycastHit2D hit = Physics2D.Raycast(pistol.position, tower.up);
		if(hit.collider != null)
		{
			ExpPoint ep = hit.collider.GetComponent<ExpPoint>();
			PlayerStats pl = hit.collider.GetComponent<PlayerStats>();
			if(ep != null)
			{
				ep.colorchange();
				if(ep.health > 0 && (ep.health -= ShootDMG) <= 0)
				{
					exp += ep.AddExp;
					health = Mathf.Min(health + ep.AddHealth, maxHealth);
				}
			}
			else if(pl != null)
			{
				pl.colorchange();
				if(pl.health > 0 && (pl.health -= ShootDMG) <= 0)
					kils++;
			}
		}
		yield return null;
	}

	public void colorchange()
	{
		StartCoroutine(ExpPoint.colorOnDamage(sr, lC));
	}
}
