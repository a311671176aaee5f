/*
 * Runs the match scene. Start spawns the local player at a random integer point from -50 to 49 on
 * each axis, and a loop refreshes the kill leaderboard every two seconds. Each physics step sets
 * the panels for PlayerInput.myPlayer and may add an NPC. The panel logic picks one mode per step:
 * stat upgrades while updates is below lvl, otherwise a skin choice at levels 5, 20 or 30,
 * otherwise the leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PlayerSpawner : MonoBehaviour {

	public static PlayerSpawner ps;
	public int NPCCount;
	public int lastLvl;
	public GameObject UpdateUI;
	public GameObject[] UpdateSkinUI;
	public Text HRText,MHText,DGText,SGText,BDText;
	public GameObject myPlayer,NPC;

	public Text[] Stats;

	public GameObject convas;

	void Awake () {
		Application.targetFrameRate = 60;
	}
	// Use this for initialization
	void Start () {
		ps = this;
		CreatePlayerObject();
		StartCoroutine(StatsUpdate());
	}

	void FixedUpdate () {
		StartCoroutine(CUpdate());
	}

	IEnumerator StatsUpdate()
	{
	while(true)
	{
			// Players are sorted by kills in ascending order, so the loop reads from the end and
			// Stats[0] shows the top killer. With 2 players and 5 slots, slots 0 and 1 are filled
			// and slots 2 to 4 are cleared.
			GameObject[] pls = GameObject.FindGameObjectsWithTag("Player").OrderBy(go=>go.GetComponent<PlayerStats>().kils).ToArray();
			for(int i=0; i<Stats.Length; i++)
			{
				if((pls.Length - 1) - i >= 0)
				{
					PlayerStats ps = pls[(pls.Length-1) - i].GetComponent<PlayerStats>();
					Stats[i].text = ps.Name + " (" + ps.kils + ")";
				}
				else
					Stats[i].text = string.Empty;
			}
			yield return new WaitForSeconds(2.0f);
		}
	}

	IEnumerator CUpdate()
	{
		if(PlayerInput.myPlayer != null)
		{
			// Every skin panel is hidden each step, then at most one is re-enabled below, so a
			// panel stays up only while its branch keeps matching.
			for(int i=0; i<UpdateSkinUI.Length; i++)
			{
				UpdateSkinUI[i].SetActive(false);
			}
			if(PlayerInput.myPlayer.updates < PlayerInput.myPlayer.lvl)
			{
				if(!UpdateUI.activeSelf)
					UpdateUI.SetActive(true);
				foreach(Text t in Stats)
				{
					if(t.gameObject.activeSelf)
						t.gameObject.SetActive(false);
				}
				// Each label turns a raw stat back into a step count. For example, a maxHealth of
				// 200 gives (200-100)/50 = 2, and a ShootSpeed of 54 gives 10-((54-30)/3) = 2.
				HRText.text = "Regen health: " + (PlayerInput.myPlayer.healthReg-1) + "/10";
				MHText.text = "Max health: " + (PlayerInput.myPlayer.maxHealth-100)/50 + "/10";
				DGText.text = "Gun damage: " + (PlayerInput.myPlayer.ShootDMG-10)/4 + "/10";
				SGText.text = "Reload: " + (10-((PlayerInput.myPlayer.ShootSpeed-30)/3)) + "/10";
				BDText.text = "Body damage: " + (PlayerInput.myPlayer.BodyDamage-2) + "/10";
			}else if(PlayerInput.myPlayer.lvl >= 5 && PlayerInput.myPlayer.Skin == 0)
			{
				if(UpdateUI.activeSelf)
					UpdateUI.SetActive(false);
				foreach(Text t in Stats)
				{
					if(t.gameObject.activeSelf)
						t.gameObject.SetActive(false);
				}
				if(!UpdateSkinUI[0].activeSelf)
					UpdateSkinUI[0].SetActive(true);
			}else if(PlayerInput.myPlayer.lvl >= 20 && PlayerInput.myPlayer.Skin > 0 && PlayerInput.myPlayer.Skin < 5)
			{
				if(UpdateUI.activeSelf)
					UpdateUI.SetActive(false);
				foreach(Text t in Stats)
				{
					if(t.gameObject.activeSelf)
						t.gameObject.SetActive(false);
				}
				if(PlayerInput.myPlayer.Skin == 1)
				{
					if(!UpdateSkinUI[1].activeSelf)
						UpdateSkinUI[1].SetActive(true);
				}else if(PlayerInput.myPlayer.Skin == 2)
				{
					if(!UpdateSkinUI[2].activeSelf)
						UpdateSkinUI[2].SetActive(true);
				}else if(PlayerInput.myPlayer.Skin == 3)
				{
					if(!UpdateSkinUI[3].activeSelf)
						UpdateSkinUI[3].SetActive(true);
				}else if(PlayerInput.myPlayer.Skin == 4)
				{
					if(!UpdateSkinUI[4].activeSelf)
						UpdateSkinUI[4].SetActive(true);
				}
			}
			else if(PlayerInput.myPlayer.lvl >= 30 && PlayerInput.myPlayer.Skin > 4 && PlayerInput.myPlayer.Skin < 14)
			{
				if(UpdateUI.activeSelf)
					UpdateUI.SetActive(false);
				foreach(Text t in Stats)
				{
					if(t.gameObject.activeSelf)
						t.gameObject.SetActive(false);
				}
				// Skin 7 matches this first test, so the next branch only handles 8 and 9, and
				// skins 10 and 11 open no panel.
				if(PlayerInput.myPlayer.Skin > 4 && PlayerInput.myPlayer.Skin < 8){
					if(!UpdateSkinUI[5].activeSelf)
						UpdateSkinUI[5].SetActive(true);
				}else if(PlayerInput.myPlayer.Skin > 6 && PlayerInput.myPlayer.Skin < 10)
				{
					if(!UpdateSkinUI[6].activeSelf)
					{
						UpdateSkinUI[6].SetActive(true);
					}
					// The Skin2 child opens only when BodyDamage is 12, which the label shows as
					// 10/10, and the loop above does not hide it again.
					if(!UpdateSkinUI[6].transform.FindChild("Skin2").gameObject.activeSelf && PlayerInput.myPlayer.BodyDamage-2 == 10)
					{
						UpdateSkinUI[6].transform.FindChild("Skin2").gameObject.SetActive(true);
					}
				}
				else if(PlayerInput.myPlayer.Skin > 11 && PlayerInput.myPlayer.Skin <= 13)
				{
					if(!UpdateSkinUI[7].activeSelf)
						UpdateSkinUI[7].SetActive(true);
				}
			}
			else
			{
				// With no upgrade or skin choice pending, the leaderboard comes back.
				foreach(Text t in Stats)
				{
					if(!t.gameObject.activeSelf)
						t.gameObject.SetActive(true);
				}
				if(UpdateUI.activeSelf)
					UpdateUI.SetActive(false);
			}
		}
		// At most one NPC is added per step, and only when the random point lies over 60 units
		// from the player; a miss simply tries again next step.
		if(NPCCount < 10 && PlayerInput.myPlayer != null)
		{
			Vector3 pos = new Vector3(Random.Range(-50,50),Random.Range(-50,50),0.1f);
			if(Vector3.Distance(pos,PlayerInput.thisObj.transform.position) > 60)
			{
				Instantiate(NPC,pos, Quaternion.identity);
				NPCCount++;
			}
		}
		yield return null;
	}

	public void UpdateStats(int i)
	{
		// These button handlers pass the chosen index on, so PlayerInput.myPlayer must exist when
		// they are clicked.
		PlayerInput.myPlayer.UpdateStats(i);
	}

	public void UpdateSkin(int i)
	{
		PlayerInput.myPlayer.UpdateSkin(i);
	}

	public void CreatePlayerObject()
	{
		convas.SetActive(true);
		Vector3 pos = new Vector3(Random.Range(-50,50),Random.Range(-50,50),0.1f);
		Instantiate(myPlayer,pos, Quaternion.identity);
	}
}
