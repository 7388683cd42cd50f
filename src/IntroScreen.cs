/*
 * Runs the title screen: on first entry in a session it shows the logo, and afterwards the main
 * menu. It makes sure one initializer object exists and wires the buttons for single play, new or
 * loaded career, quitting and sign-in. Several handlers tell which option was pressed from the
 * name of UICamera.lastHit's collider. Career progress and options are kept in PlayerPrefs and
 * PlayerPrefsX.
 */
using UnityEngine;

[System.Serializable]
public class IntroScreen : MonoBehaviour
{
	
	public virtual void  Start (){
		AdMob.destroyBanner();
		Application.targetFrameRate = 60;
		// The paint arrays are assigned in a fixed order, which fixes each one's index in
		// Options.truckPaint.
		Options.truckPaint = new Texture[][]{assignPickups, assignFull, assignJeep, assign57, assign50Fd};
		// firstOpen is static and becomes true only in FinishedTween, so the logo plays once per
		// run even across scene reloads.
		if(!firstOpen)	qdLogo.SetActive(true);
		else	mainObj.SetActive(true);
		// The lookup by the clone's name keeps a return to this scene from creating a second
		// initializer.
		if(!GameObject.Find("Init(Clone)")){
			Instantiate(initializer,Vector3.zero,transform.rotation);
		}
		// Sets the sign-in and sign-out buttons from the current authentication state.
		ShowLogIn(PlayGameServices.isSignedIn());
	}
	
	public virtual void  OnEnable (){
		GPGManager.authenticationSucceededEvent += SignedIn;
		GPGManager.userSignedOutEvent += SignedOut;
	}

	public virtual void  OnDisable (){
		GPGManager.authenticationSucceededEvent -= SignedIn;
		GPGManager.userSignedOutEvent -= SignedOut;
	}
	
	public GameObject mainObj;
	public GameObject qdLogo;
	public GameObject loading;
	public GameObject newOrLoad;
	public GameObject areYouSure;
	public GameObject levelSelect;
	public GameObject ownsAll;
	public GameObject load;
	public Texture[] assignPickups;
	public Texture[] assignFull;
	public Texture[] assignJeep;
	public Texture[] assign57;
	public Texture[] assign50Fd;
	[System.NonSerialized]
	public static bool firstOpen = false;
	public GameObject initializer;
	public GameObject signIn;
	public GameObject signOut;
	public GameObject multiplayer;
	
	public virtual void  Single (){
		StartCoroutine(Options.Load());
		Application.LoadLevel("Main");
		loading.SetActive(true);
	}
	
	public virtual void  Career (){
		newOrLoad.SetActive(true);
		// Hides Load when no career has been started.
		if(!PlayerPrefsX.GetBool("careerStarted", false))	load.SetActive(false);
	}
	
	public virtual void  Load (){
		newOrLoad.SetActive(false);
		Options.CareerLoad();
		Application.LoadLevel("Career");
		loading.SetActive(true);
	}
	
	public virtual void  New (){
		newOrLoad.SetActive(false);
		// An existing career asks for confirmation first; otherwise it goes straight to difficulty
		// selection.
		if(PlayerPrefs.HasKey("careerStarted"))     areYouSure.SetActive(true);
		else	Yes();
	}
	
	public virtual void  Yes (){
		areYouSure.SetActive(false);
		levelSelect.SetActive(true);
	}
	
	public virtual void  Cancel (){
		newOrLoad.SetActive(false);
		areYouSure.SetActive(false);
	}
	
	public virtual void  Quit (){
		Application.Quit();
	}
	
	public virtual void  FBLike (){
		var url = "https://www.facebook.com/ExampleGamePage?ref=hl";
		Application.OpenURL(url);
	}
	
	public virtual void  RemoveTween (){
		Destroy(qdLogo.transform.Find("Texture").GetComponent(typeof(TweenAlpha)));
	}
	
	public virtual void  FinishedTween (){
		firstOpen = true;
		mainObj.SetActive(true);
		Destroy(qdLogo);
	}
	
	public virtual void  LevelSet (){
		var direct = UICamera.lastHit.collider.name;
		// Stores the value for the chosen difficulty; any other button name leaves the stored
		// value unchanged.
		if(direct == "Easy") PlayerPrefs.SetFloat("careerModeDifficulity", 0.2f);
		else if(direct == "Med") PlayerPrefs.SetFloat("careerModeDifficulity", 0.1f);
		else if(direct == "Hard") PlayerPrefs.SetFloat("careerModeDifficulity", 0f);
		levelSelect.SetActive(false);
		OwnsAll();
	}
	
	public virtual void  OwnsAll (){
		// When the flag is set, it asks whether to use it; otherwise it starts a new career with
		// false.
		if(PlayerPrefsX.GetBool("ownsAll", false))   ownsAll.SetActive(true);
        else{
        		Options.CareerNew(false);
        		Application.LoadLevel("Career");
				loading.SetActive(true);
        }
	}
	
	public virtual void  UseOwns (){
		ownsAll.SetActive(false);
		var direct = UICamera.lastHit.collider.name;
		// Only "Yes" or "No" start a career; any other name just closes the dialog.
		if(direct == "Yes"){
			Options.CareerNew(true);
        		Application.LoadLevel("Career");
				loading.SetActive(true);
		}else if(direct == "No"){
			Options.CareerNew(false);
        		Application.LoadLevel("Career");
				loading.SetActive(true);
		}
	}
	
	public virtual void  SignIn (){
		PlayGameServices.authenticate();
	}

	public virtual void  SignOut (){
		PlayGameServices.signOut();
		// Updates the buttons at once instead of waiting for the sign-out event.
		ShowLogIn(false);
	}
	
	public virtual void  ShowLogIn ( bool isLogged  ){
		signIn.SetActive(!isLogged);
		signOut.SetActive(isLogged);
	}
	
	public virtual void  SignedIn ( string param  ){
		// Keeps the id passed by the authentication event in Options for later use.
		Options.gPlusId = param;
		signIn.SetActive(false);
		signOut.SetActive(true);
	}

	public virtual void  SignedOut (){
		signIn.SetActive(true);
		signOut.SetActive(false);
	}

	public virtual void  Main (){}
}
