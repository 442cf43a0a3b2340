/*
 * On Start, creates one SkinSlot for each skin in InventoryManager's full list, parents it under
 * this transform and assigns its skin, so slots follow the asset's order.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinList : MonoBehaviour
{
    public SkinCarousel Carousel;
    bool _started;
    public SkinSlot skinSlotPrefab;
    List<SkinSlot> slotList = new List<SkinSlot>();
    // Use this for initialization
    void Start ()
    {
        var skinList = InventoryManager.instance.GetSkinList();
        foreach (var skin in skinList)
        {
            var go = Instantiate(skinSlotPrefab);
            go.transform.SetParent(transform);
            // After reparenting, the slot is reset to world origin and unit scale. Its anchored z
            // is then set to 0 so it sits on the canvas plane.
            go.transform.position = Vector3.zero;
            go.transform.localScale = Vector3.one;
            var rect = go.GetComponent<RectTransform>();
            rect.anchoredPosition3D = new Vector3(rect.anchoredPosition3D.x, rect.anchoredPosition3D.y, 0);
            go.skin = skin;
            slotList.Add(go);
           
        }
        _started = true;
    }

    private void OnEnable()
    {
    }
    // Update is called once per frame
    void Update ()
    {
		
	}
}
