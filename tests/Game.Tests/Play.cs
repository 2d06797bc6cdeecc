using System.IO;
using UnityEngine;
using Xunit;

// Plays the game as the example does: the scene loaded, frames run until the screen settles,
// touches and typed text. Each Play keeps its save in a file of its own.
public class Play
{
	public gmScript gm;
	public readonly string prefs;

	public Play(string prefs = null)
	{
		// Each Play gets its own temp save file, so tests never share or overwrite a save.
		this.prefs = prefs ?? Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid() + ".json");
		Start();
	}

	// Starts the program (again), keeping the save.
	public Play Start()
	{
		// The path must be set before Load so the scene reads this Play's save.
		PlayerPrefs.path = prefs;
		// Every Start resets the OS to the host's, so a test that fakes a phone must set it after
		// its last Start.
		SystemInfo.operatingSystem = System.Environment.OSVersion.ToString();
		gm = mainScene.Load();
		Host.Settle();
		return this;
	}

	// A first start in English, through the title into the town with a new game.
	public static Play Town()
	{
		return new Play().Touch("Button_en").Touch("Title(Clone)");
	}

	// A new game with a team made in the guild (jobs as button_jobNN), each in the front row, back at the guild.
	public static Play Team(params string[] jobs)
	{
		Play play = Town().Touch("guild");
		foreach (string job in jobs) play.Touch("charcreate").Type("C" + job).Touch("button_male").Touch("button_job" + job).Touch("button_check");
		play.Touch("teamedit");
		for (int i = 0; i < jobs.Length; i++) play.Touch("list" + i).Touch("list0").Touch("button_front");
		return play.Touch("button_cancel");
	}

	// A new character (job as MenuJob's jobno) put directly into the guild, as MenuJob's button_check makes one, and
	// into the team at its own place in the row pos (0 front, 1 back; -1 out of the team), where making it by play
	// would repeat the guild's tests.
	public CharData Member(string name, int job = 1, int pos = 0)
	{
		// The character's index is used for both charData and teamData, so the team slot equals
		// that index.
		int i = player.charnum++;
		CharData c = new CharData();
		c.createNewchar(string.Empty + i, name, 0, job);
		c.pos = pos;
		player.charData[i] = c;
		if (pos != -1) player.teamData[i] = c;
		return c;
	}

	public Play Touch(string name)
	{
		Assert.True(Host.Touch(name), "nothing to touch named " + name + " in " + gm.windowMode + ": " + string.Join(" ", Host.Touchables()));
		Host.Settle();
		// Any error logged during the touch fails the test there.
		Assert.Empty(Host.errors);
		return this;
	}

	public Play Type(string text)
	{
		Host.TypeText(text);
		Host.Settle();
		return this;
	}

	public PlayerData player { get { return gm.playerData; } }
	/// <summary>
	/// Texts are joined by newlines, so splitting on '\n' gives each text whole.
	/// </summary>
	public string screen { get { return string.Join("\n", Host.Texts()); } }
	public bool Shows(string name) { return Host.Touchables().Contains(name); }
}
