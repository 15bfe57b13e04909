/*
 * Drives the example scene with typed commands through Game.Run and checks the state line each
 * command returns. Each test starts from a fresh scene because the constructor calls Game.Load,
 * and parallel runs are off because the scene, input and EventSystem are static. Timed checks use
 * wall-clock waits, so each value leaves a margin on both sides of the timer it tests.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job driven by typed commands through the example's scene.</summary>
public class GameTests
{
	public GameTests()
	{
		Game.Load();
	}

	[Fact]
	public void BackgroundFillsTheViewAndFollowsTheScreen()
	{
		// At 1920x1080 the view is 10 units tall and 17.78 wide, and the 10.24x7.68 sprite needs
		// 17.78/10.24=1.74 and 10/7.68=1.3; at 1000x1000 the width is 10 units, so 10/10.24=0.98.
		Assert.EndsWith("background=1.74 1.3", Game.State());
		Assert.EndsWith("background=0.98 1.3", Game.Run("screen 1000 1000"));
	}

	[Fact]
	public void SleepLeavesOnlySleepAndSnowUntilWoken()
	{
		Assert.Contains("dog=spi | gift=- | snow=off | music=off | voice=off | buttons=sleep snow |", Game.Run("sleep"));
		Assert.Contains("dog=spi | gift=- |", Game.Run("gift"));
		Assert.Contains("dog=spi", Game.Run("eat"));
		Assert.Contains("dog=radva se | gift=- | snow=off | music=off | voice=off | buttons=gift eat sing sleep snow talk |", Game.Run("sleep"));
	}

	[Fact]
	public void SnowStartsAndPausesTheMusic()
	{
		Assert.Contains("snow=on | music=on", Game.Run("snow"));
		Assert.Contains("snow=off | music=off", Game.Run("snow"));
	}

	[Fact]
	public void GiftShowsALoadedSpriteThenTheDogLooks()
	{
		Assert.Matches("dog=radva se \\| gift=gift[1-8] ", Game.Run("gift"));
		Assert.Contains("dog=oci", Game.Run("wait 1"));
		Assert.Matches("gift=gift[1-8] ", Game.Run("gift"));
	}

	[Theory]
	[InlineData("eat", "dog=qde")]
	[InlineData("sing", "dog=pee")]
	public void EatAndSingPlayTheirAnimations(string command, string state)
	{
		Assert.StartsWith(state + " |", Game.Run(command));
	}

	[Fact]
	public void TalkRecordsFourSecondsThenPlaysThemBack()
	{
		Assert.Contains("dog=oci | gift=- | snow=off | music=off | voice=off | buttons=snow |", Game.Run("talk"));
		Assert.Contains("buttons=snow |", Game.Run("talk"));
		Assert.Contains("dog=oci", Game.Run("wait 3.7"));
		Assert.Contains("dog=govori | gift=- | snow=off | music=off | voice=on | buttons=snow |", Game.Run("wait 0.6"));
		Assert.Contains("dog=govori", Game.Run("wait 3"));
		Assert.Contains("dog=radva se | gift=- | snow=off | music=off | voice=off | buttons=gift eat sing sleep snow talk |", Game.Run("wait 1.3"));
		string[] microphones = Microphone.devices;
		// The device list is emptied only while Load runs, so the scripts see no microphone, and
		// it is restored at once for the other tests; "talk" then changes nothing.
		Microphone.devices = new string[0];
		Game.Load();
		Microphone.devices = microphones;
		Assert.Contains("dog=radva se | gift=- | snow=off | music=off | voice=off | buttons=gift eat sing sleep snow talk |", Game.Run("talk"));
	}

	[Fact]
	public void QuickTapOnTheBodyBarks()
	{
		// 960,540 is the screen centre, world 0,0, which lies inside the body's bounds.
		Game.Run("down 960 540");
		Assert.StartsWith("dog=lae", Game.Run("up"));
	}

	[Fact]
	public void HoldingTheBodyPastHalfASecondDoesNotBark()
	{
		Assert.StartsWith("dog=radva se", Game.Run("down 960 540"));
		Assert.StartsWith("dog=blije", Game.Run("wait 0.7"));
		Assert.StartsWith("dog=blije", Game.Run("up"));
	}

	[Fact]
	public void EyesFollowThePointerOffTheBody()
	{
		// Pointer at world -0.5,4: the left eye at -0.5,1.5 gives atan2(2.5,0)=90 degrees, and the
		// right eye at 0.5,1.5 gives atan2(2.5,-1)=111.8.
		Assert.Contains("eyes=90 111.8 ", Game.Run("down 906 972"));
		// 100,100 maps to about world -7.96,-4.07, below and left of both eyes, so the angle lies
		// between -180 and -90.
		float z = float.Parse(Game.Run("down 100 100").Split("eyes=")[1].Split(' ')[0], CultureInfo.InvariantCulture);
		Assert.InRange(z, -180, -90);
		Assert.Contains("eyes=0 0 ", Game.Run("up"));
		Game.Run("eat");
		Game.Run("down 906 972");
		Assert.Contains("eyes=0 0 ", Game.Run("up"));
	}

	[Fact]
	public void TouchesAreIgnoredAsleepAndOverASelectedButton()
	{
		Game.Run("sleep");
		Game.Run("down 960 540");
		Assert.StartsWith("dog=spi", Game.Run("wait 0.7"));
		Assert.StartsWith("dog=spi", Game.Run("up"));
		Game.Run("sleep");
		// Both flags are cleared after the frame run by "down", so only that press sees them; the
		// second touch, with the pointer over UI but nothing selected, still barks.
		EventSystem.current.pointerOver = true;
		EventSystem.current.currentSelectedGameObject = GameObject.Find("Canvas/eat");
		Game.Run("down 960 540");
		Assert.StartsWith("dog=radva se", Game.Run("up"));
		EventSystem.current.pointerOver = true;
		Game.Run("down 960 540");
		Assert.StartsWith("dog=lae", Game.Run("up"));
	}
}
