/*
 * Starts the battle's break when the player presses on this object. On iPhone and Android it
 * checks every touch that began this frame. On other platforms it checks only a left mouse press.
 * Each press is cast as a 3D physics ray from the main camera, and StartBreak runs only when the
 * first collider hit belongs to this GameObject. The object therefore needs a 3D collider.
 */
using UnityEngine;

public class BreakButton : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            int fingerCount = Input.touchCount;

            if (fingerCount == 0) return;
            for (int i = 0; i < fingerCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                // Only touches that began this frame count, so a held finger fires once, not every
                // frame.
                if (TouchPhase.Began == touch.phase)
                {
                    Vector3 touchposition = new Vector3(touch.position.x, touch.position.y);

                    Ray ray = Camera.main.ScreenPointToRay(touchposition);
                    RaycastHit hit;

                    // A touch that hits nothing is skipped, and later touches in the same frame
                    // are still checked.
                    if (!Physics.Raycast(ray, out hit))
                        continue;
                    if (null == hit.collider)
                        continue;

                    // A closer object hit first blocks the press, even if this object lies behind
                    // it.
                    if (hit.collider.gameObject.Equals(gameObject))
                    {
                        BattleUIController.Instance.StartBreak();
                    }
                }
                }
            }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // With a single mouse position there is nothing else to check, so a miss ends the
                // frame.
                if (!Physics.Raycast(ray, out hit))
                    return;
                if (null == hit.collider)
                    return;

                if (hit.collider.gameObject.Equals(gameObject))
                {
                    BattleUIController.Instance.StartBreak();

                }
            }
        }
    }
    }
