/*
 * Runs the multiplayer room flow with scripted room commands and messages from the other players,
 * once as host and once as client. It checks the status labels, the messages sent to everyone or
 * to one player, the live and final score boards, and the placings.
 */
using Xunit;

public class MultiplayerTests
{
    /// <summary>
    /// Sets this player's id, switches the lobby to multiplayer freestyle with a minimum player
    /// count, has the other two join, and then marks the room connected.
    /// </summary>
    static string Room(string me, string a, string b) =>
        $"frames 200; room me {me}; send Lobby SwitchMultiplayer; send Lobby Freestyle; send Lobby SetMinPlayers; room join {a}; room join {b}; room connected; frames 5; ";

    [Fact]
    public void AsHostTheRoomGoesFromLobbyToTheFinishBoard()
    {
        // The players send tracks 5, 3 and 99, then p3 changes to 7; the host's scores are set by
        // crushes, with one more crush after the last live board.
        var output = new HostRun().Run(Room("p1", "p2", "p3") + "show; message p2 ready;True; message p3 ready;True; frames 60; "
            + "click 5 Lobby SelectTrack; send Lobby SetTrack; message p2 trackNumber;True;3; message p3 trackNumber;True;99; frames 60; show; "
            + "message p3 trackNumber;True;7; frames 60; "
            + "message p2 ready;True; message p3 ready;True; frames 60; message p2 hostName;Ann; message p2 score;35; message p3 score;15; frames 250; "
            + "collide \"Crush Car\" \"Truck 1\" 3; frames 10; collide Car(Clone) \"Truck 1\" 3; "
            + "frames 5859; collide Car(Clone) \"Truck 1\" 3; frames 200; message p2 score;45; "
            + "message p2 finished;True; frames 5; show; room leave p3; frames 5; show; click \"Next Button\" \"Live Score\" Next; frames 60; show; send \"Live Score\" Intro; frames 3; show");
        var screens = output.Split("scene: ");
        Assert.Contains("statusLabel: Host", screens[1]);
        Assert.DoesNotContain("gotoTrack", screens[1]);
        Assert.Contains("sent to all: gotoTrack;", output);
        // The host's own row takes its truck's score, live and at the finish (a car crushed after the last live board).
        Assert.Contains("sent to all: scores;p2;35.0;p2;Ann;20.0;p1;p3;15.0;p3", output);
        // The final board has p2 up to 45, and the host's row rises from 20 to 30 because of the
        // late crush: 20 + 10 = 30.
        Assert.Contains("sent to all: scores;p2;45.0;p2;Ann;30.0;p1;p3;15.0;p3", output);
        Assert.DoesNotContain("Next Button", screens[3]);
        Assert.Contains("panel: UI Root (2D)/Next Button", screens[4]);
        Assert.Contains("Live Score/PlayerScore0: 45.0", screens[4]);
        // Once p3 has left, the host is placed against all three players and finishes second.
        Assert.Contains("Points Adder/Place: Finished 2 of 3", screens[5]);
        Assert.StartsWith("IntroScene", screens[6]);
    }

    [Fact]
    public void AnInvitationDuringRoomSetupStopsTheHostsReadyChecks()
    {
        // An invite during setup opens the inbox, so the host sends no allReady and its status
        // stays on waiting.
        var output = new HostRun().Run(Room("p1", "p2", "p3") + "room invite p9; frames 60; show");
        Assert.Contains("Invitation inbox", output);
        Assert.DoesNotContain("allReady", output);
        Assert.Contains("statusLabel: Waiting for players...", output);
    }

    [Fact]
    public void AsClientItFollowsTheHostAndIgnoresOtherSendersAndMalformedMessages()
    {
        // As client, p3 follows only p1: allReady from p2 is ignored, gotoTrack;abc cannot be
        // parsed and is dropped, and gotoTrack;9 is acted on; scores arrive as name, score and id
        // triples.
        var output = new HostRun().Run(Room("p3", "p1", "p2") + "show; message p2 allReady;True; frames 60; show; message p1 allReady;True; frames 60; "
            + "click 4 Lobby SelectTrack; send Lobby SetTrack; frames 5; message p1 gotoTrack;abc; frames 5; show; message p1 gotoTrack;9; frames 5; "
            + "message p1 ready;True; frames 300; message p1 scores;Ann;80.0;p1;Bob;20.0;p3;Cy;10.0;p2; message p1 hostQuit; frames 5; show; message p1 finished;True; frames 5; show; "
            + "click \"Next Button\" \"Live Score\" Next; frames 60; show");
        var screens = output.Split("scene: ");
        Assert.Contains("statusLabel: Client", screens[1]);
        Assert.DoesNotContain("Select a Track", screens[2]);
        Assert.Contains("sent to p1: trackNumber;True;4", output);
        Assert.StartsWith("IntroScene", screens[3]);
        Assert.Contains("Live Score/Player1: Bob", screens[4]);
        // hostQuit shows the quit message, but the Next Button waits until a finished message
        // arrives.
        Assert.Contains("Host Quit! Game ended", screens[4]);
        Assert.DoesNotContain("Next Button", screens[4]);
        Assert.Contains("panel: UI Root (2D)/Next Button", screens[5]);
        Assert.Contains("Points Adder/Place: Finished 2 of 3", screens[6]);
    }
}
