/*
 * Plays the example as a player would, feeding lines through a redirected standard input and
 * asserting on what Main prints. Each run starts from an emptied PlayerPrefs file plus the given
 * ints, while static state such as mainmenu's fields and AudioListener.pause carries from one run
 * to the next in the same process. Screens keeps the menu lines: first the one after the opening
 * frame, then one per accepted input line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each use of the menu and the wheels, typed to the example as a player would.
public class MenuTests
{
	// Starts from the saved ints "key=value ..." alone, feeds the lines to Main and returns its output.
	static string[] Run (string saved, params string[] lines)
	{
		// The prefs file outlives each run and each test, so it is emptied before the given values
		// are written.
		PlayerPrefs.DeleteAll ();
		foreach (var pair in saved.Split (' ', StringSplitOptions.RemoveEmptyEntries).Select (p => p.Split ('='))) {
			PlayerPrefs.SetInt (pair [0], int.Parse (pair [1]));
		}
		Console.SetIn (new StringReader (string.Join ("\n", lines)));
		var output = new StringWriter ();
		Console.SetOut (output);
		Program.Main ();
		return output.ToString ().Split ('\n', StringSplitOptions.RemoveEmptyEntries);
	}

	static string[] Screens (string[] output) => output.Where (l => l.Contains (" | coins ")).ToArray ();

	[Fact]
	public void MenuOpens ()
	{
		Assert.Equal ("mainPanel playButtonTruck lockButton1 lockButton3 truck0 | coins 1200 | sound off | levels 4", Screens (Run ("coins=1200 sound=1 Truck2=1 level=3")) [0]);
		Assert.True (AudioListener.pause);
		// The static flag is set before the run so the menu opens on level selection; the last run
		// checks that the next opening is the main panel again.
		mainmenu.levleselect = true;
		// After "leveltime 90" the loading panel shows, and after "wait 2", 33 frames later, it is
		// gone.
		var screens = Screens (Run ("", "leveltime 90", "wait 2"));
		Assert.StartsWith ("LevelSelectionPanel playButtonTruck", screens [0]);
		Assert.StartsWith ("LevelSelectionPanel LoadingScreenPanel", screens [1]);
		Assert.StartsWith ("LevelSelectionPanel playButtonTruck", screens [2]);
		Assert.StartsWith ("mainPanel", Screens (Run ("")) [0]);
	}

	[Fact]
	public void Play ()
	{
		// After "wait 2" the loading panel still shows; the 17 frames of "wait 1" clear it.
		var output = Run ("", "Buttons play", "wait 2", "wait 1");
		Assert.Contains ("ad: ShowInterstitial", output);
		var screens = Screens (output);
		Assert.StartsWith ("TruckSelectionPanel LoadingScreenPanel", screens [2]);
		Assert.StartsWith ("TruckSelectionPanel playButtonTruck", screens [3]);
	}

	[Fact]
	public void BrowseTrucks ()
	{
		var screens = Screens (Run ("Truck1=1", "Buttons play", "leftRight left", "leftRight right", "leftRight right", "leftRight right"));
		Assert.Contains ("BuyButton lockButton2 lockButton3 truck3 |", screens [2]);
		Assert.Contains ("playButtonTruck lockButton2 lockButton3 truck0 |", screens [3]);
		Assert.Contains ("playButtonTruck lockButton2 lockButton3 truck1 |", screens [4]);
		Assert.Contains ("BuyButton lockButton2 lockButton3 truck2 |", screens [5]);
	}

	[Fact]
	public void BuyTruck ()
	{
		// With 1200 coins the 500 truck leaves 700, too few for the 1000 one; an unknown button
		// name leaves the screen unchanged.
		var screens = Screens (Run ("coins=1200", "Buttons play", "leftRight right", "Buttons Buy", "leftRight right", "Buttons Buy", "Buttons Ok", "Buttons nothing"));
		Assert.Contains ("playButtonTruck lockButton2 lockButton3 truck1 | coins 700 |", screens [3]);
		Assert.Equal (1, PlayerPrefs.GetInt ("Truck1"));
		Assert.Contains ("notEnoughCoinsPanel LoadingScreenPanel BuyButton lockButton2 lockButton3 truck2 | coins 700 |", screens [5]);
		Assert.DoesNotContain ("notEnoughCoinsPanel", screens [6]);
		Assert.Equal (screens [6], screens [7]);
		Assert.Equal (700, PlayerPrefs.GetInt ("coins"));
	}

	[Fact]
	public void ChooseTruck ()
	{
		// Left from truck0 wraps to truck3, whose play button is hidden, so Main refuses the first
		// Truckselection; two rights reach the owned truck1.
		var output = Run ("Truck1=1", "Buttons play", "leftRight left", "Truckselection", "leftRight right", "leftRight right", "Truckselection");
		Assert.Contains ("the play button is hidden: this truck is not owned", output);
		Assert.StartsWith ("LevelSelectionPanel LoadingScreenPanel playButtonTruck", output [^1]);
		Assert.Equal (1, mainmenu.currentTruck);
	}

	[Fact]
	public void ChooseTimeAndLevel ()
	{
		var output = Run ("", "Buttons play", "Truckselection", "leveltime 90", "levelselection 3");
		Assert.Contains ("ad: Level_Selection_Admob_Unity_CB", output);
		Assert.Contains ("level 3, time 90, truck 0", output);
	}

	[Fact]
	public void BackFromEachPanelAndSettingsOpen ()
	{
		var screens = Screens (Run ("", "Buttons play", "Truckselection", "Buttons back", "Buttons back", "Buttons setting", "Buttons back", "Buttons back"));
		// Skip drops the opening frame, play and Truckselection; each remaining screen is named by
		// its first active panel.
		Assert.Equal (new [] { "TruckSelection", "main", "setting", "main", "quit" }, screens.Skip (3).Select (s => s.Split ("Panel") [0]));
	}

	[Fact]
	public void Quit ()
	{
		var output = Run ("", "Escape", "Buttons quitNo");
		// The third line from the end is the screen after Escape, before the ad line and the
		// screen after quitNo.
		Assert.StartsWith ("quitPanel", output [^3]);
		Assert.Contains ("ad: Level_Exit_CB_Unity_Admob", output);
		Assert.StartsWith ("mainPanel", output [^1]);
		// A separate process lets quitYes end it; the test expects a non-zero exit code and no
		// settings screen afterwards.
		var start = new ProcessStartInfo ("dotnet", typeof (Program).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
		using var game = Process.Start (start);
		game.StandardInput.Write ("Buttons quitYes\nButtons setting\n");
		game.StandardInput.Close ();
		Assert.DoesNotContain ("settingPanel", game.StandardOutput.ReadToEnd ());
		game.WaitForExit ();
		Assert.NotEqual (0, game.ExitCode);
	}

	[Fact]
	public void SoundSwitch ()
	{
		Assert.Contains ("| sound off |", Screens (Run ("", "Buttons sound")) [1]);
		Assert.Equal (1, PlayerPrefs.GetInt ("sound"));
		Assert.True (AudioListener.pause);
	}

	[Fact]
	public void RateUsAndMore ()
	{
		var output = Run ("", "Buttons rateUs", "Buttons more");
		Assert.Contains ("OpenURL https://play.google.com/store/apps/details?id=YOUR_APP_ID", output);
		Assert.Contains ("OpenURL https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID", output);
	}

	[Fact]
	public void WheelsTurn ()
	{
		var output = Run ("", "Buttons play", "Truckselection", "levelselection 1", "speed 80", "speed 20", "speed -5");
		// Traffic wheels gain one degree a frame whatever the speed; truck wheels go 0, 50, 70 and
		// stay at 70 after a negative speed.
		Assert.Equal (new [] { "truck 0 0 0 0 0 0 | traffic 1 1 1 1", "truck 50 50 50 50 50 50 | traffic 2 2 2 2", "truck 70 70 70 70 70 70 | traffic 3 3 3 3", "truck 70 70 70 70 70 70 | traffic 4 4 4 4" }, output.Where (l => l.StartsWith ("truck ")));
	}
}
