using UnityEngine;

/// <summary>
/// A pattern's root or one of its obstacles. On the root, m_Distance is the gap after the previous
/// pattern's last child; m_BLastChild marks the child whose leaving the screen frees the pattern. When the
/// player enters its trigger box, the obstacle tells the GameController its type.
/// </summary>
public class Obstacle : MonoBehaviour {
	
	public float m_Distance = 0.0f;
	public bool m_BLastChild = false;
	public int m_ObstacleType = 0;
	public bool m_BLandingSurface = false;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag != "Player")
		{
			return;
		}
		
		GameController gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		
		if(m_BLandingSurface)
		{
			gameController.TriggeredDueToPlayerLanded(m_ObstacleType);
		}
		else
		{
			gameController.TriggeredDueToPlayer(m_ObstacleType);
		}
	}
}
