/*
 * Lets two players share one screen, each holding their own button. A press climbs and readies a
 * missile, a release on the button launches it, and a tracked finger that leaves the button ends
 * the climb and cancels the missile. Each player has its own finger id and 0.2 s press delay, so
 * both buttons can be held at once. Awake places the buttons for the screen's aspect ratio, and
 * pausing calls ResetTouches to drop both held fingers.
 */
using UnityEngine;

public class Input2P : MonoBehaviour {
	private Controls controls;
	private SpriteMaster spriteMaster;
	private SoundMaster soundMaster;
	
	private Transform p1Button;
	private Transform p2Button;
	private Transform pauseButton;
	private Transform resume;
	private Transform restart;
	private Transform mainMenu;
	private Transform restartGO;
	private Transform mainMenuGO;

	/// <summary>
	/// -1 means no finger holds P1Button. Otherwise it holds the fingerId of the holding touch, so
	/// only that finger's release acts.
	/// </summary>
	private int p1Touch = -1;
	private float p1TouchTimer;

	/// <summary>
	/// Plays the same role for P2Button.
	/// </summary>
	private int p2Touch = -1;
	private float p2TouchTimer;
	
	//p1 Special Vars
	public bool p1ReadyToFire;
	//End of p1 Special Vars
	
	//p2 special vars
	public bool p2ReadyToFire;


	//End of p2 special vars
		
	private RaycastHit2D hit;

	private float width;
	private float height;
	
	void Awake () {
		controls = GetComponent<Controls>();
		spriteMaster = GetComponent<SpriteMaster>();
		soundMaster = GetComponent<SoundMaster>();
		p1Button = GameObject.Find("P1Button").transform;
		p2Button = GameObject.Find("P2Button").transform;
		pauseButton = GameObject.Find("PauseGameButton").transform;
		resume = GameObject.Find("Resume").transform;
		restart = GameObject.Find("Restart").transform;
		mainMenu = GameObject.Find("MainMenuBtn").transform;
		restartGO = GameObject.Find("RestartGO").transform;
		mainMenuGO = GameObject.Find("MainMenuBtnGO").transform;
		
		//Move buttons to make better for iOS devices
		width = Screen.width;
		height = Screen.height;
		// width and height are floats, so the ratio keeps its fraction. It picks one of four
		// layouts mirrored about x = 0. For example, 1920x1080 gives 1.78, which is above 1.7,
		// 1440x960 gives 1.5, the 3:2 case, and 2048x1536 gives 1.33, which falls to the last
		// case.
		if (width / height > 1.7f) { //16:9 
			p1Button.position = new Vector3(8.5f, -4.5f, 0);
			p2Button.position = new Vector3(-8.5f, -4.5f, 0);
			pauseButton.position = new Vector3(-9f, 6.2f, 0);
		} else if (width / height > 1.55f) { //16:10
			p1Button.position = new Vector3(7.8f, -4.5f, 0);
			p2Button.position = new Vector3(-7.8f, -4.5f, 0);
			pauseButton.position = new Vector3(-8.2f, 6.2f, 0);
		} else if (width / height > 1.4f) { //3:2
			p1Button.position = new Vector3(7.2f, -4.5f, 0);
			p2Button.position = new Vector3(-7.2f, -4.5f, 0);
			pauseButton.position = new Vector3(-7.7f, 6.2f, 0);
		} else { //4:3
			p1Button.position = new Vector3(6.4f, -4.5f, 0);
			p2Button.position = new Vector3(-6.4f, -4.5f, 0);
			pauseButton.position = new Vector3(-6.8f, 6.2f, 0);
		}
	}
	
	void Update () {
		if (p1TouchTimer > 0) {
			p1TouchTimer -= Time.deltaTime;
		}
		if (p2TouchTimer > 0) {
			p2TouchTimer -= Time.deltaTime;
		}
		// GetKey stays true while the key is held, and the paused check stops these steps from
		// repeating each frame.
		if (Input.GetKey(KeyCode.Escape) && !controls.paused && !controls.gameOverBool) {
			controls.inGameHUD.SetActive(false);
			controls.pauseMenu .SetActive(true);
			controls.paused = true;
			ResetTouches();
			// Both buttons return to the states used on release: 0 for player 1's button and 2 for
			// player 2's.
			spriteMaster.SwitchButton(0, 0);
			spriteMaster.SwitchButton(1, 2);
			soundMaster.PlaySoundEffect(0);
			Time.timeScale = 0;
		} 
	
		//TOUCH INPUTS
		for (int x = 0; x < Input.touches.Length; x++) {
			hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.touches[x].position), Vector2.zero);
			if (hit.transform == p1Button) {
				if (Input.GetTouch(x).phase == TouchPhase.Began) {
					// A press counts only if this button has no finger, the player is alive, and
					// its 0.2 s delay has run out. The other button is not checked, so both can be
					// held at once.
					if (p1Touch == -1 && !controls.p1Dead && p1TouchTimer <= 0) {
						p1Touch = Input.GetTouch(x).fingerId;
						controls.p1Ascending = true;
						controls.p1Velocity /= 3; 
						spriteMaster.SwitchButton(0, 1);
						if (!controls.p1MissileLaunched) {
							p1ReadyToFire = true;
							controls.ReadyMissile(1);
						}
						p1TouchTimer = 0.2f;
					}
				} else if (Input.GetTouch(x).phase == TouchPhase.Canceled || Input.GetTouch(x).phase == TouchPhase.Ended) {
					if (Input.GetTouch(x).fingerId == p1Touch && !controls.p1Dead) {
						// Player 1's angle scales positive rotation by 1.5 and negative rotation
						// by half, e.g. -20 gives -10. A rotation of 0 keeps the missile's current
						// rotation.
						if (p1ReadyToFire) {
							if (controls.p1Rot > 0) {
								controls.p1Missile.rotation = Quaternion.Euler(new Vector3(0, 0, controls.p1Rot * 1.5f));
							} else if (controls.p1Rot < 0) {
								controls.p1Missile.rotation = Quaternion.Euler(new Vector3(0, 0, controls.p1Rot / 2));
							}
							controls.p1MissileLaunched = true;
							// Unparenting frees the missile, and with no parent a local scale of
							// one is its world scale.
							controls.p1Missile.parent = null;
							controls.p1Missile.localScale = Vector3.one;
							controls.p1MissileTimer = 2;
							controls.p1MissileSpeed = 0;
							p1ReadyToFire = false;
							soundMaster.PlaySoundEffect(5);
						}
						p1Touch = -1;
						controls.p1Ascending = false;
						controls.p1Velocity /= 3;
						spriteMaster.SwitchButton(0, 0);
					}
				}
			} else if (hit.transform == p2Button) {
				if (Input.GetTouch(x).phase == TouchPhase.Began) {
					if (p2Touch == -1 && !controls.p2Dead  && p2TouchTimer <= 0) {
						p2Touch = Input.GetTouch(x).fingerId;
						controls.p2Ascending = true;
						// Player 2's press halves velocity, while player 1's press cuts it to a
						// third. Both releases cut it to a third, e.g. 12 becomes 6 and then 2.
						controls.p2Velocity /= 2; 
						spriteMaster.SwitchButton(1, 3);
						if (!controls.p2MissileLaunched) {
							p2ReadyToFire = true;
							controls.ReadyMissile(2);
						}
						p2TouchTimer = 0.2f;
					}
				} else if (Input.GetTouch(x).phase == TouchPhase.Canceled || Input.GetTouch(x).phase == TouchPhase.Ended) {
					if (Input.GetTouch(x).fingerId == p2Touch && !controls.p2Dead) {
						if (p2ReadyToFire) {
							if (controls.p2Rot > 0) {
								// Player 2's angle mirrors player 1's: positive rotation is halved
								// and negative is scaled by 1.5, so 20 gives 10.
								controls.p2Missile.rotation = Quaternion.Euler(new Vector3(0, 0, controls.p2Rot / 2));
							} else if (controls.p2Rot < 0) {
								controls.p2Missile.rotation = Quaternion.Euler(new Vector3(0, 0, controls.p2Rot * 1.5f));
							}
							controls.p2MissileLaunched = true;
							controls.p2Missile.parent = null;
							controls.p2Missile.localScale = Vector3.one;
							controls.p2MissileTimer = 2;
							controls.p2MissileSpeed = 0;
							p2ReadyToFire = false;
							soundMaster.PlaySoundEffect(5);
						}
						p2Touch = -1;	
						controls.p2Ascending = false;
						controls.p2Velocity /= 3;
						spriteMaster.SwitchButton(1, 2);
					}
				}
			} else if (hit.transform == pauseButton) {
				if (Input.GetTouch(x).phase == TouchPhase.Began) {
					controls.inGameHUD.SetActive(false);
					controls.pauseMenu.SetActive(true);
					controls.paused = true;
					ResetTouches();
					spriteMaster.SwitchButton(0, 0);
					spriteMaster.SwitchButton(1, 2);
					soundMaster.PlaySoundEffect(17);
					Time.timeScale = 0;
				}
			} else if (hit.transform == resume) {
				if (Input.GetTouch(x).phase == TouchPhase.Began) {
					// timeScale returns to 1 on resume, restart and menu, since each of these can
					// be pressed while the game is frozen.
					Time.timeScale = 1;
					soundMaster.PlaySoundEffect(0);
					controls.pauseMenu.SetActive(false);
					controls.inGameHUD.SetActive(true);
					controls.paused = false;
				}
			} else if (hit.transform == restart) {
				if (Input.GetTouch(x).phase == TouchPhase.Began) {
					Time.timeScale = 1;
					controls.NewGame();
				}
			} else if (hit.transform == mainMenu) {
				if (Input.GetTouch(x).phase == TouchPhase.Began) {
					Time.timeScale = 1;
					soundMaster.PlaySoundEffect(17);
					controls.BackToMenu();
				}
			} else if (hit.transform == restartGO) {
				if (Input.GetTouch(x).phase == TouchPhase.Began) {
					Time.timeScale = 1;
					controls.NewGame();
				}
			} else if (hit.transform == mainMenuGO) {
				if (Input.GetTouch(x).phase == TouchPhase.Began) {
					Time.timeScale = 1;
					soundMaster.PlaySoundEffect(17);
					controls.BackToMenu();
				}
			} else if (Input.GetTouch(x).fingerId == p1Touch) {
				p1Touch = -1;
				controls.p1Ascending = false;
				controls.p1Velocity /= 2;
				spriteMaster.SwitchButton(0, 0);
				if (!controls.p1MissileLaunched) {
					p1ReadyToFire = false;
					controls.CancelMissile(1);
				}
			} else if (Input.GetTouch(x).fingerId == p2Touch) {
				p2Touch = -1;
				controls.p2Ascending = false;
				controls.p2Velocity /= 2;
				spriteMaster.SwitchButton(1, 2);
				if (!controls.p2MissileLaunched) {
					p2ReadyToFire = false;
					controls.CancelMissile(2);
				}
			}
		}
		//END OF TOUCH INPUTS
	}

	//Resets touch check
	public void ResetTouches() {
		// Drops both tracked fingers so their later releases cannot match and fire. It also clears
		// both press delays so new presses work at once.
		p1Touch = -1;
		p1TouchTimer = 0;
		p2Touch = -1;
		p2TouchTimer = 0;
		//held buttons are let go, so stop climbing and stand the missiles down
		controls.p1Ascending = false;
		controls.p2Ascending = false;
		if (!controls.p1MissileLaunched) {
			p1ReadyToFire = false;
			controls.CancelMissile(1);
		}
		if (!controls.p2MissileLaunched) {
			p2ReadyToFire = false;
			controls.CancelMissile(2);
		}
	}
}
