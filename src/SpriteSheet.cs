using UnityEngine;

/// <summary>
/// Animates the player from a texture atlas: animation 0 is the run and 1 the slide. Each frame's rect,
/// read through BackWork, becomes the material's texture offset and scale.
/// </summary>
public class SpriteSheet : MonoBehaviour {
	
	public bool enableAnimation = true;
	public bool m_BSliding = false;
	
	public BackWork m_backWork;
	public string m_atlasJSON;
	public string[] m_runFrames;
	public string[] m_slideFrames;
	public int m_framesPerImage = 5;
	
	private int m_animationIndex = 0;
	private int m_imageIndex = 0;
	private int m_frameClock = 0;
	
	void Start () {
		ShowImage();
	}
	
	void Update () {
		// While the animation is off, in the air or after a hit, the frame stays.
		if(!enableAnimation)
		{
			return;
		}
		
		m_frameClock++;
		
		if(m_frameClock < m_framesPerImage)
		{
			return;
		}
		
		m_frameClock = 0;
		
		// The run loops; a slide holds its last frame while m_BSliding.
		if(m_imageIndex < CurrentFrames().Length - 1)
		{
			m_imageIndex++;
		}
		else if(!m_BSliding)
		{
			m_imageIndex = 0;
		}
		
		ShowImage();
	}
	
	public void SetAnimationIndex(int index)
	{
		m_animationIndex = index;
		m_imageIndex = 0;
		m_frameClock = 0;
		
		ShowImage();
	}
	
	string[] CurrentFrames()
	{
		return (m_animationIndex == 0) ? m_runFrames : m_slideFrames;
	}
	
	void ShowImage()
	{
		Rect frame = m_backWork.GetRectFor(CurrentFrames()[m_imageIndex], m_atlasJSON);
		Vector2 size = m_backWork.GetMetaDataFor(m_atlasJSON);
		
		// Atlas rects count y from the top, texture offsets from the bottom.
		renderer.material.mainTextureScale = new Vector2(frame.width / size.x, frame.height / size.y);
		renderer.material.mainTextureOffset = new Vector2(frame.x / size.x, 1 - (frame.y + frame.height) / size.y);
	}
}
