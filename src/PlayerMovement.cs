/*
 * Runs the player in a timed level. Start turns on the level object picked by
 * MainMenuManager.LevelNum and loads its countdown. It also starts six Invoke loops that
 * reschedule themselves, one for each of regular, red, ice and power arrows, coins and shield
 * pickups. Update runs the clock in unscaled time, switches between normal speed and 0.12 slow
 * motion on touch press and release, clamps power, speeds up arrows every five seconds and drains
 * the shield bar. Trigger hits change power, the face children and the shield state. playOnce is
 * cleared by time-out, failure or completion, so only the first ending runs, and input and
 * collider changes stop after it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerMovement : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it points at the most recently awakened player.
	/// </summary>
	public static PlayerMovement instance;
	/// <summary>
	/// Lerp factor used by OnDrag: 1 moves straight to the touch target, and 0.2 (after an ice hit,
	/// until Release) moves a fifth of the way per call.
	/// </summary>
	private float moveSpeed = 1f;
	public Vector2 prevPos;
	private bool getBTNdown;
	/// <summary>
	/// Seconds since the face was last changed; it grows to just over 3, and NormalFace acts only
	/// at 3 or more.
	/// </summary>
	public float timer;
	private Vector2 prevRot;
	/// <summary>
	/// Kept in 0..100 by Update, which also shows it as text and as the PowerBar fill.
	/// </summary>
	public float power = 100f;
	/// <summary>
	/// True while the level is running; cleared once by time-out, LevelFailedConditions or
	/// levelCompConditions.
	/// </summary>
	public bool playOnce = true;
	public bool timePlay = true;
	/// <summary>
	/// Cleared on a regular or red arrow hit and set again by Wait, so input and the time-out are
	/// held back for that short gap.
	/// </summary>
	public bool unPauseCheck = true;
	public bool gamePlaySpeedCheck = true;
	public bool protection;
	public Canvas canvas;
	public GameObject Player;
	public Transform xPosLeft;
	public GameObject redArrow;
	public GameObject protectionShield;
	public GameObject ShieldBar;
	public GameObject PowerBar;
	private Vector3 mousePosition;
	public Transform[] fruitPos;
	public Vector2 spawnPosiiton;
	public Vector2 spawnPosiiton2;
	public float tempNum;
	public GameObject[] arrows;
	public GameObject[] redArrows;
	public GameObject[] freezArrows;
	public GameObject[] PowerArrows;
	public GameObject[] Coins;
	public GameObject[] Coins2;
	public GameObject[] Coins3;
	public GameObject[] Coins4;
	public GameObject[] Coins5;
	/// <summary>
	/// A delay is picked at random from these; element 0 shrinks during play, so it is drawn more
	/// quickly over time.
	/// </summary>
	public float[] fiveArrowsDelayTime;
	public float[] redArrowsDelayTime;
	public float[] freezArrowDelayTime;
 public float[] PowerArrowsDelayTime;
	public float[] coinDelayTime;
	public float[] shieldDelayTime;
	private Vector3 mousePrePos;
	private Vector3 mosueCurrentPos;
	private Vector3 playerCurrentPos;
	private float preMousePosX;
	private float prevMousePosY;
	public Text powerText;
	private float targetX;
	private float targetY;
	private bool whileChecker;
	public bool magnet;
	public bool bloodExplosionPos;
	public bool metalHitPos;
	public GameObject powerUpPart;
	public GameObject itemSparkle;
	public GameObject snowHard;
	public GameObject bloodExplosion;
	public GameObject emojiPos;
	public GameObject metalHit;
	public GameObject BloodDripping;
	public GameObject[] Emojis;
	/// <summary>
	/// Lane indices into arrows, stored by each special-arrow spawner so the other spawners can
	/// steer clear of them. They start at 0.
	/// </summary>
	private int redArrowLane;
	private int powerArrowLane;
	private int iceArrowLane;
	/// <summary>
	/// Accumulates scaled time up to 5 s, then triggers one difficulty step and resets.
	/// </summary>
	public float ArrowsSpeedTime;
	/// <summary>
	/// Time since the last coin spawn; coins need at least 0.3 s of it.
	/// </summary>
	public float itemTime;
	public AudioSource BloodExplosionAS;
	public AudioSource TickTockAS;
	public AudioClip BloodExplosionAC;
	public AudioClip CoinCollectAC;
	public AudioClip PowerUpAC;
	public AudioClip PrtotectionUpAC;
	public AudioClip MetalAC;
	public AudioClip LevelFailedAC;
	public AudioClip LevelCompleteAC;
	public AudioClip[] ItemCollectAC;
	private int coinIndex;
	public Transform parentCoinGameObject;
	/// <summary>
	/// Accumulates time between shield-drain ticks of about 0.05 s.
	/// </summary>
	public float protectionTime;
	/// <summary>
	/// Remaining level time in seconds, counted down in Update.
	/// </summary>
	public float tempTimer;
	public float timeOnLevelStart;
	public int[] LevelTime;
	public Text timeText;
	public bool ShieldAlreadyActivated;
	public bool doubleTouch;
	public bool isPaused;
	public GameObject activeLevel;
	/// <summary>
	/// These statics outlive a scene reload. Start reads them to resume a level after a reward
	/// continue.
	/// </summary>
	public static bool rewardedSceneReloaded;
	public static int[] currentItems;
	public static int[] totalItems;
	public static float lastTime;
	public bool hasContinued;
	void Awake ()
	{
		instance = this;
	}
	void Start () {
		#region Mapping leve time and activation staging
		// Each band of eight levels maps to one child group of Levels. For example, level 11 falls
		// in 9..16 and enables group 1, child 11 − 9 = 2. A LevelNum outside 1..40 matches no
		// case, leaving activeLevel unset.
		switch(MainMenuManager.LevelNum)
		{
			#region Level 1 - 8
			case int i when i <= 8 && i > 0:
				GamePlayManager.instance.Levels.transform.GetChild(0).GetChild(MainMenuManager.LevelNum - 1).gameObject.SetActive(true);
				activeLevel = GamePlayManager.instance.Levels.transform.GetChild(0).GetChild(MainMenuManager.LevelNum - 1).gameObject;
			break;
			#endregion
			#region Level 9 - 16
			case int i when i <= 16 && i > 8:
				// Overwrites the first Coins2.Length entries of Coins with this group's prefabs,
				// so Coins must be at least that long. Later entries keep their values.
				for (int a = 0; a < Coins2.Length; a++)
				{
					Coins[a] = Coins2[a];
				}
				GamePlayManager.instance.Levels.transform.GetChild(1).GetChild(MainMenuManager.LevelNum - 9).gameObject.SetActive(true);
				activeLevel = GamePlayManager.instance.Levels.transform.GetChild(1).GetChild(MainMenuManager.LevelNum - 9).gameObject;
			break;
			#endregion
			#region Level 17 - 24
			case int i when i <= 24 && i > 16:
				for (int a = 0; a < Coins3.Length; a++)
				{
					Coins[a] = Coins3[a];
				}
				GamePlayManager.instance.Levels.transform.GetChild(2).GetChild(MainMenuManager.LevelNum - 17).gameObject.SetActive(true);
				activeLevel = GamePlayManager.instance.Levels.transform.GetChild(2).GetChild(MainMenuManager.LevelNum - 17).gameObject;
			break;
			#endregion
			#region Level 25 - 32
			case int i when i <= 32 && i > 24:
				for (int a = 0; a < Coins4.Length; a++)
				{
					Coins[a] = Coins4[a];
				}
				GamePlayManager.instance.Levels.transform.GetChild(3).GetChild(MainMenuManager.LevelNum - 25).gameObject.SetActive(true);
				// Only levels 25..32 recolor the clock text.
				timeText.color = GamePlayManager.instance.TimeColor;
				activeLevel = GamePlayManager.instance.Levels.transform.GetChild(3).GetChild(MainMenuManager.LevelNum - 25).gameObject;
			break;
			#endregion
			#region Level 33 - 40
			case int i when i <= 40 && i > 32:
				for (int a = 0; a < Coins5.Length; a++)
				{
					Coins[a] = Coins5[a];
				}
				GamePlayManager.instance.Levels.transform.GetChild(4).GetChild(MainMenuManager.LevelNum - 33).gameObject.SetActive(true);
				activeLevel = GamePlayManager.instance.Levels.transform.GetChild(4).GetChild(MainMenuManager.LevelNum - 33).gameObject;
			break;
			#endregion
		}
		#endregion

		// LevelTime is indexed from 0, so level 1 reads LevelTime[0].
		tempTimer = LevelTime[MainMenuManager.LevelNum-1];
		timeOnLevelStart = LevelTime[MainMenuManager.LevelNum-1];
		// Each Start* call only schedules the first spawn; the matching handler schedules the next
		// one itself.
		StartFiveArrows();
		StartRedArrow();
		StartFreezArrows();
		StartPowerArrows();
		StartCoins();
		StartProtectionShield();
		playOnce = true;
		timePlay = true;
		unPauseCheck = true;
		gamePlaySpeedCheck = true;
		isPaused = false;
		ShieldAlreadyActivated = false;
		doubleTouch = false;
		hasContinued = false;
		// Resuming after a reward refills power and extends the saved time, e.g. lastTime 3 gives
		// 23 s. Item counts are restored from currentItems, which must hold at least as many
		// entries as the level's currentItemsCount.
		if (rewardedSceneReloaded)
		{
			rewardedSceneReloaded = false;
			hasContinued = true;
			power = 100;
			tempTimer = lastTime + 20;
			for (int i = 0; i < activeLevel.GetComponent<ItemCountLevels>().currentItemsCount.Length; i++)
			{
				activeLevel.GetComponent<ItemCountLevels>().currentItemsCount[i] = currentItems[i];
			}
		}
	}
	
	#region Enemey mechanics
		private void StartFiveArrows () {
			// Invoke delays run on scaled time. When timeScale is not 1 (slow motion), one extra
			// second is added to the drawn delay.
			if (Time.timeScale == 1)
			{
			Invoke("ReActive",fiveArrowsDelayTime[Random.Range(0,fiveArrowsDelayTime.Length)]);
			}
			else
			{
			Invoke("ReActive",fiveArrowsDelayTime[Random.Range(0,fiveArrowsDelayTime.Length)] + 1);
			}
		}
	#endregion
		private void OnApplicationPause(bool hasPaused)

		{

			// Going to the background triggers the same handling as the Pause button.
			if (hasPaused)

			{

				GamePlayManager.instance.Buttons("Pause");

			}

		}

	void Update () {
		// The countdown stops at 0.1 s instead of 0, and everything below that counts as time
		// over.
		if (tempTimer>0.1f)
		{
			if (timePlay)
			{
				// Unscaled time keeps the clock at real speed during slow motion.
				tempTimer -= Time.unscaledDeltaTime;
				// The ticking sound plays in the last 10 seconds while the level runs, and is
				// switched off once playOnce is cleared.
				if (tempTimer <= 10 && playOnce)
				{
					TickTockAS.enabled = true;
				}
				else if (!playOnce)
				{
					TickTockAS.enabled = false;
				}
			}
		}
		else
		{
			// Time-out runs once, because it clears playOnce, and it is skipped during the brief
			// post-hit wait. It restores normal speed, removes the shield and magnet, disables
			// both colliders so no more hits land, and shows face child 7.
			if (playOnce && unPauseCheck)
			{
				playOnce = false;
				TickTockAS.enabled = false;
				Time.timeScale = 1;
				Time.fixedDeltaTime = 0.02f;
				GamePlayManager.instance.MusicAS.enabled = false;

				AndroidAudioBypass.BypassAudioSource.instance.Play(7);
				ProtectionShieldOff();
				GamePlayManager.instance.ProtectionShieldOff();
				GamePlayManager.instance.DeActivateMagnet();
				GetComponent<CircleCollider2D>().enabled = false;
				GetComponent<PolygonCollider2D>().enabled = false;
				transform.GetChild(1).GetChild(6).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(5).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(4).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(7).gameObject.SetActive(true);
				GamePlayManager.instance.LevelFailedTimeOver();
			}
		}
		// The time is rounded to whole seconds first, so minutes and seconds agree: 65.3 s gives
		// "01:05", 9.4 s in the seconds part gives "09", 9.6 gives "10", and 59.6 s gives "01:00".
		float shownTime      = Mathf.Round(tempTimer);
		string minString     = (shownTime / 60) < 9.5f ? "0" : "";
		string secString     = (shownTime % 60) < 9.5f ? "0" : "";
		string minClockText  = Mathf.FloorToInt(shownTime / 60).ToString("f0");
		string secClockText  = (shownTime % 60).ToString("f0");
		timeText.text = minString + minClockText + ":" + secString + secClockText;

		
		// Speed switching is ignored once the level has ended or during the post-hit wait.
		if (playOnce && unPauseCheck)
		{
			#region Triggers for BulletTime and normal time
			// A press restores normal speed and records the touch point that OnDrag measures
			// movement from.
			if (Input.GetMouseButtonDown(0))
			{
				gamePlaySpeedCheck = true;
				preMousePosX = Input.mousePosition.x;
				prevMousePosY = Input.mousePosition.y;
				Time.timeScale = 1;
				Time.fixedDeltaTime = 0.02f;
			}
			if (Input.GetMouseButtonUp(0) && gamePlaySpeedCheck )
			{
				// Releasing enters slow motion. fixedDeltaTime is scaled by the same factor (0.12
				// × 0.02 = 0.0024) so physics steps stay as frequent per game second.
				Time.timeScale = 0.12f;
				Time.fixedDeltaTime = Time.timeScale * 0.02f;
			} 
			#endregion
		}
		#region On power zero conditions
		// Update may queue this Invoke on several frames before it fires, but
		// LevelFailedConditions checks playOnce, so only the first call acts.
		if (power <= 0)
		{
			power = 0;
			if (playOnce)
			{
				Invoke("LevelFailedConditions", 0.1f);
			}
		}
		if (power >= 100)
		{
			// Pickups can push power past 100, e.g. 90 + 20 = 110, and this clamps it back to 100.
			power = 100;
		} 
		#endregion
		#region Power text And Power Bar Stuff
		powerText.text = power.ToString();
		// A power of 45 gives a fill of 0.45.
		PowerBar.GetComponent<Image>().fillAmount = power/100;
		#endregion
		// timer advances only while no result panel is shown and face child 4 is hidden.
		if (!GamePlayManager.instance.completePanel.activeInHierarchy && !GamePlayManager.instance.failedPanel.activeInHierarchy && !transform.GetChild(1).GetChild(4).gameObject.activeInHierarchy && timer <= 3)
		{
			timer += Time.deltaTime;
		}
		if (ArrowsSpeedTime <= 5)
		{
			ArrowsSpeedTime += Time.deltaTime;
		}
		if (ArrowsSpeedTime >= 5)
		{
			#region Speeding up the arrows
			ArrowsSpeedTime = 0;
			// Every five seconds the first regular delay drops by 0.03 while it is at least 0.5.
			if (fiveArrowsDelayTime[0]>=0.5f)
			{
				fiveArrowsDelayTime[0]-=0.03f;
			}
			for (int i = 0; i < arrows.Length; i++)
			{
				// Regular arrow speeds rise by 2000 until they reach 38000 or more. Their
				// deActiveTime falls by 0.1 while it is 2.9 or more.
				if (arrows[i].GetComponent<LerpArrow>().arrowSpeed<38000)
				{
					arrows[i].GetComponent<LerpArrow>().arrowSpeed+=2000;
				}
				if (arrows[i].GetComponent<LerpArrow>().deActiveTime>=2.9f)
				{
					arrows[i].GetComponent<LerpArrow>().deActiveTime-=0.1f;
				}
			}
			// Only the first red and first ice arrows are sped up: red by 1800 up to 56200, ice by
			// 1334 up to 32000, with the ice deActiveTime shrinking while above 2.6.
			if (redArrows[0].GetComponent<LerpArrow>().arrowSpeed<56200)
			{
				redArrows[0].GetComponent<LerpArrow>().arrowSpeed+=1800;
			}
			if (freezArrows[0].GetComponent<LerpArrow>().arrowSpeed<32000)
			{
				freezArrows[0].GetComponent<LerpArrow>().arrowSpeed+=1334;
			}
			if (freezArrows[0].GetComponent<LerpArrow>().deActiveTime>2.6f)
			{
				freezArrows[0].GetComponent<LerpArrow>().deActiveTime-=0.1f;
			}

			#endregion
		}
		#region Item Clone After Time Delay Stuff
		// Stops a little past 1 s; ReStartCoins resets it on each spawn.
		if (itemTime <= 1)
		{
			itemTime += Time.deltaTime;
		}
		#endregion
		#region Protection deduction
		// Ticks come at least 0.05 s of scaled time apart. Each tick takes 0.0125 off the bar
		// (about 80 ticks from full) or 0.00735 with extra protection (about 136 ticks). The drain
		// stops at 0, but protection is only removed by ProtectionShieldOff.
		if (protectionTime <= 0.05 && protection)
		{
			protectionTime += Time.deltaTime;
		}
		if (protection && ShieldBar.GetComponent<Image>().fillAmount >0 && protectionTime >= 0.05f)
		{
			if (GamePlayManager.instance.ShieldExtraProtection)
			{
				ShieldBar.GetComponent<Image>().fillAmount -= 0.00735f;
			}
			else
			{
				ShieldBar.GetComponent<Image>().fillAmount -= 0.0125f;
			}
			protectionTime = 0;
		} 
		#endregion
	}
	#region Level Failed Conditions
		private void LevelFailedConditions()
		{
			// The playOnce guard makes repeated Invokes harmless and keeps this from running after
			// a win or time-out.
			if (playOnce)
			{
				playOnce = false;
				Time.timeScale = 1;
				Time.fixedDeltaTime = 0.02f;
				GamePlayManager.instance.MusicAS.enabled = false;

				AndroidAudioBypass.BypassAudioSource.instance.Play(7);

				#region Blood
				// The drip effect is parented to the player so it follows the fall, and it is
				// removed after 10 s.
				GameObject TempBloodDripping = Instantiate(BloodDripping);
				TempBloodDripping.transform.SetParent(transform, false);	
				TempBloodDripping.transform.position = transform.position;
				Destroy(TempBloodDripping,10);
				#endregion
				LerpArrow.instance.updateCheck = false;
				ProtectionShieldOff();
				GamePlayManager.instance.ProtectionShieldOff();
				GamePlayManager.instance.DeActivateMagnet();
				GetComponent<CircleCollider2D>().enabled = false;
				GetComponent<PolygonCollider2D>().enabled = false;
				// The animator is disabled and the player is rotated to −90°, then a Rigidbody2D
				// with gravity scale 10 is added so the character drops.
				transform.GetChild(1).GetComponent<Animator>().enabled = false;
				transform.eulerAngles = new Vector3 (transform.eulerAngles.x,transform.eulerAngles.y,-90);
				gameObject.AddComponent<Rigidbody2D>().gravityScale = 10;
				transform.GetChild(1).GetChild(6).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(7).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(5).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(4).gameObject.SetActive(true);
                // Switching the child off and back on makes it enable again even if it was already
                // active.
                transform.GetChild(1).GetChild(4).GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).GetChild(4).GetChild(0).gameObject.SetActive(true);
				GamePlayManager.instance.LevelFailed();
				Destroy(GamePlayManager.instance.TempBird,10);	
			}
		}
	#endregion
	#region Level Complete Conditions
		/// <summary>
		/// Public so other code can end the level in a win. Because it clears playOnce, a later
		/// failure or time-out cannot also run.
		/// </summary>
		public void levelCompConditions()
		{
			if (playOnce)
			{
				playOnce = false;
				Time.timeScale = 1;
				Time.fixedDeltaTime = 0.02f;
				#region part
				GameObject TemppowerUpPart = Instantiate(powerUpPart);
				TemppowerUpPart.transform.SetParent(transform, false);	
				TemppowerUpPart.transform.position = transform.position;
				Destroy(TemppowerUpPart,10);
				#endregion
				LerpArrow.instance.updateCheck = false;
				GamePlayManager.instance.MusicAS.enabled = false;

				AndroidAudioBypass.BypassAudioSource.instance.Play(8);
				ProtectionShieldOff();
				GamePlayManager.instance.ProtectionShieldOff();
				GamePlayManager.instance.DeActivateMagnet();
				// Zeroes animator layer 1.
				transform.GetChild(1).gameObject.GetComponent<Animator>().SetLayerWeight(1,0f);
				GetComponent<CircleCollider2D>().enabled = false;
				GetComponent<PolygonCollider2D>().enabled = false;
				// The new Rigidbody2D is pushed upward with a force of 11000.
				gameObject.AddComponent<Rigidbody2D>().AddForce(Vector2.up * 11000);
				transform.GetChild(1).GetChild(4).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(6).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(7).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(5).gameObject.SetActive(true);
				Destroy(GamePlayManager.instance.TempBird,10);


			}
		}
	#endregion
	#region enemies Start and reStart Coroutine(five arrows)

		public void ReActive () {
			// When regular arrows are blocked nothing spawns, but the loop still reschedules at
			// the end.
			if ( !GamePlayManager.instance.BlockRegularActivated)
			{
			
			// The lane is redrawn only if some arrow is idle. Up to 1000 draws look for an idle
			// lane that differs from all three stored special lanes, even if those arrows are no
			// longer active. After that, the last draw stands.
			int lane = Random.Range(0,arrows.Length);
			for (int i = 0; i < arrows.Length; i++)
			{
				if (!arrows[i].gameObject.activeInHierarchy)
				{
					int tries = 1000;
					while (tries > 0)
					{
						if (arrows[lane].activeInHierarchy || lane == redArrowLane || lane == powerArrowLane || lane == iceArrowLane)
						{
							lane = Random.Range(0,arrows.Length);
							tries--;
						}
						else
						{
							tries=0;
							break;
						}
					}
					break;
				}
			}
			// This check stops a lane whose arrow is already flying from being restarted when no
			// free lane was found.
			if (!arrows[lane].activeInHierarchy)
			{
				arrows[lane].SetActive(true);
				// One of the first three children is shown at random.
				arrows[lane].transform.GetChild(Random.Range(0,3)).gameObject.SetActive(true);
				arrows[lane].GetComponent<LerpArrow>().FakeStart();
			}
			
			}
			StartFiveArrows();
		}
	#endregion

	#region Power Up arrows Stuff
    private void StartPowerArrows()
	{
		if (Time.timeScale == 1)
		{
		Invoke("ReActivePowerArrows",PowerArrowsDelayTime[Random.Range(0,PowerArrowsDelayTime.Length)]);
		}
		else
		{
		Invoke("ReActivePowerArrows",PowerArrowsDelayTime[Random.Range(0,PowerArrowsDelayTime.Length )] + 1);
		}
	}
	private void ReActivePowerArrows()
	{
		// An integer Random.Range with equal bounds returns the lower bound, so the index is
		// always 0.
		int powerArrowIndex = Random.Range(0,0);
		powerArrowLane = Random.Range(0,arrows.Length);
			for (int i = 0; i < arrows.Length; i++)
			{
				if (!arrows[i].gameObject.activeInHierarchy)
				{
					int tries = 1000;
					while (tries > 0)
					{
						// A power arrow avoids red or ice lanes only while those arrows are
						// active, unlike ReActive, which avoids the stored lanes outright.
						if (arrows[powerArrowLane].gameObject.activeInHierarchy || (redArrows[0].activeInHierarchy && powerArrowLane == redArrowLane) || (freezArrows[0].activeInHierarchy && powerArrowLane == iceArrowLane))
						{
							powerArrowLane = Random.Range(0,arrows.Length);
							tries--;
						}
						else
						{
							tries=0;
							break;
						}
					}
					break;
				}
			}

		if (!PowerArrows[powerArrowIndex].activeInHierarchy)
		{
			PowerArrows[powerArrowIndex].gameObject.SetActive(true);
			// Spawning means placing the power arrow at the local position of the chosen lane's
			// regular arrow.
			PowerArrows[powerArrowIndex].transform.localPosition = arrows[powerArrowLane].transform.localPosition;
			PowerArrows[powerArrowIndex].GetComponent<LerpArrow>().FakeStart();
		}
		
	    StartPowerArrows();
	}
	
	#endregion
	#region Ice Arrows Stuff
		private void StartFreezArrows () {
			if (Time.timeScale == 1)
			{
			Invoke("ReActiveFreezArrows",freezArrowDelayTime[Random.Range(0,freezArrowDelayTime.Length)]);
			}
			else
			{
					// In slow motion the ice delay gets 2.5 extra seconds instead of 1.
					Invoke("ReActiveFreezArrows",freezArrowDelayTime[Random.Range(0,freezArrowDelayTime.Length)] + 2.5f);
			}

		}
		private void ReActiveFreezArrows ()
		{
			if ( !GamePlayManager.instance.BlockIceActivated)
			{
			// Each ice arrow draws its own lane, so iceArrowLane ends up holding the lane of the
			// last ice arrow handled.
			for (int a = 0; a < freezArrows.Length; a++)
			{
			iceArrowLane = Random.Range(0,arrows.Length);
			for (int i = 0; i < arrows.Length; i++)
			{
				if (!arrows[i].gameObject.activeInHierarchy)
				{
					int tries = 1000;
					while (tries > 0)
					{
						if (arrows[iceArrowLane].gameObject.activeInHierarchy || (redArrows[0].activeInHierarchy && iceArrowLane == redArrowLane) || (PowerArrows[0].activeInHierarchy && iceArrowLane == powerArrowLane))
						{
							iceArrowLane = Random.Range(0,arrows.Length);
							tries--;
						}
						else
						{
							tries=0;
							break;
						}
					}
					break;
				}
			}
		if (!freezArrows[a].activeInHierarchy)
		{
			freezArrows[a].SetActive(true);
			freezArrows[a].transform.GetChild(0).gameObject.SetActive(true);
			freezArrows[a].transform.localPosition = arrows[iceArrowLane].transform.localPosition;
			freezArrows[a].GetComponent<LerpArrow>().FakeStart();
		}
			}
			}
			
			StartFreezArrows();
		}
	#endregion
	#region Red Arrow (Black Arrow) Stuff
		private void StartRedArrow () {
			if (Time.timeScale == 1)
			{
					Invoke("ReActiveRedArrow",redArrowsDelayTime[Random.Range(0,redArrowsDelayTime.Length)]);
			}
			else
			{
					Invoke("ReActiveRedArrow",redArrowsDelayTime[Random.Range(0,redArrowsDelayTime.Length)] + 1);
			}

		}
		public void ReActiveRedArrow () {
			if ( !GamePlayManager.instance.BlockRedActivated)
			{
			for (int a = 0; a < redArrows.Length; a++)
			{
			// redArrowLane is stored so the other spawners can avoid this lane.
			redArrowLane = Random.Range(0,arrows.Length);
			for (int i = 0; i < arrows.Length; i++)
			{
				if (!arrows[i].gameObject.activeInHierarchy)
				{
					int tries = 1000;
					while (tries > 0)
					{
						// Red lanes avoid a busy regular arrow and the power or ice lane while
						// that arrow is active.
						if (arrows[redArrowLane].gameObject.activeInHierarchy || (PowerArrows[0].activeInHierarchy && redArrowLane == powerArrowLane) || (freezArrows[0].activeInHierarchy && redArrowLane == iceArrowLane))
						{
							redArrowLane = Random.Range(0,arrows.Length);
							tries--;
						}
						else
						{
							tries=0;
							break;
						}
					}
					break;
				}
			}

				if (!redArrows[a].activeInHierarchy)
				{
					redArrows[a].SetActive(true);
					redArrows[a].transform.GetChild(0).gameObject.SetActive(true);
					redArrows[a].transform.localPosition = arrows[redArrowLane].transform.localPosition;
					redArrows[a].GetComponent<LerpArrow>().FakeStart();
				}
			}	
		
			}
			StartRedArrow();
		}
	#endregion

	#region Coins Stuff
	public void StartCoins()
	{
		// Unlike the arrow loops, this delay is not lengthened in slow motion.
		Invoke("ReStartCoins", coinDelayTime[Random.Range(0,coinDelayTime.Length)]);
	}
	public void ReStartCoins()
	{
		// Instantiate names clones "<prefab>(Clone)", so GameObject.Find on that name tells
		// whether a prefab's coin is already on screen, allowing one live coin per prefab. Of the
		// four attempts per call, only the first can spawn: spawning resets itemTime to 0, which
		// fails the 0.3 s check on the rest of the same call.
		for (int i = 0; i < 4; i++)
		{
			coinIndex = Random.Range(0,Coins.Length);
			for (int x = 0; x < Coins.Length; x++)
			{
				if (GameObject.Find(Coins[x].name+"(Clone)")==null)
				{
					int tries = 1000;
					while (tries > 0)
					{
						if (GameObject.Find(Coins[coinIndex].name+"(Clone)")!=null)
						{
							coinIndex = Random.Range(0,Coins.Length);
							tries--;
						}
						else
						{
							tries=0;
							break;
						}
					}
					break;
				}
			}
			if (GameObject.Find(Coins[coinIndex].name+"(Clone)")==null && itemTime >= 0.3f)
			{
				Instantiate(Coins[coinIndex],Coins[coinIndex].transform.position,Coins[coinIndex].transform.rotation);
				itemTime=0;
			}
		}
		StartCoins();
	}
	#endregion
	#region Sheld Stuff
		private void StartProtectionShield()
		{
			Invoke("ReStartProtectionShield", shieldDelayTime[Random.Range(0,shieldDelayTime.Length)]);
		}
		private void ReStartProtectionShield()
		{
			// The pickup reappears only when the manager reports no shield in use.
			if (!GamePlayManager.instance.ShieldAlreadyActivated)
			{
				protectionShield.SetActive(true);
			}
			StartProtectionShield();
		}
	#endregion
	#region Collision Stuff
	public void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "Coin")
		{
			// These two coin names play sound 2. Any other coin plays sound 0 three times in four
			// and sound 1 otherwise.
			if (col.gameObject.name == "Coin(Clone)" || col.gameObject.name == "Coin 1(Clone)")
			{
				AndroidAudioBypass.BypassAudioSource.instance.Play(2);
			}
			else
			{
				int i = Random.Range(0,4);
				if (i >= 0 && i < 3)
				{
					AndroidAudioBypass.BypassAudioSource.instance.Play(0);
				}
				else
				{
					AndroidAudioBypass.BypassAudioSource.instance.Play(1);
				}
			}
			// Destroy takes effect after the current update, so col.name can still be matched
			// below. Names include the "(Clone)" suffix.
			Destroy(col.gameObject);

			for (int i = 0; i < ItemCountLevels.instance.totalItemsNames.Length; i++)
			{
				if (col.name == ItemCountLevels.instance.totalItemsNames[i])
				{
					ItemCountLevels.instance.currentItemsCount[i]++;
					break;
				}
			}
			timer = 0;
			transform.GetChild(1).GetChild(4).gameObject.SetActive(false);
			transform.GetChild(1).GetChild(6).gameObject.SetActive(false);
			transform.GetChild(1).GetChild(7).gameObject.SetActive(false);
			transform.GetChild(1).GetChild(5).gameObject.SetActive(true);
			Invoke("NormalFace",3);
		}
		#region Arrows Collision
		if (col.gameObject.tag == "FiveArrows")
		{
			// An unshielded hit costs 15 power, resets timer and shows face child 6.
			// bloodExplosionPos is raised on an unprotected hit and metalHitPos on a shielded one;
			// neither is cleared here.
			if (!protection)
			{
				power -= 15;
				timer = 0;
				transform.GetChild(1).GetChild(4).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(7).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(5).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(6).gameObject.SetActive(true);
				Invoke("NormalFace",3);
				bloodExplosionPos = true;
			}
			else
			{
				metalHitPos = true;
			}
			// Input and the time-out pause until Wait finishes.
			unPauseCheck = false;
			StartCoroutine(Wait());
			// The arrow's children are hidden while the arrow object itself stays active.
			for (int i = 0; i < col.gameObject.transform.childCount; i++)
			{
				col.gameObject.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		if (col.gameObject.tag == "RedArrows")
		{
			if (!protection)
			{
				power -= 10;
				timer = 0;
				transform.GetChild(1).GetChild(4).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(7).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(5).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(6).gameObject.SetActive(true);
				Invoke("NormalFace",3);
				bloodExplosionPos = true;
			}
			else
			{
				metalHitPos = true;
			}
			unPauseCheck = false;
			StartCoroutine(Wait());
			for (int i = 0; i < col.gameObject.transform.childCount; i++)
			{
				col.gameObject.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		if (col.gameObject.tag == "SlowArrows")
		{
			// The slowdown applies only without a shield, but Release still runs 2 s later either
			// way.
			if (!protection)
			{
				moveSpeed = 0.2f;
				timer = 0;
				transform.GetChild(1).GetChild(4).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(7).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(5).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(6).gameObject.SetActive(true);
				Invoke("NormalFace",3);
				bloodExplosionPos = true;

			}
			else
			{
				metalHitPos = true;
			}
			Invoke("Release",2);
			// The frost overlay is placed at the canvas centre and removed after 3 s.
			GameObject TempSnowHard = Instantiate(snowHard,new Vector3(0,0,0),snowHard.transform.rotation);
			TempSnowHard.transform.SetParent(canvas.transform,false);
			TempSnowHard.transform.localPosition = new Vector3(0,0,0);
			Destroy(TempSnowHard,3);
			for (int i = 0; i < col.gameObject.transform.childCount; i++)
			{
				col.gameObject.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		#endregion
		#region Powerup arrow Collision
		if (col.gameObject.tag == "PowerUpArrows")
		{
			#region Sound
			AndroidAudioBypass.BypassAudioSource.instance.Play(4);
			#endregion
			// The power arrow is hidden and gives +20 power, which Update caps at 100.
			col.gameObject.SetActive(false);
			power += 20;
			timer = 0;
			transform.GetChild(1).GetChild(4).gameObject.SetActive(false);
			transform.GetChild(1).GetChild(6).gameObject.SetActive(false);
			transform.GetChild(1).GetChild(7).gameObject.SetActive(false);
			transform.GetChild(1).GetChild(5).gameObject.SetActive(true);
			Invoke("NormalFace",3);
			GameObject TemppowerUpPart = Instantiate(powerUpPart);
			TemppowerUpPart.transform.SetParent(transform, false);	
			TemppowerUpPart.transform.position = transform.position;
			Destroy(TemppowerUpPart,3);
		}
		#endregion
		#region Protection Shield Collision
		if (col.gameObject.tag == "ProtectionShield")
		{
			col.gameObject.SetActive(false);
			// A pickup touched while the manager's shield flag is set is hidden without effect.
			if (!GamePlayManager.instance.ShieldAlreadyActivated)
			{
				ShieldAlreadyActivated = true;
				AndroidAudioBypass.BypassAudioSource.instance.Play(3);
				transform.GetChild(1).GetChild(8).gameObject.SetActive(true);
				transform.GetChild(1).GetChild(9).gameObject.SetActive(true);
				transform.GetChild(1).GetChild(9).gameObject.GetComponent<Image>().fillAmount = 1;
				GamePlayManager.instance.Shieldbool = true;
				GamePlayManager.instance.ShieldBtn.GetComponent<Button>().interactable = true;

				// While shielded, the player uses the circle collider in place of the polygon one.
				// The shield ends after 5 s of scaled time, and the face is held for 5 s to match.
				GetComponent<PolygonCollider2D>().enabled = false;
				GetComponent<CircleCollider2D>().enabled = true;
				protection = true;
				Invoke("ProtectionShieldOff",5);
				timer = 0;
				transform.GetChild(1).GetChild(4).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(6).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(7).gameObject.SetActive(false);
				transform.GetChild(1).GetChild(5).gameObject.SetActive(true);
				Invoke("NormalFace",5);
				GameObject TemppowerUpPart = Instantiate(powerUpPart);
				TemppowerUpPart.transform.SetParent(transform, false);	
				TemppowerUpPart.transform.position = transform.position;
				Destroy(TemppowerUpPart,2);
			}

		} 
		#endregion
	} 
	#endregion
	#region Protection Shiled Stuff
		private void ProtectionShieldOff()
		{
			ShieldAlreadyActivated = false;
			protection = false;
			transform.GetChild(1).GetChild(8).gameObject.SetActive(false);
			transform.GetChild(1).GetChild(9).gameObject.SetActive(false);
			GamePlayManager.instance.ShieldBtn.GetComponent<Button>().interactable = false;
			GamePlayManager.instance.Shieldbool = false;
			// The polygon collider returns only while the level runs, so the ending paths, which
			// clear playOnce first, keep both colliders off.
			if (playOnce)
			{
				GetComponent<CircleCollider2D>().enabled = false;
				GetComponent<PolygonCollider2D>().enabled = true;
			}
		}
	#endregion
    private void Release()
	{
		moveSpeed = 1;
	}
	#region Face by power level
	void NormalFace()
	{
		// Several Invokes may be pending, and only one that comes after 3 s without a newer event
		// acts. For example, a hit at 0 s and a coin at 2 s reset timer; the call at 3 s sees
		// about 1 s and does nothing, and the one at 5 s restores the face.
		if (playOnce && timer >= 3)
		{
			#region Power Levels
			// Above 50 power shows face child 4; 50 or less shows child 7.
			if (power > 50)
			{
					transform.GetChild(1).GetChild(6).gameObject.SetActive(false);
					transform.GetChild(1).GetChild(7).gameObject.SetActive(false);
					transform.GetChild(1).GetChild(5).gameObject.SetActive(false);
					transform.GetChild(1).GetChild(4).gameObject.SetActive(true);
			}
			else if (power <= 50)
			{
					transform.GetChild(1).GetChild(6).gameObject.SetActive(false);
					transform.GetChild(1).GetChild(5).gameObject.SetActive(false);
					transform.GetChild(1).GetChild(4).gameObject.SetActive(false);
					transform.GetChild(1).GetChild(7).gameObject.SetActive(true);
			}
			#endregion
		}
	} 
	#endregion

	#region OnDrag Stuff
	public void OnDrag () {
		// Only the touch with fingerId 0 moves the player, and only while play and input are
		// allowed.
		if (playOnce && unPauseCheck && Input.touchCount > 0 )
		{
			if(Input.GetTouch(0).fingerId == 0){
				// Both branches reduce to x + (touch.x − previous x). If the positions are equal,
				// the targets keep their last values.
				if(preMousePosX < Input.GetTouch(0).position.x){
					targetX = transform.position.x;
					targetX -= (preMousePosX - Input.GetTouch(0).position.x);
				}
				else if(preMousePosX > Input.GetTouch(0).position.x){
					targetX = transform.position.x;
					targetX += (Input.GetTouch(0).position.x - preMousePosX);
				}
				if(prevMousePosY < Input.GetTouch(0).position.y){
					targetY = transform.position.y;
					targetY -= (prevMousePosY - Input.GetTouch(0).position.y);
				}
				else if(prevMousePosY > Input.GetTouch(0).position.y){
					targetY = transform.position.y;
					targetY += (Input.GetTouch(0).position.y - prevMousePosY);
				}
				// Targets are clamped to 1..Screen.width and 1..Screen.height, so position is
				// treated in screen pixel units.
				if(targetX <= 0){
					targetX = 1f;
				}
				else if(targetX >= Screen.width){
					targetX = Screen.width;
				}
				if(targetY <= 0){
					targetY = 1f;
				} 
				else if(targetY >= Screen.height){
					targetY = Screen.height;
				}
				
				// With moveSpeed 0.2, x = 100 and a target of 150 give 110.
				transform.position = Vector2.Lerp(transform.position,new Vector2(targetX, targetY),moveSpeed);																																							
				// Storing the touch makes the next call move by only the new finger motion.
				preMousePosX = Input.GetTouch(0).position.x;
				prevMousePosY = Input.GetTouch(0).position.y;
			}
		}
	}
	#endregion
	public void BeginDrag()
	{

	}
	#region Wait After Collision
	IEnumerator Wait()
	{
		// The 0.01 s wait runs on scaled time, so it lasts about 0.083 s of real time in slow
		// motion.
		yield return new WaitForSeconds(0.01f);
		unPauseCheck = true;
	} 
	#endregion
}
