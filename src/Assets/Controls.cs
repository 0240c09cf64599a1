/*
 * Runs a two-player ship duel: it moves both ships, flies their missiles, detects hits and
 * crashes, and steps the game through menu, rounds and game over. Each frame, Update moves live
 * ships and launched missiles, and FixedUpdate checks missile-to-ship distance. Crash and GetHit
 * set explosionDir and then call Death, which throws the wreck and starts the NextRound coroutine.
 * NewGame and BackToMenu stop coroutines and call ResetAll before changing screens, so a timer
 * from an earlier round cannot fire later. One of Input0P, Input1P or Input2P is chosen by
 * playerCount (0, 1 or 2), and ads are counted and shown when a match ends or the player leaves.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Every component fetched in Awake must be on this same GameObject, and every named scene object
/// must exist and be active at Awake, because GameObject.Find skips inactive objects.
/// </summary>
public class Controls : MonoBehaviour {
	
	//System Scripts
	private Input2P input2P;
	private Input1P input1P;
	private Input0P input0P;
	private MainMenu mainMenuScript;
	private SpriteMaster spriteMaster;
	private SoundMaster soundMaster;
	private AdMob admob;
	
	//Objects
	public GameObject pauseMenu;
	public GameObject mainMenu;
	public GameObject gameOver;
	public GameObject inGameHUD;
	public GameObject reallyQuit;
	private GameObject actionText;
	
	public bool paid;
	/// <summary>
	/// adRequested is true while an interstitial has been requested but not yet shown; adCount
	/// reaches 2 on the second game start after each ad, and at 2 the next match end or return to
	/// the menu shows the ad.
	/// </summary>
	private bool adRequested;
	private int adCount;
	
	//State Variables
	public bool gameOverBool;
	/// <summary>
	/// While true the ship speeds up upward, and while false it speeds up downward; the input
	/// scripts are expected to set these flags.
	/// </summary>
	public bool p1Ascending;
	public bool p2Ascending;
	public int p1Score;
	public int p2Score;
	public bool p1Dead;
	public bool p2Dead;
	/// <summary>
	/// pXPos holds the position worked out this frame, and it is only copied to the transform at
	/// the start of the next Update.
	/// </summary>
	public Vector2 p1Pos;
	public Vector2 p2Pos;
	/// <summary>
	/// Only y is used, and it is a distance per frame, not per second, because it is added to the
	/// position without Time.deltaTime.
	/// </summary>
	public Vector2 p1Velocity;
	public Vector2 p2Velocity;
	public float p1Rot;
	public float p2Rot;
	
	//Game Objects
	public Transform p1;
	public Transform p2;
	public Rigidbody2D[] p1Wreck;
	public Rigidbody2D[] p2Wreck;
	public Animator p1Animator;
	public Animator p2Animator;
	public Transform p1Missile;
	public Transform p2Missile;
	public bool p1MissileLaunched;
	public bool p2MissileLaunched;
	public float p1MissileTimer;
	public float p2MissileTimer;
	public float p1MissileSpeed;
	public float p2MissileSpeed;
	public Transform p1Explosion;
	public Transform p2Explosion;
	public Animator p1ExplosionAnimator;
	public Animator p2ExplosionAnimator;
	private Vector2 explosionDir;
	
	//Misc
	public int playerCount;
	public bool paused;
	/// <summary>
	/// P1's missile is mirrored on x so that it faces P2, who is on the negative-x side.
	/// </summary>
	private Vector3 p1MissileScale = new Vector3(-1.0f, 1.0f, 1.0f);
	private Vector3 missilePos = new Vector3(0.65f, -0.5f, 0.0f);
	private Vector3 missileLaunchPos = new Vector3(0.65f, -0.5f, 0.0f);
	private Vector3 p1MenuPos = new Vector3(5.0f, 3.0f, 0.0f);
	private Vector3 p2MenuPos = new Vector3(-5.0f, 3.0f, 0.0f);
	private Vector3 atGameOverPos = new Vector3(0.0f, 2.0f, 0.0f);
	private Vector3 atNormalPos = new Vector3(0.0f, 2.0f, 0.0f);
	/// <summary>
	/// Parking spot well below the play area for hidden ships, wrecks, explosions and spent
	/// missiles.
	/// </summary>
	private Vector2 objPool = new Vector2(0.0f, -50.0f);
	/// <summary>
	/// Vertical limits of the play area; they also set the ends of the diagonal lane each ship
	/// moves along.
	/// </summary>
	private float maxHeight = 7.0f;
	private float minHeight = -4.75f;
	/// <summary>
	/// Speed cap in units per frame; hitting a limit faster than crashVelocity destroys the ship.
	/// </summary>
	private float maxVelocity = 0.25f;
	private float crashVelocity = 0.2f;
	
	
	void Awake () {
		input2P = GetComponent<Input2P>();
		input1P = GetComponent<Input1P>();
		input0P = GetComponent<Input0P>();
		mainMenuScript = GetComponent<MainMenu>();
		spriteMaster = GetComponent<SpriteMaster>();
		soundMaster = GetComponent<SoundMaster>();
		admob = GetComponent<AdMob>();
		
		// These Find calls must run while the menus are still active, since Start hides them
		// afterwards.
		pauseMenu = GameObject.Find("PauseMenu");
		mainMenu = GameObject.Find("MainMenu");
		gameOver = GameObject.Find("GameOver");
		inGameHUD = GameObject.Find("InGameHUD");
		reallyQuit = GameObject.Find("ReallyQuit");
		actionText = GameObject.Find("ActionText");
		
		p1 = GameObject.Find ("P1").transform;
		p2 = GameObject.Find ("P2").transform;
		
		p1Animator = GameObject.Find ("P1").GetComponent<Animator>();
		p2Animator = GameObject.Find ("P2").GetComponent<Animator>();
		
		p1Missile = GameObject.Find ("P1Missile").transform;
		p2Missile = GameObject.Find ("P2Missile").transform;
		
		p1Explosion = GameObject.Find ("P1Explosion").transform;
		p2Explosion = GameObject.Find ("P2Explosion").transform;
		
		p1ExplosionAnimator = GameObject.Find ("P1Explosion").GetComponent<Animator>();
		p2ExplosionAnimator = GameObject.Find ("P2Explosion").GetComponent<Animator>();
	}
	
	void Start () {
		//game starts on menu, so start off the players paused
		//and save their initial position
		p1Pos = p1.position;
		p2Pos = p2.position;
		input2P.enabled = false;
		input1P.enabled = false;
		input0P.enabled = false;
		pauseMenu.SetActive(false);
		inGameHUD.SetActive(false);
		reallyQuit.SetActive(false);
		gameOver.SetActive(false);
		actionText.transform.position = atNormalPos;
		actionText.SetActive(false);
		// The game starts in one-player mode until the menu changes playerCount.
		playerCount = 1;
		soundMaster.PlaySoundEffect(11);
		// Requests the first ad and sets adCount to 1, so the first game start raises it to 2 and
		// the first finished match shows an ad.
		if(!paid){
			admob.RequestInterstitial();
			adRequested = true;
			adCount = 1;
		}
	}
	
	void Update () {
		if(!paused){
			// Dead ships are skipped, so setting p1Dead or p2Dead freezes a ship; ResetAll does
			// this before each countdown.
			if(!p1Dead){
				//save the last pos for the next function loop
				p1.position = p1Pos;
				
				
				//rotate based on last velocity
				p1Rot = Mathf.Lerp(p1Rot, p1Velocity.y * -120.0f, 10.0f * Time.deltaTime);
				p1.rotation = Quaternion.Euler(new Vector3(0, 0, p1Rot));
				if(p1Ascending){
					//increment velocity by gravity
					if(p1Velocity.y < maxVelocity){
						// Speeds up by 0.25 per second until it reaches maxVelocity, so going from
						// rest to the cap takes one second.
						p1Velocity.y+=(0.25f * Time.deltaTime);
						if(p1Velocity.y >= maxVelocity){
							p1Velocity.y = maxVelocity;
						}
					}
					//move y based upon velocity, change x relative to y axis
					p1Pos.y += p1Velocity.y;
					
					// Moves x in step with height so the ship slides along a slanted lane: y=-4.75
					// gives x=3, y=7 gives x=6.5, and y=1.125 gives 3+5.875*3.5/11.75=4.75.
					p1Pos.x = 3.0f + ( (p1Pos.y - minHeight)*(3.5f)/(maxHeight - minHeight) );
					
					//check if they hit the playfield, flip velocity
					if (p1Pos.y > maxHeight){
						// Above the top limit, a ship moving up faster than 0.2 crashes; a slower
						// one bounces back at -0.1. The position is not clamped, so the reversed
						// velocity has to carry it back inside.
						if(p1Velocity.y > crashVelocity){
							p1Velocity.y = -crashVelocity/2.0f;
							Crash (1, false);
						}
						else{
							p1Velocity.y = -crashVelocity/2.0f;
							soundMaster.PlaySoundEffect(1);
						}
					}
					else if (p1Pos.y < minHeight){
						// The bounce after hitting the side the ship is moving away from is
						// smaller, crashVelocity/3 (about 0.067) instead of crashVelocity/2.
						if(p1Velocity.y < -crashVelocity){
							p1Velocity.y = crashVelocity/3.0f;
							Crash (1, true);						
						}
						else{
							p1Velocity.y = crashVelocity/3.0f;	
							soundMaster.PlaySoundEffect(1);
						}
					}
				}
			 	else{
					if(p1Velocity.y > -maxVelocity){
						p1Velocity.y-=(0.25f * Time.deltaTime);
						if(p1Velocity.y <= -maxVelocity){
							p1Velocity.y = -maxVelocity;
						}
					}
					p1Pos.y += p1Velocity.y;
					
					p1Pos.x = 3.0f + ( (p1Pos.y - minHeight)*(3.5f)/(maxHeight - minHeight) );
					
						// While falling, the bottom limit is the main risk: a fall faster than 0.2
						// crashes, and a slower one bounces back up at 0.1.
						if (p1Pos.y < minHeight){
						if(p1Velocity.y < -crashVelocity){
							p1Velocity.y = crashVelocity/2.0f;
							Crash (1, true);						
						}
						else{
							p1Velocity.y = crashVelocity/2.0f;	
							soundMaster.PlaySoundEffect(1);
						}
					}
					else if (p1Pos.y > maxHeight){
						if(p1Velocity.y > crashVelocity){
							p1Velocity.y = -crashVelocity/3.0f;
							Crash (1, false);
						}
						else{
							p1Velocity.y = -crashVelocity/3.0f;
							soundMaster.PlaySoundEffect(1);
						}
					}
				}
			}
			
			if(!p2Dead){
				//save the last pos for the next function loop
				p2.position = p2Pos;
				
				
				//rotate based on last velocity
				p2Rot = Mathf.Lerp(p2Rot, p2Velocity.y * 120.0f, 10.0f * Time.deltaTime);
				p2.rotation = Quaternion.Euler(new Vector3(0, 0, p2Rot));
				if(p2Ascending){
					//increment velocity by gravity
					if(p2Velocity.y < maxVelocity){
						p2Velocity.y+=(0.25f * Time.deltaTime);
						if(p2Velocity.y >= maxVelocity){
							p2Velocity.y = maxVelocity;
						}
					}
					//move y based upon velocity, change x relative to y axis
					p2Pos.y += p2Velocity.y;
					
					// Mirror of P1's lane: x runs from -3 at the bottom to -6.5 at the top.
					p2Pos.x = -3.0f + ( (p2Pos.y - minHeight)*(-3.5f)/(maxHeight - minHeight) );
					
					//check if they hit the playfield
					if (p2Pos.y > maxHeight){
						if(p2Velocity.y > crashVelocity){
							p2Velocity.y = -crashVelocity/2.0f;
							Crash (2, false);
						}
						else{
							p2Velocity.y = -crashVelocity/2.0f;
							soundMaster.PlaySoundEffect(1);
						}
					}
					else if (p2Pos.y < minHeight){
						if(p2Velocity.y < -crashVelocity){
							p2Velocity.y = crashVelocity/3.0f;
							Crash (2, true);						
						}
						else{
							p2Velocity.y = crashVelocity/3.0f;	
							soundMaster.PlaySoundEffect(1);
						}
						
					}
				}
			 	else{
					if(p2Velocity.y > -maxVelocity){
						p2Velocity.y-=(0.25f * Time.deltaTime);
						if(p2Velocity.y <= -maxVelocity){
							p2Velocity.y = -maxVelocity;
						}
					}
					p2Pos.y += p2Velocity.y;
					
					p2Pos.x = -3.0f + ( (p2Pos.y - minHeight)*(-3.5f)/(maxHeight - minHeight) );
					
					if (p2Pos.y < minHeight){
						if(p2Velocity.y < -crashVelocity){
							p2Velocity.y = crashVelocity/2.0f;
							Crash (2, true);
						}
						else{
							p2Velocity.y = crashVelocity/2.0f;	
							soundMaster.PlaySoundEffect(1);
						}
					}
					else if (p2Pos.y > maxHeight){
						if(p2Velocity.y > crashVelocity){
							p2Velocity.y = -crashVelocity/3.0f;
							Crash (2, false);
						}
						else{
							p2Velocity.y = -crashVelocity/3.0f;
							soundMaster.PlaySoundEffect(1);
						}
					}
				}
			}
			
			//if P1 fired a missile
			if(p1MissileLaunched){
				// P1's missile starts at speed 0 and gains 75 units/s² in the negative direction,
				// so it reaches the -15 limit in about 0.2 s. The negative speed moves it along
				// its own left, toward P2.
				if(p1MissileSpeed > -15.0f){
					p1MissileSpeed+=(-75.0f * Time.deltaTime);
				}
				p1Missile.Translate(Vector3.right * p1MissileSpeed * Time.deltaTime);
				// Both branches count down the same way; once the 2-second timer runs out, the
				// missile is reattached to its ship.
				if(p1MissileTimer > 0.5f){
					p1MissileTimer-=Time.deltaTime;
				}
				else if(p1MissileTimer > 0.0f){
					p1MissileTimer-=Time.deltaTime;
				}
				else{
					//missile has detonated midair, so reset it
					p1MissileLaunched = false;
					// Reattaching puts the missile back at its rest spot on the ship. A missile
					// that hit its target was parked at objPool by GetHit, and it stays launched
					// but harmless until this timer runs out.
					p1Missile.parent = p1;
					p1Missile.localPosition = missilePos;
					p1Missile.localRotation = Quaternion.identity;
					p1Missile.localScale = p1MissileScale;
					// The reload sound plays only if the owner is still alive to use the missile.
					if(!p1Dead){
						soundMaster.PlaySoundEffect(3);
					}
				}
			}
			//if P2 fired a missile
			if(p2MissileLaunched){
				// P2's missile flies at a fixed 15 units/s from launch, so over its 2-second timer
				// it covers about 30 units.
				p2Missile.Translate(Vector3.right * 15.0f * Time.deltaTime);
				if(p2MissileTimer > 0.0f){
					p2MissileTimer-=Time.deltaTime;
				}
				else{
					//missile has flown too far, so reset it
					p2MissileLaunched = false;
					p2Missile.parent = p2;
					p2Missile.localPosition = missilePos;
					p2Missile.localRotation = Quaternion.identity;
					p2Missile.localScale = Vector3.one;
					if(!p2Dead){
						soundMaster.PlaySoundEffect(3);
					}
				}
			}
		}
	}
	
	void FixedUpdate () {
		if(p1MissileLaunched){
			if(!p2Dead){
				// A squared distance under 2 means the missile is within about 1.41 units of the
				// ship. The dead check stops a second hit on a ship that is already parked away.
				if((p1Missile.position - p2.position).sqrMagnitude < 2.0f){
					GetHit (2);
				}
			}
		}
		if(p2MissileLaunched){
			if(!p1Dead){
				if((p2Missile.position - p1.position).sqrMagnitude < 2.0f){
					GetHit (1);
				}
			}
		}
	}
	//prepares the missile to be fired at the correct point
	public void ReadyMissile(int missile){
		soundMaster.PlaySoundEffect(4);
		if(missile == 1){
			p1Missile.localPosition = missileLaunchPos;
		}
		else{
			p2Missile.localPosition = missileLaunchPos;
		}
	}
	
	public void CancelMissile(int missile){
		if(missile == 1){
			p1Missile.localPosition = missilePos;
		}
		else{
			p2Missile.localPosition = missilePos;
		}
	}
	
	void GetHit (int player){
		if (player == 1){
			// The explosion appears where the missile is. explosionDir points from the missile to
			// the ship, so Death throws the wreck away from the impact.
			p1Explosion.position = p2Missile.position;
			p1ExplosionAnimator.Play(0);
			explosionDir = p1.position - p2Missile.position;
			Death(1);
			// The missile is parked rather than reset; its launched flag stays set until its timer
			// expires in Update.
			p2Missile.position = objPool;
		}
		else{
			p2Explosion.position = p1Missile.position;
			p2ExplosionAnimator.Play(0);
			explosionDir = p2.position - p1Missile.position;
			Death(2);
			p1Missile.position = objPool;
		}
	}
	
	
	
	//if player dies, do some stuff
	void Crash (int player, bool up){
		if (player == 1){
			if(up){
				explosionDir = Vector2.up * 2.0f;
			}
			else{
				explosionDir = Vector2.up * -1.0f;
			}
			p1Explosion.position = p1.position;
			p1ExplosionAnimator.Play(0);
			Death(1);
		}
		else{
			if(up){
				explosionDir = Vector2.up * 2.0f;
			}
			else{
				explosionDir = Vector2.up * -1.0f;
			}
			p2Explosion.position = p2.position;
			p2ExplosionAnimator.Play(0);
			Death(2);
		}
	}
	
	void Death(int player){
		// When a dying ship had a missile readied, the missile is fired from where it was on the
		// ship, so a ship that dies can still take its opponent down with it.
		soundMaster.PlaySoundEffect(6);
		if(player == 1){
			if(playerCount == 0){
				if(input0P.p1ReadyToFire){
					p1MissileLaunched = true;
					p1Missile.parent = null;
					p1Missile.localScale = Vector3.one;
					p1MissileTimer = 2.0f;
					p1MissileSpeed = 0.0f;
					input0P.p1ReadyToFire = false;
					soundMaster.PlaySoundEffect(5);
				}
			}
			else if(playerCount == 1){
				if(input1P.p1ReadyToFire){
					p1MissileLaunched = true;
					p1Missile.parent = null;
					p1Missile.localScale = Vector3.one;
					p1MissileTimer = 2.0f;
					p1MissileSpeed = 0.0f;
					input1P.p1ReadyToFire = false;
					soundMaster.PlaySoundEffect(5);
				}
			}
			else if(playerCount == 2){
				if(input2P.p1ReadyToFire){
				p1MissileLaunched = true;
				p1Missile.parent = null;
				p1Missile.localScale = Vector3.one;
				p1MissileTimer = 2.0f;
				p1MissileSpeed = 0.0f;
				input2P.p1ReadyToFire = false;
				soundMaster.PlaySoundEffect(5);
				}
			}
			
			
			
			//deactivate the player's movement
			//move the player to his off position
			//death model
			p1Wreck[0].transform.position = p1Pos;
			p1Wreck[0].transform.rotation = p1.rotation;
			p1Wreck[0].isKinematic = false;
			p1Wreck[0].AddTorque(500.0f);
			p1Wreck[0].AddForce(explosionDir * 250.0f);
			
			p1Wreck[1].transform.position = p1Pos;
			p1Wreck[1].transform.rotation = p1.rotation;
			p1Wreck[1].isKinematic = false;
			p1Wreck[1].AddTorque(-500.0f);
			p1Wreck[1].AddForce(explosionDir * 250.0f);
			p1Dead = true;
			
			// Parking the ship and setting p1Dead stops Update from moving it.
			p1Pos = objPool;
			p1.position = p1Pos;
			
			// P1's button is updated only when a human controls P1, which is in modes 1 and 2;
			// P2's button is updated only in mode 2.
			if(playerCount > 0){
				spriteMaster.SwitchButton(0, 0);
			}
		}
		else{
			
			if(playerCount == 0){
				if(input0P.p2ReadyToFire){
					p2MissileLaunched = true;
					p2Missile.parent = null;
					p2Missile.localScale = Vector3.one;
					p2MissileTimer = 2.0f;
					p2MissileSpeed = 0.0f;
					input0P.p2ReadyToFire = false;
					soundMaster.PlaySoundEffect(5);
				}
			}
			else if(playerCount == 1){
				if(input1P.p2ReadyToFire){
					p2MissileLaunched = true;
					p2Missile.parent = null;
					p2Missile.localScale = Vector3.one;
					p2MissileTimer = 2.0f;
					p2MissileSpeed = 0.0f;
					input1P.p2ReadyToFire = false;
					soundMaster.PlaySoundEffect(5);
				}
			}
			else if(playerCount == 2){
				if(input2P.p2ReadyToFire){
				p2MissileLaunched = true;
				p2Missile.parent = null;
				p2Missile.localScale = Vector3.one;
				p2MissileTimer = 2.0f;
				p2MissileSpeed = 0.0f;
				input2P.p2ReadyToFire = false;
				soundMaster.PlaySoundEffect(5);
				}
			}
			
			
			
			//deactivate the player's movement
			//move the player to his off position
			//death model

			p2Wreck[0].transform.position = p2Pos;
			p2Wreck[0].transform.rotation = p2.rotation;
			p2Wreck[0].isKinematic = false;
			p2Wreck[0].AddTorque(-500.0f);
			p2Wreck[0].AddForce(explosionDir * 250.0f);
			
			p2Wreck[1].transform.position = p2Pos;
			p2Wreck[1].transform.rotation = p2.rotation;
			p2Wreck[1].isKinematic = false;
			p2Wreck[1].AddTorque(500.0f);
			p2Wreck[1].AddForce(explosionDir * 250.0f);
			p2Dead = true;
			
			p2Pos = objPool;
			p2.position = p2Pos;
			
			if(playerCount > 1){
				spriteMaster.SwitchButton(1, 2);
			}
		}
		// Only the first death of a round starts NextRound, because after the second death both
		// flags are true. This keeps one NextRound per round even when both ships die.
		if(!p1Dead || !p2Dead){
			StartCoroutine("NextRound");
		}
	}
	
	public void NewGame(){
		// The order matters: stopping coroutines first cancels any pending NextRound or countdown,
		// and ResetAll then leaves both ships dead at their menu positions until StartGame brings
		// them to life.
		spriteMaster.PrepareWrecks(1);
		spriteMaster.PrepareWrecks(2);
		
		gameOverBool = false;
		paused = false;
		StopAllCoroutines();
		ResetScores();
		ResetAll();
		//everything is now reset, so move the players!
		p1.parent = null;
		p2.parent = null;
		actionText.transform.position = atNormalPos;

		
		// The button layout matches who is human in each mode; mode 0 is played entirely by
		// Input0P.
		if(playerCount == 2){
			input2P.enabled = true;
			
			spriteMaster.SwitchButton(0, 0);
			spriteMaster.SwitchButton(1, 2);
		}
		else if(playerCount == 1){
			input1P.enabled = true;
			
			spriteMaster.SwitchButton(0, 0);
			spriteMaster.SwitchButton(1, 4);
		}
		else if(playerCount == 0){
			input0P.enabled = true;
			
			spriteMaster.SwitchButton(0, 4);
			spriteMaster.SwitchButton(1, 4);
		}
		
		// Velocity is zero after ResetAll, so only x changes here. It moves onto the lane: menu
		// height 3 gives x≈5.31 for P1 and -5.31 for P2.
		p1Pos.y += p1Velocity.y;
		p1Pos.x = 3.0f + ( (p1Pos.y - minHeight)*(3.5f)/(maxHeight - minHeight) );
		p1.position = p1Pos;
		
		p2Pos.y += p2Velocity.y;
		p2Pos.x = -3.0f + ( (p2Pos.y - minHeight)*(-3.5f)/(maxHeight - minHeight) );
		p2.position = p2Pos;
		
		
		mainMenuScript.enabled = false;
		mainMenu.SetActive(false);
		gameOver.SetActive(false);
		pauseMenu.SetActive(false);
		inGameHUD.SetActive(true);
		
		StartCoroutine("StartGame");
	}
	
	//this happens when a new game is started
	IEnumerator StartGame(){
		// Raises adCount to at most 2 and makes sure an ad is loading before the match ends.
		if(!paid){
			if(adCount < 2){
				adCount++;
			}
			if(!adRequested){
				admob.RequestInterstitial();
				adRequested = true;
			}
		}
		soundMaster.PlaySoundEffect(3);
		// Switches to song 2 unless sound[8] is already the current clip, so the music does not
		// restart.
		if(soundMaster.songSrc.clip != soundMaster.sound[8]){
			soundMaster.ChangeSong(2);
		}
		if(playerCount == 1){
			input1P.ResetTouches();
			spriteMaster.SwitchButton(0, 0);
		}
		else if(playerCount == 2){
			input2P.ResetTouches();
			spriteMaster.SwitchButton(0, 0);
			spriteMaster.SwitchButton(1, 2);
		}
		actionText.SetActive(true);
		spriteMaster.ChangeActionText(0);
		ReadyForRound();
		

		// Timeline: "ready" at 0 s, a sound at 0.2 s, "go" at 0.8 s, ships live at 1.2 s and the
		// text hidden at 1.4 s. During this time ReadyForRound keeps both ships frozen.
		yield return new WaitForSeconds(0.2f);
		
		soundMaster.PlaySoundEffect(9);

		yield return new WaitForSeconds(0.6f);
		
		//start the game in 0.4 seconds!
		spriteMaster.ChangeActionText(1);
		soundMaster.PlaySoundEffect(10);
		
		yield return new WaitForSeconds(0.4f);
		
		//give control to the players again
		p1Dead = false;
		p2Dead = false;
		
		yield return new WaitForSeconds(0.2f);
		
		//hide the ready text!
		actionText.SetActive(false);
		
	}
	
	IEnumerator NextRound(){
		// The score is only settled after this one-second wait, so if the survivor also dies
		// within that second, the round becomes a draw with no points.
		yield return new WaitForSeconds(1.0f);
		
		actionText.SetActive(true);
		
		if(p1Dead && p2Dead){
			spriteMaster.ChangeActionText(4);
			soundMaster.PlaySoundEffect(12);
			
		}
		else if(p1Dead){
			p2Score++;
			// The first player to 5 points wins the match; below 5 only the round result is shown.
			if(p2Score < 5){
				spriteMaster.ChangeActionText(3);
				soundMaster.PlaySoundEffect(14);
			}
			else{
				soundMaster.PlaySoundEffect(16);
				spriteMaster.ChangeActionText(6);
				spriteMaster.ChangeWinnerText(1);
			}
			spriteMaster.UpdateScore(p1Score, p2Score);
		}
		else if(p2Dead){
			p1Score++;
			if(p1Score < 5){
				spriteMaster.ChangeActionText(2);
				soundMaster.PlaySoundEffect(13);
			}
			else{
				soundMaster.PlaySoundEffect(15);
				spriteMaster.ChangeActionText(5);
				spriteMaster.ChangeWinnerText(0);
			}
			spriteMaster.UpdateScore(p1Score, p2Score);
		}
		
		// When neither player has 5, the coroutine shows the result for 1 s, hides it for 1 s, and
		// then runs the same ready/go countdown as StartGame.
		if(p1Score < 5 && p2Score < 5){
			yield return new WaitForSeconds(1.0f);
			
			//hide the you lose text
			actionText.SetActive(false);	
			
			yield return new WaitForSeconds(1.0f);
			
			//show ready
			actionText.SetActive(true);
			spriteMaster.ChangeActionText(0);
			ReadyForRound();
			soundMaster.PlaySoundEffect(9);
			
			yield return new WaitForSeconds(0.6f);
			spriteMaster.ChangeActionText(1);
			soundMaster.PlaySoundEffect(10);
			
			yield return new WaitForSeconds(0.4f);
		
			//go!!
			p1Dead = false;
			p2Dead = false;
			
			yield return new WaitForSeconds(0.2f);
			
			//hide the ready text!
			actionText.SetActive(false);
		}
		else{
			//check if we should display an ad
			if(!paid){
				// The ad is shown only when adCount has reached 2 by game starts. Resetting both
				// values makes StartGame request a new one.
				if(adCount >= 2){
					admob.ShowInterstitial();
					adRequested = false;
					adCount = 0;
				}
			}
			gameOverBool = true;
			actionText.transform.position = atGameOverPos;
			yield return new WaitForSeconds(1.0f);
			
			soundMaster.PlaySoundEffect(17);
			inGameHUD.SetActive(false);
			gameOver.SetActive(true);
			// Scores only reach 5 through the increments above, so exactly one player has 5 here.
			if(p1Score == 5){
				PlayerWinnerPos(1);
			}
			else{
				PlayerWinnerPos(2);
			}
			
			soundMaster.ChangeSong(1);
		}
	}
	
	/// <summary>
	/// Re-arms the computer-controlled ships with a random timer of 0.2–0.9 s: both in mode 0 and
	/// only P2 in mode 1. It then places the ships on their lanes at menu height, still dead until
	/// the countdown ends.
	/// </summary>
	public void ReadyForRound(){
		ResetAll();
		
		if(playerCount == 0){
			input0P.p1Timer = Random.Range(0.2f, 0.9f);
			input0P.p2Timer = Random.Range(0.2f, 0.9f);
		}
		else if(playerCount == 1){
			input1P.ResetTouches();
			input1P.p2Timer = Random.Range(0.2f, 0.9f);
			spriteMaster.SwitchButton(0, 0);
		}
		else if(playerCount == 2){
			input2P.ResetTouches();
			spriteMaster.SwitchButton(0, 0);
			spriteMaster.SwitchButton(1, 2);
		}
		
		p1Pos.y += p1Velocity.y;
		p1Pos.x = 3.0f + ( (p1Pos.y - minHeight)*(3.5f)/(maxHeight - minHeight) );
		p1.position = p1Pos;
		
		p2Pos.y += p2Velocity.y;
		p2Pos.x = -3.0f + ( (p2Pos.y - minHeight)*(-3.5f)/(maxHeight - minHeight) );
		p2.position = p2Pos;
	}
	
	public void BackToMenu(){
		// Stopping coroutines first makes sure a pending countdown cannot bring the ships to life
		// on the menu.
		StopAllCoroutines();
		ResetScores();
		ResetAll();
		actionText.transform.position = atNormalPos;
		// Switches to song 1 unless sound[7] is already playing.
		if(soundMaster.songSrc.clip != soundMaster.sound[7]){
			soundMaster.ChangeSong(1);
		}
		//everything is now reset, so move the players back to their original menu position within this function
		gameOverBool = false;
		input2P.enabled = false;
		input1P.enabled = false;
		input0P.enabled = false;
		mainMenuScript.enabled = true;
		pauseMenu.SetActive(false);
		gameOver.SetActive(false);
		mainMenu.SetActive(true);
		// The ships are parented to the menu, so they move with the menu while it is shown.
		p1.parent = mainMenu.transform;
		p2.parent = mainMenu.transform;
		actionText.SetActive(false);
		paused = false;
		
		if(!paid){
			if(adCount >= 2){
				admob.ShowInterstitial();
				adRequested = false;
				adCount = 0;
			}
		}
	}
	
	void ResetScores(){
		p1Score = 0;
		p2Score = 0;
		spriteMaster.UpdateScore(p1Score, p2Score);
	}
	
	/// <summary>
	/// Puts the round back to the state before launch: only the active input script's ready flags
	/// are cleared, and both ships are left dead so Update will not move them.
	/// </summary>
	void ResetAll(){
		//reset pre round conditions
		//misc bools
		if(playerCount == 0){
			input0P.p1ReadyToFire = false;
			input0P.p2ReadyToFire = false;
		}
		else if(playerCount == 1){
			input1P.p1ReadyToFire = false;
			input1P.p2ReadyToFire = false;
		}
		else if(playerCount == 2){
			input2P.p1ReadyToFire = false;
			input2P.p2ReadyToFire = false;
		}
		p1Dead = true;
		p2Dead = true;
		p1Ascending = false;
		p2Ascending = false;
		
		//Players positions and velocities set to 0
		p1Pos = p1MenuPos;
		p2Pos = p2MenuPos;
		p1.position = p1Pos;
		p2.position = p2Pos;
		p1Velocity = Vector2.zero;
		p2Velocity = Vector2.zero;
		p1Rot = 0.0f;
		p2Rot = 0.0f;
		p1.rotation = Quaternion.Euler(new Vector3(0, 0, p1Rot));
		p2.rotation = Quaternion.Euler(new Vector3(0, 0, p2Rot));
		
		//the missiles positions and velocities
		p1MissileLaunched = false;
		p1MissileSpeed = 0.0f;
		p1Missile.parent = p1;
		p1Missile.localPosition = missilePos;
		p1Missile.localRotation = Quaternion.identity;
		p1Missile.localScale = p1MissileScale;
		p1MissileTimer = 0.0f;
		
		p2MissileLaunched = false;
		p2MissileSpeed = 0.0f;
		p2Missile.parent = p2;
		p2Missile.localPosition = missilePos;
		p2Missile.localRotation = Quaternion.identity;
		p2Missile.localScale = Vector3.one;
		p2MissileTimer = 0.0f;
		
		//explosion resets
		p1Explosion.position = objPool;
		p2Explosion.position = objPool;
		
		//death resets

		p1Wreck[0].isKinematic = true;
		p1Wreck[0].transform.position = objPool;
		p1Wreck[1].isKinematic = true;
		p1Wreck[1].transform.position = objPool;
		
		p2Wreck[0].isKinematic = true;
		p2Wreck[0].transform.position = objPool;
		p2Wreck[1].isKinematic = true;
		p2Wreck[1].transform.position = objPool;
		
	}
	
	/// <summary>
	/// Hides the given ship: it is left dead at objPool with zero velocity and lean, and its
	/// missile is put back on it. NextRound calls this with the winner's number.
	/// </summary>
	void PlayerWinnerPos(int player){
		if(player == 1){
			p1Dead = true;
			p1Ascending = false;
			p1Pos = objPool;
			p1.position = p1Pos;
			p1Velocity = Vector2.zero;
			p1Rot = 0.0f;
			p1.rotation = Quaternion.Euler(new Vector3(0, 0, p1Rot));
			
			p1MissileLaunched = false;
			p1MissileSpeed = 0.0f;
			p1Missile.parent = p1;
			p1Missile.localPosition = missilePos;
			p1Missile.localRotation = Quaternion.identity;
			p1Missile.localScale = p1MissileScale;
			p1MissileTimer = 0.0f;
		}
		else{
			p2Dead = true;
			p2Ascending = false;
			p2Pos = objPool;
			p2.position = p2Pos;
			p2Velocity = Vector2.zero;
			p2Rot = 0.0f;
			p2.rotation = Quaternion.Euler(new Vector3(0, 0, p2Rot));
			
			p2MissileLaunched = false;
			p2MissileSpeed = 0.0f;
			p2Missile.parent = p2;
			p2Missile.localPosition = missilePos;
			p2Missile.localRotation = Quaternion.identity;
			p2Missile.localScale = Vector3.one;
			p2MissileTimer = 0.0f;
		}
	}
}
