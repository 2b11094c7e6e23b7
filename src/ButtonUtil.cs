/*
 * Keeps one static list of click callbacks shared by every instance; on Start each instance gives
 * its EventTrigger a single pointer-click entry, so a click on any such object runs all registered
 * callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ButtonUtil : MonoBehaviour
{
    private static List<UnityAction<PointerEventData>> ClickListenerList = new List<UnityAction<PointerEventData>>();
    public static void AddListener(UnityAction<PointerEventData> action)
    {
        // Duplicate delegates are skipped, so registering the same action twice still invokes it
        // once per click.
        if (!ClickListenerList.Contains(action))
        {
            ClickListenerList.Add(action);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        EventTrigger trigger = transform.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = gameObject.transform.gameObject.AddComponent<EventTrigger>();
        }
        // Assigning a fresh list discards any entries already set on the trigger.
        trigger.triggers = new List<EventTrigger.Entry>();

        EventTrigger.Entry entryPointerClick = new EventTrigger.Entry();
        entryPointerClick.eventID = EventTriggerType.PointerClick;
        UnityAction<BaseEventData> callbackPointerClick = new UnityAction<BaseEventData>(OnEventTrigger);
        entryPointerClick.callback.AddListener(callbackPointerClick);

        trigger.triggers.Add(entryPointerClick);
    }


    void OnEventTrigger(BaseEventData arg0)
    {
        for (int i = 0; i < ClickListenerList.Count; i++)
        {
            // Callbacks receive null, not the click's event data.
            ClickListenerList[i](null);
        }
    }
}
