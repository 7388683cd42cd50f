/*
 * Career sponsor screen: it builds a table of sponsor offers from the sponsor XML, lets the player
 * highlight one to preview its goals, and on acceptance stores the contract in Options and
 * PlayerPrefs. While the sponsorSigned preference is true, the labels show the stored contract and
 * progress instead of any preview. Start and Enter both launch CreateSponsors, which fills the
 * table only while it is empty, and AcceptSponsor ends by calling SetupSponsorInfo to redraw from
 * the saved values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SponsorMenu : State 
{
	public GameObject sponsorMenu;
	public Camera truckCam;
	
	public GameObject acceptButton;
	
	public UILabel sponsorName;
	public UILabel racesLeft;
	public UILabel eventPay;
	
	public UILabel goalOne;
	public UILabel goalTwo;
	public UILabel goalThree;
	
	public UIToggle checkOne;
	public UIToggle checkTwo;
	public UIToggle checkThree;
	
	public Transform truck;
	public Texture[] nameTex;
	
	public UITable table;
	
	public XMLSponsor sponsorList;
	public GameObject sponsorPrefab;
	
	/// <summary>
	/// Rim colors picked by a sponsor's rimColor index, 0 to 6; index 0 is a dark grey.
	/// </summary>
	Color[] possibleColors = new Color[]{new Color(0.275f, 0.275f, 0.275f, 1), Color.blue, Color.grey, Color.green, Color.red, Color.white, Color.yellow};
	
	public bool rotate;
	
	SponsorItem selectedSponsor;
	/// <summary>
	/// Setting a sponsor moves the yellow highlight from the previous item to the new one; goal
	/// labels switch to the new sponsor's preview only when no contract is signed, so a signed
	/// contract stays on screen.
	/// </summary>
	public virtual SponsorItem SelectedSponsor
	{
		get {return selectedSponsor;}
		set {
			// Set colors
			if (selectedSponsor != null)
				selectedSponsor.background.GetComponent<UISprite>().color = Color.white;
			
			selectedSponsor = value;
			
			selectedSponsor.background.GetComponent<UISprite>().color = Color.yellow;
			
			if (!PlayerPrefsX.GetBool("sponsorSigned", false))
				SetupGoals(selectedSponsor);
		}
	}	
	
	public SponsorMenu()
	{
		id = MenuState.Sponsor;
	}
	
	public virtual void Start ()
	{
		SetupSponsorInfo();
		StartCoroutine(CreateSponsors());
	}
	
	
	
	/// <summary>
	/// Shows the menu and returns an empty enumerator, so the transition finishes at once while the
	/// sponsor table fills over later frames.
	/// </summary>
	public override IEnumerator Enter ()
	{
		sponsorMenu.SetActive(true);
		truckCam.enabled = true;
		StartCoroutine(CreateSponsors());
		return new object[0].GetEnumerator();
	}
	
	public override void Exit ()
	{
		sponsorMenu.SetActive(false);
		truckCam.enabled = false;
	}
	
	public virtual void AcceptSponsor()
	{
		if (selectedSponsor == null)
			return;
		
		SponsorItem sponsor = selectedSponsor;																		
																		
		// The order here (name, pay, contract length, points goal, wins goal, average finish goal)
		// is the order SetupSponsorInfo reads back by index.
		Options.careerModeSponsor = new string[6];
		Options.careerModeSponsor[0] = sponsor.sponsorName.text;
		Options.careerModeSponsor[1] = sponsor.pay.text;
		Options.careerModeSponsor[2] = sponsor.contractLength.text;
		Options.careerModeSponsor[3] = sponsor.pointsPos.ToString();
		Options.careerModeSponsor[4] = sponsor.wins.ToString();
		Options.careerModeSponsor[5] = sponsor.avgFinish.ToString();
		
		Options.selectedTruck = sponsor.paint;
		Options.selectedBody = sponsor.body;
		Options.rimColor = sponsor.rimColor;
		
		sponsorName.text = Options.careerModeSponsor[0];
		eventPay.text = Options.careerModeSponsor[1];	
		racesLeft.text = Options.careerModeSponsor[2];
		
		acceptButton.SetActive(false);
		
		PlayerPrefsX.SetStringArray("careerModeSponsor", Options.careerModeSponsor);
		PlayerPrefs.SetInt("careerSelectedTruck", Options.selectedTruck);
		PlayerPrefs.SetInt("careerSelectedBody", Options.selectedBody);
		PlayerPrefsX.SetColor("careerRimColor", Options.rimColor);
		// A new contract starts with no goals completed, no wins or finishes recorded, and a
		// points position of 10.
		PlayerPrefsX.SetBoolArray("completedGoals", new bool[]{false, false, false});
		PlayerPrefs.SetInt("sponsorPoints", 10);
		PlayerPrefs.SetInt("sponsorWins", 0);
		PlayerPrefs.SetFloat("sponsorAvgFinish", 0);
		PlayerPrefs.SetFloat("sponsorRacesCompleted", 0);
		
		PlayerPrefsX.SetBool("sponsorSigned", true);
		
		// GetBool defaults to true, so a career that never stored this flag counts as new; the
		// help prompt is shown once and the flag is then cleared.
		if (PlayerPrefsX.GetBool("newCareer", true))
		{
			MenuController controller = (MenuController)GetComponent(typeof(MenuController));
			
			controller.currentState.Exit();
			controller.helpLabel.text = "You are ready to race!  Click the go to track button in the top right to start your first race. " + "Don't forget after your race go to the shop to repair your truck and purchase upgrades.";
			
			controller.helpMenu.SetActive(true);
			
			controller.stateNum = controller.stateNum + 1;
			
			PlayerPrefsX.SetBool("newCareer", false);
		}
		// Redraws from the stored contract, which also adds the "$" prefix that the pay label set
		// above lacks.
		SetupSponsorInfo();
	}
	
	public virtual void SetupSponsorInfo()
	{	
		// If a sponsor has been chosen, run this
		if (PlayerPrefsX.GetBool("sponsorSigned", false))
		{
			sponsorName.text = Options.careerModeSponsor[0];
			eventPay.text = "$" + Options.careerModeSponsor[1];	
			racesLeft.text = Options.careerModeSponsor[2];
			
			acceptButton.SetActive(false);
			
			// Reads three flags, each defaulting to false when nothing is stored.
			bool[] goals = PlayerPrefsX.GetBoolArray("completedGoals", false, 3);
			
			checkOne.value = goals[0];
			checkTwo.value = goals[1];
			checkThree.value = goals[2];
			
			// Background variables
			string points = null;
			// sponsorPoints holds the current points position, turned into an ordinal label: 1
			// gives "1st", 3 gives "3rd", 7 gives "7th", and 0 is shown bare.
			int pointPos = PlayerPrefs.GetInt("sponsorPoints");
			
			// Set point string value
			if (pointPos == 0)
				points = "0";
			else if (pointPos == 1)
				points = PlayerPrefs.GetInt("sponsorPoints") + "st";
			else if (pointPos == 2)
				points = PlayerPrefs.GetInt("sponsorPoints") + "nd";
			else if (pointPos == 3)
				points = PlayerPrefs.GetInt("sponsorPoints")+ "rd";
			else 
				points = PlayerPrefs.GetInt("sponsorPoints")+ "th";
			
			// Before any race is completed, the current standing is replaced with a not-raced
			// message.
			goalOne.text = "Points Position Goal is " + Options.careerModeSponsor[3] + "." +
				(PlayerPrefs.GetFloat("sponsorRacesCompleted", 0) <= 0 ? "You have not raced a race yet." : "You are currently in " + points + " place.");
			goalTwo.text = "Win goal is " + Options.careerModeSponsor[4] + " win(s). You currently have " + PlayerPrefs.GetInt("sponsorWins", 0) + " win(s).";
			// sponsorAvgFinish holds a running sum of finishes, divided here by races completed: a
			// sum of 15 over 3 races shows 5.00, and the zero-races check keeps the division from
			// running.
			goalThree.text =  "Average finish goal is " + Options.careerModeSponsor[5] + "." +
				(PlayerPrefs.GetFloat("sponsorRacesCompleted", 0) <= 0 ? "You have not raced a race yet." : "Your Average is currently " + (PlayerPrefs.GetFloat("sponsorAvgFinish", 0) / PlayerPrefs.GetFloat("sponsorRacesCompleted", 0)).ToString("f2"));
			
		}
		else
		{
			sponsorName.text = "None";
			eventPay.text = "$0";
			racesLeft.text = "0";
			
			acceptButton.SetActive(true);
			
			checkOne.value = false;
			checkTwo.value = false;
			checkThree.value = false;
			
			goalOne.text = "None";
			goalTwo.text = "None";
			goalThree.text = "None";
		}
	}
	
	public virtual IEnumerator CreateSponsors()
	{
		// Returns at once if the table already has rows, so calls from both Start and Enter do not
		// add duplicates.
		if (table.transform.childCount != 0)
			yield break;
		
		sponsorList = XMLSponsor.Load();
		string[] texName = new string[]{"The Reptile","Construction Zone","Zeus","T-Wrecks","Tornado","Pyro","Warrior","Coral Reef","Amazon","Paddy Wagon","Car Hop","Mobster","Beach Bum","Fire Truck","UFO"};
		
		for (int s = 0; s < sponsorList.sponsors.Count; s++)
		{
			// Only sponsors whose minPrestige has been reached by the career prestige are listed.
			if (Options.careerModePrestige >= sponsorList.sponsors[s].minPrestige)
			{
				GameObject newSponsor = (GameObject)Instantiate(sponsorPrefab, table.transform.position, table.transform.rotation);
				// Each row is named after its index in the loaded sponsor list.
				newSponsor.name = s.ToString();
				newSponsor.transform.parent = table.transform;
				newSponsor.transform.localScale = new Vector3(1,1,1);
				
				SponsorItem sponsor = (SponsorItem)newSponsor.GetComponent(typeof(SponsorItem));
				
				int sponsorNum;
				
				// A numeric sponsor name indexes both nameTex and texName, showing a logo texture
				// with its fixed name; any other name is shown as plain text.
				if (int.TryParse(sponsorList.sponsors[s].name, out sponsorNum)) {
					sponsor.sponsorTex.mainTexture = nameTex[sponsorNum];
					sponsor.sponsorName.text = texName[sponsorNum];
					
					sponsor.sponsorTex.gameObject.SetActive(true);
					
					
				} else {
					sponsor.sponsorName.text = sponsorList.sponsors[s].name;
					
					sponsor.sponsorName.gameObject.SetActive(true);
				}
				
				// Interest rises linearly from minPrestige to maxPrestige: prestige 30 with min 20
				// and max 60 gives (30-20)/(60-20) = 0.25.
				sponsor.interest.value = Mathf.Lerp(0, 1, Mathf.Clamp01((Options.careerModePrestige - sponsorList.sponsors[s].minPrestige)/(sponsorList.sponsors[s].maxPrestige - sponsorList.sponsors[s].minPrestige)));
				
				// Pay scales with prestige over maxPrestige: prestige 30 with max 60 lands halfway
				// between minPay 100 and maxPay 300, giving 200.
				sponsor.pay.text = Mathf.Round(Mathf.Lerp(sponsorList.sponsors[s].minPay, sponsorList.sponsors[s].maxPay, Mathf.Clamp01(Options.careerModePrestige / sponsorList.sponsors[s].maxPrestige))).ToString();
				// Contract length uses (prestige - minPrestige) / maxPrestige: (30-20)/60 ≈ 0.167
				// between minRace 5 and maxRace 11 gives 6 races.
				sponsor.contractLength.text = Mathf.Round(Mathf.Lerp(sponsorList.sponsors[s].minRace,sponsorList.sponsors[s].maxRace,Mathf.Clamp01((Options.careerModePrestige - sponsorList.sponsors[s].minPrestige)/sponsorList.sponsors[s].maxPrestige))).ToString();
				sponsor.pointsPos = sponsorList.sponsors[s].pointGoal;
				// The win goal parses the contract length text set just above, so that line must
				// run first; 6 of a maximum 11 races with winGoal 4 gives 1 + 3 × 0.545 ≈ 2.64,
				// truncated to 2.
				sponsor.wins = (int)Mathf.Lerp(1,sponsorList.sponsors[s].winGoal,Mathf.Clamp01((float.Parse(sponsor.contractLength.text)/sponsorList.sponsors[s].maxRace)));
				sponsor.avgFinish = sponsorList.sponsors[s].avgGoal;
				
				int diff = sponsorList.sponsors[s].difficulity;
				
				
				// Difficulty values other than 0, 1 or 2 leave the prefab's label unchanged.
				if (diff == 0)
					sponsor.difficulity.text = "Easy";
				else if (diff == 1)
					sponsor.difficulity.text = "Medium";
				else if (diff == 2)
					sponsor.difficulity.text = "Hard";
				
				sponsor.body = sponsorList.sponsors[s].truckBody;
				sponsor.paint = sponsorList.sponsors[s].truckPaint;
				sponsor.rimColor = possibleColors[sponsorList.sponsors[s].rimColor];
				
				// Re-lays out the table and waits a frame after each added row, spreading the work
				// across frames.
				table.Reposition();
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// Fills the labels with an unsigned sponsor's preview and clears all checkmarks; the points
	/// goal uses the same ordinal suffixes as SetupSponsorInfo.
	/// </summary>
	public virtual void SetupGoals(SponsorItem newSponsor)
	{
		// Setup names and values based on new object
		sponsorName.text = newSponsor.sponsorName.text;
		eventPay.text = "$" + newSponsor.pay.text ;	
		racesLeft.text = newSponsor.contractLength.text;
		
		checkOne.value = false;
		checkTwo.value = false;
		checkThree.value = false;
		
		string points = null;
		
		if (newSponsor.pointsPos == 0)
			points = "0";
		else if (newSponsor.pointsPos == 1)
			points = newSponsor.pointsPos + "st";
		else if (newSponsor.pointsPos == 2)
			points = newSponsor.pointsPos + "nd";
		else if (newSponsor.pointsPos == 3)
			points = newSponsor.pointsPos+ "rd";
		else
			points = newSponsor.pointsPos+ "th";
		
		
		goalOne.text = "Points Position Goal is " + points + ".";
		goalTwo.text =  "Win goal is " + newSponsor.wins + " win(s).";
		goalThree.text = "Average finish goal is " + newSponsor.avgFinish + ".";
		
	}
	
	public virtual void Update ()
	{
		// Spins the showcase truck 36 degrees per second, one full turn every 10 seconds.
		truck.Rotate(0, 36 * Time.deltaTime, 0);
	}	
}
