// Stand-ins for the game's plug-ins and services. None of them reaches a device or a server:
// Everyplay (screen recording), Play Games (sign-in, real-time multiplayer rooms), Google billing
// (always answers unpaid; only a test's own call may make a purchase pay), AdMob (ads), the Moga
// controller and tilt (device input the host sets), S_Deformable (mesh deformation) and
// SmoothFollow (camera follow).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Everyplay recording: a flag per state; thumbnails are files named after the take.</summary>
public class Everyplay : MonoBehaviour
{
    public delegate void ReadyForRecordingDelegate(bool enabled);
    public delegate void ThumbnailReadyAtFilePathDelegate(string filePath);
    public delegate void ThumbnailLoadReadyDelegate(Texture2D texture);
    public delegate void ThumbnailLoadFailedDelegate(string error);

    public static bool supported = true;
    static bool recording, paused;
    static int thumbnails;
    static event ReadyForRecordingDelegate ready;
    public static event ReadyForRecordingDelegate ReadyForRecording
    {
        // Adding a handler calls it at once with supported, where the Everyplay SDK raises
        // ReadyForRecording only once it reports that it is ready.
        add { ready += value; value(supported); }
        remove { ready -= value; }
    }
    public static event ThumbnailReadyAtFilePathDelegate ThumbnailReadyAtFilePath;

    public static bool IsSupported() => supported;
    public static bool IsRecording() => recording;
    public static bool IsPaused() => paused;
    /// <summary>
    /// Nothing is captured. recording and paused are just flags for IsRecording and IsPaused to
    /// report, and recording is true only while supported is true.
    /// </summary>
    public static void StartRecording() { recording = supported; paused = false; Debug.Log("Everyplay recording"); }
    public static void PauseRecording() { paused = recording; Debug.Log("Everyplay paused"); }
    public static void ResumeRecording() { paused = false; Debug.Log("Everyplay resumed"); }
    public static void TakeThumbnail()
    {
        if (!recording) return;
        var path = System.IO.Path.Combine(Application.persistentDataPath, "thumbnail" + ++thumbnails + ".png");
        System.IO.Directory.CreateDirectory(Application.persistentDataPath);
        // The thumbnail file is written with no bytes, where Everyplay saves a captured frame.
        System.IO.File.WriteAllBytes(path, new byte[0]);
        ThumbnailReadyAtFilePath?.Invoke(path);
    }
    public static void SetLowMemoryDevice(bool state) { }
    public static void LoadThumbnailFromFilePath(string filePath, ThumbnailLoadReadyDelegate successCallback, ThumbnailLoadFailedDelegate failureCallback)
    {
        // Success hands back an empty Texture2D named after the path, and the file's bytes are
        // never read into it.
        if (System.IO.File.Exists(filePath)) { Debug.Log("Everyplay thumbnail loaded: " + filePath); successCallback(new Texture2D { name = filePath }); }
        else failureCallback("no thumbnail at " + filePath);
    }
}

public enum GPGToastPlacement { Top, Bottom }

/// <summary>Play Games sign-in: authenticate() signs in as the local player at once.</summary>
public class PlayGameServices
{
    static bool signedIn;
    public static string playerId = "player1";
    public static void setAchievementToastSettings(GPGToastPlacement placement, int offset) { }
    public static void setWelcomeBackToastSettings(GPGToastPlacement placement, int offset) { }
    public static void attemptSilentAuthentication() { }
    /// <summary>
    /// Sign-in shows no prompt and does not wait. authenticationSucceededEvent fires with playerId
    /// before authenticate returns.
    /// </summary>
    public static void authenticate() { signedIn = true; GPGManager.SignedIn(playerId); }
    public static void signOut() { signedIn = false; GPGManager.SignedOut(); }
    public static bool isSignedIn() => signedIn;
    public static void showShareDialog(string prefillText, string urlToShare) => Debug.Log("Share: " + prefillText);
}

public class GPGManager : MonoBehaviour
{
    public static event Action<string> authenticationSucceededEvent;
    public static event Action userSignedOutEvent;
    internal static void SignedIn(string id) => authenticationSucceededEvent?.Invoke(id);
    internal static void SignedOut() => userSignedOutEvent?.Invoke();
}

public class GPGRoom { }

public enum GPGRoomUpdateStatus { Connected, Failed }

public class GPGMultiplayerParticipant
{
    public string participantId;
    public string displayName;
}

/// <summary>A real-time room kept here: its participants, the local id, and what was sent.</summary>
public class GPGMultiplayer
{
    public static string localId = "p1";
    public static readonly List<GPGMultiplayerParticipant> participants = new List<GPGMultiplayerParticipant>();
    public static bool inRoom;

    public static string getCurrentPlayerParticipantId() => localId;
    public static List<GPGMultiplayerParticipant> getParticipants() => participants.ToList();
    /// <summary>
    /// Messages are only logged, decoded as ASCII, and no participant receives them. Incoming ones
    /// arrive only when the host calls GPGMultiplayerManager.MessageReceived.
    /// </summary>
    public static void sendReliableRealtimeMessage(string participantId, byte[] message) => Record(participantId, message);
    public static void sendReliableRealtimeMessageToAll(byte[] message) => Record("all", message);
    public static void sendUnreliableRealtimeMessageToAll(byte[] message) => Record("all", message);
    static void Record(string to, byte[] message)
    {
        Debug.Log("sent to " + to + ": " + System.Text.Encoding.ASCII.GetString(message));
    }
    public static void leaveRoom()
    {
        participants.Clear();
        if (inRoom) { inRoom = false; GPGMultiplayerManager.LeftRoom(); }
    }
    /// <summary>
    /// No selector is shown. A room is made at once with an empty participant list, and
    /// onRoomConnectedEvent fires only when the host calls GPGMultiplayerManager.RoomConnected.
    /// </summary>
    public static void showPlayerSelector(int minPlayers, int maxPlayers) => createRoomProgrammatically(minPlayers, maxPlayers, 0, 0);
    public static void showInvitationInbox() => Debug.Log("Invitation inbox");
    public static void createRoomProgrammatically(int minAutoMatchPlayers, int maxAutoMatchPlayers, long exclusiveBitmask, int variant)
    {
        inRoom = true;
        participants.Clear();
    }
    /// <summary>A participant joins the room (what the service does when a match is found).</summary>
    public static void Join(string id) => participants.Add(new GPGMultiplayerParticipant { participantId = id, displayName = id });
}

public class GPGMultiplayerManager : MonoBehaviour
{
    public static event Action<GPGRoom, GPGRoomUpdateStatus> onRoomConnectedEvent;
    public static event Action<string, byte[]> onRealTimeMessageReceivedEvent;
    public static event Action onDisconnectedFromRoomEvent;
    public static event Action onLeftRoomEvent;
    public static event Action<string> onPeerLeftEvent;
    public static event Action<string> onPeerDisconnectedEvent;
    public static event Action<string> onInvitationReceivedEvent;

    public static void RoomConnected() => onRoomConnectedEvent?.Invoke(new GPGRoom(), GPGRoomUpdateStatus.Connected);
    public static void MessageReceived(string from, string message) => onRealTimeMessageReceivedEvent?.Invoke(from, System.Text.Encoding.ASCII.GetBytes(message));
    public static void Disconnected() => onDisconnectedFromRoomEvent?.Invoke();
    internal static void LeftRoom() => onLeftRoomEvent?.Invoke();
    public static void PeerLeft(string id) { GPGMultiplayer.participants.RemoveAll(p => p.participantId == id); onPeerLeftEvent?.Invoke(id); }
    public static void PeerDisconnected(string id) { GPGMultiplayer.participants.RemoveAll(p => p.participantId == id); onPeerDisconnectedEvent?.Invoke(id); }
    public static void InvitationReceived(string id) => onInvitationReceivedEvent?.Invoke(id);
}

public class GooglePurchase
{
    public string productId;
}

public class GoogleSkuInfo
{
    public string productId;
}

/// <summary>Google billing: supported, owns nothing, and every purchase comes back unpaid unless a test's own call pays.</summary>
public class GoogleIAB
{
    static readonly HashSet<string> owned = new HashSet<string>();
    static bool paying;

    /// <summary>For a test's own call only: the next purchases are paid.</summary>
    public static void PayForTest(bool pay) => paying = pay;

    /// <summary>
    /// init always answers that billing is supported and never raises billingNotSupportedEvent.
    /// Like every answer here, it waits in the queue until a PlayerLoop.Step ends.
    /// </summary>
    public static void init(string publicKey) => GoogleIABManager.Raise(() => GoogleIABManager.BillingSupported());
    public static void queryInventory(string[] skus)
    {
        // The inventory holds only SKUs bought in this process while PayForTest was on and not yet
        // consumed. owned lives in memory only, so nothing survives a restart.
        var purchases = skus.Where(owned.Contains).Select(s => new GooglePurchase { productId = s }).ToList();
        GoogleIABManager.Raise(() => GoogleIABManager.InventorySucceeded(purchases, skus.Select(s => new GoogleSkuInfo { productId = s }).ToList()));
    }
    public static void purchaseProduct(string sku)
    {
        Debug.Log("Billing: " + sku + (paying ? " paid" : " not paid"));
        if (!paying) { GoogleIABManager.Raise(() => GoogleIABManager.PurchaseFailed("unpaid")); return; }
        owned.Add(sku);
        GoogleIABManager.Raise(() => GoogleIABManager.PurchaseSucceeded(new GooglePurchase { productId = sku }));
    }
    public static void consumeProduct(string sku)
    {
        if (owned.Remove(sku)) GoogleIABManager.Raise(() => GoogleIABManager.ConsumeSucceeded(new GooglePurchase { productId = sku }));
        else GoogleIABManager.Raise(() => GoogleIABManager.ConsumeFailed("not owned"));
    }
}

public class GoogleIABManager : MonoBehaviour
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    /// <summary>The store answers after the call returns, as the service does.</summary>
    internal static void Raise(Action answer) => queued.Enqueue(answer);
    static readonly Queue<Action> queued = new Queue<Action>();
    static GoogleIABManager() => PlayerLoop.FrameEnded += () => { while (queued.Count > 0) queued.Dequeue()(); };

    internal static void BillingSupported() => billingSupportedEvent?.Invoke();
    internal static void InventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) => queryInventorySucceededEvent?.Invoke(p, s);
    internal static void PurchaseSucceeded(GooglePurchase p) => purchaseSucceededEvent?.Invoke(p);
    internal static void PurchaseFailed(string e) => purchaseFailedEvent?.Invoke(e);
    internal static void ConsumeSucceeded(GooglePurchase p) => consumePurchaseSucceededEvent?.Invoke(p);
    internal static void ConsumeFailed(string e) => consumePurchaseFailedEvent?.Invoke(e);
}

public enum AdMobBanner { Phone_320x50 }
public enum AdMobLocation { TopLeft }

/// <summary>AdMob: an interstitial that is ready once requested; no ad is shown.</summary>
public class AdMob
{
    static bool interstitialReady;
    public static void createBanner(string androidAdUnitId, string iosAdUnitId, AdMobBanner type, AdMobLocation placement) { }
    public static void destroyBanner() { }
    /// <summary>
    /// The interstitial counts as ready as soon as it is requested, and nothing is loaded.
    /// </summary>
    public static void requestInterstital(string androidAdUnitId, string iosAdUnitId) => interstitialReady = true;
    public static bool isInterstitalReady() => interstitialReady;
    public static void displayInterstital() { interstitialReady = false; Debug.Log("AdMob interstitial"); }
}

public class AdMobAndroid
{
    public static void destroyBanner() => AdMob.destroyBanner();
}

/// <summary>The Moga controller and the device's tilt: axes, keys and acceleration the host sets.</summary>
public class Moga_Input : MonoBehaviour
{
    public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
    public static Vector3 acceleration { get; set; }
    /// <summary>
    /// A key the host puts in keysDown reads as pressed for one frame only, because the set is
    /// emptied as each PlayerLoop.Step ends.
    /// </summary>
    static Moga_Input() => PlayerLoop.FrameEnded += keysDown.Clear;
    public static void RegisterMogaController() { }
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
}

/// <summary>Mesh deformation on impact: holds the mesh only.</summary>
public class S_Deformable : MonoBehaviour
{
    public MeshFilter meshFilter = new MeshFilter();
}

/// <summary>The follow camera: Set() records that it was pointed at its target.</summary>
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public void Set() { }
}
