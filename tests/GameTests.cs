/*
 * xUnit tests that play the game through the start's commands and check Status, the controllers'
 * fields and the console output. Each test gets its own instance: the field initializer builds a
 * new Scene, then the constructor sends Console output to a StringWriter so printed sounds and
 * alerts can be searched. Engine state is static, so a test that needs several starts builds a new
 * Scene each time, which resets it.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Each test plays on a new scene, built and driven by the start's own commands.</summary>
public class GameTests {
  Scene scene = new Scene();
  StringWriter output = new StringWriter();

  public GameTests() {
    Console.SetOut(output);
  }

  void Do(params string[] lines) {
    // Fails the test on the first command Do rejects, naming that line.
    foreach (string line in lines) Assert.True(scene.Do(line), line);
  }

  static bool Near(Vector3 v, float x, float z, float within) {
    return Math.Abs(v.x - x) < within && Math.Abs(v.z - z) < within;
  }

  [Fact]
  public void ScoreShowsHomeOnMaterialsZeroOneAndVisitorOnTwoThree() {
    ScoreController score = scene.Game._ScoreController;
    score.Goal(true);
    Assert.Contains("score 01-00", scene.Status());
    // Thirteen home goals and one visitor goal show as 13 and 01.
    for (int i = 0; i < 12; i++) score.Goal(true);
    score.Goal(false);
    Assert.Contains("score 13-01", scene.Status());
  }

  [Fact]
  public void ClockShowsMinutesAndSecondsCountingDown() {
    Assert.Contains("clock 3:00", scene.Status());
    Do("press SinglePlayerEasy", "wait 4.1");
    // After one more frame, 125.40 s shows 2:05; ten seconds on, 115.40 s shows 1:55.
    scene.Game._ClockController._Time = 125.42f;
    Do("wait 0.02");
    Assert.Contains("clock 2:05", scene.Status());
    Do("wait 10");
    Assert.Contains("clock 1:55", scene.Status());
  }

  [Theory]
  [InlineData("SinglePlayerEasy", 1)]
  [InlineData("SinglePlayerMedium", 2)]
  [InlineData("SinglePlayerHard", 3)]
  public void SinglePlayerMatchCountsDownThenStartsPlayAndAI(string button, float difficulty) {
    // A goal scored before the match must be cleared when the new one starts.
    scene.Game._ScoreController.Goal(true);
    Do("press " + button, "wait 0.5");
    Assert.Equal(difficulty, scene.Game._AIDifficulty);
    Assert.Contains("score 00-00", scene.Status());
    // Each of 3, 2, 1 and Go stays up for one second, and the game does not update during the
    // count.
    foreach (string shown in new[] { "3", "2", "1", "Go" }) {
      Assert.Contains("showing " + shown + " ", scene.Status());
      Assert.False(scene.Game._ShouldUpdate);
      Do("wait 1");
    }
    Assert.Contains("showing none", scene.Status());
    Assert.True(scene.Game._ShouldUpdate && scene.Game._ShouldUpdateAI);
    Assert.InRange(scene.Game._ClockController._Time, 179f, 180f);
    Assert.NotEqual(0, scene.Game._StrikerVisitorRigidbody.velocity.magnitude);
  }

  [Fact]
  public void HeldFingerBringsHomeStrikerToTheFloorUnderIt() {
    // Screen (340, 300) maps to x = (340 - 240) * 0.1 = 10 and z = (300 - 400) * 0.1 = -10, and
    // the ray meets the floor's top at y 24.
    Do("press SinglePlayerEasy", "wait 4.1", "touch 340 300", "wait 0.1");
    Assert.Equal(new Vector3(10, 24, -10), scene.Game._StrikerHomeTransform.position);
  }

  /// <summary>
  /// Builds a fresh scene for each case, plays a hard match to its start, places the puck and waits
  /// one second.
  /// </summary>
  Vector3 VisitorAfter(string puck) {
    scene = new Scene();
    Do("press SinglePlayerHard", "wait 4.1", puck, "wait 1");
    return scene.Game._StrikerVisitorTransform.position;
  }

  [Fact]
  public void AIDefendsInterceptsOrAttacks() {
    // Puck at rest in the home half: back to x of the puck at z 30.
    Assert.True(Near(VisitorAfter("puck 10 -20 0 0"), 10, 30, 1));
    // Puck coming at it: where its path meets the defense box, at z 29.
    Assert.True(Near(VisitorAfter("puck 0 0 10 20"), 14.5f, 29, 1));
    // Puck at rest in the visitor's own half: the striker ends within 3 of (0, 7.5).
    Assert.True(Near(VisitorAfter("puck 0 5 0 0"), 0, 7.5f, 3));
  }

  [Fact]
  public void MultiplayerFingersSteerBothStrikersWithNoAI() {
    // Screen y 100 is z -30 on the home side, and screen y 700 is z 30 on the visitor side.
    Do("press SinglePlayerEasy", "wait 4.1", "press Menu", "press Multiplayer", "wait 4.1", "touch 340 100 140 700", "wait 1");
    Assert.True(Near(scene.Game._StrikerHomeTransform.position, 10, -30, 0.1f));
    Assert.True(Near(scene.Game._StrikerVisitorTransform.position, -10, 30, 0.1f));
    // A finger steers the side it starts on, whichever side finger 0 had before.
    Do("lift", "touch 100 600 340 300", "wait 1");
    Assert.True(Near(scene.Game._StrikerHomeTransform.position, 10, -10, 0.1f));
    Assert.True(Near(scene.Game._StrikerVisitorTransform.position, -14, 20, 0.1f));
    // Only the home finger is down, and with no AI the visitor striker stays put although the puck
    // lies in its half.
    Do("lift", "touch 340 100", "puck -10 25 0 0", "wait 1");
    Assert.True(Near(scene.Game._StrikerVisitorTransform.position, -14, 20, 0.1f));
    Do("lift", "touch 140 700", "wait 1");
    Assert.True(Near(scene.Game._StrikerHomeTransform.position, 10, -30, 0.1f));
    Assert.True(Near(scene.Game._StrikerVisitorTransform.position, -10, 30, 0.1f));
    // A second finger in the home half, at z -20, does not move the visitor striker.
    Do("lift", "touch 340 100", "wait 0.02", "touch 340 100 340 200", "wait 1");
    Assert.True(Near(scene.Game._StrikerVisitorTransform.position, -10, 30, 0.1f));
  }

  [Fact]
  public void GoalScoresResetsPuckAndStrikerAndHoldsAIAfterHomeGoal() {
    // The puck moves toward the visitor end. Goal home scores through VisitorGoal, so the puck is
    // reset to (0, 24, 10) and the fireworks appear at (0, 24, 40).
    Do("press SinglePlayerEasy", "wait 4.1", "puck 5 30 0 10", "wait 0.5", "goal home");
    Assert.Contains("score 01-00", scene.Status());
    Assert.Equal(new Vector3(0, 24, 10), scene.Game._PuckTransform.position);
    Assert.Equal(Vector3.zero, scene.Game._PuckRigidbody.velocity);
    Assert.Contains("sound: VisitorGoal", output.ToString());
    Assert.Equal(new Vector3(0, 24, 40), GameObject.Find("Fireworks(Clone)").transform.position);
    Assert.Equal(scene.Game._VisitorPosition.position, scene.Game._StrikerVisitorTransform.position);
    Assert.False(scene.Game._ShouldUpdateAI);
    // The AI is held after a home goal and is back within 1.1 s; a visitor goal does not hold it.
    Do("wait 1.1");
    Assert.True(scene.Game._ShouldUpdateAI);
    Do("goal visitor");
    Assert.Contains("score 01-01", scene.Status());
    Assert.True(scene.Game._ShouldUpdateAI);
  }

  [Fact]
  public void MatchEndsAtZeroWithTheResult() {
    foreach (string[] end in new[] { new[] { "goal home", "PLAYER WINS / FINAL SCORE 1 - 0" },
                                     new[] { "goal visitor", "PLAYER LOSES / FINAL SCORE 0 - 1" },
                                     new[] { "wait 0", "TIE GAME / FINAL SCORE 0 - 0" } }) {
      scene = new Scene();
      output.GetStringBuilder().Clear();
      // After 4.1 + 179 s the clock shows 0:00, but the alert comes only in the following second.
      Do("press SinglePlayerEasy", "wait 4.1", end[0], "wait 179");
      Assert.Contains("clock 0:00", scene.Status());
      Assert.DoesNotContain("alert", output.ToString());
      Do("wait 1");
      Assert.Contains("alert: " + end[1] + " [OK]", output.ToString());
      Assert.Same(scene.Game._MainPanel, scene.Game._UIPanelManager.CurrentPanel);
      Assert.False(scene.Game._ShouldUpdate);
      Assert.Equal(0, Time.timeScale);
    }
  }

  [Fact]
  public void MenuPausesAndContinueResumes() {
    Do("press SinglePlayerEasy", "wait 4.1", "puck 0 0 0 -10", "press Menu");
    string paused = scene.Status();
    Assert.False(scene.Game._ContinueUIBtnChangePanel.IsHidden());
    Do("wait 2");
    Assert.Equal(paused, scene.Status());
    Do("press Continue", "wait 2");
    Assert.Contains("clock 2:57", scene.Status());
    // The puck, moving at -10 per second, has gone 20 only in the two seconds after Continue and
    // not at all while paused.
    Assert.Equal(-20, scene.Game._PuckTransform.position.z, 2);
  }

  [Fact]
  public void SoundButtonsSetVolumeAndColour() {
    Do("press SoundOff");
    Assert.Equal(0, AudioListener.volume);
    Assert.Equal(new Color(1, 0, 0, 1), scene.Game._SoundOff.color);
    Assert.Equal(new Color(1, 1, 1, 1), scene.Game._SoundOn.color);
    Do("press SoundOn");
    Assert.Equal(1, AudioListener.volume);
    Assert.Equal(new Color(0, 0, 1, 1), scene.Game._SoundOn.color);
    Assert.Equal(new Color(1, 1, 1, 1), scene.Game._SoundOff.color);
  }

  [Fact]
  public void PuckHitSoundNotInFirstHalfSecondThenOneEachFifthOfASecond() {
    // Hits at 0 and 0.4 s fall within the first half second. Of the hits at 0.52, 0.52, 0.62 and
    // 0.74 s, only 0.52 and 0.74 come at least a fifth of a second after the last sound.
    Do("press SinglePlayerEasy", "hit", "wait 0.4", "hit", "wait 0.12", "hit", "hit", "wait 0.1", "hit", "wait 0.12", "hit");
    Assert.Equal(2, Regex.Matches(output.ToString(), "sound: Puck").Count);
  }

  [Fact]
  public void ServerBytesArriveSwappedAndMirroredAndClientTouchMirrored() {
    scene.Game._StrikerHomeTransform.position = new Vector3(1, 24, -20);
    scene.Game._StrikerVisitorTransform.position = new Vector3(2, 24, 20);
    scene.Game._PuckTransform.position = new Vector3(3, 24, 5);
    // The link delivers to this same program, so the sent positions come back swapped between the
    // strikers and mirrored in x and z: visitor (2, 20) becomes home (-2, -20).
    scene.Game._NetworkController.SendServerBytes();
    Assert.Equal(new Vector3(-2, 24, -20), scene.Game._StrikerHomeTransform.position);
    Assert.Equal(new Vector3(-1, 24, 20), scene.Game._StrikerVisitorTransform.position);
    Assert.Equal(new Vector3(-3, 24, -5), scene.Game._PuckTransform.position);
    scene.Game._NetworkController.SendClientBytes(new Vector3(4, 24, 6));
    Assert.Equal(new Vector3(-4, 24, -6), scene.Game._ClientTouch);
  }
}
