// Stand-in for the Picker UI plug-in (namespace Picker): PickerItem, PickerLayoutGroup, PickerScrollRect,
// ZoomItemEffect, SyncGraphic and Util, only the members this game (src/Picker, src/AnimatedPicker.cs) and the
// host use. The layout lays its children in a row along x; the scroll rect slides that row so an item sits at
// the scroll rect's own x, raising onValueChanged each frame the row moves.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Picker
{
	public class PickerItem : UIBehaviour
	{
	}

	// Places its active children at x = index * spacing (local), leaving their y and z.
	public class PickerLayoutGroup : MonoBehaviour
	{
		public float spacing = 300f;

		// Lays out once; the scroll rect lays out again before it reads the items.
		void Start()
		{
			SetLayoutHorizontal();
		}

		public void SetLayoutHorizontal()
		{
			int i = 0;
			foreach (Transform child in transform)
			{
				if (!child.gameObject.activeSelf)
					continue;
				Vector3 p = child.localPosition;
				child.localPosition = new Vector3(i * spacing, p.y, p.z);
				i++;
			}
		}
	}

	public class PickerScrollRect : MonoBehaviour
	{
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		// The row of items (the PickerLayoutGroup's transform); found among the children when unset.
		public Transform content;
		public int initialPositionItemIndex;
		// Seconds per item of distance for ScrollToItem (at least minScrollTime).
		public float scrollTimePerItem = 0.1f;
		public float minScrollTime = 0.3f;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();

		public bool IsScrolling { get; private set; }
		public int TargetItemIndex { get; private set; } = -1;

		bool m_InitialChecked;
		int m_InitialCentered = -1;
		float m_FromX, m_ToX, m_Elapsed, m_Duration;

		void Start()
		{
			CenterItem(initialPositionItemIndex);
			m_InitialCentered = initialPositionItemIndex;
		}

		void Update()
		{
			if (!IsScrolling)
				return;
			m_Elapsed += Time.unscaledDeltaTime;
			float p = m_Duration > 0f ? Mathf.Clamp01(m_Elapsed / m_Duration) : 1f;
			float s = p * p * (3f - 2f * p);
			SetContentX(m_FromX + (m_ToX - m_FromX) * s);
			if (p >= 1f)
				IsScrolling = false;
		}

		void LateUpdate()
		{
			// Scene code may set initialPositionItemIndex in its own Start after this Start ran.
			if (m_InitialChecked)
				return;
			m_InitialChecked = true;
			if (initialPositionItemIndex != m_InitialCentered && !IsScrolling)
				CenterItem(initialPositionItemIndex);
		}

		public Transform Content
		{
			get
			{
				if (content == null)
				{
					var layout = GetComponentInChildren<PickerLayoutGroup>(true);
					if (layout != null)
						content = layout.transform;
				}
				return content;
			}
		}

		public List<Transform> Items
		{
			get
			{
				var items = new List<Transform>();
				if (Content != null)
					foreach (Transform child in Content)
						if (child.gameObject.activeSelf)
							items.Add(child);
				return items;
			}
		}

		// The item nearest to the centre of the scroll rect.
		public int SelectedItemIndex
		{
			get
			{
				List<Transform> items = Items;
				int best = -1;
				float bestDistance = float.MaxValue;
				for (int i = 0; i < items.Count; i++)
				{
					float d = Mathf.Abs(items[i].position.x - transform.position.x);
					if (d < bestDistance)
					{
						bestDistance = d;
						best = i;
					}
				}
				return best;
			}
		}

		// 0 with the first item centred, 1 with the last.
		public Vector2 normalizedPosition
		{
			get
			{
				List<Transform> items = Items;
				if (items.Count < 2)
					return Vector2.zero;
				float first = items[0].position.x;
				float last = items[items.Count - 1].position.x;
				return new Vector2((transform.position.x - first) / (last - first), 0f);
			}
		}

		// Slides the row over a few frames until the item's x equals the scroll rect's x.
		public void ScrollToItem(int index)
		{
			float target;
			if (!TargetX(index, out target))
				return;
			int from = IsScrolling ? TargetItemIndex : SelectedItemIndex;
			TargetItemIndex = Mathf.Clamp(index, 0, Items.Count - 1);
			m_FromX = Content.position.x;
			m_ToX = target;
			m_Elapsed = 0f;
			m_Duration = Mathf.Max(minScrollTime, scrollTimePerItem * Mathf.Abs(TargetItemIndex - from));
			IsScrolling = true;
		}

		// Centres the item at once.
		public void CenterItem(int index)
		{
			float target;
			if (!TargetX(index, out target))
				return;
			IsScrolling = false;
			TargetItemIndex = Mathf.Clamp(index, 0, Items.Count - 1);
			SetContentX(target);
		}

		bool TargetX(int index, out float x)
		{
			x = 0f;
			if (Content == null)
				return false;
			var layout = Content.GetComponent<PickerLayoutGroup>();
			if (layout != null)
				layout.SetLayoutHorizontal();
			List<Transform> items = Items;
			if (items.Count == 0)
				return false;
			Transform item = items[Mathf.Clamp(index, 0, items.Count - 1)];
			x = Content.position.x + (transform.position.x - item.position.x);
			return true;
		}

		void SetContentX(float x)
		{
			Vector3 p = Content.position;
			Content.position = new Vector3(x, p.y, p.z);
			onValueChanged.Invoke(normalizedPosition);
		}
	}

	// Sits on a source graphic and keeps its zoom copy on the source's place and visibility while alive.
	public class ZoomItemEffect : MonoBehaviour
	{
		public Graphic source;
		public SyncGraphic copy;

		public void Setup(Graphic graphic, SyncGraphic syncGraphic)
		{
			source = graphic;
			copy = syncGraphic;
			Sync();
		}

		void OnEnable()
		{
			if (copy != null)
				copy.enabled = true;
		}

		void OnDisable()
		{
			if (copy != null)
				copy.enabled = false;
		}

		void LateUpdate()
		{
			Sync();
		}

		void Sync()
		{
			if (source == null || copy == null)
				return;
			Transform s = source.transform;
			Transform c = copy.transform;
			c.position = s.position;
			c.rotation = s.rotation;
			Vector3 world = s.lossyScale;
			Vector3 parent = c.parent != null ? c.parent.lossyScale : Vector3.one;
			c.localScale = new Vector3(Div(world.x, parent.x), Div(world.y, parent.y), Div(world.z, parent.z));
			copy.enabled = source.isActiveAndEnabled;
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}
	}

	// A graphic that shows what another one shows: its colour, and its sprite or text.
	public class SyncGraphic : Graphic
	{
		public Graphic source;
		public Sprite sprite;
		public string text;

		public void Setup(Graphic graphic)
		{
			source = graphic;
			Sync();
		}

		void LateUpdate()
		{
			Sync();
		}

		void Sync()
		{
			if (source == null)
				return;
			color = source.color;
			if (source is Image image)
				sprite = image.sprite;
			else if (source is Text label)
				text = label.text;
		}
	}

	public static class Util
	{
		// The game is always playing here, so this is Destroy (never DestroyImmediate).
		public static void DestroyObject(UnityEngine.Object obj)
		{
			UnityEngine.Object.Destroy(obj);
		}
	}
}
