// Does Unity's part: builds the scene, sets serialized fields, sends Awake and Start, runs frames.
using System;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
    /// <summary>
    /// Shared by Build and Screen: Screen reads the panel made by the last Build call, so it must
    /// not run before Build.
    /// </summary>
    static RectTransform popUpPanel;

    public static RateMyGame Build(bool isTesting){
        popUpPanel = new GameObject ("PopUpPanel").AddComponent<RectTransform> ();
        popUpPanel.gameObject.AddComponent<Image> ();
        popUpPanel.gameObject.SetActive (false);
        // Each popup starts 1000 below the panel and is parented to it, so Screen can find it by
        // name and list it in this same order.
        foreach (string name in new[] { "LikeItPopUp", "RateUsPopUp", "FeedbackPopUp" }) {
            RectTransform popup = new GameObject (name).AddComponent<RectTransform> ();
            popup.localPosition.y = -1000;
            popup.SetParent (popUpPanel);
        }

        GameObject host = new GameObject ("RateMyGame");
        IPController ip = host.AddComponent<IPController> ();
        // Private serialized fields are filled by reflection before any message is sent, as Unity
        // fills them before Awake.
        Set (ip, "rateUsURL", "https://store.example.com/apps/ratemygame");
        Set (ip, "feedbackMail", "feedback@example.com");
        RateMyGame game = host.AddComponent<RateMyGame> ();
        game.isTesting = isTesting;
        Set (game, "popUpPanel", popUpPanel);

        // IPController's Awake goes first, so IPController.instance is already set when
        // RateMyGame's Awake and Start run.
        Send (ip, "Awake");
        Send (game, "Awake");
        Send (game, "Start");
        return game;
    }

    public static void Frames(){
        // Sixty steps of 1/60 s advance every running tween by about one second in all; a tween
        // longer than that is left part way.
        for (int i = 0; i < 60; i++) {
            Tweener.Step (1f / 60);
        }
    }

    public static string Screen(){
        string panel = popUpPanel.gameObject.activeSelf ? "shown" : "hidden";
        string popups = string.Join (" | ", new[] { "LikeItPopUp", "RateUsPopUp", "FeedbackPopUp" }
            .Select (name => name + " y " + popUpPanel.FindChild (name).localPosition.y));
        return "panel " + panel + ", alpha " + popUpPanel.GetComponent<Image> ().color.a + " | " + popups;
    }

    static void Set(object component, string field, object value){
        // Only non-public instance fields match; a public or misspelled name makes GetField return
        // null, and the call then throws.
        component.GetType ().GetField (field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue (component, value);
    }

    static void Send(object component, string message){
        component.GetType ().GetMethod (message, BindingFlags.NonPublic | BindingFlags.Instance).Invoke (component, null);
    }

    static void Main(string[] args){
        RateMyGame game = Build (args.Contains ("--testing"));
        // The empty first line only prints the starting screen; "ask" prints AskForReview's
        // result, other text is passed on as a button name, and end of input stops the loop.
        for (string line = ""; line != null; line = Console.ReadLine ()) {
            if (line == "ask") {
                Console.WriteLine (game.AskForReview ());
            } else if (line != "") {
                game.OnButtonClick (line);
            }
            Frames ();
            Console.WriteLine (Screen ());
        }
    }
}
