/*
 * Tests the game's helper scripts by running them and checking transforms, texts, language state
 * and XML. Most tests send command strings to play.Do, look objects up with play.Find and let game
 * time pass with "wait". Those that construct Play with false instead create their own objects
 * inside Engine.Build and move time with Engine.Step and Engine.Run. Each test wraps its Play in
 * using, so it is disposed even when an assertion throws. Assert.Equal on vectors and quaternions
 * goes through the exact component Equals, while the == checks passed to Assert.True allow a tiny
 * tolerance.
 */
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using I2.Loc;
using Picker;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HelpersTests
{
	/// <summary>
	/// The view turn eases back on its own: 30 degrees right after "rotate 30", between 0.01 and 5
	/// degrees 0.5 s later, and exactly identity after another 0.6 s. A vertical drag of 72 tilts
	/// the board 20 degrees about x, and disabling BoardManager on the pivot makes a later rotate
	/// leave the pivot at identity.
	/// </summary>
	[Fact]
	public void TwoFingerTurnEasesBackAndDragTiltsTheBoard()
	{
		using (var play = new Play())
		{
			play.OpenLevel(1);
			Transform pivot = play.Find("CameraPivot").transform, board = play.Find("Board").transform;
			play.Do("rotate 30");
			Assert.Equal(30f, pivot.localEulerAngles.y, 3);
			play.Do("wait 0.5");
			Assert.InRange(pivot.localEulerAngles.y, 0.01f, 5f);
			play.Do("wait 0.6");
			Assert.Equal(Quaternion.identity, pivot.localRotation);
			Assert.Contains("view turned (0.0, 0.0, 0.0), board tilted (0.0, 0.0, 0.0)", play.Do("show"));
			play.Do("drag 0 72");
			Assert.Equal(20f, board.localEulerAngles.x, 3);
			play.Do("drag 128 0");
			// The horizontal drag of 128 gives -20 degrees about y, multiplied on the right of the
			// existing x tilt, and the exact Equals needs every component to match.
			Assert.Equal(Quaternion.Euler(20f, 0f, 0f) * Quaternion.Euler(0f, -20f, 0f), board.localRotation);
			pivot.GetComponent<BoardManager>().enabled = false;
			play.Do("rotate 30");
			Assert.Equal(Quaternion.identity, pivot.localRotation);
		}
	}

	/// <summary>
	/// The bird's heading must change by 10 to 20 degrees, with 1% slack, in 0.5 s, while its x
	/// angle stays 0 and its height moves but stays within -1 to 1.
	/// </summary>
	[Fact]
	public void WorldBirdTurnsAndBobsWaterScrollsAndLoadingIconSpinsOnlyWhileEnabled()
	{
		using (var play = new Play())
		{
			play.ToWorld();
			Transform bird = play.Find("Bird").transform;
			Assert.Equal(0.5f, play.Find("Wings").GetComponent<Animation>()["Take 001"].speed);
			float turn = bird.localEulerAngles.y, y = bird.position.y;
			play.Do("wait 0.5");
			// DeltaAngle wraps the change into (-180, 180], so a heading going from 355 to 10
			// measures as Repeat(-345, 360) = 15 degrees rather than -345.
			Assert.InRange(Mathf.DeltaAngle(turn, bird.localEulerAngles.y), 10f * 0.99f, 20f * 1.01f);
			Assert.Equal(0f, bird.localEulerAngles.x);
			Assert.NotEqual(y, bird.position.y);
			Assert.InRange(bird.position.y, -1f, 1f);

			GameObject water = play.Find("Water");
			Vector2 offset = water.GetComponent<Renderer>().material.mainTextureOffset;
			play.Do("wait 1");
			// After 1 s the water's texture offset has moved by -1 on both axes; == only requires
			// a squared difference below about 1e-10, so float drift does not fail it.
			Assert.True(offset - Vector2.one == water.GetComponent<Renderer>().material.mainTextureOffset);
			water.GetComponent<AnimatedTexture>().easeType = AnimatedTexture.EaseType.Sin;
			offset = water.GetComponent<Renderer>().material.mainTextureOffset;
			Engine.Step();
			// With the Sin ease one Step moves the offset by -sin(Time.time) * 0.01 on each axis,
			// with Time.time read after the Step; at Time.time = 1.5 that is about -0.00997.
			Assert.True(offset - Vector2.one * (Mathf.Sin(Time.time) * 0.01f) == water.GetComponent<Renderer>().material.mainTextureOffset);

			play.Do("press Stage-A", "wait 0.1");
			Transform icon = play.Find("panels.loading").transform;
			float z = icon.localEulerAngles.z;
			play.Do("wait 0.2");
			Assert.NotEqual(z, icon.localEulerAngles.z);
			// Disabling only the LoadingIcon component freezes the icon's z angle over 0.2 s, and
			// re-enabling it turns the icon again from that angle.
			icon.GetComponent<LoadingIcon>().enabled = false;
			z = icon.localEulerAngles.z;
			play.Do("wait 0.2");
			Assert.Equal(z, icon.localEulerAngles.z);
			icon.GetComponent<LoadingIcon>().enabled = true;
			play.Do("wait 0.2");
			Assert.NotEqual(z, icon.localEulerAngles.z);
		}
	}

	[Fact]
	public void FpsLabelCursorKeysAndKeyA()
	{
		using (var play = new Play())
		{
			play.OpenLevel(1);
			// Key K sets the cursor texture named "cursor", and key L clears it to null.
			play.Do("key K");
			Assert.Equal("cursor", Cursor.CurrentTexture.name);
			play.Do("key L");
			Assert.Null(Cursor.CurrentTexture);
			// After the help panel is closed and the frame rate fixed at 60, one more second makes
			// the label show it with two decimals.
			play.Do("wait 3", "click buttons.helpClose", "fps 60", "wait 1");
			Assert.Equal("FPS - 60.00", play.Find("FPS").GetComponent<Text>().text);
			Animator camera = play.Find("Main Camera").GetComponent<Animator>();
			// Key A must leave "valod" as the camera's latest trigger with World as the active
			// scene; once the reward panel is closed, a second key A leaves panels.top in its
			// MovingIn state in the show listing.
			play.Do("key A");
			Assert.Equal("valod", camera.FiredTriggers[camera.FiredTriggers.Count - 1]);
			Assert.Equal("World", SceneManager.GetActiveScene().name);
			play.Do("wait 1", "click uibuttons.closeReward", "wait 1");
			Assert.Contains("  panels.top [MovingIn]", play.Do("key A", "show"));
		}
	}

	[Fact]
	public void TweenGuiAnimPlaysItsPhasesThroughDotweenAtTheGuiSpeed()
	{
		using (var play = new Play(false))
		{
			TweenGuiAnim anim = null;
			Engine.Build(() =>
			{
				new GameObject("GUIAnimSystem").AddComponent<DefaultGuiAnimSystem>().m_GUISpeed = 2f;
				anim = new GameObject("Panel", typeof(RectTransform)).AddComponent<TweenGuiAnim>();
				anim.transform.localPosition = new Vector3(10f, 0f, 0f);
				anim.m_MoveIn.EaseType = anim.m_MoveOut.EaseType = GUIAnim.eEaseType.linear;
				anim.m_RotationIn.Enable = anim.m_ScaleIn.Enable = anim.m_FadeIn.Enable = true;
				anim.m_FadeOut.Enable = anim.m_ScaleLoop.Enable = anim.m_RotationLoop.Enable = true;
				anim.m_RotationLoop.m_RotationType = GUIAnim.eLoopRotationType.Rewind;
			});
			// At 0.25 s the move in is still running with y strictly between -790 and -10; by 0.55
			// s the panel is In at its set position (10, 0, 0) with full alpha; by 0.8 s the scale
			// and rotation loops have taken it off scale 1 and off 0 degrees.
			Engine.Run(0.25f);
			Assert.Equal("MovingIn", anim.State);
			Assert.InRange(anim.transform.localPosition.y, -790f, -10f);
			Engine.Run(0.3f);
			Assert.Equal("In", anim.State);
			Assert.Equal(new Vector3(10f, 0f, 0f), anim.transform.localPosition);
			Assert.Equal(1f, anim.GetComponent<CanvasGroup>().alpha);
			Engine.Run(0.25f);
			Assert.InRange(anim.transform.localScale.x, 1.01f, 1.1f);
			Assert.InRange(anim.transform.localEulerAngles.z, 1f, 359f);
			// 0.55 s after MoveOut the panel is Out at y -800 with scale one, identity rotation
			// and alpha 0, so the loops are undone.
			anim.MoveOut();
			Engine.Run(0.55f);
			Assert.Equal("Out", anim.State);
			Assert.Equal(new Vector3(10f, -800f, 0f), anim.transform.localPosition);
			Assert.Equal(Vector3.one, anim.transform.localScale);
			Assert.Equal(Quaternion.identity, anim.transform.localRotation);
			Assert.Equal(0f, anim.GetComponent<CanvasGroup>().alpha);
		}
	}

	[Fact]
	public void ZoomPickerItemBuildsCopiesUnderTheZoomParentAndDropsThemOnAParentChange()
	{
		using (var play = new Play(false))
		{
			Transform zoom = null, layout = null, item = null;
			Engine.Build(() =>
			{
				zoom = new GameObject("Zoom", typeof(RectTransform)).transform;
				layout = new GameObject("Items", typeof(RectTransform)).transform;
				layout.gameObject.AddComponent<ZoomPickerLayoutGroup>().zoomItemParent = zoom;
				item = new GameObject("Item", typeof(RectTransform)).transform;
				item.SetParent(layout, false);
				var graphics = new GameObject("Graphics", typeof(RectTransform));
				graphics.transform.SetParent(item, false);
				item.gameObject.AddComponent<ZoomPickerItem>().zoomItem = graphics.transform;
				Example.Wire.Label("Name", "Island", graphics.transform);
				new GameObject("Icon", typeof(RectTransform)).AddComponent<Image>().transform.SetParent(graphics.transform, false);
			});
			// One Step makes a copy of each child of Graphics, Name and Icon, under the zoom
			// parent; the Name copy carries the (ZoomItemGraphic) suffix and its SyncGraphic shows
			// the label's text.
			Engine.Step();
			Assert.Equal(2, zoom.childCount);
			Assert.Equal("Island", zoom.Find("Name(ZoomItemGraphic)").GetComponent<SyncGraphic>().text);
			// Taking the item out of its layout removes every copy and its ZoomItemEffect, and
			// putting it back builds the two copies again.
			item.SetParent(null);
			Engine.Step();
			Assert.Equal(0, zoom.childCount);
			Assert.Null(item.GetComponentInChildren<ZoomItemEffect>());
			item.SetParent(layout);
			Engine.Step();
			Assert.Equal(2, zoom.childCount);
		}
	}

	[Fact]
	public void I2HelpersSetTheLanguageFillThePlayerColourAndHostCoroutines()
	{
		using (var play = new Play(false))
		{
			Text label = null;
			GameObject button = null;
			Engine.Build(() =>
			{
				new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
				LanguageSource source = new GameObject("Source").AddComponent<LanguageSource>();
				source.mLanguages.AddRange(new[] { "English", "Spanish" });
				source.mTerms.Add(new TermData { Term = "Greeting", Languages = new[] { "You play {PLAYER_COLOR}", "Juegas {PLAYER_COLOR}" } });
				label = Example.Wire.Label("Greeting", "");
				label.gameObject.AddComponent<CallbackNotification>();
				label.gameObject.AddComponent<Localize>().mTerm = "Greeting";
				button = new GameObject("LanguageButton");
				button.AddComponent<BoxCollider>();
				button.AddComponent<SimpleButton>();
				button.AddComponent<dfSetLanguage>().Language = "Spanish";
				button.AddComponent<tk2dChangeLanguage>();
			});
			// {PLAYER_COLOR} in the term is filled with the colour name in the current language:
			// Red in English, Rojo after the button switches to Spanish.
			Assert.Equal("You play Red", label.text);
			play.Do("press LanguageButton");
			Assert.Equal("Juegas Rojo", label.text);
			// EventCallback calls the method by its name, so SetLanguage_French switches to
			// French, and SetLanguage with Klingon then leaves French in place.
			var callback = new EventCallback { Target = button.GetComponent<tk2dChangeLanguage>(), MethodName = "SetLanguage_French" };
			callback.Execute();
			Assert.Equal("French", LocalizationManager.CurrentLanguage);
			button.GetComponent<tk2dChangeLanguage>().SetLanguage("Klingon");
			Assert.Equal("French", LocalizationManager.CurrentLanguage);

			button.AddComponent<ToggleLanguage>();
			// With ToggleLanguage added the language must be German after 3.1 s and Italian 3 s
			// later.
			Engine.Run(3.1f);
			Assert.Equal("German", LocalizationManager.CurrentLanguage);
			Engine.Run(3f);
			Assert.Equal("Italian", LocalizationManager.CurrentLanguage);

			int kept = 0, loc = 0;
			// One counter runs on I2.CoroutineManager and one on the I2.Loc host, and both must
			// reach the same 15 ticks in 0.5 s.
			I2.CoroutineManager.Start(Count(() => kept++));
			I2.Loc.CoroutineManager.pInstance.StartCoroutine(Count(() => loc++));
			Engine.Run(0.5f);
			Assert.Equal(15, kept);
			Assert.Equal(15, loc);
		}
	}

	/// <summary>
	/// Yields before each tick, so starting it counts nothing and each later resume counts one; it
	/// never finishes on its own.
	/// </summary>
	static IEnumerator Count(System.Action tick)
	{
		while (true)
		{
			yield return null;
			tick();
		}
	}

	[Fact]
	public void SerializableDictionaryRoundTripsThroughXml()
	{
		var serializer = new XmlSerializer(typeof(SerializableDictionary<string, int>));
		var items = new SerializableDictionary<string, int> { { "hints", 3 }, { "medals", 12 } };
		var writer = new StringWriter();
		serializer.Serialize(writer, items);
		// CR, LF and spaces are stripped first, so only the element nesting is compared: each
		// entry is an item whose key and value are each wrapped in an element named after their
		// type.
		Assert.Contains("<item><key><string>hints</string></key><value><int>3</int></value></item>", writer.ToString().Replace("\r", "").Replace("\n", "").Replace(" ", ""));
		var back = (SerializableDictionary<string, int>)serializer.Deserialize(new StringReader(writer.ToString()));
		Assert.Equal(items, back);
		// A root element with no items reads back as an empty dictionary.
		Assert.Empty((SerializableDictionary<string, int>)serializer.Deserialize(new StringReader("<dictionary />")));
	}
}
