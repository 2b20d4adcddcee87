/*
 * Lets a sticker on the decorated stone be dragged inside four limit markers, rotated and resized
 * from a handle, and applied or deleted. Its state is written into the
 * GlobalVariables.DecoratedMainStoneData lists at the index equal to its sibling index. The first
 * child holds the control rectangle. ShowDecorationTransform shows that rectangle and starts a
 * coroutine; after about three seconds without use, the coroutine fades the controls and calls
 * Apply. Dragging and resizing set canDisableDecor to false, which pauses the idle count while the
 * sticker is in use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Sticker : MonoBehaviour,IPointerDownHandler,IDragHandler,IEndDragHandler
{   

    public Transform topLimit;
    public Transform bottomLimit;
    public Transform leftLimit;
    public Transform rightLimit;

    public float maxWidth;
    public float maxHeight;
    public float minWidth;
    public float minHeight;

    Vector2 curDist = new Vector2(0, 0);
    Vector2 prevDist = new Vector2(0, 0);
    private float touchDelta;
    private float newWidth;
    private float newHeight;

    private bool dragEnabled;
    private float unusedTimeCounter;
    /// <summary>
    /// While false, the idle coroutine does not advance unusedTimeCounter.
    /// </summary>
    private bool canDisableDecor = true;

    private Coroutine decorCoroutine;

    void Start(){
        GameObject DynamicCanvas = GameObject.Find("Canvas");
        
        // The limits are looked up only when the decoration menu exists under the object named
        // Canvas; otherwise the values set in the inspector remain.
        if(DynamicCanvas.transform.Find("MainStoneDecorationMenu")){
            topLimit = DynamicCanvas.transform.Find("MainStoneDecorationMenu/TopLimitStickerDrag");
            bottomLimit = DynamicCanvas.transform.Find("MainStoneDecorationMenu/BottomLimitStickerDrag");
            leftLimit = DynamicCanvas.transform.Find("MainStoneDecorationMenu/LeftLimitStickerDrag");
            rightLimit = DynamicCanvas.transform.Find("MainStoneDecorationMenu/RigthtLimitStickerDrag");  
        }
        
        ShowDecorationTransform();
    }
    public void OnPointerDown(PointerEventData eventData){
        ShowDecorationTransform();
    }
    public void OnDrag(PointerEventData eventData){

        // Dragging works only while the controls are shown; Apply turns this off.
        if(dragEnabled){
        // canDisableDecor reset
        canDisableDecor = false;
        // reseting unused timer
        unusedTimeCounter = 0f;
        Vector3 curPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Depth is fixed at 10 before the pointer position is clamped to the limit markers.
        curPos.z = 10f;
        if(curPos.y > topLimit.position.y)
            curPos.y = topLimit.position.y;
        if(curPos.y < bottomLimit.position.y)
            curPos.y = bottomLimit.position.y; 
        if(curPos.x < leftLimit.position.x)
            curPos.x = leftLimit.position.x;    
        if(curPos.x > rightLimit.position.x)
            curPos.x = rightLimit.position.x;    
        
        transform.position = curPos;
        }
    }
    public void OnEndDrag(PointerEventData eventData){  
       
       // The sibling index selects the entry in each parallel list, so sibling order must match
       // list order.
       GlobalVariables.DecoratedMainStoneData.stickerPositions[transform.GetSiblingIndex()] = this.GetComponent<RectTransform>().anchoredPosition3D;
       GlobalVariables.DecoratedMainStoneData.stickerDeltaSizes[transform.GetSiblingIndex()] = this.GetComponent<RectTransform>().sizeDelta;  
       GlobalVariables.DecoratedMainStoneData.stickerRotations[transform.GetSiblingIndex()] = this.GetComponent<RectTransform>().rotation;
       canDisableDecor = true;
    }
    

    public void PointerDragRotateAndScale(){

        // canDisableDecor reset
        canDisableDecor = false;
        // reseting unused timer
        unusedTimeCounter = 0f;
        Vector2 origine = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 stickPos = this.transform.position;
        // The angle runs from the pointer to the sticker centre, minus 135 degrees. For example, a
        // pointer one unit down and one unit left of the centre gives 45 - 135 = -90 degrees.
        this.transform.rotation = Quaternion.Euler(0,0, Mathf.Atan2(stickPos.y-origine.y, stickPos.x-origine.x)*Mathf.Rad2Deg-135);
        
        // Reseting children rotations
        Debug.Log("ROTIRAM");
        // The three buttons are set back to identity rotation so they stay upright while the
        // sticker turns.
        transform.Find("StickerControlRect/Resize").rotation = Quaternion.identity;
        transform.Find("StickerControlRect/Apply").rotation = Quaternion.identity;
        transform.Find("StickerControlRect/Delete").rotation = Quaternion.identity;

        // Distance in world units between the pointer and the sticker centre.
        touchDelta = Mathf.Sqrt(Mathf.Pow((origine.x - stickPos.x),2)
                                +Mathf.Pow((origine.y-stickPos.y),2));
        
        // Size is the minimum times the distance, then clamped. For example, with minWidth 100 a
        // distance of 1.5 gives a width of 150, which is then kept between the min and max bounds.
        newWidth = minWidth*touchDelta;
        newHeight = minHeight*touchDelta;
        if(newHeight > maxHeight)
            newHeight = maxHeight;
        if(newHeight < minHeight)
            newHeight = minHeight;
        if(newWidth > maxWidth)
            newWidth = maxWidth;
        if(newWidth < minWidth)
            newWidth = minWidth;
        this.GetComponent<RectTransform>().sizeDelta = new Vector2(newWidth,newHeight);
        // The child's scale is the size relative to the minimum, for example 150 / 100 = 1.5.
        this.transform.GetChild(0).localScale = new Vector3(newWidth/minWidth,newHeight/minHeight,1);
        canDisableDecor = true;
    }

    public void ShowDecorationTransform(){

        // Stopping the earlier coroutine keeps just one idle timer running per sticker.
        if(decorCoroutine!=null){
            StopCoroutine(decorCoroutine);
        }
        unusedTimeCounter = 0f;
        dragEnabled = true;
        this.transform.GetChild(0).gameObject.SetActive(true);
        this.transform.GetChild(0).GetComponent<CanvasGroup>().alpha = 1f;
        decorCoroutine = StartCoroutine(DisableDecorationTransformAfterTime(3));
    }
    public void Apply(){

        dragEnabled = false;
        this.transform.GetChild(0).gameObject.SetActive(false);
        GlobalVariables.DecoratedMainStoneData.stickerDeltaSizes[transform.GetSiblingIndex()] = this.GetComponent<RectTransform>().sizeDelta;  
        GlobalVariables.DecoratedMainStoneData.stickerRotations[transform.GetSiblingIndex()] = this.GetComponent<RectTransform>().rotation;
    }
    public void Delete(){
        int siblingIndex = this.transform.GetSiblingIndex();
        // Removing the same index from all four lists keeps them aligned.
        GlobalVariables.DecoratedMainStoneData.stickers.RemoveAt(siblingIndex);
        GlobalVariables.DecoratedMainStoneData.stickerPositions.RemoveAt(siblingIndex);
        GlobalVariables.DecoratedMainStoneData.stickerDeltaSizes.RemoveAt(siblingIndex);
        GlobalVariables.DecoratedMainStoneData.stickerRotations.RemoveAt(siblingIndex);
        Destroy(this.gameObject,0f);
    }
    IEnumerator DisableDecorationTransformAfterTime(float f){

        int counter = 0;
        float alpha = 1;
        // The counter grows by 0.2 per wait only while canDisableDecor is true, so with f = 3 the
        // controls stay up for about 3 s of idle time.
        while(unusedTimeCounter <= f){
            yield return new WaitForSeconds(0.2f);
            if(canDisableDecor)
            unusedTimeCounter+=0.2f;
        }
        Debug.Log("Gasim decotrans");
        // Twenty steps 0.03 s apart, about 0.6 s in total, each lowering the CanvasGroup alpha by
        // a third.
        while(counter < 20){
            yield return new WaitForSeconds(0.03f);
            alpha-=0.33333334f;
            this.transform.GetChild(0).GetComponent<CanvasGroup>().alpha = alpha;
            counter++;
        }
        // Apply records the size and rotation and turns off dragging.
        Apply();
        this.transform.GetChild(0).gameObject.SetActive(false);
    }
}
