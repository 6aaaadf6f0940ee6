/*
 * Swaps a button's texture on press and release: a plain button shows m_texture2 while held, and a
 * toggle flips m_state between 1 and 2 on each completed press. Textures are set on
 * sharedMaterial, so every renderer that uses that material changes too.
 */
using UnityEngine;

public class ButtonState : MonoBehaviour {

	public bool m_bPressed = false;
	public Texture2D m_texture1;
	public Texture2D m_texture2;
	public int m_state = 1;
	public bool m_isToggle = false; 
	void Awake () {
		if(m_texture1)
		{
			gameObject.renderer.sharedMaterial.mainTexture = m_texture1;
		}
	}
	
	public void TouchDown()
	{
		m_bPressed = true;
		
		
		if(!m_isToggle)
		{
			if(m_texture2)
			{
				gameObject.renderer.sharedMaterial.mainTexture = m_texture2;
			}
			
		}
	}
	
	public void TouchUp()
	{
		if(!m_isToggle)
		{
			if(m_texture1)
			{
				gameObject.renderer.sharedMaterial.mainTexture = m_texture1;
			}
		}
		else if(m_isToggle && m_bPressed)
		{
			
			
			// The state only flips on release after a TouchDown, because m_bPressed is cleared at
			// the end of every TouchUp.
			m_state = (m_state == 1)  ? 2 : 1;
			
			gameObject.renderer.sharedMaterial.mainTexture = (m_state == 1)  ? m_texture1 : m_texture2;
		}
			
		m_bPressed = false;
	}
	
	public void SetState(int state)
	{
		if(m_isToggle)
		{
			m_state = state;
			
			// Any state other than 1 shows m_texture2.
			if(m_state == 1) {
				gameObject.renderer.sharedMaterial.mainTexture = m_texture1;
			} else {
				gameObject.renderer.sharedMaterial.mainTexture = m_texture2;
			}
		}
	}
}
