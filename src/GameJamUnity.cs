/*
 * Small reusable Unity components, each configured in the Inspector and linked through
 * UnityEvents, plus the game's own player, score, level and thermometer logic. The input
 * components (OnKey, OnKeyDown, OnKeyUp, SendAxis) and physics relays (the collision and trigger
 * events) forward Unity callbacks to listeners, which can drive PlayerController, ScoreMaker,
 * Timer and similar components. PlayerController also uses UNet's NetworkBehaviour. The score
 * flows from ScoreMaker into ScoreManager, and ScoreText animates toward it. ThermoController and
 * fogueira both change the same Slider value and share the pertoDaFogueira flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Linq;
using UnityEngine.UI;

using UnityEngine.Audio;


public class Destroyer : MonoBehaviour
{
	public void Destroy()
	{
		Destroy(gameObject);
	}
}

public class FollowTarget : MonoBehaviour 
{
	public Transform target;
	public Vector3 dist;
	public bool applyToX;
	public bool applyToY;
	public bool applyToZ;

	/// <summary>
	/// The default of Infinity snaps straight to the target every frame, even while time is stopped.
	/// </summary>
	public float velocity = Mathf.Infinity;

	public void Follow()
	{
		if(target)
		{
			Vector3 pos = transform.position;
			Vector3 targetPos = target.transform.position + dist;

			if(applyToX)
				pos.x = targetPos.x;
			if(applyToY)
				pos.y = targetPos.y;
			if(applyToZ)
				pos.z = targetPos.z;

			// A finite velocity is used as the fraction of the remaining gap covered this frame,
			// and Lerp clamps it to 1. For example, velocity 5 at 60 fps gives about 0.083. Axes
			// that are not applied keep the follower's own value.
			Vector3 lerp = Vector3.Lerp(transform.position, pos, velocity == Mathf.Infinity ? 1f : velocity * Time.deltaTime);

			transform.position = lerp;
		}
	}

	void LateUpdate ()
	{
		Follow();
	}
}

public class OnCollisionEnter2DEvent : MonoBehaviour 
{
	[System.Serializable]
	public class Collision2DUnityEvent : UnityEvent<Collision2D>{}

	public string[] tags;

	public Collision2DUnityEvent OnEvent;

	void OnCollisionEnter2D(Collision2D col) 
	{
		// An empty tags array relays every contact. Otherwise the event fires at most once per
		// contact, even when several tags match.
		if(tags.Length == 0) OnEvent.Invoke(col);

		else
		{
			foreach(string tag in tags)
			{
				if(col.gameObject.CompareTag(tag))
				{
					OnEvent.Invoke(col);
					break;
				}
			}
		}
	}
}

public class OnCollisionExit2DEvent : MonoBehaviour 
{
	[System.Serializable]
	public class Collision2DUnityEvent : UnityEvent<Collision2D>{}

	public string[] tags;

	public Collision2DUnityEvent OnEvent;

	void OnCollisionExit2D(Collision2D col) 
	{
		// Same filter as the enter relay: with no tags every contact passes, and a match stops at
		// the first tag.
		if(tags.Length == 0) OnEvent.Invoke(col);

		else
		{
			foreach(string tag in tags)
			{
				if(col.gameObject.CompareTag(tag))
				{
					OnEvent.Invoke(col);
					break;
				}
			}
		}
	}
}

public class OnKey : MonoBehaviour 
{
	[System.Serializable]
	public class BoolUnityEvent : UnityEvent<bool>{}

	public KeyCode keyCode;

	public BoolUnityEvent OnEvent;

	void Update () 
	{
		// Fires every frame with the held state, so listeners also receive false each frame the
		// key is up.
		OnEvent.Invoke(Input.GetKey(keyCode));
	}
}

public class OnKeyDown : MonoBehaviour 
{
	public KeyCode keyCode;

	public UnityEvent OnEvent;

	void Update () 
	{
		if(Input.GetKeyDown(keyCode))
			OnEvent.Invoke();
	}
}

public class OnKeyUp : MonoBehaviour 
{
	public KeyCode keyCode;

	public UnityEvent OnEvent;

	void Update () 
	{
		if(Input.GetKeyUp(keyCode))
			OnEvent.Invoke();
	}
}

public class OnTriggerEnter2DEvent : MonoBehaviour 
{
	[System.Serializable]
	public class Collider2DUnityEvent : UnityEvent<Collider2D>{}

	public string[] tags;

	public Collider2DUnityEvent OnEvent;

	void OnTriggerEnter2D(Collider2D col)     
	{
		if(tags.Length == 0) OnEvent.Invoke(col);

		else
		{
			foreach(string tag in tags)
			{
				// The tag is checked on the other collider's own GameObject.
				if(col.CompareTag(tag))
				{
					OnEvent.Invoke(col);
					break;
				}
			}
		}
	}
}

public class OnTriggerExit2DEvent : MonoBehaviour 
{
	[System.Serializable]
	public class Collider2DUnityEvent : UnityEvent<Collider2D>{}

	public string[] tags;

	public Collider2DUnityEvent OnEvent;

	void OnTriggerExit2D(Collider2D col) 
	{
		if(tags.Length == 0) OnEvent.Invoke(col);

		else
		{
			foreach(string tag in tags)
			{
				if(col.CompareTag(tag))
				{
					OnEvent.Invoke(col);
					break;
				}
			}
		}
	}
}

[RequireComponent(typeof(Rigidbody2D))]
public class PlayerController : NetworkBehaviour 
{
	public float walkSpeed = 1f;
	public float jumpSpeed = 5f;
	/// <summary>
	/// A value of -1 is treated below as "every layer" and skips the per-layer bit test.
	/// </summary>
	public LayerMask platformLayers = -1;

	private List<Collider2D> groundColliders = new List<Collider2D>();

	public float inputHorizontal;
	public Collider2D feetCollider;

	public UnityEvent OnJump;
	public UnityEvent OnLand;
	public UnityEvent OnMoving;
	public UnityEvent OnStop;
	public UnityEvent OnAir;

	Rigidbody2D rb;

	bool isGrounded;
	bool isMoving;

	Rigidbody2D groundRigidbody;
	Vector2 groundLastPos;

	public float InputHorizontal 
	{
		get 
		{
			return inputHorizontal;
		}

		set 
		{
			inputHorizontal = value;
		}
	}
		
	void Awake () 
	{
		rb = GetComponent<Rigidbody2D>();
	}
	
	void Update ()
	{
		CheckGround();
		CheckMoving();

		if(!isLocalPlayer)
			return;
	}

	void CheckGround()
	{
		// Grounding comes from the feet collider's layer contacts, and OnLand and OnAir fire only
		// when that state changes.
		bool grounded = feetCollider.IsTouchingLayers(platformLayers.value);

		if(isGrounded != grounded)
		{
			isGrounded = grounded;

			if(isGrounded)
				OnLand.Invoke();
			else 
				OnAir.Invoke();
		}
	}

	void CheckMoving()
	{
		// A 0.01 dead zone keeps tiny axis noise from toggling OnMoving and OnStop.
		bool moving = Mathf.Abs(inputHorizontal) > 0.01f;

		if(isMoving != moving)
		{
			isMoving = moving;

			if(isMoving)
				OnMoving.Invoke();
			else 
				OnStop.Invoke();
		}
	}

	void FixedUpdate () 
	{
		Vector2 velocity = rb.velocity;
		// Horizontal speed is overwritten each physics step from the input, while vertical speed
		// such as gravity or a jump is kept.
		velocity.x = walkSpeed * inputHorizontal;
		rb.velocity = velocity;
		
		if(groundRigidbody)
		{
			Vector2 delta = groundRigidbody.position - groundLastPos;
			groundLastPos = groundRigidbody.position;

			delta.y = 0;

			// The platform's horizontal displacement is added as velocity so the player rides it.
			// For example, a move of 0.02 in a 0.02 s step adds 1 unit/s.
			if(delta != Vector2.zero)
				rb.velocity += delta / Time.fixedDeltaTime; 
		}
	}

	void LateUpdate()
	{
		if(inputHorizontal != 0)
		{
			// Flips localScale.x so the object faces the input direction. Zero input keeps the
			// last facing.
			if((inputHorizontal > 0) != transform.localScale.x > 0)
			{
				Vector3 s = transform.localScale;
				s.x *= -1;

				transform.localScale = s;
			}
		}

	}

	public void Jump()
	{
		// Uses the grounded state from the last CheckGround in Update.
		if(isGrounded)
		{
			Vector2 velocity = rb.velocity;
			velocity.y = jumpSpeed;
			rb.velocity = velocity;
			OnJump.Invoke();
		}
	}

	void TryFixNullGroundColliders()
	{
		for(int i = 0; i < groundColliders.Count; i++)
		{
			if(groundColliders[i] == null)
			{
				// Destroyed colliders compare equal to null in Unity, so the list is rebuilt
				// without them once the first one is found.
				groundColliders = groundColliders.Where(e => e != null).ToList();
				break;
			}
		}
	}

	void OnDisable()
	{
		groundColliders.Clear();
	}
	
	public void OnFeetCollisionEnter(Collision2D col)
	{
		TryFixNullGroundColliders();

		// Tests the collider's layer bit against the mask. For example, layer 8 checks bit 256.
		if(platformLayers == -1 || (((1 << col.collider.gameObject.layer) & platformLayers) != 0))
		{
			groundColliders.Add(col.collider);

			if(col.rigidbody)
			{
				groundRigidbody = col.rigidbody;
				groundLastPos = groundRigidbody.position;
			}
		}
	}

	public void OnFeetCollisionExit(Collision2D col)
	{
		TryFixNullGroundColliders();

		if(platformLayers == -1 || (((1 << col.collider.gameObject.layer) & platformLayers) != 0))
		{
			groundColliders.Remove(col.collider);

			// Only the platform currently being tracked is released, so leaving a different body
			// keeps the ride.
			if(col.rigidbody && col.rigidbody == groundRigidbody)
			{
				groundRigidbody = null;
			}
		}
	}

    public override void OnStartLocalPlayer()
    {
        // Tints only the locally owned player. This needs a MeshRenderer, and .material gives this
        // renderer its own material instance.
        GetComponent<MeshRenderer>().material.color = Color.blue;
    }

    void UNetVersion()
	{
	}

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return false;
    }
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
    }
}

public class PlayerMovement : MonoBehaviour
{
	public float speed;
	public float delay;
	
	void Update () 
	{
		if(Input.GetKey(KeyCode.RightArrow))
			transform.Translate(Vector2.right * speed);
		if(Input.GetKey(KeyCode.LeftArrow))
			transform.Translate(-Vector2.right * speed);
		if(Input.GetKey(KeyCode.UpArrow))
			transform.Translate(Vector2.up * speed);
		if(Input.GetKey(KeyCode.DownArrow))
			transform.Translate(-Vector2.up * speed);
   }

	void OnTriggerEnter2D (Collider2D col)
	{
		// Each entry into a "Mar" trigger lowers speed by delay, and the matching exit adds it
		// back.
		if(col.gameObject.tag.Equals("Mar"))
		{
			speed -= delay;
			Debug.Log("Nadou");
		}
	}
	void OnTriggerExit2D (Collider2D col)
	{
		if(col.gameObject.tag.Equals("Mar"))
		{
			speed += delay;
			Debug.Log("Andou");
		}
	}
}

[RequireComponent(typeof(PolygonCollider2D))]
public class PolygonCollider2DManualPoins : MonoBehaviour 
{
}

//Coloca em uma cena.
public class ReloadScene: MonoBehaviour
{
	public void Reinicou()
	{
		// Loads the scene at build index 0.
		SceneManager.LoadScene(0);
	}
	
}

public class ScoreMaker : MonoBehaviour 
{
	public ScoreManager scoreManager;

	public int defaultScore;

	public void MakeScore(int score)
	{
		// Falls back to the first ScoreManager found in the scene and caches it.
		if(scoreManager == null)
			scoreManager = FindObjectOfType<ScoreManager>();

		scoreManager.AddScore(score);
	}

	public void MakeScore()
	{
		MakeScore(defaultScore);
	}
}

public class ScoreManager : MonoBehaviour 
{
	public int score;
	public bool alowNegative;

	void Start () 
	{
		// Resets any Inspector value at startup.
		score = 0;	
	}
	
	public void SetScore(int newScore)
	{
		score = newScore;

		// Negative totals clamp to 0 unless allowed. For example, score 2 with AddScore(-5) gives
		// -3, which becomes 0.
		if(score < 0 && !alowNegative)
			score = 0;
	}
	
	public void AddScore(int increment)
	{
		SetScore(score + increment);
	}
}

[RequireComponent(typeof(Text))]
public class ScoreText : MonoBehaviour
{
	public ScoreManager score;

	private Text text;
	public string formatter;

	private int currentScore = 0;
	public float updateTime;

	void Start () 
	{
		if(!score)
			score = FindObjectOfType<ScoreManager>();
		
		text = GetComponent<Text>();

		// Falls back to printing the bare number.
		if(string.IsNullOrEmpty(formatter))
			formatter = "{0}";

		UpdateVisual(true);

		StartCoroutine(UpdateCR());
	}

	IEnumerator UpdateCR()
	{
		while(true)
		{
			yield return new WaitUntil(() => currentScore != score.score);

			// Steps the shown number by one per iteration. With updateTime 0.1, going from 3 to 6
			// shows 4, 5 and 6 over about 0.3 s. With updateTime ≤ 0 it reaches the target within
			// the same frame.
			while(currentScore != score.score)
			{
				UpdateVisual();

				if(updateTime > 0)
					yield return new WaitForSeconds(updateTime);
			}
		}
	}
	
	void UpdateVisual(bool now = false)
	{
		if(now)
		{
			currentScore = score.score;
			UpdateText();
			return;
		}

		if(currentScore != score.score)
		{
			if(currentScore < score.score)
				currentScore++;
			else 
				currentScore--;

			UpdateText();
		}
	}

	void UpdateText()
	{
		text.text = string.Format(formatter, currentScore);
	}
}

public class SendAxis : MonoBehaviour 
{
	[System.Serializable]
	public class FloatUnityEvent : UnityEvent<float>{}

	public string axisName;

	public float multiplier = 1f;
	public float min = -1f;
	public float max = 1f;

	public FloatUnityEvent OnEvent;

	void Update () 
	{
		float axis = Input.GetAxis(axisName);

		// Scales and then clamps. For example, axis 0.8 with multiplier 2 gives 1.6, clamped to 1.
		OnEvent.Invoke(Mathf.Clamp(axis * multiplier, min, max));
	}
}

public class SetRandomPosition : MonoBehaviour 
{
	public Vector2 min;
	public Vector2 max;

	public void Randomize()
	{
		// A single random value drives both axes, so the point lands on the straight segment from
		// min to max, not anywhere in the rectangle.
		transform.position = Vector2.Lerp(min, max, Random.value);
	}
}

public class ThermoController : MonoBehaviour 
{
	public PlayerInput playerInput;
	public Slider termometro;
	public float velocidadeTermometro;
	public bool pertoDaFogueira;
	public bool dentroDoMar;
	void Update()
	{
		// Away from the fire the value moves toward 10. In water a second, doubled step is added,
		// so both steps can apply in one frame.
		if (!pertoDaFogueira && !playerInput.emCutscene)
		{
			termometro.value = Mathf.MoveTowards(termometro.value, 10 , velocidadeTermometro * Time.deltaTime);
		}
		if(playerInput.dentroDagua && !playerInput.emCutscene)
		{ 
			termometro.value = Mathf.MoveTowards(termometro.value,10 , (velocidadeTermometro * 2) * Time.deltaTime);
		}

		// Only an exact 0 ends the game. GameOver is called again every frame while the value stays
		// at 0 and plays the ending only the first time. The player's object must have a GameFinisher.
		if(termometro.value == 0)
		{
			playerInput.gameObject.GetComponent<GameFinisher>().GameOver();
		}
	}
}

public class TileSet : MonoBehaviour 
{
	[System.Serializable]
	public class Tile
	{
		public string name;
		public char code;
		
		public GameObject prefab;
	}

	public Tile[] tileSet;
	public Transform player;
	public char playerCode;
	public TextAsset level;

	public Vector2 tileSize = Vector2.one;

	void Start()
	{
		LoadLevel();
	}

	void Create(Tile tile, Vector2 pos)
	{
		GameObject go = null;

		if(Application.isPlaying)
			go = Instantiate(tile.prefab);

		go.name = tile.prefab.name;
		go.transform.SetParent(transform);
		go.transform.localPosition = Vector2.Scale(pos, tileSize);	
	}

	public void LoadLevel()
	{
		ClearLevel();

		// Lines are read bottom-up, so the last text line becomes row 0. Column j maps to x and
		// row i to y, both scaled by tileSize.
		string[] all_lines = level.text.Split('\n');

		for(int i = 0; i < all_lines.Length; i++)
		{
			string line = all_lines[all_lines.Length -1 - i];

			for(int j = 0; j < line.Length; j++)
			{
				char c = line[j];

				// The player marker moves the player instead of spawning a tile. If no player is
				// set, the character is looked up like any other tile code.
				if(c == playerCode && player != null)
				{
					player.transform.position = Vector2.Scale(new Vector2(j, i), tileSize);
				}
				else 
				{
					// The first tile whose code matches wins. Characters with no tile are skipped.
					Tile tile = tileSet.Where(e => e.code == c).FirstOrDefault();

					if(tile != null)
						Create(tile, new Vector2(j, i));
				}
			}
		}
	}

	public void ClearLevel()
	{
		int children = transform.childCount;

		// Walks children from the end so the indices stay valid while DestroyImmediate removes
		// them in the editor.
		for(int i = children - 1; i >= 0; i--)
		{
			if(Application.isPlaying)
				Destroy(transform.GetChild(i).gameObject);
			else 
				DestroyImmediate(transform.GetChild(i).gameObject);
		}
	}
}

public class Timer : MonoBehaviour 
{
	public float startTime;
	public float repeatTime = 1f;

	public UnityEvent OnEvent;

	void OnEnable () 
	{
		// The first call comes after startTime. Each Call then schedules the next one, so the
		// event repeats every repeatTime until the component is disabled.
		Invoke("Call", startTime);
	}

	void OnDisable()
	{
		// Cancels every pending Invoke on this component. Re-enabling it starts over from
		// startTime.
		CancelInvoke();
	}

	public void Call()
	{
		OnEvent.Invoke();
		Invoke("Call", repeatTime);
	}
	
}

public class UVSpan : MonoBehaviour 
{
	public Vector2 speed;

	void Update () 
	{
		// Scrolls the texture offset continuously at speed units per second.
		GetComponent<Renderer>().material.mainTextureOffset += speed * Time.deltaTime;
	}	
}

public class TurnoControl : MonoBehaviour
{
    private PlayerInput playerInput;
    private Animator playerAnimator;
    private Vector2 posicaoCutscene;


    private int turnoAtual = 1;

    // Use this for initialization
    void Start ()
    {
        playerInput = this.gameObject.GetComponent<PlayerInput>();
        playerAnimator = this.gameObject.GetComponent<Animator>();
        posicaoCutscene = new Vector2(320, 32);
    }

    public void ResolverTurno()
    {
        // Moves to the next turn and places the player at the fixed cutscene position, keeping
        // playerInput.posicao in step with the transform.
        turnoAtual++;
        transform.position = posicaoCutscene;
        playerInput.posicao = posicaoCutscene;
    }

}

public class fogueira : MonoBehaviour
{
    public ThermoController thermoController;
    private GameObject player;
    private Collider2D collider;
    private Bounds colliderBounds;

	// Use this for initialization
	void Start ()
    {
        player = GameObject.Find("jogador");
        collider = this.gameObject.GetComponent<Collider2D>();
        // The bounds are captured once at Start, so later moves of the fire are not seen.
        colliderBounds = collider.bounds;
	}

    void Update()
    {
        // The player counts as near the fire inside the collider's bounds, shrunk by 32 at the top
        // and 16 on the right.
        if(player.transform.position.y >= colliderBounds.min.y)
        {
            if(player.transform.position.y <= colliderBounds.max.y - 32)
            {
                if(player.transform.position.x >= colliderBounds.min.x)
                {
                    if(player.transform.position.x <= colliderBounds.max.x - 16)
                    {
                        // A negative maxDelta makes MoveTowards move away from 10, at five times
                        // the thermometer rate. This frame's normal rise in ThermoController is
                        // then skipped through pertoDaFogueira.
                        thermoController.termometro.value = Mathf.MoveTowards(thermoController.termometro.value, 10, (thermoController.velocidadeTermometro * 5) * -1 * Time.deltaTime);         
                        thermoController.pertoDaFogueira = true;
                        return;
                    }
                }
            }
        }

        thermoController.pertoDaFogueira = false;



	}
}
