// The start of Daily Grateful: it does the scene's part, making the scripts' objects and joining their fields,
// then takes the app's buttons as typed commands, one a line.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds by hand the objects a Unity scene would hold, and sets their references before they
/// receive their start-up messages.
/// </summary>
public class Scene
{
    public readonly LoadData data;
    public readonly GameObject screen = new GameObject("OutcomeScreen");
    public readonly OutcomeManage outcome;
    public readonly OutComeScreen outComeScreen;
    public readonly SocialSharing sharing;

    public Scene(string url)
    {
        GameObject dataObject = new GameObject("LoadData");
        // The object stays inactive until url is set, because AddComponent on an active object
        // sends Awake, OnEnable and Start at once; a null url keeps the component's own default.
        dataObject.SetActive(false);
        data = dataObject.AddComponent<LoadData>();
        if (url != null) data.url = url;
        dataObject.SetActive(true);

        // The screen is inactive so that every field of both screen scripts is set before
        // SetActive(true) below sends their messages; data is started first, so it has already had
        // its own messages by then.
        screen.SetActive(false);
        outcome = screen.AddComponent<OutcomeManage>();
        outcome.DataObject = data;
        outcome.TextObjectDesc = new GameObject("Description").AddComponent<Text>();
        outcome.TextObjectDetails = new GameObject("Details").AddComponent<Text>();
        outcome.goParticles = new GameObject("Particles");
        outcome.goParticles.SetActive(false);
        outComeScreen = screen.AddComponent<OutComeScreen>();
        outComeScreen.animDescription = screen.AddComponent<Animator>();
        screen.SetActive(true);

        // This object is active from creation, so its start-up messages run inside AddComponent.
        sharing = new GameObject("SocialSharing").AddComponent<SocialSharing>();
    }

    /// <summary>
    /// Reads activeSelf, which is the particles object's own flag, and the animator's enabled
    /// field.
    /// </summary>
    public void Print()
    {
        Console.WriteLine(outcome.TextObjectDesc.text);
        Console.WriteLine(outcome.TextObjectDetails.text);
        Console.WriteLine("Particles: " + (outcome.goParticles.activeSelf ? "on" : "off") + ", animation: " + (outComeScreen.animDescription.enabled ? "on" : "off"));
    }

    public static void Main(string[] args)
    {
        Scene scene = new Scene(args.Length > 0 ? args[0] : null);
        scene.Print();
        string command;
        // Stops at the end of input, when ReadLine returns null.
        while ((command = Console.ReadLine()) != null)
        {
            // Only surrounding spaces are removed, and matching is exact and case-sensitive, so
            // "Share" prints the command list.
            switch (command.Trim())
            {
                case "share": scene.sharing.OpenSharingOnNativedevice(); break;
                case "developer": scene.sharing.GotoDeveloper(); break;
                case "games": scene.sharing.GotoMoreGames(); break;
                case "particles": scene.outcome.DisableParticles(); scene.Print(); break;
                case "hide": scene.screen.SetActive(false); scene.Print(); break;
                // Reactivating sends OnEnable again but not Start, because Start is sent only once
                // per component.
                case "show": scene.screen.SetActive(true); scene.Print(); break;
                case "quit": scene.sharing.CloseApp(); break;
                default: Console.WriteLine("Commands: share, developer, games, particles, hide, show, quit"); break;
            }
        }
    }
}
