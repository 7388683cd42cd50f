/*
 * Runs a live race scoreboard over GPGMultiplayer real-time messages, either as host or as client
 * depending on the static isHost flag. The network callback only queues raw messages per sender,
 * and the next Update passes each one to HostMessage or ClientMessage, which split the
 * semicolon-separated text. A repeating Waiting call runs the ready handshake, after which the
 * client sends the host's readable name. That hostName message starts the host's once-a-second
 * ShowScore broadcast. WaitingForFinish collects finished flags and sends the final board, and
 * Next or Intro then leave the screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


[Serializable()]
public class LiveScore: MonoBehaviour
{

	/// <summary>
	/// Row labels indexed by board position: on the host row i shows playerInfo[i], on a client it
	/// shows the i-th triple of a scores message, so both arrays must be at least as long as the
	/// player count.
	/// </summary>
	public UILabel[] playerNames;
	public UILabel[] scoreLabels;
	[NonSerialized()]
	public static List<string> ids;
	[NonSerialized()]
	public static string myId;
	public UITextList textList;
	public string _lastReceivedMessage;
	public List<PlayerData> playerInfo;
	public GameObject playerTruck;
	[NonSerialized()]
	public static bool ready;
	[NonSerialized()]
	public static bool finished;
	/// <summary>
	/// Participant id of the host; clients send only to it and drop messages from any other sender.
	/// </summary>
	[NonSerialized()]
	public static string host;
	[NonSerialized()]
	public static bool isHost;
	public RaceControl raceControl;
	public RaceTimer raceTimer;
	public GameObject loading;
	public GameObject nextButton;
	/// <summary>
	/// Per-sender queue filled by the network callback and emptied each Update; Start creates it
	/// before the first Update reads its Count.
	/// </summary>
	public Dictionary<string,List<byte[]>> messages;
	
	public void Start ()
	{
		// Static flags keep their values across scene loads, so they are reset before the
		// handshake starts.
		ready = false;
		finished = false;
		if ( isHost ) {
			SetupHost();
		}
		else {
			SetupClient();
		}
		// Waiting first runs after one second, then every second until it cancels itself.
		InvokeRepeating( "Waiting", 1, 1 );
		messages = new Dictionary<string,List<byte[]>>();
	}
	
	public void Update ()
	{
		if ( messages.Count == 0 ) {	
			return;
		}
		// Each queued message is dispatched in arrival order per sender; the dictionary is cleared
		// only after the loop, because changing it during enumeration would throw.
		foreach ( KeyValuePair<string,List<byte[]>> message in messages ) {
			if ( message.Value.Count == 0 ) {
				continue;
			}
			foreach ( byte[] msg in message.Value ) {
				if ( isHost ) {
					HostMessage( message.Key, msg );
				}
				else {
					ClientMessage( message.Key, msg );
				}
			}
		}
		messages.Clear();
	}
	
	public void SetupHost ()
	{
		// Row 0 is the host itself and starts ready because the host sends itself no ready
		// message; its name "Host" stays until a client reports the readable name.
		playerInfo.Add( new PlayerData() );
		playerInfo[0].playerId = GPGMultiplayer.getCurrentPlayerParticipantId();
		playerInfo[0].playerName = "Host";
		playerInfo[0].ready = true;
		scoreLabels[0].enabled = true;
		playerNames[0].enabled = true;

		List<GPGMultiplayerParticipant> participants = GPGMultiplayer.getParticipants();
		// Participant i goes into row i+1, after the host's row.
		for ( int i=0 ; i<participants.Count ; i++ ) {
			playerInfo.Add( new PlayerData() );
			playerInfo[i+1].playerId = participants[i].participantId;
			playerInfo[i+1].playerName = participants[i].displayName;
			scoreLabels[i+1].enabled = true;
			playerNames[i+1].enabled = true;
		}
	}
	
	public void SetupClient ()
	{
		// Only the count of ids matters here; the texts arrive later in scores messages.
		for ( int i=0; i<ids.Count; i++ ) {
			playerNames[i].enabled = true;
			scoreLabels[i].enabled = true;
		}
	}
	
	/// <summary>
	/// Orders ids with string.CompareTo, which uses culture-sensitive comparison.
	/// </summary>
	public int SortIds ( string a, string b )
	{
		return a.CompareTo(b);
	}
	
	public void OnEnable ()
	{
		// Each subscription is paired with a removal in OnDisable, so a disabled scoreboard gets
		// no callbacks.
		GPGMultiplayerManager.onRoomConnectedEvent += onRoomConnectedEvent;
		GPGMultiplayerManager.onRealTimeMessageReceivedEvent += onRealTimeMessageReceivedEvent;
		
		GPGMultiplayerManager.onDisconnectedFromRoomEvent += onDisconnectedOrLeftRoom;
		GPGMultiplayerManager.onLeftRoomEvent += onDisconnectedOrLeftRoom;
		
		GPGMultiplayerManager.onPeerLeftEvent += onPeerDisconnectedEvent;
		GPGMultiplayerManager.onPeerDisconnectedEvent += onPeerDisconnectedEvent;

	}
	
	public void OnDisable()
	{
		GPGMultiplayerManager.onRoomConnectedEvent -= onRoomConnectedEvent;
		GPGMultiplayerManager.onRealTimeMessageReceivedEvent -= onRealTimeMessageReceivedEvent;
		
		GPGMultiplayerManager.onDisconnectedFromRoomEvent -= onDisconnectedOrLeftRoom;
		GPGMultiplayerManager.onLeftRoomEvent -= onDisconnectedOrLeftRoom;
		
		GPGMultiplayerManager.onPeerLeftEvent -= onPeerDisconnectedEvent;
		GPGMultiplayerManager.onPeerDisconnectedEvent -= onPeerDisconnectedEvent;

	}
	
	public void Waiting ()
	{
		// The host broadcasts ready only when every row, its own included, is ready; a single row
		// that is not ready makes it try again a second later.
		if ( isHost ) { // host
			// wait until all are ready
			foreach ( PlayerData p in playerInfo ) {
				if ( !p.ready ) {
					return;
				}
			}
			byte[] b = System.Text.Encoding.UTF8.GetBytes( "ready;"+true );
			GPGMultiplayer.sendReliableRealtimeMessageToAll( b );
			ready = true;
			CancelInvoke( "Waiting" );
		}
		else { // client
			// Until the host's ready reply sets the static flag, the client resends ready every
			// second, which is harmless because the host only sets a bool.
			if ( !ready ) {
				byte[] b = System.Text.Encoding.UTF8.GetBytes( "ready;"+true );
				GPGMultiplayer.sendReliableRealtimeMessage( host, b );
			}
			else {
				CancelInvoke( "Waiting" );
				List<GPGMultiplayerParticipant> participants = GPGMultiplayer.getParticipants();
				// readable name.
				string name = null;
				// If the host id is not in the list, name stays null and the text is "hostName;",
				// which the host reads as an empty name.
				for ( int i=0 ; i<participants.Count ; i++ ) {
					if ( participants[i].participantId == host ) {
						name = participants[i].displayName;
						break;
					}
				}
				byte[] b = System.Text.Encoding.UTF8.GetBytes("hostName;"+name );
				GPGMultiplayer.sendReliableRealtimeMessage( host, b );
			}
		}	

	}
	
	public IEnumerator WaitingForFinish ()
	{		
		// ShowScore is cancelled first so the live broadcast cannot overwrite the final board.
		if ( isHost ) {
			CancelInvoke( "ShowScore" );
			while ( !finished ) {
				foreach ( PlayerData p in playerInfo ) {
					// Rows are checked in order; a row already finished passes without yielding,
					// and a row that is not finished holds the coroutine frame by frame.
					while ( !p.finished ) {
						yield return null;
					}
				}
				playerInfo.Sort( ScoreSort );
				FinishBoard();
				
				string s=null;
				for ( int i=0 ; i<playerInfo.Count; i++ ) {
					// Each player adds a name;score;id triple, so two players give
					// "scores;A;12.5;id1;B;7.0;id2", with "f1" rounding to one decimal.
					s += ";" + playerInfo[i].playerName + ";" + playerInfo[i].score.ToString("f1")  + ";" + playerInfo[i].playerId;
				}
				byte[] b = System.Text.Encoding.UTF8.GetBytes( "scores" + s );
				GPGMultiplayer.sendUnreliableRealtimeMessageToAll( b );
				
				// Setting finished ends the outer loop after its first pass.
				finished = true;
			}
			byte[] c = System.Text.Encoding.UTF8.GetBytes( "finished;" + true );
			GPGMultiplayer.sendReliableRealtimeMessageToAll( c );
			nextButton.SetActive( true );
		}
		else {
			// The client reports finished, then waits for the host's finished message, which
			// ClientMessage turns into the static flag.
			byte[] b = System.Text.Encoding.UTF8.GetBytes( "finished;" + true );
			GPGMultiplayer.sendReliableRealtimeMessage( host, b );
			while ( !finished ) // scores received
			{
				yield return null;
				continue;
			}
			nextButton.SetActive( true );
		}
		yield break;
	}
	
	void onRoomConnectedEvent( GPGRoom room, GPGRoomUpdateStatus status )
	{
		// if you care, you can check the room update status
	}
	
	void onDisconnectedOrLeftRoom()
	{
		// Clearing isHost means a later Start sets up as a client unless the flag is set again.
		IntroMultiplayer._isGameInProgress = false;
		ready = false;
		isHost = false;
		finished = false;
		textList.Add("Disconnected from room");
	}
	
	void onRealTimeMessageReceivedEvent( string senderParticipantId, byte[] message)
	{
		// Messages are only queued here and handled in Update; the host accepts any sender, while
		// a client accepts only the host.
		if ( isHost ) {
			if ( messages.ContainsKey(senderParticipantId) ) {
				messages[senderParticipantId].Add( message );
			}
			else {
				// A sender seen for the first time gets a new list before its message is added.
				messages.Add( senderParticipantId, new List<byte[]>() );
				messages[senderParticipantId].Add( message );
			}

		}
		else {
			if ( senderParticipantId != host ) {
				return;
			}
			if ( messages.ContainsKey(senderParticipantId) ) {
				messages[senderParticipantId].Add( message );
			}
			else {
				messages.Add( senderParticipantId, new List<byte[]>() );
				messages[senderParticipantId].Add( message );
			}
		}
	}
	
	void onPeerDisconnectedEvent( string disconnectId )
	{
		if ( isHost ) {
			foreach ( PlayerData p in playerInfo ) {
				// Marking the leaver finished lets WaitingForFinish stop waiting on a row that
				// will never report; the host then returns without adding a line to the text list.
				if ( p.playerId == disconnectId) {
					p.finished = true;
					return;
				}
			}
		}
		// The bracketed codes are NGUI color tags around the text.
		textList.Add( "[FFFFFF]"+disconnectId+" Left the game[000000]" );
	}
	
	public void HostMessage( string senderParticipantId, byte[] message )
	{
		string decodedMessage = System.Text.Encoding.UTF8.GetString(message);
        string[] result = decodedMessage.Split(new char[]{';'});
		// Each message needs a type and a value, so a bare "ready" is ignored.
		if ( result.Length < 2 ) {
			return;
		}

		// Only a sender with a row is applied, and each message updates that sender's row.
		foreach ( PlayerData p in playerInfo ) {
			if ( p.playerId == senderParticipantId ) {
				string type = result[0];
				if ( type == "ready" ) {
					bool readyValue;
					if ( bool.TryParse(result[1], out readyValue) ) {
						p.ready = readyValue;
					}
				}
				else if ( type == "score" ) {
					float scoreValue;
					if ( float.TryParse(result[1], out scoreValue) ) {
						p.score = scoreValue;
					}
				}
				else if ( type == "hostName" ) {
					// The host's row is renamed only while its name is still "Host"; later
					// hostName messages return early, so ShowScore is started once unless the
					// reported name is itself "Host".
					for ( int i=0 ; i<playerInfo.Count ; i++ ) {
						if ( playerInfo[i].playerId == host) {
							if ( playerInfo[i].playerName != "Host" ) {
								return;
							}
							playerInfo[i].playerName = result[1];
							InvokeRepeating( "ShowScore", 0, 1 );
							break;
						}
					}
				}
				else if ( type == "finished" ) {
					bool finishedValue;
					if ( bool.TryParse(result[1], out finishedValue) ) {
						p.finished = finishedValue;
					}
				}
			}
		}
	}
	
	public void ClientMessage( string senderParticipantId, byte[] message )
	{
		string decodedMessage = System.Text.Encoding.UTF8.GetString(message);
        string[] result = decodedMessage.Split(new char[]{';'});

		// Unlike HostMessage, a lone type still matches here; each case with a value checks
		// result.Length first, while finished and hostQuit need no value.
		string type = result[0];
		if ( type == "startTime" ) {
			float startValue;
			if ( result.Length > 1 && float.TryParse(result[1], out startValue) ) {
				raceControl.startTime = startValue;
			}
		}
		else if ( type == "timer" ) {
			float timeValue;
			if ( result.Length > 1 && float.TryParse( result[1], out timeValue ) ) {
				raceTimer.raceTime = timeValue;
			}
		}
		else if ( type == "ready" ) { // host -> client
			bool readyValue;
			if ( result.Length > 1 && bool.TryParse(result[1], out readyValue) ) {
				ready = readyValue;
			}
		}
		else if ( type == "scores" ) { // host -> client
			// name;score;id
			for ( int i=0 ; i<ids.Count && i<playerNames.Length && i<scoreLabels.Length && (i*3)+3<result.Length ; i++ ) {
				playerNames[i].text = result[(i*3)+1];
				scoreLabels[i].text = result[(i*3)+2];
				ids[i] = result[(i*3)+3];
				// The local player's row is shown in yellow, the others in white.
				if ( ids[i] == myId ) {
					playerNames[i].color = Color.yellow;
				}
				else {
					playerNames[i].color = Color.white;
				}
			}
		}
		else if ( type == "finished" ) { // host -> clients
			finished = true;
		}
		else if ( type == "hostQuit" ) {
			raceTimer.raceTime = 0;
			textList.Add( "[FFFFFF]Host Quit! Game ended[000000]" );
		}
	}
	
	public void ShowScore ()
	{
		if ( isHost ) {
			// The host sends no score to itself: its row takes its truck's score.
			foreach ( PlayerData p in playerInfo ) {
				if ( p.playerId == host ) {
					p.score = ((Scoring)playerTruck.GetComponent(typeof(Scoring))).estScore;
				}
			}
			// Sorting before both the broadcast and the local labels keeps the host's board in the
			// order it sends.
			playerInfo.Sort( ScoreSort );
			string s=null;
			for ( int i=0 ; i<playerInfo.Count; i++ ) {
				s += ";" + playerInfo[i].playerName + ";" + playerInfo[i].score.ToString("f1")  + ";" + playerInfo[i].playerId;
			}
			byte[] a = System.Text.Encoding.UTF8.GetBytes ( "scores"+s );
			// An unreliable send is enough because a lost update is replaced by the next one a
			// second later.
			GPGMultiplayer.sendUnreliableRealtimeMessageToAll( a );
			for ( int i=0 ; i<playerInfo.Count ; i++ ) {
				if ( playerInfo[i].playerId == myId ) {
					playerNames[i].color = Color.yellow;
				}
				else {
					playerNames[i].color = Color.white;
				}
				playerNames[i].text = playerInfo[i].playerName;
				scoreLabels[i].text = playerInfo[i].score.ToString("f1");
			}
			
		}
	}
	
	public int ScoreSort (PlayerData a, PlayerData b)
	{
		// Comparing b to a sorts highest score first: for a=3 and b=9 the result is positive, so 9
		// is placed ahead.
		return b.score.CompareTo( a.score );
	}
	
	public void FinishBoard ()
	{
		// Writes names and one-decimal scores but leaves row colors as they were.
		for ( int i=0 ; i<playerInfo.Count; i ++ ) {
			playerNames[i].text = playerInfo[i].playerName;
			scoreLabels[i].text = playerInfo[i].score.ToString("f1");
		}
	}
	
	public void Next ()
	{
		// The StadiumBuilder is found on the object named "Main Camera"; the score is saved, the
		// finished panel swapped for the menus, and the opponent points coroutine started.
		StadiumBuilder sb = (StadiumBuilder)
			GameObject.Find("Main Camera").GetComponent(typeof(StadiumBuilder));
		
		sb.scoring.Save();
		sb.finished.SetActive(false);
		sb.topMenu.SetActive(true);
		sb.pointsAdder.SetActive(true);
		sb.mainButton.SetActive(true);
		StartCoroutine( sb.opponentScores.AddPoints() );
	}
	
	public void Intro ()
	{
		if (AdMob.isInterstitalReady ())
		{
			//Destroy banner and show interstatial
			AdMob.destroyBanner();
			AdMob.displayInterstital();
		}
		
		GPGMultiplayer.leaveRoom();
		IntroMultiplayer._isGameInProgress = false;
		AdMob.destroyBanner();
		loading.SetActive(true);
		Application.LoadLevel("IntroScene");
		// The time scale is set back to 1 so the loaded scene runs at normal speed.
		Time.timeScale = 1;
	}
	
	public void Main ()
	{
	}
	
}

[Serializable()]
public class PlayerData: MonoBehaviour
{
	// class to store player info
	public string playerId;
	public string playerName;
	public bool ready;
	public bool finished;
	/// <summary>
	/// Reported by the player, or for the host's row copied from the truck's Scoring on each
	/// ShowScore tick.
	/// </summary>
	public float score;
	
	/// <summary>
	/// Resets every field to empty, false or zero; as a plain method it runs only when called.
	/// </summary>
	public void PlayerInfo()
	{
		playerId = string.Empty;
		playerName = string.Empty;
		ready = false;
		finished = false;
		score = 0;
	}
	
	public void Main ()
	{
	}
}

[Serializable()]
public class ClientInfo: MonoBehaviour
{
	// class to store client info about self
	public bool ready;
	public bool trackSelected;
	public int trackNumber;
	public string playerId;
	/// <summary>
	/// Clears ready and the track number but leaves trackSelected and playerId unchanged.
	/// </summary>
	public void StartMenu ()
	{
		ready = false;
		trackNumber = 0;
	}
	
	public void Main ()
	{
	}
}
