// The host's part of Unity: builds the menu (scene 0) and the game (scene 1) in code, then prints
// the screen after each input line.
using System;
using System.Linq;
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Prints the first screen, then for each line read runs Do and prints the screen again,
	/// stopping when input ends.
	/// </summary>
	static void Main()
	{
		Start();
		Console.Write(Screen());
		for (string line; (line = Console.ReadLine()) != null; Console.Write(Screen())) Do(line);
	}

	public static void Start()
	{
		// The scene index is the position in this list: LoadLevel(0) runs Menu and LoadLevel(1)
		// runs Game, after every root object not marked kept has been destroyed.
		Engine.scenes = new() { Menu, Game };
		Application.LoadLevel(0);
		Engine.Step();
	}

	// Every line ends with one step; wait runs the rest.
	public static void Do(string line)
	{
		// Words are split on single spaces. An axis name may hold spaces, so "axis Mouse X 1" sets
		// "Mouse X" to 1. "key Space 1" presses the key, any other third word releases it, and
		// type takes everything after its first five characters.
		var w = line.Split(' ');
		// The loop runs round(s / 0.02) - 1 steps, and the closing step adds one more: wait 0.5
		// gives 24 + 1 = 25. A value that rounds below 2 gives only the closing step.
		if (w[0] == "wait")
			for (int i = 1; i < Math.Round(float.Parse(w[1]) / Time.deltaTime); i++) Engine.Step();
		else if (w[0] == "type") GameObject.Find("NameInput")?.GetComponent<Text>()?.text = line.Length > 5 ? line.Substring(5) : "";
		else if (w[0] == "axis") CF2Input.axes[string.Join(" ", w[1..^1])] = float.Parse(w[^1]);
		else if (w[0] == "key" && w[2] == "1") CF2Input.keys.Add(Enum.Parse<KeyCode>(w[1]));
		else if (w[0] == "key") CF2Input.keys.Remove(Enum.Parse<KeyCode>(w[1]));
		else if (w[0] == "click")
		{
			// Only buttons on active objects that are marked interactable can be clicked. If two
			// share a name, the first in Engine.objects wins.
			var b = Engine.Active<Button>().FirstOrDefault(x => x.interactable && x.gameObject.name == w[1]);
			if (b) b.onClick.Invoke();
			else Console.WriteLine("No button " + w[1]);
		}
		else Console.WriteLine("Unknown: " + line);
		Engine.Step();
	}

	public static string Screen()
	{
		// Writes one line for each Text on an active object, named by its GameObject. Then come
		// the interactable buttons, then a tank line while the player's tank exists.
		var s = string.Concat(Engine.Active<Text>().Select(t => t.gameObject.name + ": " + t.text + "\n"));
		s += "Buttons: " + string.Join(" ", Engine.Active<Button>().Where(b => b.interactable).Select(b => b.gameObject.name)) + "\n";
		var p = PlayerInput.myPlayer;
		// The tank prefabs sit under the inactive Prefabs object, so they are not counted. The bot
		// count is the live tanks minus the player's own.
		if (p) s += $"Tank {p.transform.position} health {p.health:0}/{p.maxHealth} exp {p.exp} lvl {p.lvl} kils {p.kils}; orbs {Engine.Active<ExpPoint>().Length} bots {GameObject.FindGameObjectsWithTag("Player").Length - 1}\n";
		return s;
	}

	static GameObject Go(string name, GameObject parent = null, bool active = true)
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent?.transform);
		g.SetActive(active);
		return g;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Go(name, parent).AddComponent<T>();

	static Button Click(string name, Action call, GameObject parent = null)
	{
		var b = Add<Button>(name, parent);
		b.onClick.AddListener(call);
		return b;
	}

	static void Menu()
	{
		var ads = Add<myAds>("Ads");
		var menu = Add<MainMenu>("Menu");
		menu.NameInput = Add<Text>("NameInput");
		menu.buttonPlay = Click("Play", menu.LoadLevel);
		Click("MoreGames", menu.MoreG);
		Click("Facebook", menu.Facebook);
		Click("Twitter", menu.Twitter);
		Click("Vk", menu.Vk);
		Click("ShowAd", ads.ShowAd);
	}

	static void Game()
	{
		Add<Camera>("Camera");
		// Prefabs stays inactive, so components added under it never wake or update. Instantiate
		// copies each object's own active flag, and a copied root has no parent, so the clones
		// run.
		var prefabs = Go("Prefabs", null, false);
		var spawner = Add<ExpPointsSpawner>("ExpPointerSpawner");
		spawner.transform.localScale = new Vector3(100, 100, 1);
		// Kinds 0 to 3 are given as (health, exp), and each heals exp / 2 when shot down: 500 for
		// the last.
		spawner.Objectman = new[] { Orb(prefabs, 10, 10), Orb(prefabs, 20, 20), Orb(prefabs, 40, 40), Orb(prefabs, 200, 1000) };
		var ps = Add<PlayerSpawner>("PlayerSpawner");
		ps.myPlayer = Tank(prefabs, "Tank");
		// PlayerStats.Awake checks for PlayerInput. Neither component wakes on the inactive
		// prefab, so both are present by the time a copy wakes.
		var input = ps.myPlayer.AddComponent<PlayerInput>();
		input.MoveSpeed = 10;
		input.towerObj = Go("Tower", ps.myPlayer).transform;
		input.towerPistol = Go("Pistol", input.towerObj.gameObject).transform;
		input.towerPistol.localPosition = new Vector3(0, 1, 0);
		ps.NPC = Tank(prefabs, "Bot");
		ps.NPC.GetComponent<PlayerStats>().Name = "Bot";
		var hud = ps.convas = Go("Canvas", null, false);
		ps.Stats = Enumerable.Range(1, 5).Select(i => Add<Text>("Row" + i, hud)).ToArray();
		var ui = ps.UpdateUI = Go("Upgrades", hud, false);
		ps.HRText = Add<Text>("HRText", ui);
		ps.MHText = Add<Text>("MHText", ui);
		ps.DGText = Add<Text>("DGText", ui);
		ps.SGText = Add<Text>("SGText", ui);
		ps.BDText = Add<Text>("BDText", ui);
		string[] stats = { "Regen", "MaxHealth", "Damage", "Reload", "Body" };
		for (int i = 0; i < stats.Length; i++)
		{
			// Copies i for each pass. Without the copy, every lambda would capture the one shared
			// loop variable and each button would pass 5.
			int stat = i;
			Click(stats[i], () => ps.UpdateStats(stat), ui);
		}
		// Panel i offers skins first[i] to first[i + 1] - 1, as Buttons Skin1, Skin2, ...
		int[] first = { 1, 5, 7, 9, 11, 14, 16, 18, 20 };
		ps.UpdateSkinUI = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			ps.UpdateSkinUI[i] = Go("Skins" + i, hud, false);
			for (int skin = first[i]; skin < first[i + 1]; skin++)
			{
				int n = skin;
				Click("Skin" + (n - first[i] + 1), () => ps.UpdateSkin(n), ps.UpdateSkinUI[i]);
			}
		}
		// Hides skin 17, the second of panel 6's skins 16 and 17.
		ps.UpdateSkinUI[6].transform.FindChild("Skin2").gameObject.SetActive(false);
	}

	static GameObject Orb(GameObject prefabs, float health, int exp)
	{
		var o = Go("Orb", prefabs);
		var e = o.AddComponent<ExpPoint>();
		(e.health, e.AddExp, e.AddHealth) = (health, exp, exp / 2);
		e.HealthBar = Go("Fill", Go("Bar", o)).transform;
		o.AddComponent<SpriteRenderer>();
		o.AddComponent<CircleCollider2D>();
		// The first collider, radius 0.5, is solid, and this one, radius 2, is a trigger.
		// GetComponent returns the solid one.
		var trigger = o.AddComponent<CircleCollider2D>();
		trigger.radius = 2;
		trigger.isTrigger = true;
		return o;
	}

	static GameObject Tank(GameObject prefabs, string name)
	{
		var t = Go(name, prefabs);
		t.tag = "Player";
		t.AddComponent<PlayerStats>();
		t.AddComponent<Rigidbody2D>();
		t.AddComponent<SpriteRenderer>();
		t.AddComponent<CircleCollider2D>();
		return t;
	}
}
