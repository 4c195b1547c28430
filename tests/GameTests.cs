/*
 * These tests drive a fresh Game only by clicking button names and read the screen text that
 * Describe returns. xUnit builds a new instance of the class for each test, and the field
 * initializer builds a new scene each time. Parallel runs are turned off because the scene, Time
 * and the player loop are static. Do clicks, requires that nothing was refused, waits one second
 * and returns the screen. Answer and Play build whole questions and levels on top of it, reading
 * the expected right choice from the loaded data rows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	readonly Game game = new Game();

	string Do(params string[] names) {
		Assert.Empty(game.Click(names));
		game.Wait();
		return game.Describe();
	}

	/// <summary>
	/// Splits the index-th data row on '|' and returns the given field.
	/// </summary>
	string Entry(int index, int field) => game.data.data[index].Split('|')[field];

	// Answers the level's next question: right, or the other choice.
	string Answer(int lvl, int question, bool right) {
		// Row 4*lvl holds the level's context, and the next three rows hold its questions. For
		// example, level 1, question 2 reads row 7. Field 3 is the choice taken as right, so 3 -
		// choice picks the other of 1 and 2.
		int choice = int.Parse(Entry(4 * lvl + 1 + question, 3));
		Do("what");
		Do("answer" + (right ? choice : 3 - choice));
		// This second "what" is the Continue button that an answer brings up.
		return Do("what");
	}

	// From the level's intro, answers its three questions with this many right.
	string Play(int lvl, int rights) {
		Do("ok");
		string screen = null;
		// The first `rights` questions are answered right and the rest wrong. For example, rights
		// 2 gives right, right, wrong.
		for (int question = 0; question < 3; question++) screen = Answer(lvl, question, question < rights);
		return screen;
	}

	string Start() {
		game.Wait();
		return Do("start");
	}

	[Fact]
	public void MenuPlaysItsMusicLooping() {
		game.Wait();
		Assert.Contains("music: menu, looping", game.Describe());
	}

	[Fact]
	public void CreditsShowHideAndClearOnStart() {
		game.Wait();
		Assert.Contains("picture credits", Do("credits"));
		Assert.DoesNotContain("picture credits", Do("credits"));
		Do("credits");
		Do("start");
		Assert.False(game.menu.credits.enabled);
	}

	[Fact]
	public void StartShowsScenarioZeroAndOkAfterEntry() {
		game.Wait();
		// Both clicks happen in one frame, and ok is still disabled, so only "ok" comes back
		// refused.
		Assert.Equal(new[] { "ok" }, game.Click("start", "ok"));
		game.Wait();
		string screen = game.Describe();
		Assert.Contains("picture back: Textures/Scenario-Lemonade-Back", screen);
		Assert.Contains("picture front: Textures/Scenario-Lemonade-Front", screen);
		Assert.Contains("music: level0, looping", screen);
		Assert.Contains("text context: " + Entry(0, 0), screen);
		Assert.DoesNotContain("text title", screen);
		Assert.Contains("buttons: ok", screen);
	}

	[Fact]
	public void OkLeadsToTheFirstQuestionOnce() {
		Start();
		// The first ok makes the button unclickable, so the second is refused.
		Assert.Equal(new[] { "ok" }, game.Click("ok", "ok"));
		game.Wait();
		string screen = game.Describe();
		Assert.Contains("text question: " + Entry(1, 0), screen);
		Assert.Contains("text what: What to do now?", screen);
		Assert.Contains("buttons: what", screen);
	}

	[Fact]
	public void WhatFadesTheQuestionAndOffersTheAnswers() {
		Start();
		Do("ok");
		string screen = Do("what");
		Assert.DoesNotContain("text question", screen);
		Assert.Contains("buttons: answer1 answer2\n", screen);
	}

	[Fact]
	public void AnswerShowsAReactionAndContinue() {
		Start();
		Do("ok");
		Do("what");
		string screen = Do("answer1");
		Assert.Contains("text question: ", screen);
		Assert.Contains("text what: Continue...", screen);
		Assert.Contains("buttons: what\n", screen);
	}

	[Fact]
	public void ContinueShowsTheNextQuestion() {
		Start();
		Do("ok");
		Assert.Contains("text question: " + Entry(2, 0), Answer(0, 0, true));
	}

	[Fact]
	public void TwoRightOfThreePassToTheNextScenarioWithItsTitle() {
		Start();
		string screen = Play(0, 2);
		Assert.Contains("picture back: Textures/Scenario-Whacks-Back", screen);
		Assert.Contains("picture front: Textures/Scenario-Whacks-Front", screen);
		Assert.Contains("music: level1, looping", screen);
		Assert.Contains("text title", screen);
		Assert.Contains("text context: " + Entry(4, 0), screen);
	}

	[Fact]
	public void OneRightOfThreeEndsTheGameAndRetryComesTwoSecondsLater() {
		Start();
		string screen = Play(0, 1);
		Assert.Contains("picture back: Textures/Fail1", screen);
		Assert.Contains("picture message: Textures/Post1", screen);
		Assert.DoesNotContain("picture front", screen);
		Assert.Contains("music: fail, once", screen);
		Assert.Contains("buttons: \n", screen);
		// Do with no names only waits: the retry button appears one more second later.
		Assert.Contains("buttons: retry", Do());
	}

	[Fact]
	public void FailingLaterLevelsShowsTheSecondFailArt() {
		Start();
		Play(0, 3);
		Play(1, 3);
		string screen = Play(2, 1);
		Assert.Contains("picture back: Textures/Fail2", screen);
		Assert.Contains("picture message: Textures/Post2", screen);
	}

	[Fact]
	public void LevelOnesThirdQuestionCostsAHundredForChoiceTwo() {
		Start();
		Play(0, 3);
		Do("ok");
		Answer(1, 0, true);
		Answer(1, 1, true);
		Do("what");
		Do("answer2");
		Assert.Contains("music: fail, once", Do("what"));
	}

	[Fact]
	public void RetryAfterGameOverReturnsToTheMenuAndANewGame() {
		Start();
		Play(0, 0);
		Do();
		string screen = Do("retry");
		Assert.Contains("picture background: Textures/Welcome2", screen);
		Assert.Contains("music: menu, looping", screen);
		Assert.Contains("picture back: Textures/Scenario-Lemonade-Back", Do("start"));
	}

	[Fact]
	public void FourScenariosLeadToTheFinaleAndTheWinScreen() {
		Start();
		for (int lvl = 0; lvl < 4; lvl++) Play(lvl, 3);
		string screen = game.Describe();
		Assert.Contains("picture back: Textures/Scenario-Space-FIN", screen);
		Assert.DoesNotContain("picture front", screen);
		Assert.Contains("text context: " + Entry(16, 0), screen);
		screen = Do("ok");
		Assert.Contains("buttons: retry", screen);
		Assert.Contains("music: win", screen);
		Assert.Equal(0, GameHandler.lvl);
		Do("retry");
		Assert.Contains("picture front: Textures/Scenario-Lemonade-Front", Do("start"));
	}

	[Fact]
	public void DataEntriesEndingInACarriageReturnStillParse() {
		// After this every row but possibly the last ends in '\r', yet field 3 still picks the
		// right choices and level 0 is passed.
		game.data.dataText = new TextAsset(game.data.dataText.text.Replace("\n", "\r\n"));
		Start();
		Assert.Contains("Scenario-Whacks-Back", Play(0, 2));
	}

	[Fact]
	public void ViewportFitsTheCornersAsSeenByTheMainCamera() {
		Game wide = new Game("-screen-width", "1000", "-screen-height", "500");
		// On a 1000×500 screen a world unit is 250 pixels. The corners map to (100, 400) and (300,
		// 100), giving x 100/1000 = 0.1, y 100/500 = 0.2, width 200/1000 = 0.2 and height 300/500
		// = 0.6. 0.6 is also half the 1.2 units between the corners.
		wide.topLeft.localPosition = new Vector3(-1.6f, 0.6f, 0);
		wide.bottomRight.localPosition = new Vector3(-0.8f, -0.6f, 0);
		wide.Wait();
		Rect rect = wide.viewport.rect;
		Assert.Equal(new[] { 0.1f, 0.2f, 0.2f, 0.6f }, new[] { rect.x, rect.y, rect.width, rect.height }, (a, b) => System.Math.Abs(a - b) < 1e-4);
		Assert.Equal(0.6f, wide.viewport.orthographicSize, 4);
	}
}
