/*
 * Keeps a character locked until a rewarded ad completes, then saves a 1 under GirlName in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrilToUnlock : MonoBehaviour
{
    public string GirlName;
    public Image Girlimg;
    public Image Lockimg;
    public Button LockBtn;

    private void Awake()
    {
        Girlimg.raycastTarget = false;
    }
    private void Start() {
        LockBtn.onClick.AddListener(delegate {
            SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁角色", delegate (bool IsCom) {

                // The unlock runs only when the callback reports completion, so a skipped or
                // failed ad leaves the lock in place.
                if (IsCom)
                {
                    ToUnlock();
                }
            });
        });
    }
    private void ToUnlock()
    {
        PlayerPrefs.SetInt(GirlName,1);
        Girlimg.raycastTarget = true;
        Lockimg.gameObject.SetActive(false);
    }
    private void Update()
    {
        // Checked every frame, so a 1 saved under the same name by any other code also unlocks
        // this character.
        if (PlayerPrefs.GetInt(GirlName,0)==1)
        {
            Girlimg.raycastTarget = true;
            Lockimg.gameObject.SetActive(false);
            
        }
    }
}
