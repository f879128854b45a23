/*
 * Drives RateMyGame through the example's scene builder and checks the screen text and the console
 * output after each step. The constructor clears both shared instances and all PlayerPrefs and
 * captures the console, so each test starts empty. Press clicks a button and then runs a second of
 * frames, so the tweens have moved before the screen is read.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class RateMyGameTests {
    StringWriter output = new StringWriter ();

    public RateMyGameTests(){
        // Without this reset, the IPController built by a later test would find the old instance
        // and remove itself.
        RateMyGame.instance = null;
        IPController.instance = null;
        PlayerPrefs.DeleteAll ();
        // Anything written to the console, including each URL that OpenURL prints, lands in output
        // for the asserts.
        Console.SetOut (output);
    }

    static void Press(RateMyGame game, string button){
        game.OnButtonClick (button);
        Program.Frames ();
    }

    [Fact]
    public void SixthAskShowsLikeItAndRateYesOpensStorePage(){
        RateMyGame game = Program.Build (false);
        for (int i = 0; i < 5; i++) {
            Assert.False (game.AskForReview ());
        }
        // The first five calls return false and the sixth returns true.
        Assert.True (game.AskForReview ());
        Program.Frames ();
        Assert.StartsWith ("panel shown, alpha 0.9 | LikeItPopUp y 0 |", Program.Screen ());

        Press (game, "LIKE_YES");
        // LIKE_YES moves LikeItPopUp up to 1000, brings RateUsPopUp to 0 and leaves FeedbackPopUp
        // at -1000.
        Assert.Equal ("panel shown, alpha 0.9 | LikeItPopUp y 1000 | RateUsPopUp y 0 | FeedbackPopUp y -1000", Program.Screen ());
        Press (game, "RATE_YES");
        Assert.Contains ("https://store.example.com/apps/ratemygame", output.ToString ());
        Assert.False (game.AskForReview ());
    }

    [Fact]
    public void RateNoWaitsFortyEightHoursAndCountsAgain(){
        RateMyGame game = Program.Build (false);
        for (int i = 0; i < 6; i++) {
            game.AskForReview ();
        }
        Press (game, "LIKE_YES");
        Press (game, "RATE_NO");
        // The default calendar of th-TH is Thai Buddhist, so date text formatted with the current
        // culture differs from the invariant form written below.
        CultureInfo.CurrentCulture = new CultureInfo ("th-TH");
        for (int i = 0; i < 10; i++) {
            Assert.False (game.AskForReview ());
        }
        // Backdates the stored time by 49 hours, past the 48-hour wait, after which the sixth call
        // returns true again.
        PlayerPrefs.SetString ("lastShow_PopUp", DateTime.UtcNow.AddHours (-49).ToString (CultureInfo.InvariantCulture));
        for (int i = 0; i < 5; i++) {
            Assert.False (game.AskForReview ());
        }
        Assert.True (game.AskForReview ());
    }

    [Fact]
    public void TestingShowsLikeItAtStartAndFeedbackYesOpensMail(){
        RateMyGame game = Program.Build (true);
        Program.Frames ();
        Assert.StartsWith ("panel shown, alpha 0.9 | LikeItPopUp y 0 |", Program.Screen ());

        Press (game, "LIKE_NO");
        Assert.Equal ("panel shown, alpha 0.9 | LikeItPopUp y 1000 | RateUsPopUp y -1000 | FeedbackPopUp y 0", Program.Screen ());
        Press (game, "FEEDBACK_YES");
        Assert.Contains ("mailto:feedback@example.com", output.ToString ());
    }

    [Fact]
    public void UnknownButtonChangesNothingAndFeedbackNoHidesPanel(){
        RateMyGame game = Program.Build (true);
        Program.Frames ();
        string screen = Program.Screen ();
        Press (game, "SHARE");
        // An unknown button name leaves the screen text unchanged.
        Assert.Equal (screen, Program.Screen ());
        Press (game, "LIKE_NO");
        Press (game, "FEEDBACK_NO");
        // FEEDBACK_NO fades the panel's alpha to 0 and hides it.
        Assert.StartsWith ("panel hidden, alpha 0 |", Program.Screen ());
    }
}
