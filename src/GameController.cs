/*
 * Runs an endless side-scroller in which camera1 scrolls right while pooled obstacle patterns and
 * three background tiles are recycled ahead of it. Start builds the pools, places two patterns and
 * leaves the game paused until ContinueFromPausedState is called. Each unpaused frame, Update
 * routes input to slide, jump or button handlers, recycles patterns, applies gravity to the
 * player's CharacterController, moves the camera, recycles tiles, counts down a slide and raises
 * the score. The collision callbacks start ShowGameOver, which stores the score and loads the
 * HighScores scene, and the m_bGameOver flag stops all per-frame logic after that.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// One pooled instance of a pattern prefab. m_ObstacleType is the prefab index plus one and is used
/// to return the instance to its pool, and both obstacle lists hold the same children in the same
/// order.
/// </summary>
class Pattern
{
	public GameObject m_PatternG0 ; 
	public int m_ObstacleType;
	public float m_RoadpatternDistance;
	
	public ArrayList m_Obstacles = new ArrayList();
	public ArrayList m_ObstaclesTransforms = new ArrayList();
}
public class GameController : MonoBehaviour {
	public GameObject m_player;

	public int m_CameraSpeed = 5;
	
	
	
	public GameObject[] m_PatternPrefabs;
	
	public GameObject m_BackgroundPrefab;
	
	public Vector3 m_backCameraTraslationVector ;
	
	/// <summary>
	/// m_Obstacles holds one ArrayList per prefab, each full of inactive Pattern objects.
	/// m_ObstaclesInGameLayer holds the active patterns from left to right, so index 0 is the
	/// oldest.
	/// </summary>
	public ArrayList m_Obstacles = new ArrayList();
	public ArrayList m_ObstaclesInGameLayer = new ArrayList();
	
	
	/// <summary>
	/// Holds the tiles from left to right; UpdateBackground only inspects index 0.
	/// </summary>
	public ArrayList m_BackgroungList = new ArrayList();
	public ArrayList m_BackgroungInGameLayer = new ArrayList();
	
	public float m_speed = 6.0f;
	public float jumpSpeed = 8.0f;
	public float gravity = 1f;
	
	public Texture2D m_RollingTexture ;
	public Texture2D m_RunningTexture ; 
	
	private bool m_Bjumping = false;
	
	public Camera m_camera1;
	
	public Camera m_camera2 ;
	
	private CharacterController m_controller;
	
	private float m_Camera2Speed = 0.0f;
	private float m_ControllerHeight = 0.0f;
	private bool m_BRolling = false ;
	
	/// <summary>
	/// Counted in frames, not seconds, because Update lowers m_RollingClock by one per frame.
	/// </summary>
	public int m_RollingTimer;
	private int m_RollingClock= 0;
	
	private float m_ControllerYPosition = 0.0f;
	
	public float m_PlayerYPosition = 0.0f;
	
	private Vector3 moveDirection = Vector3.zero;
	
	private bool m_bGameOver = false;
	
	private int m_scoreUpdateTime = 0 ; 
	private int m_score = 0; 
	
	public TextMesh m_highScoreTextMesh;
	public TextMesh m_scoreTextMesh;
	
	bool m_bPaused = false;
	
	int m_paternSequenceIndex = 0 ;
	
	/// <summary>
	/// Entries are one-based prefab numbers; for example, the first entry 1 selects m_Obstacles[0].
	/// Every entry must be at most m_PatternPrefabs.Length.
	/// </summary>
	int[] m_paternSequence = { 1 , 2, 8 , 5 , 6 , 1 , 15, 18, 7,  8,  19,10 , 11, 13, 14, 20,15, 18, 19, 20,16, 17,10, 12, 18,19,20,15,18, 17, 20, 12, 13, 14, 20, 18, 19, 15, 17, 18, 19, 20 };
	
	
	private SpriteSheet m_SpriteSheet;
	
	
	public AudioClip m_PlayerHitAudioClip; 
	public AudioClip m_ButtonAudioClip; 
		
	public AudioClip m_JumpAudioClip; 
	public AudioClip m_landAudioClip; 
	public AudioClip m_SlideAudioClip;
	public AudioClip m_watersplashAudioClip;
	
	
	public GameObject m_HelpPrefabObject;
	
	public GameObject m_pauseButton;
	
	private int m_CollidedWithObstacleType = 0;
	
	
	public GameObject m_pauseScreenPrefab;
	
	public GameObject m_ratingScreenPrefab;
	void Awake()
	{
		Application.targetFrameRate = 60;
	}
    void Start () {
		m_pauseButton.renderer.enabled = false;
		if(SoundManager.IsSoundEnabled() == false)
		{
			audio.Stop();
		}
		
		m_scoreTextMesh.text = "Score : " + 0;
		
		// The key built here is "TGHighScore0Score".
		m_highScoreTextMesh.text = "Best: " + PreviewLabs.PlayerPrefs.GetInt("TGHighScore" + 0 + "Score", 0);
		
		CreateBackground();
		
		Createpaterns() ;
		
		
		
		// Only two patterns are placed here; UpdateObstacles adds a third on the first unpaused
		// frame.
		AddNexPatern();
		AddNexPatern();
		
		// With the default speed of 5, this gives 5 / 9.0, about 0.56.
		m_Camera2Speed = (m_CameraSpeed / 9.0f);
		
		m_controller = m_player.GetComponent<CharacterController>();
		
		// The standing height and y position are kept so that ending a slide can restore them.
		m_ControllerHeight = m_controller.height ;
		
		m_ControllerYPosition = m_controller.transform.position.y ;
		
		m_SpriteSheet = m_controller.GetComponent<SpriteSheet>() ;
		m_PlayerYPosition  = m_player.transform.position.y ;
		
		Object.Instantiate(m_HelpPrefabObject ,m_HelpPrefabObject.transform.position, m_HelpPrefabObject.transform.rotation );
		
		
		// The game waits for ContinueFromPausedState, which clears this flag and shows the score
		// texts and the pause button.
		m_bPaused = true;
		
		
		
		
		
		
		m_scoreTextMesh.renderer.enabled = false;	
		m_highScoreTextMesh.renderer.enabled = false;
		
		m_bPaused = true;
		
    }
	
	
	void Update () {
		if(m_bPaused) 
		{	
			return;
		}
        if (Input.GetKeyDown( KeyCode.Escape) || Input.GetKeyDown( KeyCode.Menu))
		{
			m_bPaused = true; 
			// The rating screen is placed at the main camera's current x, so it appears in view
			// however far the camera has scrolled.
			Object.Instantiate(m_ratingScreenPrefab ,new Vector3(Camera.main.transform.position.x, m_ratingScreenPrefab.transform.position.y, m_ratingScreenPrefab.transform.position.z), m_ratingScreenPrefab.transform.rotation );
			return;	
		}
		
		if(!m_bGameOver)
		{
			
		HandleTouchActions();
		UpdateObstacles();
			
		
		
		moveDirection.y -= gravity * Time.deltaTime ;
		
		m_controller.Move(moveDirection * Time.deltaTime);
		
		// The camera advances m_CameraSpeed units per second along its local x axis.
		m_backCameraTraslationVector.x = m_CameraSpeed * Time.deltaTime ;
		m_camera1.transform.Translate( m_backCameraTraslationVector );
		
		
		//Update Backgound 
		UpdateBackground();	
		
		
		
		// A slide ends on its own after m_RollingTimer frames unless a release ends it first in
		// TouchUpAt.
		if(m_RollingClock > 0)
		{
			m_RollingClock-- ;
			
			if(m_RollingClock <= 0)
			{
				
				m_BRolling = false ;
				m_controller.transform.position = new Vector3(m_controller.transform.position.x ,m_ControllerYPosition, m_controller.transform.position.z);
				m_controller.height = m_ControllerHeight ;
				
				m_SpriteSheet.m_BSliding = false;
				m_SpriteSheet.SetAnimationIndex(0);
			} 
				
		}
		
		m_scoreUpdateTime++;
		
		// One point every 10th unpaused frame; at the 60 fps target set in Awake, that is 6 points
		// per second.
		if(m_scoreUpdateTime == 10)
		{
			m_score++;
			m_scoreUpdateTime = 0;
			m_scoreTextMesh.text = "Score: " + m_score;
		}
		
		}
    }
	
	
	public void Createpaterns()
	{
		
		// Each prefab gets exactly three inactive instances, so no more than three copies of one
		// pattern can be on screen.
		for(int j = 0 ; j < m_PatternPrefabs.Length ; j++)
		{
			ArrayList arrayList = new ArrayList() ;
			for(int i = 0 ; i < 3 ; i++)
			{
			GameObject tempObject =  m_PatternPrefabs[j];
			GameObject PatternG0 =  (GameObject)Object.Instantiate(tempObject ,tempObject.transform.position, tempObject.transform.rotation );
			Pattern pattern = new Pattern() ;
			pattern.m_PatternG0 = PatternG0;
			pattern.m_ObstacleType = j + 1 ;
			pattern.m_RoadpatternDistance = 15;
			// GetComponentsInChildren also returns the root transform, so a root with an Obstacle
			// is included. This runs before SetActive(false), so every child that is active in the
			// prefab is found.
			foreach(Transform ChildTransform in PatternG0.GetComponentsInChildren<Transform>(false) )
				{
				Obstacle obstacle = ChildTransform.GetComponent<Obstacle>() ;
				
				if(obstacle)
				{
					pattern.m_ObstaclesTransforms.Add(ChildTransform);
				}
				}
			
			for(int k = 0; k < pattern.m_ObstaclesTransforms.Count ; k++)
			{
				Transform Obstacletransform =  (Transform)pattern.m_ObstaclesTransforms[k] ;
				pattern.m_Obstacles.Add(Obstacletransform.gameObject);
			}
			
			PatternG0.SetActive(false);
			arrayList.Add(pattern) ;
			}
			m_Obstacles.Add(arrayList);
		}
		
	}
	
	
	public void CreateBackground()
	{
		
		
		// Tiles are laid end to end using localScale.x as the tile width; for example, a first
		// tile at x 0 with scale 20 puts the others at 20 and 40.
		GameObject BackgroundG0 =  (GameObject)Object.Instantiate(m_BackgroundPrefab ,m_BackgroundPrefab.transform.position, m_BackgroundPrefab.transform.rotation );
		m_BackgroungList.Add(BackgroundG0);
		
		GameObject BackgroundG1 =  (GameObject)Object.Instantiate(m_BackgroundPrefab ,m_BackgroundPrefab.transform.position, m_BackgroundPrefab.transform.rotation );
		
		BackgroundG1.transform.position = new Vector3(BackgroundG0.transform.position.x + BackgroundG0.transform.localScale.x,
														BackgroundG0.transform.position.y,
														BackgroundG0.transform.position.z);
		
		
		m_BackgroungList.Add(BackgroundG1);
		
		
		GameObject BackgroundG2 =  (GameObject)Object.Instantiate(m_BackgroundPrefab ,m_BackgroundPrefab.transform.position, m_BackgroundPrefab.transform.rotation );
		
		BackgroundG2.transform.position = new Vector3(BackgroundG1.transform.position.x + BackgroundG1.transform.localScale.x,
														BackgroundG1.transform.position.y,
														BackgroundG1.transform.position.z);
		
		
		m_BackgroungList.Add(BackgroundG2);
		
	}
	
	public void UpdateBackground()
	{
		GameObject temp = (GameObject)m_BackgroungList[0];
		
		// A tile moves only when it is off screen and behind the camera, and then it goes after
		// the current last tile. At most one tile moves per frame.
		if(temp.renderer.isVisible == false)
		{
			if(temp.transform.position.x  < m_camera1.transform.position.x )
			{
			
				m_BackgroungList.RemoveAt(0);
				
				GameObject BackgroundGX = (GameObject)m_BackgroungList[m_BackgroungList.Count - 1];
				temp.transform.position = new Vector3(BackgroundGX.transform.position.x + BackgroundGX.transform.localScale.x  ,
														temp.transform.position.y,
														temp.transform.position.z);
				
				m_BackgroungList.Add(temp);
			}
			
		}
	}
	
	/// <summary>
	/// Only the oldest active pattern is checked. It goes back to its pool once its child marked
	/// m_BLastChild is invisible and left of the camera.
	/// </summary>
	public void UpdateObstacles()
	{
		if(m_ObstaclesInGameLayer.Count > 0)
		{
			
		Pattern pattern = (Pattern)m_ObstaclesInGameLayer[0];
		
		
		for(int k = 0; k < pattern.m_ObstaclesTransforms.Count ; k++)
		{
			Transform Obstacletransform =  (Transform)pattern.m_ObstaclesTransforms[k] ;
			
			Obstacle obstacle  = Obstacletransform.GetComponent<Obstacle>() ;
			
			if(obstacle.m_BLastChild == true )
			{
				GameObject tempObstacle = Obstacletransform.gameObject ;
				if(tempObstacle.renderer.isVisible == false)
				{
					if(tempObstacle.transform.position.x  < m_camera1.transform.position.x )
					{
						pattern.m_PatternG0.SetActive(false) ; 
						// Uses the one-based type, minus one, to find the pool the pattern came
						// from.
						ArrayList arrayList = (ArrayList) m_Obstacles[pattern.m_ObstacleType - 1] ;
						arrayList.Add(pattern ) ;
						m_ObstaclesInGameLayer.Remove(pattern) ;
						break;
					}
				}
			}
		}
			
		}
		// Keeps three patterns active, adding at most one per frame.
		if(m_ObstaclesInGameLayer.Count < 3)
		{
			AddNexPatern();
		}
		
	}
	
	public void AddNexPatern()
	{
		if(m_Obstacles.Count > 0)
		{
			
		//selectedPaternType - 1 because we have not loaded type 0 and m_Obstacles is also 0 based arrayList.
		
		int sequenceIndex = m_paternSequenceIndex ;
		
		// After the last entry the order is over and patterns are picked at random from all of it;
		// Random.Range with ints excludes the upper bound.
		if(m_paternSequenceIndex < m_paternSequence.Length)
		{
				m_paternSequenceIndex++;
		}else
		{
			// This draws a position in the sequence, not a type, so types that appear more often
			// in the sequence are picked more often.
			sequenceIndex =  Random.Range(0, m_paternSequence.Length);
		}
		int selectedPaternType = m_paternSequence[sequenceIndex] ;
		
		ArrayList patternArraylist = (ArrayList)m_Obstacles[selectedPaternType - 1] ;
		// Takes the front instance of the pool; it is removed from the pool only after it has been
		// added to the active list.
		Pattern pattern = (Pattern) patternArraylist[0];
		// x 5 is the position used when no pattern is active yet.
		pattern.m_PatternG0.transform.position = new Vector3( 5 , pattern.m_PatternG0.transform.position.y,
													 		pattern.m_PatternG0.transform.position.z);
		
		
		pattern.m_PatternG0.SetActive(true);
		
		//Now we reposition the currentPattern next to the last pattern available on the scene
		
		if(m_ObstaclesInGameLayer.Count > 0)
		{
					Pattern lastPattern = (Pattern)m_ObstaclesInGameLayer[m_ObstaclesInGameLayer.Count - 1];
					
					// The new pattern starts m_Distance from the root Obstacle after the last
					// pattern's marked child; for example, a child at x 40 with distance 15 gives
					// x 55. The loop does not stop at a match, so the last marked child in the
					// list wins.
					for(int k = 0 ; k < lastPattern.m_ObstaclesTransforms.Count ; k++)
					{
						Transform Obstacletransform =  (Transform)lastPattern.m_ObstaclesTransforms[k] ;
						
						Obstacle obstacle  = Obstacletransform.GetComponent<Obstacle>() ;
						
						if(obstacle.m_BLastChild == true )
						{
							pattern.m_PatternG0.transform.position = new Vector3(Obstacletransform.transform.position.x + pattern.m_PatternG0.GetComponent<Obstacle>().m_Distance ,
																					 pattern.m_PatternG0.transform.position.y,
																					 pattern.m_PatternG0.transform.position.z);
						}
					}
				
		}
		
		
		//Add it the current on scene list and reomve it from the obstacle tyoe list.
		m_ObstaclesInGameLayer.Add(pattern);
		patternArraylist.RemoveAt(0);
			
		}
	}
	
	void HandleTouchActions()
	{
	
		
		// A jump turns animation off, and it comes back on the first frame the controller is
		// grounded.
		if(m_controller.isGrounded)
		{
			m_SpriteSheet.enableAnimation = true ;
		}
		
		if (Application.platform == RuntimePlatform.Android ||
 			Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			
    		// Only the first touch is read. Began, Ended and Canceled are tested separately, so
    		// each phase goes to its own handler.
    		if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began ) 
				{
					TouchDownAt( Input.GetTouch(0).position) ;
				}
			}
			
			if (Input.touchCount > 0 ) 
			{
				if (Input.GetTouch(0).phase == TouchPhase.Ended ) 
				{
					TouchUpAt( Input.GetTouch(0).position) ;
				}
			}
			
			
			if (Input.touchCount > 0 ) 
			{
				if (Input.GetTouch(0).phase == TouchPhase.Canceled ) 
				{
					TouchCanceled( Input.GetTouch(0).position) ;
				}
			}
		}
		else 
		{
			
			if (Input.GetMouseButtonDown(0))
			{
				TouchDownAt(Input.mousePosition);
			}	
			
			
			if (Input.GetMouseButtonUp(0))
			{
				TouchUpAt(Input.mousePosition);
			}	
			
		}
	}
	
	void TouchDownAt(Vector3 position)
	{
		Ray ray = m_camera1.ScreenPointToRay(position );
		RaycastHit hit ;
		// A hit on an object tagged "Button" takes the press, so the tap neither slides nor jumps.
		if (Physics.Raycast(ray, out hit , 1000) && hit.transform.tag == "Button")
		{
				Debug.Log("Button Pressed Down");
				ButtonState buttonState  = hit.transform.GetComponent<ButtonState>();
				
				buttonState.TouchDown();
				return;
		}
			
			if(m_controller.isGrounded)
			{
		
		
		
		// The left half of the screen slides and the right half jumps, and both only work while
		// grounded. A second left tap during a slide does nothing.
		if(position.x < Screen.width / 2 )
		{
			if(m_BRolling == false)
		{
				
				
				if(SoundManager.IsSoundEnabled())
				{
					AudioSource.PlayClipAtPoint(m_SlideAudioClip, new Vector3(0,0, Camera.main.transform.position.z));
				}
				
			m_SpriteSheet.SetAnimationIndex(1);
			m_SpriteSheet.m_BSliding = true;
			// Shrinks the controller to 80% of its height; for example, 2 becomes 1.6.
			m_controller.height = m_ControllerHeight - (m_ControllerHeight / 5);
			m_BRolling = true;
			
			m_RollingClock = m_RollingTimer;
			
		}
		}
		else
		{
			m_SpriteSheet.enableAnimation = false ;
			// The horizontal part is zero before and after the transform and scaling, so a jump
			// only sets the vertical speed.
			moveDirection = new Vector3(0.0f,0.0f,0.0f);
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= m_CameraSpeed  ;
			
			moveDirection.y = jumpSpeed;
			
			if(SoundManager.IsSoundEnabled())
			{
				AudioSource.PlayClipAtPoint(m_JumpAudioClip, new Vector3(0,0, Camera.main.transform.position.z));
			}
		}
			}
	}
	
	void TouchUpAt(Vector3 position)
	{
		Ray ray = m_camera1.ScreenPointToRay(position);
		RaycastHit hit ;
		if (Physics.Raycast(ray, out hit , 1000) && hit.transform.tag == "Button")
		{
				ButtonState buttonState  = hit.transform.GetComponent<ButtonState>();
				
				// m_bPressed is read before TouchCanceled clears it, so only a press that started
				// on a button counts. Because Update returns early while paused, m_bPaused is
				// false here and this always pauses.
				if(buttonState.m_bPressed && hit.transform.name == "PauseButton")
				{
					Debug.Log(" m_bPaused Button Pressed UP===");
					m_bPaused = !m_bPaused;
					
					if(SoundManager.IsSoundEnabled())
					{
					AudioSource.PlayClipAtPoint(m_ButtonAudioClip, new Vector3(0,0, Camera.main.transform.position.z));
					}
					
					Object.Instantiate(m_pauseScreenPrefab , new Vector3(m_camera1.transform.position.x , m_camera1.transform.position.y ,
																		m_pauseScreenPrefab.transform.position.z), m_pauseScreenPrefab.transform.rotation );
					
				}
				TouchCanceled(position);
				return;
		}
			
			// Releasing anywhere outside a button ends a slide at once, putting back the stored
			// height and y position.
			if(m_BRolling)
			{
				m_RollingClock = 0;
			
				m_BRolling = false ;
				m_controller.transform.position = new Vector3(m_controller.transform.position.x ,m_ControllerYPosition, m_controller.transform.position.z);
				m_controller.height = m_ControllerHeight ;
				
				m_SpriteSheet.m_BSliding = false;
				m_SpriteSheet.SetAnimationIndex(0);
			}
			TouchCanceled(position);
	}
	
	void TouchCanceled(Vector3 position)
	{
		// Calls TouchUp on every tagged button, not just the one touched, so a release off a
		// button still restores the textures.
		GameObject[] buttonObjects = GameObject.FindGameObjectsWithTag("Button");
		
		for(int i = 0 ; i < buttonObjects.Length ; i++)
		{
		ButtonState buttonState = buttonObjects[i].GetComponent<ButtonState>();
		buttonState.TouchUp();
		}
		
	}
	
	
	
	public void TriggeredDueToPlayerLanded(int Objecttype )
	{
		if(Objecttype == 10)
		{
			m_SpriteSheet.enableAnimation = true;	
			
		}
		
		Debug.Log("TriggeredDueToPlayerLanded TriggeredDueToPlayerLanded TriggeredDueToPlayerLanded TriggeredDueToPlayerLanded ");
	}
	
	
	/// <summary>
	/// Records the obstacle type so ShowGameOver can choose its delay. Type 100 hides the player
	/// and plays the splash clip, and any other type plays the hit clip.
	/// </summary>
	public void TriggeredDueToPlayer(int Objecttype )
	{
		
		m_CollidedWithObstacleType = Objecttype;
		
		Debug.Log("TriggeredDueToPlayer In Game Controller");
		
		m_SpriteSheet.enableAnimation = false;
		
		if(Objecttype == 100)
		{
			if(SoundManager.IsSoundEnabled())
			{
				AudioSource.PlayClipAtPoint(m_watersplashAudioClip, new Vector3(0,0, m_camera1.transform.position.z));
			}
			m_player.renderer.enabled = false;
		}else
		{
			if(SoundManager.IsSoundEnabled())
			{
				AudioSource.PlayClipAtPoint(m_PlayerHitAudioClip, new Vector3(0,0, m_camera1.transform.position.z));
			}
		}
		
		StartCoroutine(ShowGameOver() ) ;
		
	}
	
	public IEnumerator ShowGameOver()
	{
		
			// Only the first call runs; later triggers stop here, so the stored score is written
			// once.
			if(m_bGameOver == true)
			{
				yield break ;
			}
			
			PreviewLabs.PlayerPrefs.SetInt("ShowReplay",1);
			
			
			PreviewLabs.PlayerPrefs.SetInt("CurrentScore", m_score) ;
			PreviewLabs.PlayerPrefs.Flush();
			
			m_bGameOver = true;
		// Type 100 waits 1.2 seconds before the scene changes, and all other types wait 0.3
		// seconds.
		if(m_CollidedWithObstacleType == 100)
		{
			yield return new WaitForSeconds(1.2f); 
		}else
		{
			yield return new WaitForSeconds(0.3f); 
		}
			Application.LoadLevel("HighScores");
			yield return null ; 
		
	}
	
	/// <summary>
	/// The only shown place that clears m_bPaused; it also shows the HUD that Start hid.
	/// </summary>
	public void ContinueFromPausedState()
	{
		m_bPaused = false;
		
		m_scoreTextMesh.renderer.enabled = true;	
		m_highScoreTextMesh.renderer.enabled = true;
		m_pauseButton.renderer.enabled = true;
	}
}
