/*
 * Shows and hides one UI piece as a member of the views in belongsView. Awake hooks the tween
 * finish callbacks and the MenuController view events, then deactivates the object. An added or
 * changed event into a member view activates it and runs the on tweens. On removal, once none of
 * its views stays open, it runs the off tweens or hides at once. onTweenFinished tracks the
 * running set and, when its last tween ends, raises the on or off event for each member view.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIViewComponent : MonoBehaviour
{
    /// <summary>
    /// FindObjectsOfType finds only active objects, so Enable All reuses the list that Disable All
    /// built while they were still active.
    /// </summary>
    public static UIViewComponent[] allComponents;

    public static System.Action<UIViewType> OnTransitionFinished_on;
    public static System.Action<UIViewType> OnTransitionFinished_off;

    public List<UIViewType> belongsView;

    public TweenPlayer[] onTweens;
    public TweenPlayer[] offTweens;

    public GameObject[] onObjects;
    public GameObject[] offObjects;

    /// <summary>
    /// Maps each tween to a still-running flag, with one dictionary per set. Add in init throws if
    /// the same tween is listed twice in one array.
    /// </summary>
    Dictionary<UITweener, bool> _onTweensOngoingState = new Dictionary<UITweener, bool>();
    Dictionary<UITweener, bool> _offTweensOngoingState = new Dictionary<UITweener, bool>();

    private List<UIDraggableCamera> dragCameras;
    /// <summary>
    /// Holds the momentum of each drag camera, index-matched with dragCameras, so it can be
    /// restored after removal sets it to zero.
    /// </summary>
    private List<float> momentumValues;

    [HideInInspector]
    public bool isOn;

    [ContextMenu("Enable All")]
    void enableAll()
    {
        if (allComponents == null)
        {
            allComponents = FindObjectsOfType(typeof(UIViewComponent)) as UIViewComponent[];
        }
        foreach (UIViewComponent viewComponent in allComponents)
        {
            viewComponent.gameObject.SetActive(true);
        }
    }

    [ContextMenu("Disable All")]
    void disableAll()
    {
        allComponents = FindObjectsOfType(typeof(UIViewComponent)) as UIViewComponent[];
        foreach (UIViewComponent viewComponent in allComponents)
        {
            viewComponent.gameObject.SetActive(false);
        }
    }

    void Awake()
    {
        init();
        addListeners();
        // Listeners are added before deactivating because the events are static, so the hidden
        // object still hears the view that should show it.
        this.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        removeListeners();
    }

    void init()
    {
        foreach (TweenPlayer player in onTweens)
        {
            player.tween.onFinished += new UITweener.OnFinished(onTweenFinished);
            _onTweensOngoingState.Add(player.tween, false);
        }

        foreach (TweenPlayer player in offTweens)
        {
            player.tween.onFinished += new UITweener.OnFinished(onTweenFinished);
            _offTweensOngoingState.Add(player.tween, false);
        }

        dragCameras = new List<UIDraggableCamera>();
        foreach (UIDraggableCamera cam in GetComponentsInChildren<UIDraggableCamera>())
        {
            dragCameras.Add(cam);
        }
        momentumValues = new List<float>();
        for (int i = 0; i < dragCameras.Count; i++)
        {
            momentumValues.Add(dragCameras[i].momentumAmount);
        }
    }

    void addListeners()
    {
        MenuController.OnViewChanged += onViewChanged;
        MenuController.OnViewAdded += onViewAdded;
        MenuController.OnViewRemoved += onViewRemoved;
    }

    void removeListeners()
    {
        MenuController.OnViewChanged -= onViewChanged;
        MenuController.OnViewAdded -= onViewAdded;
        MenuController.OnViewRemoved -= onViewRemoved;
    }

    /// <summary>
    /// Keys are copied first because assigning through the indexer while enumerating the same
    /// dictionary throws.
    /// </summary>
    private List<UITweener> tempKeys = new List<UITweener>();

    void onViewChanged(UIViewType lastView, UIViewType thisView)
    {
        bool thisViewIsIn = this.belongsView.Contains(thisView);
        bool lastViewIsIn = this.belongsView.Contains(lastView);

        // Only a change that crosses this component's membership matters. Moving between two
        // member views, or between two other views, leaves it as it is.
        if (thisViewIsIn && !lastViewIsIn)
        {
            onViewAdded(thisView);
        }
        else if (!thisViewIsIn && lastViewIsIn)
        {
            onViewRemoved(lastView);
        }

    }

    void onViewAdded(UIViewType thisView)
    {
        bool thisViewIsIn = this.belongsView.Contains(thisView);

        if (thisViewIsIn == true)
        {
            this.gameObject.SetActive(true);
            isOn = true;

            foreach (GameObject obj in onObjects)
            {
                obj.SetActive(true);
            }

            // Off tweens are disabled so a hide still in progress stops running against the show.
            foreach (TweenPlayer player in offTweens)
            {
                player.tween.enabled = false;
            }

            foreach (TweenPlayer player in onTweens)
            {
                player.tween.enabled = true;

                // Forward tweens get Reset between two Play calls to start over from the
                // beginning. Reverse tweens just play backward from their current point.
                if (!player.reverse)
                {
                    player.tween.Play(!player.reverse);
                    player.tween.Reset();
                    player.tween.Play(!player.reverse);
                }
                else
                {
                    player.tween.Play(!player.reverse);
                }
            }

            tempKeys.Clear();

            foreach (KeyValuePair<UITweener, bool> pair in this._onTweensOngoingState)
            {
                tempKeys.Add(pair.Key);
            }

            foreach (UITweener tween in tempKeys)
            {
                // Every on tween is marked running, so onTweenFinished raises the on event only
                // after the last of them reports.
                this._onTweensOngoingState[tween] = true;
            }

            // Without on-tweens the view is shown at once, so its transition has finished.
            if (onTweens.Length == 0)
            {
                onTransitionFinished();
            }
        }

    }

    void onViewRemoved(UIViewType thisView)
    {
        if (!this.belongsView.Contains(thisView))
        {
            return;
        }

        // The hide is skipped while the current view, or any other open view, still includes this
        // component.
        if (belongsView.Contains(MenuController.GetInstance().currentView))
        {
            return;
        }

        bool contains = false;
        for (int i = 0; i < belongsView.Count; i++)
        {
            if (MenuController.GetInstance().ContainsView(belongsView[i]))
            {
                contains = true;
                break;
            }
        }

        if (!contains)
        {
            isOn = false;
            // Reached only when no member view is open. Without off tweens the objects hide at
            // once and no off event is raised. With off tweens, onTweenFinished does the hiding.
            if (this.offTweens.Length > 0)
            {
                foreach (TweenPlayer player in onTweens)
                {
                    player.tween.enabled = false;
                }

                foreach (TweenPlayer player in offTweens)
                {
                    player.tween.enabled = true;
                    player.tween.enabled = true;

                    if (!player.reverse)
                    {
                        player.tween.Play(!player.reverse);
                        player.tween.Reset();
                        player.tween.Play(!player.reverse);
                    }
                    else
                    {
                        player.tween.Play(!player.reverse);
                    }
                }

                tempKeys.Clear();

                foreach (KeyValuePair<UITweener, bool> pair in this._offTweensOngoingState)
                {
                    tempKeys.Add(pair.Key);
                }

                foreach (UITweener tween in tempKeys)
                {
                    this._offTweensOngoingState[tween] = true;
                }
            }
            else
            {
                foreach (GameObject obj in offObjects)
                {
                    obj.SetActive(false);
                }

                this.gameObject.SetActive(false);
            }

            // Cameras are stilled in both branches, and onTransitionFinished gives back their
            // saved momentum.
            for (int i = 0; i < dragCameras.Count; i++)
            {
                dragCameras[i].momentumAmount = 0;
                dragCameras[i].enabled = false;
            }
        }
    }

    // The view is in: its drag cameras move again and the listeners hear that each of its views is shown.
    void onTransitionFinished()
    {
        for (int i = 0; i < dragCameras.Count; i++)
        {
            dragCameras[i].momentumAmount = momentumValues[i];
            dragCameras[i].enabled = true;
        }

        foreach (UIViewType viewType in belongsView)
        {
            if (OnTransitionFinished_on != null)
                OnTransitionFinished_on(viewType);
        }
    }

    void onTweenFinished(UITweener tween)
    {
        // One callback serves both sets, and isOn picks which one counts, so a late finish from
        // the other set is ignored. Example: on tweens A and B start running; A finishing leaves B
        // running, and only B's finish raises the on event.
        if (this._onTweensOngoingState.ContainsKey(tween) && isOn)
        {
            this._onTweensOngoingState[tween] = false;

            bool onTweensFinished = true;
            foreach (KeyValuePair<UITweener, bool> pair in this._onTweensOngoingState)
            {
                if (pair.Value == true)
                {
                    onTweensFinished = false;
                    break;
                }
            }

            if (onTweensFinished)
            {
                onTransitionFinished();
            }
        }
        else if (!isOn && this._offTweensOngoingState.ContainsKey(tween))
        {
            this._offTweensOngoingState[tween] = false;

            bool offTweensFinished = true;
            foreach (KeyValuePair<UITweener, bool> pair in this._offTweensOngoingState)
            {
                if (pair.Value == true)
                {
                    offTweensFinished = false;
                    break;
                }
            }

            // When the last off tween finishes, this hides the offObjects and this object, then
            // announces the end of the hide for each member view.
            if (offTweensFinished)
            {
                foreach (GameObject obj in offObjects)
                {
                    obj.SetActive(false);
                }

                this.gameObject.SetActive(false);

                foreach (UIViewType viewType in belongsView)
                {
                    if (OnTransitionFinished_off != null)
                        OnTransitionFinished_off(viewType);
                }
            }

        }

    }
}
