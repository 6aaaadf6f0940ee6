/*
 * Runs the main menu: Start sets up sound and the ads link, then each unpaused Update turns a
 * touch or left click into a raycast against objects tagged Button. A release on a pressed button
 * loads gameplay, opens help, toggles sound, opens the high-score scene or passes the name on to
 * the ads bar. TGCustomAds callbacks show one interstitial when ads become available and pause
 * input while it plays. The background and obstacle pool methods work on the ArrayList fields
 * among themselves.
 */
using UnityEngine;
using System.Collections;

public class MenuController : MonoBehaviour 
{
    public AudioClip m_ButtonSound;
    public Texture m_SoundONTexture;
	public Texture m_SoundOFFTexture;
	public GameObject m_SoundButton;
    public GameObject m_HelpPrefab;
    public GameObject m_HelpObject;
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
	
	private bool m_bPause;

    public GameObject m_ratingScreenPrefab;
    
    public TGAdsBarController m_adsBarController;
    
    /// <summary>
    /// Null when no object carries the TGCustomAds tag; each use checks for that.
    /// </summary>
    private TGCustomAds m_customAds;
    /// <summary>
    /// Limits the automatic interstitial to one per menu instance.
    /// </summary>
    private bool m_bFullScreenAdsShown;
     
 	void Start() 
	{
		m_HelpObject = null;
		
        Utilities.EnablePlusOneButton( true, 1, 0, 0, 1);
        
		GameObject t_TGCustomAdsGO= GameObject.FindGameObjectWithTag("TGCustomAds");
		m_customAds= t_TGCustomAdsGO == null ? null : t_TGCustomAdsGO.GetComponent<TGCustomAds>();		
		if ( m_customAds != null )
		{
			m_customAds.SetDelegate( gameObject );
		}
		
		// This object's AudioSource plays or stops to follow the stored sound setting, and the
		// sound button's state is set to match.
		if( SoundManager.IsSoundEnabled() == true )
		{
			audio.Play();
			m_SoundButton.GetComponent<ButtonState>().SetState(2);
		}
		else
		{
			audio.Stop();
			m_SoundButton.GetComponent<ButtonState>().SetState(1);
		}
	}
	
	private void OnDisable()
	{
		if ( m_customAds != null )
		{
			m_customAds.SetDelegate( null );
		}
	}
	
	void Update()
	{	
		if ( m_bPause == true )
		{
			return;
		}
		
		if (m_customAds != null && m_customAds.m_fullScreenAdsController.m_bAdsDisplaying == true )
		{
			return;	
		}
		
		// Escape or the Menu key pauses and opens the rating screen; only ContinueFromPausedState
		// or an ad closing resumes input.
		if ( ( Input.GetKeyDown( KeyCode.Escape ) )||
			(Input.GetKeyDown(KeyCode.Menu)) )
		{
			m_bPause= true;
			
			Instantiate ( m_ratingScreenPrefab,  m_ratingScreenPrefab.transform.position,  m_ratingScreenPrefab.transform.rotation );
			return;
		}
		
	
		HandleTouchActions();
	}
	
	public void Createpaterns()
	{

		ArrayList obstacles1 = new ArrayList();
		
		// Each of the 13 copies becomes a Pattern that records its children carrying an Obstacle
		// component, as both transforms and game objects, gathered before SetActive(false). The
		// single list lands at m_Obstacles[0], which matches m_ObstacleType 1 through the index
		// m_ObstacleType - 1 used when patterns are returned.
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
	/// Three tiles are placed end to end; UpdateBackground cycles them.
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
	
	/// <summary>
	/// The oldest active pattern returns to its pool, deactivated, once an obstacle flagged
	/// m_BLastChild is off every camera and left of m_camera. The break stops after the first such
	/// obstacle. A new pattern is then taken when fewer than three are active, so the count climbs
	/// by at most one per call.
	/// </summary>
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
	
	/// <summary>
	/// Takes the first pooled pattern and puts it at x 25. If patterns are already active and the
	/// newest has an obstacle flagged m_BLastChild, it goes 20 units right of that newest one
	/// instead, so a newest pattern at 40 places it at 60. It is then activated, appended to the
	/// active list and removed from the pool; with no pool lists nothing happens.
	/// </summary>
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
	
	/// <summary>
	/// On iPhone, Android and BB10 players only the first touch is read, and its phase picks press,
	/// release or cancel; elsewhere the left mouse button stands in, with no cancel.
	/// </summary>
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
    /// Marks a Button-tagged hit pressed, then plays the click at the camera's z when sound is
    /// enabled; the ray reaches 1000 units.
    /// </summary>
    private void TouchDownAt( Vector3 position )
    {    	
		Ray ray= Camera.main.ScreenPointToRay( position );
		RaycastHit hit;		
		if (Physics.Raycast ( ray, out hit, 1000 ) )
		{
       		if( hit.transform.tag == "Button" )
       		{
        		ButtonState bS= hit.transform.GetComponent<ButtonState>();
        		bS.TouchDown();
        		
				if ( SoundManager.IsSoundEnabled() == true )
				{
					AudioSource.PlayClipAtPoint( m_ButtonSound , new Vector3(0, 0, Camera.main.transform.position.z) );
				}        		
        	} 
		}		
    }
    
    private void TouchUpAt( Vector3 position )
    {    	
		Ray ray= Camera.main.ScreenPointToRay( position );
		RaycastHit hit;		
		if (Physics.Raycast ( ray, out hit, 1000 ) )
       	{
			if( hit.transform.tag == "Button" )
       		{
        		ButtonState bS= hit.transform.GetComponent<ButtonState>();
        		 
        		// A release acts only on a tagged button whose ButtonState still reports
        		// m_bPressed.
        		if( bS.m_bPressed == true )
        		{
        			if ( hit.transform.name == ("PlayButton") )
					{
		        		Application.LoadLevel("GamePlay");
		        	}
       			   	else if(hit.transform.name == ("HelpButton"))
					{
						Debug.Log("Tapped On HelpButton =====");
						// The help copy is pushed to z -5 and kept in m_HelpObject; each tap on
						// Help makes another copy.
						m_HelpObject = (GameObject)Instantiate(m_HelpPrefab,m_HelpPrefab.transform.position,m_HelpPrefab.transform.rotation);
                        m_HelpObject.transform.position = new Vector3(m_HelpObject.transform.position.x,m_HelpObject.transform.position.y,-5.0f);
						m_HelpObject.SetActive(true);
					}
					else if(hit.transform.name == ("SoundButton"))
					{
						// Flips the stored setting and starts or stops this object's AudioSource
						// to match.
						if(SoundManager.IsSoundEnabled() == true)
						{
							SoundManager.SetSoundEnabled(false);
							m_SoundButton.GetComponent<ButtonState>().SetState(2);
							audio.Stop();
						}
						else
						{
							SoundManager.SetSoundEnabled(true);
							m_SoundButton.GetComponent<ButtonState>().SetState(1);
							audio.Play();
						}
					}
					else if( hit.transform.name == ("HighScoreButton") )
					{
						// ShowReplay 0 is flushed before the scene change, so the high-score
						// screen moves its Retry button to x 100 and shifts Menu.
						PreviewLabs.PlayerPrefs.SetInt("ShowReplay", 0);
						PreviewLabs.PlayerPrefs.Flush();
       					Application.LoadLevel("HighScores");
       				}	
       				else if ( m_adsBarController != null )
					{
						m_adsBarController.TappedOnButton ( hit.transform.name );					
					}
       			}
       		}
       	}		       		
       		
       	// All buttons are released after every touch-up, whether or not one was hit.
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
    }
    
    public void OnCustomFullScreenAdsAvailableFromTGCustomAds()
    {
		// The flag is set before ShowInterstitial, so later availability callbacks return early.
		if ( m_bFullScreenAdsShown == true )
		{
			return;	
		}
		
		if (m_customAds != null)
		{
			m_bFullScreenAdsShown= true;
			
			m_customAds.ShowInterstitial ();
		}
    }
    
    public void OnCustomCustomFullScreenAdsStartedFromTGCustomAds()
    {
    	m_bPause= true;
  	}
    
    /// <summary>
    /// Closing an ad here only resumes input and loads no scene.
    /// </summary>
    public void OnCustomCustomFullScreenAdsClosedFromTGCustomAds()
    {
    	m_bPause= false;
  		
  		Debug.Log("OnCustomCustomFullScreenAdsClosedFromTGCustomAds");

	}
}
