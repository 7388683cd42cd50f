/*
 * Runs the multiplayer lobby of the intro scene: it previews tracks, creates or joins a room
 * through GPGMultiplayer, elects a host, collects ready and track-choice messages, and finally
 * loads the race scene on every device. The receive callback queues incoming messages in messages,
 * and Update drains that queue into HostMessage or ClientMessage depending on LiveScore.isHost.
 * After a room connects, SetHost sorts participant ids so that each device picks the same first id
 * as host. WaitingForReady and then ReadyToRace are polled once a second through InvokeRepeating
 * until all players are ready and have chosen a track. MenuState swaps the UI panels, and for
 * reset and invite it also clears the shared lobby state.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class IntroMultiplayer : MonoBehaviour
{
	public virtual void  Start (){
		StartCoroutine (Options.Load());
		// Shows lobby index 0 as the starting preview; SelectTrack destroys this object before it
		// instantiates another.
		currentTrack = (GameObject)Instantiate(levels[0],levelSpawn.position,levels[0].transform.rotation);
		var lightmapDatas = new LightmapData[1];
	    for(var i = 0; i < 1; i++){
	        lightmapDatas[i] = new LightmapData();
	        // Only slot 0 is filled, so the path is "LightMaps/Level0/LightmapFar-0".
	        lightmapDatas[i].lightmapFar = Resources.Load("LightMaps/Level0/LightmapFar" + "-" + i, typeof(Texture2D))as Texture2D;
	    }
	    LightmapSettings.lightmaps = lightmapDatas;
		// Must exist before Update or any room callback runs, because both dereference it without
		// a null check.
		messages = new Dictionary<string, List<byte[]>>();
	}
	
	public GameObject multiplayerMenu;
	[System.NonSerialized]
	public static bool _isGameInProgress = false;

	public virtual void  Update (){
		// Each sender's queue is handled in arrival order, but the order between senders follows
		// dictionary enumeration.
		if(messages.Count == 0)	return;
		foreach(KeyValuePair<string, List<byte[]>> messageRow in messages){
			if(messageRow.Value.Count == 0)	continue;
			foreach(byte[] message in messageRow.Value){
				if(LiveScore.isHost){
					HostMessage(messageRow.Key, message);
				}else{
					ClientMessage(messageRow.Key, message);
				}
			}
		}
		// Cleared after dispatch so each queued message is handled exactly once.
		messages.Clear();
	}
	
	public GameObject waitingMenu;
	public UILabel statusLabel;
	public UILabel selectedLabel;
	public GameObject notConnected;
	public GameObject connected;
	/// <summary>
	/// One ClientInfo per participant, with row 0 being the host itself; only the host fills it, in
	/// SetupHost.
	/// </summary>
	public List<ClientInfo> startMenu;
	public bool ready = false;
	/// <summary>
	/// Lobby index from 0 to 27, used with levels and with the track tables below.
	/// </summary>
	public int selectedTrack = 0;
	public GameObject[] levels;
	public Transform levelSpawn;
	public GameObject currentTrack;
	public Camera trackCam;
	/// <summary>
	/// Kept between 1 and 7 by ChangePlayers.
	/// </summary>
	public int minPlayers = 1;
	public UILabel minPlayerText;
	public GameObject minPlayerMenu;
	/// <summary>
	/// Per-sender queue of raw payloads, keyed by participant id.
	/// </summary>
	public Dictionary<string, List<byte[]>> messages;
	
	public virtual void  SwitchMultiplayer (){
		multiplayerMenu.SetActive(!multiplayerMenu.activeSelf);
	}
	
	public virtual void  Freestyle (){
		multiplayerMenu.SetActive(false);
		minPlayerMenu.SetActive(true);
	}
	
	public virtual void  Invite (){
		GPGMultiplayer.showPlayerSelector(1, 7);
		MenuState("WaitForPlayers");
	}
	
	public virtual void  Race (){
	}
	
	public virtual void  OnEnable (){
		// Each subscription is removed in OnDisable, so no handler runs on a disabled or destroyed
		// object.
		GPGMultiplayerManager.onRoomConnectedEvent += onRoomConnectedEvent;
		GPGMultiplayerManager.onRealTimeMessageReceivedEvent += onRealTimeMessageReceivedEvent;
		GPGMultiplayerManager.onDisconnectedFromRoomEvent += onDisconnectedOrLeftRoom;
		GPGMultiplayerManager.onInvitationReceivedEvent += onInvitationReceivedEvent;
	}

	public virtual void  OnDisable (){
		GPGMultiplayerManager.onRoomConnectedEvent -= onRoomConnectedEvent;
		GPGMultiplayerManager.onRealTimeMessageReceivedEvent -= onRealTimeMessageReceivedEvent;
		GPGMultiplayerManager.onDisconnectedFromRoomEvent -= onDisconnectedOrLeftRoom;
		GPGMultiplayerManager.onInvitationReceivedEvent -= onInvitationReceivedEvent;
	}
	
	private void  onRoomConnectedEvent ( GPGRoom room ,   GPGRoomUpdateStatus status  ){
		// Clears state left over from any earlier room before a new host is elected.
		_isGameInProgress = true;
		LiveScore.isHost = false;
		startMenu.Clear();
		messages.Clear();
		ready = false;
		statusLabel.text = "Assigning host";
		SetHost();
	}
	
	private void  onDisconnectedOrLeftRoom (){
		_isGameInProgress = false;
		LeaveRoom();
	}
	
	private void  onRealTimeMessageReceivedEvent ( string senderParticipantId ,   byte[] message  ){
		if(LiveScore.isHost){
			// The host queues messages from any sender; the entry's list is created on that
			// sender's first message.
			if(messages.ContainsKey(senderParticipantId)){
				messages[senderParticipantId].Add(message);
			}else{
				messages.Add(senderParticipantId, new List<byte[]>());
				messages[senderParticipantId].Add(message);
			}
		}else{
			// Clients drop anything that did not come from the elected host.
			if(senderParticipantId != LiveScore.host)	return;
			if(messages.ContainsKey(senderParticipantId)){
				messages[senderParticipantId].Add(message);
			}else{
				messages.Add(senderParticipantId, new List<byte[]>());
				messages[senderParticipantId].Add(message);
			}
		}
	}
	
	public virtual void  HostMessage ( string senderParticipantId ,   byte[] message  ){
		// Payloads are UTF-8 text with fields separated by ';'. For example, "ready;True" marks
		// the sender's row ready, and "trackNumber;True;5" stores choice 5. Unparsable values, or
		// track numbers outside 0..27, are ignored. A sender with no row in startMenu changes
		// nothing.
		var str =  System.Text.Encoding.UTF8.GetString(message);
		var data = str.Split(';');
		foreach(ClientInfo row in startMenu){
			if(row.playerId == senderParticipantId){
				var tag = data[0];
				if(tag == "ready"){
					bool isReady;
					if(data.Length > 1 && bool.TryParse(data[1], out isReady)){
						row.ready = isReady;
					}
				}else if(tag == "trackNumber"){
					bool isSelected;
					int trackNumber;
					if(data.Length > 2 && bool.TryParse(data[1], out isSelected) && int.TryParse(data[2], out trackNumber)
						&& trackNumber >= 0 && trackNumber < 28){
						row.trackSelected = isSelected;
						row.trackNumber = trackNumber;
					}
				}
			}
		}
	}
	
	public virtual void  ClientMessage ( string senderParticipantId ,   byte[] message  ){
		if(senderParticipantId != LiveScore.host)	return;
		var str = System.Text.Encoding.UTF8.GetString(message);
		var data = str.Split(';');
		var tag = data[0];
		if(tag == "allReady"){
			ready = true;
		}else if(tag == "gotoTrack"){
			// Each row is {currentLevel, selectedStadium, selectedTrack} for one lobby index; for
			// example, index 9 gives {18, 1, 0}.
			var trackList = new int[][]{new int[3], new int[]{2, 0, 1}, new int[]{4, 0, 2}, new int[]{6, 0, 3}, new int[]{8, 0, 4},
				new int[]{11, 0, 5}, new int[]{12, 0, 6}, new int[]{14, 0, 7}, new int[]{16, 0, 8}, new int[]{18, 1, 0},
				new int[]{20, 0, 9}, new int[]{22, 0, 10}, new int[]{23, 0, 11}, new int[]{24, 0, 12}, new int[]{29, 1, 1},
				new int[]{30, 1, 2}, new int[]{32, 1, 3}, new int[]{34, 1, 4}, new int[]{36, 1, 5}, new int[]{43, 1, 6},
				new int[]{44, 1, 7}, new int[]{45, 1, 8}, new int[]{46, 1, 9}, new int[]{47, 1, 10}, new int[]{48, 1, 11},
				new int[]{49, 1, 12}, new int[]{51, 1, 13}, new int[]{53, 1, 14}	};
			int trackNumber;
			// Drops malformed or out-of-range indices before they reach the table lookup.
			if(data.Length < 2 || !int.TryParse(data[1], out trackNumber) || trackNumber < 0 || trackNumber >= trackList.Length)	return;
			selectedTrack = trackNumber;
			Options.currentLevel = trackList[selectedTrack][0];
			Options.selectedStadium = trackList[selectedTrack][1];
			Options.selectedTrack = trackList[selectedTrack][2];
			string league = null;
    		var track = 0;
			// The league is chosen from the level: below 10 is Amateur with track level+1, 10 to
			// 24 is Semi-Pro with track level+1-10, and 25 or more is Pro with track level+1-25.
			// For example, level 18 gives "9 Semi-Pro".
			if(Options.currentLevel < 10){
				league = "Amateur";
				track = Options.currentLevel+1;
			}else if(Options.currentLevel < 25){
				league = "Semi-Pro";
				track = Options.currentLevel+1-10;
			}else{
				league = "Pro";
				track = Options.currentLevel+1-25;
			}
			statusLabel.text = "Loading : " + track + " " + league;
			// Options is configured before the scene load so the race scene starts with this
			// track.
			Options.MultiplayerFreestyle();
			Application.LoadLevel("FreestyleMultiplayer");
		}
	}
	
	public virtual void  SetupHost (){
		// Row 0 is the host and is marked ready at once, because the host never sends itself a
		// ready message.
		startMenu.Add(new ClientInfo());
		startMenu[0].ready = true;
		startMenu[0].playerId = LiveScore.host;
		// Starts at 1 because ids[0] is the host after sorting; this relies on SetHost having set
		// LiveScore.ids first.
		for(var i = 1; i < LiveScore.ids.Count; i++){
			startMenu.Add(new ClientInfo());
			startMenu[i].playerId = LiveScore.ids[i];
		}
	}
	
	public virtual void  SetHost (){
		var participants = GPGMultiplayer.getParticipants();
		var ids = new List<string>();
		for(var x = 0; x < participants.Count; x++){
			ids.Add(participants[x].participantId);
		}
		// The local id is added to the participant ids before the list is sorted.
		ids.Add(GPGMultiplayer.getCurrentPlayerParticipantId());
		LiveScore.myId = GPGMultiplayer.getCurrentPlayerParticipantId();
		// Given the same ids, every device sorts them the same way, so all choose the same ids[0]
		// as host.
		ids.Sort(SortIds);
		LiveScore.ids = ids;
		LiveScore.host = ids[0];
		if(LiveScore.host == GPGMultiplayer.getCurrentPlayerParticipantId()){
			LiveScore.isHost = true;
			SetupHost();
			statusLabel.text = "Host";
			InvokeRepeating("WaitingForReady", 0, 1);
		}else{
			LiveScore.isHost = false;
			statusLabel.text = "Client";
			InvokeRepeating("WaitingForReady", 0, 1);
		}
	}
	
	/// <summary>
	/// The host returns while any row is not ready; once all are ready, it broadcasts "allReady",
	/// moves to track selection and stops polling. A client resends "ready;True" each second until
	/// ClientMessage sets ready, then stops and moves to track selection. Because the message is
	/// repeated, it does not matter if one arrives before the host has built startMenu.
	/// </summary>
	public virtual void  WaitingForReady (){
		if(LiveScore.isHost){
			foreach(ClientInfo row in startMenu){
				if(!row.ready)	return;
			}
			MenuState("SelectTrack");
			var buffer = System.Text.Encoding.UTF8.GetBytes("allReady" + ";" + true);
			GPGMultiplayer.sendReliableRealtimeMessageToAll(buffer);
			ready = true;
			CancelInvoke("WaitingForReady");
		}else{
			if(!ready){
				var message = System.Text.Encoding.UTF8.GetBytes("ready" + ";" + true);
				GPGMultiplayer.sendReliableRealtimeMessage(LiveScore.host ,message);
			}else{
				CancelInvoke("WaitingForReady");
				MenuState("SelectTrack");
			}
		}
	}
	
	public virtual void  SelectTrack (){
		if(currentTrack != null)	Destroy(currentTrack.gameObject);
		// The track index comes from the clicked collider's name, which must parse as an integer.
		selectedTrack = int.Parse(UICamera.lastHit.collider.name);
		// Level number for each lobby index; it matches the first column of the tables in
		// ClientMessage and ReadyToRace.
		var trackList = new int[]{0, 2, 4, 6, 8, 11, 12, 14, 16, 18, 20, 22, 23, 24, 29, 30,
			32, 34, 36, 43, 44, 45, 46, 47, 48, 49, 51, 53};
		string league = null;
    	var track = 0;
		if(trackList[selectedTrack] < 10){
			league = "Amateur";
			track = trackList[selectedTrack]+1;
		}else if(trackList[selectedTrack] < 25){
			league = "Semi-Pro";
			track = trackList[selectedTrack]+1-10;
		}else{
			league = "Pro";
			track = trackList[selectedTrack]+1-25;
		}
		selectedLabel.text = "Selected Track : " + track + " " + league;
		currentTrack = (GameObject)Instantiate(levels[selectedTrack],levelSpawn.position,levels[selectedTrack].transform.rotation);
		var lightmapDatas = new LightmapData[1];
	    for(var i = 0; i < 1; i++){
	        lightmapDatas[i] = new LightmapData();
	        // For example, index 9 loads "LightMaps/Level18/LightmapFar-0".
	        lightmapDatas[i].lightmapFar = Resources.Load("LightMaps/Level" + trackList[selectedTrack] + "/LightmapFar" + "-" + i, typeof(Texture2D))as Texture2D;
	    }
	    LightmapSettings.lightmaps = lightmapDatas;
	}
	
	public virtual void  SetTrack (){
		statusLabel.text = ("Waiting for all track selections.");
		MenuState("WaitForStart");
		// The host records its own choice directly in row 0, while clients report theirs to the
		// host.
		if(LiveScore.isHost){
			startMenu[0].trackNumber = selectedTrack;
			startMenu[0].trackSelected = true;
		}else{
			var message = System.Text.Encoding.UTF8.GetBytes("trackNumber" + ";" + true + ";" + selectedTrack);
			GPGMultiplayer.sendReliableRealtimeMessage(LiveScore.host, message);
		}
		InvokeRepeating("ReadyToRace", 0, 1);
	}
	
	public virtual void  RandomTrack (){
		statusLabel.text = ("Waiting for track selections.");
		MenuState("WaitForStart");
		// The integer Random.Range excludes its upper bound, so the result lies between 0 and 27.
		selectedTrack = Random.Range(0,28);
		if(LiveScore.isHost){
			startMenu[0].trackNumber = selectedTrack;
			startMenu[0].trackSelected = true;
		}else{
			var message = System.Text.Encoding.UTF8.GetBytes("trackNumber" + ";" + true + ";" + selectedTrack);
			GPGMultiplayer.sendReliableRealtimeMessage(LiveScore.host, message);
		}
		InvokeRepeating("ReadyToRace", 0, 1);
	}

	/// <summary>
	/// The host waits until every row has trackSelected, then races on one randomly chosen row's
	/// pick, broadcasts "gotoTrack;index" and loads the scene. Clients resend their choice each
	/// second until "gotoTrack" arrives in ClientMessage.
	/// </summary>
	public virtual void  ReadyToRace (){
		if(LiveScore.isHost){
			foreach(ClientInfo row in startMenu){
				if(!row.trackSelected)	return;
			}
			CancelInvoke("ReadyToRace");
			// Picks uniformly among the participant rows; the upper bound is exclusive.
			selectedTrack = startMenu[Random.Range(0, startMenu.Count)].trackNumber;
			var trackList = new int[][]{new int[3], new int[]{2, 0, 1}, new int[]{4, 0, 2}, new int[]{6, 0, 3}, new int[]{8, 0, 4},
				new int[]{11, 0, 5}, new int[]{12, 0, 6}, new int[]{14, 0, 7}, new int[]{16, 0, 8}, new int[]{18, 1, 0},
				new int[]{20, 0, 9}, new int[]{22, 0, 10}, new int[]{23, 0, 11}, new int[]{24, 0, 12}, new int[]{29, 1, 1},
				new int[]{30, 1, 2}, new int[]{32, 1, 3}, new int[]{34, 1, 4}, new int[]{36, 1, 5}, new int[]{43, 1, 6},
				new int[]{44, 1, 7}, new int[]{45, 1, 8}, new int[]{46, 1, 9}, new int[]{47, 1, 10}, new int[]{48, 1, 11},
				new int[]{49, 1, 12}, new int[]{51, 1, 13}, new int[]{53, 1, 14}	};
			Options.currentLevel = trackList[selectedTrack][0];
			Options.selectedStadium = trackList[selectedTrack][1];
			Options.selectedTrack = trackList[selectedTrack][2];
			string league = null;
    		var track = 0;
			if(Options.currentLevel < 10){
				league = "Amateur";
				track = Options.currentLevel+1;
			}else if(Options.currentLevel < 25){
				league = "Semi-Pro";
				track = Options.currentLevel+1-10;
			}else{
				league = "Pro";
				track = Options.currentLevel+1-25;
			}
			statusLabel.text = "Loading : " + track + " " + league;
			var buffer = System.Text.Encoding.UTF8.GetBytes("gotoTrack" + ";" + selectedTrack);
			GPGMultiplayer.sendReliableRealtimeMessageToAll(buffer);
			Options.MultiplayerFreestyle();
			Application.LoadLevel("FreestyleMultiplayer");
		}else{
			var message = System.Text.Encoding.UTF8.GetBytes("trackNumber" + ";" + true + ";" + selectedTrack);
			GPGMultiplayer.sendReliableRealtimeMessage(LiveScore.host, message);
		}
	}
	
	/// <summary>
	/// Ordinary string comparison, used to give the host election a deterministic order.
	/// </summary>
	public virtual int  SortIds ( string a ,  string b  ){
		return a.CompareTo(b);
	}
	
	public virtual void  LeaveRoom (){
		GPGMultiplayer.leaveRoom();
		// Resets the lobby UI and state once the room has been left.
		MenuState("ResetMenu");
	}
	
	public virtual void  onInvitationReceivedEvent ( string invitationId  ){
		MenuState("Invite");
	}
	
	public virtual void  SeeInvites (){
		MenuState("Invite");
	}
	
	public virtual void  MenuState ( string state  ){
		if(state == "WaitForPlayers"){
			multiplayerMenu.SetActive(false);
			waitingMenu.SetActive(true);
			connected.SetActive(false);
			trackCam.enabled = false;
			notConnected.SetActive(true);
			statusLabel.text = ("Waiting for players...");
			return;
		}
		if(state == "SelectTrack"){
			statusLabel.text = ("Select a Track");
			notConnected.SetActive(false);
			trackCam.enabled = true;
			connected.SetActive(true);
			return;
		}
		if(state == "WaitForStart"){
			connected.SetActive(false);
			trackCam.enabled = false;
			notConnected.SetActive(true);
			return;
		}
		if(state == "ResetMenu"){
			// With no argument, this cancels every pending invoke, including WaitingForReady and
			// ReadyToRace.
			CancelInvoke();
			waitingMenu.SetActive(false);
			trackCam.enabled = false;
			LiveScore.isHost = false;
			_isGameInProgress = false;
			notConnected.SetActive(true);
			connected.SetActive(false);
			startMenu.Clear();
			ready = false;
			messages.Clear();
			return;
		}
		if(state == "Invite"){
			// Stops any lobby polling before the invitation inbox opens.
			CancelInvoke();
			GPGMultiplayer.showInvitationInbox();
			multiplayerMenu.SetActive(false);
			startMenu.Clear();
			_isGameInProgress = false;
			connected.SetActive(false);
			trackCam.enabled = false;
			notConnected.SetActive(true);
			waitingMenu.SetActive(true);
			ready = false;
			statusLabel.text = ("Waiting for players...");
			return;
		}
	}
	
	public virtual void  ChangePlayers (){
		// The clicked button's name selects the direction; the count is clamped to 1..7.
		var direct = UICamera.lastHit.collider.name;
		if(direct == "Left"){
			if(minPlayers > 1)	minPlayers -= 1;
		}else if(direct == "Right"){
			if(minPlayers < 7)	minPlayers += 1;
		}
		minPlayerText.text = ("" + minPlayers);
	}
	
	public virtual void  SetMinPlayers (){
		minPlayerMenu.SetActive(false);
		MenuState("WaitForPlayers");
		// Requests a room for at least minPlayers and up to 7, after the waiting panel is shown.
		GPGMultiplayer.createRoomProgrammatically(minPlayers, 7, 0, 0);
	}
	
	public virtual void  Main (){}
}
