/*
 * Runs the main menu from touch input. Each touch is raycast into 2D physics at its world point,
 * and on the touch's first frame the transform it hit picks one action. Actions are: cycle a
 * player's heli through SpriteMaster, set Controls' player count and move the highlight, start a
 * game, switch between the main menu and the quit prompt, quit, or open a web page, usually
 * followed by a SoundMaster effect. Scene objects are looked up once, in Awake.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	private Controls controls;
	private SpriteMaster spriteMaster;
	private SoundMaster soundMaster;
	private GameObject p1Lock;
	private GameObject p2Lock;
	private Transform p1Selector;
	private Transform p2Selector;
	private Transform twoPlayerBG;
	private Transform onePlayerBG;
	private Transform zeroPlayerBG;
	private Transform pBGSel;
	private Transform play;
	private Transform exit;
	private Transform facebook;
	private Transform twitter;
	private Transform yes;
	private Transform no;
	private RaycastHit2D hit;

	// Use this for initialization
	void Awake () {
		// GetComponent only searches this GameObject, so Controls, SpriteMaster and SoundMaster
		// must be attached next to MainMenu.
		controls 			= GetComponent<Controls>();
		spriteMaster 		= GetComponent<SpriteMaster>();
		soundMaster			= GetComponent<SoundMaster>();
		// GameObject.Find returns only active objects, so the locks must be found here, before
		// Start deactivates them.
		p1Lock				= GameObject.Find("P1Lock");
		p2Lock				= GameObject.Find("P2Lock");
		p1Selector			= GameObject.Find("P1Selector").transform;
		p2Selector 			= GameObject.Find("P2Selector").transform;
		twoPlayerBG 		= GameObject.Find("2PBG").transform;
		onePlayerBG 		= GameObject.Find("1PBG").transform;
		zeroPlayerBG 		= GameObject.Find("0PBG").transform;
		pBGSel 				= GameObject.Find("PBGSel").transform;
		play 				= GameObject.Find("Play").transform;
		exit 				= GameObject.Find("Exit").transform;
		facebook 			= GameObject.Find("Facebook").transform;
		twitter 			= GameObject.Find("Twitter").transform;
		yes 				= GameObject.Find("Yes").transform;
		no 					= GameObject.Find("No").transform;
	}

	void Start () {
		p1Lock.SetActive(false);
		p2Lock.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

		// GetKey is true on every frame the key is held, so NewGame runs each frame while Space
		// stays down.
		if(Input.GetKey(KeyCode.Space)){

			controls.NewGame();
		}
		
		for(int x = 0; x < Input.touches.Length; x++){

			// A zero direction tests only the point under the touch. When nothing is hit,
			// hit.transform is null and no branch below matches.
			hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.touches[x].position), Vector2.zero);

			if(Input.GetTouch(x).phase == TouchPhase.Began){
				
				if(hit.transform == p1Selector){
					
					spriteMaster.ChangeHeli(1);

					soundMaster.PlaySoundEffect(0);
				
				}else if(hit.transform == p2Selector){
					
					spriteMaster.ChangeHeli(2);

					soundMaster.PlaySoundEffect(0);
				
				}else if(hit.transform == twoPlayerBG){
					
					ChangePlayerCount(2);

					soundMaster.PlaySoundEffect(0);
				
				}else if(hit.transform == onePlayerBG){
		
					ChangePlayerCount(1);

					soundMaster.PlaySoundEffect(0);
				
				}else if(hit.transform == zeroPlayerBG){
				
					ChangePlayerCount(0);

					soundMaster.PlaySoundEffect(0);
				
				}else if(hit.transform == play){

					controls.NewGame();
				
				}else if (hit.transform == exit){

					// Parenting p1 and p2 under the main menu means that deactivating the menu
					// also hides them.
					controls.p1.parent = controls.mainMenu.transform;
					controls.p2.parent = controls.mainMenu.transform;
					controls.mainMenu.SetActive(false);
					controls.reallyQuit.SetActive(true);

					soundMaster.PlaySoundEffect(17);
				
				}else if (hit.transform == yes){

					Application.Quit();

					soundMaster.PlaySoundEffect(0);
				
				}else if (hit.transform == no){

					controls.reallyQuit.SetActive(false);
					controls.mainMenu.SetActive(true);

					// Detaching p1 and p2 again makes them root objects, so they no longer depend
					// on the menu's active state.
					controls.p1.parent = null;
					controls.p2.parent = null;

					soundMaster.PlaySoundEffect(17);
				
				}else if (hit.transform == facebook){

					Application.OpenURL("https://www.facebook.com/SampleStudioPage");

					soundMaster.PlaySoundEffect(0);
				
				}else if(hit.transform == twitter){

					Application.OpenURL("https://twitter.com/SampleStudioPage");

					soundMaster.PlaySoundEffect(0);
				}
			}
		}
	}


	/// <summary>
	/// Any count other than 1 or 2 lands in the final branch; for example, 3 moves the highlight
	/// onto the zero-player background.
	/// </summary>
	private void ChangePlayerCount(int pCount){

		controls.playerCount = pCount;

		if(pCount == 2){
			
			pBGSel.position = twoPlayerBG.position;
		}else if(pCount == 1){
			
			pBGSel.position = onePlayerBG.position;
		}else{
			
			pBGSel.position = zeroPlayerBG.position;
		}
	}
}
