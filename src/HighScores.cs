/*
 * Shows a ten-row high-score table and merges the last run's score into it. Start reads the run
 * score saved under CurrentScore and inserts it into the descending lists. It saves the top ten
 * through PreviewLabs.PlayerPrefs, reloads them and fills the m_names and m_scores text meshes.
 * Update then reveals the rows one at a time, blinks a newly inserted row and routes taps to the
 * buttons. Retry and Menu store the next scene in m_nextscreen, which loads at once or when a
 * TGCustomAds interstitial closes.
 */
using UnityEngine;
using System.Collections;

public class HighScores : MonoBehaviour
{
	public int m_CameraSpeed = 5;
	public Camera m_camera;
	public GameObject m_player;
	public GameObject m_BackgroundPrefab;
	public Vector3 m_backCameraTraslationVector;	
	public GameObject m_Pattern1;
	public ArrayList  m_Obstacles = new ArrayList();	
	public ArrayList  m_ObstaclesInGameLayer = new ArrayList();
	public ArrayList  m_BackgroungList = new ArrayList();
	public ArrayList  m_BackgroungInGameLayer = new ArrayList();
	
	public TextMesh[] m_names = new TextMesh[10];
	public TextMesh[] m_scores = new TextMesh[10];
	public TextMesh m_title;

	
	/// <summary>
	/// Parallel lists kept in descending score order, with scores as boxed ints; after an insertion
	/// they hold eleven entries, and only the first ten are saved or shown.
	/// </summary>
	private ArrayList m_listScores= new ArrayList();
	private ArrayList m_listNames= new ArrayList();

	public AudioClip m_buttonAudioClip;
	private int m_enablingIndex;
	/// <summary>
	/// Starts at zero, so the first row appears on the first unpaused Update and each later row 0.1
	/// seconds after the one before.
	/// </summary>
	private float m_enablingWaitTime;
	private Color m_currentRowColor;
	/// <summary>
	/// Row of the score inserted on this visit, or -1 when the run did not enter the table; any
	/// value of zero or more makes Update blink that row.
	/// </summary>
	private int m_currentlyInsertedIndex= -1;
	
	private string inputText= "Your Name";

	public GameObject m_ratingScreenPrefab;
	public GameObject m_ratingScreenWithoutAdsPrefab;
	private bool m_bPause;
	
	private TGCustomAds m_customAds;
	/// <summary>
	/// 1 loads the menu and 2 loads gameplay in MoveToNextScreen; a button release sets it before
	/// any interstitial is shown.
	/// </summary>
	private int m_nextscreen;
	
	void Start() 
	{	
		// The ads object is found by tag and may be absent, so every use of m_customAds checks for
		// null; registering this object lets the ad callbacks at the end of the class reach it.
		GameObject t_TGCustomAdsGO= GameObject.FindGameObjectWithTag("TGCustomAds");
		m_customAds= t_TGCustomAdsGO == null ? null : t_TGCustomAdsGO.GetComponent<TGCustomAds>();		
		if ( m_customAds != null )
		{
			m_customAds.SetDelegate( gameObject );
		}
		
		CreateBackground();
		
 		m_currentRowColor= new Color( 0.8f, 0.1f, 0.1f, 1f );
		
		for ( int i = 0; i < m_names.Length; i++ )
		{
			m_names[ i ].renderer.enabled= false;
			m_scores[ i ].renderer.enabled= false;
		}
		
		// LoadScoresFromPrefs assigns by index, which needs ten existing entries; on an empty
		// ArrayList that indexer throws an out-of-range exception.
		for ( int i = 0; i < 10; i++ )
		{
			m_listNames.Add( "Your Name" );
			m_listScores.Add( 0 );
		}		
		
       	LoadScoresFromPrefs();

		int t_CurrentScore = 0;
		// The stored value must parse as an integer; before any run it is an empty string, which
		// leaves the score at zero.
		if ( !string.IsNullOrEmpty( PreviewLabs.PlayerPrefs.GetString("CurrentScore") ) )
		{
			t_CurrentScore = System.Convert.ToInt32( PreviewLabs.PlayerPrefs.GetString("CurrentScore") );
		}
		
		// The score goes in before the first stored score it strictly beats, so a tie lands below
		// the existing entry. With stored 50, 40, 30, a run of 35 fails at 50 and 40 and is
		// inserted at index 2, which then blinks; the old tenth entry shifts to index 10 and the
		// save drops it.
		if ( t_CurrentScore > 0 )
		{
			for ( int i = 0; i < m_listScores.Count; i++ )
			{			    
			    if ( t_CurrentScore > (int)m_listScores[ i ] )			    
			    {
			        m_listNames.Insert( i, "Your Name" );
			        m_listScores.Insert( i, t_CurrentScore );
			        
			        m_currentlyInsertedIndex= i;
			        break;
			    }
			}
			
			// The run score is cleared and the table saved even when nothing was inserted, so
			// reopening this screen cannot insert the same run again.
			PreviewLabs.PlayerPrefs.SetString("CurrentScore", "" + 0 );
			
			SaveScoresIntoPrefs();
		}
 		
		// Reloading replaces the names with the rank numbers 1 to 10, so the rows show ranks
		// rather than the inserted name; the scores come back as just saved.
		LoadScoresFromPrefs();
 		
		for ( int i = 0; i < m_names.Length; i++ )
		{
			m_names[ i ].text = (string)m_listNames[ i ];
			m_scores[ i ].text = ""+m_listScores[ i ];
		}
		
		ShowHideButtons();
		
	}
	
	private void OnDisable()
	{
		if ( m_customAds != null )
		{
			m_customAds.SetDelegate( null );
 		}
	}
	
	/// <summary>
	/// With ShowReplay at 0, its default here, the Menu button moves to x 2.5 and the Retry button
	/// to x 100; only x changes, and other values leave both buttons in place.
	/// </summary>
	public void ShowHideButtons()
	{
		Debug.Log("ShowReplay = " + PreviewLabs.PlayerPrefs.GetInt("ShowReplay", 0) );
		
		if (PreviewLabs.PlayerPrefs.GetInt("ShowReplay", 0) == 0 )
		{
			GameObject[] t_gO= GameObject.FindGameObjectsWithTag("Button");
			for(int index=0;index<t_gO.Length;++index)
			{
				if ( t_gO[ index ].name == "MenuButton" )
				{
					t_gO[ index ].transform.position = new Vector3( 2.5f, t_gO[ index ].transform.position.y , t_gO[ index ].transform.position.z ); 
				}
				else if ( t_gO[ index ].name == "RetryButton" )
				{
					t_gO[ index ].transform.position  = new Vector3( 100f , t_gO[ index ].transform.position.y , t_gO[ index ].transform.position.z ); 
				}
			}
		}
			
	}
	
	void Update()
	{
		
		if ( m_bPause == true )
		{
			return;
		}
		
		// Escape or the Menu key pauses, hides every row and opens the rating screen; while
		// paused, input, the reveal and the blink all stop.
		if ( ( Input.GetKeyDown( KeyCode.Escape ) )||
			(Input.GetKeyDown(KeyCode.Menu)) )
		{
			m_bPause= true;
			
			EnableScoreLines( false );
			
			Instantiate (m_ratingScreenPrefab, m_ratingScreenPrefab.transform.position, m_ratingScreenPrefab.transform.rotation);
			return;
		}
		
		HandleTouchActions();
		
		if ( m_enablingIndex < m_names.Length )
		{
			m_enablingWaitTime-= Time.deltaTime;
			if ( m_enablingWaitTime < 0 )
			{
				m_names[ m_enablingIndex ].renderer.enabled= true;
				m_scores[ m_enablingIndex ].renderer.enabled= true;
							
				m_enablingIndex++;
				m_enablingWaitTime= 0.1f;
			}
		}

		// Alpha rises by 0.01 per frame and wraps to 0 once above 1. It starts at 1, so the first
		// frame wraps, and the row then fades in over about 100 frames and repeats, at a speed
		// tied to the frame rate.
		if ( m_currentlyInsertedIndex >= 0 )
		{
			m_currentRowColor.a+= 0.01f;
			
			if ( m_currentRowColor.a > 1 )
			{
				m_currentRowColor.a= 0;
			}
			
			m_names[ m_currentlyInsertedIndex ].renderer.material.color= m_currentRowColor;
			m_scores[ m_currentlyInsertedIndex ].renderer.material.color= m_currentRowColor;
		}	

	}
    
    
    /// <summary>
    /// Copies the row texts back into the lists and saves; System.Convert.ToInt32 throws if a score
    /// text is not a whole number.
    /// </summary>
    void SaveScoresChangesFromUI()
    {
    	for ( int i = 0; i < 10; i++ )
    	{
    		m_listNames[ i ] = m_names[ i ].text;
    		m_listScores[ i ] = System.Convert.ToInt32( m_scores[ i ].text );
    	}
    	    	
    	SaveScoresIntoPrefs();
    }
    
    /// <summary>
    /// Only the ten score keys are read; each name becomes its one-based rank as text.
    /// </summary>
    void LoadScoresFromPrefs()
    {
 		for ( int i = 0; i < 10; i++ )
 		{
			m_listNames[ i ]= ""+(i+1);
   			m_listScores[ i ]= PreviewLabs.PlayerPrefs.GetInt("TGHighScore"+i+"Score");
 		}
    }
    
    void SaveScoresIntoPrefs()
    {
    	for ( int i = 0; i < 10; i++ )
    	{
			PreviewLabs.PlayerPrefs.SetString("TGHighScore"+i+"Name", (string)m_listNames[ i ]);
   			PreviewLabs.PlayerPrefs.SetInt("TGHighScore"+i+"Score", (int)m_listScores[ i ] );
    	}
  		PreviewLabs.PlayerPrefs.Flush();
    }
    
    
    
	/// <summary>
	/// Pools 13 inactive copies of m_Pattern1 as m_Obstacles[0], the list that type 1 patterns
	/// return to.
	/// </summary>
	public void Createpaterns()
	{

		ArrayList obstacles1 = new ArrayList();
		
		for(int i =0; i< 13; i++)
		{
			GameObject pO1 = (GameObject)Instantiate(m_Pattern1,m_Pattern1.transform.position,m_Pattern1.transform.rotation);
			Pattern pattern = new Pattern();
			pattern.m_PatternG0 = pO1;
			pattern.m_ObstacleType = 1;	
			
			foreach(Transform transform in pO1.GetComponentsInChildren<Transform>())
			{	
				Obstacle ob = transform.GetComponent<Obstacle>();
				if(ob != null)
				{
					pattern.m_ObstaclesTransforms.Add(transform);
				}
			}
			
			for(int j=0; j<pattern.m_ObstaclesTransforms.Count; j++)
			{
				Transform t = (Transform)pattern.m_ObstaclesTransforms[j];
				pattern.m_Obstacles.Add(t.gameObject);
			}
			
			pO1.SetActive(false);			
			
			obstacles1.Add(pattern);
		}		
		
		m_Obstacles.Add(obstacles1);
	}

	/// <summary>
	/// Lays three copies of the background side by side, each at the previous x plus its
	/// localScale.x; a prefab at x 0 with scale 10 gives tiles at 0, 10 and 20.
	/// </summary>
	public void CreateBackground()
	{
		GameObject backObj1 = (GameObject)Instantiate(m_BackgroundPrefab,m_BackgroundPrefab.transform.position,m_BackgroundPrefab.transform.rotation);
		m_BackgroungList.Add(backObj1);
		
		GameObject backObj2 = (GameObject)Instantiate(m_BackgroundPrefab,m_BackgroundPrefab.transform.position,m_BackgroundPrefab.transform.rotation);
		backObj2.transform.position = new Vector3(backObj1.transform.position.x + backObj1.transform.localScale.x , backObj1.transform.position.y, backObj1.transform.position.z);		
		m_BackgroungList.Add(backObj2);
		
		GameObject backObj3 = (GameObject)Instantiate(m_BackgroundPrefab,m_BackgroundPrefab.transform.position,m_BackgroundPrefab.transform.rotation);
		backObj3.transform.position = new Vector3(backObj2.transform.position.x + backObj2.transform.localScale.x , backObj2.transform.position.y, backObj2.transform.position.z);
		m_BackgroungList.Add(backObj3);
	}

	/// <summary>
	/// Once the leftmost tile is off every camera and left of m_camera, it jumps to the end of the
	/// row: tiles at 0, 10, 20 become 10, 20, 30. The list order follows, keeping index 0 the
	/// leftmost.
	/// </summary>
	public void UpdateBackground()
	{
		GameObject backObj1 = (GameObject)m_BackgroungList[0];
		
		if(backObj1.renderer.isVisible == false)
		{
			if(backObj1.transform.position.x < m_camera.transform.position.x)
			{
				m_BackgroungList.RemoveAt(0);
				
				GameObject lastObj = (GameObject)m_BackgroungList[m_BackgroungList.Count-1];
				
				backObj1.transform.position = new Vector3(lastObj.transform.position.x + lastObj.transform.localScale.x , backObj1.transform.position.y, backObj1.transform.position.z);
				
				m_BackgroungList.Add(backObj1);
			}
		}
	}
	
	public void UpdateObstacles()
	{
		if(m_ObstaclesInGameLayer.Count >0 )
		{
			Pattern p0 = (Pattern)m_ObstaclesInGameLayer[0];
			
			for(int i = 0; i < p0.m_ObstaclesTransforms.Count; i++)
			{
				Transform t = (Transform)p0.m_ObstaclesTransforms[i];
				Obstacle ob = t.GetComponent<Obstacle>();
				if(ob.m_BLastChild == true)
				{
					GameObject obj = t.gameObject;				
					if(obj.renderer.isVisible == false)
					{
						if(obj.transform.position.x < m_camera.transform.position.x)
						{
							p0.m_PatternG0.SetActive(false); 
							ArrayList l = (ArrayList)m_Obstacles[p0.m_ObstacleType - 1];
							l.Add(p0);
							m_ObstaclesInGameLayer.Remove(p0);	
							break;
						}					
					}	
				}
			}
		}
		
		
		if(m_ObstaclesInGameLayer.Count < 3)
		{
			AddNexPatern();
		}
	}
	
	public void AddNexPatern()
	{
		if(m_Obstacles.Count>0)
		{
			ArrayList l = (ArrayList)m_Obstacles[0];
			
			Pattern p0 = (Pattern)l[0];
			
			p0.m_PatternG0.transform.position = new Vector3(25f,p0.m_PatternG0.transform.position.y, p0.m_PatternG0.transform.position.z);
			
			p0.m_PatternG0.SetActive(true);			
			
			if(m_ObstaclesInGameLayer.Count>0)
			{
				Pattern p1 = (Pattern)m_ObstaclesInGameLayer[m_ObstaclesInGameLayer.Count-1];
				
				for(int i = 0; i < p1.m_ObstaclesTransforms.Count; i++)
				{
					Transform t = (Transform)p1.m_ObstaclesTransforms[i];
					Obstacle ob = t.GetComponent<Obstacle>();
					if(ob.m_BLastChild == true)
					{
						p0.m_PatternG0.transform.position = new Vector3(p1.m_PatternG0.transform.position.x + 20f, 
							p0.m_PatternG0.transform.position.y,p0.m_PatternG0.transform.position.z);
					}
				}
			}
			
			m_ObstaclesInGameLayer.Add(p0);			
			
			l.RemoveAt(0);
		}
	}
	
	private void HandleTouchActions()
    {
		if ((Application.platform == RuntimePlatform.IPhonePlayer) || 
			(Application.platform == RuntimePlatform.Android) 
			|| (Application.platform == RuntimePlatform.BB10Player) ) 
		{
            if( Input.touchCount > 0 ) 
            {         	
         		if( Input.GetTouch(0).phase == TouchPhase.Began) 
                {
                	TouchDownAt( Input.GetTouch(0).position );
                }            
            }
            
            if( Input.touchCount > 0 ) 
            {         	
         		if( Input.GetTouch(0).phase == TouchPhase.Ended) 
                {
                	TouchUpAt( Input.GetTouch(0).position );
                }
            }       
            
            if( Input.touchCount > 0 ) 
            {         	
         		if( Input.GetTouch(0).phase == TouchPhase.Canceled) 
                {
                	TouchCanceled( Input.GetTouch(0).position );
                }
            }       
        }
        else 
        {   
        	 if( Input.GetMouseButtonDown(0) )
        	 {  	
        	 	TouchDownAt( Input.mousePosition );
        	 }  
        	 
        	 if( Input.GetMouseButtonUp(0) ) 
        	 {        			
        	 	TouchUpAt( Input.mousePosition );
        	 }  
        }
    }
    
    /// <summary>
    /// Casts from the main camera through the screen point up to 1000 units; a hit tagged Button
    /// plays the click when sound is on and marks that button pressed.
    /// </summary>
    private void TouchDownAt( Vector3 position )
    {    	
		Ray ray= Camera.main.ScreenPointToRay( position );
		RaycastHit hit;		
		if (Physics.Raycast ( ray, out hit, 1000 ) )
		{
       		if( hit.transform.tag == "Button" )
       		{
       			if ( SoundManager.IsSoundEnabled() == true )
				{
					AudioSource.PlayClipAtPoint( m_buttonAudioClip , new Vector3(0, 0, Camera.main.transform.position.z) );
				}
        			
        		ButtonState bS= hit.transform.GetComponent< ButtonState >();
        		bS.TouchDown();
        	}
		}		
    }
    
    private void TouchUpAt( Vector3 position )
    {    	
		Ray ray= Camera.main.ScreenPointToRay( position );
		RaycastHit hit;		
		if (Physics.Raycast ( ray, out hit, 1000 ) )		
		{
       		ButtonState bS= hit.transform.GetComponent< ButtonState >();
       		
       		// Only a button whose ButtonState reports m_bPressed acts on release.
       		if( bS.m_bPressed == true )
       		{
       			

				if ( hit.transform.name == ("RetryButton") )
       			{
	   					// m_nextscreen is set first so the ad-closed callback knows which scene to
	   					// load; without ads the scene loads at once.
	   					m_nextscreen= 2;
	   				
						if (m_customAds != null)
						{
							m_customAds.ShowInterstitial();
						}
						else
						{
							MoveToNextScreen();
						}

       			}
				else if ( hit.transform.name == ("MenuButton") )
       			{
       					m_nextscreen= 1;
       				

						if (m_customAds != null)
						{
							m_customAds.ShowInterstitial();
						}
						else
						{
							MoveToNextScreen();
						}

       			}
       			else if ( hit.transform.name == ("ShareButton") )
       			{
					// Shares the top saved score in slot 0 rather than the last run's score.
					Utilities.Share("I Scored :" + PreviewLabs.PlayerPrefs.GetInt("TGHighScore"+0+"Score")+ " points in Fly Floppy Bird");
       			}
       			else if ( hit.transform.name == ("RateButton") )
       			{
       				Utilities.GotoRating();
       			}
       		}
		}
				
       		// Every button is released after any touch-up, hit or not, so none stays pressed when
       		// the finger lifts elsewhere.
       		GameObject [] buttonObjects= GameObject.FindGameObjectsWithTag( "Button" );
       		for ( int i = 0; i < buttonObjects.Length; i++ )
       		{
       			ButtonState bS= buttonObjects[ i ].GetComponent< ButtonState >();
       			bS.TouchUp();
       		}
    }
    
    
    private void TouchCanceled( Vector3 position )
    {
   		GameObject [] buttonObjects= GameObject.FindGameObjectsWithTag( "Button" );
   		for ( int i = 0; i < buttonObjects.Length; i++ )
   		{
   			ButtonState bS= buttonObjects[ i ].GetComponent< ButtonState >();
   			bS.TouchUp();
   		}
    }
    
    public void ContinueFromPausedState()
    {
    	m_bPause= false;
    	
    	EnableScoreLines( true );
    }
    
    private void EnableScoreLines( bool bEnable )
    {
		for ( int i = 0; i < m_names.Length; i++ )
		{
			m_names[ i ].renderer.enabled= bEnable;
			m_scores[ i ].renderer.enabled= bEnable;
		}    	
    }
    
   	void MoveToNextScreen()
   	{
   		if ( m_nextscreen == 1 )
	   	{
       		Application.LoadLevel("MenuScene");
	   	}
	   	else if ( m_nextscreen == 2 )
	   	{
			Application.LoadLevel("GamePlay");
	   	}
   	}
   	
   	
   	
    public void OnApplicationQuit()
    {
    	Utilities.EndSessionLog();	
    }
    
    public void OnCustomFullScreenAdsAvailableFromTGCustomAds()
    {
		
    }
    
    public void OnCustomCustomFullScreenAdsStartedFromTGCustomAds()
    {   
    	m_bPause= true;
   	}
    
    /// <summary>
    /// Closing an ad clears the pause and loads the scene chosen in m_nextscreen.
    /// </summary>
    public void OnCustomCustomFullScreenAdsClosedFromTGCustomAds()
    {
    	m_bPause= false;
   		MoveToNextScreen();
   	}
}
