/*
 * Static events form a global broadcast hub: other code subscribes directly to the events, and
 * callers reach the Trig methods through the lazily created Instance. Because the events are
 * static, subscriptions do not depend on which instance exists.
 */
using UnityEngine;

public class EGEventsManager : ScriptableObject
{
    public delegate void WexChanged();
    public static event WexChanged OnWexChanged;

    public delegate void ToDChanged();
    public static event ToDChanged OnToDChanged;

    public delegate void NewDay();
    public static event NewDay OnNewDay;

    public delegate void TimedEvent();
    public static event TimedEvent OnTimedEvent_1;
    public static event TimedEvent OnTimedEvent_2;

    public delegate void ElementsGatorSet(Transform ttf);
    public static event ElementsGatorSet OnElementsGatorSet;

    public delegate void TLActive();
    public static event TLActive OnTLActive;

    private static EGEventsManager instance;

    public static EGEventsManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Built on first access with CreateInstance rather than loaded from an asset.
                instance = ScriptableObject.CreateInstance<EGEventsManager>();
            }
            return instance;
        }
    }

    void OnApplicationQuit()
    {
        DestroyInstance();
    }

    public void DestroyInstance()
    {
        // Only clears the reference, so the next Instance access creates a new object; static
        // event subscribers stay attached.
        instance = null;
    }

    public void Initialize()
    {

    }

    public void TrigOnWexChanged()
    {
        // Raising an event with no subscribers would throw on a null delegate, so each trigger
        // checks first.
        if (OnWexChanged != null)
            OnWexChanged();
    }

    public void TriggerOnToDChanged()
    {
        if (OnToDChanged != null)
            OnToDChanged();
    }

    public void TrigOnNewDay()
    {
        if (OnNewDay != null)
            OnNewDay();
    }

    public void TrigTimeEvent(int eventIndex)
    {
        // Only 1 and 2 raise events; any other index, such as 0 or 3, does nothing.
        switch (eventIndex)
        {
            case 1:
                if (OnTimedEvent_1 != null)
                    OnTimedEvent_1();
                break;
            case 2:
                if (OnTimedEvent_2 != null)
                    OnTimedEvent_2();
                break;
            default:
                break;
        }
    }

    public void ElementsGatorSetUp(Transform ttf)
    {
        if (OnElementsGatorSet != null)
            OnElementsGatorSet(ttf);
    }

    public void TrigTLActive()
    {
        if (OnTLActive != null)
            OnTLActive();
    }


}
