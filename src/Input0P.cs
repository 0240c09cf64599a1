/*
 * Plays both planes automatically. Each player switches between climbing and falling whenever its
 * countdown runs out, and CalculateAttack sets the next countdown from the heights stored in
 * Controls. A missile readied when a climb starts is launched when that climb ends, so the length
 * of the climb aims the shot. Touches only reach the pause and menu buttons. Pausing sets
 * Time.timeScale to 0, which makes Time.deltaTime zero and so freezes the countdowns.
 */
using UnityEngine;

public class Input0P : MonoBehaviour {
	private Controls controls;
	private SpriteMaster spriteMaster;
	private SoundMaster soundMaster;

	private Transform pauseButton;
	private Transform resume;
	private Transform restart;
	private Transform mainMenu;
	private Transform restartGO;
	private Transform mainMenuGO;

	/// <summary>
	/// Seconds until player 1 next switches between climbing and falling. Only CalculateAttack sets
	/// it, and Update counts it down.
	/// </summary>
	public float p1Timer;
	public float p2Timer;

	//p1 Special Vars
	public bool p1ReadyToFire;
	//End of p1 Special Vars

	//p2 special vars
	public bool p2ReadyToFire;
	//End of p2 special vars

	private float dist;

	private RaycastHit2D hit;

	/// <summary>
	/// GameObject.Find only returns active objects, so each named button must be active at Awake or
	/// the .transform access throws.
	/// </summary>
	void Awake () {
		controls = GetComponent<Controls>();
		spriteMaster = GetComponent<SpriteMaster>();
		soundMaster = GetComponent<SoundMaster>();
		pauseButton = GameObject.Find("PauseGameButton").transform;
		resume = GameObject.Find("Resume").transform;
		restart = GameObject.Find("Restart").transform;
		mainMenu = GameObject.Find("MainMenuBtn").transform;
		restartGO = GameObject.Find("RestartGO").transform;
		mainMenuGO = GameObject.Find("MainMenuBtnGO").transform;
	}
	
	void Update () {
		// GetKey stays true while the key is held, and the paused check keeps these steps from
		// rerunning every frame.
		if (Input.GetKey(KeyCode.Escape) && !controls.paused && !controls.gameOverBool) {
			controls.inGameHUD.SetActive(false);
			controls.pauseMenu .SetActive(true);
			controls.paused = true;
			soundMaster.PlaySoundEffect(0);
			Time.timeScale = 0;
		}
		if (!controls.p1Dead) {
			if (p1Timer > 0) {
				p1Timer -= Time.deltaTime;
			} else {
				// Each switch cuts the velocity to a fifth, e.g. 10 becomes 2.
				controls.p1Velocity /= 5;
				if (controls.p1Ascending) {
					controls.p1Ascending = false;
					// Launches the missile readied at the start of the climb. Its angle scales the
					// plane's rotation, positive by 1.5 and negative by half, so 20 gives 30 and
					// -20 gives -10. A rotation of exactly 0 leaves the missile's rotation
					// unchanged.
					if (p1ReadyToFire) {
						if (controls.p1Rot > 0) {
							controls.p1Missile.rotation = Quaternion.Euler(new Vector3(0, 0, controls.p1Rot * 1.5f));
						} else if (controls.p1Rot < 0) {
							controls.p1Missile.rotation = Quaternion.Euler(new Vector3(0, 0, controls.p1Rot / 2));
						}
						controls.p1MissileLaunched = true;
						// Unparenting frees the missile from the plane's transform, and with no
						// parent a local scale of one is also its world scale.
						controls.p1Missile.parent = null;
						controls.p1Missile.localScale = Vector3.one;
						controls.p1MissileTimer = 2;
						controls.p1MissileSpeed = 0;
						p1ReadyToFire = false;
						soundMaster.PlaySoundEffect(5);
					}
					CalculateAttack(1, false);
				} else {
					controls.p1Ascending = true;
					// A new missile is readied only once the last one has stopped flying. The flag
					// is set before CalculateAttack so that call takes its aiming branch.
					if (!controls.p1MissileLaunched) {
						p1ReadyToFire = true;
						controls.ReadyMissile(1);
					}
					CalculateAttack(1, true);
				}
			}
		}
		if (!controls.p2Dead) {
			if (p2Timer > 0) {
				p2Timer -= Time.deltaTime;
			} else {
				controls.p2Velocity /= 5;
				if (controls.p2Ascending) {
					controls.p2Ascending = false;
					if (p2ReadyToFire) {
						if (controls.p2Rot > 0) {
							// Player 2 mirrors player 1: positive rotation is halved and negative
							// is scaled by 1.5, so 20 gives 10 and -20 gives -30.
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
					CalculateAttack(2, false);
				} else {
					controls.p2Ascending = true;
					if (!controls.p2MissileLaunched) {
						p2ReadyToFire = true;
						controls.ReadyMissile(2);
					}
					CalculateAttack(2, true);

				}
			}
		}
	
		//TOUCH INPUTS
		for (int x = 0; x < Input.touches.Length; x++) {
			hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.touches[x].position), Vector2.zero);
			if (hit.transform == pauseButton) {
				// Only the frame a touch begins counts, so a finger held on a button does not
				// repeat it.
				if (Input.GetTouch(x).phase == TouchPhase.Began) {
					controls.inGameHUD.SetActive(false);
					controls.pauseMenu.SetActive(true);
					controls.paused = true;
					soundMaster.PlaySoundEffect(17);
					Time.timeScale = 0;
				}
			} else if (hit.transform == resume) {
				if (Input.GetTouch(x).phase == TouchPhase.Began) {
					// timeScale goes back to 1 before leaving the pause so the countdowns and
					// physics run again.
					Time.timeScale = 1;
					soundMaster.PlaySoundEffect(0);
					controls.pauseMenu.SetActive(false);
					controls.inGameHUD.SetActive(true);
					controls.paused = false;
				}
			} else if (hit.transform == restart) {
				if (Input.GetTouch(x).phase == TouchPhase.Began) {
					// restartGO and mainMenuGO run the same steps as restart and mainMenu, and all
					// of them set timeScale back to 1 first because they can be pressed while it
					// is 0.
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
			}
		}
		//END OF TOUCH INPUTS
	}
	
	/// <summary>
	/// Sets the next countdown. When falling, dist is the distance from height 1.05, and the upper
	/// bound is (8 + dist)/10 above it or (8 - dist)/10 below it, so y 3.05 gives 0.2 to 1.0 s and
	/// y -0.95 gives 0.4 to 0.6 s. Climbing without a missile swaps these pairings. Climbing with a
	/// missile aims at a higher opponent: the gap grows by one if the opponent climbs and shrinks
	/// by one if it falls, so a gap of 3 while climbing gives 0.5 to 0.6 s. Otherwise it is 0 to
	/// 0.2 s.
	/// </summary>
	void CalculateAttack(int player, bool willAscend) {
		if (player == 1) {
			dist = Mathf.Abs(1.05f - controls.p1Pos.y);
			if (!willAscend) {
				if (controls.p1Pos.y > 1.05f) {
					p1Timer = Random.Range(0.2f, (8 + dist) / 10);
				} else {
					p1Timer = Random.Range(0.4f, (8 - dist) / 10);
				}
			} else {
				if (p1ReadyToFire) {
					if (controls.p2Pos.y > controls.p1Pos.y) {
						dist = controls.p2Pos.y - controls.p1Pos.y;
						if (controls.p2Ascending) {
							dist++;
						} else {
							dist--;
						}
						p1Timer = Random.Range((1 + dist) / 10, (2 + dist) / 10);
					} else {
						p1Timer = Random.Range(0f, 0.2f);
					}
				} else {
					if (controls.p1Pos.y > 1.05f) {
						p1Timer = Random.Range(0.4f, (8 - dist) / 10);
					} else {
						p1Timer = Random.Range(0.2f, (8 + dist) / 10);
					}
				}
			}
		} else {
			// Player 2 follows the same rules, with player 1 as the opponent.
			dist = Mathf.Abs(1.05f - controls.p2Pos.y);
			if (!willAscend) {
				if (controls.p2Pos.y > 1.05f) {
					p2Timer = Random.Range(0.2f, (8 + dist) / 10);
				} else {
					p2Timer = Random.Range(0.4f, (8 - dist) / 10);
				}
			} else {
				if (p2ReadyToFire) {
					if (controls.p1Pos.y > controls.p2Pos.y) {
						dist = controls.p1Pos.y - controls.p2Pos.y;
						if (controls.p1Ascending) {
							dist++;
						} else {
							dist--;
						}
						p2Timer = Random.Range((1 + dist) / 10, (2 + dist) / 10);
					} else {
						p2Timer = Random.Range(0f, 0.2f);
					}
				} else {
					if (controls.p2Pos.y > 1.05f) {
						p2Timer = Random.Range(0.4f, (8 - dist) / 10);
					} else {
						p2Timer = Random.Range(0.2f, (8 + dist) / 10);
					}
				}
			}
		}
	}
}
