/*
 * Shows a horizontal, drag-scrollable row of skin slots, each paired with a 3D model that follows
 * its slot every frame. On enable the parent panel grows open, and at the end of the frame the
 * carousel builds the slot-to-model map, centers the current skin and snaps. Dragging moves the
 * content in viewport units. Releasing snaps the slot nearest the screen center into place,
 * enlarges it and refreshes the buy, select or achievement widgets for its skin. Close destroys
 * the models and clears both collections, so Init must run again before they are used.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Serialization;
using UnityEngine.EventSystems;

public class SkinCarousel : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    /// <summary>
    /// Parent whose active children are the skin slots; moving it scrolls all slots together.
    /// </summary>
    public GameObject Content;
    public Camera Cam;

    public Text AchievementDesc;
    public GameObject SelectButton;

    public GameObject Completion;
    public Image CompletionBar;
    public Image CompletionBarShadow;
    public Text CompletionValue;

    public Text CoinsCounter;
    public GameObject CoinsCounterContainer;

    public Text SkinPrice;
    public GameObject SkinPriceContainer;

    public Text SkinDisabledPrice;
    public GameObject SkinDisabledPriceContainer;

    private bool _startDrag = false;
    private Vector3 _lastPosition;
    private Tween _tweenMove;
    private Tween _tweenScale;
    private Tween _tweenCompletionBar;
    private Tween _tweenCompletionBarShadow;

    /// <summary>
    /// World point of the camera's viewport center, set in Init; closest-slot lookups and snap
    /// offsets are measured against it.
    /// </summary>
    private Vector3 _center = Vector3.zero;

    private List<GameObject> _items = new List<GameObject>();
    /// <summary>
    /// Keys are the same slots held in _items; Close clears both together.
    /// </summary>
    private Dictionary<GameObject, GameObject> _items_Skin3D = new Dictionary<GameObject, GameObject>();

    /// <summary>
    /// Gates Update so models are moved only after Init has filled the collections.
    /// </summary>
    private bool _inited = false;

    /// <summary>
    /// Parent panel height captured on enable and restored when Close finishes.
    /// </summary>
    private float _origHeight;

    void OnEnable()
    {
        if (GameManager.instance.EnableCoins)
        {
            CoinsCounterContainer.SetActive(true);
        }
        else
        {
            CoinsCounterContainer.SetActive(false);
        }

        // Collapses the parent panel to height 106, then tweens it back to its captured height
        // over 0.15 s.
        RectTransform rect = transform.parent.GetComponent<RectTransform>();
        _origHeight = rect.sizeDelta.y;
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, 106);
        rect.DOSizeDelta(new Vector2(rect.sizeDelta.x, _origHeight), 0.15f);

        // Init waits for the end of the frame, so slot positions are read after this frame's
        // updates rather than inside OnEnable.
        StartCoroutine(DelayedInit());
    }

    void Update()
    {
        if (_inited)
        { 
            // Keeps each model's x, y and scale matched to its slot while the content is dragged
            // or tweened.
            Move3DObejectWithSlots();
        }
    }

    public IEnumerator DelayedInit()
    {
        yield return new WaitForEndOfFrame();
        Init();
    }

    public void Init()
    {
        // Only the x of this point drives snap offsets, but GetClosestFromCenter measures full 3D
        // distance to it.
        _center = Cam.ViewportToWorldPoint(new Vector3(.5f, .5f, 0));

        for(int i = 0; i < Content.transform.childCount; i++)
        {
            GameObject child = Content.transform.GetChild(i).gameObject;
            // Inactive children are skipped, so they get no model and no place in the carousel.
            if (child.activeInHierarchy)
            {
                _items.Add(child);

                // Each active slot gets its own copy of its skin prefab under the camera's skin
                // container.
                GameObject model3d = Instantiate(child.GetComponent<SkinSlot>().skin.skinGo, UIManager.Instance.references.CameraSkinContainer.transform);
                _items_Skin3D.Add(child, model3d);
                Skin ref_skin = model3d.GetComponent<Skin>();
                string id = child.GetComponent<SkinSlot>().skin.id;

                ref_skin.RegisterMaterials();

                // The CUBE skin is tinted with the player's chosen color; any other skin the
                // player does not own is darkened.
                if (id == "CUBE")
                {
                    ref_skin.SetColor(ColorManager.Instance.GetColorForIndex(ColorManager.Instance.PlayerColorIndex));
                }
                else
                {
                    if (!InventoryManager.instance.HasSkin(id))
                    {
                        ref_skin.Darken();
                    }
                }

                // update visual
                child.GetComponent<SkinSlot>().Refresh();
            }
        }

        // Order matters: SelectCurrentSkin first moves the current skin's slot onto the center, so
        // Snap and ScaleCenteredItem pick that slot as closest.
        SelectCurrentSkin();
        Snap();
        ScaleCenteredItem();

        CoinsCounter.text = GameManager.instance.Coins.ToString();
        if (GameManager.instance.EnableCoins)
        {
            CoinsCounterContainer.SetActive(true);
        }
        else
        {
            CoinsCounterContainer.SetActive(false);
        }

        _inited = true;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Stored in screen pixels; OnDrag converts it to viewport units.
        _lastPosition = eventData.position;
        if (_tweenMove != null)
        {
            // Stops a running snap tween so it does not move the content during the drag.
            _tweenMove.Kill();
        }
    }

    /// <summary>
    /// Linear search over the active slots; returns null when there are none, and on equal
    /// distances the earlier slot wins because the comparison is strict.
    /// </summary>
    private GameObject GetClosestFromCenter()
    {
        float minDistance = Mathf.Infinity;
        GameObject closest = null;

        foreach (GameObject item in _items)
        {
            var d = Vector3.Distance(item.transform.position, _center);
            if (d < minDistance)
            {
                minDistance = d;
                closest = item;
            }
        }

        return closest;
    }

    /// <summary>
    /// Returns the first slot whose skin id matches, or null when none does.
    /// </summary>
    private GameObject GetItemBySkin(string SkinID)
    {
        GameObject closest = null;
        foreach (GameObject item in _items)
        {
            if (item.GetComponent<SkinSlot>().skin.id == SkinID)
            {
                closest = item;
                break;
            }
        }

        return closest;
    }

    private void Snap()
    {
        GameObject closest = GetClosestFromCenter();
        // Only the horizontal gap is corrected; e.g. center x 0 and slot x 1.2 give offset -1.2,
        // moving the content left by 1.2.
        float offset = (_center - closest.transform.position).x;

        if (_tweenMove != null)
        {
            _tweenMove.Kill();
        }
        // The target is relative to the content's current x, so the closest slot ends on the
        // center x after 0.25 s.
        _tweenMove = Content.transform.DOMoveX(Content.transform.position.x + offset, 0.25f);

        // Update Skin3D Light
        string ref_id = closest.GetComponent<SkinSlot>().skin.id;
        SkinParameter.Skin ref_skin = closest.GetComponent<SkinSlot>().skin;
        // The light color is read from the prefab's Skin component, not from the instantiated
        // model.
        UIManager.Instance.references.SkinSpotLight.color = ref_skin.skinGo.GetComponent<Skin>().ExplosionColor;

        // Update Achievement Values and display      
        if (GameManager.instance.EnableCoins)
        {
            // With coins enabled the achievement panel stays hidden; owned skins show the select
            // button, others show a price.
            Completion.SetActive(false);
            AchievementDesc.text = string.Empty;
            if (InventoryManager.instance.HasSkin(ref_id))
            {
                // active skin : show select
                SelectButton.SetActive(true);
                Completion.SetActive(false);
                SkinPriceContainer.SetActive(false);
                SkinDisabledPriceContainer.SetActive(false);
            }
            else
            {
                SelectButton.SetActive(false);

                // Affordable prices use the normal container and others the disabled one; both
                // texts receive the same price.
                if (GameManager.instance.CanSpendCoin(ref_skin.price))
                {
                    SkinPriceContainer.SetActive(true);
                    SkinDisabledPriceContainer.SetActive(false);
                }
                else
                {
                    SkinPriceContainer.SetActive(false);
                    SkinDisabledPriceContainer.SetActive(true);
                }

                int price = ref_skin.price;
                SkinPrice.text = price.ToString();
                SkinDisabledPrice.text = price.ToString();
            }
        }
        else
        {
            // Without coins, skins unlock through achievements; the completion panel is shown only
            // for skins not yet owned.
            SkinPriceContainer.SetActive(false);
            SkinDisabledPriceContainer.SetActive(false);
            // With no linked achievement the description stays empty, and the bar and value text
            // keep their previous state.
            Achievement ref_achievement = AchievementManager.instance.GetAchievementForSkin(ref_id);
            string AchievementDescription = string.Empty;
            if (ref_achievement != null)
            {
                AchievementDescription = ref_achievement.GetDescription();
                float value = ref_achievement.GetPercent();
                CompletionValue.text = ref_achievement.GetStringCurrentState();

                if (_tweenCompletionBar != null)
                {
                    _tweenCompletionBar.Kill();
                }

                if (_tweenCompletionBar != null)
                {
                    _tweenCompletionBarShadow.Kill();
                }


                // Bar and shadow tween to the same fill fraction returned by GetPercent.
                _tweenCompletionBar = CompletionBar.DOFillAmount(value, 0.25f);
                _tweenCompletionBarShadow = CompletionBarShadow.DOFillAmount(value, 0.25f);
            }

            AchievementDesc.text = AchievementDescription;

            if (InventoryManager.instance.HasSkin(ref_id))
            {
                // active skin : show select
                SelectButton.SetActive(true);
                Completion.SetActive(false);
            }
            else
            {
                // inactive skin : show achievement
                SelectButton.SetActive(false);
                Completion.SetActive(true);
            }
        }

        // Runs after both branches, so the skin already in use never shows a select button.
        if (InventoryManager.instance.GetCurrentSkin().id == ref_id)
        {
            // current skin : no select button
            SelectButton.SetActive(false);
        }

        // Add Rotate Component to Model 3d
        foreach (KeyValuePair<GameObject, GameObject> item in _items_Skin3D)
        {
            // Only the centered model spins: any Rotate left from an earlier snap is removed
            // before a new one goes on the closest slot's model.
            Rotate ref_rotate = item.Value.GetComponent<Rotate>();
            if (ref_rotate != null)
            {
                Destroy(ref_rotate);
            }
        }
        Rotate rot = _items_Skin3D[closest].AddComponent<Rotate>();
        rot.speed = 50;
        rot.eulerAngles = new Vector3(0, 1, 0);
    }

    /// <summary>
    /// Every slot drops to 0.7 scale at once, then only the closest tweens back to 1 over 0.25 s;
    /// Update copies these scales onto the models.
    /// </summary>
    private void ScaleCenteredItem()
    {
        foreach (GameObject item in _items)
        {
            item.transform.localScale = new Vector3(.7f, .7f, .7f);
        }

        GameObject closest = GetClosestFromCenter();
        if (_tweenScale != null)
        {
            _tweenScale.Kill();
        }
        _tweenScale = closest.transform.DOScale(Vector3.one, .25f);
    }

    private void SelectCurrentSkin()
    {
        // Precondition: the current skin must be among the active slots, otherwise closest is
        // null.
        GameObject closest = GetItemBySkin(InventoryManager.instance.GetCurrentSkin().id);
        float offset = (_center - closest.transform.position).x;
        // Translate jumps at once, unlike Snap's tween, so the carousel opens already on the
        // current skin.
        Content.transform.Translate(new Vector3(offset, 0, 0));
    }

    private void Move3DObejectWithSlots()
    {
        foreach (KeyValuePair<GameObject, GameObject> item in _items_Skin3D)
        {
            Vector3 slotPos = item.Key.transform.position;
            // The model keeps its own z, so its depth in front of the camera is unchanged.
            item.Value.transform.position = new Vector3(slotPos.x, slotPos.y, item.Value.transform.position.z);
            item.Value.transform.localScale = item.Key.transform.localScale;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Snap();
        ScaleCenteredItem();
    }

    public void OnDrag(PointerEventData eventData)
    {
        float factor = 5;
        // Drag distance is measured in viewport fractions and multiplied by 5; e.g. dragging a
        // tenth of the screen width moves the content 0.5 units.
        float offset = Cam.ScreenToViewportPoint(eventData.position).x - Cam.ScreenToViewportPoint(_lastPosition).x;
        offset *= factor;
        Content.transform.Translate(new Vector3(offset, 0, 0));

        // Updated on each event so every offset covers only the movement since the previous event.
        _lastPosition = eventData.position;
    }

    #region Buttons

    public void Close()
    {
        // Only the models are destroyed; the slots stay under Content and are collected again on
        // the next Init.
        foreach (KeyValuePair<GameObject, GameObject> item in _items_Skin3D)
        {
            Destroy(item.Value);
        }
        _items.Clear();
        _items_Skin3D.Clear();

        _inited = false;

        RectTransform rect = transform.parent.GetComponent<RectTransform>();
        // Shrinks the panel to 106 over 0.05 s; after that tween completes it restores the stored
        // height, hides the skin view and turns off the detail widgets.
        rect.DOSizeDelta(new Vector2(rect.sizeDelta.x, 106), 0.05f).OnComplete(() =>
        {
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, _origHeight);
            UIManager.Instance.HideSkin();
            SelectButton.SetActive(false);
            Completion.SetActive(false);
            SkinPriceContainer.SetActive(false);
            SkinDisabledPriceContainer.SetActive(false);
        });
    }

    public void Select()
    {
        GameObject closest = GetClosestFromCenter();
        // UseSkin acts on whichever slot is nearest the center when the button is pressed.
        closest.GetComponent<SkinSlot>().UseSkin();
        Close();
    }

    public void PurchaseSkin()
    {
        GameObject closest = GetClosestFromCenter();
        SkinParameter.Skin ref_skin = closest.GetComponent<SkinSlot>().skin;

        // The coin check is repeated here, so nothing is spent or unlocked when the balance is
        // short.
        if (GameManager.instance.CanSpendCoin(ref_skin.price))
        {
            GameManager.instance.SpendCoins(ref_skin.price);
            InventoryManager.instance.UnlockSkin(ref_skin.id);
            SkinPriceContainer.SetActive(false);
            SelectButton.SetActive(true);

            // The model darkened in Init is recolored to show it is now owned.
            _items_Skin3D[closest].GetComponent<Skin>().Recolor();
            CoinsCounter.text = GameManager.instance.Coins.ToString();
        }
    }
    #endregion Buttons
}
