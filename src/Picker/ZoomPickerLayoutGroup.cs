/*
 * A picker layout group that adds only the zoomItemParent under which ZoomPickerItem places its
 * mirrored graphics.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Picker
{
    /// <summary>
    /// Zoom PickerLayoutGroup
    /// </summary>
    [AddComponentMenu("UI/Picker/ZoomPickerLayoutGroup", 1010)]
    [DisallowMultipleComponent]
    public class ZoomPickerLayoutGroup : PickerLayoutGroup
    {
        public Transform zoomItemParent;
	}
}
