/*
 * Moves an arrow down the screen and checks each frame whether it hits the player or falls off the
 * bottom. Other code must call FakeStart to set the fall velocity. A hit on the player shows a
 * blood or metal effect, chosen by flags on PlayerMovement. OnDisable resets the arrow so the same
 * object can be reused.
 */
using AndroidAudioBypass;
using UnityEngine;

public class LerpArrow : MonoBehaviour
{
	public static Vector2 prevPos;

	public static LerpArrow instance;

	public int screenSide;

	public float timer;

	public Vector2 originalPos;

	public float deActiveTime;

	public float arrowSpeed;

	public RaycastHit2D hit2d;

	private GameObject bloodEffect;

	private GameObject metalEffect;

	private Rigidbody2D rb2D;

	private Vector2 playerStartPos;

	public float posY;

	public bool updateCheck;

	private void OnEnable()
	{
	}

	public void Start()
	{
		instance = this;
		originalPos = base.transform.localPosition;
		// posY is the starting anchored height. Update turns the arrow off once it falls to the
		// same distance below the anchor.
		posY = GetComponent<RectTransform>().anchoredPosition.y;
		updateCheck = true;
	}

	public void FakeStart()
	{
		rb2D = GetComponent<Rigidbody2D>();
		// When VelocityFixValue is negative, the divisor depends on the tag. For example, with
		// arrowSpeed 500 and VelocityFixValue -0.1, the speed term is 500 - 110 = 390, giving a
		// velocity of -5.2 for RedArrows, -6.5 for FiveArrows and -7.8 otherwise.
		if (GamePlayManager.instance.VelocityFixValue < 0f)
		{
			if (base.tag == "RedArrows")
			{
				rb2D.velocity = new Vector2(0f, -(arrowSpeed + GamePlayManager.instance.VelocityFixValue * 1100f) / 75f);
			}
			else if (base.tag == "FiveArrows")
			{
				rb2D.velocity = new Vector2(0f, -(arrowSpeed + GamePlayManager.instance.VelocityFixValue * 1100f) / 60f);
			}
			else
			{
				rb2D.velocity = new Vector2(0f, -(arrowSpeed + GamePlayManager.instance.VelocityFixValue * 1100f) / 50f);
			}
		}
		else
		{
			rb2D.velocity = new Vector2(0f, -(arrowSpeed + GamePlayManager.instance.VelocityFixValue * 1100f) / 50f);
		}
	}

	private void OnDisable()
	{
		if (base.gameObject.tag == "FiveArrows")
		{
			for (int i = 0; i < base.transform.childCount; i++)
			{
				base.transform.GetChild(i).gameObject.SetActive(value: false);
			}
		}
		// Putting the arrow back at originalPos lets it start from its first position when it is
		// turned on again.
		base.transform.localPosition = originalPos;
	}

	private void DeActive()
	{
		base.gameObject.SetActive(value: false);
	}

	private void Update()
	{
		if (updateCheck && base.gameObject.tag != "PowerUpArrows")
		{
			// Cast fills at most these 20 slots. Unused slots keep a null collider, so the loop
			// skips them.
			RaycastHit2D[] hits = new RaycastHit2D[20];
			GetComponent<Collider2D>().Cast(Vector2.down, hits);
			for (int i = 0; i < hits.Length; i++)
			{
				if (hits[i].collider == null || hits[i].collider.name != "Player")
				{
					continue;
				}
				// PlayerMovement's flags are cleared here, so each one gives only one effect. If
				// neither flag is set, the loop still stops at the first player hit and the arrow
				// keeps falling.
				if (PlayerMovement.instance.bloodExplosionPos)
				{
					GameObject explosion = Object.Instantiate(PlayerMovement.instance.bloodExplosion, PlayerMovement.instance.bloodExplosion.transform.position, PlayerMovement.instance.bloodExplosion.transform.rotation);
					explosion.transform.SetParent(PlayerMovement.instance.canvas.transform, worldPositionStays: false);
					explosion.transform.position = hits[i].point;
					Object.Destroy(explosion, 1f);
					PlayerMovement.instance.bloodExplosionPos = false;
					base.gameObject.SetActive(value: false);
					BypassAudioSource.instance.Play(5);
				}
				else if (PlayerMovement.instance.metalHitPos)
				{
					GameObject metalHit = Object.Instantiate(PlayerMovement.instance.metalHit, PlayerMovement.instance.metalHit.transform.position, PlayerMovement.instance.metalHit.transform.rotation);
					metalHit.transform.SetParent(PlayerMovement.instance.canvas.transform, worldPositionStays: false);
					metalHit.transform.position = hits[i].point;
					Object.Destroy(metalHit, 1f);
					PlayerMovement.instance.metalHitPos = false;
					base.gameObject.SetActive(value: false);
					BypassAudioSource.instance.Play(6);
				}
				break;
			}
		}
		if (base.gameObject != null && GetComponent<RectTransform>().anchoredPosition.y <= -posY)
		{
			base.gameObject.SetActive(value: false);
		}
	}

	private void DisableBloodEffect()
	{
		bloodEffect.SetActive(value: false);
	}

	private void DisableMetalEffect()
	{
		metalEffect.SetActive(value: false);
	}
}
