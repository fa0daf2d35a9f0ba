/*
 * Drives an island-selection scroller. Start points the picker at the current stage's world,
 * unlocks locked islands whose last stage is complete and whose star requirement is met, and
 * disables the colliders of islands that stay locked. OnScroll resizes each island overlapping the
 * picker's horizontal span by its distance from the picker centre. Update reads those scales: the
 * first island scaled to 110 or more becomes GameManager.State.CurrentIslandID and tints the sky,
 * and a change of island restarts the looping music.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimatedPicker : MonoBehaviour
{
    [SerializeField]
    Picker.PickerScrollRect pickerScroll;

    public List<Transform> itemIslands;

    public Image sky;
    public List<Color> colors;
    int lastIslandId;
    [SerializeField]
    float minDistance;

    [SerializeField]
    float minAlpha;
    [SerializeField]
    float minSize;
    [SerializeField]
    float maxSize;


    void Start()
    {
        // IdWorld is treated as 1-based while picker items count from 0, so a stage with IdWorld 2
        // starts the picker on item 1.
        pickerScroll.initialPositionItemIndex = GameManager.State.Stages[GameManager.State.CurrentStageID].IdWorld - 1;

        for (int i = 0; i < itemIslands.Count; i++)
        {
            if (!GameManager.State.Islands[i].Unlock)
            {
                // Finds the last stage whose IdWorld equals the island index i.
                var lastStageOfActualIsland = GameManager.State.Stages.FindLastIndex(item => item.IdWorld.Equals(i));

                // Unlocking needs both that stage completed and enough total stars.
                if (GameManager.State.Stages[lastStageOfActualIsland].Completed && GameManager.State.TotalStars >= GameManager.State.Islands[i].RequiredStars)
                {
                    GameManager.State.Islands[i].Unlock = true;
                     pickerScroll.initialPositionItemIndex = i;
                   
                }
                else
                {
                    // Each object carrying a Collider under the island, the island itself
                    // included, is deactivated.
                    var colliders = itemIslands[i].GetComponentsInChildren<Collider>();
                    foreach (var col in colliders)
                    {
                        col.gameObject.SetActive(false);
                    }
                }
            }
        }

        // Track names are 1-based: island 0 plays "Level1".
        AudioManager.PlayLoopBGM("Level" + (GameManager.State.CurrentIslandID + 1));
        // Update compares against this id, so the track started here is not restarted on the first
        // frame.
        lastIslandId = GameManager.State.CurrentIslandID;

    }

    public void OnScroll(Vector2 normalizedPosition)
    {
        float pickerCenterPos = pickerScroll.transform.position.x;
        float pickerHalfWidth = pickerScroll.GetComponent<RectTransform>().sizeDelta.x * 0.5f;
        float pickerMinX = pickerCenterPos - pickerHalfWidth;
        float pickerMaxX = pickerCenterPos + pickerHalfWidth;

        for (int i = 0; i < itemIslands.Count; i++)
        {
            var item = itemIslands[i];
            float itemX = item.position.x;
            // localScale.x doubles as the item's width, so an item scaled 100 spans 50 units
            // either side of its centre.
            float itemHalfWidth = item.localScale.x * 0.5f;

            // don't update invisible items
            if (itemX + itemHalfWidth < pickerMinX || pickerMaxX < itemX - itemHalfWidth)
                continue;


            // L falls from 1 at the centre to 0 at minDistance or beyond: with minDistance 200 and
            // an item 50 away, L = (200 - 50) / 200 = 0.75, and with sizes 80 to 120 the scale is
            // 110.
            float L = Mathf.Clamp01((minDistance - Mathf.Abs(itemX - pickerCenterPos)) / minDistance);
            float scale = Mathf.Lerp(minSize, maxSize, L);

            item.localScale = new Vector3(scale, scale, scale);
        }
    }

    void Update()
    {
        for (int i = 0; i < itemIslands.Count; i++)
        {
            // The first island at 110 or more wins and the loop breaks. If none qualifies, the id
            // ends at -1, so a maxSize below 110 never selects an island through scrolling.
            if (itemIslands[i].localScale.x >= 110)
            {
                GameManager.State.CurrentIslandID = i;
                sky.color = colors[i];
                break;
            }
            else
                GameManager.State.CurrentIslandID = -1;

        }

        // Music switches only when another island is selected; with none centred (id -1) it goes on.
        if (lastIslandId != GameManager.State.CurrentIslandID && GameManager.State.CurrentIslandID >= 0)
        {
            lastIslandId = GameManager.State.CurrentIslandID;
            AudioManager.StopBGM();
            AudioManager.PlayLoopBGM("Level" + (GameManager.State.CurrentIslandID + 1));
        }
    }

}
