/*
 * Runs the app through Scene on the stubbed engine and checks what it downloads, saves, shows and
 * prints. The constructor gives each test a fresh data folder and a captured console. Each test
 * then either serves JSON from a one-request local HTTP listener or points at a port where nothing
 * listens, so the download fails. Assertions read back the files under persistentDataPath, the
 * screen's text and flags, and the console output.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// One class for every test: they share persistentDataPath and the console.
public class AppTests
{
    /// <summary>
    /// Two lines, dated a day apart; the download test expects the saved copy to equal this text
    /// exactly.
    /// </summary>
    private const string TwoLines = "{\"version\":\"2\",\"startdate\":20161017,\"lines\":[" +
        "{\"title\":\"One\",\"description\":\"First line\",\"src\":\"a\",\"category\":\"life\",\"author\":\"Ann\",\"date\":20161017}," +
        "{\"title\":\"Two\",\"description\":\"Second line\",\"src\":\"b\",\"category\":\"work\",\"author\":\"Bob\",\"date\":20161018}]}";

    private readonly string today = DateTime.Now.ToString("yyyyMMdd");
    private readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with an empty folder and its
    /// own writer.
    /// </summary>
    public AppTests()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Console.SetOut(output);
    }

    private static string Saved(string name) { return File.ReadAllText(Path.Combine(Application.persistentDataPath, name)); }

    private static void Save(string name, string text) { File.WriteAllText(Path.Combine(Application.persistentDataPath, name), text); }

    private static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// The port was freed by FreePort and nothing listens on it, so the request fails.
    /// </summary>
    private static string Offline() { return "http://127.0.0.1:" + FreePort() + "/data.json"; }

    // Serves body to one request, as the data server would.
    private static string Serve(string body)
    {
        string prefix = "http://127.0.0.1:" + FreePort() + "/";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Task.Run(() =>
        {
            HttpListenerContext context = listener.GetContext();
            context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
            context.Response.Close();
            listener.Stop();
        });
        return prefix + "data.json";
    }

    [Fact]
    public void StartDownloadsSavesAndParsesTheLines()
    {
        // The download and parsing happen inside the constructor, because the stub's WWW blocks
        // and its coroutines run to their end.
        Scene scene = new Scene(Serve(TwoLines));

        Assert.Equal(new[] { "One", "Two" }, scene.data.GetData().ConvertAll(e => e.title));
        DataElement second = scene.data.GetData()[1];
        Assert.Equal(("Second line", "b", "work", "Bob", 20161018), (second.description, second.src, second.category, second.author, second.date));
        Assert.Equal(TwoLines, Saved("datadownload.json"));
    }

    [Fact]
    public void OfflineStartReadsTheSavedCopyThenTheBundledData()
    {
        Save("datadownload.json", TwoLines);
        Assert.Equal("First line", new Scene(Offline()).data.GetData()[0].description);

        File.Delete(Path.Combine(Application.persistentDataPath, "datadownload.json"));
        // With no saved copy, the bundled data is expected, and it holds five lines.
        Assert.Equal(5, new Scene(Offline()).data.GetData().Count);
    }

    [Fact]
    public void TodaysLineMovesOnOnceADay()
    {
        LoadData data = new Scene(Offline()).data;
        Assert.Same(data.GetData()[0], data.GetDataToday());
        Assert.Equal("{\"lineCount\":0,\"lastDayChecked\":" + today + "}", Saved("playerData.prog"));

        // A count of 1 from an earlier day is expected to move to 2 and pick the line at that
        // index.
        Save("playerData.prog", "{\"lineCount\":1,\"lastDayChecked\":20161017}");
        Assert.Same(data.GetData()[2], data.GetDataToday());
        Assert.Equal("{\"lineCount\":2,\"lastDayChecked\":" + today + "}", Saved("playerData.prog"));

        // An unreadable progress file is expected to start over at the first line.
        Save("playerData.prog", "not json");
        Assert.Same(data.GetData()[0], data.GetDataToday());

        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
        // With five bundled lines, a count of 5 moves past the end, so under en-GB culture the
        // test only asks that the line is still one of them.
        Save("playerData.prog", "{\"lineCount\":5,\"lastDayChecked\":20161017}");
        Assert.Contains(data.GetDataToday(), data.GetData());
    }

    [Fact]
    public void OutcomeScreenShowsTodaysLineAndItsEffects()
    {
        Scene scene = new Scene(Offline());
        Assert.Equal("I am grateful for the quiet of the early morning.", scene.outcome.TextObjectDesc.text);
        Assert.Equal("Nature: Anonymous", scene.outcome.TextObjectDetails.text);
        Assert.True(scene.outcome.goParticles.activeSelf);
        Assert.True(scene.outComeScreen.animDescription.enabled);

        scene.outcome.DisableParticles();
        Assert.False(scene.outcome.goParticles.activeSelf);
        // Hiding the screen is expected to switch the animator off.
        scene.screen.SetActive(false);
        Assert.False(scene.outComeScreen.animDescription.enabled);

        // An empty lines array is expected to show the apology text instead of a line.
        scene = new Scene(Serve("{\"startdate\":20161017,\"lines\":[]}"));
        Assert.Equal("Sorry an internet connection is required to retrieve new information.", scene.outcome.TextObjectDesc.text);
        Assert.Equal("The builder", scene.outcome.TextObjectDetails.text);
    }

    [Fact]
    public void ShareSendsAnAndroidIntent()
    {
        Save("PlayerPrefs.json", "{\"nameOne\":\"Ann\",\"nameTwo\":\"Bob\",\"OutcomeText\":\"friends\",\"OutcomeRange\":\"7\"}");
        new Scene(Offline()).sharing.OpenSharingOnNativedevice();

        Assert.Contains("EXTRA_SUBJECT: Best Friends Forever?\nEXTRA_TEXT: Ann and Bob outcome is: friends\n", output.ToString());
        // Sharing is expected to reset the stored range to 0.
        Assert.Contains("\"OutcomeRange\":\"0\"", Saved("PlayerPrefs.json"));
    }

    [Fact]
    public void LinksOpenTheDeveloperAndMoreGames()
    {
        SocialSharing sharing = new Scene(Offline()).sharing;
        sharing.GotoDeveloper();
        sharing.GotoMoreGames();

        // The stub's OpenURL prints each URL, so both appear in the order they were called.
        Assert.Equal("Open http://www.belvotix.com\nOpen https://play.google.com/store/apps/developer?id=BelvoTix\n", output.ToString());
    }
}
