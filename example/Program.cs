// Plays Unity's part for one place: builds the menu's place card, taps it to download the place's videos
// and again to open the place, then builds that AR scene and reports its marker found and lost.
// Usage: dotnet run --project example -- URL FOLDER FILE...
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Vuforia;

static class Program
{
    /// <summary>
    /// Every object made here registers with PlayerLoop through the GameObject constructor and
    /// AddComponent, so scripts added this way take part in the frames that Main runs.
    /// </summary>
    static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    static void Main(string[] args)
    {
        LoadFile card = Add<LoadFile>("card");
        // The arguments follow the usage line: URL, FOLDER, then one or more file names; with
        // fewer than three, args[2] further down throws IndexOutOfRangeException.
        card.urlPath = args[0];
        card.folderPath = args[1];
        for (int i = 2; i < args.Length; i++)
            card.listFileDownload.Add(new FileDownload(null, null, args[i]));
        card.folderName = Add<Text>("folderName");
        card.progressText = Add<Text>("progressText");
        card.defaultImage = Add<Image>("defaultImage");
        card.readyImage = Add<Image>("readyImage");
        card.loadbar = Add<Image>("loadbar");
        card.clickBtn = Add<Button>("clickBtn");
        // Two frames are run here. The first runs Awake, Start and Update, and a coroutine started
        // there runs to its first yield. That coroutine is resumed only at the end of the next
        // frame, since RunFrame resumes just the routines that were waiting when it began.
        PlayerLoop.RunFrame();
        PlayerLoop.RunFrame();
        Console.WriteLine("card: " + card.folderName.text + " " + card.progressText.text);

        card.gameObject.SendMessage("OnClick");
        string shown = card.progressText.text;
        // Each pass sleeps so the background HTTP fetch can move on, runs a frame, and prints the
        // card's text only when it has changed; the loop ends once no coroutine waits for a later
        // frame.
        while (PlayerLoop.coroutinesRunning)
        {
            Thread.Sleep(10);
            PlayerLoop.RunFrame();
            if (card.progressText.text != shown)
                Console.WriteLine("card: " + (shown = card.progressText.text));
        }
        if (!card.isReady)
            return;

        // A second tap on a ready card sets manage.folderPath and asks for the place scene, which
        // the stub's LoadLevel only records.
        card.gameObject.SendMessage("OnClick");
        Console.WriteLine("scene asked for: " + Application.levelToLoad + ", manage.folderPath: " + manage.folderPath);

        // The host builds the AR scene itself: every menu object is destroyed first, then the
        // image target is made with its manage and handler scripts.
        PlayerLoop.UnloadScene();
        TrackableBehaviour target = Add<TrackableBehaviour>("ImageTarget");
        target.TrackableName = "ImageTarget";
        manage mn = target.gameObject.AddComponent<manage>();
        mn.render = new GameObject("render");
        mn.obj = new GameObject("obj");
        mn.path = args[2];
        target.gameObject.AddComponent<VDOTrackableEventHandler>().mn = mn;
        // This frame runs the new scripts' Awake and Start; the handler must have registered with
        // the target by then, since SetStatus reaches only registered handlers.
        PlayerLoop.RunFrame();
        VideoPlayer player = mn.render.GetComponent<VideoPlayer>();
        // TRACKED stands for the marker being found and NO_POSE for it being lost; each printed
        // line shows the player's url and whether it plays.
        foreach (TrackableBehaviour.Status status in new[] { TrackableBehaviour.Status.TRACKED, TrackableBehaviour.Status.NO_POSE })
        {
            target.SetStatus(status);
            Console.WriteLine(status + ": " + player.url + " playing: " + player.isPlaying);
        }
    }
}
