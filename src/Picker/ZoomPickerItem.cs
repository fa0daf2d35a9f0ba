/*
 * Mirrors each Graphic under zoomItem as a SyncGraphic object placed under the parent
 * ZoomPickerLayoutGroup's zoomItemParent, and gives each source Graphic a ZoomItemEffect that
 * links the pair. Setup runs only in play mode, on Awake and after each reparent. Just before a
 * reparent, every built pair is destroyed and the list cleared, so mirrors neither pile up nor
 * stay under an old parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Picker
{
    /// <summary>
    /// Zoom PickerItem
    /// </summary>
    [AddComponentMenu("UI/Picker/ZoomPickerItem", 1011)]
	[DisallowMultipleComponent]
	public class ZoomPickerItem : PickerItem
	{
        public Transform zoomItem;

        /// <summary>
        /// Holds one entry per mirrored Graphic; SetupZoomGraphic fills it and
        /// OnBeforeTransformParentChanged empties it.
        /// </summary>
        private List<ZoomGraphic> zoomGraphicList = new List<ZoomGraphic>();

        private class ZoomGraphic
        {
            public ZoomItemEffect zoomItemEffect;
            public SyncGraphic graphic;

            public bool IsEnabled()
            {
                // Uses Unity's null check, so a destroyed component or object also counts as
                // missing.
                return (zoomItemEffect != null && graphic != null);
            }

            public void Destroy()
            {
                // Removes the effect from the source object, then deletes the mirror object
                // itself.
                Util.DestroyObject(zoomItemEffect);
                Util.DestroyObject(graphic.gameObject);
            }
        }

        protected override void Awake()
		{
			base.Awake();

			if (Application.isPlaying) {
				Setup();
			}
        }

        protected override void OnBeforeTransformParentChanged()
        {
            base.OnBeforeTransformParentChanged();

            for (int i = 0; i < zoomGraphicList.Count; i++) {
                ZoomGraphic zoomGraphic = zoomGraphicList[i];
                zoomGraphic.Destroy();
            }
            zoomGraphicList.Clear();
        }

		protected override void OnTransformParentChanged()
		{
			base.OnTransformParentChanged();

			if (Application.isPlaying) {
				Setup();
			}
        }
        
        // zoomItem配下のGraphic毎に、ZoomPickerLayoutGroupのzoomItemParent配下へZoom用のGraphicを構築する。
        protected void Setup()
		{
			// Builds nothing when there is no parent, the parent has no ZoomPickerLayoutGroup, or
			// its zoomItemParent is unset.
			if (transform.parent == null) {
				return;
			}

			ZoomPickerLayoutGroup zoomPickerLayoutGroup = transform.parent.GetComponent<ZoomPickerLayoutGroup>();
			if (zoomPickerLayoutGroup == null) {
				return;
			}

			Transform zoomItemParent = zoomPickerLayoutGroup.zoomItemParent;
			if (zoomItemParent == null) {
				return;
			}

            // zoomItem配下のGraphic毎にZoom用Graphicを構築する。
            if (zoomItem != null) {
                // Passing true includes inactive children, and zoomItem itself is included when it
                // carries a Graphic.
                Graphic[] graphicList = zoomItem.GetComponentsInChildren<Graphic>(true);
                for (int i = 0; i < graphicList.Length; i++) {
                    SetupZoomGraphic(graphicList[i], zoomItemParent);
                }
            }
        }

        // graphicに対応するZoom用のGraphicを親に追加する。
        private void SetupZoomGraphic(Graphic graphic, Transform zoomItemParent)
        {
            // ZoomItemEffectを対象のObject自体に追加する。
            ZoomItemEffect zoomItemEffect = graphic.GetComponent<ZoomItemEffect>();
            if (zoomItemEffect == null) {
                // Reuses an existing ZoomItemEffect, so a source object never gets two.
                zoomItemEffect = graphic.gameObject.AddComponent<ZoomItemEffect>();
            }

            // Zoom用Objectを作成し、zoomItemParentに所属させる。
            GameObject zoomGraphicObj = new GameObject(graphic.name + "(ZoomItemGraphic)");
            zoomGraphicObj.transform.SetParent(zoomItemParent);
            SyncGraphic syncGraphic = zoomGraphicObj.AddComponent<SyncGraphic>();
            syncGraphic.Setup(graphic);      // Graphicを参照させる。
            zoomItemEffect.Setup(graphic, syncGraphic);

            // 一覧に追加
            zoomGraphicList.Add(new ZoomGraphic() { zoomItemEffect = zoomItemEffect, graphic = syncGraphic });
        }
    }
}
