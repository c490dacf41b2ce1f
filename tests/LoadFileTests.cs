/*
 * Checks LoadFile, the menu's place card, against a local HTTP server that serves three fixed
 * files. The server starts once, when the static url is first needed, and serves every test. Each
 * test then gets a fresh persistentDataPath, so files saved in one test are not seen by another.
 * Card builds a card and runs two frames, and Download taps it and runs frames until no coroutine
 * waits, gathering what the card showed. The tests cover readiness from files on disk, fetching,
 * refetching by size, failed fetches, opening the scene and the listing pattern.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadFileTests : SceneTest
{
    /// <summary>
    /// a.mp4 is 300000 bytes, so its body arrives over several 65536-byte reads of the stub
    /// request, and progress can be seen between frames.
    /// </summary>
    static readonly Dictionary<string, byte[]> served = new Dictionary<string, byte[]>
    {
        ["a.mp4"] = new byte[300000],
        ["b.mp4"] = Encoding.ASCII.GetBytes("hello"),
        ["c.mp4"] = Encoding.ASCII.GetBytes("c"),
    };
    static readonly string url = Serve();

    public LoadFileTests()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
    }

    // Serves the files on 127.0.0.1, each a little late, so that a download spans frames.
    static string Serve()
    {
        // Binding port 0 lets the system pick a free port; the probe is stopped so that
        // HttpListener can take that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Task.Run(() =>
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Thread.Sleep(20);
                    // A name not in served throws KeyNotFoundException and gets a 404, which the
                    // stub request reports through isHttpError, since the status is 400 or more.
                    byte[] body = served[context.Request.Url.AbsolutePath.TrimStart('/')];
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body);
                    context.Response.Close();
                }
                catch (KeyNotFoundException)
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                }
            }
        });
        return prefix;
    }

    static string Local(string name)
    {
        return Path.Combine(Application.persistentDataPath, "VDO", "P", name);
    }

    // A place card as the menu scene holds it, after its first check.
    static LoadFile Card(params string[] names)
    {
        LoadFile card = Add<LoadFile>();
        card.urlPath = url;
        card.folderPath = "P";
        foreach (string name in names)
            card.listFileDownload.Add(new FileDownload(null, null, name));
        card.folderName = Add<Text>();
        card.progressText = Add<Text>();
        card.defaultImage = Add<Image>();
        card.readyImage = Add<Image>();
        card.loadbar = Add<Image>();
        card.clickBtn = Add<Button>();
        PlayerLoop.RunFrame();
        PlayerLoop.RunFrame();
        return card;
    }

    // Taps the card and runs frames until its download has ended; returns each text and bar that it showed.
    static HashSet<string> Download(LoadFile card)
    {
        HashSet<string> shown = new HashSet<string>();
        card.gameObject.SendMessage("OnClick");
        // The frame limit ends a stuck download: 2000 frames of at least 5 ms each come to at
        // least ten seconds.
        for (int frame = 0; frame < 2000 && PlayerLoop.coroutinesRunning; frame++)
        {
            Thread.Sleep(5);
            PlayerLoop.RunFrame();
            shown.Add(card.progressText.text + " " + card.loadbar.fillAmount);
        }
        return shown;
    }

    [Fact]
    public void CardShowsDownloadUntilEveryFileIsThere()
    {
        LoadFile card = Card("a.mp4", "b.mp4");
        Assert.Equal(("P", "SceneAR_P", "Download"), (card.folderName.text, card.sceneAR, card.progressText.text));
        Directory.CreateDirectory(Local(""));
        File.WriteAllText(Local("b.mp4"), "x");
        // With only b.mp4 on disk the card is not ready; with both files present it shows Ready,
        // and a card with no files is ready at once.
        Assert.False(Card("a.mp4", "b.mp4").isReady);
        File.WriteAllText(Local("a.mp4"), "x");
        Assert.Equal("Ready", Card("a.mp4", "b.mp4").progressText.text);
        Assert.True(Card().isReady);
    }

    [Fact]
    public void DownloadFetchesEachMissingFileThenShowsReady()
    {
        LoadFile card = Card("a.mp4", "b.mp4");
        HashSet<string> shown = Download(card);
        Assert.Equal(served["a.mp4"], File.ReadAllBytes(Local("a.mp4")));
        Assert.Equal(served["b.mp4"], File.ReadAllBytes(Local("b.mp4")));
        // While the second of two files downloads, the text starts with [2/2] --> and ends in a
        // percent, and the bar stands at 0.5.
        Assert.Contains(shown, text => text.StartsWith("[2/2] --> ") && text.EndsWith("% 0.5"));
        Assert.Equal((true, 1f), (card.isReady, card.loadbar.fillAmount));
    }

    [Fact]
    public void PresentFileIsFetchedAgainOnlyWhenItsSizeDiffers()
    {
        Directory.CreateDirectory(Local(""));
        // "short" is 5 bytes against 300000 served, so a.mp4 is fetched again. "HELLO" has the
        // same 5 bytes as "hello", so b.mp4 is kept although its bytes differ, and c.mp4, being
        // absent, is fetched.
        File.WriteAllText(Local("a.mp4"), "short");
        File.WriteAllText(Local("b.mp4"), "HELLO");
        Download(Card("a.mp4", "b.mp4", "c.mp4"));
        Assert.Equal(served["a.mp4"], File.ReadAllBytes(Local("a.mp4")));
        Assert.Equal("HELLO", File.ReadAllText(Local("b.mp4")));
        Assert.Equal(served["c.mp4"], File.ReadAllBytes(Local("c.mp4")));
    }

    [Fact]
    public void FailedFetchSavesNothingAndLeavesTheCardToDownload()
    {
        // gone.mp4 is answered with 404, so nothing is saved for it and the card stays at
        // Download.
        LoadFile card = Card("b.mp4", "gone.mp4");
        Download(card);
        Assert.False(File.Exists(Local("gone.mp4")));
        Assert.Equal((false, "Download"), (card.isReady, card.progressText.text));
        // Now gone.mp4 is on disk and b.mp4 is missing: b.mp4 can be fetched, but the local
        // gone.mp4 is left untouched and the card is still not ready.
        File.WriteAllText(Local("gone.mp4"), "kept");
        File.Delete(Local("b.mp4"));
        Download(card = Card("b.mp4", "gone.mp4"));
        Assert.Equal("kept", File.ReadAllText(Local("gone.mp4")));
        Assert.Equal((false, "Download"), (card.isReady, card.progressText.text));
    }

    [Fact]
    public void ReadyCardOpensThePlaceScene()
    {
        Card().gameObject.SendMessage("OnClick");
        // A card with no files is ready, so one tap sets manage.folderPath to VDO/ plus its folder
        // and asks for SceneAR_ plus its folder.
        Assert.Equal(("VDO/P", "SceneAR_P"), (manage.folderPath, Application.levelToLoad));
    }

    [Fact]
    public void ListingPatternIsOnlyForUrlPath()
    {
        LoadFile card = Card();
        // The pattern's name group captures v.mp4 from the link; any URL other than the card's
        // urlPath throws NotSupportedException.
        Match link = Regex.Match("<a href=\"v.mp4\">v.mp4</a>", card.GetDirectoryListingRegexForUrl(url));
        Assert.Equal("v.mp4", link.Groups["name"].Value);
        Assert.Throws<NotSupportedException>(() => card.GetDirectoryListingRegexForUrl(url + "x/"));
    }
}
