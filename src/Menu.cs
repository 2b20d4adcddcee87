/*
 * Drives a menu panel's Animator through the IsOpen bool parameter and stretches the panel to fill
 * its parent on Awake. It also offers methods that deactivate this object or another object found
 * by name.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
	public bool IsOpen
	{
		get { return _animtor.GetBool("IsOpen"); }
		set { _animtor.SetBool("IsOpen", value); }
	}

	private Animator _animtor;
    public void Awake()
    {
        _animtor = GetComponent<Animator>();
        var rectTransform = GetComponent<RectTransform>();
        var pos = new Vector2(0, 0);
        // Zero offsets make the RectTransform match its anchors exactly.
        rectTransform.offsetMin = pos;
        rectTransform.offsetMax = pos;
    }

    public void ResetObject()
    {
        gameObject.SetActive(false);
    }  
    /// <summary>
    /// Does nothing when no active object has that name, because GameObject.Find returns only
    /// active objects.
    /// </summary>
    public void DisableObject(string gameObjectName)
    {
        var go = GameObject.Find(gameObjectName);
        if (go != null)
        {
            if (go.activeSelf)
                go.SetActive(false);
        }  
    }
}
