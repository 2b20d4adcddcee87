/*
 * Button handler that calls SDKManager.Instance.SuperRelaxation, passing 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MoreGame : MonoBehaviour
{
	public void SuperRelaxation()
	{
		SDKManager.Instance.SuperRelaxation(3);
	}
}
