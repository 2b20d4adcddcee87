/*
 * Scrolls a ScrollRect horizontally while an arrow is held. Move plays a sound, sets the moving
 * flag and starts a coroutine; Stop stops the sound and clears the flag. The coroutine nudges
 * normalizedPosition.x every 0.01 s until the flag is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public enum ScrollMovementDirection {
    Left, Right
}

public class ScrollArrow : MonoBehaviour {
    public ScrollRect scroll;
    public ScrollMovementDirection direction;
    /// <summary>
    /// Each step moves by speed / 100, so the default of 3 moves 0.03 of the scroll range per tick,
    /// about 34 ticks from one end to the other.
    /// </summary>
    [Range(1, 5)]
    public float speed = 3;

    private bool moving;
    private Coroutine movingCoroutine;
    
    public void Move() {
        if(SoundManager.Instance != null){
            SoundManager.Instance.PlaySound("MoveMenu");
        }
        moving = true;
        movingCoroutine = StartCoroutine (MovingCoroutine ());
    }

    public void Stop() {
        if(SoundManager.Instance != null){
            SoundManager.Instance.moveMenuSound.Stop();
        }
        moving = false;
        if (movingCoroutine != null) {
            StopCoroutine (movingCoroutine);
        }
    }

    private IEnumerator MovingCoroutine() {
        
        // Stop ends this coroutine at once; the loop also ends at its next check once moving is false.
        while (moving) {
            switch (direction) {
                case ScrollMovementDirection.Right:
                    Vector2 tmp = scroll.normalizedPosition;
                    tmp.x += speed / 100;
                    // Clamping keeps x inside 0..1, the ScrollRect's normalized range.
                    if (tmp.x > 1) tmp.x = 1;
                    scroll.normalizedPosition = tmp;
                    yield return new WaitForSeconds(0.01f);
                    break;
                case ScrollMovementDirection.Left:
                    tmp = scroll.normalizedPosition;
                    tmp.x -= speed / 100;
                    if (tmp.x < 0) tmp.x = 0;
                    scroll.normalizedPosition = tmp;
                    yield return new WaitForSeconds(0.01f);
                    break;
            }
        }
    }
}
