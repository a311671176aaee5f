/*
 * Plays the game through Program's Start and Do the way a user would, by typing, clicking, setting
 * axes and keys, and waiting, then checks tanks, orbs, bots, upgrades, skins and the leaderboard.
 * A wait of s seconds runs round(s / 0.02) engine steps, so wait 0.02 is one step and wait 2 is
 * one hundred. Engine, CF2Input, PlayerPrefs and the spawners keep static state that every test
 * shares. For that reason the tests never run in parallel, each one restarts at the menu with
 * Start, and Play also clears held axes and keys.
 */
using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using ControlFreak2;
using UnityEngine;
using Xunit;
using static Program;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Clears the static input sets first, because an axis or Space left held by an earlier test
	/// would still act in this game.
	/// </summary>
	static PlayerStats Play(bool corner = false)
	{
		CF2Input.axes.Clear();
		CF2Input.keys.Clear();
		Start();
		Do("type Ace");
		Do("click Play");
		var p = PlayerInput.myPlayer;
		if (corner) Corner(p);
		return p;
	}

	// In a corner, bots and the 1000 orb have room to spawn.
	static void Corner(PlayerStats p)
	{
		p.transform.position = new Vector3(-45, -45, 0);
		Do("wait 2");
	}

	/// <summary>
	/// Returns the first Player-tagged object that is not the player's tank, which is a bot.
	/// </summary>
	static PlayerStats Bot(PlayerStats p) => GameObject.FindGameObjectsWithTag("Player").First(g => g != p.gameObject).GetComponent<PlayerStats>();

	static float Away(Component a, PlayerStats p) => Vector3.Distance(a.transform.position, p.transform.position);

	/// <summary>
	/// Kind 0 is the orb with 10 health and 10 exp, and kind 3 the one with 200 health and 1000
	/// exp. The copy is placed one unit along tower.up from the pistol, which is where the shot's
	/// ray travels.
	/// </summary>
	static ExpPoint OrbInFront(PlayerInput input, int kind) =>
		Object.Instantiate(ExpPointsSpawner.ps.Objectman[kind], input.towerPistol.position + input.towerObj.up, Quaternion.identity).GetComponent<ExpPoint>();

	[Fact]
	public void PlayNeedsANameOf1To19AndTheTankTakesIt()
	{
		Start();
		foreach (var name in new[] { "", new string('a', 20), new string('a', 19) })
		{
			Do("type " + name);
			// "type " with nothing after it sets an empty name, because the line is only five
			// characters long. Of the three names, only the 19-letter one enables Play.
			Assert.Equal(name.Length == 19, GameObject.Find("Play").GetComponent<UnityEngine.UI.Button>().interactable);
		}
		Engine.Active<MainMenu>()[0].onSkippableVideoLoaded();
		Do("click Play");
		Assert.False(PlayerInput.myPlayer);
		Assert.Equal("Ace", Play().Name);
	}

	[Fact]
	public void LinksAndAdsPrintAndTheAdsObjectStays()
	{
		var output = new StringWriter();
		System.Console.SetOut(output);
		Start();
		var ads = Engine.Active<myAds>().Last();
		Assert.Same(Engine.Active<MainMenu>()[0], Appodeal.rewardedListener);
		foreach (var button in new[] { "Vk", "MoreGames", "ShowAd" }) Do("click " + button);
		Assert.Contains("Open https://vk.com/examplegames\nChartboost: more apps\nAppodeal: no ad", output.ToString());
		Play();
		Assert.True(ads);
	}

	[Fact]
	public void GameSpawnsTankHudBotsAndOrbs()
	{
		var p = Play(true);
		Assert.Equal((true, 10), (PlayerSpawner.ps.convas.activeSelf, PlayerSpawner.ps.NPCCount));
		Assert.All(GameObject.FindGameObjectsWithTag("Player"), b => Assert.True(b == p.gameObject || Away(b.transform, p) > 60));
		var orbs = Engine.Active<ExpPoint>();
		Assert.Equal(10, orbs.Count(o => o.AddExp != 1000 && Away(o, p) > 5));
		Assert.True(Away(orbs.Single(o => o.AddExp == 1000), p) > 70);
	}

	[Fact]
	public void AxesMoveAndAimAndSpaceFiresAfterReload()
	{
		var p = Play();
		var input = p.GetComponent<PlayerInput>();
		float x = p.transform.position.x;
		Do("axis Horizontal 1");
		Do("axis Mouse X 1");
		Do("axis Horizontal 0");
		// Horizontal stays at 1 through two steps, those of the two lines before it is set back to
		// 0. The test expects 0.4 of leftward movement over those steps.
		Assert.Equal(x - 0.4f, p.transform.position.x, 3);
		Assert.Equal(1, input.towerObj.up.x, 3);
		var orb = OrbInFront(input, 3);
		Do("key Space 1");
		// 0.58 s is 29 steps. The test expects one 10-damage shot within them and the next on the
		// following step, taking the orb from 200 to 190 to 180.
		Do("wait 0.58");
		float once = orb.health;
		Do("wait 0.02");
		Assert.Equal((190, 180), (once, orb.health));
	}

	[Fact]
	public void ShotsGiveExpHealthAndKills()
	{
		var p = Play();
		var input = p.GetComponent<PlayerInput>();
		var orb = OrbInFront(input, 0);
		orb.health = 15;
		p.health = 50;
		// The first shot leaves the orb at 5 health. The second takes it to -5, so exp goes 0 → 10
		// and health 50 → 55 from AddHealth 5. The third finds health not above 0 and adds
		// nothing.
		for (int i = 0; i < 3; i++) p.Shoot(input.towerPistol, input.towerObj).MoveNext();
		Assert.Equal((10, 55f), (p.exp, p.health));
		Do("wait 0.02");
		Object.Instantiate(PlayerSpawner.ps.NPC, orb.transform.position, Quaternion.identity).GetComponent<PlayerStats>().health = 10;
		// The bot's 10 health falls to 0 on the first shot, which counts as a kill. After that,
		// either target is at or below 0 health, so the second shot adds no kill.
		for (int i = 0; i < 2; i++) p.Shoot(input.towerPistol, input.towerObj).MoveNext();
		Assert.Equal(1, p.kils);
	}

	[Fact]
	public void RammingHurtsBothAndAKilledOrbIsReplaced()
	{
		var p = Play(true);
		var orb = OrbInFront(p.GetComponent<PlayerInput>(), 0);
		p.transform.position = orb.transform.position;
		Do("wait 0.02");
		// 98.02 includes one step of regen, healthReg 1 × 0.02.
		Assert.Equal((98.02f, 9f, 0.9f, true), (p.health, orb.health, orb.HealthBar.localScale.x, orb.HealthBar.parent.gameObject.activeSelf));
		var hr = Engine.Active<ExpPoint>().Single(o => o.AddExp == 1000);
		hr.health = 1;
		p.transform.position = hr.transform.position;
		Do("wait 0.02");
		Assert.Equal((false, 10, 0), ((bool)hr, ExpPointsSpawner.ps.ObjectsNumber, ExpPointsSpawner.ps.ObjectsNumberHr));
		Corner(p);
		Assert.Equal(1, ExpPointsSpawner.ps.ObjectsNumberHr);
	}

	[Fact]
	public void ExpGivesLevelsAndTheUpgradePanelStepsStatsUpTo10WhilePointsLast()
	{
		var p = Play();
		var ps = PlayerSpawner.ps;
		p.exp = 650;
		Do("wait 0.04");
		Assert.Equal((6, false), (p.lvl, ps.Stats[0].gameObject.activeSelf));
		foreach (var button in new[] { "Regen", "MaxHealth", "Damage", "Reload", "Body" }) Do("click " + button);
		// Exp 650 gives lvl 6, and each click spends one point: regen 1→2, max health 100→150,
		// damage 10→14, reload 60→57 and body 2→3.
		Assert.Equal((2, 150, 14, 57, 3, 5), (p.healthReg, p.maxHealth, p.ShootDMG, p.ShootSpeed, p.BodyDamage, p.updates));
		Assert.All(new[] { ps.HRText, ps.MHText, ps.DGText, ps.SGText, ps.BDText }, t => Assert.EndsWith(": 1/10", t.text));
		p.BodyDamage = 12;
		p.UpdateStats(4);
		p.UpdateStats(0);
		p.UpdateStats(0);
		// With BodyDamage at 12 the point is refused. The first regen click spends the sixth
		// point, and the second finds updates 6 equal to lvl 6, so it is refused.
		Assert.Equal((12, 3, 6), (p.BodyDamage, p.healthReg, p.updates));
	}

	[Fact]
	public void SkinPanelsFollowLevelAndSkin()
	{
		var p = Play();
		var panels = PlayerSpawner.ps.UpdateSkinUI;
		foreach (var (lvl, panel) in new[] { (5, 0), (20, 2), (30, 6) })
		{
			p.exp = lvl * 100;
			p.updates = lvl;
			Do("wait 0.04");
			// Skin2 is skin first[panel] + 1, which is 2 on panel 0 and 8 on panel 2. Panel 6's
			// Skin2, skin 17, is hidden, so that click finds no button and Skin stays 8 until the
			// panel shows it.
			Assert.Equal((true, lvl < 30), (panels[panel].activeSelf, panels[panel].transform.FindChild("Skin2").gameObject.activeSelf));
			Do("click Skin2");
		}
		Assert.Equal(8, p.Skin);
		p.BodyDamage = 12;
		Do("wait 0.02");
		Do("click Skin2");
		Assert.Equal(17, p.Skin);
	}

	[Fact]
	public void LeaderboardListsPlayersByKills()
	{
		var p = Play();
		Assert.Equal(new[] { "Ace (0)", "", "", "", "" }, PlayerSpawner.ps.Stats.Select(t => t.text));
		Corner(p);
		Bot(p).kils = 3;
		p.kils = 1;
		Do("wait 2");
		Assert.Equal(new[] { "Bot (3)", "Ace (1)", "Bot (0)" }, PlayerSpawner.ps.Stats.Take(3).Select(t => t.text));
	}

	[Fact]
	public void ABotsDeathBringsANewBotAndTheTanksTheMenu()
	{
		var p = Play(true);
		var bot = Bot(p);
		bot.health = 0;
		Do("wait 0.02");
		// PlayerStats.Update sees health 0, lowers NPCCount from 10 to 9 and destroys the bot at
		// once.
		Assert.Equal((false, 9), ((bool)bot, PlayerSpawner.ps.NPCCount));
		Do("wait 1");
		Assert.Equal(11, GameObject.FindGameObjectsWithTag("Player").Length);
		p.health = 0;
		Do("wait 0.02");
		// When the player's tank reaches health 0, PlayerStats.Update loads scene 0, the menu.
		Assert.NotNull(GameObject.Find("NameInput"));
	}
}
