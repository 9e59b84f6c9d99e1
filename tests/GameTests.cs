/*
 * Plays the game headlessly by sending text commands ("frames", "call", "set", "touch", "hit",
 * "click", "answer") to Host, then checks singletons, PlayerPrefs, object positions and sounds.
 * The constructor resets engine and static state and gives each test its own temporary data
 * directory before starting the host. Because that state is static and shared, the assembly
 * attribute turns off parallel test runs. RunExample starts the example as a separate process on
 * the same data directory, so saved prefs can be shown to outlast the process.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game through the example's scene and commands.
public class GameTests {
	/// <summary>
	/// xUnit builds a new instance for every test, so each test gets a fresh, empty directory for
	/// PlayerPrefs and log files.
	/// </summary>
	readonly string dataPath = Directory.CreateTempSubdirectory().FullName;

	/// <summary>
	/// UIController.died and AndroidDialog.open are static and would otherwise carry over from the
	/// previous test. Host.Start runs last so it starts from the reset state, and a test can still
	/// change prefs before its first "frames" command.
	/// </summary>
	public GameTests() {
		Engine.Reset();
		Application.persistentDataPath = dataPath;
		UIController.died = false;
		AndroidDialog.open = null;
		Host.Start();
	}

	/// <summary>
	/// Commands run one at a time, in order. Later commands see the effects of earlier ones.
	/// </summary>
	static void Run(params string[] commands) {
		foreach (string command in commands) Host.Command(command);
	}
	/// <summary>
	/// One frame loads the scene at the menu. Three frames after playGame are enough for the entry
	/// animation to start and for "Obstacles" to exist.
	/// </summary>
	static void Play() {
		Run("frames 1", "call UIController.playGame", "frames 3");
	}
	/// <summary>
	/// These accessors look the singleton up again on every use, so after a restart reloads the
	/// scene they return the new instances.
	/// </summary>
	static GameplayController gc { get { return Singleton<GameplayController>.Instance; } }
	static TerrainSpawner ts { get { return Singleton<TerrainSpawner>.Instance; } }
	static UIController ui { get { return Singleton<UIController>.Instance; } }
	static float y { get { return gc.player.transform.position.y; } }
	static AudioSource sound { get { return Singleton<SoundController>.Instance.GetComponent<AudioSource>(); } }
	/// <summary>
	/// Returns null while the tutorial text area is inactive, so hidden text is checked with
	/// Assert.Null.
	/// </summary>
	static string text { get { GameObject area = Singleton<TutorialController>.Instance.textArea; return area.activeSelf ? area.GetComponent<UnityEngine.UI.Text>().text : null; } }

	[Fact]
	public void SceneLoadStacksTheSegmentsAndWaitsAtTheMenu() {
		Run("frames 1");
		SegmentScript[] segments = GameObject.FindGameObjectsWithTag("segmentCollider").Select(s => s.GetComponent<SegmentScript>()).ToArray();
		// The six segments are stacked 10 units apart, so each top is the previous top plus 10.
		Assert.Equal(new float[] { 10, 20, 30, 40, 50, 60 }, segments.Select(s => s.topPos));
		BoxCollider2D box = segments[1].GetComponent<BoxCollider2D>();
		Assert.True(box.isTrigger);
		// An offset of 5 with a height of 10 centres the trigger half a segment up, so it covers
		// local y from 0 to 10.
		Assert.Equal((5f, 6f, 10f), (box.offset.y, box.size.x, box.size.y));
		Assert.Equal("Segment00(Clone)", ts.currSegment.name);
		Assert.Equal(-3.5f, y);
		Assert.True(ui.menu.activeSelf);
		Assert.True(gc.GamePaused);
	}

	[Fact]
	public void AfterADeathTheRunStartsAtTheSavedLevelsFirstSegment() {
		PlayerPrefs.SetInt("SavedLevel", 1);
		UIController.died = true;
		Run("frames 1");
		Assert.Equal((1, "Clouds"), (ts.currentLevelIndex, ts.currentLevel));
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("segmentCollider").Length);
		// After a death the run restarts at y 1 with the camera at 5, instead of the menu position
		// of -3.5.
		Assert.Equal(1f, y);
		Assert.Equal(5f, gc.mCamera.transform.position.y);
		Assert.False(ui.menu.activeSelf);
		Assert.True(ui.gameplayStarted);
	}

	[Fact]
	public void PlayStartsTheEntryAnimationAndThenShowsTheObstacles() {
		Run("frames 1");
		Assert.Null(GameObject.Find("Obstacles"));
		Run("call UIController.playGame", "frames 3");
		Assert.False(ui.menu.activeSelf);
		Assert.False(gc.GamePaused);
		Assert.Equal("time_gameplayTheme", Singleton<MusicManager>.Instance.music.clip.name);
		Assert.True(EntryAnimation.AnimationPlayed);
		Assert.NotNull(GameObject.Find("Obstacles"));
		Run("frames 120");
		Assert.Equal(1f, gc.startingAlphaMultiplier);
	}

	[Fact]
	public void ThePlayerClimbsAfterItsDelayUnlessPaused() {
		Play();
		Run("frames 70");
		// After 70 frames the player has not moved yet; the climb starts only after that delay.
		Assert.Equal(-3.5f, y);
		Run("frames 20");
		float before = y;
		Run("frames 60");
		// 60 frames raise y by 6, about 0.1 per frame. The 30-frame checks below expect 3 for the
		// same reason.
		Assert.Equal(before + 6, y, 2);
		foreach (string pause in new[] { "pauseGame", "pausePlayer" }) {
			before = y;
			// Each pause call toggles: the first call freezes the player, the second resumes it.
			Run("call GameplayController." + pause, "frames 30");
			Assert.Equal(before, y);
			Run("call GameplayController." + pause, "frames 30");
			Assert.Equal(before + 3, y, 2);
		}
		// Placing the player at y 25 and running one frame makes the spawner switch to Segment10
		// and level index 1.
		gc.player.transform.position = new Vector3(0, 25, 0);
		Run("frames 1");
		Assert.Equal(("Segment10(Clone)", 1), (ts.currSegment.name, ts.currentLevelIndex));
	}

	[Fact]
	public void TouchesChangeTheSpeedWithinItsLimitsAndWarnOnlyAfterARelease() {
		Play();
		Assert.Equal(0.6f, gc.environmentTimeScale, 3);
		Run("touch right 30");
		// 30 frames of right-side touch raise the lerp from its start value to about 0.989.
		// Another 60 frames clamp it at 1, where the time scale reaches its top value of 2.
		Assert.Equal(0.489f + 0.5f, gc.environmentTimeScaleLerp, 2);
		Run("touch right 60");
		Assert.Equal((1f, 2f), (gc.environmentTimeScaleLerp, gc.environmentTimeScale));
		Assert.Equal("1.00 - 2.00", Singleton<DebugInfoController>.Instance.currentSpeed.text);
		// Touching at the limit in the same frame gives no warning. A warning sounds only once a
		// frame has passed between touches, which counts as a release.
		Run("touch right 1");
		Assert.Null(sound.lastPlayed);
		Run("frames 1", "touch right 1");
		Assert.Equal("warning", sound.lastPlayed.name);
		sound.lastPlayed = null;
		Run("touch left 90", "frames 1", "touch right 1");
		Assert.Null(sound.lastPlayed);
		Run("touch left 90", "frames 1", "touch left 1");
		// The lower limits are lerp 0 and scale 0.2. With hard mode on, the same lerp gives 0.3.
		Assert.Equal((0f, 0.2f), (gc.environmentTimeScaleLerp, gc.environmentTimeScale));
		Assert.Equal("warning", sound.lastPlayed.name);
		Run("set GameplayController.hardMode true", "frames 1");
		Assert.Equal(0.3f, gc.environmentTimeScale, 3);
	}

	[Fact]
	public void ACheckpointSavesItsLevelAndShowsTheStage() {
		Play();
		Run("hit startsegment", "hit savePoint");
		// The save point the player was moved to is the one at the player's own height.
		GameObject savePoint = GameObject.FindGameObjectsWithTag("savePoint").First(s => s.transform.position.y == y);
		Assert.True(savePoint.transform.GetComponentInChildren<Animator>().GetBool("playAnimation"));
		Assert.Equal("checkpoint", sound.lastPlayed.name);
		Assert.Equal("Background2", Singleton<BackgroundManager>.Instance.backgrounds.Single(b => b.activeSelf).name);
		Assert.Equal((1, 1, 0), (PlayerPrefs.GetInt("SavedLevel"), PlayerPrefs.GetInt("HighScore_level"), PlayerPrefs.GetInt("Achievement_level")));
		Assert.Equal("Stage 1", text);
		// The stage text stays up for 240 frames and is gone after the 241st.
		Run("frames 241");
		Assert.Null(text);
	}

	[Fact]
	public void TheTutorialShowsItsTextsUntilALevelIsEntered() {
		// The first startsegment hit shows no text. Tutorial hits then step through their texts,
		// and once a level is entered, tutorial hits no longer replace the stage text.
		Run("frames 1", "hit startsegment");
		Assert.Null(text);
		Run("hit tutorial");
		Assert.Equal("Touch the right side to speed up", text);
		Run("hit tutorial");
		Assert.Equal("Touch the left side to slow down", text);
		Run("hit startsegment");
		Assert.Equal("Stage 1", text);
		Run("hit tutorial");
		Assert.Equal("Stage 1", text);
	}

	[Fact]
	public void ADeathIsCountedOnceShakesTheCameraAndReloadsTheRun() {
		Play();
		int deaths = PlayerScript.CurrentDeaths;
		// The wait of 100 frames lets the climb begin before the "Untagged" hit kills the player.
		Run("frames 100", "hit Untagged", "frames 10");
		Assert.Equal(deaths + 1, PlayerScript.CurrentDeaths);
		Assert.Equal((1, 1), (PlayerPrefs.GetInt("RateCounter"), PlayerPrefs.GetInt("Achievement_deaths")));
		Assert.Equal("death", sound.lastPlayed.name);
		Assert.False(gc.player.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(3, new[] { "piece1", "piece2", "piece3" }.Count(p => GameObject.Find(p) != null));
		Assert.NotEqual(0f, Camera.main.transform.parent.position.y);
		// A second hit while dead does not add a death. After 30 frames the camera shake has
		// settled back to 0.
		Run("hit Untagged", "frames 30");
		Assert.Equal(deaths + 1, PlayerScript.CurrentDeaths);
		Assert.Equal(0f, Camera.main.transform.parent.position.y);
		// About 80 frames after the death the reloaded run shows the player again at y 1.
		Run("frames 40");
		Assert.True(gc.player.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(1f, y);
		Assert.False(ui.menu.activeSelf);
		Assert.False(gc.GamePaused);
	}

	[Fact]
	public void TheFinishShowsTheEndScreenAndStopsTheGame() {
		Play();
		Run("hit finishTrigger");
		Assert.True(ui.endScreen.activeSelf);
		Assert.True(gc.GamePaused);
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement_game_finished"));
	}

	/// <summary>
	/// The prompt opens on the fifth death and resets RateCounter to 0. After REMIND it opens again
	/// only on the tenth death; after DECLINED, 20 deaths open nothing and RateState is 3.
	/// </summary>
	[Fact]
	public void TheRatePromptComesOnTheFifthDeathThenAsTheAnswerSays() {
		Run("frames 1");
		RateGame rate = Object.FindObjectOfType<RateGame>();
		for (int i = 0; i < 4; i++) rate.Death();
		Assert.Null(AndroidDialog.open);
		rate.Death();
		Assert.Equal(0, PlayerPrefs.GetInt("RateCounter"));
		Run("answer REMIND", "call GameplayController.restart", "frames 1");
		// A restart reloads the scene, so the RateGame object has to be fetched again.
		rate = Object.FindObjectOfType<RateGame>();
		for (int i = 0; i < 9; i++) rate.Death();
		Assert.Null(AndroidDialog.open);
		rate.Death();
		Run("answer DECLINED", "call GameplayController.restart", "frames 1");
		rate = Object.FindObjectOfType<RateGame>();
		for (int i = 0; i < 20; i++) rate.Death();
		Assert.Null(AndroidDialog.open);
		Assert.Equal(3, PlayerPrefs.GetInt("RateState"));
	}

	[Fact]
	public void ResetDeletesTheSavedLevelOnlyOnYes() {
		PlayerPrefs.SetInt("SavedLevel", 2);
		// NO leaves the saved level untouched. YES deletes it and, after two frames, reloads at
		// level 0 with the menu shown.
		Run("frames 1", "click ResetButton", "answer NO");
		Assert.Equal(2, PlayerPrefs.GetInt("SavedLevel"));
		Run("click ResetButton", "answer YES", "frames 2");
		Assert.False(PlayerPrefs.HasKey("SavedLevel"));
		Assert.Equal(0, ts.currentLevelIndex);
		Assert.True(ui.menu.activeSelf);
	}

	[Fact]
	public void MusicPlaysAsStoredSwapsAndOutlivesAReload() {
		PlayerPrefs.SetInt("MusicMuted", 0);
		Run("frames 1");
		MusicManager music = Singleton<MusicManager>.Instance;
		Assert.Equal(("time_mainTheme", true, true), (music.music.lastPlayed.name, music.music.loop, music.music.mute));
		Run("call MusicManager.swapTrack");
		Assert.Equal("time_gameplayTheme", music.music.clip.name);
		// MusicManager outlives the reload as the same single instance, so swapTrack keeps
		// toggling between the two themes.
		Run("call GameplayController.restart", "frames 2");
		Assert.Same(music, Singleton<MusicManager>.Instance);
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "MusicManager");
		Run("call MusicManager.swapTrack");
		Assert.Equal("time_mainTheme", music.music.clip.name);
	}

	[Fact]
	public void TheClipAssignedInTheInspectorIsPlayed() {
		AudioClip clip = new AudioClip { name = "inspectorTheme" };
		// The clip is assigned before the first frame so that the scene start plays it.
		Singleton<MusicManager>.Instance.clip = clip;
		Run("frames 1");
		Assert.Same(clip, Singleton<MusicManager>.Instance.music.lastPlayed);
	}

	[Fact]
	public void TheStatisticsFileCountsDeathsPerLevelAndSegment() {
		Run("call DebugInfoController.writeLogToFile");
		// A first write followed by deleting the DAY files leaves only this test's deaths in the
		// next file.
		foreach (string file in Directory.GetFiles(dataPath, "DAY*")) File.Delete(file);
		Play();
		// Each of the two deaths follows 100 frames of play, and 70 frames after each one cover
		// the reload.
		Run("frames 100", "hit Untagged", "frames 70", "frames 100", "hit Untagged", "frames 70");
		Run("call DebugInfoController.writeLogToFile");
		string[] lines = File.ReadAllLines(Directory.GetFiles(dataPath, "DAY*").Single());
		Assert.Equal("Level: Ground Amount of Deaths = 2", lines[0]);
		Assert.Equal("Segment: Segment00(Clone) Amount of Deaths = 2", lines[1]);
		float[] times = lines.Skip(2).Take(2).Select(l => float.Parse(l.Split(" = ")[1])).ToArray();
		Assert.All(times, t => Assert.InRange(t, 2, 3));
		Assert.Equal("Total time played: " + (times[0] + times[1]), lines[4]);
		Run("call DebugInfoController.writeLogToFile");
		// A second write only appends a total of 0, because the counts were cleared by the first
		// write.
		Assert.Equal(lines.Append("Total time played: 0"), File.ReadAllLines(Directory.GetFiles(dataPath, "DAY*").Single()));
	}

	[Fact]
	public void TheScreenshotSceneHasNoPlayerAndUnpausesAfterItsTimer() {
		// With a 0.5 timer the game is still paused after 26 frames and unpaused by 36.
		Run("set GameplayController.screenshotScene true", "set GameplayController.screenshotTimer 0.5", "frames 1");
		Assert.Null(gc.player);
		Run("frames 25");
		Assert.True(gc.GamePaused);
		Run("frames 10");
		Assert.False(gc.GamePaused);
	}

	[Fact]
	public void RestartReloadsTheScene() {
		Run("frames 1");
		GameplayController before = gc;
		Run("call GameplayController.restart", "frames 2");
		// Unity's overloaded == reports a destroyed object as equal to null, which is why the old
		// controller is compared with == rather than Assert.Null.
		Assert.True(before == null);
		Assert.NotNull(gc.player);
	}

	[Fact]
	public void SingletonCreatesAManagerThatTheSceneLacks() {
		// The scene has no HighScoreManager, so the first access through Singleton creates one.
		// The deaths counter grows by 2 from 0.
		Assert.Null(GameObject.Find("HighScoreManager"));
		Singleton<HighScoreManager>.Instance.increaseAchievementProgress(HighScoreEvent.deaths, 2);
		Assert.NotNull(GameObject.Find("HighScoreManager"));
		Assert.Equal(2, PlayerPrefs.GetInt("Achievement_deaths"));
	}

	[Fact]
	public void PlayerPrefsOutliveTheExample() {
		// Two separate processes share dataPath. The first saves level 1, and the second reads it
		// back as "Clouds".
		Assert.Contains("SavedLevel = 1", RunExample("frames 1\ncall UIController.playGame\nframes 2\nhit startsegment\nhit savePoint\n"));
		Assert.Contains("level=1 \"Clouds\"", RunExample("frames 1\nstate\n"));
	}

	string RunExample(string input) {
		var start = new ProcessStartInfo("dotnet", "Example.dll") { RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = System.AppContext.BaseDirectory };
		start.Environment["GAME_DATA_PATH"] = dataPath;
		using Process example = Process.Start(start);
		// "prefs" is appended so the output ends with the stored prefs. Closing stdin ends the
		// example's input, so ReadToEnd returns once the process finishes writing.
		example.StandardInput.Write(input + "prefs\n");
		example.StandardInput.Close();
		return example.StandardOutput.ReadToEnd();
	}
}
